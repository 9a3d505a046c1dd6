namespace ZennoVex.Services.Data.Models.Tasks
{
    using System;

    /// <summary>
    /// This is kinda fake base interface, that is used for generic 
    /// merge logic in service <see cref="T:ZennoVex.Services.App.Services.Tasks.DistributedTaskService"/>
    /// </summary>
    public interface ITaskData : IDeferrableData
    {
        string Title { get; set; }

        string Description { get; set; }

        /// <summary>
        /// The assigned user is stored as a JSON string.
        /// </summary>
        string AssignedUserJson { get; set; }

        int? Priority { get; set; }

        /// <summary>
        /// StartDate and DueDate are nullable because a task may have neither.
        /// </summary>
        DateTimeOffset? StartDate { get; set; }

        DateTimeOffset? DueDate { get; set; }
    }
}
