/*
 * Recurring corporate task whose Status hides the base one. Its icon and label come from StatusInt
 * cast to RecurringTaskStatusVm.
 */
using ZennoVex.Models.Common;
using Xamarin.Forms;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    public class RecurringTaskVm : CorporateTaskVm
    {
        public new RecurringTaskStatusVm Status { get; set; }

        public override ImageSource StatusIcon => ((RecurringTaskStatusVm)StatusInt).GetImageSource();

        public override string StatusLabel => ((RecurringTaskStatusVm)StatusInt).GetStatusLabel();
    }
}
