/*
 * Pairs a data set id with the delegate to run when that data set changes.
 */
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Subscriptions
{
    public class DefaultDataChangeListener : IDataChangeListener
    {
        public DataSetId DataSetId { get; set; }
        public OnDataChangedDelegate OnDataChanged { get; set; }

        public DefaultDataChangeListener(OnDataChangedDelegate onDataChangedDelegate, DataSetId dataSetId)
        {
            DataSetId = dataSetId;
            OnDataChanged = onDataChangedDelegate;
        }

        public DefaultDataChangeListener(OnDataChangedDelegate onDataChangedDelegate,
            DataSetTemplate dataTemplate, params string[] ids)
        {
            // Builds the id by filling the template with the given ids.
            DataSetId = dataTemplate.FillTemplate(ids);
            OnDataChanged = onDataChangedDelegate;
        }
    }
}
