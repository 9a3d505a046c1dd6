/*
 * A reusable panel that shows a title, a value, an optional detail line and an optional separator,
 * and can react to taps. Each bindable property has a change handler that copies the new value
 * onto a named child view from the XAML. Title and detail changes also rebuild the screen-reader
 * name. Setting a tapped command attaches a single tap recognizer, which then runs the command and
 * raises the Tapped event.
 */
using System;
using System.Windows.Input;
using ZennoVex.Resources;
using ZennoVex.Styles.StyleControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TapGestureRecognizer = Xamarin.Forms.TapGestureRecognizer;

namespace ZennoVex.Templates.Panels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TitleValuePanel
    {
        #region Properties

        /// <summary>
        /// Two-way by default. On change, the handler writes the text into TitleView and refreshes
        /// the accessible name, so the screen-reader label follows the title.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(propertyName: nameof(Title),
            returnType: typeof(string),
            declaringType: typeof(TitleValuePanel),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleValuePanel)bindable).TitlePropertyChanged(bindable, (string)oldValue, (string)newValue));
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        
        private void TitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is TitleValuePanel titleValuePanel)) return;

            titleValuePanel.TitleView.Text = newValue;
            SetAccessibilityText(titleValuePanel);
        }
        
        /// <summary>
        /// The default style is read from the application resources when the type is first
        /// initialised. Application.Current and the GreySmallStyle resource must therefore exist
        /// before any TitleValuePanel property is touched.
        /// </summary>
        public static readonly BindableProperty TitleStyleProperty = BindableProperty.Create(propertyName: nameof(TitleStyle),
            returnType: typeof(Style),
            declaringType: typeof(TitleValuePanel),
            defaultValue: Application.Current.Resources[LabelStyle.GreySmallStyle],
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleValuePanel)bindable).TitleStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue));
        public Style TitleStyle
        {
            get { return (Style)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }
        
        /// <summary>
        /// A single style is applied to both the title and the value labels, so they always share
        /// font and colour.
        /// </summary>
        private void TitleStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is TitleValuePanel titleValuePanel)) return;

            titleValuePanel.TitleView.Style = newValue;
            titleValuePanel.ValueView.Style = newValue;
        }
        
        public static readonly BindableProperty DetailTextProperty = BindableProperty.Create(propertyName: nameof(DetailText),
            returnType: typeof(string),
            declaringType: typeof(TitleValuePanel),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleValuePanel)bindable).DetailTextPropertyChanged(bindable, (string)oldValue, (string)newValue));
        public string DetailText
        {
            get { return (string)GetValue(DetailTextProperty); }
            set { SetValue(DetailTextProperty, value); }
        }
        
        /// <summary>
        /// The detail view is only made visible when the new text has non-whitespace content. A
        /// later blank or null value updates the text but leaves IsVisible as it was.
        /// </summary>
        private void DetailTextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is TitleValuePanel titleValuePanel)) return;

            titleValuePanel.DetailView.Text = newValue;
            
            if (!string.IsNullOrWhiteSpace(newValue)) titleValuePanel.DetailView.IsVisible = true;
            SetAccessibilityText(titleValuePanel);
        }
        
        /// <summary>
        /// One-way by default. Unlike Title and DetailText, changing the value does not touch the
        /// accessible name, so it is not read out as part of the panel's label.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(propertyName: nameof(Value),
            returnType: typeof(string),
            declaringType: typeof(TitleValuePanel),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleValuePanel)bindable).ValuePropertyChanged(bindable, (string)oldValue, (string)newValue));
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        
        private void ValuePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is TitleValuePanel titleValuePanel)) return;
            
            titleValuePanel.ValueView.Text = newValue;
        }
        
        public static readonly BindableProperty InnerOffsetProperty = BindableProperty.Create(propertyName: nameof(InnerOffset),
            returnType: typeof(Thickness),
            declaringType: typeof(TitleValuePanel),
            defaultValue: default(Thickness),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleValuePanel)bindable).InnerOffsetPropertyChanged(bindable, (Thickness)oldValue, (Thickness)newValue));
        public Thickness InnerOffset
        {
            get { return (Thickness)GetValue(InnerOffsetProperty); }
            set { SetValue(InnerOffsetProperty, value); }
        }
        
        /// <summary>
        /// The offset becomes the layout's padding. The separator gets the opposite horizontal
        /// margins so it still spans the full width. For example, InnerOffset (16,8,16,8) gives a
        /// separator margin of (-16,0,-16,0). Vertical offsets do not affect the separator.
        /// </summary>
        private void InnerOffsetPropertyChanged(BindableObject bindable, Thickness oldValue, Thickness newValue)
        {
            if (!(bindable is TitleValuePanel titleValuePanel)) return;

            titleValuePanel.TitleValuePanelLayout.Padding = newValue;
            titleValuePanel.SeparatorView.Margin = new Thickness(-newValue.Left, 0, -newValue.Right, 0);
        }
        
        /// <summary>
        /// Defaults to true. The change handler only sets the separator's visibility when the value
        /// actually changes from the current one.
        /// </summary>
        public static readonly BindableProperty WithSeparatorProperty = BindableProperty.Create(propertyName: nameof(WithSeparator),
            returnType: typeof(bool),
            declaringType: typeof(TitleValuePanel),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleValuePanel)bindable).WithSeparatorPropertyChanged(bindable, (bool)oldValue, (bool)newValue));
        public bool WithSeparator
        {
            get { return (bool)GetValue(WithSeparatorProperty); }
            set { SetValue(WithSeparatorProperty, value); }
        }
        
        private void WithSeparatorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is TitleValuePanel titleValuePanel)) return;

            titleValuePanel.SeparatorView.IsVisible = newValue;
        }
       
        /// <summary>
        /// Any change to the command, including setting it to null, calls SetTapGesture. The
        /// recognizer reads TappedCommand at tap time, so replacing the command later needs no new
        /// recognizer.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty =  BindableProperty.Create(propertyName: nameof(TappedCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(TitleValuePanel),
            defaultValue: null,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TitleValuePanel)bindable).SetTapGesture());
        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }

        #endregion


        #region Constructor

        public TitleValuePanel()
        {
            InitializeComponent();
        }

        #endregion


        #region Events

        /// <summary>
        /// The public Tapped event forwards subscriptions to this private delegate. Only
        /// TapGestureRecognizer_OnTapped invokes it.
        /// </summary>
        private event EventHandler<PanelTappedEventArgs> _tapped;

        public event EventHandler<PanelTappedEventArgs> Tapped
        {
            add { _tapped += value; }
            remove { _tapped -= value; }
        }

        #endregion


        #region EventHandling

        /// <summary>
        /// One PanelTappedEventArgs instance is built from this panel, CommandParameter and the
        /// current BindingContext. It is passed to the command first and then to the Tapped event
        /// handlers. The event is raised whether or not a command is set.
        /// </summary>
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            var eventArgs = new PanelTappedEventArgs(this, CommandParameter, BindingContext);
            TappedCommand?.Execute(eventArgs);

            _tapped?.Invoke(this, eventArgs);
        }

        #endregion


        #region Private methods

        /// <summary>
        ///  Given command will be executed on each tap on the control.
        /// </summary>
        private void SetTapGesture()
        {
            //Make sure control do not have multiple gesture recognizers.
            if (TitleValuePanelLayout.GestureRecognizers.Count > 0) return;

            // The recognizer is only added when the layout has none yet. Recognizers that already
            // exist on the layout (for example from XAML) therefore prevent this tap handler from
            // being attached.
            var tapped = new TapGestureRecognizer();
            tapped.Tapped += TapGestureRecognizer_OnTapped;
            TitleValuePanelLayout.GestureRecognizers.Add(tapped);
        }

        /// <summary>
        /// Hides the panel itself from the accessibility tree and exposes only the inner layout as
        /// one element. Its name is the lower-cased title and detail joined by a space; a null part
        /// becomes empty. For example, Title "Balance" with an empty DetailText gives "balance ".
        /// </summary>
        protected override void SetAccessibilityText(BasePanel panel)
        {
            TitleValuePanel titleValuePanel = (TitleValuePanel)panel;
            AutomationProperties.SetIsInAccessibleTree(titleValuePanel, false);
            AutomationProperties.SetIsInAccessibleTree(TitleValuePanelLayout, true);
            AutomationProperties.SetName(TitleValuePanelLayout, titleValuePanel.Title?.ToLower() + " " + titleValuePanel.DetailText?.ToLower());
        }

        #endregion
    }
}
