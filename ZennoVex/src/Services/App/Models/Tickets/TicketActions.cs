/*
 * Holds one ActionDescription per ticket operation. The operations cover assignment, changes of
 * requester and support group, waiting and resuming, logging time and rating, resolving, closing,
 * reopening and merging, spam and delete with their undo actions, following, and commenting.
 */
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Models.Tickets
{
    public class TicketActions
    {
        public ActionDescription Assign { get; set; }
        public ActionDescription AssignToMe { get; set; }
        public ActionDescription ChangeRequestor { get; set; }
        public ActionDescription ChangeSupportGroup { get; set; }
        public ActionDescription Wait { get; set; }
        public ActionDescription AddTime { get; set; }
        public ActionDescription RateTicket { get; set; }
        public ActionDescription Resume { get; set; }
        public ActionDescription Reopen { get; set; }
        public ActionDescription Resolve { get; set; }
        public ActionDescription Close { get; set; }
        public ActionDescription Merge { get; set; }

        /// <summary>
        /// Spam and Delete each have a matching undo entry right after them.
        /// </summary>
        public ActionDescription Spam { get; set; }
        public ActionDescription UndoSpam { get; set; }
        public ActionDescription Delete { get; set; }
        public ActionDescription UndoDelete { get; set; }
        public ActionDescription Follow { get; set; }
        public ActionDescription UnfollowById { get; set; }
        public ActionDescription AddComment { get; set; }
    }
}
