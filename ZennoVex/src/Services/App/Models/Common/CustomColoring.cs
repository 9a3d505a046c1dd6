/*
 * A toggle plus color ranges; Ranges starts as an empty list, not null.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Common
{
    public class CustomColoring
    {
        public bool CustomColoringEnabled { get; set; }
        public IList<CustomColoringRange> Ranges { get; set; } = new List<CustomColoringRange>();
    }
}
