/*
 * Bulk task operations with fixed values: Assign 0, SetDueDate 1, Delete 2.
 */
namespace ZennoVex.Modules.QuickTaskModule.Models
{
    public enum BulkActions
    {
        Assign = 0,
        SetDueDate = 1,
        Delete = 2
    }
}
