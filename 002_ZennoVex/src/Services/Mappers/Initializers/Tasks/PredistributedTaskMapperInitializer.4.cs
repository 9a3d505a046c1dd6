using AutoMapper;
using TT.Services.Mappers.V3.Initializers;
using ZennoVex.Zeroconf.Primitives;
using System.Threading.Tasks;
using Task = Genesis.Logbook.Common.WebApi.Client.Models.Task;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    public partial class PredistributedTaskMapperInitializer : IFullMapperInitializer, IApiMapperInitializer, IDataMapperInitializer, IViewModelMapperInitializer
    {
    }
}
