/*
 * Builds an AutoMapper mapper whose configuration comes from running every IDataMapperInitializer
 * that the Splat locator returns, at the moment the mapper is constructed.
 */
using AutoMapper;
using ZennoVex.Services.Mappers.Initializers;
using Splat;

namespace ZennoVex.Services.Mappers
{
    public class DataMapper : Mapper, IDataMapper
    {
        public DataMapper() : base(InitializeMapper())
        {
        }

        private static MapperConfiguration InitializeMapper()
        {
            return new MapperConfiguration(config =>
            {
                foreach (var initializer in Locator.Current.GetServices<IDataMapperInitializer>())
                {
                    initializer.InitializeDataMapping(config);
                }
            });
        }
    }
}
