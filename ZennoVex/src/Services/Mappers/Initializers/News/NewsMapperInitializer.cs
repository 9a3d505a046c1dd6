/*
 * Registers the AutoMapper maps for news items across three layers: API transfer objects, the
 * data-store model and view models. NewsItem sits at the centre, and each layer maps to and from
 * it. Each method only adds maps to the configuration expression its caller passes in, and the
 * class holds no state between calls.
 */
using ZennoVex.Extensions;
using ZennoVex.Models.News;
using ZennoVex.Services.Api.Models.KnowledgeBase;
using ZennoVex.Services.Api.Models.News;
using ZennoVex.Services.App.Models.News;
using ZennoVex.Services.Data.Models.News;
using IMapperConfigurationExpression = AutoMapper.IMapperConfigurationExpression;

namespace ZennoVex.Services.Mappers.Initializers.News
{
    public class NewsMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Renames the Article- and ArticleKbase-prefixed DTO fields onto NewsItem and converts
            // both timestamps to local time. DescriptionHighlights is ignored, so this map never
            // fills it from the DTO.
            config.CreateMap<NewsItemDto, NewsItem>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.ArticleId))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
                .ForMember(dest => dest.Description, opts => opts.MapFrom(src => src.ArticleKbaseDescription))
                .ForMember(dest => dest.CategoryId, opts => opts.MapFrom(src => src.ArticleKbaseId))
                .ForMember(dest => dest.CategoryName, opts => opts.MapFrom(src => src.ArticleKbaseName))
                .ForMember(dest => dest.ViewsCount, opts => opts.MapFrom(src => src.ArticleViewsCount))
                .ForMember(dest => dest.CommentsCount, opts => opts.MapFrom(src => src.ArticleCommentsCount))
                .ForMember(dest => dest.UpdatedAt,
                    opts => opts.MapFrom(src => src.UpdatedAt.Value.ToLocalTime()))
                .ForMember(dest => dest.CreatedAt,
                    opts => opts.MapFrom(src => src.CreatedAt.Value.ToLocalTime()))
                .ForMember(dest => dest.DescriptionHighlights, opts => opts.Ignore());

            // Unlike the forward map, no renames are configured here, so only members whose names
            // match can carry across.
            config.CreateMap<NewsItem, NewsItemDto>().IgnoreAllUnmapped();

            config.CreateMap<KbFacetDto, NewsFacet>().IgnoreAllUnmapped();

            config.CreateMap<KbFacetValueDto, NewsFacetValue>()
                .IgnoreAllUnmapped();
        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // Keywords and DescriptionHighlights are left out of member mapping and copied item by
            // item in the AfterMap steps. Those steps add into the destination's existing
            // collections, so a null source list leaves the destination collection as it was.
            config.CreateMap<NewsItem, NewsItemData>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Keywords, opts => opts.Ignore())
                .ForMember(dest => dest.DescriptionHighlights, opts => opts.Ignore())
                .AfterMap((src, dest) =>
                {
                    if (src.Keywords != null)
                    {
                        foreach (var value in src.Keywords)
                        {
                            dest.Keywords.Add(value);
                        }
                    }
                })
                .AfterMap((src, dest) =>
                {
                    if (src.DescriptionHighlights != null)
                    {
                        foreach (var value in src.DescriptionHighlights)
                        {
                            dest.DescriptionHighlights.Add(value);
                        }
                    }
                });

            config.CreateMap<NewsItemData, NewsItem>().IgnoreAllUnmapped();
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // ReverseMap also registers NewsItemVm to NewsItem, so view models can be turned back
            // into NewsItem.
            config.CreateMap<NewsItem, NewsItemVm>().IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<NewsFilterOptions, NewsFilterOptionsVm>().IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<NewsFilterConditionItem, NewsFilterConditionItemVm>().IgnoreAllUnmapped();
            // This map is written out rather than reversed because Name must come from
            // OriginalName, a rename the forward map does not have.
            config.CreateMap<NewsFilterConditionItemVm, NewsFilterConditionItem>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Name, opts => opts.MapFrom(src => src.OriginalName));
        }
    }
}
