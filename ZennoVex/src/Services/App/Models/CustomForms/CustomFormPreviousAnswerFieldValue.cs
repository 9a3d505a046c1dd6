/*
 * One earlier submitted value of a form field, with the submitting user's name, photo and id, the
 * submission time, and hidden and submitted flags.
 */
using System;
namespace ZennoVex.Services.App.Models.CustomForms
{
    public class CustomFormPreviousAnswerFieldValue
    {
        public string UserName { get; set; }
        public string UserPhoto { get; set; }
        public long UserId { get; set; }
        public DateTime? SubmittedAt { get; set; }
        public string Value { get; set; }
        public bool IsHidden { get; set; }
        public bool IsSubmitted { get; set; }
    }
}
