/*
 * Screen model for editing an existing quick walk, received as navigation data. The user can
 * change the title and pick a location from a modal selector. Save maps the view model to the
 * service model, persists it through the quick walk service and closes the screen. Both actions do
 * nothing while the screen is loading or busy.
 */
using Acr.UserDialogs;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Location = ZennoVex.Services.App.Models.Common.Location;

namespace ZennoVex.ViewModels.QuickWalks.Edit
{
    public class EditQuickWalkViewModel : CachingBaseViewModel
    {
        private QuickWalkVm _quickWalk;

        private IQuickWalkService QuickWalkService => Splat.Locator.Current.GetService<IQuickWalkService>();
        private ILocationService LocationService => Splat.Locator.Current.GetService<ILocationService>();

        public QuickWalkVm QuickWalk
        {
            get => _quickWalk;
            set
            {
                // Notifies both the property and the save button colour, because replacing the
                // whole walk can change whether saving is allowed.
                _quickWalk = value;
                OnPropertyChanged(nameof(QuickWalk));
                OnPropertyChanged(nameof(SaveBtnColor));
            }
        }

        public ICommand SelectLocationCommand => new LockedCommand(SelectLocation);

        public EditQuickWalkViewModel()
        {
            // Save availability depends only on Title, so a change to the title also refreshes the
            // save button colour.
            this.RedeliverPropertyChanges(nameof(SaveBtnColor), nameof(QuickWalk.Title));
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            if (navigationData is QuickWalkVm quickWalk)
            {
                QuickWalk = quickWalk;
            }
        }

        public override async Task OnStarted()
        {
            await base.OnStarted();

            // No fetch is needed, because all data comes from the navigation parameter.
            IsDataAvailable = true;
        }

        public override bool IsSaveBtnAvailable() => !string.IsNullOrWhiteSpace(QuickWalk?.Title);

        public override async Task Save()
        {
            // Blocks a second save while one is already running.
            if (IsLoading || IsBusy)
                return;

            // Repeats the IsSaveBtnAvailable rule, so a blank or whitespace-only title is never
            // persisted.
            if (string.IsNullOrWhiteSpace(QuickWalk.Title)) return;

            IsLoading = true;

            try
            {
                // Maps from the backing field, which is the same object the QuickWalk property
                // exposes.
                var quickWalk = Mapper.Map<QuickWalkVm, Services.App.Models.QuickWalks.QuickWalk>(_quickWalk);
                await QuickWalkService.CreateOrUpdate(quickWalk, true);

                // The screen closes only after the update completes; if it throws, the screen
                // stays open and the finally block still clears IsLoading.
                await NavigationService.CloseAsync(this);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task SelectLocation()
        {
            if (IsLoading || IsBusy)
                return;

            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(SynchronizeLocations),
                initVm =>
                {
                    initVm.BarTitle = AppStrings.LocationTitle;
                    initVm.OnCloseCallback = OnLocationSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                    initVm.SubscribeSelector<Location, LocationVm>(LocationService);
                });
        }

        private void OnLocationSelected(object param)
        {
            if (param is LocationVm location)
            {
                // Changes the location on the walk object in place, so it is persisted only when
                // Save runs.
                QuickWalk.Location = location;
            }
            // Raised even when the selector closes without a LocationVm.
            OnPropertyChanged(nameof(SaveBtnColor));
        }

        private async Task<IEnumerable<INameDataVm>> SynchronizeLocations(params object[] apiCallParams)
        {
            // Starts a full location sync, then answers from local storage.
            LocationService.SynchronizeAll();

            // Return data from local storage
            var locations = await LocationService.GetAll();
            return Mapper.Map<IList<Location>, IList<LocationVm>>(locations);
        }
    }
}
