/*
 * Shows survey results submitted for a task's requirements and opens them in the custom form
 * viewer. Initialize stores the task id. LoadData fetches result rows filtered by the base class's
 * locations, or all rows when none are selected, and wraps each row in a view item. Tapping a
 * completed row opens its saved response, and a separate command opens the form for the task
 * itself. Both paths pass CustomFormGuid as the form to open, and this class only reads it.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using Syncfusion.ListView.XForms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Modules.TaskModule;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.ViewModels.CustomForms.Viewer;
using ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries.SurveyGallery;

public class SurveyGalleryViewModel : GalleryBaseViewModel
{
    private ObservableList<SurveyResultsGalleryViewItem> _surveyResultsViewItems = new();
    private string _customFormGuid = string.Empty;
    private static ITaskModule TaskModule => Locator.Current.GetService<ITaskModule>();

    public ObservableList<SurveyResultsGalleryViewItem> SurveyResultsViewItems
    {
        get => _surveyResultsViewItems;
        set
        {
            _surveyResultsViewItems = value;
            OnPropertyChanged();
        }
    }

    public string CustomFormGuid
    {
        get => _customFormGuid;
        set
        {
            _customFormGuid = value;
            OnPropertyChanged();
        }
    }

    public ICommand OpenCompletedSurveyCommand => new LockedCommand(OpenCompletedSurvey);

    public ICommand OpenCustomFormOnlyCommand => new LockedCommand(OpenCustomFormOnly);

    public override void Initialize(object navigationData = null)
    {
        base.Initialize(navigationData);
        // A long is converted to text and any other value is taken through ToString. Null stays
        // null, which makes LoadData return early.
        PredistributedTaskId = navigationData is long laregs ? laregs.ToString() : navigationData?.ToString();
    }

    public async override Task LoadData()
    {
        if (string.IsNullOrEmpty(PredistributedTaskId))
        {
            return;
        }

        try
        {
            // LocationsText is raised before and after loading because its text depends on
            // IsLoading.
            IsLoading = true;
            OnPropertyChanged(nameof(LocationsText));
            SurveyResultsViewItems.Clear();

            GallerySurveyResultsDto response;

            // The base class seeds LocationList with the login location, so the unfiltered call is
            // reached only when a filter has cleared every location.
            if (LocationList.Count > 0)
            {
                response = await TaskModule.GetSurveyResultsGalleryItems(PredistributedTaskId.ToLong(), GetRequestModel());
            }
            else
            {
                response = await TaskModule.GetSurveyResultsGalleryItems_All(PredistributedTaskId.ToLong());
            }

            // A null response shows an error toast and closes this page; finally still resets
            // IsLoading.
            if (response == null)
            {
                AppStrings.Error.ToToast(ToastNotifier.ToastType.Info);
                await NavigationService.CloseAsync(this);
                return;
            }

            var list = response.Items
                .Select(item => new SurveyResultsGalleryViewItem(item))
                .ToList();

            // An empty result keeps the collection cleared above rather than replacing it.
            if (list.Count > 0)
            {
                SurveyResultsViewItems = new ObservableList<SurveyResultsGalleryViewItem>(list);
            }
        }
        finally
        {
            IsLoading = false;
            OnPropertyChanged(nameof(LocationsText));
        }
    }

    private async Task OpenCompletedSurvey(object param)
    {
        if (param is ItemTappedEventArgs e)
        {
            if (e.ItemData is SurveyResultsGalleryViewItem task)
            {
                // A row that is not completed, or an empty form GUID, turns the tap into a no-op.
                if (task.IsCompleted && !string.IsNullOrEmpty(CustomFormGuid))
                {
                    // The form is given the row's ResponseGuid and RequirementId, with the row's
                    // distributed task as owner and this task as parent.
                    var init = new CustomFormInitModel
                    {
                        Type = CustomFormType.Tasks,
                        IsDistributedTaskCompleted = false,
                        RequirementId = task.RequirementId,
                        OwnerId = task.DistrTaskId,
                        ParentId = PredistributedTaskId,
                        CfResponseGuid = task.ResponseGuid,
                        CfGuid = CustomFormGuid
                    };

                    var vm = await NavigationService.OpenModalAsync<CustomFormsViewModel>(init);
                    // When the form reports an update, the first row with the same DistrTaskId is
                    // marked completed under the current user's full name. The gallery then
                    // reflects the submission without reloading.
                    vm.OnUpdateCallback += _ =>
                    {
                        var response = SurveyResultsViewItems.FirstOrDefault(x => x.DistrTaskId == task.DistrTaskId);
                        if (response != null)
                        {
                            response.CompletedByFullName = UserProfileService.Profile.FullName;
                            response.IsCompleted = true;
                        }

                        return null;
                    };
                }
            }
        }
    }

    private async Task OpenCustomFormOnly()
    {
        // Unlike a row tap, no requirement or response GUID is passed; the task itself is the
        // owner and is flagged as completed.
        var init = new CustomFormInitModel
        {
            OwnerId = PredistributedTaskId,
            Type = CustomFormType.Tasks,
            IsDistributedTaskCompleted = true,
            CfGuid = CustomFormGuid
        };

        await NavigationService.OpenModalAsync<CustomFormsViewModel>(init);
    }
}
