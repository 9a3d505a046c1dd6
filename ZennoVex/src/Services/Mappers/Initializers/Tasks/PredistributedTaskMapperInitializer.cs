/*
 * Registers AutoMapper maps that move task data between API transport shapes and app models:
 * pre-distributed corporate tasks, their per-location distribution statistics, validation and
 * priority descriptions, and recurring tasks with their schedule and translation settings. Several
 * maps call ctx.Mapper.Map inside resolvers or AfterMap hooks, so the nested maps they use, such
 * as CorporateTask to CorporateTaskDtoShort or RequirementDtoShort to Requirement, must be
 * registered in the same configuration. Where an app model keeps an enum beside an int backing
 * member, the maps ignore the enum and write the int. AfterMap hooks rebuild shapes that differ
 * between the two sides: requirement slots versus a requirement list, role and department pairs
 * versus one role plus a department list, and flat recurring fields versus a nested settings
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services.UserProfiles;
using Splat;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.MobileData;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    public partial class PredistributedTaskMapperInitializer: IFullMapperInitializer
    {
        /// <summary>
        /// Adds every map to the given configuration and must run before that configuration is
        /// built into a mapper; the order of the CreateMap calls does not matter, because nested
        /// maps are resolved through ctx.Mapper only when a mapping actually runs.
        /// </summary>
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // ReverseMap registers both directions, so statistics convert to and from the app type
            // by matching member names.
            config.CreateMap<PreDistrTaskStatistic, CorporateTaskStatistic>().ReverseMap();

            // The enum members Priority, DistributionScope and Status are ignored and their int
            // backing members are filled instead. A priority that ToNullableInt cannot turn into a
            // number becomes -1, so an absent priority still yields a defined int value.
            config.CreateMap<ZennoVexApiModelsTasksPreDistributedTaskModel, CorporateTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.AssignedRole, opts => opts.MapFrom(src => src.Role))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Name))
                .ForMember(dest => dest.Priority, opts => opts.Ignore())
                .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(src => src.Priority.ToNullableInt() ?? -1))
                .ForMember(dest => dest.DistributionScope, opts => opts.Ignore())
                .ForMember(dest => dest.DistributionScopeInt, opts => opts.MapFrom(src => src.DistributionScope))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(src => src.Status));

            // Same shape as the API-model map above, plus DistributionStatus, which is likewise
            // written through its int backing member while the enum member is ignored.
            config.CreateMap<PreDistributedTaskDto, CorporateTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.AssignedRole, opts => opts.MapFrom(src => src.Role))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Name))
                .ForMember(dest => dest.Priority, opts => opts.Ignore())
                .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(src => src.Priority.ToNullableInt() ?? -1))
                .ForMember(dest => dest.DistributionScope, opts => opts.Ignore())
                .ForMember(dest => dest.DistributionScopeInt, opts => opts.MapFrom(src => src.DistributionScope))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(src => src.Status))
                .ForMember(dest => dest.DistributionStatus, opts => opts.Ignore())
                .ForMember(dest => dest.DistributionStatusInt, opts => opts.MapFrom(src => src.DistributionStatus));

            // The wrapper inverts IsQuickTask into IsAdvancedTask and fills Task by running the
            // CorporateTask to CorporateTaskDtoShort map below through the context mapper, so both
            // maps must be configured together.
            config.CreateMap<CorporateTask, CorporateTaskWrapperDto>()
                .ForMember(dest => dest.IsAdvancedTask, opt => opt.MapFrom(src => !src.IsQuickTask))
                .ForMember(dest => dest.Task, opt => opt.MapFrom((src, dst, mbr, ctx) => ctx.Mapper.Map<CorporateTaskDtoShort>(src)));

            // Converts the app task into the short outbound DTO, turning string ids into nullable
            // longs and enums into description strings. A department id is sent only when it
            // parses to a value above zero; otherwise CorporateDepartmentId is null, because a
            // lifted comparison with null is false. Roles flatten into one entry per distribution
            // department, each carrying the assigned role's id and level: a role with two
            // departments yields two entries, a role with no departments yields one entry without
            // a department, and no assigned role yields an empty list. Distribution locations keep
            // only ids above zero and carry no per-location dates or effort.
            config.CreateMap<CorporateTask, CorporateTaskDtoShort>()
                .ForMember(dest => dest.EstimatedWorkEffort, opts => opts.MapFrom(src => src.EstWorkEffort))
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.Id.ToNullableLong()))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
                .ForMember(dest => dest.Description, opts => opts.MapFrom(src => src.Description))
                .ForMember(dest => dest.ParentStoreVisitId, opts => opts.MapFrom(src => src.ParentStoreVisitId.ToNullableLong()))
                .ForMember(dest => dest.DistributionDate, opts => opts.Ignore())
                .ForMember(dest => dest.DistributeOn, opts => opts.Ignore())
                .ForMember(dest => dest.Priority, opts => opts.MapFrom(src => src.Priority.ToString()))
                .ForMember(dest => dest.Subtasks, opts => opts.MapFrom(src => src.SubTasks))
                .ForMember(dest => dest.AttachmentsGroupGuid, opts => opts.MapFrom(src => src.UniqueGuid))
                .ForMember(dest => dest.CorporateDepartmentId, opts => opts.MapFrom(src => src.CorporateDepartment != null && src.CorporateDepartment.Id.ToNullableLong() > 0 ? src.CorporateDepartment.Id.ToNullableLong() : null))
                .ForMember(dest => dest.CategoryId, opts => opts.MapFrom(src => src.Type == null ? null : src.Type.Id.ToNullableLong()))
                .ForMember(dest => dest.CreatedByLocationId, opts => opts.MapFrom(src => src.Location == null ? null : src.Location.Id.ToNullableLong()))
                .ForMember(dest => dest.StartDate, opts => opts.MapFrom((src, dest) => src.StartDate))
                .ForMember(dest => dest.DueDate, opts => opts.MapFrom((src, dest) => src.DueDate))
                .ForMember(dest => dest.SupportGroupId, opts => opts.MapFrom((src, dest) => src.SupportGroup == null ? null : src.SupportGroup.Id.ToNullableLong()))
                .ForMember(dest => dest.PrimaryLanguageId, opts => opts.MapFrom((src, dest) => src.PrimaryLanguageId))
                .ForMember(dest => dest.DistributionTarget, opt => opt.MapFrom((src, dest) => src.DistributionTarget.ToDescriptionString()))
                .ForMember(dest => dest.DistributionType, opt => opt.MapFrom((src, dest) => src.DistributionScope.ToDescriptionString()))
                .ForMember(dest => dest.CompleteSubtasksSequentially, opt => opt.MapFrom((src, dest) => src.RequireSequentialCompletionOfSubtasks))
                .ForMember(dest => dest.OwnerId, opt => opt.MapFrom((src, dest) => src.Owner == null ? null : src.Owner.Id.ToNullableLong()))
                .ForMember(dest => dest.CanBeCompletedBeforeStartDate, opt => opt.MapFrom((src, dest) => src.AllowCompleteBeforeStartDate))
                .ForMember(dest => dest.SectionId, opt => opt.MapFrom((src, dest) => src.SectionId.ToNullableLong()))
                .ForMember(dest => dest.QuestionId, opt => opt.MapFrom((src, dest) => src.QuestionId.ToNullableLong()))
                .ForMember(dest => dest.NotifyOwnerOfDistribution, opt => opt.MapFrom((src, dest) => src.NotifyOwnerOnDistribution))
                .ForMember(dest => dest.NotifyOwnerOfOverdue, opt => opt.MapFrom((src, dest) => src.NotifyOwnerIfOverdue))
                .ForMember(dest => dest.NudgeReceiversDaysBeforeDueDate, opt => opt.MapFrom((src, dest) => src.AutoNudgeDays))
                .ForMember(dest => dest.NotifyReceiversOfDistribution, opt => opt.MapFrom((src, dest) => src.NotifyReceiverOnDistribution))
                .ForMember(dest => dest.NotifyReceiversOfAssignment, opt => opt.MapFrom((src, dest) => src.NotifyReceiversOfAssignment))
                .ForMember(dest => dest.NotifyCreatorOfCompletion, opt => opt.MapFrom((src, dest) => src.NotifyCreatorOfCompletion))
                .ForMember(dest => dest.Users, opt => opt.MapFrom((src, dest) => src.Users.Select(x => x.Id.ToLong()).ToList()))
                .ForMember(dest => dest.Roles, opt => opt.MapFrom((src, dest) => src.AssignedRole == null ? new List<ShortRoleDepartmentDto>() :
                    (src.DistributionDepartments.Any() ? src.DistributionDepartments.Select(x => new ShortRoleDepartmentDto
                        {
                            DepartmentId = x?.Id?.ToNullableLong(),
                            LevelId = src.AssignedRole?.LevelId,
                            Id = src.AssignedRole == null ? (long?)default : src.AssignedRole.Id.ToLong()
                        }).ToList() :
                        new List<ShortRoleDepartmentDto>
                        { 
                            new ShortRoleDepartmentDto {
                                // This entry has no DepartmentId, which marks the role as assigned
                                // without department scoping.
                                Id = src.AssignedRole == null ? (long?)default : src.AssignedRole.Id.ToLong(),
                                LevelId = src.AssignedRole?.LevelId
                            }
                        })))
                .ForMember(dest => dest.InternalComment, opts => opts.MapFrom(src => src.InternalComment))
                .ForMember(dest => dest.InternalCommentRoles, opts => opts.MapFrom(src => src.InternalCommentRoles))
                .ForMember(dest => dest.DistributeToSomeLocations, opts => opts.MapFrom(src => new LocationDistributionDto
                {
                    DistributionLocations = src.DistributionLocations.Where(x => x.Id.ToNullableLong() > 0).Select(x => new TaskDistributionLocationModelDto
                    {
                            LocationId = x.Id.ToLong(),
                            IsExcluded = false, 
                            DueDate = null,
                            EstimatedWorkEffort = null,
                            StartDate = null
                    }).ToList()
                }))
                .AfterMap((src, dst, ctx) =>
                {
                    // Each requirement lands in the DTO slot that matches its type. If two
                    // requirements share a type, the later one overwrites the earlier, and types
                    // outside these four cases are not copied at all.
                    foreach (var requirement in src.Requirements)
                    {
                        switch (requirement.Type)
                        {
                            case RequirementType.CustomForm:
                                // Each slot is filled through the RequirementDtoShort map in the
                                // same configuration; the slot name alone carries the type on the
                                // DTO side.
                                dst.CustomFormRequirement = ctx.Mapper.Map<RequirementDtoShort>(requirement);
                                break;
                            case RequirementType.QualityRating:
                                dst.QualityRatingRequirement = ctx.Mapper.Map<RequirementDtoShort>(requirement);
                                break;
                            case RequirementType.ActualWorkEffort:
                                dst.WorkEffortRequirement = ctx.Mapper.Map<RequirementDtoShort>(requirement);
                                break;
                            case RequirementType.FileUpload:
                                dst.FileUploadRequirement = ctx.Mapper.Map<RequirementDtoShort>(requirement);
                                break;
                        }
                    }
                });

            // Reverse direction from the full DTO to the app task. Description strings are parsed
            // back into DistributionTarget and DistributionType through FromDescription, and
            // Status is ignored in favour of StatusInt. AssignedRole comes from the first role
            // entry only, while DistributionDepartments takes the department of every entry, which
            // undoes the flattening done by the short map above. Both stay null when Roles is
            // null.
            config.CreateMap<CorporateTaskDtoFull, CorporateTask>()
                .ForMember(dest => dest.AverageData, opts => opts.MapFrom(src => src.AverageData))
                .ForMember(dest => dest.IsQuickTask, opts => opts.MapFrom((src, dest) => src.IsQuickTask))
                .ForMember(dest => dest.EstWorkEffort, opts => opts.MapFrom((src, dest) => src.EstimatedWorkEffort))
                .ForMember(dest => dest.ParentQuickWalkName, opts => opts.MapFrom((src, dest) => src.ParentQuickWalkName))
                .ForMember(dest => dest.QuestionName, opts => opts.MapFrom((src, dest) => src.QuestionName))
                .ForMember(dest => dest.SectionName, opts => opts.MapFrom((src, dest) => src.SectionName))
                .ForMember(dest => dest.ParentStoreVisitTitle, opts => opts.MapFrom((src, dest) => src.ParentStoreVisitName))
                .ForMember(dest => dest.EstWorkEffort, opts => opts.MapFrom((src, dest) => src.EstimatedWorkEffort))
                .ForMember(dest => dest.Creator, opts => opts.MapFrom((src, dest) => src.Creator))
                .ForMember(dest => dest.CreatedAt, opts => opts.MapFrom(src => src.CreatedAt))
                .ForMember(dest => dest.DistributionDate, opts => opts.MapFrom(src => src.DistributionDate))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(src => src.Status))
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
                .ForMember(dest => dest.Description, opts => opts.MapFrom(src => src.Description))
                .ForMember(dest => dest.ParentStoreVisitId, opts => opts.MapFrom(src => src.ParentStoreVisitId))
                .ForMember(dest => dest.Priority, opts => opts.MapFrom(src => src.Priority.ToString()))
                .ForMember(dest => dest.SubTasks, opts => opts.MapFrom(src => src.Subtasks))
                .ForMember(dest => dest.UniqueGuid, opts => opts.MapFrom(src => src.AttachmentsGroupGuid))
                .ForMember(dest => dest.InternalComment, opts => opts.MapFrom(src => src.InternalComment))
                .ForMember(dest => dest.InternalCommentRoles, opts => opts.MapFrom(src => src.InternalCommentRoles))
                .ForMember(dest => dest.CorporateDepartment, opts => opts.MapFrom(src => src.CorporateDepartment))
                .ForMember(dest => dest.Type, opts => opts.MapFrom(src => src.Category))
                .ForMember(dest => dest.Location, opts => opts.MapFrom(src => src.CreatedByLocation))
                .ForMember(dest => dest.StartDate, opts => opts.MapFrom((src, dest) => src.StartDate))
                .ForMember(dest => dest.DueDate, opts => opts.MapFrom((src, dest) => src.DueDate))
                .ForMember(dest => dest.SupportGroup, opts => opts.MapFrom((src, dest) => src.SupportGroup))
                .ForMember(dest => dest.SupportGroupId, opts => opts.MapFrom((src, dest) => src.SupportGroupId))
                .ForMember(dest => dest.PrimaryLanguageId, opts => opts.MapFrom((src, dest) => src.PrimaryLanguageId))
                .ForMember(dest => dest.DistributionTarget, opt => opt.MapFrom((src, dest) => src.DistributionTarget.FromDescription<DistributionTarget>()))
                .ForMember(dest => dest.DistributionScope, opt => opt.MapFrom((src, dest) => src.DistributionType.FromDescription<DistributionType>()))
                .ForMember(dest => dest.RequireSequentialCompletionOfSubtasks, opt => opt.MapFrom((src, dest) => src.CompleteSubtasksSequentially))
                .ForMember(dest => dest.Owner, opt => opt.MapFrom((src, dest) => src.Owner))
                .ForMember(dest => dest.AllowCompleteBeforeStartDate, opt => opt.MapFrom((src, dest) => src.CanBeCompletedBeforeStartDate))
                .ForMember(dest => dest.SectionId, opt => opt.MapFrom((src, dest) => src.SectionId))
                .ForMember(dest => dest.QuestionId, opt => opt.MapFrom((src, dest) => src.QuestionId))
                .ForMember(dest => dest.NotifyOwnerOnDistribution, opt => opt.MapFrom((src, dest) => src.NotifyOwnerOfDistribution))
                .ForMember(dest => dest.NotifyOwnerIfOverdue, opt => opt.MapFrom((src, dest) => src.NotifyOwnerOfOverdue))
                .ForMember(dest => dest.AutoNudgeDays, opt => opt.MapFrom((src, dest) => src.NudgeReceiversDaysBeforeDueDate))
                .ForMember(dest => dest.NotifyReceiverOnDistribution, opt => opt.MapFrom((src, dest) => src.NotifyReceiversOfDistribution))
                .ForMember(dest => dest.NotifyReceiversOfAssignment, opt => opt.MapFrom((src, dest) => src.NotifyReceiversOfAssignment))
                .ForMember(dest => dest.NotifyCreatorOfCompletion, opt => opt.MapFrom((src, dest) => src.NotifyCreatorOfCompletion))
                .ForMember(dest => dest.Users, opt => opt.MapFrom((src, dest) => src.Users))
                .ForMember(dest => dest.AssignedRole, opt => opt.MapFrom((src, dest) => src.Roles != null ? src.Roles.FirstOrDefault()?.Role : null))
                .ForMember(dest => dest.DistributionDepartments, opt => opt.MapFrom((src, dest) => src.Roles?.Select(x => x.Department)))
                .AfterMap((src, dst, ctx) =>
                {
                        // The requirement list is rebuilt from scratch, so the four nullable DTO
                        // slots alone decide which requirements the task ends up with.
                        dst.Requirements = new List<ZennoVex.Services.App.Models.Tasks.Requirements.Requirement>();
                        // The slots are read in a fixed order, CustomForm, QualityRating,
                        // ActualWorkEffort and then FileUpload, which becomes the order of the
                        // resulting list.
                        if (src.CustomFormRequirement != null)
                        {
                            var req = ctx.Mapper.Map<RequirementDtoShort, ZennoVex.Services.App.Models.Tasks.Requirements.Requirement>(src.CustomFormRequirement);
                            // The DTO slot does not carry a type of its own, so the type is set
                            // from the slot the requirement came from.
                            req.Type = RequirementType.CustomForm;
                            dst.Requirements.Add(req);
                        }

                        if (src.QualityRatingRequirement != null)
                        {
                            var req = ctx.Mapper.Map<RequirementDtoShort, ZennoVex.Services.App.Models.Tasks.Requirements.Requirement>(src.QualityRatingRequirement);
                            req.Type = RequirementType.QualityRating;
                            dst.Requirements.Add(req);
                        }

                        if (src.WorkEffortRequirement != null)
                        {
                            var req = ctx.Mapper.Map<RequirementDtoShort, ZennoVex.Services.App.Models.Tasks.Requirements.Requirement>(src.WorkEffortRequirement);
                            req.Type = RequirementType.ActualWorkEffort;
                            dst.Requirements.Add(req);
                        }

                        if (src.FileUploadRequirement != null)
                        {
                            var req = ctx.Mapper.Map<RequirementDtoShort, ZennoVex.Services.App.Models.Tasks.Requirements.Requirement>(src.FileUploadRequirement);
                            req.Type = RequirementType.FileUpload;
                            dst.Requirements.Add(req);
                        }
                        
                        // A task reported as 100 percent complete is shown as Completed unless it
                        // is already Closed; Closed takes precedence. A value of 99.9 leaves the
                        // mapped status unchanged.
                        if (src.PercentComplete == 100 && dst.Status != CorporateTaskStatus.Closed)
                        {
                            dst.Status = CorporateTaskStatus.Completed;
                        }
                        
                        // Translations are set after the status adjustment and before the due-date
                        // adjustment below, so they see the final status but not the rebuilt due
                        // date.
                        dst.SetTranslations();
                        
                        // Looks up the current user profile through the Splat locator on every
                        // mapping, so IUserProfileService must be registered before this map runs.
                        // The AllowTimeBasedTasks setting decides whether a separate due time is
                        // honoured.
                        if (Locator.Current.GetService<IUserProfileService>().Settings.UserSettings.AllowTimeBasedTasks)
                        {
                            if (src.DueDate != null && src.DueTime != null)
                            {
                                // Only the date part of DueDate is kept and joined with the hours
                                // and minutes of DueTime, seconds set to zero; for a DueTime of
                                // 14:30 the task becomes due at 14:30:00 on that day.
                                dst.DueDate = new DateTime(src.DueDate.Value.Year, src.DueDate.Value.Month, src.DueDate.Value.Day,
                                    src.DueTime.Value.Hours, src.DueTime.Value.Minutes, 0);
                                // Returning here skips the end-of-day default below, which would
                                // otherwise replace the combined date and time.
                                return;
                            }
                        }

                        // Reached when time-based tasks are off or no DueTime is given; the due
                        // date is pinned to 23:59:00 of its day, so a task stays due until the end
                        // of that day whatever time the source value carried.
                        if (src.DueDate != null)
                        {
                            dst.DueDate = new DateTime(src.DueDate.Value.Year, src.DueDate.Value.Month, src.DueDate.Value.Day,
                                23, 59, 0);
                        }
                });
            
            // The API model carries nullable counters; a missing count becomes zero. Both
            // percentages are rounded to one decimal with Math.Round's default midpoint rule,
            // which rounds to even: 66.666 becomes 66.7 and 12.25 becomes 12.2.
            config.CreateMap<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel, DistributedLocation>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.TotalTasksCount, opt => opt.MapFrom(src => src.TotalTasksCount.GetValueOrDefault()))
                .ForMember(dest => dest.ActiveTasksCount, opt => opt.MapFrom(src => src.ActiveTasksCount.GetValueOrDefault()))
                .ForMember(dest => dest.CompletedTasksCount, opt => opt.MapFrom(src => src.CompletedTasksCount.GetValueOrDefault()))
                .ForMember(dest => dest.NotApplicableTasksCount, opt => opt.MapFrom(src => src.NotApplicableTasksCount.GetValueOrDefault()))
                .ForMember(dest => dest.DistrTaskId, opt => opt.MapFrom(src => src.DistrTaskId.GetValueOrDefault()))
                .ForMember(dest => dest.CompletedSubTasksCount, opt => opt.MapFrom(src => src.CompletedSubTasksCount.GetValueOrDefault()))
                .ForMember(dest => dest.ClosedSubTasksCount, opt => opt.MapFrom(src => src.ClosedSubTasksCount.GetValueOrDefault()))
                .ForMember(dest => dest.NotApplicableSubTasksCount, opt => opt.MapFrom(src => src.NotApplicableSubTasksCount.GetValueOrDefault()))
                .ForMember(dest => dest.PercentComplete, opt => opt.MapFrom(src => Math.Round(src.PercentComplete.GetValueOrDefault(), 1)))
                .ForMember(dest => dest.PercentValidated, opt => opt.MapFrom(src => Math.Round(src.PercentValidated.GetValueOrDefault(), 1)));

            // The statistic holds location data in flat fields, so a Location object is built
            // here. The numeric LocationId becomes a string id, or null when absent, and a missing
            // LocationIsActive counts as inactive.
            config.CreateMap<PreDistrTaskStatistic, DistributedLocation>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Location,
                    opt => opt.MapFrom((src, dst) => new Location
                    {
                        Name = src.LocationName,
                        Id = src.LocationId?.ToString(),
                        ExternalId = src.LocationExternalId,
                        IsActive = src.LocationIsActive.GetValueOrDefault()
                    }));

            // Validation types are mapped by matching member names only.
            config.CreateMap<ValidationDistributionDto, ValidationDistribution>().IgnoreAllUnmapped();

            config.CreateMap<ValidationSubTaskDto, ValidationSubTask>().IgnoreAllUnmapped();
            // Value is the enum member on the app side and is ignored; the int from the DTO goes
            // to ValueInt.
            config.CreateMap<PriorityDescriptionDto, PriorityDescription>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Value, opt => opt.Ignore())
                .ForMember(dest => dest.ValueInt, opt => opt.MapFrom(src => src.Value));
            // The reverse direction reads ValueInt, so the DTO never depends on the app-side enum
            // member.
            config.CreateMap<PriorityDescription, PriorityDescriptionDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.ValueInt));

            // Location distribution types map both ways by member name; the per-location item map
            // on the next line lets the list of locations inside a LocationDistribution map too.
            config.CreateMap<LocationDistributionDto, LocationDistribution>().ReverseMap();
            config.CreateMap<TaskDistributionLocationModelDto, TaskDistributionLocationModel>().ReverseMap();
            config.CreateMap<SavedDistributionListDto, SavedDistributionList>().ReverseMap();
            config.CreateMap<TaskValidationDto, TaskValidation>().ReverseMap();
            
            // Recurring tasks send their enum-backed values as the int members, and the id as a
            // nullable long.
            config.CreateMap<RecurringTask, RecurringTaskDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.Id.ToNullableLong()))
                .ForMember(dest => dest.DistributionScope, options => options.MapFrom(src => src.DistributionScopeInt))
                .ForMember(dest => dest.DistributionListType, options => options.MapFrom(src => src.DistributionListTypeInt))
                .ForMember(dest => dest.Priority, opts => opts.MapFrom(src => src.PriorityInt))
                .ForMember(dest => dest.Status, opts => opts.MapFrom(src => src.StatusInt))
                .AfterMap((src, dst) =>
                {
                    // Roles are rebuilt with the same rule as the short task DTO: one entry per
                    // distribution department when a role is assigned and departments exist, a
                    // single entry without a department when there are none, and an empty list
                    // when no role is assigned.
                    dst.Roles = new List<ShortRoleDepartmentRecurringDto>();
                    if (src.AssignedRole != null)
                    {
                        if (src.DistributionDepartments.Any())
                        {
                            src.DistributionDepartments.ForEach(x => dst.Roles.Add(new ShortRoleDepartmentRecurringDto
                            {
                                DepartmentId = x?.Id?.ToNullableLong(),
                                LevelId = src.AssignedRole?.LevelId,
                                Id = src.AssignedRole == null ? (long?)default : src.AssignedRole.Id.ToLong()
                            }));
                        }
                        else
                        {
                            dst.Roles = new List<ShortRoleDepartmentRecurringDto>
                            {
                                new ShortRoleDepartmentRecurringDto
                                {
                                    Id = src.AssignedRole == null ? (long?)default : src.AssignedRole.Id.ToLong(),
                                    LevelId = src.AssignedRole?.LevelId
                                }
                            };
                        }
                    }
                    
                    // The nested settings object is flattened into top-level DTO fields, so
                    // RecurringSettings must be non-null on every recurring task passed to this
                    // map.
                    dst.Frequency = src.RecurringSettings.FrequencyInt;
                    dst.NextDueDate = src.RecurringSettings.NextDueDate;
                    dst.NextProcessingDate = src.RecurringSettings.NextProcessingDate;

                    // The DTO carries translations as a dictionary keyed by language code; this
                    // map writes one entry for the primary language, built from the task's own
                    // title and description.
                    dst.Translations = new Dictionary<string, RecurringTranslationDto>();
                    var translation = new RecurringTranslationDto
                    {
                        Task = new RecurringTaskTranslationDto
                        {
                            Title = src.Title,
                            Description = src.Description
                        }
                    };
                    
                    // The subtask translation list is created only when subtasks exist, so it
                    // stays null rather than empty for a task without subtasks.
                    if (src.SubTasks?.Any() == true)
                    {
                        translation.SubTasks = new List<RecurringTaskTranslationDto>();
                        foreach (var subTask in src.SubTasks)
                        {
                            translation.SubTasks.Add(new RecurringTaskTranslationDto
                            {
                                Title = subTask.Title,
                                Description = subTask.Description
                            });
                        }
                    }
                    
                    // Unlike subtasks, the requirement translation list is always created and is
                    // left empty when the task has no requirements.
                    translation.Requirements = new List<RecurringTaskRequirementTranslationDto>();
                    if (src.Requirements?.Any() == true)
                    {
                        foreach (var requirement in src.Requirements)
                        {
                            translation.Requirements.Add(new RecurringTaskRequirementTranslationDto
                            {
                                Title = requirement.Title,
                                Type = requirement.Type,
                                Id = requirement.Id.ToLong()
                            });
                        }
                    }
                    // The key is the destination's PrimaryLanguageIsoCode as filled earlier in
                    // this mapping; Dictionary.Add rejects a null key, so that code must be set by
                    // this point.
                    dst.Translations.Add(dst.PrimaryLanguageIsoCode, translation);
                });


            // Inbound recurring tasks write Priority and Status through their int backing members
            // and ignore the enums.
            config.CreateMap<RecurringTaskDto, RecurringTask>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Priority, opts => opts.Ignore())
                .ForMember(dest => dest.PriorityInt, opts => opts.MapFrom(src => src.Priority))
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.StatusInt, opts => opts.MapFrom(src => src.Status))
                .AfterMap((src, dst, ctx) =>
                {
                    // Distribution departments are rebuilt from the department of each role entry
                    // through the DistributionDepartment map in the same configuration, one per
                    // entry, so two roles in one department give two entries. Roles must be
                    // non-null here.
                    dst.DistributionDepartments = new List<DistributionDepartment>();
                    src.Roles.ForEach(x =>
                    {
                        dst.DistributionDepartments.Add(ctx.Mapper.Map<DistributionDepartment>(x.Department));
                    });
                    
                    // The hook writes into an existing RecurringSettings object instead of
                    // creating one, so member mapping must already have produced it; a missing
                    // Frequency becomes 0.
                    dst.RecurringSettings.FrequencyInt = src.Frequency.GetValueOrDefault();
                    dst.RecurringSettings.NextDueDate = src.NextDueDate;
                    dst.RecurringSettings.NextProcessingDate = src.NextProcessingDate;
                    // Translations are set last, after the departments and recurring settings are
                    // in place.
                    dst.SetTranslations();
                });
            
            
            // Saved distributions and recurring translation types map both ways by matching member
            // names.
            config.CreateMap<SavedDistributionDto, SavedDistribution>().ReverseMap();
            config.CreateMap<RecurringTranslationDto, RecurringTranslation>().ReverseMap();
            config.CreateMap<RecurringTaskTranslationDto, RecurringTaskTranslation>().ReverseMap();
            config.CreateMap<RecurringTaskRequirementTranslationDto, RecurringTaskRequirementTranslation>().ReverseMap();

            // NextDueDate also goes to NextDueDateShare on the DTO.
            config.CreateMap<RecurringSettings, RecurringSettingsDto>().IgnoreAllUnmapped()
                .ForMember(dest => dest.NextDueDateShare, options => options.MapFrom(src => src.NextDueDate));
            
            config.CreateMap<RecurringSettingsDto, RecurringSettings>().IgnoreAllUnmapped();
            // Start and stop settings send their int backing members as the DTO's
            // DistributionDateFrequency and Stop.
            config.CreateMap<StartStopSettings, StartStopSettingsDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.DistributionDateFrequency, options => options.MapFrom(src => src.DistributionDateFrequencyInt))
                .ForMember(dest => dest.Stop, options => options.MapFrom(src => src.StopInt));
            // On the way back a null frequency or stop value becomes 0 in the int backing member.
            config.CreateMap<StartStopSettingsDto, StartStopSettings>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.DistributionDateFrequencyInt, options => options.MapFrom(src => src.DistributionDateFrequency.GetValueOrDefault()))
                .ForMember(dest => dest.StopInt, options => options.MapFrom(src => src.Stop.GetValueOrDefault()));

            // Daily, weekly, monthly, yearly, planning and schedule settings map both ways by
            // member name, with no conversion of their own.
            config.CreateMap<RecurringDailySettingsDto, RecurringDailySettings>().ReverseMap();
            config.CreateMap<RecurringWeeklySettingsDto, RecurringWeeklySettings>().ReverseMap();
            config.CreateMap<RecurringMonthlySettingsDto, RecurringMonthlySettings>().ReverseMap();
            config.CreateMap<RecurringMonthlyRepeatSettingsDto, RecurringMonthlyRepeatSettings>().ReverseMap();
            config.CreateMap<RecurringYearlySettingsDto, RecurringYearlySettings>().ReverseMap();
            config.CreateMap<RecurringYearlyRepeatSettingsDto, RecurringYearlyRepeatSettings>().ReverseMap();
            config.CreateMap<RecurringPlanningSettingsDto, RecurringPlanningSettings>().ReverseMap();
            config.CreateMap<AdvancedTaskTranslationDto, AdvancedTaskTranslation>().ReverseMap();
            config.CreateMap<RecurringScheduleDto, RecurringSchedule>().ReverseMap();
            config.CreateMap<ScheduledEntryDto, ScheduledEntry>().ReverseMap();
        }
    }
}
