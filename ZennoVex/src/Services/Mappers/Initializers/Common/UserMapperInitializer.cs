/*
 * Registers the AutoMapper maps that convert the User app model to and from API DTOs, view models
 * and stored data records. Each of the three methods adds its maps to the configuration expression
 * it is given. A UserDto list becomes a User list by mapping each element through the single
 * UserDto to User map. In stored data, role ids are kept as one comma-joined string, and a user's
 * additional location ids are copied in after the member maps run.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;
using dataModels = ZennoVex.Services.Data.Models.Common;
using viewModels = ZennoVex.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class UserMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<UsersSynchronizationDto, UsersSynchronizationInfo>().IgnoreAllUnmapped();

            // List members take the same conversion: AutoMapper 12 would pick the IList map below
            // for them and then fail to assign its IList result to a List.
            config.CreateMap<IList<UserDto>, List<User>>().ConvertUsing((src, dst, ctx) => (List<User>)ctx.Mapper.Map<IList<UserDto>, IList<User>>(src, dst));

            // A null source gives null, and a null destination is replaced by a new list;
            // otherwise items are appended, so a destination already holding 2 users and a source
            // of 3 ends with 5.
            config.CreateMap<IList<UserDto>, IList<User>>().ConvertUsing((src, dst, ctx) =>
            {
                if (src == null)
                {
                    return null;
                }

                if (dst == null)
                {
                    dst = new List<User>();
                }

                foreach (var userDto in src)
                {
                    dst.Add(ctx.Mapper.Map<UserDto, User>(userDto));
                }

                return dst;
            });

            // Each additional location id is turned into text and then through ToLong,
            // PrimaryLocationName is stringified, and Login is taken from UserName.
            config.CreateMap<UserDto, User>().IgnoreAllUnmapped()
                .ForMember(dest => dest.AdditionalLocationIds,
                    options => options.MapFrom(src => src.AdditionalLocationsId.Select(x => x.ToString().ToLong()).ToList()))
                .ForMember(dest => dest.PrimaryLocationName,
                    options => { options.MapFrom(src => src.PrimaryLocationName.ToString()); })
                .ForMember(dest => dest.LastUpdatedAt, options => { options.MapFrom(src => src.LastUpdatedAt); })
                .ForMember(dest => dest.Login, options => { options.MapFrom(src => src.UserName); });

            config.CreateMap<User, UserDto>().IgnoreAllUnmapped();

            config.CreateMap<ZennoVexApiModelsUserProfileUserProfile, User>().IgnoreAllUnmapped();

            config.CreateMap<ZennoVexApiModelsCommonUserModel, User>().IgnoreAllUnmapped();

            config.CreateMap<ZennoVexCommonCoreUserDto, User>().IgnoreAllUnmapped();

            config.CreateMap<User, ZennoVexApiModelsCommonUserModel>().IgnoreAllUnmapped();
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<viewModels.UserVm, User>().IgnoreAllUnmapped();

            // The view model's Id is produced by running the user's Id through ToLong.
            config.CreateMap<User, viewModels.UserVm>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, options => { options.MapFrom(src => src.Id.ToLong()); });

            // IncludeBase makes the SvUserVm maps reuse the UserVm member configuration in both
            // directions.
            config.CreateMap<viewModels.SvUserVm, User>().IncludeBase<viewModels.UserVm, User>();

            config.CreateMap<User, viewModels.SvUserVm>()
                    .IncludeBase<User, viewModels.UserVm>();
        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<dataModels.UserData, User>().IgnoreAllUnmapped()
                .ForMember(dest => dest.RolesIds, options =>
                {
                    // Splitting "3,7" gives ["3","7"]; an empty index gives one empty-string
                    // element, not an empty list.
                    options.MapFrom(src => src.RolesIdsIndex.Split(',').ToList());
                });

            // AdditionalLocationIds is left out of the member mapping and filled in AfterMap
            // instead.
            config.CreateMap<User, dataModels.UserData>().IgnoreAllUnmapped()
                .ForMember(dest => dest.AdditionalLocationIds, opts => opts.Ignore())
                .ForMember(dest => dest.RolesIdsIndex, options =>
                {
                    // This is the inverse of the split in the data-to-user map, so ["3","7"] is
                    // stored as "3,7".
                    options.MapFrom(src => string.Join(",", src.RolesIds.ToArray()));
                })
           .AfterMap((user, data) =>
           {
               // The three fields are concatenated with no separator before normalizing.
               data.SearchIndex = (user.FullName + user.Name + user.Email).ToNormalizedString();
               // With no ids the data's collection is left as it is; otherwise ids are added to
               // whatever it already holds.
               if (user.AdditionalLocationIds == null)
                   return;
               foreach (var userAdditionalLocationId in user.AdditionalLocationIds)
               {
                   data.AdditionalLocationIds.Add(userAdditionalLocationId);
               }
           });
        }
    }
}
