/*
 * Shows a popup overlay that holds one, two or three Syncfusion SfPicker columns, each sized in
 * proportion to a weight in Difinitions. Setting IsShown, directly or through Show, Hide, the Done
 * button, a tap or a pan, runs IsShownPropertyChanging. That method raises the shown or hidden
 * event and command, rebuilds the pickers when showing, and slides PickersLayout vertically in or
 * out. Each picker it builds binds to this control's matching Selected and Source properties, so
 * selections pass back to the consumer two ways. While the popup is shown, a Width change rebuilds
 * the pickers; ShowPopup attaches that handler and HidePopup detaches it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Syncfusion.SfPicker.XForms;
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Controls.Popovers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoublePickerPopup : AbsoluteLayout
    {
        #region Private Fields

        /// <summary>
        /// Is set to true before the slide-in starts and to false only after the awaited slide-out
        /// has finished.
        /// </summary>
        private bool _isDoublePickerVisible;

        #endregion

        #region Constructors

        public DoublePickerPopup()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Raises PropertyChanged on every set, including when the value is unchanged.
        /// </summary>
        public bool IsDoublePickerVisible
        {
            get => _isDoublePickerVisible;
            set
            {
                _isDoublePickerVisible = value;
                OnPropertyChanged(nameof(IsDoublePickerVisible));
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Runs from the propertyChanging callback, so IsShown still holds oldValue here. On hide,
        /// the hidden notification fires before the animation. On show, the pickers are rebuilt and
        /// the flag is set before PickersLayout animates in. Because this is async void, IsShown is
        /// stored once the first await yields, before the animation finishes.
        /// </summary>
        private async void IsShownPropertyChanging(BindableObject bindable, bool oldValue, bool newValue)
        {
            var doublePicker = bindable as DoublePickerPopup;

            // The registered lambda passes its own instance as bindable, so the cast matches this
            // object. Equal values end here without any notification.
            if(doublePicker == null || oldValue == newValue)
                return;

            if (!newValue)
            {
                doublePicker.OnPopupHidden(null);
                await doublePicker.HidePopup();
                IsDoublePickerVisible = false;
            }
            else
            {
                // Rebuilds from the current Width. If the control has not been measured yet, Width
                // is -1 and the layout is left empty.
                InvalidatePickerLayout();
                IsDoublePickerVisible = true;
                doublePicker.OnPopupShown(null);
                await doublePicker.ShowPopup();
            }
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Uses propertyChanging rather than propertyChanged, which is what gives the handler the
        /// old value. TwoWay means a hide from Done, a tap or a pan writes false back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty IsShownProperty =
            BindableProperty.Create(propertyName: nameof(IsShown),
                returnType: typeof(bool),
                declaringType: typeof(DoublePickerPopup),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanging: (bindable, oldValue, newValue) =>
                    ((DoublePickerPopup)bindable).IsShownPropertyChanging(bindable, (bool)oldValue, (bool)newValue));

        public bool IsShown
        {
            get => (bool)GetValue(IsShownProperty);
            set => SetValue(IsShownProperty, value);
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Holds relative column weights. Only a count of two or three gets that many columns; any
        /// other count gives a single picker. Assigning a new list triggers a rebuild, but changing
        /// the same list in place does not, because the reference stays the same.
        /// </summary>
        public static readonly BindableProperty DifinitionsProperty =
            BindableProperty.Create(propertyName: nameof(Difinitions),
                returnType: typeof(List<int>),
                declaringType: typeof(DoublePickerPopup),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((DoublePickerPopup)bindable).DifinitionsPropertyChanged(bindable, (List<int>)oldValue, (List<int>)newValue));

        private void DifinitionsPropertyChanged(BindableObject bindable, List<int> oldValue, List<int> newValue)
        {
            InvalidatePickerLayout();
        }

        public List<int> Difinitions
        {
            get => (List<int>)GetValue(DifinitionsProperty);
            set => SetValue(DifinitionsProperty, value);
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Applied as pickerLayout padding, and its left and right values are taken off Width
        /// before the weights divide the rest.
        /// </summary>
        public static readonly BindableProperty InnerPaddingProperty =
            BindableProperty.Create(propertyName: nameof(InnerPadding),
                returnType: typeof(Thickness),
                declaringType: typeof(DoublePickerPopup),
                defaultValue: new Thickness(),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((DoublePickerPopup)bindable).InnerPaddingPropertyChanged(bindable, (Thickness)oldValue, (Thickness)newValue));

        private void InnerPaddingPropertyChanged(BindableObject bindable, Thickness oldValue, Thickness newValue)
        {
            InvalidatePickerLayout();
        }

        public Thickness InnerPadding
        {
            get => (Thickness)GetValue(InnerPaddingProperty);
            set => SetValue(InnerPaddingProperty, value);
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Zero means no HeightRequest is set. It is read only when a picker is built and has no
        /// change callback, so a new value shows only after the next rebuild.
        /// </summary>
        public static readonly BindableProperty PickerHeightProperty =
            BindableProperty.Create(propertyName: nameof(PickerHeight),
                returnType: typeof(double),
                declaringType: typeof(DoublePickerPopup),
                defaultValue: 0.0,
                defaultBindingMode: BindingMode.TwoWay);

        public double PickerHeight
        {
            get => (double)GetValue(PickerHeightProperty);
            set => SetValue(PickerHeightProperty, value);
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Written by the first generated picker through its two-way SelectedItem binding.
        /// </summary>
        public static readonly BindableProperty FirstPickerSelectedProperty =
            BindableProperty.Create(propertyName: nameof(FirstPickerSelected),
                returnType: typeof(object),
                declaringType: typeof(DoublePickerPopup),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public object FirstPickerSelected
        {
            get => GetValue(FirstPickerSelectedProperty);
            set => SetValue(FirstPickerSelectedProperty, value);
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Changing this does not rebuild anything; the picker's ItemsSource binding picks up the
        /// new collection.
        /// </summary>
        public static readonly BindableProperty FirstPickerSourceProperty =
            BindableProperty.Create(propertyName: nameof(FirstPickerSource),
                returnType: typeof(ObservableCollection<object>),
                declaringType: typeof(DoublePickerPopup),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public ObservableCollection<object> FirstPickerSource
        {
            get => (ObservableCollection<object>)GetValue(FirstPickerSourceProperty);
            set => SetValue(FirstPickerSourceProperty, value);
        }
        #endregion

        #region Bindable Properties

        public static readonly BindableProperty SecondPickerSelectedProperty =
            BindableProperty.Create(propertyName: nameof(SecondPickerSelected),
                returnType: typeof(object),
                declaringType: typeof(DoublePickerPopup),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public object SecondPickerSelected
        {
            get => GetValue(SecondPickerSelectedProperty);
            set => SetValue(SecondPickerSelectedProperty, value);
        }

        #endregion

        #region Bindable Properties

        public static readonly BindableProperty SecondPickerSourceProperty =
            BindableProperty.Create(propertyName: nameof(SecondPickerSource),
                returnType: typeof(ObservableCollection<object>),
                declaringType: typeof(DoublePickerPopup),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public ObservableCollection<object> SecondPickerSource
        {
            get => (ObservableCollection<object>)GetValue(SecondPickerSourceProperty);
            set => SetValue(SecondPickerSourceProperty, value);
        }
        #endregion

        #region Bindable Properties

        /// <summary>
        /// Used only when Difinitions has exactly three entries.
        /// </summary>
        public static readonly BindableProperty ThirdPickerSelectedProperty =
            BindableProperty.Create(propertyName: nameof(ThirdPickerSelected),
                returnType: typeof(object),
                declaringType: typeof(DoublePickerPopup),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public object ThirdPickerSelected
        {
            get => GetValue(ThirdPickerSelectedProperty);
            set => SetValue(ThirdPickerSelectedProperty, value);
        }

        #endregion

        #region Bindable Properties

        public static readonly BindableProperty ThirdPickerSourceProperty =
            BindableProperty.Create(propertyName: nameof(ThirdPickerSource),
                returnType: typeof(ObservableCollection<object>),
                declaringType: typeof(DoublePickerPopup),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public ObservableCollection<object> ThirdPickerSource
        {
            get => (ObservableCollection<object>)GetValue(ThirdPickerSourceProperty);
            set => SetValue(ThirdPickerSourceProperty, value);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Executed with a null parameter, because OnPopupHidden is only called with null in this
        /// class.
        /// </summary>
        public static readonly BindableProperty PopupHiddenCommandProperty =
            BindableProperty.Create(nameof(PopupHiddenCommand),
                typeof(ICommand),
                typeof(DoublePickerPopup),
                defaultBindingMode: BindingMode.TwoWay);


        public ICommand PopupHiddenCommand
        {
            get => (ICommand)GetValue(PopupHiddenCommandProperty);
            set => SetValue(PopupHiddenCommandProperty, value);
        }

        #endregion

        #region Public Events

        public event System.EventHandler<ItemTappedEventArgs> PopupHidden;

        #endregion

        #region Private Methods

        /// <summary>
        /// The event is raised first, then the command, both with the same argument.
        /// </summary>
        private void OnPopupHidden(ItemTappedEventArgs e)
        {
            PopupHidden?.Invoke(this, e);
            PopupHiddenCommand?.Execute(e);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Executed with null when showing starts, before the slide-in animation.
        /// </summary>
        public static readonly BindableProperty PopupShownCommandProperty =
            BindableProperty.Create(nameof(PopupShownCommand),
                typeof(ICommand),
                typeof(DoublePickerPopup),
                defaultBindingMode: BindingMode.TwoWay);


        public ICommand PopupShownCommand
        {
            get => (ICommand)GetValue(PopupShownCommandProperty);
            set => SetValue(PopupShownCommandProperty, value);
        }

        #endregion

        #region Public Events

        public event System.EventHandler<ItemTappedEventArgs> PopupShown;

        #endregion

        #region Private Methods

        /// <summary>
        /// Mirrors OnPopupHidden: the event is raised before the command.
        /// </summary>
        private void OnPopupShown(ItemTappedEventArgs e)
        {
            PopupShown?.Invoke(this, e);
            PopupShownCommand?.Execute(e);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Executed with null just before the popup hides itself from the Done button.
        /// </summary>
        public static readonly BindableProperty DoneCommandProperty =
            BindableProperty.Create(nameof(DoneCommand),
                typeof(ICommand),
                typeof(DoublePickerPopup),
                defaultBindingMode: BindingMode.TwoWay);

        public ICommand DoneCommand
        {
            get => (ICommand)GetValue(DoneCommandProperty);
            set => SetValue(DoneCommandProperty, value);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Example: Width 300, padding 10 on the left and right, Difinitions [1,2,1] gives step
        /// 280/4 = 70 and widths 70, 140 and 70. With [2,3], step is 56 and the widths are 112 and
        /// 168. A null list returns before the clear, so existing pickers stay. An unmeasured
        /// control returns after the clear, so stale pickers are removed.
        /// </summary>
        private void InvalidatePickerLayout()
        {
            if (Difinitions == null)
                return;

            pickerLayout.Children.Clear();

            if (Width < 0)
                return;

            pickerLayout.Padding = InnerPadding;

            // Width per unit of weight: the inner width divided by the sum of all weights.
            double step = (Width - InnerPadding.Left - InnerPadding.Right) / Difinitions.Sum();

            if (Difinitions.Count == 3)
            {
                pickerLayout.Children.Add(CreatePicker(step * Difinitions[0], nameof(FirstPickerSelected),
                    nameof(FirstPickerSource)));
                pickerLayout.Children.Add(CreatePicker(step * Difinitions[1], nameof(SecondPickerSelected),
                    nameof(SecondPickerSource)));
                pickerLayout.Children.Add(CreatePicker(step * Difinitions[2], nameof(ThirdPickerSelected),
                    nameof(ThirdPickerSource)));

                return;
            }

            if (Difinitions.Count == 2)
            {
                pickerLayout.Children.Add(CreatePicker(step * Difinitions[0], nameof(FirstPickerSelected),
                    nameof(FirstPickerSource)));
                pickerLayout.Children.Add(CreatePicker(step * Difinitions[1], nameof(SecondPickerSelected),
                    nameof(SecondPickerSource)));

                return;
            }

            // Uses step itself, not step times the first weight, so a single weight of 1 fills the
            // inner width.
            pickerLayout.Children.Add(CreatePicker(step, nameof(FirstPickerSelected), nameof(FirstPickerSource)));
        }

        /// <summary>
        /// Builds one picker with its header and footer hidden, IsOpen set and a transparent
        /// border. Its BindingContext is this control, so the property names passed in resolve
        /// against this popup's bindable properties. SelectedItem is two-way, so a user's choice is
        /// written into the matching Selected property and from there to the page.
        /// </summary>
        private SfPicker CreatePicker(double pickerWidth, string selectedItemProperty, string itemsSourceProperty)
        {
            var picker = new SfPicker
            {
                WidthRequest = pickerWidth,
                ShowFooter = false,
                ShowHeader = false,
                PickerMode = PickerMode.Default,
                IsOpen = true,
                BorderColor = Color.Transparent
            };

            if (PickerHeight != 0)
            {
                picker.HeightRequest = PickerHeight;
            }

            picker.BindingContext = this;
            picker.SetBinding(SfPicker.ItemsSourceProperty, new Binding(itemsSourceProperty));
            picker.SetBinding(SfPicker.SelectedItemProperty, new Binding(selectedItemProperty, BindingMode.TwoWay));

            return picker;
        }

        /// <summary>
        /// Only sets IsShown; the notifications, layout and animation run in
        /// IsShownPropertyChanging.
        /// </summary>
        public void Show()
        {
            IsShown = true;
        }

        /// <summary>
        /// Only clears IsShown; if it is already false, nothing further happens.
        /// </summary>
        public void Hide()
        {
            IsShown = false;
        }

        /// <summary>
        /// When the control is disabled, both the subscription and the animation are skipped,
        /// although the visible flag and the shown notification have already run. Otherwise the
        /// layout starts one height below its place and moves up to zero over 250 ms.
        /// </summary>
        private async Task ShowPopup()
        {
            if (IsEnabled)
            {
                // Subscribes so that later width changes, such as a rotation, rebuild the pickers
                // while they are on screen.
                PropertyChanged += OnPropertyChanged;

                PickersLayout.TranslationY = PickersLayout.Height;
                await PickersLayout.TranslateTo(0, 0, 250);
            }
        }

        /// <summary>
        /// Listens to this control's own PropertyChanged. It is distinct from the base
        /// OnPropertyChanged(string) because of its delegate signature. Only "Width" triggers a
        /// rebuild.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Width")
                InvalidatePickerLayout();
        }

        /// <summary>
        /// Detaching a handler that was never attached, as happens after a disabled show, has no
        /// effect. The layout then slides down by its own height over 250 ms.
        /// </summary>
        private async Task HidePopup()
        {
            PropertyChanged -= OnPropertyChanged;

            await PickersLayout.TranslateTo(0, PickersLayout.Height, 250);
        }

        #endregion
      
        #region Event Handler

        /// <summary>
        /// The command runs before Hide, so it sees the current selections while the popup is still
        /// shown.
        /// </summary>
        private void Done_OnClicked(object sender, System.EventArgs e)
        {
            DoneCommand?.Execute(null);
            Hide();
        }

        /// <summary>
        /// Hides on any pan update, whatever its status. Later updates set IsShown to false again,
        /// which triggers no further work.
        /// </summary>
        private void PanGestureRecognizer_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// A tap on the recognizer's element hides the popup the same way.
        /// </summary>
        private void TapGestureRecognizer_OnTapped(object sender, System.EventArgs e)
        {
            Hide();
        }

        #endregion
    }
}
