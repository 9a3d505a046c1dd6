// Part of the device stand-in: the phone's hardware and the other apps on it: what the camera sees, the gallery's
// picks, the push messages it receives, the words its microphone hears, and what the app hands to other apps
// (shares, prints, downloads, notifications) and the page its web view shows, on the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using AndroidContext = Android.Content.Context;

namespace ZennoVex.Device
{
    public static class Hardware
    {
        public const string Help = "photo FILE | gallery FILE... | push TEXT | speak WORDS";

        /// <summary>The hardware's commands; null when the verb is none of them.</summary>
        public static string Execute(string verb, string rest)
        {
            switch (verb)
            {
                case "photo":
                    // The camera now sees the image file (a path in the device's data folder).
                    var picture = Path.Combine(AndroidContext.DataFolder, rest);
                    if (!File.Exists(picture))
                    {
                        return $"[device] no picture {picture}";
                    }
                    Android.Hardware.Camera2.CameraManager.Lens = picture;
                    return $"[device] the camera sees {rest}";
                case "gallery":
                    return Pick(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                case "push":
                    var message = new Firebase.Messaging.RemoteMessage(new Dictionary<string, string> { ["message"] = rest });
                    return Firebase.Messaging.FirebaseMessagingService.Deliver(message) ? $"[device] push received: {rest}" : "[device] the app takes no push messages";
                case "speak":
                    return Android.Speech.SpeechRecognizer.Hear(rest) ? null : "[device] nothing listens";
                default:
                    return null;
            }
        }

        public static bool Handles(string verb) => verb == "photo" || verb == "gallery" || verb == "push" || verb == "speak";

        /// <summary>The gallery answers the app's open pick with the files (paths in the data folder), or cancels with none.</summary>
        private static string Pick(string[] files)
        {
            var pick = PendingPick();
            if (pick == null)
            {
                return "[device] no gallery is open";
            }
            var uris = files.Select(f => Android.Net.Uri.FromFile(new Java.IO.File(Path.Combine(AndroidContext.DataFolder, f)))).ToList();
            var data = new Intent();
            if (uris.Count > 0)
            {
                data.ClipData = new ClipData("pictures", new[] { "image/*" }, new ClipData.Item(uris[0]));
                foreach (var uri in uris.Skip(1))
                {
                    data.ClipData.AddItem(new ClipData.Item(uri));
                }
            }
            Activity.StartedForResult.Remove(pick);
            Activity.Answer(pick, uris.Count > 0 ? Result.Ok : Result.Canceled, data);
            return null;
        }

        private static Intent PendingPick()
        {
            return Activity.StartedForResult.LastOrDefault(i => Inner(i).Action == Intent.ActionGetContent);
        }

        private static Intent Inner(Intent intent)
        {
            return intent.Action == Intent.ActionChooser && intent.Extras.TryGetValue(Intent.ExtraIntent, out var inner) ? (Intent)inner : intent;
        }

        /// <summary>What the phone shows beside the app: the open gallery, the microphone, notifications, what went to other apps, prints and downloads.</summary>
        public static void Render(StringBuilder text)
        {
            if (PendingPick() != null)
            {
                text.AppendLine("--- gallery: pick pictures (gallery FILE...)");
            }
            if (Android.Speech.SpeechRecognizer.Listening != null)
            {
                text.AppendLine("--- listening (speak WORDS)");
            }
            var notifications = (NotificationManager)Application.Context?.GetSystemService(AndroidContext.NotificationService);
            foreach (var notification in notifications?.Active.Values ?? Enumerable.Empty<Notification>())
            {
                text.AppendLine($"--- notification: {notification.Title} | {notification.Text}");
            }
            var handed = Activity.StartedForResult.LastOrDefault(i => Inner(i).Action != Intent.ActionGetContent);
            if (handed != null)
            {
                var inner = Inner(handed);
                var stream = inner.Extras.TryGetValue(Intent.ExtraStream, out var s) ? s : inner.Data;
                text.AppendLine($"--- to another app: {inner.Action} {inner.Type} {stream} \"{inner.GetStringExtra(Intent.ExtraSubject)}\"");
            }
            var web = Android.Webkit.WebView.Shown;
            for (var element = (web?.Parent as Xamarin.Forms.Platform.Android.IVisualElementRenderer)?.Element as Xamarin.Forms.Element; element != null; element = element.Parent)
            {
                if (element == Screen.CurrentPage)
                {
                    text.AppendLine($"--- web: {web.Title} | {web.Url}");
                    break;
                }
            }
            var printer = (Android.Print.PrintManager)Application.Context?.GetSystemService(AndroidContext.PrintService);
            var job = (printer?.Jobs ?? new List<string>()).Concat(AndroidX.Print.PrintHelper.Jobs).LastOrDefault();
            if (job != null)
            {
                text.AppendLine($"--- printing: {job}");
            }
            var downloads = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            foreach (var file in Directory.Exists(downloads) ? Directory.GetFiles(downloads) : new string[0])
            {
                text.AppendLine($"--- saved: {file}");
            }
        }
    }
}
