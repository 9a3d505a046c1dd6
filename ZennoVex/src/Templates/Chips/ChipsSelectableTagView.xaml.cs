/*
 * Holds the bindable state of a selectable chip and routes taps through it. A tap on an enabled
 * chip flips IsSelected when IsToggle is set, then runs TappedCommand with TappedParameter. Every
 * change to IsSelected reaches the abstract SetAccessibilityText, so each concrete chip rebuilds
 * its accessibility text from the new state.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Chips
{
    public partial class ChipsSelectableTagView
    {
        /// <summary>
        /// TwoWay lets a toggle made by a tap flow back to the bound source. The changed callback
        /// casts the owner and forwards to the instance handler.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(ChipsSelectableTagView), default(bool),
                BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ChipsSelectableTagView) bindable).IsSelectedChanged(bindable, (bool) oldValue, (bool) newValue));

        public static readonly BindableProperty IsToggleProperty =
            BindableProperty.Create(nameof(IsToggle), typeof(bool), typeof(ChipsSelectableTagView), default(bool),
                BindingMode.OneWay);

        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(ChipsSelectableTagView), null,
                BindingMode.TwoWay);

        public static readonly BindableProperty TappedParameterProperty =
            BindableProperty.Create(nameof(TappedParameter), typeof(object), typeof(ChipsSelectableTagView), null,
                BindingMode.TwoWay);

        public static readonly BindableProperty IsNeedToUseDefaultSelectedColorProperty =
            BindableProperty.Create(nameof(IsNeedToUseDefaultSelectedColor), typeof(bool), typeof(ChipsSelectableTagView), true,
                BindingMode.TwoWay);

        /// <summary>
        /// Xamarin.Forms calls this only when the stored value actually changes, so setting the
        /// same value twice does not refresh the accessibility text.
        /// </summary>
        private void IsSelectedChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            var ChipSelectableTag = bindable as ChipsSelectableTagView;

            // Returns without work if the bindable is not a chip.
            if (ChipSelectableTag == null)
            {
                return;
            }

            SetAccessibilityText(ChipSelectableTag);
        }

        protected abstract void SetAccessibilityText(ChipsSelectableTagView panel);

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public bool IsToggle
        {
            get => (bool)GetValue(IsToggleProperty);
            set => SetValue(IsToggleProperty, value);
        }

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }

        public object TappedParameter
        {
            get => GetValue(TappedParameterProperty);
            set => SetValue(TappedParameterProperty, value);
        }

        public bool IsNeedToUseDefaultSelectedColor
        {
            get => (bool)GetValue(IsNeedToUseDefaultSelectedColorProperty);
            set => SetValue(IsNeedToUseDefaultSelectedColorProperty, value);
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs eventArgs)
        {
            // A disabled chip ignores taps entirely: no toggle and no command.
            if (IsDisabled)
            {
                return;
            }

            if (IsToggle)
            {
                // SetValue runs IsSelectedChanged synchronously, so the accessibility text already
                // reflects the new state when the command below runs.
                IsSelected = !IsSelected;
            }

            // Runs whether or not the chip toggles. With a null command, a tap only toggles.
            TappedCommand?.Execute(TappedParameter);
        }
    }
}
