/*
 * Represents one queued action for display. It carries the queue bookkeeping (request and
 * expiration dates, retry count and date, priority, status, replaceability and the last API error)
 * and turns the action type and the last error into text, icon and colour for the UI. Subclasses
 * supply the action-specific title, info, date, thumbnail and navigation by overriding the virtual
 * members, which return null or do nothing in this class. Equality and hashing combine the
 * inherited Id with InnerActionIndex, so several entries may share one Id. The navigation and
 * mapping services are looked up through Splat's Locator each time they are read.
 */
using System;
using ZennoVex.Extensions;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Navigation;
using Splat;
using Xamarin.Forms;

namespace ZennoVex.Models.DeferredActions
{
    public class BaseDeferredActionVm : Models.Common.IdVm
    {
        public const string QueueQuickWalksIconId = "queue_quickwalks";
        public const string QueueStoreVisitsIconId = "queue_store_visits";
        public const string QueueTasksIconId = "queue_tasks";
        public const string QueueUseByIconId = "queue_use_by_date";
        public const string QueueAttachmentsIconId = "queue_attachments.png";

        private DeferredActionTypeVm _type;

        /// <summary>
        /// Resolved from the Splat locator on every read rather than stored, so the service must be
        /// registered before a subclass first uses it.
        /// </summary>
        protected INavigationService NavigationService => Locator.Current.GetService<INavigationService>();

        protected IViewModelMapper Mapper => Locator.Current.GetService<IViewModelMapper>();

        #region properties

        public bool Immediate { get; set; } = true;

        public DeferredActionTypeVm Type
        {
            get => _type;
            // The setter also announces the three display properties computed from Type, so the
            // bound icon, label and colour refresh when the type is replaced.
            set
            {
                _type = value;
                OnPropertyChanged(nameof(Type));
                OnPropertyChanged(nameof(TypeImageSource));
                OnPropertyChanged(nameof(TypeLabel));
                OnPropertyChanged(nameof(TypeColor));
            }
        }

        public virtual ImageSource TypeImageSource => Type.ToIconSource();

        public virtual string TypeLabel => Type.ToLabel();

        public virtual Color TypeColor => Type.ToColor();

        /// <summary>
        /// Follows ActionDate, which is null in this class, so the date stays hidden unless a
        /// subclass overrides ActionDate; no change notification is raised for this property.
        /// </summary>
        public bool IsDateVisible => ActionDate != null;

        public bool IsActionDataAdditionalInfoIconVisible => ActionDataAdditionalInfoImageSource != null;
        
        public virtual string ActionDataTitle { get; }

        public virtual string ActionDataInfo { get; }

        public virtual string ActionDataAdditionalInfo { get; }

        public virtual ImageSource ActionDataAdditionalInfoImageSource { get; }

        public virtual DateTime? ActionDate { get; }

        public virtual ImageSource Thumbnail { get; }

        /// <summary>
        /// Tells apart entries that share the same Id; it is used by Equals and GetHashCode.
        /// </summary>
        public int InnerActionIndex { get; set; } = 0;

        public string LastActionError
        {
            get
            {
                // Returns null when there is no error. Otherwise the prefix depends on the error
                // kind: connection errors, transport or service-unavailable errors, and every
                // other kind each map to their own resource string.
                if (LastError == null) return null;
                var prefix = "";
                switch (LastError.ApiError)
                {
                    case ApiError.InternetConnectionError:
                        prefix= AppStrings.NoInternet;
                        break;
                    case ApiError.TransportError:
                    case ApiError.ServiceUnavailable:
                        prefix= AppStrings.ServiceTemporarilyUnavailable;
                        break;
                    default:
                        prefix = AppStrings.DefaultErrorMessage;
                        break;
                }

                // When a status code is present, " HTTP-" and the code's Ordinal() form are
                // appended to the prefix; without a code, the prefix alone is returned.
                if (LastError.StatusCode != null)
                    return prefix + " HTTP-" + LastError.StatusCode.Value.Ordinal();
                else return prefix;
            }
        }
        #endregion

        public string ActionId { get; set; }

        public DateTime RequestDate { get; set; }

        public DateTime ExpirationDate { get; set; }

        public int RetriesCount { get; set; }

        public int Priority { get; set; }

        public DateTime? RetryDate { get; set; }

        public DeferredActionStatus Status { get; set; }

        public bool Replaceable { get; set; }

        public bool LocalChangeOnly { get; set; }

        public ApiErrorInfo LastError { get; set; }

        public virtual void OpenRelatedScreen() { }

        /// <summary>
        /// Two objects are equal only when the base IdVm comparison succeeds and the other object
        /// is also a deferred action with the same InnerActionIndex.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                if (obj is BaseDeferredActionVm deferredActionVm)
                {
                    return deferredActionVm.InnerActionIndex == InnerActionIndex;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Without an Id, the base hash is used. Otherwise the Id and the index are
            // concatenated as text, so Id "a1" with index 2 hashes the string "a12".
            if (Id == null)
                return base.GetHashCode();
            return (Id + InnerActionIndex.ToString()).GetHashCode();
        }
    }
}
