/*
 * Registers AutoMapper maps in two layers: API transfer objects to app service models, and service
 * models to view models. Each method adds its maps to the configuration expression it is given, so
 * a transfer object reaches a view model through one map from each method. Every map goes through
 * the IgnoreAllUnmapped extension, and members it leaves alone are either matched by name or set
 * with explicit ForMember rules.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.KnowledgeBase;
using ZennoVex.Services.Api.Models.KnowledgeBase;
using ApiModels = ZennoVex.Services.Api.Models.KnowledgeBase;
using ServiceModels = ZennoVex.Services.App.Models.KnowledgeBase;

namespace ZennoVex.Services.Mappers.Initializers.KnowledgeBase
{
    using ViewModels = ZennoVex.Models.KnowledgeBase;

    public class KnowledgeBaseMapperInitializer : IApiMapperInitializer, IViewModelMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<ArticleDetailDto, ServiceModels.ArticleDetail>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<ArticleSectionDto, ServiceModels.ArticleSection>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // Id and TopicId become strings through ToString. KbaseType and KbaseIcon are plain
            // casts to the service enums, so a number with no named member still passes through as
            // an unnamed enum value. There is no ReverseMap, so this map runs only from the
            // transfer object to the service model.
            config.CreateMap<KbaseItemDto, ServiceModels.Kbase>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.ArticleKbaseId.ToString()))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.ArticleKbaseName))
                .ForMember(dest => dest.Description, opts => opts.MapFrom(src => src.ArticleKbaseDescription))
                .ForMember(dest => dest.TopicId, opts => opts.MapFrom(src => src.ArticleTopicId.ToString()))
                .ForMember(dest => dest.KbaseType, opts => opts.MapFrom(src => (ServiceModels.KbaseTypes)src.KbaseType))
                .ForMember(dest => dest.KbaseIconType, opts => opts.MapFrom(src => (ServiceModels.KbaseIconTypes)src.KbaseIcon));

            // Category fields are filled from the transfer object's Kbase id and name, and
            // Description comes from ArticleKbaseDescription. Both timestamps are converted to
            // local time. ArticleType goes through the ConvertToEnum extension rather than a cast.
            config.CreateMap<KbArticleDto, ServiceModels.KbArticle>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.ArticleId))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
                .ForMember(dest => dest.Description, opts => opts.MapFrom(src => src.ArticleKbaseDescription))
                .ForMember(dest => dest.TopicId, opts => opts.MapFrom(src => src.ArticleTopicId))
                .ForMember(dest => dest.TopicName, opts => opts.MapFrom(src => src.ArticleTopicName))
                .ForMember(dest => dest.CategoryId, opts => opts.MapFrom(src => src.ArticleKbaseId))
                .ForMember(dest => dest.CategoryName, opts => opts.MapFrom(src => src.ArticleKbaseName))
                .ForMember(dest => dest.CreatorName, opts => opts.MapFrom(src => src.Creator))
                .ForMember(dest => dest.ViewsCount, opts => opts.MapFrom(src => src.ArticleViewsCount))
                .ForMember(dest => dest.CommentsCount, opts => opts.MapFrom(src => src.ArticleCommentsCount))
                .ForMember(dest => dest.UpdatedAt, opts => opts.MapFrom(src => src.UpdatedAt.Value.ToLocalTime()))
                .ForMember(dest => dest.CreatedAt, opts => opts.MapFrom(src => src.CreatedAt.Value.ToLocalTime()))
                .ForMember(dest => dest.ArticleType, opts => opts.MapFrom(src => src.ArticleType.ConvertToEnum<ServiceModels.ArticleTypes>()));

            // No member rules are given, so topics get only what the extension and name matching
            // supply. This map has no reverse direction.
            config.CreateMap<KbFacetValueDto, ServiceModels.KbTopic>()
                .IgnoreAllUnmapped();
        }

        /// <summary>
        /// Every view-model map here calls ReverseMap, so view models can also be mapped back to
        /// service models.
        /// </summary>
        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<ServiceModels.ArticleDetail, ViewModels.ArticleDetailVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // Every backslash is stripped from Content, so "a\\b" becomes "ab", and a null Content
            // becomes an empty string. The stripping is one-way: a reverse mapping does not put
            // the backslashes back.
            config.CreateMap<ServiceModels.ArticleSection, ViewModels.ArticleSectionVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Content, opts => opts.MapFrom(src => src.Content != null ? src.Content.Replace(@"\", string.Empty) : string.Empty))
                .ReverseMap();

            config.CreateMap<ServiceModels.Kbase, ViewModels.KbaseVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<ServiceModels.KbArticle, ViewModels.KbArticleVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<ServiceModels.KbTopic, ViewModels.KbTopicVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();
        }
    }
}
