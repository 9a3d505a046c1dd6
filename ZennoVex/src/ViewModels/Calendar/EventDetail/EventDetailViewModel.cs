/*
 * Loads one calendar event by the id passed at navigation and exposes it, with its attachments,
 * for binding on a detail page. Initialize stores the id, and LoadData must run afterwards: it
 * fetches the event and maps it to a view model. It then gets attachments from one of two sources,
 * chosen by a user API setting, and publishes them on the main thread. Two commands open a URL
 * string or preview a tapped attachment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Modules.CalendarModule.Models;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.UserProfiles;
using ZennoVex.Services.App.Models.Calendar;
using ZennoVex.Services.App.Services.Calendar;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Forms;
using AttachmentModel = ZennoVex.Services.App.Models.Common.Attachment;
using AttachmentType = ZennoVex.Services.App.Models.Common.AttachmentType;

namespace ZennoVex.ViewModels.Calendar.EventDetail
{
    public class EventDetailViewModel : BaseViewModel
    {
        private CalendarEventVm _calendarEventDetail = new CalendarEventVm();
        private ObservableCollection<AttachmentVm> _attachmentList = new ObservableCollection<AttachmentVm>();
        /// <summary>
        /// Empty until Initialize receives a string; LoadData does nothing while it is blank or
        /// whitespace.
        /// </summary>
        private string _eventId = string.Empty;
        private bool _isAttachmentPanelVisible;

        private ICalendarService CalendarService => Locator.Current.GetService<ICalendarService>();
        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();

        public CalendarEventVm CalendarEventDetail
        {
            get => _calendarEventDetail;
            set
            {
                _calendarEventDetail = value;
                OnPropertyChanged(nameof(CalendarEventDetail));
            }
        }

        public bool IsAttachmentPanelVisible
        {
            get => _isAttachmentPanelVisible;
            set
            {
                _isAttachmentPanelVisible = value;
                OnPropertyChanged(nameof(IsAttachmentPanelVisible));
            }
        }

        public ObservableCollection<AttachmentVm> AttachmentList
        {
            get => _attachmentList;
            set
            {
                _attachmentList = value;
                OnPropertyChanged(nameof(AttachmentList));
            }
        }

        public ICommand OpenUrlCommand => new LockedCommand(OpenUrl);

        public ICommand OpenAttachmentCommand => new LockedCommand(OpenAttachment);

        public EventDetailViewModel()
        {
            BackPageTitle = AppStrings.Calendar;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Any non-string navigation data, including null, leaves the previous id in place.
            if (navigationData is string eventId)
            {
                _eventId = eventId;
            }
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            if (string.IsNullOrWhiteSpace(_eventId))
                return;

            // The try/finally clears IsLoading even when a service call or mapping throws; the
            // exception itself still propagates to the caller.
            try
            {
                IsLoading = true;

                var item = await CalendarService.GetEventDetails(_eventId);
                // A null result leaves the previous CalendarEventDetail and attachment list
                // unchanged.
                if (item != null)
                {
                    CalendarEventDetail = Mapper.Map<CalendarEvent, CalendarEventVm>(item);

                    IList<AttachmentVm> attachments;

                    // The user's API setting picks the storage: the old storage is queried by the
                    // event Id, and any other value synchronizes through the attachment service
                    // keyed by the event's UniqueGuid.
                    if (UserProfileService.Settings.UserSettings.ApiUsage.CalendarEventAttachmentType == CalendarEventAttachmentType.ZennoVexOldStorage)
                    {
                        var serverAttachments = await CalendarService.GetEventAttachments(CalendarEventDetail.Id);
                        attachments = Mapper.Map<IList<AttachmentModel>, IList<AttachmentVm>>(serverAttachments);
                        // A null mapped list makes this comparison false, so the loop is skipped.
                        if (attachments?.Count > 0)
                        {
                            foreach (var attachmentVm in attachments)
                            {
                                // Only attachments from the old storage get a built URL and, when
                                // not images, a white file-type icon chosen by extension; the
                                // synchronized branch keeps the mapped values as they are.
                                attachmentVm.Url = AttachmentHelper.GetCommonEventAttachmentUrl(attachmentVm, CalendarEventDetail.Id);
                                if (!attachmentVm.IsImage)
                                {
                                    attachmentVm.Source = AttachmentHelper.GetIconWhiteForExt(attachmentVm.FileExtension);
                                }
                            }
                        }
                    }
                    else
                    {
                        var serverAttachments = await AttachmentService.SynchronizeAllAsync(AttachmentType.Event, item.UniqueGuid);
                        attachments = Mapper.Map<IList<AttachmentModel>, IList<AttachmentVm>>(serverAttachments);
                    }

                    // With no attachments the list and panel flag are not touched, so the panel
                    // stays as it was.
                    if (attachments?.Count > 0)
                    {
                        // The replacement collection and visibility flag are set on the UI thread;
                        // the call only queues this work, so IsLoading may already be false when
                        // it runs.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            AttachmentList = new ObservableCollection<AttachmentVm>(attachments);
                            IsAttachmentPanelVisible = AttachmentList.Count > 0;
                        });
                    }
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task OpenUrl(object param)
        {
            await UrlHelper.OpenUrl(param as string);
        }

        private async Task OpenAttachment(object param)
        {
            // A null argument or an item that is not an AttachmentVm ends the method quietly; a
            // non-null argument that is not ItemTappedEventArgs throws on the cast.
            if (!(((ItemTappedEventArgs)param)?.Item is AttachmentVm item))
                return;

            await AttachmentHelper.OpenPreview(item);
        }
    }
}
