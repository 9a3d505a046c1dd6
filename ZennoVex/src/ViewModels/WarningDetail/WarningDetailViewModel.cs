/*
 * Backs a warning screen with four bindable strings (title, icon, description and action label)
 * and an optional async callback that the view runs through WarningActionCommand. The view model
 * is marked to run offline, clears the base Message on Initialize and drops the callback on
 * Dispose.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.ViewModels.BaseViewModels;
using System.Windows.Input;
using ZennoVex.Helpers;

namespace ZennoVex.ViewModels.WarningDetail
{
    public class WarningDetailViewModel : BaseViewModel
    {
        #region Fields
        private string _warningTitle = string.Empty;
        private string _warningIcon = string.Empty;
        private string _warningDescription = string.Empty;
        private string _warningActionTitle = string.Empty;

        #endregion

        #region Attributes
        public string WarningTitle
        {
            get
            {
                return _warningTitle;
            }
            set
            {
                _warningTitle = value;
                // Notifies on every assignment, even when the value is unchanged; the other three
                // setters behave the same way.
                OnPropertyChanged(nameof(WarningTitle));
            }
        }
        public string WarningIcon
        {
            get
            {
                return _warningIcon;
            }
            set
            {
                _warningIcon = value;
                OnPropertyChanged(nameof(WarningIcon));
            }
        }
        public string WarningDescription
        {
            get
            {
                return _warningDescription;
            }
            set
            {
                _warningDescription = value;
                OnPropertyChanged(nameof(WarningDescription));
            }
        }
        public string WarningActionTitle
        {
            get
            {
                return _warningActionTitle;
            }
            set
            {
                _warningActionTitle = value;
                OnPropertyChanged(nameof(WarningActionTitle));
            }
        }
        /// <summary>
        /// Supplied by whoever shows the warning; leaving it null turns the command into a no-op.
        /// </summary>
        public Func<Task> WarningAction { get; set; }

        /// <summary>
        /// The expression body builds a new LockedCommand on every read, so each binding gets its
        /// own instance.
        /// </summary>
        public ICommand WarningActionCommand => new LockedCommand(WarningActionInvoke);
        #endregion

        #region Constructors
        public WarningDetailViewModel()
        {
            AllowOfflineExecution = true;
        }
        #endregion

        #region Methods
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Clear message
            Message = string.Empty;
        }

        public override void Dispose()
        {
            // Clearing the callback releases anything it captured, so this view model no longer
            // keeps those objects alive after disposal.
            WarningAction = null;

            base.Dispose();
        }
        private async Task WarningActionInvoke()
        {
            // Covers both a callback that was never set and one already cleared by Dispose.
            if (WarningAction != null)
            {
                await WarningAction.Invoke();
            }
        }
        #endregion
    }
}
