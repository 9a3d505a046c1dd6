/*
 * Declares two platform registration steps, a primary one and a lazy one.
 */
namespace ZennoVex.Providers
{
    public interface INativeDependencyContainer
    {
        void PrimaryRegistration();

        void LazyRegistration();
    }
}
