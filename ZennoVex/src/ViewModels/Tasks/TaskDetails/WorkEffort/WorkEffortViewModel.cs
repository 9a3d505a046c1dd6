/*
 * Edits a time value for a work-effort requirement and either returns it to the caller or saves it
 * through the requirement service. Initialize seeds TimeValue from the navigation data. Save first
 * checks TimeValue against MinPossibleTimeValue. Depending on JustShouldReturnValue, it then
 * closes with the value directly, or only after a successful UpdateWorkEffort call. IsBusy is set
 * for the whole of Save and cleared in a finally block on every exit.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ZennoVex.Helpers;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.ViewModels.BaseViewModels;
using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.TaskDetails.WorkEffort
{
    public class WorkEffortViewModel : BaseViewModel
    {
        /// <summary>
        /// _minPossibleTimeValue starts at int.MinValue, so the minimum check in Save cannot fail
        /// until a caller sets a real minimum.
        /// </summary>
        private int _timeValue, _minPossibleTimeValue = int.MinValue, _minMinutesCount;

        private string _minValueAlertError = AppStrings.YouMustEnterAtLeastMinute;

        private IRequirementService RequirementService => Locator.Current.GetService<IRequirementService>();

        private bool _justShouldReturnValue = false;

        private WorkEffortNavigationData _navigationData;

        /// <summary>
        /// A new LockedCommand wrapping Save is built each time this property is read.
        /// </summary>
        public ICommand SaveWorkEffortTimeCommand => new LockedCommand(Save);
        
        public int TimeValue
        {
            get { return _timeValue; }
            set
            {
                _timeValue = value;
                OnPropertyChanged(nameof(TimeValue));
            }
        }

        public int MinPossibleTimeValue
        {
            get { return _minPossibleTimeValue; }
            set
            {
                _minPossibleTimeValue = value;
                OnPropertyChanged(nameof(MinPossibleTimeValue));
                // Keeps only the minutes component of the span, 0 to 59 for non-negative input: a
                // minimum of 90 gives 30, and 120 gives 0.
                MinMinutesCount = System.TimeSpan.FromMinutes (value).Minutes;
            }
        }

        public int MinMinutesCount
        {
            get { return _minMinutesCount; }
            set
            {
                _minMinutesCount = value;
                OnPropertyChanged(nameof(MinMinutesCount));
            }
        }

        public string MinValueAlertError
        {
            get { return _minValueAlertError; }
            set
            {
                _minValueAlertError = value;
                OnPropertyChanged(nameof(MinValueAlertError));
            }
        }
        
        public bool JustShouldReturnValue
        {
            get => _justShouldReturnValue;
            set
            {
                _justShouldReturnValue = value;
                OnPropertyChanged(nameof(JustShouldReturnValue));
            }
        }
        
        public override bool AllowOfflineExecution { get; set; } = true;

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            _navigationData = navigationData as WorkEffortNavigationData;

            if (_navigationData != null)
            {
                // A null requirement or a null WorkEffort leaves TimeValue at 0.
                TimeValue = _navigationData?.RequirementVm?.WorkEffort ?? default;
            }
        }

        public override async Task Save()
        {
            try
            {
                IsBusy = true;

                // Equal values pass: with a minimum of 5, a TimeValue of 5 is accepted, while 4
                // shows the alert and keeps the screen open.
                if (MinPossibleTimeValue > TimeValue)
                {
                    await UserDialogs.Instance.AlertAsync(MinValueAlertError, AppStrings.Error, AppStrings.OK);
                    return;
                }

                // In this mode the value goes back to the caller without any service call.
                if (JustShouldReturnValue)
                {
                    await NavigationService.CloseAsync(this, true, TimeValue);
                    return;
                }

                // With no Id nothing is saved and the screen stays open.
                if (_navigationData.RequirementVm?.Id != null)
                {
                    var req = await RequirementService.UpdateWorkEffort(_navigationData.RequirementVm.Id, TimeValue);
                    if (req != null)
                    {
                        await NavigationService.CloseAsync(this, true, TimeValue);
                        AppStrings.Successful.ToToast(Providers.ToastNotifier.ToastType.Success);
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
