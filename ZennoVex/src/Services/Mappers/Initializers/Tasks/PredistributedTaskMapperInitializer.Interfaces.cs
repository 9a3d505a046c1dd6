using AutoMapper;
using System.Threading.Tasks;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    public partial class PredistributedTaskMapperInitializer : IFullMapperInitializer, IApiMapperInitializer, IDataMapperInitializer, IViewModelMapperInitializer
    {
    }
}
