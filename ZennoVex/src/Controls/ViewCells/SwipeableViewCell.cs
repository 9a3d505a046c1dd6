/*
 * A selectable cell with LeftSwipe and RightSwipe events. OnLeftSwipe and OnRightSwipe raise these
 * events with the cell as sender, ignoring the sender passed in.
 */
using System;

namespace ZennoVex.Controls.ViewCells
{
    public class SwipeableViewCell : SelectableViewCell
    {
        public event EventHandler LeftSwipe;
        public void OnLeftSwipe(object sender, EventArgs e)
        {
            LeftSwipe?.Invoke(this, e);
        }
        public event EventHandler RightSwipe;
        public void OnRightSwipe(object sender, EventArgs e)
        {
            RightSwipe?.Invoke(this, e);
        }
    }
}
