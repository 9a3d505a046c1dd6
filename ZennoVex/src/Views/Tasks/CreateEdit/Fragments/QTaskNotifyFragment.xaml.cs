/*
 * Code-behind for a compiled XAML content view; its constructor only loads the markup through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Views.Tasks.CreateEdit.Notifications;

namespace ZennoVex.Views.Tasks.CreateEdit.Fragments {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QTaskNotifyFragment : ContentView {
        public QTaskNotifyFragment() {
            InitializeComponent();
        }
    }
}
