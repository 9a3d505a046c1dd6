/*
 * Backs a screen where a task is typed as text and passed to the caller through OnTextCreated. The
 * navigation data picks single or rapid mode. In rapid mode each save delivers the text, clears
 * the field and requests focus for the next entry. In single mode a save delivers once and then
 * closes through OnClose.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Models.QuickWalks;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.QuickWalks.ToolCreator.TextCreator
{
    public class TextCreatorViewModel : CachingBaseViewModel
    {
        private string _taskText = string.Empty;

        public string TaskText
        {
            get => _taskText;
            set
            {
                _taskText = value;
                OnPropertyChanged(nameof(TaskText));
                // Save availability depends on the text, so the SaveBtnColor binding is told to
                // re-read it on every change.
                OnPropertyChanged(nameof(SaveBtnColor));
            }
        }

        private bool _isRapidMode;

        public bool IsRapidMode
        {
            get => _isRapidMode;
            set
            {
                _isRapidMode = value;
                // Turning rapid mode on relabels the buttons to Done and Next; turning it off
                // leaves the labels as they are.
                if (_isRapidMode)
                {
                    CancelBtnText = Resources.AppStrings.Done;
                    SaveBtnText = Resources.AppStrings.Next;
                }

                OnPropertyChanged(nameof(IsRapidMode));
            }
        }

        public Action<string> OnTextCreated;
        public Action OnClose;
        public Action OnTextFocus;

        public TextCreatorViewModel()
        {
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Only a CreatingMode value changes the mode: Rapid turns it on, any other mode turns
            // it off, and other data leaves it unchanged.
            if (navigationData is CreatingMode)
            {
                var creatingMode = (CreatingMode)navigationData;
                IsRapidMode = creatingMode == CreatingMode.Rapid;
            }

            IsLoading = false;
        }

        public override void Dispose()
        {
            OnTextCreated = null;
            OnTextFocus = null;
            base.Dispose();
        }

        public override Task<bool> HandleClose()
        {
            OnClose?.Invoke();

            // OnClose runs first; in rapid mode, text typed but not yet saved is then still
            // delivered, while in single mode it is dropped.
            if (!string.IsNullOrEmpty(TaskText) && IsRapidMode)
            {
                OnTextCreated?.Invoke(TaskText);
            }

            return Task.FromResult(false);
        }

        public override bool IsSaveBtnAvailable()
        {
            return !string.IsNullOrEmpty(TaskText);
        }

        public override Task Save()
        {
            if (string.IsNullOrEmpty(TaskText))
            {
                return Task.CompletedTask;
            }

            // With no receiver and not in rapid mode, the screen is closed and nothing further
            // is done.
            if (OnTextCreated == null && !IsRapidMode)
            {
                OnClose?.Invoke();
                return Task.CompletedTask;
            }

            OnTextCreated?.Invoke(TaskText);
            if (IsRapidMode)
            {
                TaskText = string.Empty;
                OnTextFocus?.Invoke();
            }
            else
            {
                // With the receiver detached, a repeated Save falls into the no-receiver branch
                // above and only closes the screen.
                OnTextCreated = null;
                OnClose?.Invoke();
            }

            return Task.CompletedTask;
        }
    }
}
