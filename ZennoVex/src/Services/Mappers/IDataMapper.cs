using AutoMapper;

namespace ZennoVex.Services.Mappers
{
    /// <summary>
    /// The mapper built from the initializers that map to and from storage models.
    /// </summary>
    public interface IDataMapper : IMapper
    {
    }
}
