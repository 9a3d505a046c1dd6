/*
 * Registers the web clients and every API service interface with Splat's mutable locator as lazy
 * singletons, so each interface resolves to one shared instance that is built only on its first
 * request. PrimaryRegistration covers the two web clients and the user profile, app and account
 * services, while Registration adds the service for every other module. Per its summary,
 * PrimaryRegistration is meant to run before the rest are registered. Because no constructor runs
 * at registration time, a service that fails to construct raises its error where it is first
 * resolved, not here.
 */
using Splat;
using ZennoVex.Services.Api.Core.WebService;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.Api.Services.Account;
using ZennoVex.Services.Api.Services.App;
using ZennoVex.Services.Api.Services.Calendar;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.Api.Services.CustomForms;
using ZennoVex.Services.Api.Services.Dashboards;
using ZennoVex.Services.Api.Services.Events;
using ZennoVex.Services.Api.Services.KnowledgeBase;
using ZennoVex.Services.Api.Services.News;
using ZennoVex.Services.Api.Services.QuickWalks;
using ZennoVex.Services.Api.Services.StoreVisits;
using ZennoVex.Services.Api.Services.TaskViews;
using ZennoVex.Services.Api.Services.Tasks;
using ZennoVex.Services.Api.Services.Tasks.Requirements;
using ZennoVex.Services.Api.Services.Tasks.TaskLists;
using ZennoVex.Services.Api.Services.Tickets;
using ZennoVex.Services.Api.Services.UseBy;
using ZennoVex.Services.Api.Services.UserProfiles;

namespace ZennoVex.Services.Api
{
    /// <summary>
    /// Registers the networking clients and one API service per module with Splat.
    /// </summary>
    public static class AppApiServiceDependencyInjectionRegistry
    {
        /// <summary>
        /// The clients and the services the sign-in flow needs before the rest are registered.
        /// </summary>
        public static void PrimaryRegistration()
        {
            // The REST client and the general web client are registered under separate interfaces,
            // so each keeps its own single instance.
            Locator.CurrentMutable.RegisterLazySingleton<IRestWebService>(() => new RestWebService());
            Locator.CurrentMutable.RegisterLazySingleton<IWebService>(() => new WebService());

            // The user profile, app and account services are registered in the first phase,
            // together with the clients, before the module services.
            Locator.CurrentMutable.RegisterLazySingleton<IUserProfileApiService>(() => new UserProfileApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IAppApiService>(() => new AppApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IAccountApiService>(() => new AccountApiService());
        }

        /// <summary>
        /// Registers the service for every remaining module, one interface to one lazily built
        /// instance. Each factory runs only when its interface is first resolved, so the order of
        /// the lines here does not decide the order in which the services are created.
        /// </summary>
        public static void Registration()
        {
            // These eight registrations cover the task modules: task lists, distribution
            // departments, quick, distributed and corporate tasks, and the requirements, subtasks
            // and attachments attached to tasks.
            Locator.CurrentMutable.RegisterLazySingleton<ITaskListApiService>(() => new TaskListApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IDistributionDepartmentApiService>(() => new DistributionDepartmentApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IQuickTaskApiService>(() => new QuickTaskApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IDistributedTaskApiService>(() => new DistributedTaskApiService());
            Locator.CurrentMutable.RegisterLazySingleton<ICorporateTaskApiService>(() => new CorporateTaskApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IRequirementApiService>(() => new RequirementApiService());
            Locator.CurrentMutable.RegisterLazySingleton<ISubtaskApiService>(() => new SubtaskApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IAttachmentApiService>(() => new AttachmentApiService());
            // Tickets, store visits, comments and custom forms each get one service.
            Locator.CurrentMutable.RegisterLazySingleton<ITicketApiService>(() => new TicketApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IStoreVisitApiService>(() => new StoreVisitApiService());
            Locator.CurrentMutable.RegisterLazySingleton<ICommentApiService>(() => new CommentApiService());
            Locator.CurrentMutable.RegisterLazySingleton<ICustomFormApiService>(() => new CustomFormApiService());
            Locator.CurrentMutable.RegisterLazySingleton<ITaskCategoryApiService>(() => new TaskCategoryApiService());
            // ICorporateDepartmentApiService resolves to CorporateCorporateDepartmentApiService,
            // the name used as it stands.
            Locator.CurrentMutable.RegisterLazySingleton<ICorporateDepartmentApiService>(() => new CorporateCorporateDepartmentApiService());
            // These registrations serve lookups of locations, users, roles and support groups.
            Locator.CurrentMutable.RegisterLazySingleton<ILocationApiService>(() => new LocationApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IUserApiService>(() => new UserApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IRoleApiService>(() => new RoleApiService());
            Locator.CurrentMutable.RegisterLazySingleton<ISupportGroupApiService>(() => new SupportGroupApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IInspectionApiService>(() => new InspectionApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IProductApiService>(() => new ProductApiService());
            // The content and planning modules follow: news, quick walks, events, validation
            // tasks, task views, dashboards, knowledge base, calendar and workflow.
            Locator.CurrentMutable.RegisterLazySingleton<INewsApiService>(() => new NewsApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IQuickWalkApiService>(() => new QuickWalkApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IEventApiService>(() => new EventApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IValidationTaskApiService>(() => new ValidationTaskApiService());
            Locator.CurrentMutable.RegisterLazySingleton<ITaskViewApiService>(() => new TaskViewApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IDashboardApiService>(() => new DashboardApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IKnowledgeBaseApiService>(() => new KnowledgeBaseApiService());
            Locator.CurrentMutable.RegisterLazySingleton<ICalendarApiService>(() => new CalendarApiService());
            Locator.CurrentMutable.RegisterLazySingleton<IWorkflowApiService>(() => new WorkflowApiService());
        }
    }
}
