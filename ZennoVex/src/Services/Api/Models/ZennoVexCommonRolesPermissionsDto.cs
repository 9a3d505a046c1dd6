namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// permissions
    /// </summary>
    public class ZennoVexCommonRolesPermissionsDto
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonRolesPermissionsDto class.
        /// </summary>
        public ZennoVexCommonRolesPermissionsDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonRolesPermissionsDto class.
        /// </summary>
        /// <param name="globalAdmin">Id</param>
        /// <param name="knowledgeBase">Id</param>
        /// <param name="helpTicket">Id</param>
        /// <param name="taskManagement">Id</param>
        /// <param name="userType">Id</param>
        /// <param name="calendar">Id</param>
        /// <param name="locationManagement">Id</param>
        /// <param name="dashboards">Id</param>
        /// <param name="reporting">Id</param>
        public ZennoVexCommonRolesPermissionsDto(long? id = default(long?), long? globalAdmin = default(long?), long? knowledgeBase = default(long?), long? helpTicket = default(long?), long? taskManagement = default(long?), long? userType = default(long?), long? calendar = default(long?), long? locationManagement = default(long?), long? dashboards = default(long?), long? reporting = default(long?))
        {
            // Every permission is a nullable long, not a bool; null means the service sent
            // nothing, which is different from zero.
            Id = id;
            GlobalAdmin = globalAdmin;
            KnowledgeBase = knowledgeBase;
            HelpTicket = helpTicket;
            TaskManagement = taskManagement;
            // UserType sits with the permission fields and follows the same nullable long rule.
            UserType = userType;
            Calendar = calendar;
            LocationManagement = locationManagement;
            Dashboards = dashboards;
            Reporting = reporting;
        }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "globalAdmin")]
        public long? GlobalAdmin { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "knowledgeBase")]
        public long? KnowledgeBase { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "helpTicket")]
        public long? HelpTicket { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "taskManagement")]
        public long? TaskManagement { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "userType")]
        public long? UserType { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "calendar")]
        public long? Calendar { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "locationManagement")]
        public long? LocationManagement { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "dashboards")]
        public long? Dashboards { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "reporting")]
        public long? Reporting { get; set; }
    }
}
