/*
 * Describes a store visit as returned for calendar display. It follows the calendar model but
 * gives the custom form, conductor, receiver and location as plain strings, and adds an all-day
 * flag and a completion percent. Every property is nullable, so a key missing from the JSON leaves
 * null rather than zero or false.
 */
using Newtonsoft.Json;

using System;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsStoreVisitsStoreVisitCalendarResponseModel
    {
        public ZennoVexApiModelsStoreVisitsStoreVisitCalendarResponseModel()
        {
        }

        /// <summary>
        /// All parameters are optional and default to null. The constructor only copies them into
        /// the properties of the same name, so it applies no checks or defaults of its own.
        /// </summary>
        public ZennoVexApiModelsStoreVisitsStoreVisitCalendarResponseModel(long? id = default, long? creatorId = default, DateTime? start = default, DateTime? end = default, string customForm = null, string conductor = null, string receiver = null, long? conductorId = default, long? receiverId = default, DateTime? conductedOn = default, string location = null, string statusStr = null, int? status = default, bool? isAllDay = default, double? percentComplete = default)
        {
            Id = id;
            CreatorId = creatorId;
            Start = start;
            End = end;
            CustomForm = customForm;
            Conductor = conductor;
            Receiver = receiver;
            ConductorId = conductorId;
            ReceiverId = receiverId;
            ConductedOn = conductedOn;
            Location = location;
            StatusStr = statusStr;
            Status = status;
            IsAllDay = isAllDay;
            PercentComplete = percentComplete;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "creatorId")]
        public long? CreatorId { get; set; }

        [JsonProperty(PropertyName = "start")]
        public DateTime? Start { get; set; }

        [JsonProperty(PropertyName = "end")]
        public DateTime? End { get; set; }

        /// <summary>
        /// Here customForm is a string, while the calendar model types the same key as a form
        /// object. A JSON object under this key cannot be read into this property.
        /// </summary>
        [JsonProperty(PropertyName = "customForm")]
        public string CustomForm { get; set; }

        [JsonProperty(PropertyName = "conductor")]
        public string Conductor { get; set; }

        [JsonProperty(PropertyName = "receiver")]
        public string Receiver { get; set; }

        [JsonProperty(PropertyName = "conductorId")]
        public long? ConductorId { get; set; }

        [JsonProperty(PropertyName = "receiverId")]
        public long? ReceiverId { get; set; }

        [JsonProperty(PropertyName = "conductedOn")]
        public DateTime? ConductedOn { get; set; }

        [JsonProperty(PropertyName = "location")]
        public string Location { get; set; }

        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int? Status { get; set; }

        /// <summary>
        /// Nullable, so an absent isAllDay stays distinct from an explicit false.
        /// </summary>
        [JsonProperty(PropertyName = "isAllDay")]
        public bool? IsAllDay { get; set; }

        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }
    }
}
