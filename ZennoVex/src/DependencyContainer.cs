/*
 * Fills the Splat locator in stages. PrimaryRegistration runs the native container's primary step,
 * touches a set of model types, then registers the mappers and the services needed at startup.
 * LazyRegistration later adds the native lazy step, the full mapper, repository, API, data and app
 * service registrations, and the modules. Once LazyRegistration completes,
 * IsAllInitilizationFinished is set and PrimaryRegistration, SecondaryRegistration and
 * LazyRegistration return at once. The native container is itself fetched from the locator, so it
 * must be registered beforehand or its steps are skipped by the null-conditional call.
 */
using System;
using System.Collections.Generic;
using Realms;
using Splat;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Models.Tasks.QuickTasks;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Models.Tasks.UnifiedTasks;
using ZennoVex.Modules.CustomFormsModule;
using ZennoVex.Modules.ExportModule;
using ZennoVex.Modules.LocationModule;
using ZennoVex.Modules.Permissions;
using ZennoVex.Modules.Permissions.Services;
using ZennoVex.Modules.PreDistributedTaskModule;
using ZennoVex.Modules.QuickTaskModule;
using ZennoVex.Modules.StoreVisitModule;
using ZennoVex.Modules.TaskModule;
using ZennoVex.Providers;
using ZennoVex.Providers.File;
using ZennoVex.Providers.PushNotifications;
using ZennoVex.Services.Api;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.StoreVisits;
using ZennoVex.Services.App;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.Data;
using ZennoVex.Services.Data.Models.StoreVisits;
using ZennoVex.Services.Data.Models.Tickets;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Utilities.Debug;
using ZennoVex.Services.Utilities.Error;
using ZennoVex.Services.Utilities.Multilingual;
using ZennoVex.Services.Utilities.Permissions;

namespace ZennoVex
{
    public static class DependencyContainer
    {
        /// <summary>
        /// Set only at the end of a LazyRegistration that did not throw; nothing here resets it.
        /// </summary>
        public static bool IsAllInitilizationFinished { get; set; }
        /// <summary>
        /// Marks a LazyRegistration in progress, so a nested call made during it returns at once
        /// instead of registering everything twice.
        /// </summary>
        private static bool _isLazyInitializing;

        //Vital for app
        public static void PrimaryRegistration()
        {
            if (IsAllInitilizationFinished) return;

            Locator.Current.GetService<INativeDependencyContainer>()
                ?.PrimaryRegistration();
            // The boolean that CompilerHints returns is discarded; the call matters only for the
            // objects it creates.
            CompilerHints();
            MappersDependencyInjectionRegistry.PrimaryRegistration();
            // Native registrations run before the shared ones, and Splat's GetService returns the
            // latest registration for a service type. A shared registration made here therefore
            // takes precedence over a native one for the same interface.
            PrimaryServicesRegistration();
        }

        public static void SecondaryRegistration()
        {
            if (IsAllInitilizationFinished) return;
        }

        public static void LazyRegistration()
        {
            if (IsAllInitilizationFinished || _isLazyInitializing) return;
            _isLazyInitializing = true;
            try
            {
                Locator.Current.GetService<INativeDependencyContainer>()
                    ?.LazyRegistration();
                MappersDependencyInjectionRegistry.Registration();
                ServicesRegistration();
                ModulesRegistration();
                ViewModelsRegistration();
                GC.Collect();

                // If any step above throws, this line is skipped and the finally still clears the
                // in-progress flag. A later call then runs the whole sequence again, including
                // registrations that had already succeeded.
                IsAllInitilizationFinished = true;
            }
            finally
            {
                _isLazyInitializing = false;
            }
        }

        // <summary>
        // References types and generic instantiations that are not used directly elsewhere,
        // so that they are kept and compiled.
        // </summary>
        private static bool CompilerHints()
        {
            var x = new StoreVisitsSynchronizationDto();
            var storeVisitsData = new StoreVisitsData();

            // Both MiscData lists may be null; the null-conditional Count then yields null on each
            // side, and two nulls compare equal.
            var blnAreCorr = x.MiscData?.Count == storeVisitsData.MiscData?.Count;

            var selnerioAttachments = ReservSelnerioAttachmentsList();
            var attachments = ReserveAttachmentsList();
            // Each reserve list holds exactly one element, so this comparison is 1 == 1.
            blnAreCorr = blnAreCorr && selnerioAttachments.Count == attachments.Count;

            // these lines are vital in order to compile generics
            var corporateTask = new CorporateTask();
            var quick = new QuickTask();
            var distributedTask = new DistributedTask();
            var subtask = new Subtask();
            var unifiedTask = new UnifiedTask();
            var quickVm = new QuickTaskVm();
            var distributedVm = new DistributedTaskVm();
            var subtaskVm = new SubtaskVm();
            var unifiedVm = new UnifiedTaskVm();
            var ticket = new Ticket();

            var ticketData = new TicketData
            { Status = "0" };
            var storeVisitData = new StoreVisitData
            { Status = 0 };

            ticket.Status = TicketStatus.New;

            corporateTask.Status = CorporateTaskStatus.None;
            quick.Status = QuickTaskStatus.None;
            quickVm.Status = QuickTaskStatusVm.None;

            distributedTask.Status = DistributedTaskStatus.None;
            distributedVm.Status = DistributedTaskStatusVm.None;

            subtask.Status = SubtaskStatus.Open;
            subtaskVm.Status = SubtaskStatusVm.Open;

            unifiedTask.Status = UnifiedTaskStatus.All;
            unifiedVm.Status = UnifiedTaskStatusVm.All;

            // Each status is cast to the other enum type, so these comparisons use the underlying
            // numeric values, not the names; the ticket comparison below casts a subtask status to
            // the ticket enum the same way.
            blnAreCorr = blnAreCorr && quick.Status == (QuickTaskStatus)quickVm.Status;
            blnAreCorr = blnAreCorr && distributedTask.Status == (DistributedTaskStatus)distributedVm.Status;
            blnAreCorr = blnAreCorr && subtask.Status == (SubtaskStatus)subtaskVm.Status;
            blnAreCorr = blnAreCorr && ticket.Status == (TicketStatus)subtask.Status;
            blnAreCorr = blnAreCorr && ticketData.Status == "0";
            blnAreCorr = blnAreCorr && storeVisitData.Status == 0;
            // Equals on values of two different enum types boxes both and returns false because
            // the types differ, so this negation holds whatever the numbers are.
            blnAreCorr = blnAreCorr && !Equals(unifiedTask.Status, unifiedVm.Status);

            //Testing file provider method
            try
            {
                // If no IFileProvider is registered, fs is null and the following call throws a
                // NullReferenceException; the empty catch absorbs it and leaves blnAreCorr
                // unchanged.
                var fs = Locator.Current.GetService<IFileProvider>();
                var dummy = fs.GetPathToFileByName(fs.GetHashCode().ToString());

                // Because this uses ||, a null path makes the result true regardless of the
                // earlier checks.
                blnAreCorr = blnAreCorr || dummy == null;
            }
            catch
            {
                //Do nothing
            }

            return blnAreCorr;
        }

