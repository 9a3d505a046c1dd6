/*
 * Recognizer outcomes; NotSupported is zero and the default.
 */
namespace ZennoVex.Providers.SpeechToText
{
    public enum SpeechRecognizerStatus
    {
        NotSupported,
        PermissionDenied,
        Disabled,
        Available
    }
}
