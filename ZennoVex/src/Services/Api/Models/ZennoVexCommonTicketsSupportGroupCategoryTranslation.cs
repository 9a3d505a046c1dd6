using Newtonsoft.Json;





namespace ZennoVex.Services.Api.Models

{
    ///- Namespace: ZennoVex.Services.Api.Models

    // An object representing the ZennoVexCommonTicketsSupportGroupCategoryTranslation type.

    public class ZennoVexCommonTicketsSupportGroupCategoryTranslation 

    { 

        ///Constructs this type.

        public ZennoVexCommonTicketsSupportGroupCategoryTranslation() 

        { 

        } 

        ///Constructs this type from the given property values.<br /><param name="Id">The value to assign the .Id property.</param><param name="Name">The value to assign the .Name property.</param><param name="NameTranslationId">The value to assign the .NameTranslationId property.</param><param name="Description">The value to assign the .Description property.</param><param name="DescriptionTranslationId">The value to assign the .DescriptionTranslationId property.</param><param name="OriginalName">The value to assign the .OriginalName property.</param>

        public ZennoVexCommonTicketsSupportGroupCategoryTranslation(long? id = null, string name = null, long? nameTranslationId = null, string description = null, long? descriptionTranslationId = null, string originalName = null) 

        { 

            // Every value defaults to null. Name and Description each pair with their own
            // translation id, name_Translation_Id and description_Translation_Id, which use
            // underscore names on the wire. OriginalName is kept as its own field, apart from
            // Name, so the two can differ.
            this.Id = id; this.Name = name; this.NameTranslationId = nameTranslationId; this.Description = description; this.DescriptionTranslationId = descriptionTranslationId; this.OriginalName = originalName; 

        } 

        ///An integer value specifying the .Id property for this ZennoVexCommonTicketsSupportGroupCategoryTranslation instance.

        [JsonProperty(PropertyName="id")]

        public long? Id { get; set; }

        ///A string value specifying the .Name property for this ZennoVexCommonTicketsSupportGroupCategoryTranslation instance.

        [JsonProperty(PropertyName="name")]

        public string Name { get; set; }

        ///An integer value specifying the .NameTranslationId property for this ZennoVexCommonTicketsSupportGroupCategoryTranslation instance.

        [JsonProperty(PropertyName="name_Translation_Id")]

        public long? NameTranslationId { get; set; }

        ///A string value specifying the .Description property for this ZennoVexCommonTicketsSupportGroupCategoryTranslation instance.

        [JsonProperty(PropertyName="description")]

        public string Description { get; set; }

        ///An integer value specifying the .DescriptionTranslationId property for this ZennoVexCommonTicketsSupportGroupCategoryTranslation instance.

        [JsonProperty(PropertyName="description_Translation_Id")]

        public long? DescriptionTranslationId { get; set; }

        ///A string value specifying the .OriginalName property for this ZennoVexCommonTicketsSupportGroupCategoryTranslation instance.

        [JsonProperty(PropertyName="originalName")]

        public string OriginalName { get; set; }

    }

}
