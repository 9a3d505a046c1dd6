/*
 * A search box whose Text binds two-way to a view model. Each change to Text shows the clear
 * button only for non-blank text and runs SearchCommand. The clear button empties Text, which goes
 * through the same change handler.
 */
using System;
using System.Windows.Input;
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchView : ContentView
    {
        /// <summary>
        /// The change callback fires only on a real change, not for the empty default, so the clear
        /// button's starting visibility comes from the XAML.
        /// </summary>
        public static readonly BindableProperty TextProperty = 
            BindableProperty.Create(
                nameof(Text), 
                typeof(string), 
                typeof(SearchView), 
                string.Empty, 
                BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SearchView)?.TextPropertyChanged(bindable, (string) oldValue, (string) newValue));

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(SearchView), AppStrings.Search, BindingMode.TwoWay);

        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchView), null, BindingMode.OneWay);

        public SearchView()
        {
            InitializeComponent();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (bindable is SearchView)
            {
                // Whitespace-only text, such as "  ", counts as blank and hides the button.
                SearchViewCloseBtn.IsVisible = !string.IsNullOrWhiteSpace(newValue);

                // Runs on every change, clearing included, and passes a null parameter.
                SearchCommand?.Execute(null);
            }
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        private void SearchViewCloseBtn_OnClicked(object sender, EventArgs e)
        {
            // An empty value triggers TextPropertyChanged only if Text was not already empty; that
            // hides the button and reruns the search.
            Text = string.Empty;

            OnPropertyChanged(nameof(Text));
        }
    }
}
