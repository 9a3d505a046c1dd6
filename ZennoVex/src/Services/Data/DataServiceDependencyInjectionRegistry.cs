/*
 * Wires each data-service interface to a factory in Splat's global locator, so later GetService
 * calls build the concrete data service around its matching repository. Each lambda resolves the
 * repository only when the service itself is requested. Repositories may therefore be registered
 * before or after these methods run, as long as that happens before the first lookup. The
 * registrations are split into two entry points that callers invoke separately, and neither relies
 * on the other having run.
 */
using ZennoVex.Services.Data.Repositories.Common;
using ZennoVex.Services.Data.Repositories.CustomForms;
using ZennoVex.Services.Data.Repositories.DeferredActions;
using ZennoVex.Services.Data.Repositories.DeferredActions.States;
using ZennoVex.Services.Data.Repositories.Events;
using ZennoVex.Services.Data.Repositories.News;
using ZennoVex.Services.Data.Repositories.QuickWalks;
using ZennoVex.Services.Data.Repositories.Settings;
using ZennoVex.Services.Data.Repositories.StoreVisits;
using ZennoVex.Services.Data.Repositories.Tasks;
using ZennoVex.Services.Data.Repositories.Tasks.Requirements;
using ZennoVex.Services.Data.Repositories.Tickets;
using ZennoVex.Services.Data.Repositories.UseBy;
using ZennoVex.Services.Data.Repositories.UserProfiles;
using ZennoVex.Services.Data.Services.Common;
using ZennoVex.Services.Data.Services.CustomForms;
using ZennoVex.Services.Data.Services.DeferredActions;
using ZennoVex.Services.Data.Services.DeferredActions.States;
using ZennoVex.Services.Data.Services.Events;
using ZennoVex.Services.Data.Services.News;
using ZennoVex.Services.Data.Services.QuickWalks;
using ZennoVex.Services.Data.Services.Settings;
using ZennoVex.Services.Data.Services.StoreVisits;
using ZennoVex.Services.Data.Services.Tasks;
using ZennoVex.Services.Data.Services.Tasks.Requirements;
using ZennoVex.Services.Data.Services.Tickets;
using ZennoVex.Services.Data.Services.UseBy;
using ZennoVex.Services.Data.Services.UserProfiles;
using Splat;

namespace ZennoVex.Services.Data
{
    /// <summary>
    /// Holds no state of its own; every registration goes into the static Locator.CurrentMutable,
    /// so it is visible to all later callers of Locator.Current.
    /// </summary>
    public static class DataServiceDependencyInjectionRegistry
    {
        /// <summary>
        /// Registers the five data services for user profiles, app settings, user settings, users
        /// and deferred actions. Calling it again adds a second factory per interface rather than
        /// replacing the first, and Splat's GetService returns the most recently registered one.
        /// </summary>
        public static void PrimaryRegistration()
        {
            // Register takes a factory, not an instance. Every
            // GetService<IUserProfileDataService>() runs this lambda again, so two lookups yield
            // two separate UserProfileDataService objects, each holding whatever
            // IUserProfileRepository the locator returns at that moment.
            Locator.CurrentMutable.Register<IUserProfileDataService>(() => new UserProfileDataService(Locator.Current.GetService<IUserProfileRepository>()));
            Locator.CurrentMutable.Register<IAppSettingsDataService>(() => new AppSettingsDataService(Locator.Current.GetService<IAppSettingsRepository>()));
            Locator.CurrentMutable.Register<IUserSettingsDataService>(() => new UserSettingsDataService(Locator.Current.GetService<IUserSettingsRepository>()));
            Locator.CurrentMutable.Register<IUserDataService>(() => new UserDataService(Locator.Current.GetService<IUserRepository>()));
            Locator.CurrentMutable.Register<IDeferredActionDataService>(() => new DeferredActionDataService(Locator.Current.GetService<IDeferredActionRepository>()));
        }

