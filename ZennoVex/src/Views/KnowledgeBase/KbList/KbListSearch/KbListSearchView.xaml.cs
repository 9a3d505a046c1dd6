#region

using System;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.KnowledgeBase.KbList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace ZennoVex.Views.KnowledgeBase.KbList.KbListSearch
{
    public class KbSearchItemSelector : DataTemplateSelector
    {
        private readonly DataTemplate _kbItemView;
        private readonly DataTemplate _articleItemView;

        public KbSearchItemSelector()
        {
            // Templates are built once per selector and reused for every row, so both row types
            // share a single DataTemplate instance each.
            _kbItemView = new DataTemplate(typeof(KbItemView));
            _articleItemView = new DataTemplate(typeof(ZennoVex.Views.KnowledgeBase.KbArticlesList.ArticleItemView));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Returning null for anything other than KbaseVm or KbArticleVm leaves SfListView with
            // no template for that item.
            if (!(item is ZennoVex.Models.KnowledgeBase.KbItemVm vm))
                return null;

            if (vm is ZennoVex.Models.KnowledgeBase.KbaseVm)
                return _kbItemView;

            if (vm is ZennoVex.Models.KnowledgeBase.KbArticleVm)
                return _articleItemView;

            return null;
        }
    }


    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KbListSearchView : ContentView
    {
        /// <summary>
        /// Null until the BindingContext is set to a KbListViewModel; the selection handler relies
        /// on the null-conditional for that case.
        /// </summary>
        KbListViewModel kbListViewModel => BindingContext as KbListViewModel;

        public KbListSearchView()
        {
            InitializeComponent();

            // Group the search results by their group name
            KbListSearchViewListView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "GroupKey",
                KeySelector = (object item) =>
                {
                    // Items that are not IGroupVm get a null key, so they all fall into one group
                    // together.
                    if (item is IGroupVm groupVm)
                        return groupVm.GroupName;
                    return null;
                },
                Comparer = new GroupKeyComparer()
            });
        }

        private void ListView_OnSelectionChanged(object sender, 
            Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            bool desiredValue = false;

             if (kbListViewModel?.SelectedKbItem is ZennoVex.Models.KnowledgeBase.KbaseVm)
            {
                // If the selected item is of type KbaseVm, 
                // the selection is always cleared

                desiredValue = true;
            }
            else
            {
                // If the view is on Landscape tablet mode, we need to return 
                // so that the SelectedItem focus is visible. However on any other
                // mode, we need to clear the selected items since we are using
                // Navigation based navigation and does not retain the state after
                // navigating back to this view

                desiredValue = !DeviceService.IsLandscapeTabletMode;
            }

            // Clearing runs for every selection change, including the one triggered by the clear
            // itself; that second pass finds the same SelectedKbItem state and re-queues a clear
            // on an already empty collection.
            if (desiredValue == true)
            {
                // Deferred to the main thread queue so the clear happens after SfListView finishes
                // processing the current selection and the TapCommand has read SelectedKbItem.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Hack. Clear the selected item to
                    // prevent going to highlight the selected items when navigating back
                    KbListSearchViewListView.SelectedItems.Clear();
                });
            }
        }
    }
}
