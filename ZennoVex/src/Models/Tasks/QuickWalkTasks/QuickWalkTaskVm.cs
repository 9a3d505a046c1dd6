/*
 * Extends the quick task with quick-walk settings: nudge and notification flags, a nudge interval,
 * submission and edit state, a task type, an attachment and a location. Attachment and ImgSource
 * are derived together. The Attachment getter falls back to the inherited Attachments list, and
 * ImgSource falls back to a fixed image file. For that reason, setting Attachment or
 * QuickWalkTaskType also raises a change for ImgSource.
 */
using System.Linq;
using Syncfusion.SfImageEditor.XForms;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.QuickTasks;
using ZennoVex.Services.App.Models.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex.Models.Tasks.QuickWalkTasks
{
    public class QuickWalkTaskVm : QuickTaskVm
    {
        private bool _autoNudge;
        private bool _notifyOwnerIfOverdue;
        private bool _notifyOwnerOnDistribution;
        private bool _notifyReceiverOnDistribution;
        private QuickWalkTaskType _quickWalkTaskType;
        private AttachmentVm _attachment;
        private bool _isSubmitted;
        private bool _isEditable;
        /// <summary>
        /// Public backing field for AutoNudgeDays, defaulting to 2; writing it directly skips the
        /// change notification that the property raises.
        /// </summary>
        public long _autoNudgeDays = 2;

        public bool AutoNudge
        {
            get => _autoNudge;
            set
            {
                _autoNudge = value;
                OnPropertyChanged(nameof(AutoNudge));
            }
        }

        public long AutoNudgeDays
        {
            get => _autoNudgeDays;
            set
            {
                _autoNudgeDays = value;
                OnPropertyChanged(nameof(AutoNudgeDays));
            }
        }

        public bool NotifyOwnerIfOverdue
        {
            get => _notifyOwnerIfOverdue;
            set
            {
                _notifyOwnerIfOverdue = value;
                OnPropertyChanged(nameof(NotifyOwnerIfOverdue));
            }
        }

        public bool NotifyOwnerOnDistribution
        {
            get => _notifyOwnerOnDistribution;
            set
            {
                _notifyOwnerOnDistribution = value;
                OnPropertyChanged(nameof(NotifyOwnerOnDistribution));
            }
        }

        public bool NotifyReceiverOnDistribution
        {
            get => _notifyReceiverOnDistribution;
            set
            {
                _notifyReceiverOnDistribution = value;
                OnPropertyChanged(nameof(NotifyReceiverOnDistribution));
            }
        }

        public QuickWalkTaskType QuickWalkTaskType
        {
            get => _quickWalkTaskType;
            set
            {
                _quickWalkTaskType = value;
                OnPropertyChanged(nameof(QuickWalkTaskType));
                OnPropertyChanged(nameof(ImgSource));
            }
        }

        /// <summary>
        /// Uses the attachment's own Source when Attachment resolves to one, otherwise the
        /// quickwalk_task_type.png file.
        /// </summary>
        public ImageSource ImgSource => Attachment != null ? Attachment.Source : ImageSource.FromFile("quickwalk_task_type.png");
        public AttachmentVm Attachment
        {
            // An explicitly set attachment wins; otherwise the first item of the inherited list is
            // used, or null when that list is empty or null. Setting null therefore falls back to
            // the list again. Changes to the list itself raise no Attachment or ImgSource change.
            get => _attachment ?? Attachments?.FirstOrDefault();
            set
            {
                _attachment = value;
                OnPropertyChanged(nameof(Attachment));
                OnPropertyChanged(nameof(ImgSource));
            }
        }

        public bool IsSubmitted
        {
            get => _isSubmitted;
            set
            {
                _isSubmitted = value;
                OnPropertyChanged(nameof(IsSubmitted));
            }
        }

        public bool IsEditable
        {
            get => _isEditable;
            set
            {
                _isEditable = value;
                OnPropertyChanged(nameof(IsEditable));
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification.
        /// </summary>
        public LocationVm Location { get; set; }
    }
}
