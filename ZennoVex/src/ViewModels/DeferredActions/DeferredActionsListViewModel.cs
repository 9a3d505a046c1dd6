/*
 * Shows the queue of deferred actions and lets the user retry the queue, open an action or remove
 * one. Initialize starts loading on a background task and subscribes to the service's list; each
 * delivered list loses its null entries, has attachment actions split into one item per
 * attachment, is sorted by Id and merged into DeferredActions on the main thread. When the merged
 * list is empty, the user is sent back to the previously selected menu item and this view model is
 * disposed. Otherwise, in landscape tablet mode, the first action is opened in the detail pane,
 * and opening an action records its Id so the same action is not reopened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Splat;
using Syncfusion.ListView.XForms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.DeferredActions;
using ZennoVex.Models.DeferredActions.Common;
using ZennoVex.Models.DeferredActions.UseBy;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.DeferredActions
{
    public class DeferredActionsListViewModel : CachingBaseViewModel
    {
        private ObservableList<BaseDeferredActionVm> _deferredActions = new ObservableList<BaseDeferredActionVm>();

        /// <summary>
        /// Id of the action opened most recently; UpdateSplitPage compares it with the first item
        /// to skip reopening the same action.
        /// </summary>
        private string selectedTaskId;

        /// <summary>
        /// Resolved from the Splat locator on every access rather than stored.
        /// </summary>
        private IDeferredActionService DeferredActionService => Locator.Current.GetService<IDeferredActionService>();

        public ObservableList<BaseDeferredActionVm> DeferredActions
        {
            get => _deferredActions;
            set
            {
                _deferredActions = value;
                OnPropertyChanged(nameof(DeferredActions));
            }
        }

        public ICommand TryAgainCommand
        {
            get => new LockedCommand(() => { TryAgain(); });
        }

        public ICommand OpenDeferredActionCommand
        {
            get => new LockedCommand(OpenDeferredAction);
        }

        public ICommand DeleteActionCommand
        {
            get => new LockedCommand(DeleteAction);
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Loading runs on a thread-pool task, while the list itself is only filled in
            // OnDeferredActionsLoaded, which is registered just below.
            Task.Run(LoadData);

            SubscribeOnList<BaseDeferredAction, BaseDeferredActionVm>(DeferredActionService, OnDeferredActionsLoaded);
        }

        private void OnDeferredActionsLoaded(IList<BaseDeferredActionVm> deferredActions)
        {
            IsDataAvailable = true;

            // DeferredActions is bound to the UI, so the merge and any navigation run on the main
            // thread.
            Device.BeginInvokeOnMainThread(
                async () =>
                {
                    DeferredActions.Merge(PrepareDeferredActions(deferredActions));

                    // An empty queue leaves nothing to show, so the screen is left and this view
                    // model is disposed.
                    if (DeferredActions.Count == 0)
                    {
                        await NavigationService.MenuViewModel.OpenPreviousSelectedMenuItem();
                        Dispose();
                    }
                    else
                    {
                        await UpdateSplitPage();
                    }
                });
        }

        private IList<BaseDeferredActionVm> PrepareDeferredActions(IList<BaseDeferredActionVm> deferredActions)
        {
            // Nulls are removed first so the type checks and Except below never see a null item.
            deferredActions = deferredActions.Where(action => action != null).ToList();

            //split attachments deferredaction by attachments count
            var attachmentsActionsGroup = deferredActions.Where(action =>
                action.Type == DeferredActionTypeVm.AttachmentsDelete ||
                action.Type == DeferredActionTypeVm.AttachmentsUpload);

            var notAttachmentsActions = deferredActions.Except(attachmentsActionsGroup).ToList();

            // For example, an upload action with three attachments becomes three copies with
            // InnerActionIndex 0, 1 and 2, each holding one attachment in NewState and an empty
            // attachment list in OldState. Actions without NewState attachments pass through as a
            // single item.
            attachmentsActionsGroup = attachmentsActionsGroup.SelectMany(action =>
            {
                if (action is AttachmentsDeferredActionVm attachmentsAction)
                {
                    if (attachmentsAction.NewState?.Attachments != null)
                    {
                        var actions = new List<BaseDeferredActionVm>();

                        int index = 0;
                        foreach (var attachment in attachmentsAction.NewState.Attachments)
                        {
                            // A distributed-task attachments delete with Replace set produces no
                            // items at all, so that action is left out of the displayed list.
                            if (!((attachmentsAction.Type == DeferredActionTypeVm.AttachmentsDelete &&
                                attachmentsAction.NewState.AttachmentType == AttachmentType.DistributedTask &&
                                attachmentsAction.NewState.Replace)))
                            {
                                // Deep copies give each split item its own state, so setting its
                                // attachments does not change the other items or the source
                                // action.
                                var newAction = attachmentsAction.DeepCopy();
                                newAction.NewState = attachmentsAction.NewState.DeepCopy();
                                newAction.OldState = attachmentsAction.OldState?.DeepCopy();
                                newAction.InnerActionIndex = index;
                                index++;

                                newAction.NewState.Attachments = new List<Attachment> { attachment };
                                if (newAction.OldState != null)
                                {
                                    newAction.OldState.Attachments = new List<Attachment>();
                                }

                                actions.Add(newAction);
                            }
                        }

                        return actions;
                    }
                }

                return new List<BaseDeferredActionVm> { action };
            });

            notAttachmentsActions.AddRange(attachmentsActionsGroup);
            // Split items share the source Id, and because OrderBy is stable they stay next to
            // each other in index order.
            return notAttachmentsActions.OrderBy(action => action.Id).ToList();
        }

        private async void TryAgain()
        {
            // Without internet access the user gets a warning and the queue is not processed.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.BadConnectionError, AppStrings.Warning, AppStrings.OK);
                return;
            }

            DeferredActionService.ProcessActionsQueue(true);
        }

        public async Task UpdateSplitPage()
        {
            // Only the landscape tablet layout has a detail pane, and it is only updated while
            // this view model's menu is the active one.
            if (!DeviceService.IsLandscapeTabletMode || NavigationService.ActiveMenuType != GetType())
            {
                return;
            }

            var selectedAction = DeferredActions.FirstOrDefault();

            // Attachment and inspected-category actions are not opened in the detail pane; the
            // empty stub is shown for them and for an empty list.
            if (selectedAction != null && !(selectedAction is AttachmentsDeferredActionVm) && !(selectedAction is InspectedCategoryDeferredActionVm))
            {
                if (selectedTaskId == selectedAction.Id)
                {
                    return;
                }

                await OpenDeferredAction(selectedAction);
            }
            else
            {
                await NavigationService.AddStubEmptyToDetail();
            }
        }

        private Task OpenDeferredAction(object param)
        {
            if (param is null)
            {
                return Task.CompletedTask;
            }

            // Accepts either a Syncfusion list tap argument or an action passed directly; both
            // paths record the Id that UpdateSplitPage checks.
            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs tappedEventArgs && tappedEventArgs.ItemData is BaseDeferredActionVm action1)
            {
                selectedTaskId = action1.Id;
                action1.OpenRelatedScreen();
            }

            if (param is BaseDeferredActionVm action2)
            {
                selectedTaskId = action2.Id;
                action2.OpenRelatedScreen();
            }

            return Task.CompletedTask;
        }

        private async Task DeleteAction(object param)
        {
            if (param is BaseDeferredActionVm deferredAction)
            {
                // The action is removed from the queue only after the user confirms.
                if (await UserDialogs.Instance.ConfirmAsync(AppStrings.RemoveFromQueueWarning, AppStrings.Warning, AppStrings.Ok, AppStrings.Cancel))
                {
                    await DeferredActionService.RemoveFromQueue(deferredAction);
                }
            }
        }

        public override void OrientationChanged()
        {
            base.OrientationChanged();

            // Runs on the main thread and refreshes the detail pane only when the new orientation
            // gives the landscape tablet layout.
            Device.BeginInvokeOnMainThread(
                async () =>
                {
                    if (DeviceService.IsLandscapeTabletMode)
                    {
                        await UpdateSplitPage();
                    }
                });
        }
    }
}
