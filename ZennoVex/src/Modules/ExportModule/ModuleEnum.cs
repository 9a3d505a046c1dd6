/*
 * Numbers the task-related modules with explicit values, so reordering members does not change any
 * number.
 */
namespace ZennoVex.Modules.ExportModule
{
    public enum ModuleEnum
    {
        /// <summary>
        /// Zero, so default(ModuleEnum) and an unset field read as None.
        /// </summary>
        None = 0,
        QuickTaskModule = 1,
        TeamTaskModule = 2,
        DistributedTaskModule = 3,
        CorporateTaskModule = 4,
        ValidationTaskModule = 5,
        StoreVisitModule = 6,
        KnowledgeBaseModule = 7,
        TicketModule = 8,
        RecurringTasksModule = 9
    }
}
