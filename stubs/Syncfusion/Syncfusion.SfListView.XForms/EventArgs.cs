// Stand-in for the event arguments of Syncfusion's SfListView.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class ItemTappedEventArgs : EventArgs
    {
        public object ItemData { get; set; }

        public ItemType ItemType { get; set; }

        public Point Position { get; set; }

        public bool Handled { get; set; }
    }

    public class ItemHoldingEventArgs : EventArgs
    {
        public object ItemData { get; set; }

        public ItemType ItemType { get; set; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }

    public class ItemAppearingEventArgs : EventArgs
    {
        public ItemAppearingEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        public object ItemData { get; }
    }

    public class ItemDisappearingEventArgs : EventArgs
    {
        public ItemDisappearingEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        public object ItemData { get; }
    }

    public class QueryItemSizeEventArgs : EventArgs
    {
        public object ItemData { get; set; }

        public int ItemIndex { get; set; }

        public double ItemSize { get; set; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// Empty in this stub; the real arguments carry the list's new scroll state, such as dragging
    /// or idle.
    /// </summary>
    public class ScrollStateChangedEventArgs : EventArgs
    {
    }

    public class SwipeStartedEventArgs : EventArgs
    {
        public object ItemData { get; set; }

        public bool Cancel { get; set; }
    }
}
