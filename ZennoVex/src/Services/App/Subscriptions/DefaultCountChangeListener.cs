/*
 * A data change listener whose new data is an int count. Both constructors forward to the generic
 * listener, which delays delivery until reports stop for 500 milliseconds.
 */
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Subscriptions
{
    public class DefaultCountChangeListener : DefaultNewDataChangeListener<int>, ICountChangeListener
    {
        public DefaultCountChangeListener(OnNewDataDelegate<int> onNewDataDelegate, DataSetId dataSetId) :
            base(onNewDataDelegate, dataSetId)
        {
        }

        public DefaultCountChangeListener(OnNewDataDelegate<int> onNewDataDelegate,
            DataSetTemplate dataTemplate, params string[] ids) : base(onNewDataDelegate, dataTemplate, ids)
        {
        }
    }
}
