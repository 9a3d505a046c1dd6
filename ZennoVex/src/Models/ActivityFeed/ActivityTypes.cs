/*
 * Activity feed entry kinds, numbered implicitly in declaration order from None at 0 up to
 * TaskDistributionFailed at 25. Inserting or reordering members shifts the numbers of every later
 * member.
 */
namespace ZennoVex.Models.ActivityFeed
{
    public enum ActivityTypes
    {
        None,
        Link,
        ZipedAttachments,
        Ticket,
        QuickTaskAssigned,
        QuickTaskCompleted,
        QuickTaskCommentPosted,
        DistributedTaskCommentPosted,
        TaskDistributedOwner,
        TaskDistributedReceiver,
        CalendarEventCreated,
        ArticleCreated,
        ArticleEdited,
        NudgeReceivers,
        DistributedTaskReopened,
        CorporateTaskReopened,
        EmbeddedLink,
        QuickTaskReopened,
        CorporateQuickTaskReopened,
        TaskIsOverdue,
        DistributedTaskAssigned,
        DocumentCreated,
        DocumentEdited,
        NewsArticleCreated,
        NewsArticleEdited,
        TaskDistributionFailed,
    }
}
