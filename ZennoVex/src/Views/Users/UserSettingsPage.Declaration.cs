using AutoMapper;

using Xamarin.Essentials;

using Syncfusion.SfPicker.XForms;

using ZennoVex.Helpers;
using ZennoVex.Views.BaseViews;
using ZennoVex.ViewModels.Users;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;

namespace ZennoVex.Views.Users
{
    [FullScreen]
    [Root(NavigationStack.NotDefined)]
    [Master]
    public partial class UserSettingsPage : BasePage
    {
    }
}
