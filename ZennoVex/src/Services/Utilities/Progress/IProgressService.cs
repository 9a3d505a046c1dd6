/*
 * Declares a progress flag with start and finish notifications and a reset.
 */
namespace ZennoVex.Services.Utilities.Progress
{
    public interface IProgressService
    {
        bool IsProgress { get; }

        void OnProgressStarted();

        void OnProgressFinished();

        void ResetProgress();
    }
}
