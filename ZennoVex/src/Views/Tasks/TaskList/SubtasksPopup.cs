/*
 * Caps the subtask scroll view at half the screen height, and lets it size itself again whenever
 * it is hidden.
 */
using ZennoVex.Helpers;
using ZennoVex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubtasksPopup : ContentView
    {
        public SubtasksPopup()
        {
            InitializeComponent();
        }


        private void SubtaskScrollView_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IsVisibleProperty.PropertyName)
            {
                if (!SubtaskScrollView.IsVisible)
                {
                    // -1 clears the fixed request, so the view measures its content the next time
                    // it shows.
                    SubtaskScrollView.HeightRequest = -1;
                }
            }
            if(e.PropertyName == HeightProperty.PropertyName)
            {
                var display = DeviceDisplay.MainDisplayInfo;
                // Screen pixels divided by density give layout units, then halved; e.g. 2400 px at
                // density 3 gives 400.
                var originalHeight = display.Height / display.Density / 2;
                // Shorter content keeps its own height.
                SubtaskScrollView.HeightRequest = System.Math.Min(SubtaskScrollView.Height, originalHeight);
            }
        }
    }
}
