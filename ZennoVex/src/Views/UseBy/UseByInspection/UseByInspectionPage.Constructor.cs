/*
 * Constructs the inspection page by loading its compiled XAML layout, adding no logic of its own.
 */
using AutoMapper;
using MvvmHelpers;
using System.Data.Common;
using Plugin.Permissions.Abstractions;
using Realms;
using Syncfusion.SfCalendar.XForms;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Views.BaseViews;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.UseBy.UseByInspection;
using Xamarin.Essentials;
using ZennoVex.Views.UseBy.UseByChecklist;
using static ZennoVex.Services.Navigation.Invocation;
using syncFusionListview=Syncfusion.ListView.XForms;
using ZennoVex.Helpers;

namespace ZennoVex.Views.UseBy.UseByInspection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    [Root(NavigationStack.NotDefined)]
    public partial class UseByInspectionPage : BasePage
    {
        public UseByInspectionPage()
        {
            // Creates every element declared in the XAML; any code that touches named elements
            // must run after this call, or those fields are still null.
            InitializeComponent();
        }
    }
}
