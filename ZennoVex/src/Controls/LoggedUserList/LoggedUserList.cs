/*
 * A ListView that uses RecycleElement caching unless another caching strategy is passed to its
 * constructor.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.LoggedUserList
{
    public class LoggedUserList : ListView
    {
        public LoggedUserList() : base(ListViewCachingStrategy.RecycleElement)
        {
        }

        public LoggedUserList(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }
    }
}
