// Stand-in for the Acr.UserDialogs package: dialogs kept open in UserDialogs.Instance until the device stand-in answers them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum InputType
    {
        Default,
        Email,
        Password,
    }

    public class PromptConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string Text { get; set; }

        public string OkText { get; set; } = "Ok";

        public string CancelText { get; set; } = "Cancel";

        public string Placeholder { get; set; }

        public InputType InputType { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string value)
        {
            Ok = ok;
            Value = value;
        }

        public bool Ok { get; }

        public string Value { get; }
    }

    /// <summary>An open dialog as the screen shows it: its kind, texts and the choices it offers.</summary>
    public class UserDialog
    {
        private readonly TaskCompletionSource<(string Choice, string Text)> _answer =
            new TaskCompletionSource<(string Choice, string Text)>(TaskCreationOptions.RunContinuationsAsynchronously);

        internal UserDialog(string kind, string title, string message, IEnumerable<string> choices, string cancel, string text = null, string placeholder = null, InputType inputType = InputType.Default)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Choices = choices.Where(c => c != null).ToList();
            Cancel = cancel;
            Text = text;
            Placeholder = placeholder;
            InputType = inputType;
        }

        /// <summary>alert, confirm, actionsheet or prompt.</summary>
        public string Kind { get; }

        public string Title { get; }

        public string Message { get; }

        public IReadOnlyList<string> Choices { get; }

        /// <summary>The choice that dismisses the dialog, or null.</summary>
        public string Cancel { get; }

        /// <summary>A prompt's starting text.</summary>
        public string Text { get; }

        public string Placeholder { get; }

        public InputType InputType { get; }

        internal Task<(string Choice, string Text)> Answered => _answer.Task;

        internal bool Complete(string choice, string text) => _answer.TrySetResult((choice, text));
    }

    public interface IUserDialogs
    {
        void Alert(string message, string title = null, string okText = null);

        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);

        Task<string> ActionSheetAsync(string title, string cancel, string destructive = null, CancellationToken? cancelToken = null, params string[] buttons);

        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken cancellationToken = default, params string[] options);

        Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null);

        Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default, CancellationToken? cancelToken = null);

        void Toast(string message);
    }

    public class UserDialogs : IUserDialogs
    {
        private readonly List<UserDialog> _open = new List<UserDialog>();
        private readonly List<string> _toasts = new List<string>();

        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>Raised when a dialog opens or closes, or a toast shows.</summary>
        public event EventHandler Changed;

        /// <summary>The dialog on top, the one an answer goes to; null when none is open.</summary>
        public UserDialog Current
        {
            get { lock (_open) { return _open.LastOrDefault(); } }
        }

        public IReadOnlyList<string> Toasts
        {
            get { lock (_toasts) { return _toasts.ToList(); } }
        }

        /// <summary>
        /// Answers the current dialog with one of its choices (for a prompt, with the text typed)
        /// and completes the task that awaits it. False when no dialog is open or the choice is not offered.
        /// </summary>
        public bool Answer(string choice, string text = null)
        {
            var dialog = Current;
            if (dialog == null || !dialog.Choices.Contains(choice))
            {
                return false;
            }

            Close(dialog, choice, text);
            return true;
        }

        public void Alert(string message, string title = null, string okText = null)
        {
            Open(new UserDialog("alert", title, message, new[] { okText ?? "Ok" }, okText ?? "Ok"), null);
        }

        public async Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            await Open(new UserDialog("alert", title, message, new[] { okText ?? "Ok" }, okText ?? "Ok"), cancelToken);
        }

        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            var dialog = new UserDialog("confirm", title, message, new[] { okText ?? "Ok", cancelText ?? "Cancel" }, cancelText ?? "Cancel");
            var answer = await Open(dialog, cancelToken);
            return answer.Choice == dialog.Choices[0];
        }

        /// <summary>Answers the chosen button's text; dismissing answers the cancel text.</summary>
        public async Task<string> ActionSheetAsync(string title, string cancel, string destructive = null, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var choices = (buttons ?? new string[0]).Concat(new[] { destructive, cancel });
            return (await Open(new UserDialog("actionsheet", title, null, choices, cancel), cancelToken)).Choice;
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken cancellationToken = default, params string[] options)
        {
            return ActionSheetAsync(title, cancel, destructive, (CancellationToken?)cancellationToken, options);
        }

        public async Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
        {
            var dialog = new UserDialog("prompt", config.Title, config.Message, new[] { config.OkText, config.CancelText }, config.CancelText, config.Text, config.Placeholder, config.InputType);
            var answer = await Open(dialog, cancelToken);
            var ok = answer.Choice == dialog.Choices[0];
            return new PromptResult(ok, answer.Text ?? config.Text ?? string.Empty);
        }

        public Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default, CancellationToken? cancelToken = null)
        {
            var config = new PromptConfig { Message = message, Title = title, Placeholder = placeholder, InputType = inputType };
            config.OkText = okText ?? config.OkText;
            config.CancelText = cancelText ?? config.CancelText;
            return PromptAsync(config, cancelToken);
        }

        public void Toast(string message)
        {
            lock (_toasts)
            {
                // Each toast stays in the list for good and none ever times out, unlike the
                // library's toasts, which go away by themselves after a short while.
                _toasts.Add(message);
            }

            Changed?.Invoke(this, EventArgs.Empty);
        }

        private Task<(string Choice, string Text)> Open(UserDialog dialog, CancellationToken? cancelToken)
        {
            lock (_open)
            {
                _open.Add(dialog);
            }

            // A cancelled token dismisses the dialog as its cancel choice would.
            cancelToken?.Register(() => Close(dialog, dialog.Cancel, null));
            Changed?.Invoke(this, EventArgs.Empty);
            return dialog.Answered;
        }

        private void Close(UserDialog dialog, string choice, string text)
        {
            lock (_open)
            {
                _open.Remove(dialog);
            }

            if (dialog.Complete(choice, text))
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
