/*
 * Wires the application-layer services into Splat's service locator; each wraps a local data
 * service, a remote API service, or both, fetched from the locator when its factory runs.
 * PrimaryRegistration covers the core services and the deferred action service. Registration
 * covers the feature services, then the deferred action strategies, then the validators. Most
 * services go through RegisterAppNetworkService, which registers a service under its own interface
 * and again as an INetworkingService entry, so code that enumerates INetworkingService reaches
 * each of them. Factories resolve their dependencies from Locator.Current, so those must be
 * registered before the first resolve, or before the call itself for anything registered as a
 * constant.
 */
using System;

using Splat;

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
using ZennoVex.Services.Api.Services.Tasks;
using ZennoVex.Services.Api.Services.Tasks.Requirements;
using ZennoVex.Services.Api.Services.Tasks.TaskLists;
using ZennoVex.Services.Api.Services.TaskViews;
using ZennoVex.Services.Api.Services.Tickets;
using ZennoVex.Services.Api.Services.UserProfiles;
using ZennoVex.Services.Api.Services.UseBy;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.App.Services.Calendar;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.DeferredActions.States;
using ZennoVex.Services.App.Services.Dashboards;
using ZennoVex.Services.App.Services.Events;
using ZennoVex.Services.App.Services.KnowledgeBase;
using ZennoVex.Services.App.Services.News;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.Services.App.Services.Tasks.TaskLists;
using ZennoVex.Services.App.Services.TaskViews;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Services.UseBy;
using ZennoVex.Services.App.Strategies;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Common;
using ZennoVex.Services.App.Validators.Comments;
using ZennoVex.Services.App.Validators.CustomForms;
using ZennoVex.Services.App.Validators.QuickWalks;
using ZennoVex.Services.App.Validators.StoreVisits;
using ZennoVex.Services.App.Validators.Tasks;
using ZennoVex.Services.App.Validators.Tasks.Requirements;
using ZennoVex.Services.App.Validators.UseBy;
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
using ZennoVex.Services.Data.Services.UserProfiles;
using ZennoVex.Services.Data.Services.UseBy;
using ZennoVex.Services.Utilities.Progress;

namespace ZennoVex.Services.App
{
    /// <summary>
    /// Holds no state of its own; everything it creates lives in Locator.CurrentMutable, so running
    /// one of its methods a second time adds a second set of registrations to the locator.
    /// </summary>
    public static class AppServiceDependencyInjectionRegistry
    {
        /// <summary>
        /// The coordinator and progress service are lazy singletons, built on first resolve. The
        /// deferred action service at the end is a constant built during this call, so
        /// IDeferredActionDataService must already be registered when PrimaryRegistration runs. The
        /// null-forgiving operator only quiets the compiler and does not stop a null from reaching
        /// the constructor.
        /// </summary>
        public static void PrimaryRegistration()
        {
            Locator.CurrentMutable.RegisterLazySingleton<ISynchronizationCoordinator>(() => new SynchronizationCoordinator());
            // Registered with no dependencies, so resolving it never depends on the order of other
            // registrations.
            Locator.CurrentMutable.RegisterLazySingleton<IProgressService>(() => new ProgressService());

            // The data and API services are looked up only when IUserProfileService, or its
            // INetworkingService entry, is first requested, not while this line runs; this holds
            // for every RegisterAppNetworkService call in the file.
            RegisterAppNetworkService<IUserProfileService>(() => new UserProfileService(Locator.Current.GetService<IUserProfileDataService>()!, Locator.Current.GetService<IUserProfileApiService>()!));
            // The key-value services take only a settings data service, yet they still join the
            // INetworkingService entries, because the helper requires T to implement
            // INetworkingService.
            RegisterAppNetworkService<IAppKeyValueService>(() => new AppKeyValueService(Locator.Current.GetService<IAppSettingsDataService>()!));
            RegisterAppNetworkService<IUserKeyValueService>(() => new UserKeyValueService(Locator.Current.GetService<IUserSettingsDataService>()!));
            // The app and account services take only an API service and have no local data service
            // behind them.
            RegisterAppNetworkService<IAppService>(() => new AppService(Locator.Current.GetService<IAppApiService>()!));

            RegisterAppNetworkService<IAccountService>(() => new AccountService(Locator.Current.GetService<IAccountApiService>()!));

            // This Services Is Required by DI but it always uses local db get, so no need for network service
            Locator.CurrentMutable.RegisterConstant<IDeferredActionService>(new DeferredActionService(Locator.Current.GetService<IDeferredActionDataService>()!));
        }

