/*
 * Keeps the gradient layer in this XAML-compiled view as wide as the main tag layout.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Popups.Location
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationTagView : ContentView
    {


        public LocationTagView()
        {
            InitializeComponent();
        }
        private void MainLayout_OnSizeChanged(object sender, EventArgs e)
        {
            // Width is only known after layout, so it is copied on each size change.
            GradientLayout.WidthRequest = MainLayoutLocationTag.Width;
        }
    }
}
