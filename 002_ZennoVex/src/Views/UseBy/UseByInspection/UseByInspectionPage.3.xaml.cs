using AutoMapper;
using MvvmHelpers;
using System.Data.Common;
using Plugin.Permissions.Abstractions;
using Realms;
using Syncfusion.SfCalendar.XForms;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Requests;
using ZennoVex.Domain.Api.Response.SubDomainServices;
using ZennoVex.Domain.Api.Response.SyncItems;
using ZennoVex.Domain.Exceptions;
using ZennoVex.Services.Repository;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Views.BaseViews;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.UseBy.UseByInspection;
using Xamarin.Essentials;
using ZennoVex.Domain.Models.Common.Constants;
using ZennoVex.Domain.Models.UseBy;
using ZennoVex.Domain.Models.Webhooks;
using ZennoVex.Resources.Icons;
using ZennoVex.Services.Navigation.NavigationParams;
using ZennoVex.Services.Notification;
using ZennoVex.Services.Webhooks;
using ZennoVex.Services.Status;
using ZennoVex.Views.UseBy.UseByChecklist;
using static ZennoVex.Services.Navigation.Invocation;
using syncFusionListview=Syncfusion.ListView.XForms;
using ZennoVex.Controls.StackListControl.Items;
using ZennoVex.Domain.Api.Response.Settings;
using ZennoVex.Domain.Api.Response.Subscription;
using ZennoVex.Domain.Extensions;
using ZennoVex.Domain.Models.Catalog;
using ZennoVex.Domain.Models.Common.Enums;
using ZennoVex.Domain.Models.Settings;
using ZennoVex.Domain.Models.Translations;
using ZennoVex.Domain.Validation;
using ZennoVex.Helpers;
using ZennoVex.Localization;
using ZennoVex.Resources.Styles;
using ZennoVex.Services.Channels;
using ZennoVex.Services.FFImageLoading.Transformations;
using ZennoVex.Services.Navigation.ModalParams.MessageModal;
using ZennoVex.Services.Navigation.Responses;
using ZennoVex.Services.Pdf;
using ZennoVex.Services.UseBy;
using ZennoVex.Translations;

namespace ZennoVex.Views.UseBy.UseByInspection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    [Root(NavigationStack.NotDefined)]
    public partial class UseByInspectionPage : BasePage
    {
        /// <summary>
        /// Created for XAML markup that is compiled at build time (XamlCompilationOptions.Compile),
        /// so a markup error fails the build rather than surfacing when this page is first
        /// constructed.
        /// </summary>
        public UseByInspectionPage()
        {
            // InitializeComponent must run before anything else in the constructor touches named
            // elements from the XAML; until it runs, those fields are still null and any access to
            // them would throw.
            InitializeComponent();
        }
    }
}