        /// <summary>
        /// Assumes the data and API layers, and PrimaryRegistration, have registered their services
        /// before anything here is resolved. The lazily built services come first; the strategies
        /// and validators at the end are built immediately.
        /// </summary>
        public static void Registration()
        {
            // This Services Is Required by DI but it always uses local db get, so no need for network service
            Locator.CurrentMutable.Register<IAttachmentsActionStateService>(() => new AttachmentsActionStateService(Locator.Current.GetService<IAttachmentsActionStateDataService>()!));
            // Register, unlike RegisterLazySingleton, keeps a factory that Splat runs on every
            // resolve, so each of these action state services hands out a fresh instance wrapping
            // whatever data service the locator returns at that moment.
            Locator.CurrentMutable.Register<ITaskCustomFormActionStateService>(() => new TaskCustomFormActionStateService(Locator.Current.GetService<ITaskCustomFormActionStateDataService>()!));
            Locator.CurrentMutable.Register<ISubtasksActionStateService>(() => new SubtasksActionStateService(Locator.Current.GetService<ISubtasksActionStateDataService>()!));
            // Also a per-resolve registration, and it is not added to the INetworkingService
            // entries.
            Locator.CurrentMutable.Register<IInspectedCategoryService>(() => new InspectedCategoryService(Locator.Current.GetService<IInspectedCategoryDataService>()!));

            // The task list service is API-only. The services from the distribution department
            // service down to the event service pair a data service with an API service.
            RegisterAppNetworkService<ITaskListService>(() => new TaskListService(Locator.Current.GetService<ITaskListApiService>()!));
            RegisterAppNetworkService<IDistributionDepartmentService>(() => new DistributionDepartmentService(Locator.Current.GetService<IDistributionDepartmentDataService>()!, Locator.Current.GetService<IDistributionDepartmentApiService>()!));

            // The three task kinds each get their own service and their own INetworkingService
            // entry, even though they sit in the same task area.
            RegisterAppNetworkService<IQuickTaskService>(() => new QuickTaskService(Locator.Current.GetService<IQuickTaskDataService>()!, Locator.Current.GetService<IQuickTaskApiService>()!));
            RegisterAppNetworkService<IDistributedTaskService>(() => new DistributedTaskService(Locator.Current.GetService<IDistributedTaskDataService>()!, Locator.Current.GetService<IDistributedTaskApiService>()!));
            RegisterAppNetworkService<ICorporateTaskService>(() => new CorporateTaskService(Locator.Current.GetService<ICorporateTaskDataService>()!, Locator.Current.GetService<ICorporateTaskApiService>()!));

            RegisterAppNetworkService<IRequirementService>(() => new RequirementService(Locator.Current.GetService<IRequirementDataService>()!, Locator.Current.GetService<IRequirementApiService>()!));
            RegisterAppNetworkService<ISubtaskService>(() => new SubtaskService(Locator.Current.GetService<ISubtaskDataService>()!, Locator.Current.GetService<ISubtaskApiService>()!));
            RegisterAppNetworkService<IAttachmentService>(() => new AttachmentService(Locator.Current.GetService<IAttachmentDataService>()!, Locator.Current.GetService<IAttachmentApiService>()!));

            RegisterAppNetworkService<ITicketService>(() => new TicketService(Locator.Current.GetService<ITicketDataService>()!, Locator.Current.GetService<ITicketApiService>()!));

            RegisterAppNetworkService<IStoreVisitService>(() => new StoreVisitService(Locator.Current.GetService<IStoreVisitDataService>()!, Locator.Current.GetService<IStoreVisitApiService>()!));

            RegisterAppNetworkService<ICommentService>(() => new CommentService(Locator.Current.GetService<ICommentDataService>()!, Locator.Current.GetService<ICommentApiService>()!));

            RegisterAppNetworkService<ICustomFormService>(() => new CustomFormService(Locator.Current.GetService<ICustomFormDataService>()!, Locator.Current.GetService<ICustomFormApiService>()!));

            RegisterAppNetworkService<ITaskCategoryService>(() => new TaskCategoryService(Locator.Current.GetService<ITaskCategoryDataService>()!, Locator.Current.GetService<ITaskCategoryApiService>()!));
            RegisterAppNetworkService<ICorporateDepartmentService>(() => new CorporateDepartmentService(Locator.Current.GetService<ICorporateDepartmentDataService>()!, Locator.Current.GetService<ICorporateDepartmentApiService>()!));
            RegisterAppNetworkService<ILocationService>(() => new LocationService(Locator.Current.GetService<ILocationDataService>()!, Locator.Current.GetService<ILocationApiService>()!));
            RegisterAppNetworkService<IUserService>(() => new UserService(Locator.Current.GetService<IUserDataService>()!, Locator.Current.GetService<IUserApiService>()!));
            RegisterAppNetworkService<IRoleService>(() => new RoleService(Locator.Current.GetService<IRoleDataService>()!, Locator.Current.GetService<IRoleApiService>()!));
            RegisterAppNetworkService<ISupportGroupService>(() => new SupportGroupService(Locator.Current.GetService<ISupportGroupDataService>()!, Locator.Current.GetService<ISupportGroupApiService>()!));

            RegisterAppNetworkService<IInspectionService>(() => new InspectionService(Locator.Current.GetService<IInspectionDataService>()!, Locator.Current.GetService<IInspectionApiService>()!));
            RegisterAppNetworkService<IProductService>(() => new ProductService(Locator.Current.GetService<IProductDataService>()!, Locator.Current.GetService<IProductApiService>()!));

            RegisterAppNetworkService<INewsService>(() => new NewsService(Locator.Current.GetService<INewsDataService>()!, Locator.Current.GetService<INewsApiService>()!));

            RegisterAppNetworkService<IQuickWalkService>(() => new QuickWalkService(Locator.Current.GetService<IQuickWalkDataService>()!, Locator.Current.GetService<IQuickWalkApiService>()!));

            RegisterAppNetworkService<IEventService>(() => new EventService(Locator.Current.GetService<IEventDataService>()!, Locator.Current.GetService<IEventApiService>()!));

            // The validation task, task view, dashboard, knowledge base, calendar and workflow
            // services each take only an API service, so no local data service backs them.
            RegisterAppNetworkService<IValidationTaskService>(() => new ValidationTaskService(Locator.Current.GetService<IValidationTaskApiService>()!));

            RegisterAppNetworkService<ITaskViewService>(() => new TaskViewService(Locator.Current.GetService<ITaskViewApiService>()!));

            RegisterAppNetworkService<IDashboardService>(() => new DashboardService(Locator.Current.GetService<IDashboardApiService>()!));

            RegisterAppNetworkService<IKnowledgeBaseService>(() => new KnowledgeBaseService(Locator.Current.GetService<IKnowledgeBaseApiService>()!));

            RegisterAppNetworkService<ICalendarService>(() => new CalendarService(Locator.Current.GetService<ICalendarApiService>()!));

            RegisterAppNetworkService<IWorkflowService>(() => new WorkflowService(Locator.Current.GetService<IWorkflowApiService>()!));

            // Strategies are registered before validators. Both are created right away rather than
            // lazily, so anything their constructors resolve must already be registered at this
            // point.
            RegisterDeferredActionHandlers();

            RegisterValidators();
        }

