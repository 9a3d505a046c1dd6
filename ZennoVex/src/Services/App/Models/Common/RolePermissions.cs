/*
 * One long value per permission area, from global admin to dashboards; this class only stores the
 * numbers and gives them no meaning.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class RolePermissions
    {
        public long Id { get; set; }
        public long GlobalAdmin { get; set; }
        public long BulkEdit { get; set; }
        public long KnowledgeBase { get; set; }
        public long HelpTicket { get; set; }
        public long TaskManagement { get; set; }
        public long UserType { get; set; }
        public long Calendar { get; set; }
        public long LocationManagement { get; set; }
        public long Reporting { get; set; }
        public long Dashboards { get; set; }
    }
}
