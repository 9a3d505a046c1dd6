/*
 * Carries a task rating request as JSON: an optional integer rating, a comment, and attachments
 * given as one string rather than a list.
 */
namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTasksRateTaskActionModel
    {
        public ZennoVexApiModelsTasksRateTaskActionModel()
        {
        }

        /// <summary>
        /// All three parameters default to null, so an unset rating stays null rather than becoming
        /// 0.
        /// </summary>
        public ZennoVexApiModelsTasksRateTaskActionModel(int? rating = null, string comment = null, string attachments = null)
        {
            Rating = rating;
            Comment = comment;
            Attachments = attachments;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "rating")]
        public int? Rating { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "attachments")]
        public string Attachments { get; set; }

    }
}
