/*
 * Base page that runs a one-time OnLoaded hook on its first appearance and exposes its binding
 * context as a BaseViewModel; Initialize, Dispose and OnLoaded are empty virtual hooks for
 * subclasses.
 */
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Forms;

namespace ZennoVex.Controls.CustomPage
{
    public class ZennoVexPage : ContentPage
    {
        public static readonly BindableProperty AnimateLayoutChangesProperty =
            BindableProperty.Create(nameof(AnimateLayoutChanges), typeof(bool), typeof(ZennoVexPage), default(bool));

        private bool _isLoaded;

        public bool AnimateLayoutChanges
        {
            get { return (bool)GetValue(AnimateLayoutChangesProperty); }
            set { SetValue(AnimateLayoutChangesProperty, value); }
        }

        public bool CancelsTouchesInView = true;

        public virtual ZennoVex.ViewModels.BaseViewModels.BaseViewModel ViewModel
        {
            // Returns null when the binding context is unset or is not a BaseViewModel.
            get { return BindingContext as BaseViewModel; }   
        }

        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // _isLoaded belongs to the instance and is never reset, so OnLoaded runs once even if
            // the page appears again later.
            if (!_isLoaded)
            {
                _isLoaded = true;
                OnLoaded();
            }
        }

        public virtual void OnLoaded()
        {
        }
    }
}
