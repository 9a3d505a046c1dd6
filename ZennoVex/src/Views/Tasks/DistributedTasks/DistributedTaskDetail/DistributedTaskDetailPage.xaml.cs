/*
 * Shows a distributed task's details in a Xamarin.Forms page. Initialize makes sure a view model
 * is bound and registers InitDetailViews as its data-available callback. Each time data arrives,
 * that method rebuilds the detail views inside the layout and then signals appearance to the
 * layout, the footer and the new views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;
using ZennoVex.Views.BaseViews;
using ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Details;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DistributedTaskDetailPage : BasePage {
        /// <summary>
        /// Null whenever BindingContext holds anything other than a DistributedTaskDetailViewModel.
        /// </summary>
        public DistributedTaskDetailViewModel ViewModel => BindingContext as DistributedTaskDetailViewModel;
        private View _additionalDetailsContent;
        protected override bool FullWidhtFooter => true;

        public View AdditionalDetailsContent {
            get => _additionalDetailsContent;
            set {
                _additionalDetailsContent = value;
                // The setter pushes the value straight into the AdditionalDetailsView container.
                AdditionalDetailsView.Content = _additionalDetailsContent;
            }
        }


        public DistributedTaskDetailPage() {
            InitializeComponent();
        }


        public override void Initialize() {
            if (ViewModel == null) {
                BindingContext = new DistributedTaskDetailViewModel();
            }

            if (ViewModel != null) {
                // Plain assignment replaces any callback registered earlier.
                ViewModel.OnDataAvailable = InitDetailViews;
            }
            base.Initialize();
        }


        private async void InitDetailViews() {
            // Removes detail views from an earlier data arrival so they don't stack up; ToList
            // copies them first, so removal doesn't change the collection while it is being
            // enumerated.
            DistributedTaskDetailLayout.Children.Where(x => x is QuickTaskDetailView || x is TaskDetailView).Reverse().ToList().ForEach(y => {
                DistributedTaskDetailLayout.Children.Remove(y);
            });
            QuickTaskDetailView quickTaskDetailView = null;
            // The comparison with true treats a null anywhere in the chain as not a quick task.
            if (ViewModel?.TaskDetail?.Parent?.IsQuickTask == true) {
                quickTaskDetailView = new QuickTaskDetailView { IsVisible = false };
                DistributedTaskDetailLayout.Children.Add(quickTaskDetailView);
            }
            var taskDetailView = new TaskDetailView { IsVisible = false };
            DistributedTaskDetailLayout.Children.Add(taskDetailView);

            taskDetailView.SetAnchor(DistributedTaskDetailScrollLayout);

            DistributedTaskDetailLayout.ViewAppearing();
            FooterStackLayout.ViewAppearing();

            // The new views are notified 100 ms after the layout and footer.
            await Task.Delay(100);
            quickTaskDetailView?.ViewAppearing();
            taskDetailView.ViewAppearing();
        }
    }
}
