/*
 * Wraps Android's SpeechRecognizer behind ISpeechToText and registers it with the Xamarin.Forms
 * dependency service. Callers ask for permission first, then call Start, which creates a new
 * recognizer and attaches a listener. Recognized text raises Completed. When the listener reports
 * a stop, the recognizer is released and then Stoped is raised. Calling Stop again afterwards does
 * nothing, because the field has been cleared.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Speech;
using Java.Util;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using ZennoVex.Droid.Providers.SpeechToText;
using ZennoVex.Extensions;
using ZennoVex.Providers.SpeechToText;
[assembly: Xamarin.Forms.Dependency(typeof(SpeechToTextProvider))]
namespace ZennoVex.Droid.Providers.SpeechToText
{
    public class SpeechToTextProvider : ISpeechToText
    {
        private SpeechRecognizer _speechRecognizer;
        public event EventHandler<StringEventArgs> Completed;
        public event EventHandler Stoped;

        /// <summary>
        /// Asked of the system on each read; false when no recognition service is installed.
        /// </summary>
        public bool IsSupported => SpeechRecognizer.IsRecognitionAvailable(Application.Context);

        #region Permissions

        /// <summary>
        /// Returns NotSupported before asking for permission when the device has no recognition
        /// service. Unknown permission also maps to NotSupported.
        /// </summary>
        public async Task<ZennoVex.Providers.SpeechToText.SpeechRecognizerStatus> RequestPermissionAsync()
        {
            if (!IsSupported)
            {
                return ZennoVex.Providers.SpeechToText.SpeechRecognizerStatus.NotSupported;
            }

            PermissionStatus status = await CrossPermissions.Current.RequestPermissionAsync<SpeechPermission>();

            // Granted and any other status not listed fall to default and count as Available.
            switch (status)
            {
                case PermissionStatus.Denied:
                case PermissionStatus.Restricted:
                    return ZennoVex.Providers.SpeechToText.SpeechRecognizerStatus.PermissionDenied;
                case PermissionStatus.Unknown:
                    return ZennoVex.Providers.SpeechToText.SpeechRecognizerStatus.NotSupported;
                case PermissionStatus.Disabled:
                    return ZennoVex.Providers.SpeechToText.SpeechRecognizerStatus.Disabled;
                default:
                    return ZennoVex.Providers.SpeechToText.SpeechRecognizerStatus.Available;
            }
        }

        #endregion


        /// <summary>
        /// Each call creates a new recognizer and stores it in the field that Stop releases.
        /// </summary>
        public void Start()
        {
            // The listener's Stop and SpeachResults hooks route back to OnStopped and OnCompleted.
            var speechRecognitionListener = new SpeechRecognitionListener()
            {
                Stop = OnStopped,
                SpeachResults = OnCompleted
            };
            _speechRecognizer = SpeechRecognizer.CreateSpeechRecognizer(Application.Context);
            _speechRecognizer.SetRecognitionListener(speechRecognitionListener);
            _speechRecognizer.StartListening(CreateSpeechIntent());
        }

        public void Stop()
        {
            _speechRecognizer?.StopListening();
            _speechRecognizer?.Dispose();
            _speechRecognizer = null;
        }

        private Intent CreateSpeechIntent()
        {
            var intent = new Intent(RecognizerIntent.ActionRecognizeSpeech);

            // The device's default locale is given as both the preferred and the requested
            // language, with the free-form model for dictation.
            intent.PutExtra(RecognizerIntent.ExtraLanguagePreference, Locale.Default);
            intent.PutExtra(RecognizerIntent.ExtraLanguage, Locale.Default);
            intent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
            
            intent.PutExtra(RecognizerIntent.ExtraCallingPackage, Application.Context.PackageName);

            // Both silence extras ask the recognizer to treat five seconds (5000 ms) of silence as
            // the end of speech, though a recognizer may ignore them.
            intent.PutExtra("android.speech.extras.SPEECH_INPUT_COMPLETE_SILENCE_LENGTH_MILLIS", 5000);
            intent.PutExtra("android.speech.extras.SPEECH_INPUT_POSSIBLY_COMPLETE_SILENCE_LENGTH_MILLIS", 5000);

            return intent;
        }

        #region Handlers

        private void OnCompleted(string param)
        {
            Completed?.Invoke(this, new StringEventArgs(param));
        }

        private void OnStopped()
        {
            // The recognizer is released before Stoped fires, so a handler can call Start again
            // and get a new recognizer.
            Stop();
            Stoped?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
