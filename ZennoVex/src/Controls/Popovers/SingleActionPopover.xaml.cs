/*
 * Shows a popover with a single action. ActionCommand runs the caller's PopupActionCommand and
 * then hides the popover when AutoClose is true. ActionName defaults to AppStrings.Remove and
 * AutoClose defaults to true, so by default the popover closes after the action.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Resources;


namespace ZennoVex.Controls.Popovers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleActionPopover : PopoverOverlay
    {
        /// <summary>
        /// These are bindable properties, so XAML and data bindings can set them and they use the
        /// defaults given here.
        /// </summary>
        public static readonly BindableProperty ActionNameProperty = BindableProperty.Create("ActionName", typeof(string), typeof(SingleActionPopover), AppStrings.Remove);
        public static readonly BindableProperty AutoCloseProperty = BindableProperty.Create("AutoClose", typeof(bool), typeof(SingleActionPopover), true);
        public static readonly BindableProperty PopupActionCommandProperty = BindableProperty.Create("PopupActionCommand", typeof(ICommand), typeof(SingleActionPopover));
        
        public SingleActionPopover()
        {
            InitializeComponent();

            CornerRadius = 12;
        }

        /// <summary>
        /// Each read of this property returns a new Command that wraps PerformAction.
        /// </summary>
        public ICommand ActionCommand => new Command(PerformAction);

        public string ActionName
        {
            get => (string)GetValue(ActionNameProperty);
            set => SetValue(ActionNameProperty, value);
        }

        public bool AutoClose
        {
            get => (bool)GetValue(AutoCloseProperty);
            set => SetValue(AutoCloseProperty, value);
        }

        public ICommand PopupActionCommand
        {
            get => (ICommand)GetValue(PopupActionCommandProperty);
            set => SetValue(PopupActionCommandProperty, value);
        }

        private void PerformAction()
        {
            // The command gets a null parameter. If no command is set, nothing runs, but the
            // popover still closes.
            PopupActionCommand?.Execute(null);

            if (AutoClose)
            {
                // Setting IsShown to false hides the popover once the action has been invoked.
                IsShown = false;
            }
        }
    }
}
