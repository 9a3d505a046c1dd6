/*
 * Registers AutoMapper maps for support groups and their categories across the API, data and
 * view-model layers, each method only adding maps to the configuration passed in. The app
 * SupportGroup sits in the middle. API DTOs map to and from it, the stored row holds the category
 * list as serialized text, and the view model exposes the relation type as an enum where the app
 * model holds a number.
 */
using System.Collections.Generic;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class SupportGroupMapperInitializer : IFullMapperInitializer
    {
        #region Implementation of IApiMapperInitializer

        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<SupportGroupCategoryDto, SupportGroupCategory>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();

            // A group's own category list is typed as the generated model; AutoMapper 12 makes no
            // map for it on the fly.
            config.CreateMap<ZennoVexApiModelsCommonSupportGroupCategoryModel, SupportGroupCategory>()
                  .IgnoreAllUnmapped();

            config.CreateMap<SupportGroupDto, SupportGroup>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();
        }

        #endregion

        #region Implementation of IDataMapperInitializer

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // The whole category list is written as one serialized value in CategoriesJson. The
            // map below reads it back as a List of SupportGroupCategory, so both sides must agree
            // on that shape.
            config.CreateMap<SupportGroup, SupportGroupData>()
                  .IgnoreAllUnmapped()
                  .ForMember(
                       dest => dest.CategoriesJson, options =>
                                                    options.MapFrom(
                                                        src => src.Categories.Serialize()));

            // Written as its own map rather than a ReverseMap, since the category list has to be
            // deserialized instead of matched by name.
            config.CreateMap<SupportGroupData, SupportGroup>()
                  .IgnoreAllUnmapped()
                  .ForMember(
                       dest => dest.Categories, options =>
                                                options.MapFrom(
                                                    src => src.CategoriesJson
                                                              .Deserialize<List<SupportGroupCategory>>()));
        }

        #endregion

        #region Implementation of IViewModelMapperInitializer

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<SupportGroupCategory, SupportGroupCategoryVm>()
                  .IgnoreAllUnmapped()
                  .ReverseMap();

            // The app model's relation type goes through ConvertToEnum on the way to the view
            // model. The map below casts the enum back to int, so a member with value 2 is stored
            // as 2.
            config.CreateMap<SupportGroup, SupportGroupVm>()
                  .IgnoreAllUnmapped()
                  .ForMember(
                       dest => dest.CustomFormRelationType, options =>
                                                            options.MapFrom(
                                                                src => src.CustomFormRelationType
                                                                          .ConvertToEnum<CustomFormRelationType>()));

            config.CreateMap<SupportGroupVm, SupportGroup>()
                  .IgnoreAllUnmapped()
                  .ForMember(
                       dest => dest.CustomFormRelationType, options =>
                                                            options.MapFrom(
                                                                src => (int) src.CustomFormRelationType));
        }

        #endregion
    }
}
