/*
 * Connects the view model's scroll-to-end request to an animated scroll of this page's scroll view
 * to its bottom.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZennoVex.ViewModels.Tasks.DistributedTasks.SubtaskDetail;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tasks.DistributedTasks.SubtaskDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubtaskDetailPage : BasePage
    {
        /// <summary>
        /// Null unless BindingContext is a SubtaskDetailViewModel, so Initialize needs that context
        /// set first.
        /// </summary>
        public SubtaskDetailViewModel ViewModel => BindingContext as SubtaskDetailViewModel;

        public SubtaskDetailPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();

            ViewModel.OnScrollToEnd = () =>
            {
                // Offset is content height minus viewport height, floored at zero: 1200 and 800
                // give 400, and shorter content stays at 0.
                ScrollLayout.ScrollToAsync(0, Math.Max(0, ScrollLayout.Content.Height - ScrollLayout.Height), true);
            };
        }
    }
}
