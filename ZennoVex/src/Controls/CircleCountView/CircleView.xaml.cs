/*
 * Draws a small circular badge whose bindable properties (count, text, radius, colours, style and
 * loading state) push each new value straight into the named children from the XAML. Those
 * children are TextLabel, CircleShape, CircleLayout and LoaderIndicator. Count and Text both write
 * TextLabel.Text, so whichever was set last is shown. The defaults for ShapeColor, TextColor and
 * TextStyle are read from Application.Current.Resources when the static fields initialise, so
 * those resources must exist before CircleView is first touched. The constructor writes matching
 * defaults into the children because property-changed callbacks do not run for a property's
 * default value.
 */
using System;
using ZennoVex.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Controls.CircleCountView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CircleView : ContentView
    {
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(
                     "IsLoading",
                     typeof(bool), typeof(CircleView), false,BindingMode.TwoWay, null, IsLoadingPropertyChanged);


        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }


        /// <summary>
        /// One flag drives three children together: true shows CircleLayout and the indicator and
        /// starts it spinning, while false hides both and stops it.
        /// </summary>
        private static void IsLoadingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (CircleView)bindable;
            control.CircleLayout.IsVisible = (bool)newValue;
            control.LoaderIndicator.IsVisible = (bool)newValue;
            control.LoaderIndicator.IsRunning = (bool)newValue;
        }

        public static readonly BindableProperty CountProperty = BindableProperty.Create(
                    "Count",
                    typeof(int), typeof(CircleView), 0, BindingMode.TwoWay, null, CountPropertyChanged);


        public int Count
        {
            get { return (int)GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }


        private static void CountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (CircleView)bindable;
            // The label shows the number formatted with ToString, so a Count of 5 shows "5". This
            // replaces any text set through Text.
            control.TextLabel.Text = ((int)newValue).ToString();
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
                  "Text",
                  typeof(string), typeof(CircleView), "", BindingMode.TwoWay, null, TextPropertyChanged);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (CircleView)bindable;

            // A null Text clears the label instead of leaving the previous text in place.
            if (newValue == null)
                control.TextLabel.Text = string.Empty;
            else
                control.TextLabel.Text = newValue.ToString();
        }

        //Radius
        public static readonly BindableProperty RadiusProperty = BindableProperty.Create("Radius", typeof(double), typeof(CircleView), 12.0, propertyChanged: (bindable, oldValue, newValue) => { ((CircleView)bindable).RadiusPropertyChanged(bindable, (double)oldValue, (double)newValue); }, defaultBindingMode: BindingMode.TwoWay);

        public double Radius
        {
            get { return (double)GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }

        /// <summary>
        /// The radius is only forwarded to CircleShape. The default of 12.0 matches the 12 written
        /// in SetupDefaultValues.
        /// </summary>
        void RadiusPropertyChanged(BindableObject bindable, double oldValue, double newValue)
        {
            CircleShape.CircleRadius = newValue;
        }

        //ShapeColor
        public static readonly BindableProperty ShapeColorProperty = BindableProperty.Create("ShapeColor", typeof(Color), typeof(CircleView), Application.Current.Resources[Styles.ColorStyle.GrayLightColor], propertyChanged: (bindable, oldValue, newValue) => { ((CircleView)bindable).ShapeColorPropertyChanged(bindable, oldValue, newValue); }, defaultBindingMode: BindingMode.TwoWay);

        public Color ShapeColor
        {
            get { return (Color)GetValue(ShapeColorProperty); }
            set { SetValue(ShapeColorProperty, value); }
        }

        /// <summary>
        /// Black is used when the new value is null. A value that fails the Color cast is reported
        /// through TrackError and also falls back to black, so the shape always receives a colour.
        /// </summary>
        void ShapeColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            Color xfColor = Color.Black;

            try
            {
                if (newValue != null)
                {
                    xfColor = (Color)newValue;
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }

            CircleShape.ShapeColor = xfColor;
        }

        //TextColor
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(CircleView), Application.Current.Resources["GrayColor"], propertyChanged: (bindable, oldValue, newValue) => { ((CircleView)bindable).TextColorPropertyChanged(bindable, (Color)oldValue, (Color)newValue); }, defaultBindingMode: BindingMode.TwoWay);

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// The lambda in the property definition casts both the old and new values to Color before
        /// calling this, and only the new one is used.
        /// </summary>
        void TextColorPropertyChanged(BindableObject bindable, Color oldValue, Color newValue)
        {
            TextLabel.TextColor = newValue;
        }

        //TextStyle
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create("TextStyle", typeof(Style), typeof(CircleView), Application.Current.Resources[Styles.StyleControls.LabelStyle.RegularDetailsTextStyle], propertyChanged: (bindable, oldValue, newValue) => { ((CircleView)bindable).TextStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue); }, defaultBindingMode: BindingMode.TwoWay);
        public Style TextStyle
        {
            get { return (Style)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }

        void TextStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            // TextLabel.TextColor is set as a local value elsewhere in this class. Because local
            // values take precedence over style setters, any TextColor setter in this Style will
            // not change the label's colour.
            TextLabel.Style = newValue;
        }

        public CircleView()
        {
            InitializeComponent();
            SetupDefaultValues();
        }

        /// <summary>
        /// These values mirror the property defaults: "0" for Count's default of 0, a radius of 12,
        /// and the same two colour resources. TextStyle's default is not copied here, so the label
        /// keeps its XAML style until TextStyle changes.
        /// </summary>
        private void SetupDefaultValues()
        {
            TextLabel.Text = "0";
            CircleShape.CircleRadius = 12;
            CircleShape.ShapeColor = (Color)Application.Current.Resources[Styles.ColorStyle.GrayLightColor];
            TextLabel.TextColor = (Color)Application.Current.Resources["GrayColor"];
        }
    }
}
