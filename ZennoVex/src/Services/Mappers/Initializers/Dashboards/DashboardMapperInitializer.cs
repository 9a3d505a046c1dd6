/*
 * Registers AutoMapper maps that turn dashboard API DTOs into app and view models: boards,
 * activity feed items, organisation tools and their categories. Each map starts from
 * IgnoreAllUnmapped, and the ForMember rules and AfterMap steps here supply the values that need
 * renaming, defaults or conversion.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Models.ActivityFeed;
using ZennoVex.Models.Common;
using ZennoVex.Models.Dashboard.Tools;
using ZennoVex.Services.Api.Models.Activity;
using ZennoVex.Services.Api.Models.MobileDashboard;
using ZennoVex.Services.App.Models.Dashboards;

namespace ZennoVex.Services.Mappers.Initializers.Dashboards
{
    public class DashboardMapperInitializer : IApiMapperInitializer
    {
        public void InitializeApiMapping(AutoMapper.IMapperConfigurationExpression config)
        {
            // ReverseMap also registers the Board to BoardDto direction.
            config.CreateMap<BoardDto, Board>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // A null CreatedAt becomes default(DateTime) before ToLocalTime, and a null TaskId
            // gives ActivityId 0.
            config.CreateMap<ActivityItemDto, ActivityFeedItemVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.CreatedAt, opts => opts.MapFrom(src => src.CreatedAt.GetValueOrDefault().ToLocalTime()))
                .ForMember(dest => dest.ActivityId, opts => opts.MapFrom(src => src.TaskId.GetValueOrDefault()))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.TaskTitle))
                .ForMember(dest => dest.Description, opts => opts.MapFrom(src => src.EntityTitle))
                .AfterMap((src, dest) =>
                {
                    // Parsing ignores letter case. A TypeName that matches no ActivityTypes name,
                    // or is null, leaves ActivityType as it was. Enum.TryParse also accepts
                    // numeric strings.
                    if (Enum.TryParse(src.TypeName, true, out ActivityTypes type))
                    {
                        dest.ActivityType = type;
                    }

                    // Both users are built anew on every map, with null ids turned into 0; the
                    // receiver gets no photo.
                    dest.CreatedBy = new UserVm {Id = src.CreatorId.GetValueOrDefault(), Name = src.CreatorName, Photo = src.CreatorPhoto};
                    dest.Receiver = new UserVm {Id = src.TaskAssigneeId.GetValueOrDefault(), Name = src.TaskAssigneeName};
                });

            // A tool without a Category gets empty strings for both CategoryId and CategoryName
            // instead of null.
            config.CreateMap<OrgToolDto, ToolVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.CategoryId,
                    opts => opts.MapFrom(src => src.Category != null ? src.Category.Id : string.Empty))
                .ForMember(dest => dest.CategoryName,
                    opts => opts.MapFrom(src => src.Category != null ? src.Category.Name : string.Empty));

            config.CreateMap<OrgToolCategoryDto, ToolCategoryVm>()
                .IgnoreAllUnmapped();
        }
    }
}
