/*
 * Base for actions whose state is not a task itself but exposes DisplayInfo. Title, info and date
 * come from that DisplayInfo. The additional label and icon are always the location-task ones,
 * whatever the state holds.
 */
using Xamarin.Forms;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.Utilities.Multilingual;

namespace ZennoVex.Models.DeferredActions.Tasks
{
    public abstract class TaskRelatedDeferredAction<T> : DeferredActionVm<T>
        where T : IDisplayableActionState
    {
        public override string ActionDataTitle => NewState?.DisplayInfo?.Title;

        public override string ActionDataInfo => StringHelper.Format(AppStrings.FromColonPattern, NewState?.DisplayInfo?.Info);

        public override System.DateTime? ActionDate => NewState?.DisplayInfo?.Date;

        public override string ActionDataAdditionalInfo => AppStrings.LocationTask;
        public override ImageSource? ActionDataAdditionalInfoImageSource => "list_icon_location_task.png";
    }
}
