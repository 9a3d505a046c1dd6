/*
 * Shows the full details of one ticket, passed in as navigation data, and keeps them current
 * through a subscription to ticket updates from the ticket service. Each delivery goes through
 * OnTicketLoaded, which stores the ticket or copies it into the existing TicketDetail, then
 * InitData recalculates the display properties. Several computed properties read TicketDetail and
 * are re-raised through RedeliverPropertyChanges whenever it changes. The assignee pencil opens an
 * agent selector; a successful reassignment sets a flag that HandleClose passes to CloseAsync.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tickets;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.Tickets;
using Xamarin.Forms;
using Acr.UserDialogs;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tickets.TicketFullDetail
{
    public class TicketFullDetailViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Set only after ChangeAgent succeeds, and passed to CloseAsync in HandleClose.
        /// </summary>
        private bool _needToReloadData = false;

        /// <summary>
        /// Resolved from the locator on every access.
        /// </summary>
        protected ITicketService TicketService => Locator.Current.GetService<ITicketService>();

        public ICommand AssignedEditCommand => new LockedCommand(AssignedEdit);

        private TicketVm _ticketDetail;
        public TicketVm TicketDetail
        {
            set
            {
                _ticketDetail = value;
                OnPropertyChanged();
            }
            get => _ticketDetail;
        }

        /// <summary>
        /// Checks the permission on every read. It gates the response, resolution and resolved
        /// panels.
        /// </summary>
        public bool CanSeeResolutionOrRespondPanels => PermissionService.HasTicketResolutionViewingDatePermission();

        private bool _isResponseVisible = false;
        public bool IsResponseVisible
        {
            set
            {
                _isResponseVisible = value;
                OnPropertyChanged();
            }
            get => _isResponseVisible;
        }


        private string _responseDate = string.Empty;
        public string ResponseDate
        {
            set
            {
                _responseDate = value;
                OnPropertyChanged();
            }
            get => _responseDate;
        }

        private bool _isResolutionVisible = false;
        public bool IsResolutionVisible
        {
            set
            {
                _isResolutionVisible = value;
                OnPropertyChanged();
            }
            get => _isResolutionVisible;
        }

        private string _resolutionDate = string.Empty;
        public string ResolutionDate
        {
            set
            {
                _resolutionDate = value;
                OnPropertyChanged();
            }
            get => _resolutionDate;
        }

        public string ResponseOrResolutionDate
        {
            get
            {
                // This is a nullable comparison. A response-phase ticket or a null TicketDetail
                // takes the response branch, where a null detail yields null.
                if (TicketDetail?.IsResponsePhase != false)
                {
                    return TicketDetail?.ResponseDueIn?.ToTicketTimeLogged();
                }
                else
                {
                    return TicketDetail?.ResolutionDueIn?.ToTicketTimeLogged();
                }
            }
        }

        public string ResolvedDate
        {
            get
            {
                return TicketDetail?.ResolutionAt?.ToDateTimeFormat(DateTimeFormatType.DateTimeFormat);
            }
        }

        public string RespondedOnDate
        {
            get
            {
                return TicketDetail?.InitialResponseAt?.ToDateTimeFormat(DateTimeFormatType.DateTimeFormat);
            }
        }

        /// <summary>
        /// Shown only when the ticket is resolved and the user has the viewing permission. A null
        /// TicketDetail gives false.
        /// </summary>
        public bool IsResolvedVisible => (TicketDetail?.IsResolved ?? false) && CanSeeResolutionOrRespondPanels;

        private bool _isAssignedVisible = false;
        public bool IsAssignedVisible
        {
            set
            {
                _isAssignedVisible = value;
                OnPropertyChanged();
            }
            get => _isAssignedVisible;
        }

        public bool IsAssigneePencilVisible
        {
            get
            {
                if (PermissionService.HasTicketChangeAssigneePermission())
                {
                    // The negation is lifted over bool?. An open ticket gives true, a closed one
                    // false, and a null TicketDetail falls through ?? to false.
                    return !TicketDetail?.IsClosed ?? false;
                }
                else
                {
                    return false;
                }
            }
        }

        private string _createdDate = string.Empty;
        public string CreatedDate
        {
            set
            {
                _createdDate = value;
                OnPropertyChanged();
            }
            get => _createdDate;
        }

        private string _closedDate = string.Empty;
        public string ClosedDate
        {
            set
            {
                _closedDate = value;
                OnPropertyChanged();
            }
            get => _closedDate;
        }

        private string _priorityLabel = string.Empty;
        public string PriorityLabel
        {
            set
            {
                _priorityLabel = value;
                OnPropertyChanged();
            }
            get => _priorityLabel;
        }

        /// <summary>
        /// Placeholder image shown until SetupAssignedTo sets the agent's icon.
        /// </summary>
        private ImageSource _assignedToImage = ImageSource.FromFile("no_account_photo.png");
        public ImageSource AssignedToImage
        {
            set
            {
                _assignedToImage = value;
                OnPropertyChanged();
            }
            get => _assignedToImage;
        }

        private string _assignedTo = string.Empty;
        public string AssignedTo
        {
            set
            {
                _assignedTo = value;
                OnPropertyChanged();
            }
            get => _assignedTo;
        }

        private ImageSource _requesterImage = ImageSource.FromFile("no_account_photo.png");
        public ImageSource RequesterImage
        {
            set
            {
                _requesterImage = value;
                OnPropertyChanged();
            }
            get => _requesterImage;
        }

        /// <summary>
        /// Stays gray until SetupSupportGroup applies the group's color.
        /// </summary>
        private Color _groupColor = Color.Gray;
        public Color GroupColor
        {
            set
            {
                _groupColor = value;
                OnPropertyChanged();
            }
            get => _groupColor;
        }

        private string _groupShortName = string.Empty;
        public string GroupShortName
        {
            set
            {
                _groupShortName = value;
                OnPropertyChanged();
            }
            get => _groupShortName;
        }

        private string _groupName = string.Empty;
        public string GroupName
        {
            set
            {
                _groupName = value;
                OnPropertyChanged();
            }
            get => _groupName;
        }
         
        private string _requesterName = string.Empty;
        public string RequesterName
        {
            set
            {
                _requesterName = value;
                OnPropertyChanged();
            }
            get => _requesterName;
        }

        private string _createdLocationName = string.Empty;
        public string CreatedLocationName
        {
            set
            {
                _createdLocationName = value;
                OnPropertyChanged();
            }
            get => _createdLocationName;
        }

        private string _categoryName = string.Empty;
        public string CategoryName
        {
            set
            {
                _categoryName = value;
                OnPropertyChanged();
            }
            get => _categoryName;
        }

        public TicketFullDetailViewModel()
        {
            // These properties read TicketDetail but have no setters, so each one is re-raised
            // whenever TicketDetail raises a change.
            this.RedeliverPropertyChanges(nameof(ResolvedDate), nameof(TicketDetail));
            this.RedeliverPropertyChanges(nameof(RespondedOnDate), nameof(TicketDetail));
            this.RedeliverPropertyChanges(nameof(IsResolvedVisible), nameof(TicketDetail));
            this.RedeliverPropertyChanges(nameof(IsAssigneePencilVisible), nameof(TicketDetail));
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // Only TicketVm navigation data starts the page. The subscription is keyed on the
            // ticket Id, and the passed ticket is shown at once, without waiting for the first
            // update.
            if (navigationData is TicketVm ticketDetail)
            {
                IsDataAvailable = true;
                Subscribe<Ticket, TicketVm>(TicketService, OnTicketLoaded, ticketDetail.Id);
                OnTicketLoaded(ticketDetail);
            }
        }

        public override async Task<bool> HandleClose()
        {
            // Check whether we need to refresh source ticket list
            await NavigationService.CloseAsync(this, _needToReloadData);
            return true;
        }

        private void OnTicketLoaded(TicketVm ticketVm)
        {
            try
            {
                // A null update shows an error toast only if nothing has been shown yet. Otherwise
                // the last ticket data stays on screen.
                if (ticketVm == null)
                {
                    if (TicketDetail == null)
                    {
                        StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Info);
                    }
                    return;
                }
                if (TicketDetail == null)
                {
                    TicketDetail = ticketVm;
                }
                else
                {
                    // Later updates are copied into the existing instance, so a TicketDetail change
                    // is raised here to refresh the computed properties redelivered from it.
                    TicketDetail.CopyPropertiesFrom(ticketVm);
                    OnPropertyChanged(nameof(TicketDetail));
                }

                IsDataAvailable = true;
                InitData();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: TicketFullDetailViewModel.LoadData");
            }
            finally
            {
                // IsBusy is cleared on every path, including early returns and exceptions.
                IsBusy = false;
            }
        }

        private void InitData()
        {
            // SetupRespondAndResolution reads IsResolvedVisible, which depends on TicketDetail, so
            // it must run after TicketDetail has been set.
            SetupRespondAndResolution();
            CreatedDate = TicketDetail.CreatedAt?.ToDateTimeFormat(DateTimeFormatType.DateFormat);
            // A null ClosedAt shows the not-closed text instead of a date.
            ClosedDate = TicketDetail.ClosedAt == null ? AppStrings.NotClosed : TicketDetail.ClosedAt?.ToDateTimeFormat(DateTimeFormatType.DateFormat);
            PriorityLabel = TicketDetail.PriorityStr;
            SetupAssignedTo();
            SetupRequester();
            SetupLocation();
            SetupSupportGroup();
        }

        private void SetupRespondAndResolution()
        {
            // The response and resolution panels exclude each other by phase. Both are hidden when
            // the resolved panel is showing or the permission is missing.
            IsResponseVisible = TicketDetail.IsResponsePhase && CanSeeResolutionOrRespondPanels && !IsResolvedVisible;
            ResponseDate = TicketDetail?.ResponseDueIn?.ToTicketTimeLogged();
            IsResolutionVisible = TicketDetail.IsResponsePhase == false && CanSeeResolutionOrRespondPanels && !IsResolvedVisible;
            ResolutionDate = TicketDetail?.ResolutionDueIn?.ToTicketTimeLogged();
        }

        private void SetupRequester()
        {
            UserVm requester = TicketDetail.Requester;
            if (requester != null)
            {
                // A null or empty requester name becomes an empty string.
                RequesterName = string.IsNullOrEmpty(requester.Name) ? string.Empty : requester.Name;
                RequesterImage = requester.Icon;
            }
            else
            {
                RequesterName = string.Empty;
                RequesterImage = ImageSource.FromFile("no_account_photo.png");
            }
        }

        private void SetupAssignedTo()
        {
            UserVm agent = TicketDetail.Agent;
            // The assignee row shows only when the agent has a positive Id. A null agent makes the
            // comparison false.
            IsAssignedVisible = agent?.Id > 0;
            if (agent != null)
            {
                // An agent with an empty name still shows the unassigned text.
                AssignedTo = string.IsNullOrEmpty(agent.Name) ? AppStrings.Unassigned : agent.Name;
                AssignedToImage = agent.Icon;
            }
            else
            {
                AssignedTo = AppStrings.Unassigned;
                AssignedToImage = ImageSource.FromFile("no_account_photo.png");
            }
        }

        private void SetupLocation()
        {
            CreatedLocationName = TicketDetail?.Location?.Name;
        }

        private void SetupSupportGroup()
        {
            SupportGroupVm group = TicketDetail.SupportGroup;
            // The fallback hex color is used when there is no group or the group has no color.
            GroupColor = Color.FromHex(group?.Color ?? "#E9E9E9");
            GroupShortName = group?.ShortName;
            GroupName = group?.Name;
            // An empty category name shows the none text.
            CategoryName = !string.IsNullOrEmpty(group?.CategoryName) ? group.CategoryName : AppStrings.None;
        }

        private async Task AssignedEdit(object sender = null)
        {
            await AnimationUtility.ShowTappedAnimation((View)sender);
            // The agent provider needs the support group Id and the user profile, so the selector
            // does not open without them.
            if (TicketDetail?.SupportGroup == null || UserProfileService.Profile == null)
            {
                return;
            }
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new TicketAgentsDataProvider(TicketDetail?.Id, TicketDetail?.SupportGroup?.Id, true, UserProfileService.Profile),
                (initVm) =>
                {
                    initVm.BarTitle = AppStrings.AssignTicket;
                    initVm.OnCloseCallback = AssignToCurrentAgent;
                    initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                });
        }

        /// <summary>
        /// Selector close callback, run as async void. Any result that is not a UserVm is ignored.
        /// </summary>
        private async void AssignToCurrentAgent(object param)
        {
            if (param is not UserVm agent)
            {
                return;
            }
            try
            {
                // A false result shows an alert and leaves the reload flag unset.
                if(!await TicketService.ChangeAgent(TicketDetail?.Id, agent.Id.ToString()))
                {
                    await UserDialogs.Instance.AlertAsync(AppStrings.NotAssigned, AppStrings.Error, AppStrings.OK);
                    return;
                }
                // Marks the source ticket list for reloading when this page closes.
                _needToReloadData = true;
            }
            catch (Exception ex)
            {
                // Exceptions from the agent change are logged and shown as an error toast instead
                // of being rethrown.
                Console.WriteLine(ex);
                StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Error);
            }
        }
    }
}
