/*
 * Bundles one earlier answer to a form field: the submitted value together with the attachments,
 * comments and tasks recorded with it.
 */
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.CustomForms
{
    public class CustomFormPreviousAnswer
    {
        public IList<Attachment> Attachments { get; set; }
        public IList<Comment> Comments { get; set; }
        public IList<CustomFormPreviousAnswerFieldTask> Tasks { get; set; }
        public CustomFormPreviousAnswerFieldValue FieldValue { get; set; }
    }
}
