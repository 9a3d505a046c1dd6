/*
 * Holds the location filter state shared by the attachment and survey galleries and turns it into
 * requests. The constructor seeds the filter with the user's login location. OpenFilter opens a
 * multi-select location popup seeded with a copy of the current state. When the popup reports
 * back, OnUpdateFilter replaces the state and reruns the subclass's LoadData in the background.
 * GetRequestModel and LocationsText read the same fields, so both reflect the latest accepted
 * filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Modules.LocationModule.Models;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Location;
using ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries.AttachmentsGallery;
using ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries.SurveyGallery;

namespace ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries;

public class GalleryBaseViewModel : BaseViewModel
{
    private bool _isFilterVisible;

    /// <summary>
    /// In GetRequestModel, IsLocationWithoutFiles becomes ShowNotUploaded and IsReportingLocation,
    /// on by default, becomes IncludeChild.
    /// </summary>
    protected bool IsLocationWithoutFiles;
    protected List<LocationVm> LocationList = new List<LocationVm>();
    protected string PredistributedTaskId;
    protected bool IsReportingLocation = true;
    public bool IsFilterVisible
    {
        get => _isFilterVisible;
        set
        {
            _isFilterVisible = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Shows the loading text while IsLoading is set. Otherwise it shows the selected location
    /// names joined by ", " (locations A and B give "A, B"), or an empty string when none are
    /// selected.
    /// </summary>
    public string LocationsText
    {
        get
        {
            if (IsLoading)
            {
                return AppStrings.LoadingData;
            }
            else
            {
                if (LocationList?.Count > 0)
                {
                    return string.Join(", ", LocationList.Select(x => x.Name).ToArray());
                }
            }

            return string.Empty;
        }
    }

    public ICommand OpenFilterCommand => new LockedCommand(OpenFilter);

    public GalleryBaseViewModel()
    {
        LocationList.Add(
            new LocationVm()
            {
                Id = UserProfileService.Profile.LoginLocation.Id,
                Name = UserProfileService.Profile.LoginLocation.Name
            });

        SetupViewModel();
    }

    private void SetupViewModel()
    {
        BackPageTitle = AppStrings.Summary;
    }

    private async Task OpenFilter()
    {
        // The popup gets a new list, so selections made there change the gallery only once
        // OnUpdateFilter accepts them.
        var init = new FilterLocation
        {
            IsReportingLocation = IsReportingLocation,
            IsLocationWithoutFiles = IsLocationWithoutFiles,
            LocationList = new(LocationList)
        };

        var title = string.Empty;
        // Titles are chosen by exact runtime type; any other subclass gets an empty title and no
        // without-files text.
        if (GetType() == typeof(AttachmentsGalleryViewModel))
        {
            title = AppStrings.FilterFiles;
        }
        else if (GetType() == typeof(SurveyGalleryViewModel))
        {
            title = AppStrings.FilterResults;
        }

        var vm = await NavigationService.OpenModalAsync<LocationPopupViewModel>(init,
            initVm =>
            {
                initVm.BarTitle = title;
                initVm.IsMultiSelector = true;
                initVm.IsReportingLocationVisible = true;
                initVm.IsLocationWithoutFilesVisible = true;

                if (GetType() == typeof(AttachmentsGalleryViewModel))
                {
                    initVm.BarTitle = AppStrings.FilterFiles;
                    initVm.LocationWithoutFilesText = AppStrings.ShowLocationsWithoutFiles;
                }
                else if (GetType() == typeof(SurveyGalleryViewModel))
                {
                    initVm.BarTitle = AppStrings.FilterResults;
                    initVm.LocationWithoutFilesText = AppStrings.ShowLocationsWithoutResults;
                }
            });

        // Filter changes from the popup are applied only through this callback, which is attached
        // only when the popup returns a view model.
        if (vm != null)
        {
            vm.OnUpdateCallback = OnUpdateFilter;
        }
    }

    private Task<bool> OnUpdateFilter(object param)
    {
        // Any other payload is rejected with false and leaves the filter unchanged.
        if (param is not FilterLocation model)
        {
            return Task.FromResult(false);
        }

        IsReportingLocation = model.IsReportingLocation;
        IsLocationWithoutFiles = model.IsLocationWithoutFiles;
        LocationList = new List<LocationVm>(model.LocationList);

        ReloadData();

        return Task.FromResult(true);
    }

    private void ReloadData()
    {
        // LoadData runs on a thread-pool task that is not awaited, so OnUpdateFilter returns
        // before the gallery refreshes.
        Task.Run(LoadData);
    }

    protected GalleryModelRequest GetRequestModel()
    {
        // Location ids are converted with ToLong for the request, one per selected location.
        return new()
        {
            IncludeChild = IsReportingLocation,
            ShowNotUploaded = IsLocationWithoutFiles,
            LocationIds = LocationList.Select(x => x.Id.ToLong()).ToList()
        };
    }
}
