/*
 * A Switch that adds bindable OnTintColor and ThumbTint colors, both Transparent by default, and
 * an AutomationId bindable property. This class itself only stores the colors. The AutomationId
 * property copies each new value onto the element's AutomationId, so the id can be set from a
 * binding or style.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.SwitchExtended
{
    public class SwitchExtended : Switch
    {
        /// <summary>
        /// The property is registered under the name "AutomationId" on this type. Its change
        /// callback copies every new value, null included, to Element.AutomationId.
        /// </summary>
        public static readonly BindableProperty AutomationIdProperty =
            BindableProperty.Create(
                propertyName: "AutomationId",
                returnType: typeof(string),
                declaringType: typeof(SwitchExtended),
                defaultValue: default(string),
                propertyChanged: (bindable, oldValue, newValue) => {
                    ((Element)bindable).AutomationId = (string)newValue;
                });

        public static readonly BindableProperty OnTintColorProperty = BindableProperty.Create(nameof(OnTintColor), typeof(Color), typeof(SwitchExtended), Color.Transparent);

        public Color OnTintColor
        {
            get => (Color)GetValue(OnTintColorProperty);
            set => SetValue(OnTintColorProperty, value);
        }

        public static readonly BindableProperty ThumbTintProperty = BindableProperty.Create(nameof(ThumbTint), typeof(Color), typeof(SwitchExtended), Color.Transparent);

        public Color ThumbTint
        {
            get => (Color)GetValue(ThumbTintProperty);
            set => SetValue(ThumbTintProperty, value);
        }
    }
}
