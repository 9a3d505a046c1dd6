/*
 * Builds an AutoMapper mapper whose configuration comes from each IViewModelMapperInitializer
 * registered in Splat's locator.
 */
using System;
using Splat;
using AutoMapper;
using ZennoVex.Services.Mappers.Initializers;

namespace ZennoVex.Services.Mappers
{
    public class ViewModelMapper : Mapper, IViewModelMapper
    {
        public ViewModelMapper() : base(InitializeMapper())
        { }

        /// <summary>
        /// AutoMapper uses serviceCtor to create resolvers and converters.
        /// </summary>
        public ViewModelMapper(Func<Type, object> serviceCtor) : base(InitializeMapper(), serviceCtor)
        { }

        static MapperConfiguration InitializeMapper()
        {
            return new MapperConfiguration(config =>
            {
                // The locator is read once, during construction, so initializers registered
                // afterwards are ignored.
                foreach (var init in Locator.Current.GetServices<IViewModelMapperInitializer>())
                {
                    init.InitializeViewModelMapping(config);
                }
            });
        }
    }
}
