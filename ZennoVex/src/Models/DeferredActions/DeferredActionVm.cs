/*
 * Generic base for deferred-action view models that hold an entity's state before and after the
 * action as OldState and NewState. Setting either state raises change notifications for that state
 * and for the display properties, such as ActionDataTitle, ActionDate and TypeLabel, which
 * subclasses compute from NewState. Bound views therefore refresh when a state is swapped. This
 * class gives null for the additional-info image and the date, and subclasses override those when
 * they have them.
 */
using System;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.UseBy.UseByInspection;
using Xamarin.Forms;

namespace ZennoVex.Models.DeferredActions
{
    public class DeferredActionVm<TState> : BaseDeferredActionVm
    {
        private TState _newState;
        public TState NewState
        {
            get => _newState;
            set
            {
                _newState = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsDateVisible));
                // Only the NewState setter raises IsActionDataAdditionalInfoIconVisible; the
                // OldState setter leaves it out. Any new derived display property must be added to
                // these notification lists, or bound views will not refresh it.
                OnPropertyChanged(nameof(IsActionDataAdditionalInfoIconVisible));
                OnPropertyChanged(nameof(ActionDataTitle));
                OnPropertyChanged(nameof(ActionDataInfo));
                OnPropertyChanged(nameof(ActionDataAdditionalInfo));
                OnPropertyChanged(nameof(ActionDataAdditionalInfoImageSource));
                OnPropertyChanged(nameof(ActionDate));
                OnPropertyChanged(nameof(TypeImageSource));
                OnPropertyChanged(nameof(TypeLabel));
            }
        }

        private TState _oldState;
        public TState OldState
        {
            get => _oldState;
            set
            {
                _oldState = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsDateVisible));
                OnPropertyChanged(nameof(ActionDataTitle));
                OnPropertyChanged(nameof(ActionDataInfo));
                OnPropertyChanged(nameof(ActionDataAdditionalInfo));
                OnPropertyChanged(nameof(ActionDataAdditionalInfoImageSource));
                OnPropertyChanged(nameof(ActionDate));
                OnPropertyChanged(nameof(TypeImageSource));
                OnPropertyChanged(nameof(TypeLabel));
            }
        }

        /// <summary>
        /// These defaults mean no icon and no date unless a subclass overrides them.
        /// </summary>
        public override ImageSource? ActionDataAdditionalInfoImageSource => null;
        public override DateTime? ActionDate => null;
    }
}
