namespace ZennoVex.Services.App.Services.Common
{
    /// <summary>
    /// Value specific for web service (normally the value is entity or resource name)
    /// </summary>
    public static class AttachmentsConsts
    {
        /// <summary>
        /// Used as EntityType in the parameter to retrieve Attachments given the Task Id
        /// </summary>
        public const string Task_EntityType = "tasks";

        /// <summary>
        /// Each value below is sent as the entity type that tells the server which kind of owner an
        /// attachment belongs to; it has to match the server's resource name.
        /// </summary>
        public const string DistributedTask_EntityType = "distributed-tasks";

        public const string KbArticles_EntityType = "kb-articles";

        public const string Comments_EntityType = "comments";

        public const string Questions_EntityType = "questions";

        public const string StoreVisit_EntityType = "storevisit-tasks";

        public const string CustomFormResponse_EntityType = "custom-forms-responses";

        public const string RecurringTask_EntityType = "recurring-tasks";

        public const string Ticket_EntityType = "support-tickets";

        public const string Event_EntityType = "calendar-events";
    }
}
