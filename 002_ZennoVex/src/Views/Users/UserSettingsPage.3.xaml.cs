using AutoMapper;

using Xamarin.Essentials;

using Syncfusion.SfPicker.XForms;

using ZennoVex.Helpers;
using ZennoVex.Views.BaseViews;
using ZennoVex.ViewModels.Users;
using ZennoVex.Services.Messages;
using ZennoVex.Models.Dto.Responses;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.Payments;

namespace ZennoVex.Views.Users
{
    [FullScreen]
    [Root(NavigationStack.NotDefined)]
    [Master]
    public partial class UserSettingsPage : BasePage
    {
    }
}
