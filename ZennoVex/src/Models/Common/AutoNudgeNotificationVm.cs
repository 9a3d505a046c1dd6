/*
 * Holds an auto-nudge notification setting: a day count that starts at 2, and a command that opens
 * the picker for it. Two display strings are derived from the count, so setting Count also raises
 * change notices for both of them.
 */
using System.Windows.Input;
using ZennoVex.Resources;

namespace ZennoVex.Models.Common
{
    public class AutoNudgeNotificationVm : UserNotificationVm
    {
        public AutoNudgeNotificationVm()
        {
        }

       

        private int _count = 2;

        public int Count
        {
            get => _count;
            set
            {
                _count = value;
                OnPropertyChanged(nameof(Count));
                // The day text and the full text depend on Count, so they are refreshed with it.
                OnPropertyChanged(nameof(ChosenCountOfNudgeDaysText));
                OnPropertyChanged(nameof(FullText));
            }
        }

        private ICommand _openNudgePickerCommand;

        public ICommand OpenNudgePickerCommand
        {
            get => _openNudgePickerCommand;
            set
            {
                _openNudgePickerCommand = value;
                OnPropertyChanged(nameof(OpenNudgePickerCommand));
            }
        }

        /// <summary>
        /// Counts of 1 or less use the singular resource, so 1 gives "1" plus AppStrings.day and 3
        /// gives "3" plus AppStrings.days.
        /// </summary>
        public string ChosenCountOfNudgeDaysText => Count <= 1
            ? $"{Count} {AppStrings.day}"
            : $"{Count} {AppStrings.days}";

        /// <summary>
        /// Joined with single spaces in this order: the receivers-only text, the day text, then the
        /// before-due-date text.
        /// </summary>
        public string FullText => AppStrings.AutoNudgeReceiversOnly + ' ' + ChosenCountOfNudgeDaysText + ' ' + AppStrings.BeforeDueDate;
    }
}