        /// <summary>
        /// Registers the remaining twenty-five data services, for tasks, tickets, inspections,
        /// products, news, events, locations and similar areas. It may run before or after
        /// PrimaryRegistration because no factory is invoked while registering.
        /// </summary>
        public static void Registration()
        {
            // If no repository is registered for the interface, Splat's GetService returns null
            // and that null is passed straight to the data-service constructor. Nothing fails here
            // at registration time.
            Locator.CurrentMutable.Register<IDistributionDepartmentDataService>(() => new DistributionDepartmentDataService(Locator.Current.GetService<IDistributionDepartmentRepository>()));
            Locator.CurrentMutable.Register<IQuickTaskDataService>(() => new QuickTaskDataService(Locator.Current.GetService<IQuickTaskRepository>()));
            Locator.CurrentMutable.Register<IAttachmentDataService>(() => new AttachmentDataService(Locator.Current.GetService<IAttachmentRepository>()));
            Locator.CurrentMutable.Register<ISubtaskDataService>(() => new SubtaskDataService(Locator.Current.GetService<ISubtaskRepository>()));
            Locator.CurrentMutable.Register<ICorporateTaskDataService>(() => new CorporateTaskDataService(Locator.Current.GetService<ICorporateTaskRepository>()));
            Locator.CurrentMutable.Register<IDistributedTaskDataService>(() => new DistributedTaskDataService(Locator.Current.GetService<IDistributedTaskRepository>()));
            Locator.CurrentMutable.Register<IRequirementDataService>(() => new RequirementDataService(Locator.Current.GetService<IRequirementRepository>()));
            Locator.CurrentMutable.Register<IStoreVisitDataService>(() => new StoreVisitDataService(Locator.Current.GetService<IStoreVisitRepository>()));
            Locator.CurrentMutable.Register<ICustomFormDataService>(() => new CustomFormDataService(Locator.Current.GetService<ICustomFormRepository>()));
            Locator.CurrentMutable.Register<ICommentDataService>(() => new CommentDataService(Locator.Current.GetService<ICommentRepository>()));
            Locator.CurrentMutable.Register<ICorporateDepartmentDataService>(() => new CorporateDepartmentDataService(Locator.Current.GetService<ICorporateDepartmentRepository>()));
            Locator.CurrentMutable.Register<ITaskCategoryDataService>(() => new TaskCategoryDataService(Locator.Current.GetService<ITaskCategoryRepository>()));
            Locator.CurrentMutable.Register<ILocationDataService>(() => new LocationDataService(Locator.Current.GetService<ILocationRepository>()));
            Locator.CurrentMutable.Register<IRoleDataService>(() => new RoleDataService(Locator.Current.GetService<IRoleRepository>()));
            Locator.CurrentMutable.Register<ITicketDataService>(() => new TicketDataService(Locator.Current.GetService<ITicketRepository>()));
            Locator.CurrentMutable.Register<ISupportGroupDataService>(() => new SupportGroupDataService(Locator.Current.GetService<ISupportGroupRepository>()));
            Locator.CurrentMutable.Register<IInspectionDataService>(() => new InspectionDataService(Locator.Current.GetService<IInspectionRepository>()));
            Locator.CurrentMutable.Register<IProductDataService>(() => new ProductDataService(Locator.Current.GetService<IProductRepository>()));
            Locator.CurrentMutable.Register<INewsDataService>(() => new NewsDataService(Locator.Current.GetService<INewsRepository>()));
            Locator.CurrentMutable.Register<IQuickWalkDataService>(() => new QuickWalkDataService(Locator.Current.GetService<IQuickWalkRepository>()));
            Locator.CurrentMutable.Register<IEventDataService>(() => new EventDataService(Locator.Current.GetService<IEventRepository>()));
            // The action-state services for attachments, task custom forms and subtasks are
            // registered here, while the deferred-action service they sit beside is registered in
            // PrimaryRegistration. A caller that needs both kinds must have run both methods.
            Locator.CurrentMutable.Register<IAttachmentsActionStateDataService>(() => new AttachmentsActionStateDataService(Locator.Current.GetService<IAttachmentsActionStateRepository>()));
            Locator.CurrentMutable.Register<ITaskCustomFormActionStateDataService>(() => new TaskCustomFormActionStateDataService(Locator.Current.GetService<ITaskCustomFormActionStateRepository>()));
            Locator.CurrentMutable.Register<IInspectedCategoryDataService>(() => new InspectedCategoryDataService(Locator.Current.GetService<IInspectedCategoryRepository>()));
            Locator.CurrentMutable.Register<ISubtasksActionStateDataService>(() => new SubtasksActionStateDataService(Locator.Current.GetService<ISubtasksActionStateRepository>()));
        }
    }
}
