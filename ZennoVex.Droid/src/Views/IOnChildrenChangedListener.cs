/*
 * Callback told which ObservableFrameLayout had its children change.
 */
namespace ZennoVex.Droid.Views
{
    public interface IOnChildrenChangedListener
    {

        void OnChildrenChanged(ObservableFrameLayout observableFrameLayout);
    }
}
