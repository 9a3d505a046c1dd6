using System.Linq;
using AutoMapper;

namespace ZennoVex.Extensions
{
    public static class MappingExpressionExtensions
    {
        /// <summary>
        /// Ignores the destination members that no source member of the same name fills, so they
        /// keep their defaults; members whose names match still map.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> IgnoreAllUnmapped<TSource, TDestination>(this IMappingExpression<TSource, TDestination> expression)
        {
            var sourceNames = typeof(TSource).GetProperties().Select(p => p.Name).ToList();
            foreach (var property in typeof(TDestination).GetProperties().Where(p => p.CanWrite && !sourceNames.Contains(p.Name)))
            {
                expression.ForMember(property.Name, options => options.Ignore());
            }
            return expression;
        }
    }
}
