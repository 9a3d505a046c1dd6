using Newtonsoft.Json;





namespace ZennoVex.Services.Api.Models

{
    ///- Namespace: ZennoVex.Services.Api.Models

    // An object representing the UpdateFollowerModel type.

    public class UpdateFollowerModel 

    { 

        ///Constructs this type.

        public UpdateFollowerModel() 

        { 

        } 

        ///Constructs this type from the given property values.<br /><param name="TicketIds">The value to assign the .TicketIds property.</param><param name="FollowerId">The value to assign the .FollowerId property.</param>

        public UpdateFollowerModel(System.Collections.Generic.IList<long?> ticketIds = null, long? followerId = null) 

        { 

            // Ticket ids are nullable longs, so the list may hold null entries. One follower id
            // applies to every ticket in the list. A null list serializes as a JSON null.
            this.TicketIds = ticketIds; this.FollowerId = followerId; 

        } 

        ///A list of nullable integer values specifying the .TicketIds property for this UpdateFollowerModel instance.

        [JsonProperty(PropertyName="ticketIds")]

        public System.Collections.Generic.IList<long?> TicketIds { get; set; }

        ///An integer value specifying the .FollowerId property for this UpdateFollowerModel instance.

        [JsonProperty(PropertyName="followerId")]

        public long? FollowerId { get; set; }

    }

}
