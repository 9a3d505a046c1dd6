/*
 * Builds an AutoMapper mapper whose configuration comes from running every IApiMapperInitializer
 * that the Splat locator returns, in the order it returns them, at the moment the mapper is
 * constructed.
 */
using AutoMapper;
using ZennoVex.Services.Mappers.Initializers;
using Splat;

namespace ZennoVex.Services.Mappers
{
    public class ApiMapper : Mapper, IApiMapper
    {
        public ApiMapper() : base(InitializeMapper())
        {
        }

        /// <summary>
        /// serviceCtor is passed to AutoMapper, which uses it to construct services such as
        /// resolvers and converters.
        /// </summary>
        public ApiMapper(System.Func<System.Type, object> serviceCtor) : base(InitializeMapper(), serviceCtor)
        {
        }

        private static MapperConfiguration InitializeMapper()
        {
            return new MapperConfiguration(config =>
            {
                foreach (var initializer in Locator.Current.GetServices<IApiMapperInitializer>())
                {
                    initializer.InitializeApiMapping(config);
                }
            });
        }
    }
}
