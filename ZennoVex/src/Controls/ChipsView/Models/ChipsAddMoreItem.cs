/*
 * Adds nothing to ChipsLabelItem; only its type sets this chip apart from a plain label chip.
 */
namespace ZennoVex.Controls.ChipsView.Models
{
    public class ChipsAddMoreItem : ChipsLabelItem
    {
    }
}
