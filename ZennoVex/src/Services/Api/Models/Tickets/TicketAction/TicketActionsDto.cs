/*
 * Maps a JSON object of optional ticket actions, where each key holds a TicketActionDescriptionDto
 * with a url and a method. A key missing from the payload leaves its property null, so callers
 * must null-check each action before reading Url or Method. Each property maps to its own key, and
 * nothing in the type ties one action to another.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tickets.TicketAction
{
    public class TicketActionsDto
    {
        [JsonProperty(PropertyName = "assign")]
        public TicketActionDescriptionDto Assign { get; set; }

        /// <summary>
        /// Separate key from assign; both, either or neither can be present, since nothing here
        /// links them.
        /// </summary>
        [JsonProperty(PropertyName = "assignToMe")]
        public TicketActionDescriptionDto AssignToMe { get; set; }

        [JsonProperty(PropertyName = "changeRequestor")]
        public TicketActionDescriptionDto ChangeRequestor { get; set; }

        [JsonProperty(PropertyName = "changeSupportGroup")]
        public TicketActionDescriptionDto ChangeSupportGroup { get; set; }

        [JsonProperty(PropertyName = "wait")]
        public TicketActionDescriptionDto Wait { get; set; }

        [JsonProperty(PropertyName = "addTime")]
        public TicketActionDescriptionDto AddTime { get; set; }

        [JsonProperty(PropertyName = "rateTicket")]
        public TicketActionDescriptionDto RateTicket { get; set; }

        [JsonProperty(PropertyName = "resume")]
        public TicketActionDescriptionDto Resume { get; set; }

        [JsonProperty(PropertyName = "reopen")]
        public TicketActionDescriptionDto Reopen { get; set; }

        [JsonProperty(PropertyName = "resolve")]
        public TicketActionDescriptionDto Resolve { get; set; }

        [JsonProperty(PropertyName = "close")]
        public TicketActionDescriptionDto Close { get; set; }

        [JsonProperty(PropertyName = "merge")]
        public TicketActionDescriptionDto Merge { get; set; }

        /// <summary>
        /// Spam and UndoSpam are independent properties, so the model allows both to be set at
        /// once; the same holds for Delete and UndoDelete.
        /// </summary>
        [JsonProperty(PropertyName = "spam")]
        public TicketActionDescriptionDto Spam { get; set; }

        [JsonProperty(PropertyName = "undoSpam")]
        public TicketActionDescriptionDto UndoSpam { get; set; }

        [JsonProperty(PropertyName = "delete")]
        public TicketActionDescriptionDto Delete { get; set; }

        [JsonProperty(PropertyName = "undoDelete")]
        public TicketActionDescriptionDto UndoDelete { get; set; }

        [JsonProperty(PropertyName = "follow")]
        public TicketActionDescriptionDto Follow { get; set; }

        /// <summary>
        /// The key is unfollowById, unlike its counterpart follow; the C# name can change freely,
        /// but the attribute string must match the payload key exactly.
        /// </summary>
        [JsonProperty(PropertyName = "unfollowById")]
        public TicketActionDescriptionDto UnfollowById { get; set; }

        [JsonProperty(PropertyName = "addComment")]
        public TicketActionDescriptionDto AddComment { get; set; }

        [JsonProperty(PropertyName = "changePriority")]
        public TicketActionDescriptionDto ChangePriority { get; set; }

        [JsonProperty(PropertyName = "viewSlaHelpText")]
        public TicketActionDescriptionDto ViewSlaHelpText { get; set; }
    }
}
