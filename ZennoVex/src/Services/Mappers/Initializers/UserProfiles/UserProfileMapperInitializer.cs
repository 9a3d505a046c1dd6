/*
 * Registers AutoMapper maps for user profiles on three layers: API DTOs to app models, app models
 * to stored data records, and app models to view models. Each Initialize method adds maps to the
 * configuration expression it is given, so it must run before that configuration is built into a
 * mapper. Most maps skip unmatched members and call ReverseMap so the same rules apply both ways.
 * On the data layer the whole profile travels as serialized JSON, and reading it back rebuilds the
 * profile from that JSON.
 */
using System.Linq;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.UserProfile;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.UserProfiles;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.Data.Models.UserProfiles;

namespace ZennoVex.Services.Mappers.Initializers.UserProfiles
{
    public class UserProfileMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Location and role objects are flattened to their ids. The day name becomes a number
            // from Sunday as 0 to Saturday as 6, so "Friday" gives 5. Any other text, including
            // null, falls to the discard arm and gives 0. The reverse map turns numbers back into
            // names, and any number outside 0 to 6, such as 9, gives "Sunday".
            config.CreateMap<UserProfileDto, UserProfile>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.PrimaryLocationId, opt => opt.MapFrom(src => src.PrimaryLocation != null ? src.PrimaryLocation.Id : (long?)null))
                .ForMember(dest => dest.AdditionalLocationIds, opt => opt.MapFrom(src => src.AdditionalLocations.Select(x => x.Id).ToList()))
                .ForMember(dest => dest.RolesIds, opt => opt.MapFrom(src => src.RolesList.Select(x => x.Id).ToList()))
                .ForMember(dest => dest.StartingDayOfWeek, opt => opt.MapFrom(
                    (src, dest) =>
                        src.StartingDayOfWeek switch
                        {
                            "Sunday" => 0,
                            "Monday" => 1,
                            "Tuesday" => 2,
                            "Wednesday" => 3,
                            "Thursday" => 4,
                            "Friday" => 5,
                            "Saturday" => 6,
                            _ => 0,
                        }))
                .ReverseMap()
                .ForMember(dest => dest.StartingDayOfWeek, opt => opt.MapFrom(
                    (src, dest) =>
                        src.StartingDayOfWeek switch
                        {
                            0 => "Sunday",
                            1 => "Monday",
                            2 => "Tuesday",
                            3 => "Wednesday",
                            4 => "Thursday",
                            5 => "Friday",
                            6 => "Saturday",
                            _ => "Sunday",
                        }));

            config.CreateMap<UserTimeZoneDto, UserTimeZone>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<LanguageDto, Language>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<UserSettingsDto, UserSettings>()
                .IgnoreAllUnmapped()
                .AfterMap((dto, settings) =>
                {
                    // This runs only when mapping from the DTO. If the DTO left ApiUsage null, a
                    // default is filled in with both attachment types set to old storage, so
                    // ApiUsage is never null after this map.
                    settings.ApiUsage ??= new ApiUsage
                    {
                        CalendarEventAttachmentType = CalendarEventAttachmentType.ZennoVexOldStorage,
                        SupportTicketAttachmentType = SupportTicketAttachmentType.ZennoVexOldStorage
                    };
                })
                .ReverseMap();

            config.CreateMap<ApiUsageDto, ApiUsage>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // The channel's display name is turned into the enum through its description text, and
            // the same is done below for the event and recipient names.
            config.CreateMap<NotificationChannelDto, NotificationChannel>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ChannelType,
                    options => options.MapFrom(src => src.Name.FromDescription<NotificationDestinationType>()))
                .ReverseMap();

            config.CreateMap<UserNotificationDto, UserNotification>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.NotificationType,
                    options => options.MapFrom(src => src.EventName.FromDescription<NotificationType>()))
                .ForMember(dest => dest.NotificationRecipientType,
                    options => options.MapFrom(src => src.RecipientName.FromDescription<NotificationRecipientType>()))
                .ReverseMap();

            config.CreateMap<ImageSizeDto, ImageSize>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // This map has neither IgnoreAllUnmapped nor ReverseMap, so it works only from DTO to
            // model and leaves unmatched members to AutoMapper's defaults. A null StartModule or
            // StartedBoard becomes enum value 0 before ConvertToEnum, so null becomes
            // ConvertToEnum(0).
            config.CreateMap<StartSettingsDto, StartSettings>()
                .ForMember(dest => dest.StartModule,
                    options => options.MapFrom(src => ((int)src.StartModule.GetValueOrDefault()).ConvertToEnum<MobileModules>()))
                .ForMember(dest => dest.StartedBoard,
                    options => options.MapFrom(src => ((int)src.StartedBoard.GetValueOrDefault()).ConvertToEnum<DashboardBoards>()));
                
            config.CreateMap<UserProfileOrganizationProfileDto, OrganizationProfile>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<GlobalSettingsDto, GlobalSettings>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            config.CreateMap<MobileModulesSettingsDto, MobileModulesSettings>()
                .IgnoreAllUnmapped()
                .ReverseMap();
        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // The record's Id holds the user name and its UserId holds the profile's numeric Id.
            // The full profile is serialized into ProfileJson, so that JSON also carries the
            // values that are copied into separate columns.
            config.CreateMap<Services.App.Models.UserProfile.UserProfile, UserProfileData>()
                .ForMember(dest => dest.Id, options =>
                    options.MapFrom(src => src.UserName))
                .ForMember(dest => dest.UserId, options =>
                    options.MapFrom(src => src.Id))
                .ForMember(dest => dest.LastActiveTime,
                    options => options.MapFrom(src => src.LastActiveTime))
                .ForMember(dest => dest.IsImpersonatedOnly,
                    options => options.MapFrom(src => src.IsImpersonatedOnly))
                .ForMember(dest => dest.ProfileJson, options =>
                    options.MapFrom(src => src.Serialize()));

            // ConstructUsing builds the destination by deserializing ProfileJson, and member maps
            // then run on that object. Id is ignored so it keeps the value read from the JSON.
            // LastActiveTime is rebuilt from its ticks, so the result has
            // DateTimeKind.Unspecified.
            config.CreateMap<UserProfileData, Services.App.Models.UserProfile.UserProfile>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, options =>
                    options.Ignore())
                .ForMember(dest => dest.LastActiveTime,
                    options => options.MapFrom(src =>
                        new System.DateTime(src.LastActiveTime.Ticks)))
                .ConstructUsing(src =>
                    src.ProfileJson.Deserialize<Services.App.Models.UserProfile.UserProfile>());
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // Profile and view model map both ways, copying only members whose names match.
            config.CreateMap<Services.App.Models.UserProfile.UserProfile, UserProfileVm>()
                .IgnoreAllUnmapped()
                .ReverseMap();

            // Picker items map one way onto time zone and language objects, and only members with
            // matching names are copied.
            config.CreateMap<NameItemVm, UserTimeZone>()
                .IgnoreAllUnmapped();
            config.CreateMap<NameItemVm, Language>()
                .IgnoreAllUnmapped();
        }
    }
}
