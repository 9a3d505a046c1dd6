/*
 * Lets a component add its API mapping rules to a shared AutoMapper configuration expression.
 */
using AutoMapper;

namespace ZennoVex.Services.Mappers.Initializers
{
    public interface IApiMapperInitializer
    {
        void InitializeApiMapping(IMapperConfigurationExpression configurationExpression);
    }
}
