/*
 * Holds two settable values, a quick-walk task type and a creating mode, with no behavior.
 */
using ZennoVex.Models.QuickWalks;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.ViewModels.QuickWalks.Create
{
    public class CreateTaskParams
    {
        public QuickWalkTaskType CreatedTaskType { get; set; }
        public CreatingMode CreateTaskMode { get; set; }

    }
}
