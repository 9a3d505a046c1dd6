/*
 * Lets an embedded fragment be told when it resumes or pauses.
 */
namespace ZennoVex.Droid.Fragments
{
    public interface IEmbeddedFragment
    {
        void OnResumed();
        void OnPaused();
    }
}
