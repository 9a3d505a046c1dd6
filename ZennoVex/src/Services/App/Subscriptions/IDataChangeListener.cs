/*
 * Pairs a DataSetId with the OnDataChangedDelegate that handles changes to that data set.
 */
namespace ZennoVex.Services.App.Subscriptions
{
    using ZennoVex.Services.Data.DataSet;

    public interface IDataChangeListener
    {
        DataSetId DataSetId { get; set; }

        OnDataChangedDelegate OnDataChanged { get; set; }
    }
}
