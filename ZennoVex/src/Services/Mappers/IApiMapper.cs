using AutoMapper;

namespace ZennoVex.Services.Mappers
{
    /// <summary>
    /// The mapper built from the initializers that map to and from server (API) models.
    /// </summary>
    public interface IApiMapper : IMapper
    {
    }
}
