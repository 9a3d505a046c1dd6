namespace ZennoVex.Services.Mappers.Initializers
{
    /// <summary>
    /// An initializer that adds API, storage and view model mappings.
    /// </summary>
    public interface IFullMapperInitializer : IApiMapperInitializer, IDataMapperInitializer, IViewModelMapperInitializer
    {
    }
}
