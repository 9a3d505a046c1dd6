/*
 * Represents one support ticket for display, mixing plain data fields with notifying properties.
 * The setters of Status, IsWaiting, InitialResponseAt, Agent and the two due-in minute counts also
 * announce the derived properties that read them, so labels, icons and overdue state refresh
 * together. Derived text comes from AppStrings, and the due-in minutes become signed day labels
 * through GetFullDaysFromCurrentMinutes. The accessibility properties join these pieces into
 * spoken sentences.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using Xamarin.Forms;
using ZennoVex.Models.CustomForms.Fields;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tickets
{
    public class TicketVm : IdVm,
        IStatusConvertible

    {
        private TicketStatusVm _status = TicketStatusVm.New;
        public TicketStatusVm Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
                OnPropertyChanged(nameof(StatusIcon));
                OnPropertyChanged(nameof(StatusName));
            }
        }
        /// <summary>
        /// While IsWaiting is true the icon and label show Waiting whatever _status holds; e.g. a
        /// New ticket with IsWaiting set shows as Waiting, and clearing the flag shows New again.
        /// </summary>
        public ImageSource StatusIcon => (IsWaiting? TicketStatusVm.Waiting: _status) .GetImageSource();
        public string StatusName => (IsWaiting ? TicketStatusVm.Waiting : _status).GetStatusLabel();
        private TicketPriority _priority = TicketPriority.Medium;
        public TicketPriority Priority
        {
            get => _priority;
            set
            {
                _priority = value;
                // Priority feeds IsCritical and the accessibility title, so the setter calls
                // OnAllPropertiesChanged rather than naming the dependent properties one by one.
                OnAllPropertiesChanged();
            }
        }
        public bool IsCritical => Priority == TicketPriority.Urgent;
        public bool IsClosed => Status == TicketStatusVm.Closed;

        public string Name { get; set; }
        public string Description { get; set; }

        private UserVm _requester;
        public UserVm Requester
        {
            get => _requester;
            set
            {
                _requester = value;
                OnPropertyChanged(nameof(Requester));
            }
        }

        private UserVm _agent;
        public UserVm Agent
        {
            get => _agent;
            set
            {
                _agent = value;
                OnPropertyChanged(nameof(Agent));
                // The list row shows the agent or "Unassigned" by IsAgentAvailable.
                OnPropertyChanged(nameof(IsAgentAvailable));
            }
        }

        /// <summary>
        /// Resolved is judged only by ResolutionAt having a value, not by Status.
        /// </summary>
        public bool IsResolved => ResolutionAt.HasValue;
        /// <summary>
        /// An agent with a blank or whitespace name counts as unavailable, just like a null agent.
        /// </summary>
        public bool IsAgentAvailable => Agent != null && !string.IsNullOrWhiteSpace(Agent.Name);
        public LocationVm Location { get; set; }
        /// <summary>
        /// A ticket counts as a location ticket only when Location is set and its Id, converted by
        /// ToLong, is above zero.
        /// </summary>
        public bool IsLocationTicket => Location != null && Location.Id.ToLong() > 0;
        private DateTime? _initialResponseAt;
        public DateTime? InitialResponseAt
        {
            get => _initialResponseAt;
            set
            {
                _initialResponseAt = value;
                OnPropertyChanged(nameof(InitialResponseAt));
                // The list row shows the response or the resolution due by IsResponsePhase.
                OnPropertyChanged(nameof(IsResponsePhase));
                // IsOverdue switches between the response and resolution checks when
                // InitialResponseAt changes, so it must be announced here too.
                OnPropertyChanged(nameof(IsOverdue));
            }
        }
        public DateTime? InitialResponseDueAt { get; set; }
        public bool IsResponsePhase => !InitialResponseAt.HasValue;
        public DateTime? ResolutionAt { get; set; }
        public DateTime? ResolutionDueAt { get; set; }
        /// <summary>
        /// In the response phase the ticket is overdue only when ResponseDueIn is negative. A null
        /// value compares false, so it does not count. After the first response, an unresolved
        /// ticket counts as overdue when ResolutionDueIn is negative.
        /// </summary>
        public bool IsOverdue => IsResponsePhase ? ResponseDueIn < 0 : !ResolutionAt.HasValue && ResolutionDueIn < 0;

        public DateTime? CreatedAt { get; set; }
        public bool? ExcludeFromSla { get; set; }
        public long? PrimaryMergeTicketId { get; set; }
        public bool? IsPrimaryMergeTicket { get; set; }
        public bool? IsSpam { get; set; }
        public DateTime? ClosedAt { get; set; }

        private int? _responseDueIn;
        public int? ResponseDueIn
        {
            get => _responseDueIn;
            set
            {
                _responseDueIn = value;
                OnPropertyChanged(nameof(ResponseDueIn));
                OnPropertyChanged(nameof(ResponseDueDay));
            }
        }
        /// <summary>
        /// ResponseDueIn holds minutes; e.g. -2900 minutes is 2 days and 20 minutes, which yields
        /// -2 followed by the lowercased Days word.
        /// </summary>
        public string ResponseDueDay => GetFullDaysFromCurrentMinutes(ResponseDueIn);

        private int? _resolutionDueIn;
        public int? ResolutionDueIn
        {
            get => _resolutionDueIn;
            set
            {
                _resolutionDueIn = value;
                OnPropertyChanged(nameof(ResolutionDueIn));
                OnPropertyChanged(nameof(ResolutionDueDay));
            }
        }
        public string ResolutionDueDay => GetFullDaysFromCurrentMinutes(ResolutionDueIn);

        public bool? RespondedInTime { get; set; }
        public bool ResolvedInTime { get; set; }
        public LocationVm RequesterLocation { get; set; }
        public SupportGroupVm SupportGroup { get; set; }
        public long? LoggedTime { get; set; }
        public int? Rating { get; set; }
        private bool _isWaiting;
        public bool IsWaiting
        {
            get => _isWaiting;
            set
            {
                _isWaiting = value;
                OnPropertyChanged(nameof(IsWaiting));
                // StatusIcon and StatusName read IsWaiting, so they are re-announced with it.
                OnPropertyChanged(nameof(StatusIcon));
                OnPropertyChanged(nameof(StatusName));
            }
        }


        public DateTime? DueDate { get; set; }
        public DateTime? LastActionDate { get; set; }
        public TicketActions Rel { get; set; }
        public bool? IsTaskTicket { get; set; }
        public long? TaskId { get; set; }
        public string PriorityStr { get; set; }
        public long? IsCurrentUserTicketAgent { get; set; }
        public string UniqueGuid { get; set; }
        /// <summary>
        /// Null when there is no TaskId, otherwise AppStrings.Task followed by " # " and the id.
        /// </summary>
        public string TaskNumber => TaskId.HasValue ? $"{AppStrings.Task} # {TaskId}" : null;

        /// <summary>
        /// Works on the absolute minute count and keeps only whole days, so 1439 minutes gives 0
        /// days; a null count is treated as 0, and the minus sign is added back afterwards.
        /// Math.Abs throws OverflowException for int.MinValue.
        /// </summary>
        private string GetFullDaysFromCurrentMinutes(int?  minutes)
        {
            var t = TimeSpan.FromMinutes(Math.Abs(minutes ?? 0));
            var dayNum = t.Days;
            // dayNum is never negative here, so the singular word is picked only for exactly one
            // whole day.
            var dayName = Math.Abs(dayNum) == 1 ? AppStrings.Day : AppStrings.Days;
            // ToLower lowercases the whole label with the current culture's rules.
            var daysLabel = $"{dayNum} {dayName}".ToLower();
            // A null count compares false here, so it never gets the minus sign.
            if (minutes < 0)
            {
                daysLabel = $"-{daysLabel}";
            }
            return daysLabel;
        }

        public string AccessibilityTitleText => Name + ". " + (IsCritical ? AppStrings.Critical : string.Empty);
        /// <summary>
        /// Agent.Name is only read when IsAgentAvailable is true, which already rules out a null
        /// Agent; a missing Requester yields an empty name through the null-conditional.
        /// </summary>
        public string AccessibilityAgentText => AppStrings.By + " " + Requester?.Name + ". " + (IsAgentAvailable ? AppStrings.Agent : AppStrings.Unassigned) + ". " + (IsAgentAvailable ? Agent.Name : string.Empty);
        /// <summary>
        /// Chooses the response or resolution due label by IsResponsePhase; the ". " separators are
        /// added even when the location or task parts are empty.
        /// </summary>
        public string AccessibilityDueTypeText => (IsResponsePhase ? AppStrings.ResponseDue + " " + ResponseDueDay : AppStrings.ResolutionDue + " " + ResolutionDueDay) + ". " + (IsLocationTicket ? AppStrings.Location : AppStrings.Personal) + ". " + (IsLocationTicket ? Location?.Name : string.Empty) + ". " + (!string.IsNullOrEmpty(TaskNumber) ? AppStrings.Task + AppStrings.Number + TaskNumber : string.Empty);

        public bool? All { get; set; }
        public IList<BaseFieldVm> CustomFields { get; set; }
        public string CustomFormGuid { get; set; }
        public IList<TicketHistoryVm> History { get; set; }
        public IList<object> Merged { get; set; }
        public IList<AttachmentVm> Attachments { get; set; }
        public IList<FollowerVm> Followers { get; set; }
    }
}
