/*
 * Holds the shared state of one dashboard board: its sections, its selectable views, the loading
 * and no-data flags, and the menu popup toggle. Title, IsSectionLayoutVisible and
 * IsViewSelectorAvailable are computed from IsLoading, SelectedView and IsNoData. The constructor
 * passes each of these names to RedeliverPropertyChanges, paired with the source property it
 * reads. Tapping a section activates it, and activating a section asks the parent dashboard to
 * reload. Selecting a view sets IsLoading and calls the ResetOptions hook. ReloadData clears each
 * section's load state under sectionLocker and then calls LoadData again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Dashboard;
using ZennoVex.Resources;
using ZennoVex.Services;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Device = Xamarin.Forms.Device;

namespace ZennoVex.ViewModels.Dashboard.Boards {
    public class BaseBoardViewModel : BaseViewModel {
        string _title = string.Empty;
        string _description = string.Empty;

        public string BoardName { set; get; } = string.Empty;

        public string Title {
            // While loading this shows the loading text. Otherwise it shows the selected view's
            // title, and falls back to BoardName when no view is selected.
            get { return IsLoading ? AppStrings.LoadingData : (SelectedView != null ? SelectedView.Title : BoardName); }
        }

        public string Description {
            get { return _description; }
            set {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        

        private bool _isActivated = false;
        public bool IsActivated {
            get { return _isActivated; }
            set {
                _isActivated = value;
                OnPropertyChanged(nameof(IsActivated));
            }
        }

        private ObservableCollection<BoardSectionViewModel> _sectionList = new ObservableCollection<BoardSectionViewModel>();
        public ObservableCollection<BoardSectionViewModel> SectionList {
            get { return _sectionList; }
            set {
                _sectionList = value;
                OnPropertyChanged(nameof(SectionList));
            }
        }

        public string ActivatedIcon { get; set; } = string.Empty;
        public string DeactivatedIcon { get; set; } = string.Empty;

        private BoardSectionViewModel _activatedSection = null;
        public BoardSectionViewModel ActivatedSection {
            get { return _activatedSection; }
            set {
                _activatedSection = value;
                OnPropertyChanged(nameof(ActivatedSection));
                // This marks only the new section as selected and leaves the previous one
                // unchanged. ActivateSection clears the other sections.
                if (_activatedSection != null)
                    _activatedSection.IsSelected = true;
            }
        }

        private bool _isMenuPopupAvailable = false;
        public bool IsViewSelectorAvailable {
            // The stored flag and the readable value differ. Setting true while IsLoading is true
            // still reads false until loading ends.
            get { return _isMenuPopupAvailable && !IsLoading; }
            set {
                _isMenuPopupAvailable = value;
                OnPropertyChanged(nameof(IsViewSelectorAvailable));
            }
        }

        private ObservableCollection<BoardViewItem> _viewList = new ObservableCollection<BoardViewItem>();
        public ObservableCollection<BoardViewItem> ViewList {
            get { return _viewList; }
            set {
                _viewList = value;
                OnPropertyChanged(nameof(ViewList));
            }
        }

        private bool _isMenuPopupVisible = false;
        public bool IsMenuPopupVisible { get => _isMenuPopupVisible; set { _isMenuPopupVisible = value; OnPropertyChanged(nameof(IsMenuPopupVisible)); } }
        public string MenuPopupMoreText { set; get; } = AppStrings.More;
        public bool IsMenuPopupMoreAvailable { set; get; } = false;
        /// <summary>
        /// This is static, so every board instance shares one value.
        /// </summary>
        public static string MenuPopupMoreId = "0";

        private BoardViewItem _selectedView = null;
        public BoardViewItem SelectedView {
            get { return _selectedView; }
            set {
                _selectedView = value;
                OnPropertyChanged(nameof(SelectedView));
            }
        }

        private string _searchTerm = string.Empty;
        public string SearchTerm {
            get { return _searchTerm; }
            set {
                // Assigning the same text again raises no change notification.
                if (_searchTerm == value)
                    return;
                _searchTerm = value;
                OnPropertyChanged(nameof(SearchTerm));
            }
        }

        private bool _isNoData = false;
        public bool IsNoData {
            get { return _isNoData; }
            set {
                _isNoData = value;
                OnPropertyChanged(nameof(IsNoData));
                // IsSectionLayoutVisible reads IsNoData, so it is notified here by hand. Setting
                // IsNoData to true also disables the view selector. Setting it back to false does
                // not re-enable the selector.
                OnPropertyChanged(nameof(IsSectionLayoutVisible));
                if (_isNoData)
                    IsViewSelectorAvailable = false;
            }
        }
        public bool IsSectionLayoutVisible { get { return !IsNoData && !IsLoading; } }

        protected DashboardViewModel _dashboardViewModel;
        public BaseBoardViewModel(DashboardViewModel parent) : base() {
            _dashboardViewModel = parent;
            // Id comes from the runtime type name. Instances of one subclass share an Id, and
            // instances of different subclasses get different Ids.
            Id = GetType().Name ?? "";
            this.RedeliverPropertyChanges(nameof(Title), nameof(SelectedView));
            this.RedeliverPropertyChanges(nameof(Title), nameof(IsLoading));
            this.RedeliverPropertyChanges(nameof(IsSectionLayoutVisible), nameof(IsLoading));
            this.RedeliverPropertyChanges(nameof(IsViewSelectorAvailable), nameof(IsLoading));
            this.RedeliverPropertyChanges(nameof(SectionList), nameof(IsLoading));
            // Boards start in the loading state, so Title shows the loading text and the section
            // layout stays hidden until IsLoading is cleared.
            IsLoading = true;
        }

        public override void Dispose() {
            _dashboardViewModel = null;
            // Sections are disposed before the list is cleared. Null entries are skipped.
            SectionList?.ForEach(x => { if (x != null) x.Dispose(); });
            SectionList?.Clear();
            base.Dispose();
        }

        public override async Task LoadData() {
            await base.LoadData();
        }

        public virtual Task LoadMoreData() {
            return Task.CompletedTask;
        }
        public virtual async Task ReloadData() {
            try {
                IsLoaded = false;
                // The per-section reset happens under sectionLocker, so other code that takes the
                // same lock never sees it half done. Setting IsLoaded to false and Data to null
                // lets the following LoadData treat every section as unloaded.
                lock (sectionLocker) {
                    if (SectionList != null) {
                        foreach (var section in SectionList) {
                            section.IsLoading = false;
                            section.IsLoaded = false;
                            section.Data = null;
                        }
                    }
                }
                await LoadData();
            } catch (Exception e) {
                // Errors are reported through TrackError and are not rethrown, so callers of
                // ReloadData never see them.
                e.TrackError();
            }
        }

        protected object sectionLocker = new object();
        public void RefreshData() {
            // This reloads the whole dashboard through the parent. After Dispose clears
            // _dashboardViewModel, the call does nothing.
            _dashboardViewModel?.ReloadData();
        }

        public virtual void ResetOptions() {
        }

        public virtual void ActivateSection(BoardSectionViewModel boardSectionViewModel) {
            if (SectionList == null)
                return;
            ActivatedSection = boardSectionViewModel;
            foreach (BoardSectionViewModel i in SectionList)
                i.IsSelected = i == boardSectionViewModel;
            RefreshData();
        }

        /// <summary>
        /// Each read of this property builds a new LockedCommand.
        /// </summary>
        public ICommand MenuToggleCommand => new LockedCommand(MenuToggle);
        void MenuToggle() {
            if (_dashboardViewModel == null || !IsViewSelectorAvailable)
                return;
            // This toggles the parent dashboard's popup flag, not this board's own
            // IsMenuPopupVisible.
            _dashboardViewModel.IsMenuPopupVisible = !_dashboardViewModel.IsMenuPopupVisible;
        }

        public ICommand SectionTapCommand => new LockedCommand(new Action<object>(SectionTap));
        void SectionTap(object param) {
            var section = param as BoardSectionViewModel;
            if (section == null || SectionList == null)
                return;
            ActivateSection(section);
        }

        public bool IsOnGoingSearch { set; get; } = false;

        public virtual void SelectView(BoardViewItem boardViewItem) {
            if (boardViewItem == null)
                return;
            IsLoading = true;
            foreach (BoardViewItem view in ViewList)
                view.IsSelected = view.Id == boardViewItem.Id;
            // This marks the passed item as selected even when it is not in ViewList.
            if(!boardViewItem.IsSelected)
                boardViewItem.IsSelected = true;
            SelectedView = boardViewItem;
            // IsLoading is set to true above and is not cleared here. Subclasses use the
            // ResetOptions hook.
            ResetOptions();
        }

        public virtual void SelectView(string id) {
            if (string.IsNullOrWhiteSpace(id))
                return;
            IsLoading = true;
            foreach (BoardViewItem view in ViewList)
                view.IsSelected = view.Id == id;
            // If no view matches the id, SelectedView becomes null and Title falls back to
            // BoardName once loading ends.
            SelectedView = ViewList.FirstOrDefault(x => x.IsSelected);
            ResetOptions();
        }

        protected virtual void SetDescription() {
            
        }
    }
}
