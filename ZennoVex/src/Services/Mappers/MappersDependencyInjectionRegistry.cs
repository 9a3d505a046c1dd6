/*
 * Fills Splat's global service locator with mapper initializer objects and then with the three
 * mapper services. Each initializer is created once, and the same object is registered under one,
 * two or all three of the initializer interfaces (API, data, view-model), so a lookup through any
 * of those contracts reaches that shared instance. PrimaryRegistration handles a small core set
 * and Registration a larger one. Both end by building DataMapper, ViewModelMapper and ApiMapper in
 * parallel and blocking until all three are registered. Nothing is removed, so each call adds to
 * whatever earlier calls put in the locator.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.Mappers.Initializers;
using ZennoVex.Services.Mappers.Initializers.App;
using ZennoVex.Services.Mappers.Initializers.Calendar;
using ZennoVex.Services.Mappers.Initializers.Common;
using ZennoVex.Services.Mappers.Initializers.CustomForms;
using ZennoVex.Services.Mappers.Initializers.Dashboards;
using ZennoVex.Services.Mappers.Initializers.DeferredActions;
using ZennoVex.Services.Mappers.Initializers.DeferredActions.States;
using ZennoVex.Services.Mappers.Initializers.Events;
using ZennoVex.Services.Mappers.Initializers.KnowledgeBase;
using ZennoVex.Services.Mappers.Initializers.News;
using ZennoVex.Services.Mappers.Initializers.QuickWalks;
using ZennoVex.Services.Mappers.Initializers.Settings;
using ZennoVex.Services.Mappers.Initializers.StoreVisits;
using ZennoVex.Services.Mappers.Initializers.Tasks;
using ZennoVex.Services.Mappers.Initializers.TaskViews;
using ZennoVex.Services.Mappers.Initializers.Tickets;
using ZennoVex.Services.Mappers.Initializers.UseBy;
using ZennoVex.Services.Mappers.Initializers.UserProfiles;

namespace ZennoVex.Services.Mappers
{
    /// <summary>
    /// Has no fields of its own; everything the two methods produce is kept in Splat's current
    /// mutable locator and outlives the call.
    /// </summary>
    public class MappersDependencyInjectionRegistry
    {
        /// <summary>
        /// Registers the core initializers and then the three mappers. The initializers go in
        /// before the mappers are constructed, so any locator lookup made while a mapper is being
        /// built already sees them. If Registration runs afterwards, its initializers are added
        /// alongside these, and its mapper instances become the ones a single-service lookup
        /// returns. This is because Splat's resolver hands back the most recent registration for
        /// GetService, while GetServices yields all of them.
        /// </summary>
        public static void PrimaryRegistration()
        {
            //Single Mapper Initializers
            DeferredActionsStatesMapperInitializer deferredActionsStatesMapper = new DeferredActionsStatesMapperInitializer();
            // The user-profile and user initializers are each registered under all three
            // interfaces. Since each variable holds one object, any state it keeps is shared by
            // the API, data and view-model lookups.
            UserProfileMapperInitializer userProfileInitializer = new UserProfileMapperInitializer();
            // Registered only as an API mapper initializer, as is the server-support initializer
            // below.
            AppMapperInitializer appInitializer = new AppMapperInitializer();
            UserMapperInitializer userInitializer = new UserMapperInitializer();
            ServerSupportMapperInitializer serverSupportInitializer = new ServerSupportMapperInitializer();
            // Registered for data and view-model mapping but not for API. The deferred-action
            // states initializer created above is added only as a data initializer.
            DeferredActionsMapperInitializer deferredActionsInitializer = new DeferredActionsMapperInitializer();

            // ApiMappers Registration
            Locator.CurrentMutable.RegisterConstant(userProfileInitializer, typeof(IApiMapperInitializer));
            // RegisterConstant appends rather than replaces, so several initializers share the
            // IApiMapperInitializer key. Resolving all services for that key returns each of them,
            // while a single lookup returns only the last one added.
            Locator.CurrentMutable.RegisterConstant(userInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(appInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(serverSupportInitializer, typeof(IApiMapperInitializer));

            // DataMappers Registration
            Locator.CurrentMutable.RegisterConstant(deferredActionsStatesMapper, typeof(IDataMapperInitializer));
            // Same object as in the API registration above; registering it again under another
            // interface does not create a copy.
            Locator.CurrentMutable.RegisterConstant(userProfileInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(userInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(deferredActionsInitializer, typeof(IDataMapperInitializer));

            // ViewModelMappers Registration
            Locator.CurrentMutable.RegisterConstant(userProfileInitializer, typeof(IViewModelMapperInitializer));
            // Only three of the six core initializers are exposed as view-model initializers: user
            // profile, user and deferred actions.
            Locator.CurrentMutable.RegisterConstant(userInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(deferredActionsInitializer, typeof(IViewModelMapperInitializer));

            // Mappers Registration
            Task.WhenAll(new Task[]
            {
                Task.Run(() =>
                {
                    // Each mapper is built inside Task.Run, so the three constructors run
                    // concurrently on thread-pool threads. The lambdas contain no await, so
                    // blocking on them afterwards cannot deadlock on a captured synchronization
                    // context. The three go under different service types, so the order in which
                    // they finish does not change what each lookup returns.
                    Locator.CurrentMutable.RegisterConstant(new DataMapper(), typeof(IDataMapper));
                }),
                Task.Run(() =>
                {
                    // A fresh instance per call. Later IViewModelMapper lookups return this
                    // constant until a newer registration for the same type is added.
                    Locator.CurrentMutable.RegisterConstant(new ViewModelMapper(), typeof(IViewModelMapper));
                }),
                Task.Run(() =>
                {
                    // WhenAll waits for all three tasks even if one throws.
                    // GetAwaiter().GetResult() then rethrows the first exception itself rather
                    // than an AggregateException, and the registrations from the tasks that
                    // succeeded stay in place.
                    Locator.CurrentMutable.RegisterConstant(new ApiMapper(), typeof(IApiMapper));
                })
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Registers the full set of feature initializers and then the three mappers again. Each
        /// initializer is created once at the top and reused across the three interface groups that
        /// follow, which is how one object ends up behind several contracts. Earlier registrations
        /// are not checked: calling this twice, or after PrimaryRegistration, leaves both sets in
        /// the locator.
        /// </summary>
        public static void Registration()
        {
            //Single Mapper Initializers
            LevelMapperInitializer levelInitializer = new LevelMapperInitializer();
            // The department and distribution-department initializers are registered under all
            // three contracts.
            DepartmentMapperInitializer departmentInitializer = new DepartmentMapperInitializer();
            TaskCategoryMapperInitializer catInitializer = new TaskCategoryMapperInitializer();
            RoleMapperInitializer roleInitializer = new RoleMapperInitializer();
            CustomFormMapperInitializer customFormInitializer = new CustomFormMapperInitializer();
            AttachmentsMapperInitializer attachmentsInitializer = new AttachmentsMapperInitializer();
            CommentMapperInitializer commentsInitializer = new CommentMapperInitializer();
            DateTimeMapperInitializer dateTimeInitializer = new DateTimeMapperInitializer();
            LocationMapperInitializer locationInitializer = new LocationMapperInitializer();
            StoreVisitMapperInitializer storeVisitInitializer = new StoreVisitMapperInitializer();
            QuickTaskMapperInitializer quickTaskInitializer = new QuickTaskMapperInitializer();
            DistributedTaskMapperInitializer distributedTaskInitializer = new DistributedTaskMapperInitializer();
            PredistributedTaskMapperInitializer predistributedTaskInitializer = new PredistributedTaskMapperInitializer();
            RequirementMapperInitializer requirementInitializer = new RequirementMapperInitializer();
            SubtaskMapperInitializer subtaskInitializer = new SubtaskMapperInitializer();
            UnifiedTaskMapperInitializer unifiedTaskInitializer = new UnifiedTaskMapperInitializer();
            // App settings has no API registration; it is added only as a data and view-model
            // initializer.
            AppSettingsInitializer appSettingsInitializer = new AppSettingsInitializer();
            SupportGroupMapperInitializer supportGroupInitializer = new SupportGroupMapperInitializer();
            TicketMapperInitializer ticketInitializer = new TicketMapperInitializer();
            // Used only as a view-model initializer; it appears in neither the API group nor the
            // data group.
            CalendarEventMapperInitializer calendarEventMapperInitializer = new CalendarEventMapperInitializer();
            UseByMapperInitializer useByInitializer = new UseByMapperInitializer();
            NewsMapperInitializer newsInitializer = new NewsMapperInitializer();
            QuickWalkMapperInitializer quickWalkInitializer = new QuickWalkMapperInitializer();
            EventMapperInitializer eventInitializer = new EventMapperInitializer();
            // Knowledge base is registered for API and view-model mapping, with no data
            // registration.
            KnowledgeBaseMapperInitializer knowledgeBaseInitializer = new KnowledgeBaseMapperInitializer();
            TaskViewMapperInitializer taskViewInitializer = new TaskViewMapperInitializer();
            // The dashboard, validation-task and workflow initializers are registered only as API
            // initializers.
            DashboardMapperInitializer dashboardInitializer = new DashboardMapperInitializer();
            TaskListsMapperInitializer taskListsInitializer = new TaskListsMapperInitializer();
            DistributionDepartmentMapperInitializer distributionDepartmentInitializer = new DistributionDepartmentMapperInitializer();
            TaskViewTaskMapperInitializer taskViewTasksInitializer = new TaskViewTaskMapperInitializer();
            // The calendar initializer is added to the API and view-model groups but not the data
            // group.
            CalendarMapperInitializer calendarInitializer = new CalendarMapperInitializer();
            ValidationTaskMapperInitializer validationTaskInitializer = new ValidationTaskMapperInitializer();
            WorkflowMapperInitializer workflowMapperInitializer = new WorkflowMapperInitializer();
            // ApiMappers Registration
            Locator.CurrentMutable.RegisterConstant(distributionDepartmentInitializer, typeof(IApiMapperInitializer));

            // The requirement and subtask initializers are registered under all three contracts.
            Locator.CurrentMutable.RegisterConstant(requirementInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(subtaskInitializer, typeof(IApiMapperInitializer));

            // The level initializer is exposed for API and view-model mapping only; it has no data
            // registration.
            Locator.CurrentMutable.RegisterConstant(levelInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(departmentInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(catInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(roleInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(customFormInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(attachmentsInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(commentsInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(dateTimeInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(locationInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(storeVisitInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(quickTaskInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(distributedTaskInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(predistributedTaskInitializer, typeof(IApiMapperInitializer));
            // Unified task goes in here and in the view-model group, but not among the data
            // initializers.
            Locator.CurrentMutable.RegisterConstant(unifiedTaskInitializer, typeof(IApiMapperInitializer));

            Locator.CurrentMutable.RegisterConstant(supportGroupInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(ticketInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(useByInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(newsInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(quickWalkInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(knowledgeBaseInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(eventInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(taskViewInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(dashboardInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(taskListsInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(taskViewTasksInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(calendarInitializer, typeof(IApiMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(validationTaskInitializer, typeof(IApiMapperInitializer));
            // Last API initializer. The API group holds every initializer created above except app
            // settings and the calendar-event initializer.
            Locator.CurrentMutable.RegisterConstant(workflowMapperInitializer, typeof(IApiMapperInitializer));
            #region DATA MAPPERS

            // The data group omits level, unified task, knowledge base, dashboard, task lists,
            // task-view tasks, calendar, validation task, workflow and calendar event, so
            // enumerating data initializers will not reach those objects.
            Locator.CurrentMutable.RegisterConstant(catInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(departmentInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(distributionDepartmentInitializer, typeof(IDataMapperInitializer));

            // First registration for app settings. It is the same object later exposed as a
            // view-model initializer, so both lookups share its state.
            Locator.CurrentMutable.RegisterConstant(appSettingsInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(requirementInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(subtaskInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(customFormInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(roleInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(locationInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(attachmentsInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(commentsInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(dateTimeInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(storeVisitInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(quickTaskInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(distributedTaskInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(predistributedTaskInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(supportGroupInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(ticketInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(useByInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(newsInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(quickWalkInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(eventInitializer, typeof(IDataMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(taskViewInitializer, typeof(IDataMapperInitializer));
            #endregion

            #region VIEW MODEL MAPPERS
            // The view-model group includes every initializer except dashboard, validation task
            // and workflow. It is the only group that contains the calendar-event initializer.
            Locator.CurrentMutable.RegisterConstant(distributionDepartmentInitializer, typeof(IViewModelMapperInitializer));

            Locator.CurrentMutable.RegisterConstant(requirementInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(subtaskInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(customFormInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(unifiedTaskInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(levelInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(departmentInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(catInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(roleInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(attachmentsInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(commentsInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(dateTimeInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(locationInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(storeVisitInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(quickTaskInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(distributedTaskInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(predistributedTaskInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(supportGroupInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(ticketInitializer, typeof(IViewModelMapperInitializer));
            // The only registration of the calendar-event initializer in this method.
            Locator.CurrentMutable.RegisterConstant(calendarEventMapperInitializer, typeof(IViewModelMapperInitializer));

            Locator.CurrentMutable.RegisterConstant(useByInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(newsInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(quickWalkInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(appSettingsInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(knowledgeBaseInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(eventInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(taskViewInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(taskListsInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(taskViewTasksInitializer, typeof(IViewModelMapperInitializer));
            Locator.CurrentMutable.RegisterConstant(calendarInitializer, typeof(IViewModelMapperInitializer));
            #endregion

            // Mappers Registration
            Task.WhenAll(new Task[]
            {
                Task.Run(() =>
                {
                    // Identical to the end of PrimaryRegistration. Fresh mapper instances are
                    // built in parallel after all the initializers above are in the locator, so
                    // anything a mapper constructor resolves from the locator sees this method's
                    // registrations as well as any made earlier.
                    Locator.CurrentMutable.RegisterConstant(new DataMapper(), typeof(IDataMapper));
                }),
                Task.Run(() =>
                {
                    Locator.CurrentMutable.RegisterConstant(new ViewModelMapper(), typeof(IViewModelMapper));
                }),
                Task.Run(() =>
                {
                    // The calling thread stays blocked until all three constructors have returned.
                    // The method therefore returns only once IDataMapper, IViewModelMapper and
                    // IApiMapper can all be resolved, unless one of them threw.
                    Locator.CurrentMutable.RegisterConstant(new ApiMapper(), typeof(IApiMapper));
                })
            }).GetAwaiter().GetResult();
        }
    }
}
