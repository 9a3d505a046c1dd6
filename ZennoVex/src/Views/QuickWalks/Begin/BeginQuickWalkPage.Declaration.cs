namespace ZennoVex.Views.QuickWalks.Begin
{
    using global::System;
    using global::Xamarin.Forms;
    using global::ZennoVex.Views.BaseViews;

    public partial class BeginQuickWalkPage : BasePage
    {
    }
}
