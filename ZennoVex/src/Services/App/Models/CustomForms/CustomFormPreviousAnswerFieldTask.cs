/*
 * Summarizes a task tied to an earlier field answer: its status through StatusHolder of
 * DistributedTaskStatus, its assignee as text, its section, and its start and due dates.
 */
using System;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Models.CustomForms
{
    public class CustomFormPreviousAnswerFieldTask : StatusHolder<DistributedTaskStatus>
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string AssignedToStr { get; set; }
        public string PreDistributedTaskId { get; set; }
        public string SectionName { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? DueDate { get; set; }
    }
}
