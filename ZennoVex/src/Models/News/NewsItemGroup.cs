/*
 * Observable list of news items filed under one date key, for grouped list display.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Helpers;

namespace ZennoVex.Models.News
{
    public class NewsItemGroup : ObservableList<NewsItemVm>
    {
        /// <summary>
        /// Leaves GroupKey at default(DateTime); the key can only be set through the other
        /// constructor, since its setter is private.
        /// </summary>
        public NewsItemGroup()
        {
        }

        public NewsItemGroup(DateTime groupKey, IEnumerable<NewsItemVm> items) : base(items)
        {
            GroupKey = groupKey;
        }

        public DateTime GroupKey { get; private set; }
    }
}
