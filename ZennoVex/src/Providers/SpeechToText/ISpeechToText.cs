/*
 * Declares speech recognition: a support flag, an async permission request that returns a
 * SpeechRecognizerStatus, Start and Stop, a Completed event carrying StringEventArgs, and a Stoped
 * event.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Extensions;

namespace ZennoVex.Providers.SpeechToText
{
    public interface ISpeechToText
    {
        bool IsSupported { get; }

        event EventHandler<StringEventArgs> Completed;

        event EventHandler Stoped;

        Task<SpeechRecognizerStatus> RequestPermissionAsync();

        void Start();

        void Stop();
    }
}
