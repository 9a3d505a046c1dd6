/*
 * Delegate that opens quick walk task creation; its role and user arguments both default to null.
 */
using ZennoVex.Models.Common;

namespace ZennoVex.ViewModels.QuickWalks.Create

{
    public delegate void OpenCreateQuickWalkTask(RoleLevelVm role = null, UserVm user = null);
}
