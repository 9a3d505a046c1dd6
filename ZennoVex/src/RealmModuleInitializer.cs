/*
 * Registers the app's persisted data classes with Realm as its default schema, so a Realm opened
 * without an explicit schema contains these types. Initialize passes all 33 listed classes, from
 * user profiles and tasks to custom forms, deferred action states and lookup data such as roles
 * and locations, to RealmSchema.AddDefaultTypes in one call.
 */
using System.Runtime.CompilerServices;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Models.CustomForms;
using ZennoVex.Services.Data.Models.DeferredActions;
using ZennoVex.Services.Data.Models.DeferredActions.States;
using ZennoVex.Services.Data.Models.Events;
using ZennoVex.Services.Data.Models.News;
using ZennoVex.Services.Data.Models.QuickWalks;
using ZennoVex.Services.Data.Models.Settings;
using ZennoVex.Services.Data.Models.StoreVisits;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Models.Tasks.Requirements;
using ZennoVex.Services.Data.Models.Tickets;
using ZennoVex.Services.Data.Models.UseBy;
using ZennoVex.Services.Data.Models.UserProfiles;
using Realms;

internal class RealmModuleInitializer
{
    /// <summary>
    /// Realm's Preserve attribute tells the linker to keep this method, which nothing in this file
    /// calls directly.
    /// </summary>
    [Preserve]
    public static void Initialize()
    {
        // The global:: prefix resolves Realms from the root namespace, so a similarly named nested
        // namespace cannot shadow it.
        global::Realms.Schema.RealmSchema.AddDefaultTypes(new[] {
            typeof(UserProfileData),
            typeof(InspectionData),
            typeof(ProductData),
            typeof(TicketData),
            typeof(CorporateTaskData),
            typeof(DistributedTaskData),
            typeof(QuickTaskData),
            typeof(SubtaskData),
            typeof(RequirementData),
            typeof(StoreVisitData),
            typeof(AppSettingsData),
            typeof(QuickWalkData),
            typeof(NewsItemData),
            typeof(EventData),
            typeof(DeferredActionData),
            typeof(AttachmentsActionStateData),
            typeof(InspectedCategoryData),
            typeof(SubtasksActionStateData),
            typeof(TaskCustomFormActionStateData),
            typeof(CustomFormData),
            typeof(CustomFormFieldData),
            typeof(CustomFormFieldTaskMetaDataData),
            typeof(CustomFormSectionData),
            typeof(CustomFormValueOptionData),
            typeof(AttachmentData),
            typeof(CommentData),
            typeof(CorporateDepartmentData),
            typeof(DistributionDepartmentData),
            typeof(LocationData),
            typeof(RoleData),
            typeof(SupportGroupData),
            typeof(TaskCategoryData),
            typeof(UserData)
        });
    }
}
