/*
 * Shared base for actions whose state is a task: it shows the task title, the creator's Name or
 * else FullName, and the due date as the action date.
 */
using System;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Models.DeferredActions.Tasks
{
    public class TaskDeferredActionVm<T> : DeferredActionVm<T> where T : IAbstractTask
    {
        public override string? ActionDataTitle => NewState.Title;

        public override string? ActionDataInfo => StringHelper.Format(AppStrings.FromColonPattern, NewState.Creator?.Name ?? NewState.Creator?.FullName);
        public override DateTime? ActionDate => NewState.DueDate;
    }
}
