using Xunit;
using ZennoVex.Controls.ViewCells;

namespace ZennoVex.Tests.Views
{
    public class SelectableViewCellTests
    {
        /// <summary>
        /// Every cell of a selector list binds the same SelectedItem; only the cell whose own item
        /// it is shows as selected, and it clears again when another item is chosen.
        /// </summary>
        [Fact]
        public void Cell_is_selected_only_while_the_selected_item_is_its_own_item()
        {
            var ownItem = new object();
            var otherItem = new object();
            var cell = new SelectableViewCell { BindingContext = ownItem };

            cell.SelectedItem = otherItem;
            Assert.False(cell.IsSelected);

            cell.SelectedItem = ownItem;
            Assert.True(cell.IsSelected);

            cell.SelectedItem = otherItem;
            Assert.False(cell.IsSelected);
        }
    }
}
