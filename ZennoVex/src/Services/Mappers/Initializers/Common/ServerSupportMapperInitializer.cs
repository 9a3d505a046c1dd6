/*
 * Registers a single API map from ServerSupportDto to ServerSupport, matched by member name with
 * no extra rules and no reverse direction.
 */
using AutoMapper;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class ServerSupportMapperInitializer : IApiMapperInitializer
    {
        #region Implementation of IApiMapperInitializer

        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<ServerSupportDto, ServerSupport>();
        }

        #endregion
    }
}
