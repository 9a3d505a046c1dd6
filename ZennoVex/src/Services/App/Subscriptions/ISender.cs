/*
 * Declares a subscriber registry; the in modifier makes T contravariant.
 */
namespace ZennoVex.Services.App.Subscriptions
{
    public interface ISender<in T>
    {
        void Subscribe(T subscriber);

        void Unsubscribe(T subscriber);
    }
}
