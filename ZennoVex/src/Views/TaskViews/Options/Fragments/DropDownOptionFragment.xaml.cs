/*
 * Displays one dropdown option: assigning an ElasticSearchOptionVm to Source points the header at
 * the option, fills the inner drop-down with the option's Values and binds IsExpanded to the
 * option's own IsExpanded. ScrollAnchor is passed straight through to the inner drop-down, so the
 * host page only sets bindable properties on this view.
 */
using ZennoVex.Models.ElasticSearch;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.TaskViews.Options.Fragments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropDownOptionFragment : ContentView
    {
        /// <summary>
        /// Source follows the bound option one way; everything else is rewired in
        /// SourcePropertyChanged.
        /// </summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(propertyName: nameof(Source),
            returnType: typeof(object), declaringType: typeof(DropDownOptionFragment), defaultValue: default(object),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
                ((DropDownOptionFragment) bindable).SourcePropertyChanged(bindable, oldValue, newValue));

        /// <summary>
        /// Receives its value from the option through the binding made in SourcePropertyChanged,
        /// not from the page.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(propertyName: nameof(IsExpanded),
            returnType: typeof(bool), declaringType: typeof(DropDownOptionFragment), defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ScrollAnchorProperty = BindableProperty.Create(propertyName: nameof(ScrollAnchor),
            returnType: typeof(View), declaringType: typeof(DropDownOptionFragment), defaultValue: default(View), defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
                ((DropDownOptionFragment) bindable).ScrollAnchorChanged(bindable, oldValue, newValue));

        private void SourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DropDownOptionFragment dropDownOptionFragment)) return;
            // A null or non-option Source returns early, so the header, items and IsExpanded
            // binding keep pointing at the previous option.
            if (!(newValue is ElasticSearchOptionVm option)) return;
            // SetBinding replaces any earlier binding on IsExpanded, so only the latest option
            // drives it.
            SetBinding(IsExpandedProperty, new Binding("IsExpanded", source: option));
            DropDownOptionFragmentDropDown.ItemsSource = option.Values;
            DropDownOptionFragmentHeader.BindingContext = option;
        }

        public object Source
        {
            get => GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool) GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        private void ScrollAnchorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The as cast turns null or any non-View value into null, which clears the drop-down's
            // anchor.
            DropDownOptionFragmentDropDown.ScrollAnchor = newValue as View;
        }

        public View ScrollAnchor
        {
            get => (View) GetValue(ScrollAnchorProperty);
            set => SetValue(ScrollAnchorProperty, value);
        }

        #region Constructors

        public DropDownOptionFragment()
        {
            // Creates the named header and drop-down that both change handlers write to.
            InitializeComponent();
        }

        #endregion
    }
}
