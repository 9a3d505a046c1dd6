/*
 * Turns speech into a task text. ToggleRecordCommand starts or stops the ISpeechToText service
 * resolved through Splat. The service's Completed event replaces TaskText with the recognized
 * text, and its Stoped event clears IsRecording and reports false through OnVoiceRecording. Save
 * and HandleClose stop a running recording before handing the text to OnVoiceCreated. In rapid
 * mode a save keeps the screen open for another recording; otherwise it closes through OnClose.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Providers.SpeechToText;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.QuickWalks.ToolCreator.VoiceCreator
{
    public class VoiceCreatorViewModel : CachingBaseViewModel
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
                // re-read it whenever the recognized text changes.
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
                if (_isRapidMode)
                {
                    CancelBtnText = Resources.AppStrings.Done;
                    SaveBtnText = Resources.AppStrings.Next;
                }
                OnPropertyChanged(nameof(IsRapidMode));
            }
        }

        private bool _isRecording;
        public bool IsRecording
        {
            get => _isRecording;
            set
            {
                _isRecording = value;
                OnPropertyChanged(nameof(IsRecording));
            }
        }

        public ICommand ToggleRecordCommand => new LockedCommand(ToggleRecord);

        public Action<bool> OnVoiceRecording;
        public Action<string> OnVoiceCreated { get; set; }
        public Action OnClose;

        private ISpeechToText _speechRecognition;

        public VoiceCreatorViewModel()
        {
            _speechRecognition = Locator.Current.GetService<ISpeechToText>();
            _speechRecognition.Completed += OnCompleted;
            _speechRecognition.Stoped += OnStoped;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            if (navigationData is CreatingMode)
            {
                var creatingMode = (CreatingMode)navigationData;
                IsRapidMode = creatingMode == CreatingMode.Rapid;
            }

            IsLoading = false;
        }

        public override void Dispose()
        {
            OnVoiceCreated = null;
            OnVoiceRecording = null;
            base.Dispose();
        }

        public override Task<bool> HandleClose()
        {
            // Recording is stopped before closing; in rapid mode, recognized text that was not yet
            // saved is still delivered after OnClose.
            StopRecord();
            OnClose?.Invoke();

            if (!string.IsNullOrEmpty(TaskText) && IsRapidMode)
            {
                OnVoiceCreated?.Invoke(TaskText);
            }

            return Task.FromResult(false);
        }

        public override bool IsSaveBtnAvailable()
        {
            return !string.IsNullOrEmpty(TaskText);
        }

        public override Task Save()
        {
            // A save during recording stops the recognizer first, then delivers whatever TaskText
            // already holds, which is the last Completed result.
            if (IsRecording)
            {
                _speechRecognition.Stop();
                IsRecording = false;
            }

            if (string.IsNullOrEmpty(TaskText))
            {
                return Task.CompletedTask;
            }

            OnVoiceCreated?.Invoke(TaskText);

            if (!IsRapidMode)
            {
                OnClose?.Invoke();
            }

            // The text is cleared in both modes, so after a rapid-mode save the field is empty for
            // the next recording.
            TaskText = string.Empty;

            return Task.CompletedTask;
        }

        private Task ToggleRecord()
        {
            if (IsRecording)
            {
                StopRecord();
                return Task.CompletedTask;
            }

            // Starting clears the previous text, so a new recording never mixes with an old one;
            // true is reported here, while false comes from OnStoped and not from StopRecord.
            IsRecording = true;
            TaskText = string.Empty;

            _speechRecognition.Start();
            OnVoiceRecording?.Invoke(true);

            return Task.CompletedTask;
        }

        private void StopRecord()
        {
            _speechRecognition.Stop();
            IsRecording = false;
        }

        private void OnCompleted(object sender, StringEventArgs e)
        {
            // Each recognition result replaces the whole text rather than being appended to it.
            TaskText = e.Value;
        }

        private void OnStoped(object sender, EventArgs e)
        {
            IsRecording = false;
            OnVoiceRecording?.Invoke(false);
        }
    }
}
