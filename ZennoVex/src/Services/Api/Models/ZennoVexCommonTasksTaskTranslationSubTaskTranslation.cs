using Newtonsoft.Json;





namespace ZennoVex.Services.Api.Models

{
    ///- Namespace: ZennoVex.Services.Api.Models

    // An object representing the ZennoVexCommonTasksTaskTranslationSubTaskTranslation type.

    public class ZennoVexCommonTasksTaskTranslationSubTaskTranslation 

    { 

        ///Constructs this type.

        public ZennoVexCommonTasksTaskTranslationSubTaskTranslation() 

        { 

        } 

        ///Constructs this type from the given property values.<br /><param name="Id">The value to assign the .Id property.</param><param name="Title">The value to assign the .Title property.</param><param name="TitleTranslationId">The value to assign the .TitleTranslationId property.</param><param name="OriginalSubtaskTitle">The value to assign the .OriginalSubtaskTitle property.</param><param name="Description">The value to assign the .Description property.</param><param name="DescriptionTranslationId">The value to assign the .DescriptionTranslationId property.</param>

        public ZennoVexCommonTasksTaskTranslationSubTaskTranslation(long? id = null, string title = null, long? titleTranslationId = null, string originalSubtaskTitle = null, string description = null, long? descriptionTranslationId = null) 

        { 

            // Every argument defaults to null, so a partial call leaves the other properties null;
            // Newtonsoft.Json writes those as JSON nulls unless the serializer settings ignore
            // nulls. Title and Description sit beside their own translation ids,
            // title_Translation_Id and description_Translation_Id, so each text can be matched to
            // its translation record. OriginalSubtaskTitle is a separate field from Title, so
            // changing one never changes the other.
            this.Id = id; this.Title = title; this.TitleTranslationId = titleTranslationId; this.OriginalSubtaskTitle = originalSubtaskTitle; this.Description = description; this.DescriptionTranslationId = descriptionTranslationId; 

        } 

        ///An integer value specifying the .Id property for this ZennoVexCommonTasksTaskTranslationSubTaskTranslation instance.

        [JsonProperty(PropertyName="id")]

        public long? Id { get; set; }

        ///A string value specifying the .Title property for this ZennoVexCommonTasksTaskTranslationSubTaskTranslation instance.

        [JsonProperty(PropertyName="title")]

        public string Title { get; set; }

        ///An integer value specifying the .TitleTranslationId property for this ZennoVexCommonTasksTaskTranslationSubTaskTranslation instance.

        [JsonProperty(PropertyName="title_Translation_Id")]

        public long? TitleTranslationId { get; set; }

        ///A string value specifying the .OriginalSubtaskTitle property for this ZennoVexCommonTasksTaskTranslationSubTaskTranslation instance.

        [JsonProperty(PropertyName="originalSubtaskTitle")]

        public string OriginalSubtaskTitle { get; set; }

        ///A string value specifying the .Description property for this ZennoVexCommonTasksTaskTranslationSubTaskTranslation instance.

        [JsonProperty(PropertyName="description")]

        public string Description { get; set; }

        ///An integer value specifying the .DescriptionTranslationId property for this ZennoVexCommonTasksTaskTranslationSubTaskTranslation instance.

        [JsonProperty(PropertyName="description_Translation_Id")]

        public long? DescriptionTranslationId { get; set; }

    }

}
