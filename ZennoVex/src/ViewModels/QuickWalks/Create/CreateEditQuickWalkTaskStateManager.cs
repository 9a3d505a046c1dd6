/*
 * Routes a request to create a quick walk task to the caller's OpenCreateQuickWalkTask callback,
 * first working out which role or user the task goes to. CreateQuickWalkTask stores the level id
 * and callback in the shared singleton, then either invokes the callback at once or shows an alert
 * and opens a role selector modal. That modal's close callback, OnQTRoleSelected, invokes the
 * stored callback later. QtRole persists on the instance, so a role chosen once is reused by later
 * calls until replaced.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.QuickWalks.Create
{
    public class CreateEditQuickWalkTaskStateManager
    {
        /// <summary>
        /// Single shared instance; the callback, level id and QtRole are kept here between the call
        /// and the modal's close callback.
        /// </summary>
        public static CreateEditQuickWalkTaskStateManager Instance = new CreateEditQuickWalkTaskStateManager();
        private string _levelId;

        private OpenCreateQuickWalkTask _openCreateQuickWalkTask;

        public INavigationService NavigationService => Splat.Locator.Current.GetService<INavigationService>();
        public IUserProfileService UserProfileService => Splat.Locator.Current.GetService<IUserProfileService>();
        private IRoleService RoleService => Splat.Locator.Current.GetService<IRoleService>();

        public RoleLevelVm QtRole { get; set; }

        private CreateEditQuickWalkTaskStateManager() { }

        public async Task CreateQuickWalkTask(OpenCreateQuickWalkTask openCreateQuickWalkTask, string levelId = null,
            RoleLevelVm role = null, UserVm user = null)
        { 
            // Overwritten on every call, including with null, so a level id from an earlier call
            // is never reused.
            _levelId = levelId;
            _openCreateQuickWalkTask = openCreateQuickWalkTask;
            if (user != null)
            {
                // A given user takes priority over any role: the callback gets a null role, and
                // QtRole is left unchanged.
                _openCreateQuickWalkTask?.Invoke(null, user);
                return;
            }
            if (role != null)
                QtRole = role;

            // When the profile does not require a role, the callback runs even if QtRole is still
            // null.
            if (!UserProfileService.IsQTShouldBeAssignedToRole())
            {
                _openCreateQuickWalkTask?.Invoke(QtRole);
                return;
            }

            if (QtRole != null)
            {
                _openCreateQuickWalkTask?.Invoke(QtRole);
                return;
            }

            // Reached only when a role is required and none is known yet, either passed in or kept
            // from an earlier selection.
            await CreateQWWithTasksAssignToRole();
        }

        private async Task CreateQWWithTasksAssignToRole()
        {
            await UserDialogs.Instance.AlertAsync(AppStrings.ToAddMoreTaskToThisQW, AppStrings.ChooseRole, AppStrings.OK);
            await SelectRole(OnQTRoleSelected);
        }

        private async Task SelectRole(CloseCallbackDelegate closeCallbackDelegate)
        {
            // Falls back to the level of the profile's login location; it stays null if the
            // profile or location is missing.
            if (_levelId == null)
                _levelId = UserProfileService.Profile?.LoginLocation?.LevelId.ToNullableString();

            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async (args) => await SynchronizeRoles()),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseRole;
                    initVm.OnCloseCallback = closeCallbackDelegate;
                    initVm.EmptyListPlaceholder = AppStrings.NoRoles;
                    // Limits the list to distributed task receiver roles for the resolved level
                    // id.
                    initVm.SubscribeSelector<Role, RoleLevelVm>(RoleService, RoleService.DistributedTaskReceiverRolesByLevelId, _levelId);
                });
        }

        private async Task<IList<RoleLevelVm>> SynchronizeRoles()
        {
            // Starts a full role sync, then answers from local storage rather than waiting on
            // fresh server data.
            RoleService.SynchronizeAll();

            // Return data from local storage
            var roles = await RoleService.GetAllDistributedReceiverRoles(_levelId);
            return Splat.Locator.Current.GetService<IViewModelMapper>().Map<IList<Role>, IList<RoleLevelVm>>(roles);
        }
        private void OnQTRoleSelected(object item)
        {
            // Closing the selector with nothing chosen, or with any item that is not a
            // RoleLevelVm, invokes no callback, so no task is created.
            if (item != null)
            {
                if (item is RoleLevelVm role)
                {
                    QtRole = role;
                    _openCreateQuickWalkTask?.Invoke(QtRole);
                }
            }
        }
    }
}
