/*
 * Base for knowledge-base list entries, holding a numeric Id, a Title, and the GroupKey and
 * GroupName grouping fields, with GroupName empty by default.
 */
using ZennoVex.Controls.SfListViewExtension;

namespace ZennoVex.Models.KnowledgeBase
{
    public class KbItemVm : Common.BaseVm, IGroupVm
    {
        public long Id { get; set; }

        public string Title { get; set; }

        public int GroupKey { get; set; }

        public string GroupName { get; set; } = string.Empty;
    }
}
