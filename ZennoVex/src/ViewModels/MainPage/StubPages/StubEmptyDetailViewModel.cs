/*
 * Placeholder detail page that shows a message and an icon chosen by StubEmptyDetailType when
 * Initialize runs. It may run offline, and it closes itself once the device is no longer in
 * landscape tablet mode.
 */
using System.Threading.Tasks;
using ZennoVex.Resources;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.MainPage.StubPages
{
    public class StubEmptyDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Must be set before Initialize, because SetStubDetail reads it only there.
        /// </summary>
        public StubEmptyDetailTypes StubEmptyDetailType { get; set; }

        private string _messageText = string.Empty;
        public string MessageText
        {
            get => _messageText;
            set
            {
                // Null or whitespace is ignored, so this property can never be cleared back to
                // empty once set.
                if (string.IsNullOrWhiteSpace(value))
                    return;

                _messageText = value;
                OnPropertyChanged(nameof(MessageText));
            }
        }

        private string _emptyIcon = string.Empty;
        public string EmptyIcon
        {
            get => _emptyIcon;
            set
            {
                // Same rule as MessageText: blank values never overwrite an earlier icon.
                if (string.IsNullOrWhiteSpace(value))
                    return;

                _emptyIcon = value;
                OnPropertyChanged(nameof(EmptyIcon));
            }
        }

        public StubEmptyDetailViewModel()
        {
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            SetStubDetail();
        }

        public override bool AllowOfflineExecution => true;

        public override void OrientationChanged()
        {
            // The close is started without being awaited.
            if (!DeviceService.IsLandscapeTabletMode)
                NavigationService.CloseAsync(this);
        }

        void SetStubDetail()
        {
            switch (StubEmptyDetailType)
            {
                // Both assignments are blank and are ignored by the setters, so the fields keep
                // their current values, which are empty on a fresh instance.
                case StubEmptyDetailTypes.Empty:
                    MessageText = string.Empty;
                    EmptyIcon = string.Empty;
                    break;
                // Sets only the message; the icon keeps its current value.
                case StubEmptyDetailTypes.Data:
                    MessageText = AppStrings.NoDataFound;
                    break;
                case StubEmptyDetailTypes.Task:
                    MessageText = AppStrings.NoDataFound;
                    EmptyIcon = "no_tasks.png";
                    break;
                case StubEmptyDetailTypes.KnowledgeBase:
                    MessageText = AppStrings.NoDataFound;
                    EmptyIcon = "no_knowledge_base.png";
                    break;
                case StubEmptyDetailTypes.QuickWalk:
                    MessageText = AppStrings.NoDataFound;
                    EmptyIcon = "quickwalk_none.png";
                    break;
                case StubEmptyDetailTypes.StoreVisit:
                    MessageText = AppStrings.NoDataFound;
                    EmptyIcon = "no_store_visits";
                    break;
                case StubEmptyDetailTypes.Ticket:
                    MessageText = AppStrings.NoDataFound;
                    EmptyIcon = "no_tickets.png";
                    break;
                // Leaves both message and icon for the caller to set.
                case StubEmptyDetailTypes.Manual:
                    break;
            }
        }
    }
}
