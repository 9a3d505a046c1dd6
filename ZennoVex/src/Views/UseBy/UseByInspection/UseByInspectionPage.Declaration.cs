using Acr.UserDialogs;
using Syncfusion.XForms.AutoComplete;
using Syncfusion.XForms.BadgeView;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using ZennoVex.Models;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ResizeMode = Syncfusion.XForms.Buttons.ResizeMode;

namespace ZennoVex.Views.UseBy.UseByInspection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    [Root(NavigationStack.NotDefined)]
    public partial class UseByInspectionPage : BasePage
    {
    }
}
