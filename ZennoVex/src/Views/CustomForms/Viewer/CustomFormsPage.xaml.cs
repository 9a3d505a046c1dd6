/*
 * Shows form fields in a Syncfusion list view and gives the view model two delegates during
 * Initialize, one to scroll to a row and one to refresh the list. A keyboard provider hides the
 * footer buttons while the keyboard is up and shows them after it goes down. Dispose unsubscribes
 * from the provider. Row heights are cached by field Guid, so hidden fields collapse to zero and
 * come back at their last measured height.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using ZennoVex.Extensions;
using ZennoVex.Models.CustomForms.Fields;
using ZennoVex.Providers.Keyboard;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Splat;

namespace ZennoVex.Views.CustomForms.Viewer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomFormsPage : BasePage
    {
        /// <summary>
        /// Holds the last positive height reported for each field Guid. Entries are overwritten but
        /// never removed.
        /// </summary>
        private readonly Dictionary<string, double> _fieldsSize = new Dictionary<string, double>();

        public ViewModels.CustomForms.Viewer.CustomFormsViewModel ViewModel =>
            BindingContext as ViewModels.CustomForms.Viewer.CustomFormsViewModel;

        /// <summary>
        /// Resolved from the locator on every access rather than stored once.
        /// </summary>
        private IKeyboardProvider _keyboardProvider => Splat.Locator.Current.GetService<IKeyboardProvider>();

        public CustomFormsPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        public override void Initialize()
        {
            // BindingContext must already be a CustomFormsViewModel, or ViewModel is null and this
            // line throws.
            ViewModel.ScrollToIndex = ScrollToIndex;
            ViewModel.OnRefreshView = RefreshView;

            _keyboardProvider.KeyboardShowing += KeyboardProviderOnKeyboardShowing;
            _keyboardProvider.KeyboardHiding += KeyboardProviderOnKeyboardHiding;
            _keyboardProvider.StartListening();
        }

        public override void Dispose()
        {
            _keyboardProvider.StopListening();
            _keyboardProvider.KeyboardShowing -= KeyboardProviderOnKeyboardShowing;
            _keyboardProvider.KeyboardHiding -= KeyboardProviderOnKeyboardHiding;

            base.Dispose();
        }

        private void KeyboardProviderOnKeyboardShowing(object sender, KeyboardHeightEventArgs e)
        {
            FooterButtonsLayout.IsVisible = false;
        }

        private async void KeyboardProviderOnKeyboardHiding(object sender, EventArgs e)
        {
            // The delay cannot be cancelled, so if the keyboard shows again within 300 ms, the
            // footer still reappears once the delay ends.
            await Task.Delay(300);
            FooterButtonsLayout.IsVisible = true;
        }

        public void ScrollToIndex(int index)
        {
            CfFieldsListView.LayoutManager.ScrollToRowIndex(index, Syncfusion.ListView.XForms.ScrollToPosition.Start, false);
        }

        private void RefreshView()
        {
            try
            {
                CfFieldsListView.RefreshView();
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        private void CfFieldsListView_OnScrollStateChanged(object sender, ScrollStateChangedEventArgs e)
        {
            // Any change in scroll state dismisses the keyboard.
            _keyboardProvider.HideKeyboard();
        }

        private void CfFieldsListView_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            // Items must be BaseFieldVm, or the Guid lookups below throw.
            var itemData = e.ItemData as BaseFieldVm;

            // For example, a field measured at 120 caches 120. Hiding it then sets 0 and Handled.
            // When it is shown again and reported at 0, it gets 120 back.
            if (e.ItemSize > 0)
            {
                if (_fieldsSize.ContainsKey(itemData.Guid))
                {
                    _fieldsSize[itemData.Guid] = e.ItemSize;
                }
                else
                {
                    _fieldsSize.Add(itemData.Guid, e.ItemSize);
                }
            }

            if (itemData.IsHidden)
            {
                e.ItemSize = 0;
                e.Handled = true;
            }
            else
            {
                // With no cached height, the reported 0 stays and Handled is left unset.
                if (e.ItemSize == 0 && _fieldsSize.ContainsKey(itemData.Guid))
                {
                    e.ItemSize = _fieldsSize[itemData.Guid];
                }
            }
        }
    }
}
