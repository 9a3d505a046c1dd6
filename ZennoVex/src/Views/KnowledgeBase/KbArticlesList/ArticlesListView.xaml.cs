/*
 * Hosts a compiled XAML list whose selection is cleared after each pick, except on a landscape
 * tablet, where it is kept.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZennoVex.Resources;
using ZennoVex.Services.Utilities.Device;

namespace ZennoVex.Views.KnowledgeBase.KbArticlesList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticlesListView : ContentView
    {
        #region Constructors

        public ArticlesListView()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing lets the same row be picked again, since ItemSelected fires only on a
            // change.
            if (!DeviceService.IsLandscapeTabletMode)
                (sender as ListView).SelectedItem = null;
        }

        #endregion
    }
}
