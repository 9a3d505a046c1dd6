/*
 * A Xamarin.Forms view with a bindable Source property. When Source becomes an
 * ElasticSearchOptionVm, that object is set as the binding context of the
 * PanelOptionFragmentHeader element.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Models.ElasticSearch;

namespace ZennoVex.Views.TaskViews.Options.Fragments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanelOptionFragment : ContentView
    {
        /// <summary>
        /// The default value is null and the binding is one-way. The change callback casts the
        /// bindable to this view and forwards to the instance handler.
        /// </summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create
            (
                propertyName: "Source",
                returnType: typeof(object),
                declaringType: typeof(PanelOptionFragment),
                defaultValue: default(object),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
        	        ((PanelOptionFragment)bindable).SourcePropertyChanged(bindable, oldValue, newValue);
                }
            );

        void SourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is PanelOptionFragment))
                return;

            // A null value, or any value of another type, returns early, so the header keeps its
            // previous context.
            var fragment = newValue as ElasticSearchOptionVm;
            if (fragment == null) return;
            PanelOptionFragmentHeader.BindingContext = fragment;
        }

        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public PanelOptionFragment()
        {
            // Builds the XAML children, including PanelOptionFragmentHeader, which the change
            // handler assigns to.
            InitializeComponent();
        }
    }

}
