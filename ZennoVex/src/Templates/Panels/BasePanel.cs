/*
 * Abstract Xamarin.Forms view that puts itself in the accessibility tree when constructed and
 * gives derived panels a bindable CommandParameter of any type.
 */
using Xamarin.Forms;

namespace ZennoVex.Templates.Panels
{
    public abstract class BasePanel : ContentView
    {
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create("CommandParameter", typeof(object), typeof(BasePanel), default(object), BindingMode.OneWay, null);

        protected abstract void SetAccessibilityText(BasePanel panel);

        public BasePanel()
        {
            AutomationProperties.SetIsInAccessibleTree(this, true);
            

        }


        /// <summary>
        /// CLR wrapper over CommandParameterProperty, so bindings and direct sets share one value,
        /// null by default.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }       
    }
}
