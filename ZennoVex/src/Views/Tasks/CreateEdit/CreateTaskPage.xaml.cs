/*
 * Xamarin.Forms page for creating a task, backed by a CreateTaskViewModel. Initialize makes sure a
 * view model exists, hands it callbacks for hiding the keyboard and collapsing drop-downs, and
 * listens for its property changes. LazyLoaded builds three hidden fragments, anchors the priority
 * and distribute popups to chips in the parameter fragment, appends the fragments to the main
 * layout, and then posts the view model's starting state to the main thread. The description is
 * bound to either a plain editor or an expandable web view, depending on IsQuickTask. That binding
 * is set on the first OnAppearing and set again whenever IsQuickTask changes.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using ZennoVex.Views.BaseViews;
using ZennoVex.Views.Tasks.CreateEdit.Fragments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CreateEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateTaskPage : BasePage
    {
        /// <summary>
        /// Set to true in Initialize and cleared on the next OnAppearing, so the title focus and
        /// the first description binding happen once per Initialize.
        /// </summary>
        private bool _firstTime;
        private ParameterFragment _parameterFragment;
        private AdvancedFragment _advancedFragment;
        private QTaskNotifyFragment _qTaskNotifyFragment;

        public CreateTaskPage()
        {
            InitializeComponent();
            // Each carousel item is a CarouselImageView that is given this page.
            CreateTaskPhotoCarouselView.ItemTemplate = new DataTemplate(() => new Controls.PhotoCarouselView.CarouselImageView(this));
        }

        /// <summary>
        /// Null when BindingContext is not a CreateTaskViewModel. Initialize creates one only in
        /// that case.
        /// </summary>
        public CreateTaskViewModel ViewModel => this.BindingContext as CreateTaskViewModel;

        public override void Initialize()
        {
            base.Initialize();
            if (ViewModel == null) this.BindingContext = new CreateTaskViewModel();
            ViewModel.OnHideKeyboard = HideKeyboard;
            ViewModel.InvalidateDropDowns = InvalidateDropDowns;
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            _firstTime = true;
        }

        private void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CreateTaskViewModel.IsQuickTask))
            {
                SetupDescriptionEditorBindings();
            }
        }

        /// <summary>
        /// Only one control is bound to Description at a time. The other control's binding is
        /// removed first, so it stops reading or writing the property.
        /// </summary>
        private void SetupDescriptionEditorBindings()
        {
            // Comparing with false sends a null ViewModel to the editor branch as well.
            if (ViewModel?.IsQuickTask == false)
            {
                CreateTaskDescriptionEditor.RemoveBinding(InputView.TextProperty);
                CreateTaskDescriptionWebView.SetBinding(Controls.ExpandableWebView.ExpandableWebView.WebViewContentProperty,
                    nameof(CreateTaskViewModel.Description), BindingMode.TwoWay);

                return;
            }

            CreateTaskDescriptionWebView.RemoveBinding(Controls.ExpandableWebView.ExpandableWebView.WebViewContentProperty);
            // The quick-task editor uses the property's default binding mode, while the web view
            // above uses TwoWay.
            CreateTaskDescriptionEditor.SetBinding(InputView.TextProperty,
                nameof(CreateTaskViewModel.Description), BindingMode.Default);
        }

        protected override void LazyLoaded()
        {
            base.LazyLoaded();

            // The fragments start with IsVisible false, so adding them to the layout does not show
            // them.
            _advancedFragment = new AdvancedFragment
            {
                IsVisible = false,
            };

            // Subtask updates raised by the view model are handled by the advanced fragment.
            ViewModel.OnSubtaskUpdate = _advancedFragment.SubtaskUpdate;

            if (CreateTaskScrollViewContainer != null)
            {
                _advancedFragment?.DropDownSetAnchorScroll(CreateTaskScrollViewContainer);
            }

            _qTaskNotifyFragment = new QTaskNotifyFragment
            {
                IsVisible = false  
            };

            _parameterFragment = new ParameterFragment
            {
                IsVisible = false,
                LocationRemovePopup = this.LocationRemovePopup,
                AssigneeRemovePopup = this.AssigneeRemovePopup,
                DepartmentRemovePopup = this.DepartmentRemovePopup
            };

            if (PrioritiesPopup != null)
            {
                // The popup is anchored to a view inside the fragment, so the fragment must be
                // created first.
                PrioritiesPopup.AnchorView = _parameterFragment.PriorityChips;
            }

            if (DistributePopup != null)
            {
                DistributePopup.AnchorView = _parameterFragment.DistributeChips;
            }

            // The fragments are appended after the layout's existing children in this order:
            // parameter, advanced, notify.
            CreateTaskMainLayout?.Children.Add(_parameterFragment);
            CreateTaskMainLayout?.Children.Add(_advancedFragment);
            CreateTaskMainLayout?.Children.Add(_qTaskNotifyFragment);


            // These defaults are posted to the main thread after a 1 ms await instead of running
            // inline, so they are applied only after LazyLoaded returns.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(1);

                if (ViewModel != null)
                {
                    ViewModel.IsParameterPanelShow = true;
                    ViewModel.SetupNotifications();
                    ViewModel.CanSeeAdvancedOptions();
                    ViewModel.SelectedCountOfNudgeDays = "2";
                }
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (_firstTime)
            {
                CreateTaskTitleEditor?.Focus();
                _firstTime = false;
                SetupDescriptionEditorBindings();
            }
        }

        /// <summary>
        /// Passed to the view model as InvalidateDropDowns. It collapses the other-details and
        /// notify sections, then asks the advanced fragment to resize its drop-down.
        /// </summary>
        private void InvalidateDropDowns()
        {
            if (ViewModel != null)
            {
                ViewModel.IsOtherDetailsExpanded = false;
                ViewModel.IsNotifyExpanded = false;
            }
            _advancedFragment?.DropDownForceUpdateSize();
        }

        /// <summary>
        /// Passed to the view model as OnHideKeyboard. It removes focus from both text inputs.
        /// </summary>
        private void HideKeyboard()
        {
            CreateTaskTitleEditor.Unfocus();
            CreateTaskDescriptionEditor.Unfocus();
        }
    }
}
