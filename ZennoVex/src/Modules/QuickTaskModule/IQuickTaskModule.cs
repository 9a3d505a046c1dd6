/*
 * Declares one call that applies a BulkActions choice to a TasksBulkActionModel and returns an
 * untyped object.
 */
using System.Threading.Tasks;
using ZennoVex.Modules.QuickTaskModule.Models;
using ZennoVex.Services.Api.Models;

namespace ZennoVex.Modules.QuickTaskModule
{
    public interface IQuickTaskModule
    {
        Task<object> ExecuteBulkActionAsync(BulkActions action, TasksBulkActionModel model);
    }
}
