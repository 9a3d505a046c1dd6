/*
 * Registers each repository interface with Splat's static Locator.CurrentMutable as a lazy
 * singleton. The lambda is stored now, the concrete repository is built only when its interface is
 * first resolved, and that same instance is returned on every later request. PrimaryRegistration
 * covers deferred actions, user profiles, user and app settings, and users, while Registration
 * covers the remaining repositories. Neither method calls the other, so each one makes only its
 * own repositories resolvable.
 */
using Splat;
using ZennoVex.Services.Data.Repositories;
using ZennoVex.Services.Data.Repositories.CustomForms;
using ZennoVex.Services.Data.Repositories.DeferredActions;
using ZennoVex.Services.Data.Repositories.DeferredActions.States;
using ZennoVex.Services.Data.Repositories.Tasks;
using ZennoVex.Services.Data.Repositories.Tasks.Requirements;
using ZennoVex.Services.Data.Repositories.UseBy;
using ZennoVex.Services.Data.Repositories.UserProfiles;

namespace ZennoVex.Services.Data
{
    /// <summary>
    /// Holds no state of its own; every registration goes into the locator that the whole app
    /// shares, so it stays in effect after these methods return.
    /// </summary>
    public static class RepositoryDependencyInjectionRegistry
    {
        /// <summary>
        /// Registration only stores factories and builds no repository here. This can therefore run
        /// before the repositories' own dependencies exist, as long as those are in place by the
        /// time an interface is first resolved.
        /// </summary>
        public static void PrimaryRegistration()
        {
            // The lambda does not run now; the first GetService for IDeferredActionRepository runs
            // it once, and later lookups get the cached instance.
            Locator.CurrentMutable.RegisterLazySingleton<IDeferredActionRepository>(() => new DeferredActionRepository());

            Locator.CurrentMutable.RegisterLazySingleton<IUserProfileRepository>(() => new UserProfileRepository());

            // Settings, Common, StoreVisits, Tickets, News and QuickWalks types are written with a
            // path relative to ZennoVex.Services.Data because the file has no using directive for
            // those namespaces.
            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Settings.IUserSettingsRepository>(() => new Repositories.Settings.UserSettingsRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Settings.IAppSettingsRepository>(() => new Repositories.Settings.AppSettingsRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Common.IUserRepository>(() => new Repositories.Common.UserRepository());
        }

        /// <summary>
        /// Registers the rest of the repositories with the same lazy singleton pattern; looking one
        /// of them up before this method has run finds no registration.
        /// </summary>
        public static void Registration()
        {
            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Common.IDistributionDepartmentRepository>(() => new Repositories.Common.DistributionDepartmentRepository());

            Locator.CurrentMutable.RegisterLazySingleton<IQuickTaskRepository>(() => new QuickTaskRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Common.IAttachmentRepository>(() => new Repositories.Common.AttachmentRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.StoreVisits.IStoreVisitRepository>(() => new Repositories.StoreVisits.StoreVisitRepository());

            Locator.CurrentMutable
                .RegisterLazySingleton<ICorporateTaskRepository>(() => new CorporateTaskRepository());

            Locator.CurrentMutable
                .RegisterLazySingleton<IRequirementRepository>(() => new RequirementRepository());

            Locator.CurrentMutable
                .RegisterLazySingleton<ICustomFormRepository>(() => new CustomFormRepository());

            Locator.CurrentMutable
                .RegisterLazySingleton<ISubtaskRepository>(() => new SubtaskRepository());

            Locator.CurrentMutable.RegisterLazySingleton<IDistributedTaskRepository>(() => new DistributedTaskRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Common.ICommentRepository>(() => new Repositories.Common.CommentRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Common.ICorporateDepartmentRepository>(() => new Repositories.Common.CorporateDepartmentRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Common.ITaskCategoryRepository>(() => new Repositories.Common.TaskCategoryRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Common.IRoleRepository>(() => new Repositories.Common.RoleRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Common.ILocationRepository>(() => new Repositories.Common.LocationRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Tickets.ITicketRepository>(() => new Repositories.Tickets.TicketRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.Common.ISupportGroupRepository>(() => new Repositories.Common.SupportGroupRepository());

            Locator.CurrentMutable.RegisterLazySingleton<IInspectionRepository>(() => new InspectionRepository());

            Locator.CurrentMutable.RegisterLazySingleton<IProductRepository>(() => new ProductRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.News.INewsRepository>(() => new Repositories.News.NewsRepository());

            Locator.CurrentMutable.RegisterLazySingleton<Repositories.QuickWalks.IQuickWalkRepository>(() => new Repositories.QuickWalks.QuickWalkRepository());

            // The action state repositories come from the DeferredActions.States namespace
            // imported above. As with every entry, their order within this method does not matter,
            // because no factory runs until its interface is resolved.
            Locator.CurrentMutable
                .RegisterLazySingleton<IAttachmentsActionStateRepository>(() => new AttachmentsActionStateRepository());

            Locator.CurrentMutable
                .RegisterLazySingleton<ITaskCustomFormActionStateRepository>(() => new TaskCustomFormActionStateRepository());

            Locator.CurrentMutable
                .RegisterLazySingleton<IInspectedCategoryRepository>(() => new InspectedCategoryRepository());

            Locator.CurrentMutable
                .RegisterLazySingleton<ISubtasksActionStateRepository>(() => new SubtasksActionStateRepository());
        }
    }
}
