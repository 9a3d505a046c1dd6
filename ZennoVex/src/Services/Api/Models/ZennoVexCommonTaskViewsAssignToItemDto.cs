using Newtonsoft.Json;





namespace ZennoVex.Services.Api.Models

{
    ///- Namespace: ZennoVex.Services.Api.Models

    // An object representing the ZennoVexCommonTaskViewsAssignToItemDto type.

    public class ZennoVexCommonTaskViewsAssignToItemDto 

    { 

        ///Constructs this type.

        public ZennoVexCommonTaskViewsAssignToItemDto() 

        { 

        } 

        ///Constructs this type from the given property values.<br /><param name="Id">The value to assign the .Id property.</param><param name="Name">The value to assign the .Name property.</param>

        public ZennoVexCommonTaskViewsAssignToItemDto(long? id = null, string name = null) 

        { 

            // Id stays null when the field is absent, so a missing id cannot be told apart from an
            // unset one by a default of zero. This type carries only an id and a display name.
            this.Id = id; this.Name = name; 

        } 

        ///An integer value specifying the .Id property for this ZennoVexCommonTaskViewsAssignToItemDto instance.

        [JsonProperty(PropertyName="id")]

        public long? Id { get; set; }

        ///A string value specifying the .Name property for this ZennoVexCommonTaskViewsAssignToItemDto instance.

        [JsonProperty(PropertyName="name")]

        public string Name { get; set; }

    }

}
