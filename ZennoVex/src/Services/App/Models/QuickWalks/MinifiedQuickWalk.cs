/*
 * Has the same members as QuickWalk and adds nothing, giving a separate type for the same shape.
 */
namespace ZennoVex.Services.App.Models.QuickWalks
{
    public class MinifiedQuickWalk : QuickWalk
    {
    }
}
