/*
 * Comment actions starting at 1, so 0 matches no member; Delete is 2.
 */
using System.ComponentModel;
using ZennoVex.Extensions;

namespace ZennoVex.Models.Common
{
    public enum CommentActionVm
    {
        [Description("MobileEdit")]
        Edit = 1,
        
        [Description("MobileDelete")]
        Delete,
    }
}
