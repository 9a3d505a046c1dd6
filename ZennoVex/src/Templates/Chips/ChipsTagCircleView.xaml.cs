/*
 * Shows a chip made of a circle with its own text and color, plus a label. Three two-way bindable
 * properties drive it, and each change callback copies the new value onto a child element:
 * CircleView or TextView. Changing Text also rebuilds the accessibility name, so screen readers
 * announce Container instead of the chip itself.
 */
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Chips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ChipsTagCircleView : ChipsSelectableTagView
    {
        /// <summary>
        /// The default is an empty string, and the callback runs only when the value actually
        /// changes.
        /// </summary>
        public static readonly BindableProperty CircleTextProperty = BindableProperty.Create(nameof(CircleText), typeof(string), typeof(ChipsTagCircleView), string.Empty, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ChipsTagCircleView)bindable).CircleTextTextPropertyChanged(bindable, (string)oldValue, (string)newValue));

        /// <summary>
        /// The lambda passes the same instance as both receiver and bindable, so this cast and null
        /// check only guard against a different type.
        /// </summary>
        void CircleTextTextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            var chipsTagCircleView = bindable as ChipsTagCircleView;

            if (chipsTagCircleView == null)
                return;

            chipsTagCircleView.CircleView.Text = newValue;
        }

        public string CircleText
        {
            get { return (string)GetValue(CircleTextProperty); }
            set { SetValue(CircleTextProperty, value); }
        }


        /// <summary>
        /// The default is black, and the callback copies each new color onto the circle's
        /// ShapeColor.
        /// </summary>
        public static readonly BindableProperty CircleColorProperty = BindableProperty.Create(nameof(CircleColor), typeof(Color), typeof(ChipsTagCircleView), Color.Black, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ChipsTagCircleView)bindable).CircleColorPropertyChanged(bindable, (Color)oldValue, (Color)newValue));

        void CircleColorPropertyChanged(BindableObject bindable, Color oldValue, Color newValue)
        {
            var chipsTagCircleView = bindable as ChipsTagCircleView;

            if (chipsTagCircleView == null)
                return;

            chipsTagCircleView.CircleView.ShapeColor = newValue;
        }

        public Color CircleColor
        {
            get { return (Color)GetValue(CircleColorProperty); }
            set { SetValue(CircleColorProperty, value); }
        }


        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ChipsTagCircleView), string.Empty, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ChipsTagCircleView)bindable).TextPropertyChanged(bindable, (string)oldValue, (string)newValue));

        void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            var chipsTagCircleView = bindable as ChipsTagCircleView;

            if (chipsTagCircleView == null)
                return;

            chipsTagCircleView.TextView.Text = newValue;

            // This runs after the label update because SetAccessibilityText reads Text, so the
            // announced name uses the new value.
            SetAccessibilityText(chipsTagCircleView);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ChipsTagCircleView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Container's name is Text, a space, and then AppStrings.Selected if IsSelected is true.
        /// For example, "Music" unselected gives "Music " with a trailing space.
        /// </summary>
        protected override void SetAccessibilityText(ChipsSelectableTagView panel)
        {
            ChipsTagCircleView tagCircleView = (ChipsTagCircleView)panel;

            AutomationProperties.SetIsInAccessibleTree(tagCircleView, false);
            AutomationProperties.SetIsInAccessibleTree(Container, true);
            AutomationProperties.SetName(Container, tagCircleView.Text + " " + (tagCircleView.IsSelected ? AppStrings.Selected : ""));
        }
    }
}
