/*
 * Configures AutoMapper maps for the use-by inspection models across three layers: API DTOs to app
 * models, app models to stored data records, and app models to view models. The API inspection map
 * flattens the category and subcategory tree into one product list. Each product gets an
 * inspection-scoped id and its own subcategory copy with a running order index, and added products
 * are appended after them. The data maps store nested collections as JSON strings through the
 * Serialize and Deserialize extensions and rebuild them on read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.UseBy;
using ZennoVex.Services.Api.Models.UseBy;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Data.Models.UseBy;

namespace ZennoVex.Services.Mappers.Initializers.UseBy
{
    /// <summary>
    /// Each method only registers maps on the configuration it is given. The inspection API map
    /// calls the product and subcategory maps at map time, so those maps must be registered in the
    /// same configuration.
    /// </summary>
    public class UseByMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<InspectionDto, Inspection>()
                .ForMember(dest => dest.Status, opts =>
                {
                    // The typed Status is left unset here, and the DTO's status value goes into
                    // StatusStr instead.
                    opts.Ignore();
                })
                .ForMember(dest => dest.StatusStr, opts =>
                {
                    opts.MapFrom(src => src.Status);
                })
                .AfterMap((src, dest, context) =>
                {
                    // The counter numbers subcategories across all categories, starting at 1, and
                    // advances once per subcategory, even an empty one. For example, category A
                    // with S1 and S2 and category B with S3 gives 1, 2 and 3, and every product in
                    // S2 gets 2.
                    var orderIndex = 1;
                    // Products is replaced outright with a List, and ToList runs the lazy
                    // SelectMany at once so the counter advances in order. The later Add calls
                    // depend on this list.
                    dest.Products = src.ProductCategories.SelectMany(category =>
                            category.Subcategories.SelectMany(subcategory =>
                            {
                                var products = context.Mapper.Map<IList<ProductDto>, IList<Product>>(subcategory.Products);
                                foreach (var product in products)
                                {
                                    // ProductId must take the original id before Id is
                                    // overwritten. Id becomes the inspection id concatenated with
                                    // it, so inspection "42" and product "7" give "427".
                                    product.InspectionId = src.Id.ToString();
                                    product.ProductId = product.Id;
                                    product.Id = src.Id.ToString() + product.Id;

                                    // A fresh subcategory object is mapped for each product, so
                                    // products never share an instance. OrderIndex is set here
                                    // because the subcategory map ignores it.
                                    var mappedProductSubcategory = context.Mapper.Map<ProductSubcategoryDto, ProductSubcategory>(subcategory);
                                    mappedProductSubcategory.OrderIndex = orderIndex;
                                    
                                    product.Subcategory = mappedProductSubcategory;
                                    product.CategoryId = category.Id.ToString();
                                }

                                orderIndex++;
                                return products;
                            })
                    )
                    .ToList();

                    // A null list gives a null count, and null > 0 is false, so null and empty
                    // lists are both skipped.
                    if (dest.InspectedCategories?.Count > 0)
                        foreach (var inspectedCategory in dest.InspectedCategories)
                        {
                            inspectedCategory.InspectionId = src.Id.ToString();
                        }

                    // AddedProductIds is always reset, even when there are no added products.
                    dest.AddedProductIds = new List<string>();
                    if (dest.AddedProducts?.Count > 0)
                        foreach (var product in dest.AddedProducts)
                        {
                            // Added products follow the same composite id scheme as the tree
                            // products. The same instances are then recorded by composite id and
                            // appended to Products.
                            product.InspectionId = src.Id.ToString();
                            product.ProductId = product.Id;
                            product.Id = src.Id.ToString() + product.Id;

                            dest.AddedProductIds.Add(product.Id);
                            dest.Products.Add(product);
                        }

                    // DueDateTime is only overwritten when the DTO has a date; otherwise it keeps
                    // whatever the mapping already gave it.
                    if (src.InspectionDate != null)
                        dest.DueDateTime = src.InspectionDate.Value;
                });

            config.CreateMap<ProductCategoryDto, ProductCategory>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<ProductSubcategoryDto, ProductSubcategory>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.OrderIndex, opts =>
                {
                    //Cannot Map Validly from DTO, handled on the Inspection.
                    opts.Ignore();
                });
            config.CreateMap<ProductSubcategory, ProductSubcategoryDto>()
                .IgnoreAllUnmapped();

            config.CreateMap<ProductActionResultDto, ProductActionResult>()
                .IgnoreAllUnmapped()
                .ReverseMap();
            
            config.CreateMap<InspectionModificationDto, InspectionModification>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<ProductInformationDto, ProductInformation>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<ProductDto, Product>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.UseByDate, opts =>
                {
                    // Map the date Kind from UTC to Local
                    opts.MapFrom(src => !src.UseByDate.HasValue || src.UseByDate.Value.Kind != DateTimeKind.Utc
                        ? src.UseByDate
                        : src.UseByDate.Value.ToLocalTime());
                })
                .ForMember(dest => dest.PrimaryAction, opts =>
                {
                    // The typed PrimaryAction is left unset, and only the string form is filled
                    // from the DTO.
                    opts.Ignore();
                })
                .ForMember(dest => dest.PrimaryActionString, opts =>
                {
                    // If we do not have a primary action then use 'Done'
                    opts.MapFrom(src => string.IsNullOrEmpty(src.PrimaryAction) ? ProductAction.Done.ToString() : src.PrimaryAction);
                })
                .ForMember(dest => dest.SecondaryActions, opts =>
                {
                    // Secondary actions, like the primary action, travel only as strings.
                    opts.Ignore();
                })
                .ForMember(dest => dest.SecondaryActionStrings, opts =>
                {
                    opts.MapFrom(src => src.SecondaryActions);
                })
                .ForMember(dest => dest.State, opts =>
                {
                    // The typed State is left unset, and the DTO state goes into StateStr.
                    opts.Ignore();
                })
                .ForMember(dest => dest.StateStr, opts =>
                {
                    opts.MapFrom(src => src.State);
                })
                .ReverseMap();

            config.CreateMap<InspectedCategoryDto, InspectedCategory>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.InspectedDateTime, opts =>
                {
                    // Map the date Kind from UTC to Local
                    opts.MapFrom(src => !src.InspectedDateTime.HasValue || src.InspectedDateTime.Value.Kind != DateTimeKind.Utc
                        ? src.InspectedDateTime
                        : src.InspectedDateTime.Value.ToLocalTime());
                })
                .ForMember(dest => dest.Status, opts =>
                {
                    // As with the inspection, the typed Status is ignored and StatusStr takes the
                    // DTO value.
                    opts.Ignore();
                })
                .ForMember(dest => dest.StatusStr, opts =>
                {
                    opts.MapFrom(src => src.Status);
                });

            // This hand-written reverse map sends StatusStr back out as the DTO's Status.
            config.CreateMap<InspectedCategory, InspectedCategoryDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Status, opts =>
                {
                    opts.MapFrom(src => src.StatusStr);
                });

            config.CreateMap<SettingsDto, ZennoVex.Services.App.Models.UseBy.Settings>()
                .IgnoreAllUnmapped()
                .ReverseMap();
        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // Both category collections are serialized into JSON string columns instead of being
            // mapped member by member.
            config.CreateMap<Inspection, InspectionData>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ProductCategoriesJSON, opts =>
                {
                    opts.MapFrom(src => src.ProductCategories.Serialize());
                })
                .ForMember(dest => dest.InspectedCategoriesJSON, opts =>
                {
                    opts.MapFrom(src => src.InspectedCategories.Serialize());
                });
            // Reading a record deserializes the JSON columns back into typed lists, which pairs
            // with the map above.
            config.CreateMap<InspectionData, Inspection>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ProductCategories, opts =>
                {
                    opts.MapFrom(src => src.ProductCategoriesJSON.Deserialize<List<ProductCategory>>());
                })
                .ForMember(dest => dest.InspectedCategories, opts =>
                {
                    opts.MapFrom(src => src.InspectedCategoriesJSON.Deserialize<List<InspectedCategory>>());
                });

            config.CreateMap<Product, ProductData>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.SubcategoryJson, opts =>
                {
                    // The whole subcategory, OrderIndex included, is stored as JSON on each
                    // product record.
                    opts.MapFrom(src => src.Subcategory.Serialize());
                });
            config.CreateMap<ProductData, Product>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Subcategory, opts =>
                {
                    // Each product gets its own subcategory object back from its stored JSON.
                    opts.MapFrom(src => src.SubcategoryJson.Deserialize<ProductSubcategory>());
                });
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<Inspection, InspectionVm>()
                .ForMember(dest => dest.RemainingTime, opts =>
                {
                    // The stored string must be in a format TimeSpan.Parse accepts, such as
                    // "01:30:00"; a null or malformed value throws during mapping.
                    opts.MapFrom(src => TimeSpan.Parse(src.RemainingTime));
                })
                .AfterMap((inspection, vm) =>
                {
                    // The source and target names differ, so IgnoreAllUnmapped would skip this
                    // member; it is copied by hand after mapping.
                    vm.ServerPercentCompleted = inspection.ServerPercentComplete;
                })
                .IgnoreAllUnmapped();

            config.CreateMap<InspectionVm, Inspection>()
                .ForMember(dest => dest.RemainingTime, opts =>
                {
                    // TimeSpan.ToString gives the "c" format, for example "01:30:00", which the
                    // Parse above reads back.
                    opts.MapFrom(src => src.RemainingTime.ToString());
                })
                .IgnoreAllUnmapped();

            // The view-model maps are plain two-way copies of matching members, and all other
            // members are ignored.
            config.CreateMap<ProductCategory, ProductCategoryVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<ProductSubcategory, ProductSubcategoryVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<Product, ProductVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<InspectedCategory, InspectedCategoryVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();
        }
    }
}
