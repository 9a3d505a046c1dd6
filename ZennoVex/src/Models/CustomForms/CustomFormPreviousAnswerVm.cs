/*
 * Groups the comments, attachments and tasks attached to one previous form answer, together with
 * its field value, and exposes a count for each list. Each list setter raises a change
 * notification, and the constructor ties each count to its list so that bindings on the counts
 * refresh too.
 */
using System.Collections.Generic;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks;
using Services = ZennoVex.Services.Api.Models.CustomForm;

namespace ZennoVex.Models.CustomForms
{
    public class CustomFormPreviousAnswerVm : BaseVm
    {
        private List<CommentVm> _comments;
        public List<CommentVm> Comments 
        { 
            get => _comments; 
            set
            {
                _comments = value;
                OnPropertyChanged(nameof(Comments));
            } 
        }

        /// <summary>
        /// Zero while the list is null; assigning a new list notifies, but adding to the same list
        /// does not go through this setter.
        /// </summary>
        public int CommentCount => Comments?.Count ?? 0;

        private List<AttachmentVm> _attachments;
        public List<AttachmentVm> Attachments 
        { 
            get => _attachments; 
            set
            {
                _attachments = value;
                OnPropertyChanged(nameof(Attachments));
            }
        }

        public int AttachmentCount => Attachments?.Count ?? 0;

        private List<CustomFormPreviousAnswerFieldTaskVm> _tasks;
        public List<CustomFormPreviousAnswerFieldTaskVm> Tasks 
        {
            get => _tasks; 
            set
            {
                _tasks = value;
                OnPropertyChanged(nameof(Tasks));
            }
        }

        public int TaskCount => this.Tasks?.Count ?? 0;
        public CustomFormPreviousAnswerFieldValueVm FieldValue { get; set; }

        public CustomFormPreviousAnswerVm()
        {
            // The counts have no setters of their own, so they rely on these links to be announced
            // when their list is swapped.
            this.RedeliverPropertyChanges(nameof(CommentCount), new string[] { nameof(Comments) });
            this.RedeliverPropertyChanges(nameof(AttachmentCount), new string[] { nameof(Attachments) });
            this.RedeliverPropertyChanges(nameof(TaskCount), new string[] { nameof(Tasks) });
        }
    }
}
