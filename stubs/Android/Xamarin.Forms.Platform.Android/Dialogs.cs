// Stand-in for the dialogs that Xamarin.Forms' Android platform shows for Page.DisplayAlert,
// DisplayActionSheet and DisplayPromptAsync: the open one is kept here for the device stand-in to show and answer.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Dialogs
    {
        /// <summary>The open dialog: AlertArguments, ActionSheetArguments or PromptArguments; null when none.</summary>
        public static object Open { get; private set; }

        internal static void Subscribe()
        {
            var owner = new object();
            MessagingCenter.Subscribe<Page, AlertArguments>(owner, Page.AlertSignalName, (page, arguments) => Open = arguments);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(owner, Page.ActionSheetSignalName, (page, arguments) => Open = arguments);
            MessagingCenter.Subscribe<Page, PromptArguments>(owner, Page.PromptSignalName, (page, arguments) => Open = arguments);
        }

        public static IReadOnlyList<string> Choices
        {
            get
            {
                switch (Open)
                {
                    case AlertArguments alert:
                        return alert.Accept == null ? new[] { alert.Cancel } : new[] { alert.Accept, alert.Cancel };
                    case ActionSheetArguments sheet:
                        var choices = new List<string>(sheet.Buttons);
                        if (sheet.Destruction != null) choices.Insert(0, sheet.Destruction);
                        if (sheet.Cancel != null) choices.Add(sheet.Cancel);
                        return choices;
                    case PromptArguments prompt:
                        return new[] { prompt.Accept, prompt.Cancel };
                    default:
                        return new string[0];
                }
            }
        }

        /// <summary>
        /// Answers the open dialog with one of its choices; a prompt's accept gives the text typed (else its
        /// initial value), and any other choice is taken as the typed value. False when it doesn't fit.
        /// </summary>
        public static bool Answer(string choice, string text = null)
        {
            switch (Open)
            {
                case AlertArguments alert when choice == alert.Accept || choice == alert.Cancel:
                    Open = null;
                    alert.SetResult(choice == alert.Accept && alert.Accept != null);
                    return true;
                case ActionSheetArguments sheet when Choices.Contains(choice):
                    Open = null;
                    sheet.SetResult(choice);
                    return true;
                case PromptArguments prompt:
                    Open = null;
                    prompt.SetResult(choice == prompt.Cancel ? null : choice == prompt.Accept ? text ?? prompt.InitialValue ?? string.Empty : choice);
                    return true;
                default:
                    return false;
            }
        }
    }
}
