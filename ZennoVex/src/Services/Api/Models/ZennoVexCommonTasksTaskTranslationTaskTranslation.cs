using Newtonsoft.Json;





namespace ZennoVex.Services.Api.Models

{
    ///- Namespace: ZennoVex.Services.Api.Models

    // An object representing the ZennoVexCommonTasksTaskTranslationTaskTranslation type.

    public class ZennoVexCommonTasksTaskTranslationTaskTranslation 

    { 

        ///Constructs this type.

        public ZennoVexCommonTasksTaskTranslationTaskTranslation() 

        { 

        } 

        ///Constructs this type from the given property values.<br /><param name="Id">The value to assign the .Id property.</param><param name="Title">The value to assign the .Title property.</param><param name="TitleTranslationId">The value to assign the .TitleTranslationId property.</param><param name="Description">The value to assign the .Description property.</param><param name="DescriptionTranslationId">The value to assign the .DescriptionTranslationId property.</param>

        public ZennoVexCommonTasksTaskTranslationTaskTranslation(long? id = null, string title = null, long? titleTranslationId = null, string description = null, long? descriptionTranslationId = null) 

        { 

            // The arguments are assigned in the same order as the parameters, and any that are
            // left out stay null. The translation ids use the service's underscore field names,
            // title_Translation_Id and description_Translation_Id, not camelCase, so renaming a
            // JsonProperty silently drops that value on deserialization. Unlike the subtask
            // translation, this type carries no original title.
            this.Id = id; this.Title = title; this.TitleTranslationId = titleTranslationId; this.Description = description; this.DescriptionTranslationId = descriptionTranslationId; 

        } 

        ///An integer value specifying the .Id property for this ZennoVexCommonTasksTaskTranslationTaskTranslation instance.

        [JsonProperty(PropertyName="id")]

        public long? Id { get; set; }

        ///A string value specifying the .Title property for this ZennoVexCommonTasksTaskTranslationTaskTranslation instance.

        [JsonProperty(PropertyName="title")]

        public string Title { get; set; }

        ///An integer value specifying the .TitleTranslationId property for this ZennoVexCommonTasksTaskTranslationTaskTranslation instance.

        [JsonProperty(PropertyName="title_Translation_Id")]

        public long? TitleTranslationId { get; set; }

        ///A string value specifying the .Description property for this ZennoVexCommonTasksTaskTranslationTaskTranslation instance.

        [JsonProperty(PropertyName="description")]

        public string Description { get; set; }

        ///An integer value specifying the .DescriptionTranslationId property for this ZennoVexCommonTasksTaskTranslationTaskTranslation instance.

        [JsonProperty(PropertyName="description_Translation_Id")]

        public long? DescriptionTranslationId { get; set; }

    }

}
