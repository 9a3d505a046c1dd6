/*
 * Registers AutoMapper maps for a corporate task in two pairs. One pair runs between the app model
 * CorporateTask and its storage form CorporateTaskData, and the other between CorporateTask and
 * RecurringTask. Toward storage, nested objects and lists become JSON strings through Serialize,
 * and enum-like values travel through their Int companions. DistributionTarget is stored as its
 * ToString text, and the nullable DueTime becomes a tick count. The Data-to-App map reverses each
 * step with Deserialize, ConvertToEnum and new TimeSpan. The recurring maps rename a few members
 * and use AfterMap to convert status, the location distribution choice and translations.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.Models.Tasks;
using Requirements = ZennoVex.Services.App.Models.Tasks.Requirements;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    using Common = ZennoVex.Services.App.Models.Common;

    public partial class PredistributedTaskMapperInitializer : IFullMapperInitializer
    {
        /// <summary>
        /// Only adds map definitions to the given configuration. They take effect when AutoMapper
        /// builds a mapper from that configuration, so this must run before the configuration is
        /// built.
        /// </summary>
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            //App to Data
            config.CreateMap<CorporateTask, CorporateTaskData>()
                .ForMember(dest => dest.AverageData, options =>
                {
                    // AverageData keeps its member name but changes type, becoming a serialized
                    // string on the data side. The reverse map reads it back as
                    // Api.Models.Tasks.AveragePreDistributedTaskData.
                    options.MapFrom(src => src.AverageData.Serialize());
                })
                .ForMember(dest => dest.DistributionScope, options =>
                {
                    // The stored value comes from the Int companion, not the enum-like property.
                    // The reverse map writes back into DistributionScopeInt, so the same pairing
                    // holds for Priority, Status and DistributionStatus.
                    options.MapFrom(src => src.DistributionScopeInt);
                })
                .ForMember(dest => dest.Priority, options =>
                {
                    options.MapFrom(src => src.PriorityInt);
                })
                .ForMember(dest => dest.Status, options =>
                {
                    options.MapFrom(src => src.StatusInt);
                })
                .ForMember(dest => dest.RoleJson, options =>
                {
                    // The app member AssignedRole is stored under RoleJson. Because the names
                    // differ, this explicit map is what carries the role across.
                    options.MapFrom(src => src.AssignedRole.Serialize());
                })
                .ForMember(dest => dest.CreatorJson, options =>
                {
                    options.MapFrom(src => src.Creator.Serialize());
                })
                .ForMember(dest => dest.OwnerJson, options =>
                {
                    options.MapFrom(src => src.Owner.Serialize());
                })
                .ForMember(dest => dest.LocationJson, options =>
                {
                    options.MapFrom(src => src.Location.Serialize());
                })
                .ForMember(dest => dest.TypeJson, options =>
                {
                    options.MapFrom(src => src.Type.Serialize());
                })
                .ForMember(dest => dest.DepartmentJson, options =>
                {
                    // CorporateDepartment is stored under DepartmentJson, another renamed member
                    // that depends on this explicit map.
                    options.MapFrom(src => src.CorporateDepartment.Serialize());
                })
                .ForMember(dest => dest.DistributionDepartmentsJson, options =>
                {
                    options.MapFrom(src => src.DistributionDepartments.Serialize());
                })
                .ForMember(dest => dest.DistributeToSomeLocationsJson, options =>
                {
                    options.MapFrom(src => src.DistributeToSomeLocations.Serialize());
                })
                .ForMember(dest => dest.LevelJson, options =>
                {
                    options.MapFrom(src => src.Level.Serialize());
                })
                .ForMember(dest => dest.AssignedUserJson, options =>
                {
                    options.MapFrom(src => src.AssignedUser.Serialize());
                })
                .ForMember(dest => dest.DistributionLocationsJson, options =>
                {
                    options.MapFrom(src => src.DistributionLocations.Serialize());
                })
                .ForMember(dest => dest.RequirementsJson, options =>
                {
                    options.MapFrom(src => src.Requirements.Serialize());
                })
                .ForMember(dest => dest.SubTasksJson, options =>
                {
                    options.MapFrom(src => src.SubTasks.Serialize());
                })
                .ForMember(dest => dest.SupportGroupId, options =>
                {
                    // SupportGroupId is copied as a plain value alongside the serialized
                    // SupportGroup, so the data side holds the id both on its own and inside the
                    // JSON.
                    options.MapFrom(src => src.SupportGroupId);
                })
                .ForMember(dest => dest.SupportGroupJson, options =>
                {
                    options.MapFrom(src => src.SupportGroup.Serialize());
                })
                .ForMember(dest => dest.InternalCommentRolesJson, options =>
                {
                    options.MapFrom(src => src.InternalCommentRoles.Serialize());
                })
                .ForMember(dest => dest.UsersJson, options =>
                {
                    options.MapFrom(src => src.Users.Serialize());
                })
                .ForMember(dest => dest.LanguagesJson, options =>
                {
                    options.MapFrom(src => src.Languages.Serialize());
                })
                .ForMember(dest => dest.DistributionStatus, options =>
                {
                    options.MapFrom(src => src.DistributionStatusInt);
                })
                .ForMember(dest => dest.DistributionTargetString, options =>
                {
                    // The target is stored as enum member text and parsed back with ConvertToEnum
                    // in the reverse map. Renaming an enum member therefore changes what
                    // previously stored rows parse to.
                    options.MapFrom(src => src.DistributionTarget.ToString());
                })
                .ForMember(dest => dest.RecurringSettingsJson, options =>
                {
                    options.MapFrom(src => src.RecurringSettings.Serialize());
                })
                .ForMember(dest => dest.TaskStatisticString, options =>
                {
                    // The column name ends in String rather than Json, but the value is still
                    // serialized JSON. It is read back as CorporateTaskStatistic.
                    options.MapFrom(src => src.TaskStatistic.Serialize());
                })
                .ForMember(dest => dest.TranslationsJson, options =>
                {
                    options.MapFrom(src => src.Translations.Serialize());
                })
                .ForMember(dest => dest.DistributedLocationsJson, options =>
                {
                    options.MapFrom(src => src.DistributedLocations.Serialize());
                })
                .ForMember(dest => dest.TaskValidationJson, options =>
                {
                    options.MapFrom(src => src.TaskValidation.Serialize());
                })
                .AfterMap((src, dst) =>
                {
                    // A TimeSpan is stored as its tick count, where one tick is 100 ns. For
                    // example, 1 h 30 min is 5,400 s, which becomes 54,000,000,000 ticks. A
                    // missing DueTime stays null, so "no due time" is kept distinct from a zero
                    // duration.
                    if (src.DueTime.HasValue)
                    {
                        dst.DueTimeTicks = src.DueTime.Value.Ticks;
                    }
                    else
                    {
                        dst.DueTimeTicks = null;
                    }
                });

            //Data to App

            config.CreateMap<CorporateTaskData, CorporateTask>()
                .ForMember(dest => dest.AverageData, options =>
                {
                    // Each Deserialize type argument must match the shape written by the
                    // App-to-Data map. A mismatch here silently changes what a stored column is
                    // read back as.
                    options.MapFrom(src => src.AverageData.Deserialize<Api.Models.Tasks.AveragePreDistributedTaskData>());
                })
                .ForMember(dest => dest.DistributionScopeInt, options =>
                {
                    options.MapFrom(src => src.DistributionScope);
                })
                .ForMember(dest => dest.PriorityInt, options =>
                {
                    options.MapFrom(src => src.Priority);
                })
                .ForMember(dest => dest.StatusInt, options =>
                {
                    options.MapFrom(src => src.Status);
                })
                .ForMember(dest => dest.AssignedRole, options =>
                {
                    options.MapFrom(src => src.RoleJson.Deserialize<Common.Role>());
                })
                .ForMember(dest => dest.Creator, options =>
                {
                    options.MapFrom(src => src.CreatorJson.Deserialize<Common.User>());
                })
                .ForMember(dest => dest.Owner, options =>
                {
                    options.MapFrom(src => src.OwnerJson.Deserialize<Common.User>());
                })
                .ForMember(dest => dest.Location, options =>
                {
                    options.MapFrom(src => src.LocationJson.Deserialize<Common.Location>());
                })
                .ForMember(dest => dest.Type, options =>
                {
                    options.MapFrom(src => src.TypeJson.Deserialize<Common.TaskCategory>());
                })
                .ForMember(dest => dest.CorporateDepartment, options =>
                {
                    options.MapFrom(src => src.DepartmentJson.Deserialize<Common.CorporateDepartment>());
                })
                .ForMember(dest => dest.DistributionDepartments, options =>
                {
                    options.MapFrom(src => src.DistributionDepartmentsJson.Deserialize<List<Common.DistributionDepartment>>());
                })
                .ForMember(dest => dest.Level, options =>
                {
                    options.MapFrom(src => src.LevelJson.Deserialize<Common.Level>());
                })
                .ForMember(dest => dest.AssignedUser, options =>
                {
                    options.MapFrom(src => src.AssignedUserJson.Deserialize<Common.User>());
                })
                .ForMember(dest => dest.SupportGroupId, options =>
                {
                    options.MapFrom(src => src.SupportGroupId);
                })
                .ForMember(dest => dest.SupportGroup, options =>
                {
                    options.MapFrom(src => src.SupportGroupJson.Deserialize<Common.SupportGroup>());
                })
                .ForMember(dest => dest.InternalCommentRoles, options =>
                {
                    // Role ids are stored as a plain list of long values, not as role objects.
                    options.MapFrom(src => src.InternalCommentRolesJson.Deserialize<List<long>>());
                })
                .ForMember(dest => dest.Users, options =>
                {
                    options.MapFrom(src => src.UsersJson.Deserialize<List<Common.User>>());
                })
                .ForMember(dest => dest.Languages, options =>
                {
                    // Languages are read back as List<long?>, so null entries in the stored list
                    // are allowed and preserved.
                    options.MapFrom(src => src.LanguagesJson.Deserialize<List<long?>>());
                })
                .ForMember(dest => dest.DistributionLocations, options =>
                {
                    options.MapFrom(src => src.DistributionLocationsJson.Deserialize<List<Common.Location>>());
                })
                .ForMember(dest => dest.DistributeToSomeLocations, options =>
                {
                    options.MapFrom(src => src.DistributeToSomeLocationsJson.Deserialize<LocationDistribution>());
                })
                .ForMember(dest => dest.Requirements, options =>
                {
                    options.MapFrom(src => src.RequirementsJson.Deserialize<List<Requirements.Requirement>>());
                })
                .ForMember(dest => dest.SubTasks, options =>
                {
                    options.MapFrom(src => src.SubTasksJson.Deserialize<List<Subtask>>());
                })
                .ForMember(dest => dest.DistributionStatusInt, options =>
                {
                    options.MapFrom(src => src.DistributionStatus);
                })
                .ForMember(dest => dest.DistributionTarget, options =>
                {
                    // Parses the enum member text written by the App-to-Data map back into
                    // DistributionTarget.
                    options.MapFrom(src => src.DistributionTargetString.ConvertToEnum<DistributionTarget>());
                })
                .ForMember(dest => dest.RecurringSettings, options =>
                {
                    options.MapFrom(src => src.RecurringSettingsJson.Deserialize<RecurringSettings>());
                })
                .ForMember(dest => dest.TaskStatistic, options =>
                {
                    options.MapFrom(src => src.TaskStatisticString.Deserialize<CorporateTaskStatistic>());
                })
                .ForMember(dest => dest.Translations, options =>
                {
                    // Translations are keyed by string, and each key maps to an
                    // AdvancedTaskTranslation.
                    options.MapFrom(src => src.TranslationsJson.Deserialize<Dictionary<string, AdvancedTaskTranslation>>());
                })
                .ForMember(dest => dest.DistributedLocations, options =>
                {
                    options.MapFrom(src => src.DistributedLocationsJson.Deserialize<Dictionary<string, DistributedLocation>>());
                })
                .ForMember(dest => dest.TaskValidation, options =>
                {
                    options.MapFrom(src => src.TaskValidationJson.Deserialize<TaskValidation>());
                })
                .AfterMap((src, dst) =>
                {
                    if (src.DueTimeTicks.HasValue)
                    {
                        // Inverse of the tick conversion: 54,000,000,000 ticks becomes 01:30:00,
                        // and a null tick value gives a null DueTime.
                        dst.DueTime = new TimeSpan(src.DueTimeTicks.Value);
                    }
                    else
                    {
                        dst.DueTime = null;
                    }
                });

            // Maps a corporate task onto the recurring-task shape. Besides the renamed Title,
            // AssignedRole and CorporateDepartment, the remaining conversions are done by hand in
            // AfterMap.
            config.CreateMap<CorporateTask, RecurringTask>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Name, options =>
                {
                    options.MapFrom(src => src.Title);
                })
                .ForMember(dest => dest.Role, options =>
                {
                    options.MapFrom(src => src.AssignedRole);
                })
                .ForMember(dest => dest.Department, options =>
                {
                    options.MapFrom(src => src.CorporateDepartment);
                })
                .ForMember(dest => dest.Translations, options =>
                {
                    // Translations and Status use different types on the two sides, so the member
                    // mapping skips them and AfterMap fills them in.
                    options.Ignore();
                })
                .ForMember(dest => dest.Status, options =>
                {
                    options.Ignore();
                })
                .AfterMap((src, dst) => 
                {
                    // The explicit enum cast carries the numeric value across unchanged. A status
                    // with value 2 becomes the RecurringTaskStatus whose value is 2, so the two
                    // enums must line up by number.
                    dst.Status = (RecurringTaskStatus)src.Status;
                    // The list type is decided in this order: AllLocations by default, then
                    // OnlySomeLocations, then UseSaved, with the later checks overriding earlier
                    // ones. For example, locations with Ids "" and "17" count 1, which gives
                    // OnlySomeLocations. If a saved list is also present, the type becomes
                    // UseSaved, but the included locations remain set.
                    dst.DistributionListType = DistributionLocations.AllLocations;
                    // A null DistributionLocations makes the ?. chain yield null. Comparing null
                    // with > 0 is false, so the type stays AllLocations.
                    if(src.DistributionLocations?.Count(x => !string.IsNullOrEmpty(x.Id)) > 0)
                    {
                        dst.DistributionListType = DistributionLocations.OnlySomeLocations;
                        // The whole source list is assigned, including entries whose Id is empty,
                        // and the exclusion list is reset to empty.
                        dst.InclDistrLocations = src.DistributionLocations;
                        dst.ExclDistrLocations = new List<Location>();
                    }
                    if (src.DistributeToSomeLocations != null && src.DistributeToSomeLocations.SaveAsNewDistributionList != null)
                    {
                        dst.DistributionListType = DistributionLocations.UseSaved;
                        // The saved list's LocationId becomes a string Id here. The reverse map
                        // turns it back into a number with ToLong.
                        dst.SavedDistrList = new SavedDistribution { Id = src.DistributeToSomeLocations.SaveAsNewDistributionList.LocationId.ToString() };
                    }

                    // A null SubTasks list counts as 0.
                    dst.SubTasksCount = src.SubTasks?.Count ?? 0;
                    // The dictionary is replaced only when the source has translations. Since the
                    // member map ignores Translations, an empty source leaves the destination's
                    // value as it was.
                    if(src.Translations.Any())
                    {
                        dst.Translations = new Dictionary<string, RecurringTranslation>();

                        foreach (var item in src.Translations)
                        {
                            // The flat Title and Description of each AdvancedTaskTranslation are
                            // wrapped inside a RecurringTaskTranslation under Task, and the
                            // language key is kept.
                            RecurringTranslation translation = new RecurringTranslation
                            {
                                Task = new RecurringTaskTranslation()
                                {
                                    Title = item.Value.Title,
                                    Description = item.Value.Description
                                }
                            };

                            // Keys come from a source dictionary and go into a fresh dictionary,
                            // so Add meets no duplicates.
                            dst.Translations.Add(item.Key, translation);
                        }

                        // Called only after every entry has been added, so it sees the complete
                        // dictionary.
                        dst.SetTranslations();
                    }

                });

            // Reverse of the map above: Name, Role and Department are renamed back, and status,
            // locations and translations are rebuilt by hand in AfterMap.
            config.CreateMap<RecurringTask, CorporateTask>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Title, options =>
                 {
                     options.MapFrom(src => src.Name);
                 })
                .ForMember(dest => dest.AssignedRole, options =>
                 {
                     options.MapFrom(src => src.Role);
                 })
                .ForMember(dest => dest.CorporateDepartment, options =>
                {
                    options.MapFrom(src => src.Department);
                })
                .ForMember(dest => dest.Translations, options =>
                 {
                     options.Ignore();
                 })
                .ForMember(dest => dest.Status, options =>
                 {
                     options.Ignore();
                 })
                .AfterMap((src, dst) =>
                {
                    // The same numeric enum cast in the opposite direction, so both enums must
                    // keep matching values.
                    dst.Status = (CorporateTaskStatus)src.Status;
                    // With AllLocations, neither DistributionLocations nor
                    // DistributeToSomeLocations is touched. ExclDistrLocations is not read in any
                    // branch.
                    if (src.DistributionListType == DistributionLocations.OnlySomeLocations)
                    {
                        // ToList copies the inclusion list into a new list, so the two objects do
                        // not share one list instance.
                        dst.DistributionLocations = src.InclDistrLocations.ToList();
                    }
                    else if (src.DistributionListType == DistributionLocations.UseSaved)
                    {
                        // For a saved list, its Id is converted with ToLong and written into the
                        // existing nested DistributeToSomeLocations object. That object and its
                        // SaveAsNewDistributionList must already exist on the destination, because
                        // this step does not create them.
                        if(!string.IsNullOrEmpty(src.SavedDistrList?.Id))
                            dst.DistributeToSomeLocations.SaveAsNewDistributionList.LocationId = src.SavedDistrList.Id.ToLong();
                    }
                    // As in the forward map, translations are rebuilt only when the source has
                    // some. A null Task on an entry yields a null Title and Description for that
                    // key.
                    if (src.Translations.Any())
                    {
                        dst.Translations = new Dictionary<string, AdvancedTaskTranslation>();

                        foreach (var item in src.Translations)
                        {
                            AdvancedTaskTranslation translation = new AdvancedTaskTranslation
                            {
                                Title = item.Value.Task?.Title,
                                Description = item.Value.Task?.Description
                            };

                            dst.Translations.Add(item.Key, translation);
                        }

                        // Runs after the dictionary is fully built, matching the order used in the
                        // forward map.
                        dst.SetTranslations();
                    }

                });
        }
    }
}
