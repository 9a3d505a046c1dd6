/*
 * Receives Android speech-recognizer callbacks, logs each one to the console, and passes some of
 * them on to delegates that the owner assigns. Beginning of speech raises StartOfSpeech and
 * readiness raises ReadyForSpeech. Both end of speech and an error raise Stop, so the owner learns
 * the session is over either way. Final results go through SendResults, which hands a single
 * chosen string to SpeachResults.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Speech;

namespace ZennoVex.Droid.Providers.SpeechToText
{
    public class SpeechRecognitionListener : Java.Lang.Object, IRecognitionListener
    {
        public Action StartOfSpeech { get; set; }

        public Action EndOfSpeech { get; set; }

        public Action Stop { get; set; }

        public Action ReadyForSpeech { get; set; }

        public Action<string> PartialResults { get; set; }

        public Action<float> RmsChanged { get; set; }

        public Action<string> SpeachResults { get; set; }

        #region IRecognitionListener implementation

        public void OnBeginningOfSpeech()
        {
            System.Console.WriteLine("Beginning of Speech");
            StartOfSpeech?.Invoke();
        }

        public void OnBufferReceived(byte[] buffer)
        {
            System.Console.WriteLine("Buffer Received");
        }

        public void OnEndOfSpeech()
        {
            System.Console.WriteLine("End of Speech");
            // End of speech is reported through Stop, the same delegate that OnError uses.
            Stop?.Invoke();
        }

        public void OnError(SpeechRecognizerError error)
        {
            System.Console.WriteLine("Error: " + error.ToString());
            Stop?.Invoke();
        }

        public void OnEvent(int eventType, Bundle @params)
        {
            System.Console.WriteLine("OnEvent: " + eventType.ToString());
        }

        public void OnReadyForSpeech(Bundle @params)
        {
            System.Console.WriteLine("Ready for Speech");
            ReadyForSpeech?.Invoke();
        }

        public void OnPartialResults(Bundle bundle)
        {
            System.Console.WriteLine("OnPartialResults");
        }

        public void OnResults(Bundle bundle)
        {
            System.Console.WriteLine("Speech Results");
            SendResults(bundle);
        }

        public void OnRmsChanged(float rmsdB)
        {
            System.Console.WriteLine("RMS Changed: " + rmsdB.ToString());
        }

        #endregion

        /// <summary>
        /// Picks one transcript from the result bundle; an empty or missing match list produces no
        /// callback at all.
        /// </summary>
        private void SendResults(Bundle bundle)
        {
            var matches = bundle.GetStringArrayList(SpeechRecognizer.ResultsRecognition);
            if (matches == null || matches.Count == 0)
            {
                System.Console.WriteLine("Matches value is null in bundle");
                return;
            }

            // With several matches on API 14 or later, the highest confidence score wins. For
            // example, matches ["a","b"] with scores [0.4, 0.9] give maxIndex 1 and "b". If the
            // score array is missing, the loop never runs and index 0 is used. Ties keep the
            // earlier index because the comparison is strict.
            if ((int)Build.VERSION.SdkInt >= 14 && matches.Count > 1)
            {
                var con = bundle.GetFloatArray(SpeechRecognizer.ConfidenceScores);

                int maxIndex = 0;
                for (int i = 0; con != null && i < con.Length; i++)
                {
                    if (con[maxIndex] < con[i])
                        maxIndex = i;
                }
                SpeachResults?.Invoke(matches[maxIndex]);
            }
            else
            {
                SpeachResults?.Invoke(matches.First());
            }
        }
    }
}
