/*
 * Selectable previous-answer item whose Info line is the submission date formatted with the app's
 * date format.
 */
using System;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.CustomForms
{
    public class PreviousAnswerVm : IdVm, INameInfoDataItem, INameDataVm
    {
        public string Title { get; set; }
        public string Name { get; set; }
        public long FormFieldId { get; set; }
        public DateTime SubmittedAt { get; set; }
        public long StoreVisitId { get; set; }
        public string Info => SubmittedAt.ToDateTimeFormat(DateTimeFormatType.DateFormat);
        /// <summary>
        /// Starts at -1 until a caller assigns a width.
        /// </summary>
        public double ParentWidth { get; set; } = -1;
    }
}
