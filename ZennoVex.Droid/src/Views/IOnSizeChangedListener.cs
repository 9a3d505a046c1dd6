/*
 * Callback given the new and previous width and height after resizing.
 */
namespace ZennoVex.Droid.Views
{
    public interface IOnSizeChangedListener
    {

        void OnSizeChanged(int w, int h, int oldw, int oldh);
    }
}