        /// <summary>
        /// Registers the factory as a lazy singleton under T, then adds an INetworkingService lazy
        /// singleton that resolves T, so both lookups reach the same instance. Each call appends
        /// another INetworkingService registration. Splat's GetService returns only the last of
        /// them, while GetServices returns them all. Example: after PrimaryRegistration there are
        /// five entries: user profile, the two key-value services, app and account.
        /// </summary>
        private static void RegisterAppNetworkService<T>(Func<T> func) where T : class, INetworkingService
        {
            Locator.CurrentMutable.RegisterLazySingleton(func);

            // The forwarding factory runs only on the first resolve of this entry and looks T up
            // at that time, so it returns the instance built by the func above rather than a
            // second copy.
            Locator.CurrentMutable.RegisterLazySingleton<INetworkingService>(() => Locator.Current.GetService<T>()!);
        }

        // Dependency Injection to Register Deferred Action Strategies to be called on databasesynchronization service, deffered on operations
        private static void RegisterDeferredActionHandlers()
        {
            // Walks every DeferredActionType value. A value whose ToStrategyType result is null
            // has no strategy and gets no registration.
            foreach (DeferredActionType deferredAction in Enum.GetValues(typeof(DeferredActionType)))
            {
                Type? ourType = deferredAction.ToStrategyType();
                if (ourType != null)
                {
#pragma warning disable CS8604 // Possible null reference argument.
                    Locator.CurrentMutable.RegisterConstant(Activator.CreateInstance(ourType, deferredAction) as IDeferredActionStrategy, deferredAction.ToStrategyId());
#pragma warning restore CS8604 // Possible null reference argument.
                }
            }
        }

