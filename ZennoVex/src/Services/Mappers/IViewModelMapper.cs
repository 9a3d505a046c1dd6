using AutoMapper;

namespace ZennoVex.Services.Mappers
{
    /// <summary>
    /// The mapper built from the initializers that map to and from view models.
    /// </summary>
    public interface IViewModelMapper : IMapper
    {
    }
}
