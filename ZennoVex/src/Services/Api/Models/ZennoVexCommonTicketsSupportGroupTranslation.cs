using Newtonsoft.Json;





namespace ZennoVex.Services.Api.Models

{
    ///- Namespace: ZennoVex.Services.Api.Models

    // An object representing the ZennoVexCommonTicketsSupportGroupTranslation type.

    public class ZennoVexCommonTicketsSupportGroupTranslation 

    { 

        ///Constructs this type.

        public ZennoVexCommonTicketsSupportGroupTranslation() 

        { 

        } 

        ///Constructs this type from the given property values.<br /><param name="Id">The value to assign the .Id property.</param><param name="Name">The value to assign the .Name property.</param><param name="NameTranslationId">The value to assign the .NameTranslationId property.</param><param name="Description">The value to assign the .Description property.</param><param name="DescriptionTranslationId">The value to assign the .DescriptionTranslationId property.</param>

        public ZennoVexCommonTicketsSupportGroupTranslation(long? id = null, string name = null, long? nameTranslationId = null, string description = null, long? descriptionTranslationId = null) 

        { 

            // The fields are the same as in the category translation but without OriginalName. The
            // underscore names in the translation id fields must match the service exactly, or
            // those ids stay null after deserialization.
            this.Id = id; this.Name = name; this.NameTranslationId = nameTranslationId; this.Description = description; this.DescriptionTranslationId = descriptionTranslationId; 

        } 

        ///An integer value specifying the .Id property for this ZennoVexCommonTicketsSupportGroupTranslation instance.

        [JsonProperty(PropertyName="id")]

        public long? Id { get; set; }

        ///A string value specifying the .Name property for this ZennoVexCommonTicketsSupportGroupTranslation instance.

        [JsonProperty(PropertyName="name")]

        public string Name { get; set; }

        ///An integer value specifying the .NameTranslationId property for this ZennoVexCommonTicketsSupportGroupTranslation instance.

        [JsonProperty(PropertyName="name_Translation_Id")]

        public long? NameTranslationId { get; set; }

        ///A string value specifying the .Description property for this ZennoVexCommonTicketsSupportGroupTranslation instance.

        [JsonProperty(PropertyName="description")]

        public string Description { get; set; }

        ///An integer value specifying the .DescriptionTranslationId property for this ZennoVexCommonTicketsSupportGroupTranslation instance.

        [JsonProperty(PropertyName="description_Translation_Id")]

        public long? DescriptionTranslationId { get; set; }

    }

}
