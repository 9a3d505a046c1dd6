/*
 * Lets a component add its data mapping rules to a shared AutoMapper configuration expression.
 */
using AutoMapper;

namespace ZennoVex.Services.Mappers.Initializers
{
    public interface IDataMapperInitializer
    {
        void InitializeDataMapping(IMapperConfigurationExpression configurationExpression);
    }
}
