/*
 * Shows a chip that displays text and runs a bound command when tapped, unless it is disabled.
 * Setting Text triggers a property-changed callback that copies the new string into the TextView
 * child, and the tap handler checks IsDisabled before invoking TappedCommand.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Chips
{
    [Obsolete]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChipsDisableableTagView : ZennoVex.Controls.GradientContentView.GradientContentView
    {
        public ChipsDisableableTagView ()
		{
			// Builds the XAML-defined children, including TextView, which TextPropertyChanged
			// writes to.
			InitializeComponent ();
		}

        /// <summary>
        /// Defaults to false, so a new chip reacts to taps until this is set.
        /// </summary>
        public static readonly BindableProperty IsDisabledProperty =
			BindableProperty.Create ("IsDisabled", typeof(bool), typeof(ChipsDisableableTagView), false);

		public bool IsDisabled {

			get {
				return (bool)GetValue (IsDisabledProperty);
			}

			set {
                SetValue(IsDisabledProperty, value);
			}

		}

        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create("TappedCommand", typeof(ICommand), typeof(ChipsDisableableTagView));

        public ICommand TappedCommand
        {

            get
            {
                return (ICommand)GetValue(TappedCommandProperty);
            }

            set
            {
                SetValue(TappedCommandProperty, value);
            }
        }

        /// <summary>
        /// A disabled chip or a null command makes the tap do nothing; otherwise Execute is called
        /// with a null parameter and CanExecute is not consulted.
        /// </summary>
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs eventArgs)
        {
            if (IsDisabled)
            {
                return;
            }

            if (TappedCommand != null)
            {
                TappedCommand.Execute(null);
            }

        }

        /// <summary>
        /// Binds two-way by default; the callback runs only when the value changes, so the empty
        /// default is not copied into TextView.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                nameof(Text),
                typeof(string),
                typeof(ChipsDisableableTagView),
                string.Empty,
                BindingMode.TwoWay,
                null,
                (bindable, oldValue, newValue) =>
                {
                    ((ChipsDisableableTagView)bindable).TextPropertyChanged(bindable, (string)oldValue, (string)newValue);
                });

        private void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            var item = bindable as ChipsDisableableTagView;

            if (item == null)
            {
                return;
            }
            // A null Text is passed through to TextView unchanged.
            item.TextView.Text = newValue;
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }

            set
            {
                SetValue(TextProperty, value);
            }

        }
    }
}