        // Dependency Injection to Register Data Validators to be called before any action usually
        private static void RegisterValidators()
        {
            // Each validator is a constant keyed by its closed IValidator type, which combines a
            // model type with an error type. One model can therefore have several validators, told
            // apart only by their error type. A consumer must ask for the exact model and error
            // pair to get the matching validator.
            Locator.CurrentMutable.RegisterConstant<IValidator<Models.CustomForms.CustomForm, CustomFromUpdateErrors>>(new CustomFormUpdateValidator());

            // AttachmentsActionState has three validators, for the general action, delete and
            // copy; they do not replace one another because each uses a different error type.
            Locator.CurrentMutable.RegisterConstant<IValidator<AttachmentsActionState, AttachmentsActionErrors>>(new AttachmentsActionValidator());
            Locator.CurrentMutable.RegisterConstant<IValidator<AttachmentsActionState, AttachmentsDeleteActionErrors>>(new AttachmentsDeleteValidator());
            Locator.CurrentMutable.RegisterConstant<IValidator<AttachmentsActionState, AttachmentsCopyActionErrors>>(new AttachmentsCopyValidator());

            Locator.CurrentMutable.RegisterConstant<IValidator<Models.Tasks.CorporateTask, PreDistributedTaskCreationErrors>>(new CorporateTaskCreationValidator());

            // The two DistributedTask validators differ only in their error type, one for status
            // changes and one for assignee changes.
            Locator.CurrentMutable.RegisterConstant<IValidator<Models.Tasks.DistributedTask, DistributedTaskChangeStatusErrors>>(new DistributedTaskChangeStatusValidator());
            Locator.CurrentMutable.RegisterConstant<IValidator<Models.Tasks.DistributedTask, DistributedTaskChangeAssigneeErrors>>(new DistributedTaskChangeAssigneeValidator());

            Locator.CurrentMutable.RegisterConstant<IValidator<Models.Tasks.Subtask, SubtaskChangeStatusErrors>>(new SubtasksChangeStatusValidator());

            Locator.CurrentMutable.RegisterConstant<IValidator<Models.Tasks.Requirements.Requirement, CompleteRequirementErrors>>(new RequirementCompletionValidator());

            Locator.CurrentMutable.RegisterConstant<IValidator<TaskCustomFormActionState, TaskCustomFromUpdateErrors>>(new TaskCustomFormUpdateValidator());

            // Product and InspectedCategory use the short type names imported above, while the
            // other models are written with their Models namespace path.
            Locator.CurrentMutable.RegisterConstant<IValidator<Product, ProductActionErrors>>(new ProductActionValidator());
            Locator.CurrentMutable.RegisterConstant<IValidator<InspectedCategory, InspectedCategoryActionErrors>>(new InspectedCategoryActionValidator());

            // BaseStoreVisit gets two validators: this one for deletion and one for status changes
            // at the end of the method. They coexist because their error types differ.
            Locator.CurrentMutable.RegisterConstant<IValidator<Models.StoreVisits.BaseStoreVisit, DeleteStoreVisitErrors>>(new StoreVisitDeletingValidator());

            // QuickWalk likewise has three validators, for creation, status change and delete,
            // each keyed by its own error type.
            Locator.CurrentMutable.RegisterConstant<IValidator<Models.QuickWalks.QuickWalk, QuickWalkCreationErrors>>(new QuickWalkCreationValidator());
            Locator.CurrentMutable.RegisterConstant<IValidator<Models.QuickWalks.QuickWalk, QuickWalkChangeStatusErrors>>(new QuickWalkChangeStatusValidator());
            Locator.CurrentMutable.RegisterConstant<IValidator<Models.QuickWalks.QuickWalk, QuickWalkDeleteErrors>>(new QuickWalkDeleteValidator());

            Locator.CurrentMutable.RegisterConstant<IValidator<Models.Common.Comment, CommentCreationErrors>>(new CommentCreationValidator());

            Locator.CurrentMutable.RegisterConstant<IValidator<Models.StoreVisits.BaseStoreVisit, StoreVisitChangeStatusErrors>>(new StoreVisitChangeStatusValidator());
        }
    }
}
