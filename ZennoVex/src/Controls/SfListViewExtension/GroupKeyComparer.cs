/*
 * Orders SfListView groups by the GroupKey of each group's first item, read through the group's
 * ItemList property by reflection. If the property can't be read, or either first item is not an
 * IGroupVm, the pair compares as 0 and keeps its relative order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.DataSource.Extensions;

namespace ZennoVex.Controls.SfListViewExtension
{
    public class GroupKeyComparer : IComparer<GroupResult>
    {

        public int Compare(GroupResult left, GroupResult right)
        {
            // NonPublic is included so that ItemList can be found even when it isn't public. The
            // lookup runs on every comparison.
            var groupItemsProperty = typeof(GroupResult).GetProperty("ItemList",
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            if (groupItemsProperty != null && groupItemsProperty.CanRead)
            {
                var leftItems = groupItemsProperty.GetValue(left) as List<object>;
                var rightItems = groupItemsProperty.GetValue(right) as List<object>;

                // Both sides must be IGroupVm; an empty group's FirstOrDefault is null and fails
                // this test.
                if (leftItems?.FirstOrDefault() is IGroupVm && rightItems?.FirstOrDefault() is IGroupVm)
                {
                    var leftKey = ((IGroupVm)leftItems.FirstOrDefault()).GroupKey;
                    var rightKey = ((IGroupVm)rightItems.FirstOrDefault()).GroupKey;

                    // Equal keys compare as 0: keys 3 and 3 compare as
                    // 0.
                    return leftKey < rightKey ? -1 : leftKey > rightKey ? 1 : 0;
                }
            }

            return 0;
        }
    }
}
