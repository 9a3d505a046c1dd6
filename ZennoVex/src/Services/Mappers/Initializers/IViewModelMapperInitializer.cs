/*
 * Lets a component add its view model mapping rules to a shared AutoMapper configuration
 * expression.
 */
using AutoMapper;

namespace ZennoVex.Services.Mappers.Initializers
{
    public interface IViewModelMapperInitializer
    {
        void InitializeViewModelMapping(IMapperConfigurationExpression configurationExpression);
    }
}
