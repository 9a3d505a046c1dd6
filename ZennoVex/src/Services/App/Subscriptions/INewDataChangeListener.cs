namespace ZennoVex.Services.App.Subscriptions
{
    /// <summary>
    /// Listener only for new LIST of entities for <see cref="T"/>
    /// </summary>
    /// <typeparam name="T">Entity type of list</typeparam>
    public interface INewDataChangeListener<in T> : IDataChangeListener
    {
        /// <summary>
        /// Receives the new list of entities.
        /// </summary>
        void OnNewData(T newData);

        /// <summary>
        /// When true, only the changed entities are delivered.
        /// </summary>
        bool OnlyChangedData { get; set; }
    }
}
