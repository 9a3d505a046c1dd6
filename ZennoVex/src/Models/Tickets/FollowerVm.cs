/*
 * User entry whose icon comes from a follower-icon lookup keyed by the user's Id as text.
 */
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using Xamarin.Forms;

namespace ZennoVex.Models.Tickets
{
    public class FollowerVm : UserVm
    {
        public override ImageSource Icon => AttachmentHelper.GetFollowerIconUrl(Id.ToString());
    }
}