        private static IList<Attachment> ReserveAttachmentsList()
        {
            return new List<Attachment>
            {
                new Attachment()
            };
        }

        private static IList<SelnerioAttachmentDto> ReservSelnerioAttachmentsList()
        {
            return new List<SelnerioAttachmentDto>
            {
                new SelnerioAttachmentDto()
            };
        }

        private static bool DummyRealmListReserver(RealmList<int> realmList)
        {
            return (realmList as RealmCollectionBase<int>)?.Count > 0;
        }

        private static void PrimaryServicesRegistration()
        {
            //Multilingual
            Locator.CurrentMutable.RegisterLazySingleton<IMultilingualService>(() => new MultilingualService());

            //Navigation 
            Locator.CurrentMutable.RegisterLazySingleton<INavigationService>(() => new NavigationService());
            // Unlike the lazy singletons around it, RegisterConstant builds this service
            // immediately, during PrimaryRegistration.
            Locator.CurrentMutable.RegisterConstant<IUiThreadMonitoringService>(new UiThreadMonitoringService());

            //PushNotifications
            Locator.CurrentMutable.RegisterLazySingleton<IPushNotification>(() => new PushNotification());

            // Each registry's primary step runs here. ServicesRegistration later gives the same
            // four registries their full Registration step, in the same order, during
            // LazyRegistration.
            RepositoryDependencyInjectionRegistry.PrimaryRegistration();
            AppApiServiceDependencyInjectionRegistry.PrimaryRegistration();
            DataServiceDependencyInjectionRegistry.PrimaryRegistration();
            AppServiceDependencyInjectionRegistry.PrimaryRegistration();
        }

        private static void SecondaryServicesRegistration()
        {
        }

        /// <summary>
        /// This method is public and has no guard, so a direct call registers these services again
        /// whatever the finished flag says. LazyRegistration calls it after the mapper registration
        /// and before the modules.
        /// </summary>
        public static void ServicesRegistration()
        {
            RepositoryDependencyInjectionRegistry.Registration();
            AppApiServiceDependencyInjectionRegistry.Registration();
            DataServiceDependencyInjectionRegistry.Registration();
            AppServiceDependencyInjectionRegistry.Registration();

            Locator.CurrentMutable.RegisterLazySingleton<IErrorService>(() => new ErrorService());

            //Permissions
            Locator.CurrentMutable.RegisterLazySingleton<IPermissionService>(() => new PermissionService());

            //GlobalNavigation 
            Locator.CurrentMutable.RegisterLazySingleton<IGlobalNavigation>(() => new GlobalNavigation());
        }

        public static void ModulesRegistration()
        {
            // These are lazy singletons: each factory runs on the first GetService for its
            // interface, so registering a module does not construct it.
            Locator.CurrentMutable.RegisterLazySingleton<ITaskModule>(() => new TaskModule());
            Locator.CurrentMutable.RegisterLazySingleton<IQuickTaskModule>(() => new QuickTaskModule());
            Locator.CurrentMutable.RegisterLazySingleton<IPreDistributedTaskModule>(() => new PreDistributedTaskModule());
            Locator.CurrentMutable.RegisterLazySingleton<IStoreVisitModule>(() => new StoreVisitModule());
            Locator.CurrentMutable.RegisterLazySingleton<ICustomFormsModule>(() => new CustomFormsModule());
            Locator.CurrentMutable.RegisterLazySingleton<IExportModule>(() => new ExportModule());
            Locator.CurrentMutable.RegisterLazySingleton<ILocationModule>(() => new LocationModule());
            Locator.CurrentMutable.RegisterLazySingleton<IDevicePermissionsService>(() => new DevicePermissionsService());
            Locator.CurrentMutable.RegisterLazySingleton<IPermissionsModule>(() => new PermissionsModule());
        }


        private static void ViewModelsRegistration()
        {
        }
    }
}
