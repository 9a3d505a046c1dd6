using Xamarin.Forms;

namespace ZennoVex.Effects
{
    /// <summary>
    /// Attached flag that asks the platform list view not to show its overscroll glow.
    /// </summary>
    public static class BaseListViewOverscrollEffect
    {
        public static readonly BindableProperty DisableOverscrollProperty =
            BindableProperty.CreateAttached("DisableOverscroll", typeof(bool), typeof(BaseListViewOverscrollEffect), false);

        public static bool GetDisableOverscroll(BindableObject view) => (bool)view.GetValue(DisableOverscrollProperty);

        public static void SetDisableOverscroll(BindableObject view, bool value) => view.SetValue(DisableOverscrollProperty, value);
    }
}
