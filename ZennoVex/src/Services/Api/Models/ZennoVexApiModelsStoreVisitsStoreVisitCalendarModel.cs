/*
 * Holds one store visit as a calendar entry: where and by whom it is conducted, start and end
 * times, a numeric status with a text form, the attached custom form object, a title and the
 * creator, conductor and receiver ids. Newtonsoft maps each property to the camelCase key in its
 * attribute. When deserializing, it uses the public parameterless constructor and then fills
 * values through the setters.
 */
using Newtonsoft.Json;

using System;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsStoreVisitsStoreVisitCalendarModel
    {
        public ZennoVexApiModelsStoreVisitsStoreVisitCalendarModel()
        {
        }

        /// <summary>
        /// Builds an entry in code. Every argument is optional and defaults to null, so any
        /// argument left out leaves its property null.
        /// </summary>
        public ZennoVexApiModelsStoreVisitsStoreVisitCalendarModel(long? id = default, string locationName = null, string conductor = null, DateTime? start = default, DateTime? end = default, int? status = default, string statusStr = null, ZennoVexApiModelsStoreVisitsCustomFormModel customForm = null, string title = null, long? creatorId = default, long? conductorId = default, long? receiverId = default, DateTime? conductedOn = default)
        {
            Id = id;
            LocationName = locationName;
            Conductor = conductor;
            Start = start;
            End = end;
            Status = status;
            StatusStr = statusStr;
            CustomForm = customForm;
            Title = title;
            CreatorId = creatorId;
            ConductorId = conductorId;
            ReceiverId = receiverId;
            ConductedOn = conductedOn;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }

        [JsonProperty(PropertyName = "conductor")]
        public string Conductor { get; set; }

        [JsonProperty(PropertyName = "start")]
        public DateTime? Start { get; set; }

        [JsonProperty(PropertyName = "end")]
        public DateTime? End { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int? Status { get; set; }

        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; set; }

        [JsonProperty(PropertyName = "customForm")]
        public ZennoVexApiModelsStoreVisitsCustomFormModel CustomForm { get; set; }

        /// <summary>
        /// The private setter keeps Title read-only outside the class. Only this constructor and
        /// Newtonsoft can assign it; Newtonsoft can write a non-public setter on a property marked
        /// with JsonProperty.
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; private set; }

        [JsonProperty(PropertyName = "creatorId")]
        public long? CreatorId { get; set; }

        [JsonProperty(PropertyName = "conductorId")]
        public long? ConductorId { get; set; }

        [JsonProperty(PropertyName = "receiverId")]
        public long? ReceiverId { get; set; }

        [JsonProperty(PropertyName = "conductedOn")]
        public DateTime? ConductedOn { get; set; }
    }
}
