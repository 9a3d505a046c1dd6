using System.ComponentModel;

namespace ZennoVex.Models.Tasks.TaskLists
{
    /// <summary>
    /// Values match the server's AdvancedTaskListSortingType; each Description is a localized label key.
    /// </summary>
    [DefaultValue(DueDate)]
    public enum AdvancedTaskListSortingTypeVm
    {
        [Description("MobileId")]
        Id = 0,
        [Description("MobileTitle")]
        Title = 1,
        [Description("MobileOwner")]
        Owner = 2,
        [Description("MobileWorkEffort")]
        WorkEffort = 3,
        [Description("MobileSubtasks")]
        Subtasks = 4,
        [Description("MobilePriority")]
        Priority = 5,
        [Description("MobileRoleAssignee")]
        Assignee = 6,
        [Description("MobileDueDate")]
        DueDate = 7,
        [Description("MobileUpdated")]
        Updated = 8,
        [Description("MobileDistributionDate")]
        DistributionDate = 9
    }

    /// <summary>
    /// Values match the server's AdvancedTaskStatus.
    /// </summary>
    [DefaultValue(Draft)]
    public enum AdvancedTaskStatusVm
    {
        [Description("MobileAll")]
        AllMobile = -100,
        [Description("MobileScheduled")]
        ScheduledTasks = -1,
        [Description("MobileDraft")]
        Draft = 0x1,
        [Description("MobileReady")]
        ReadyToDistribute = 0x2,
        [Description("MobileDistributed")]
        Distributed = 0x4,
        [Description("MobileClosed")]
        Closed = 0x8,
        [Description("MobileReopened")]
        Reopened = 0x10,
        [Description("MobileAwaitingReview")]
        AwaitingReview = 0x20,
        [Description("MobileTemplate")]
        Template = 0x40,
        [Description("MobileClosed")]
        Closed30 = 0x80
    }

    /// <summary>
    /// Values match the server's AdvancedTaskType.
    /// </summary>
    [DefaultValue(All)]
    public enum AdvancedTaskTypeVm
    {
        [Description("MobileAll")]
        All = -1,
        [Description("MobileRoleTask")]
        Roles = 0,
        [Description("MobileUserTask")]
        Users = 1,
        [Description("MobileStoreVisitTask")]
        StoreVisits = 2
    }

    /// <summary>
    /// Values match the server's QuickTaskListSortingType.
    /// </summary>
    [DefaultValue(DueDate)]
    public enum QuickTaskListSortingTypeVm
    {
        [Description("MobileId")]
        Id = 0,
        [Description("MobileTitle")]
        Title = 1,
        [Description("MobileRoleAssignee")]
        Assignee = 2,
        [Description("MobilePriority")]
        Priority = 3,
        [Description("MobileDueDate")]
        DueDate = 4,
        [Description("MobileDistributionDate")]
        DistributionDate = 5
    }

    /// <summary>
    /// Values match the server's QuickTaskListStatus.
    /// </summary>
    [DefaultValue(Distributed)]
    public enum QuickTaskListStatusVm
    {
        [Description("MobileDistributed")]
        Distributed = 0,
        [Description("MobileCompletedInLastThirtyDays")]
        CompletedInLast30Days = 1,
        [Description("MobileClosed")]
        Closed = 2
    }

    /// <summary>
    /// Values match the server's QuickTaskType.
    /// </summary>
    [DefaultValue(All)]
    public enum QuickTaskTypeVm
    {
        [Description("MobileAll")]
        All = -1,
        [Description("MobileRoleTask")]
        Role = 0,
        [Description("MobileUserTask")]
        User = 1,
        [Description("MobileVisitFollowUpTask")]
        VisitFollowUp = 0x2,
        [Description("MobileQuickWalkTask")]
        QuickWalk = 3
    }

    /// <summary>
    /// Values match the server's RecurringTaskListSortingType.
    /// </summary>
    [DefaultValue(Id)]
    public enum RecurringTaskListSortingTypeVm
    {
        [Description("MobileId")]
        Id = 0,
        [Description("MobileTitle")]
        Title = 1,
        [Description("MobileOwner")]
        Owner = 2,
        [Description("MobileWorkEffort")]
        WorkEffort = 3,
        [Description("MobilePriority")]
        Priority = 4,
        [Description("MobileRole")]
        Role = 5,
        [Description("MobileFrequency")]
        Frequency = 6,
        [Description("MobileNextDistribution")]
        NextDist = 7
    }

    /// <summary>
    /// Values match the server's RecurringTaskListStatus.
    /// </summary>
    [DefaultValue(Draft)]
    public enum RecurringTaskListStatusVm
    {
        [Description("MobileDrafts")]
        Draft = 1,
        [Description("MobileActive")]
        Active = 2,
        [Description("MobileOnHold")]
        OnHold = 4,
        [Description("MobileComplete")]
        Complete = 8
    }
}
