namespace ZennoVex.Services.App.Subscriptions
{
    /// <summary>
    /// Listener for the number of entities in a data set.
    /// </summary>
    public interface ICountChangeListener : INewDataChangeListener<int>
    {
    }
}
