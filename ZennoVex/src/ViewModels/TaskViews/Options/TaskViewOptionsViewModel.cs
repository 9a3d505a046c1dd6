/*
 * Extends the shared search-options screen for task views with special handling for the due-date
 * option and its archive date range. When the due-date option arrives during initialization it is
 * kept in DueDateOption. If its marked value is archive, the saved range is loaded and the range
 * panel is shown. Tapping a due-date value toggles it, shows or hides the panel and reloads the
 * data. The two date commands open a date picker whose close callback updates the private range
 * fields and their display strings. SaveOptions writes the marked due-date value, and for archive
 * the range too, back through the service before the base save runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.ElasticSearch;
using ZennoVex.Resources;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.ElasticSearchBase;
using ZennoVex.ViewModels.Popups.DateSelector;
using ZennoVex.Services.App.Models.TaskViews;
using ZennoVex.Services.App.Services.TaskViews;

namespace ZennoVex.ViewModels.TaskViews.Options
{
    public class TaskViewOptionsViewModel : ElasticSearchOptionsViewModel<ITaskViewService, TaskViewFacet, TaskViewOptions>
    {
        #region -- Private properties --

        #region -- Properties --

        /// <summary>
        /// Set from the due-date option during initialization. While it is null,
        /// CheckOptionsAvailability reports neither data nor actions as available.
        /// </summary>
        private ElasticSearchOptionVm _dueDateOption;

        private bool _isArchivePanelVisible;

        private string _archiveStartDateString = string.Empty;

        private string _archiveEndDateString = string.Empty;

        /// <summary>
        /// MinValue here and MaxValue below mark an unset range. InitArchiveDate replaces only
        /// these sentinel values with defaults and leaves any other date alone.
        /// </summary>
        private DateTime _archiveStartDate = DateTime.MinValue;

        private DateTime _archiveEndDate = DateTime.MaxValue;

        #endregion

        #endregion

        #region -- Public properties --

        public ElasticSearchOptionVm DueDateOption
        {
            get => _dueDateOption;
            set
            {
                _dueDateOption = value;
                OnPropertyChanged();
            }
        }

        public bool IsArchivePanelVisible
        {
            get => _isArchivePanelVisible;
            set
            {
                _isArchivePanelVisible = value;
                OnPropertyChanged();
            }
        }

        public string ArchiveStartDateString
        {
            get => _archiveStartDateString;
            set
            {
                _archiveStartDateString = value;
                OnPropertyChanged();
            }
        }

        public string ArchiveEndDateString
        {
            get => _archiveEndDateString;
            set
            {
                _archiveEndDateString = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Commands --

        /// <summary>
        /// The expression-bodied getter builds a new LockedCommand on every read of the property.
        /// </summary>
        public ICommand ArchiveStartDateCommand => new LockedCommand(ArchiveStartDate);

        public ICommand ArchiveEndDateCommand => new LockedCommand(ArchiveEndDate);

        #endregion

        #region -- Override methods --

        /// <summary>
        /// Init options
        /// </summary>
        protected override async Task InitOptions()
        {
            // Cleared before the base initialization runs, so a due-date option from an earlier
            // load is not kept if the new load has none.
            DueDateOption = null;
            IsArchivePanelVisible = false;

            await base.InitOptions();
        }

        protected override bool IsOptionUnused(string id)
        {
            // Options with this id are reported as unused; every other id falls back to the base
            // rule.
            if (id == "taskViews")
                return true;

            return base.IsOptionUnused(id);
        }

        protected override async Task<bool> IsOptionInitializationHandled(ElasticSearchOptionVm option)
        {
            // The due-date option is stored here and true is returned for it, whichever value is
            // marked; every other option goes to the base handler.
            if (option.Id == "duedate")
            {
                var archiveValue = option.Values.FirstOrDefault(x => x.Id == "archive");
                if (archiveValue != null)
                    archiveValue.IsShowCount = false;
                DueDateOption = option;

                // The saved range dates are read from the service only when archive is already the
                // marked value. InitArchiveDate then fills any bound that is still unset before
                // the panel is shown.
                if (option.Values?.FirstOrDefault(x => x.IsMarked)?.Id == "archive")
                {
                    var options = await ElasticSearchService.GetOptions();
                    _archiveStartDate = options.ArchiveStartDate;
                    _archiveEndDate = options.ArchiveEndDate;
                    InitArchiveDate();
                    IsArchivePanelVisible = true;
                }

                return true;
            }

            return await base.IsOptionInitializationHandled(option);
        }

        protected override void CheckOptionsAvailability()
        {
            // Without a due-date option the base check is skipped and both availability flags are
            // forced to false.
            if (DueDateOption == null)
            {
                IsDataAvailable = false;
                IsActionsAvailable = false;
                return;
            }

            base.CheckOptionsAvailability();
        }

        protected override async Task<bool> OptionTapHandle(ElasticSearchOptionVm option, ElasticSearchOptionValueVm value)
        {
            if (option.Id == "duedate")
            {
                // Choosing archive fills default dates if they are unset and shows the range
                // panel; any other due-date value hides it. The panel state is set from the tapped
                // value before ToggleValue runs, not from what the toggle leaves marked.
                if (value.Id == "archive")
                {
                    InitArchiveDate();
                    IsArchivePanelVisible = true;
                }
                else
                {
                    IsArchivePanelVisible = false;
                }

                DueDateOption.ToggleValue(value);
                // A 250 ms pause runs between the toggle and the data reload.
                await Task.Delay(250);
                await LoadData();
                return true;
            }

            return await base.OptionTapHandle(option, value);
        }

        /// <summary>
        /// Save options
        /// </summary>
        protected override async Task SaveOptions()
        {
            var options = await ElasticSearchService.GetOptions();

            if (DueDateOption != null)
            {
                // This is null when no value is marked, and it is passed to SetValueFilter as it
                // is.
                var value = DueDateOption.Values.FirstOrDefault(x => x.IsMarked)?.Id;

                options.SetValueFilter("duedate", value);

                // The range is written only for archive. Other values leave the range stored in
                // the fetched options as it was.
                if (value == "archive")
                {
                    options.ArchiveStartDate = _archiveStartDate;
                    options.ArchiveEndDate = _archiveEndDate;
                }
            }

            // The service save runs first, then the base save.
            await ElasticSearchService.SaveOptions(options);

            await base.SaveOptions();
        }

        /// <summary>
        /// Reset options
        /// </summary>
        protected override Task ResetOptions()
        {
            DueDateOption.IsExpanded = false;

            return base.ResetOptions();
        }

        #endregion

        #region -- Private helpers --

        private void InitArchiveDate()
        {
            // Example: on the 17th of a month an unset start becomes the 1st of that month and an
            // unset end becomes today.
            if (_archiveStartDate == DateTime.MinValue)
                _archiveStartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).Date;

            if (_archiveEndDate == DateTime.MaxValue)
                _archiveEndDate = DateTime.Today.Date;

            ArchiveStartDateString = _archiveStartDate.ToDateTimeFormat(DateTimeFormatType.DateFormat);
            ArchiveEndDateString = _archiveEndDate.ToDateTimeFormat(DateTimeFormatType.DateFormat);
        }

        private async Task ArchiveStartDate()
        {
            var vm = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, initVm =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.InitSelectedDate(_archiveStartDate);
                // The start may go back at most three years from now and may be no later than the
                // current end.
                initVm.MinDate = DateTime.Now.AddYears(-3);
                initVm.MaxDate = _archiveEndDate;
                initVm.BarTitle = AppStrings.ChooseStartDate;
                initVm.SelectDateButtonTitle = AppStrings.ChooseDate;
            });

            if (vm != null)
            {
                // The callback is attached after the modal has opened and runs when it closes. A
                // close value that is not a DateTime leaves both dates unchanged.
                vm.OnCloseCallback = param =>
                {
                    if (param is DateTime date)
                    {
                        _archiveStartDate = date;
                        ArchiveStartDateString = _archiveStartDate.ToDateTimeFormat(DateTimeFormatType.DateFormat);

                        // The end is pushed forward to keep the range ordered. Example: with the
                        // end on the 10th, picking the 15th as start moves the end to the 15th as
                        // well.
                        if (_archiveStartDate > _archiveEndDate)
                        {
                            _archiveEndDate = _archiveStartDate;
                            ArchiveEndDateString = _archiveEndDate.ToDateTimeFormat(DateTimeFormatType.DateFormat);
                        }
                    }
                };
            }
        }

        private async Task ArchiveEndDate()
        {
            var vm = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, initVm =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.InitSelectedDate(_archiveEndDate);
                // Only the current start bounds the end from below, so the end cannot be picked
                // before the start; there is no upper bound.
                initVm.MinDate = _archiveStartDate;
                initVm.BarTitle = AppStrings.ChooseEndDate;
                initVm.SelectDateButtonTitle = AppStrings.ChooseDate;
            });

            if (vm != null)
            {
                vm.OnCloseCallback = param =>
                {
                    if (param is DateTime date)
                    {
                        _archiveEndDate = date;
                        ArchiveEndDateString = _archiveEndDate.ToDateTimeFormat(DateTimeFormatType.DateFormat);
                    }
                };
            }
        }

        #endregion
    }
}
