/*
 * Code-behind for the store-visit detail page that keeps the reason popup sized to the main page.
 * The size is recomputed when the popup's IsOpen changes, when the popup's parent view is tapped,
 * and when items are added to the view model's ReasonItems. Each handler casts BindingContext to
 * StoreVisitDetailViewModel, so it must be set before the page appears.
 */
using System;
using System.Collections.Specialized;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Resources;
using ZennoVex.Controls.Popovers;
using ZennoVex.ViewModels.StoreVisits.StoreVisitDetail;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.StoreVisits.StoreVisitDetail
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [ModalHeader(TitleKey = nameof(AppStrings.StoreVisit))]
    public partial class StoreVisitDetailPage : BasePage
    {
        #region Public Constructors
        public StoreVisitDetailPage() : base()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Method
        public void PopupWillClose(object sender, Xamarin.Forms.PropertyChangingEventArgs args)
        {
            // This handler takes PropertyChanging arguments, so it runs before IsOpen gets its new
            // value, on opening as well as closing, and passes false to the command.
            if (args.PropertyName == "IsOpen")
            {
                StoreVisitDetailViewModel storeVisitDetailViewModel = (StoreVisitDetailViewModel)BindingContext;
                storeVisitDetailViewModel.ReasonPopupClosedCommand.Execute(false);
            }
        }

        public void PopupChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "IsOpen")
            {
                SetSizePopup();
            }
        }
        #endregion

        #region Sobreescritura X BasePage
        protected override void OnAppearing()
        {
            // If the resource is missing, the page keeps its current background.
            if (Application.Current.Resources.TryGetValue("BlackTransparentColorPopup", out object res))
            {
                BackgroundColor = (Color)res;
            }

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGestureRecognizerTapped;

            ((View)ReasonPopup.Parent).GestureRecognizers.Add(tapGestureRecognizer); 

            StoreVisitDetailViewModel vm = (BindingContext as StoreVisitDetailViewModel);
            vm.ReasonItems.CollectionChanged += ListItemChanged;

            // BasePage.OnAppearing adds the status bar effect and, on Android, the scan-barcode
            // alert subscription.
            base.OnAppearing();
        }
        public void TapGestureRecognizerTapped(object sender, EventArgs e)
        {
            SetSizePopup();
        }
        private void ListItemChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only adds and replaces carry NewItems, so removals and resets leave the size as it
            // was.
            if (e.NewItems != null)
            {
                SetSizePopup();
            }
        }
        #endregion
        #region Private methodos
        private void SetSizePopup() 
        {
            StoreVisitDetailViewModel vm = (BindingContext as StoreVisitDetailViewModel);
            int itemCout = vm.ReasonItems.Count;

            // Sizing is skipped while the popup is closed, so a resize only takes effect once it
            // is open.
            if (ReasonPopup != null && !ReasonPopup.IsClosed)
            {
                double width = Application.Current.MainPage.Width;
                double height = Application.Current.MainPage.Height;
                // More than four items use div 6, which subtracts less and makes the popup taller:
                // on a page 800 high, 3 items give (800 - 160) / 1.3 ≈ 492, and 5 items give (800
                // - 133.3) / 1.3 ≈ 513; the width is the page width minus 20.
                int div = itemCout <= 4 ? 5 : 6;
                ((MultiPopupViewEx)((MultiPopupView)ReasonPopup.Content)).HeightRequest = (height - (height /div)) / 1.3;
                ((MultiPopupViewEx)((MultiPopupView)ReasonPopup.Content)).WidthRequest = width - 20;
            }
        }
        #endregion
    }
}
