/*
 * Opens the form viewer for a queued task custom form, building the init model from the action
 * state's requirement, owner, parent and form identifiers.
 */
using System;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.DeferredActions.Tasks;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.ViewModels.CustomForms.Viewer;
using ZennoVex.ViewModels.Tasks.DistributedTasks;
using Xamarin.Forms;


namespace ZennoVex.Models.DeferredActions.CustomForms
{
    public class TaskCustomFormDeferredActionVm : TaskRelatedDeferredAction<TaskCustomFormActionState>
    {
        public override void OpenRelatedScreen()
        {
            // CfResponseGuid takes the form's own Guid, and CfGuid takes its FormGuid.
            var model = new CustomFormInitModel()
            {
                Type = CustomFormType.Tasks,
                RequirementId = NewState.RequirementId,
                OwnerId = NewState.DisplayInfo.Id,
                ParentId = NewState.ParentId,
                CfResponseGuid = NewState.CustomForm.Guid,
                CfGuid = NewState.CustomForm.FormGuid
            };

            // The model is built on the calling thread first, and navigation is then posted to the
            // main thread.
            Device.BeginInvokeOnMainThread( async () =>
            {
                await NavigationService.OpenAsync<CustomFormsViewModel>(model);
            });
        }
    }
}
