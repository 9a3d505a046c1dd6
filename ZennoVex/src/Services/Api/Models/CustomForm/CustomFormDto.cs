/*
 * Json.NET contracts for custom forms and their answers, plus the request and response shapes used
 * when answers are submitted or conducted. Each JsonProperty string fixes the JSON key, so the C#
 * names can change without changing the JSON, but the attribute strings cannot. An answer set
 * (CustomFormAnswersDto) holds one CustomFieldValueDto per field. Two separate submission paths
 * exist. CustomFormAnswersSubmissionDto carries CustomFieldSubmissionValueV1Dto items.
 * CustomFormConductFieldDto carries CustomFieldSubmissionValueDto items tied to a store visit and
 * is answered by CustomFormConductFieldResponseDto. The classes hold no logic and do no
 * conversion.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.CustomForm
{
    /// <summary>
    /// The common shape of one field's answer. A scalar answer sits in Value and a multi-choice
    /// answer in SelectedIds, with ValueText kept beside them. Nothing here keeps the three
    /// consistent with each other.
    /// </summary>
    public class BaseCustomFieldValueDto
    {
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }
        
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
        
        /// <summary>
        /// Has no initializer, so it stays null when the JSON omits the key rather than becoming an
        /// empty list.
        /// </summary>
        [JsonProperty(PropertyName = "selectedIds")]
        public IList<string> SelectedIds { get; set; }
        
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        
        [JsonProperty(PropertyName = "fieldType")]
        public string FieldType { get; set; }
        
        [JsonProperty(PropertyName = "valueText")]
        public string ValueText { get; set; }
    }
    
    /// <summary>
    /// Extends the base answer with translation, section, history and status data. Deserializing
    /// the same JSON into the base type keeps only the base keys.
    /// </summary>
    public class CustomFieldValueDto : BaseCustomFieldValueDto
    {
        /// <summary>
        /// This key is not camelCase like the others, and serialization writes it exactly as
        /// spelled here.
        /// </summary>
        [JsonProperty(PropertyName = "name_Translation_Id")]
        public long? NameTranslationId { get; set; }

        [JsonProperty(PropertyName = "original")]
        public string Original { get; set; }
        
        [JsonProperty(PropertyName = "formFieldId")]
        public long? FormFieldId { get; set; }
        
        [JsonProperty(PropertyName = "valueType")]
        public string ValueType { get; set; }
    
        [JsonProperty(PropertyName = "previousValues")]
        public IList<ZennoVexCommonCustomFormsCustomFieldValueSimpleDto> PreviousValues { get; set; }
    
        /// <summary>
        /// The private setter is still filled on deserialization, because Json.NET uses non-public
        /// setters on members marked JsonProperty. Other code can only read it, so an instance
        /// built in code keeps it null.
        /// </summary>
        [JsonProperty(PropertyName = "isCompleted")]
        public bool? IsCompleted { get; private set; }
    
        /// <summary>
        /// Non-nullable, unlike IsCompleted. A missing key reads as false, and serialization writes
        /// false, never null.
        /// </summary>
        [JsonProperty(PropertyName = "isSubmitted")]
        public bool IsSubmitted { get; set; }
        
        [JsonProperty(PropertyName = "sectionName")]
        public string SectionName { get; set; }
        
        [JsonProperty(PropertyName = "sectionId")]
        public long? SectionId { get; set; }
        
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }
        
        [JsonProperty(PropertyName = "isHidden")]
        public bool? IsHidden { get; set; }
        
        [JsonProperty(PropertyName = "hasPreviousAnswers")]
        public bool? HasPreviousAnswers { get; set; }
    }
    
    /// <summary>
    /// One response to a form. FormGuid points at the form's Guid, and CustomFieldsValues holds the
    /// per-field answers. The nested objects describe the task, location, store visit and support
    /// group the response belongs to.
    /// </summary>
    public class CustomFormAnswersDto
    {
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }
        
        /// <summary>
        /// An int?, while the other numeric ids in this file are long?.
        /// </summary>
        [JsonProperty(PropertyName = "generatedId")]
        public int? GeneratedId { get; set; }
        
        [JsonProperty(PropertyName = "formGuid")]
        public string FormGuid { get; set; }
        
        [JsonProperty(PropertyName = "userIp")]
        public string UserIp { get; set; }
        
        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }
        
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }
        
        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }
        
        [JsonProperty(PropertyName = "customFieldsValues")]
        public IList<CustomFieldValueDto> CustomFieldsValues { get; set; }
        
        [JsonProperty(PropertyName = "formType")]
        public string FormType { get; set; }
        
        [JsonProperty(PropertyName = "supportGroup")]
        public ZennoVexCommonDtoTicketsSupportGroupDto SupportGroup { get; set; }
    
        [JsonProperty(PropertyName = "creatorStr")]
        public string CreatorStr { get; set; }
    
        [JsonProperty(PropertyName = "preDistributedTask")]
        public ZennoVex2DtoTasksPreDistributedTaskDto PreDistributedTask { get; set; }
    
        [JsonProperty(PropertyName = "taskAssignee")]
        public ZennoVexCommonCoreUserDto TaskAssignee { get; set; }
    
        /// <summary>
        /// TaskLocation and Location share a type but come from separate keys, and neither is
        /// derived from the other.
        /// </summary>
        [JsonProperty(PropertyName = "taskLocation")]
        public ZennoVexCommonLocationsLocationDto TaskLocation { get; set; }
    
        [JsonProperty(PropertyName = "location")]
        public ZennoVexCommonLocationsLocationDto Location { get; set; }
        
        [JsonProperty(PropertyName = "storeVisit")]
        public ZennoVexCommonStoreVisitsStoreVisitDto StoreVisit { get; set; }
        
        [JsonProperty(PropertyName = "languageIsoCode")]
        public string LanguageIsoCode { get; set; }
        
        [JsonProperty(PropertyName = "languageName")]
        public string LanguageName { get; set; }
        
        /// <summary>
        /// Nullable, so an absent score stays null and is not confused with a real 0.
        /// </summary>
        [JsonProperty(PropertyName = "averageScore")]
        public double? AverageScore { get; set; }
    }
    
    /// <summary>
    /// The body for sending answers. Guid and FormGuid sit next to the list of field values.
    /// </summary>
    public class CustomFormAnswersSubmissionDto
    {
        [JsonProperty(PropertyName = "customFieldsValues")]
        public IList<CustomFieldSubmissionValueV1Dto> CustomFieldsValues { get; set; }
        
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }
        
        [JsonProperty(PropertyName = "formGuid")]
        public string FormGuid { get; set; }
    }
    
    /// <summary>
    /// Item of the submission list, keyed on the wire by "guid" and "formFieldId".
    /// </summary>
    public class CustomFieldSubmissionValueV1Dto
    {
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
        
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }
        
        [JsonProperty(PropertyName = "formFieldId")]
        public long? FormFieldId { get; set; }
        
        [JsonProperty(PropertyName = "isSubmitted")]
        public bool IsSubmitted { get; set; }
        
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }
    }
    
    /// <summary>
    /// Sends field values for the store visit named by StoreVisitId.
    /// </summary>
    public class CustomFormConductFieldDto
    {
        [JsonProperty(PropertyName = "storeVisitId")]
        public long? StoreVisitId { get; set; }
        
        [JsonProperty(PropertyName = "customFieldsValues")]
        public IList<CustomFieldSubmissionValueDto> CustomFieldsValues { get; set; }
    }
    
    /// <summary>
    /// Its C# names match CustomFieldSubmissionValueV1Dto, but its keys are "fieldGuid" and
    /// "fieldId". Copying values between the two types by property name therefore yields different
    /// JSON.
    /// </summary>
    public class CustomFieldSubmissionValueDto
    {
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; } 
        
        [JsonProperty(PropertyName = "fieldGuid")]
        public string Guid { get; set; }
        
        [JsonProperty(PropertyName = "fieldId")]
        public long? FormFieldId { get; set; }
        
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }
    }
    
    /// <summary>
    /// Score and PercentCompleted are non-nullable doubles. A missing "percentCompleted" therefore
    /// reads as 0.0, the same as a real zero.
    /// </summary>
    public class CustomFormConductFieldResponseDto
    {
        [JsonProperty(PropertyName = "score")]
        public double Score { get; set; }
        
        [JsonProperty(PropertyName = "percentCompleted")]
        public double PercentCompleted { get; set; }
        
        [JsonProperty(PropertyName = "hasAverageScore")]
        public bool? HasAverageScore { get; set; }
        
        /// <summary>
        /// Kept as the raw number from the JSON, and nothing here interprets it.
        /// </summary>
        [JsonProperty(PropertyName = "taskCreationResult")]
        public int? TaskCreationResult { get; set; }
    }
    
    /// <summary>
    /// TaskAdded is non-nullable, so it is false when the reply omits it.
    /// </summary>
    public class CustomFormConductingResponseDto
    {
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }
        
        [JsonProperty(PropertyName = "taskAdded")]
        public bool TaskAdded { get; set; }
    }

    /// <summary>
    /// Marked Obsolete, so code that references it gets a warning. It carries a whole form:
    /// metadata, version data, sections, fields, settings and translations.
    /// </summary>
    [Obsolete]
    public class CustomFormDto
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }
        
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }
        
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
    
        /// <summary>
        /// Like Updated, UpdatedTime, Created, CreatedTime, VersionName, NextVersionName and
        /// Status, this has a private setter. It is filled only from JSON, so re-serializing an
        /// instance sends back what was received.
        /// </summary>
        [JsonProperty(PropertyName = "typeStr")]
        public string TypeStr { get; private set; }
    
        /// <summary>
        /// The class does not compute Updated or UpdatedTime from this DateTime. All three come
        /// from the JSON independently.
        /// </summary>
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }
    
        [JsonProperty(PropertyName = "updated")]
        public string Updated { get; private set; }
    
        [JsonProperty(PropertyName = "updatedTime")]
        public string UpdatedTime { get; private set; }
    
        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }
    
        [JsonProperty(PropertyName = "created")]
        public string Created { get; private set; }
    
        [JsonProperty(PropertyName = "createdTime")]
        public string CreatedTime { get; private set; }

        [JsonProperty(PropertyName = "updatedByStr")]
        public string UpdatedByStr { get; set; }
        
        [JsonProperty(PropertyName = "createdByStr")]
        public string CreatedByStr { get; set; }
        
        [JsonProperty(PropertyName = "creatorId")]
        public long? CreatorId { get; set; }
        
        [JsonProperty(PropertyName = "organizationId")]
        public long? OrganizationId { get; set; }
        
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        
        [JsonProperty(PropertyName = "versionParentGuid")]
        public string VersionParentGuid { get; set; }
        
        [JsonProperty(PropertyName = "versionName")]
        public string VersionName { get; private set; }
        
        [JsonProperty(PropertyName = "nextVersionName")]
        public string NextVersionName { get; private set; }
        
        /// <summary>
        /// A string, not a number, so comparing versions in code compares text: "10" sorts before
        /// "9".
        /// </summary>
        [JsonProperty(PropertyName = "versionNumber")]
        public string VersionNumber { get; set; }
        
        [JsonProperty(PropertyName = "nextVersionNumber")]
        public string NextVersionNumber { get; set; }
        
        [JsonProperty(PropertyName = "isVersionActive")]
        public bool? IsVersionActive { get; set; }
        
        [JsonProperty(PropertyName = "definition")]
        public string Definition { get; set; }
        
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        
        [JsonProperty(PropertyName = "confirmationMessage")]
        public string ConfirmationMessage { get; set; }
        
        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }
        
        [JsonProperty(PropertyName = "status")]
        public string Status { get; private set; }
        
        /// <summary>
        /// FieldSections and Fields are separate lists, and nothing in this class links a field to
        /// its section.
        /// </summary>
        [JsonProperty(PropertyName = "fieldSections")]
        public IList<ZennoVexCommonCustomFormsCustomFieldSectionDto> FieldSections { get; set; }
        
        [JsonProperty(PropertyName = "fields")]
        public IList<ZennoVexCommonCustomFormsCustomFieldDto> Fields { get; set; }
        
        [JsonProperty(PropertyName = "supportGroups")]
        public IList<ZennoVexCommonDtoTicketsSupportGroupDto> SupportGroups { get; set; }
        
        [JsonProperty(PropertyName = "responseCount")]
        public long? ResponseCount { get; set; }
        
        [JsonProperty(PropertyName = "isUrlRedirect")]
        public bool? IsUrlRedirect { get; set; }
        
        [JsonProperty(PropertyName = "isRestricedtByIP")]
        public bool? IsRestricedtByIP { get; set; }
        
        [JsonProperty(PropertyName = "urlRedirect")]
        public string UrlRedirect { get; set; }
        
        [JsonProperty(PropertyName = "isCaptcha")]
        public bool? IsCaptcha { get; set; }
        
        [JsonProperty(PropertyName = "isShowScoring")]
        public bool? IsShowScoring { get; set; }
        
        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }
        
        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }
        
        [JsonProperty(PropertyName = "languages")]
        public IList<ZennoVexCommonSystemAdminSystemLanguageDto> Languages { get; set; }
        
        [JsonProperty(PropertyName = "primaryLanguageIsoCode")]
        public string PrimaryLanguageIsoCode { get; set; }
        
        /// <summary>
        /// Null when the key is absent, because there is no initializer.
        /// </summary>
        [JsonProperty(PropertyName = "translation")]
        public IDictionary<string, ZennoVexCommonCustomFormsCustomFormTranslationCustomFormTranslationDto> Translation { get; set; }
    
        [JsonProperty(PropertyName = "multilingualStatus")]
        public string MultilingualStatus { get; set; }
        
        [JsonProperty(PropertyName = "svInProgress")]
        public long? SvInProgress { get; set; }
        
        [JsonProperty(PropertyName = "svComplete")]
        public long? SvComplete { get; set; }
        
        [JsonProperty(PropertyName = "hideScore")] 
        public bool? HideScore { get; set; }

        [JsonProperty(PropertyName = "forceCompletion")] 
        public bool? ForceCompletion { get; set; }
    }
    
    /// <summary>
    /// One field definition. FieldType is a view-model type, while FieldKind and Size are plain
    /// ints, and the class relates none of them.
    /// </summary>
    public class CustomFormFieldDto
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "preselectedText")]
        public string PreselectedText { get; set; }
        
        /// <summary>
        /// IsRequired, FieldKind and Size are non-nullable, so missing keys read as false and 0.
        /// </summary>
        [JsonProperty(PropertyName = "isRequired")]
        public bool IsRequired { get; set; }
        
        [JsonProperty(PropertyName = "fieldType")]
        public ZennoVex.Models.CustomForms.Fields.FieldTypeVm FieldType { get; set; }
        
        [JsonProperty(PropertyName = "fieldKind")]
        public int FieldKind { get; set; }

        [JsonProperty(PropertyName = "size")]
        public int Size { get; set; }
        
        /// <summary>
        /// A System.Guid rather than a string like the other guid properties. The JSON value must
        /// parse as a GUID, or deserialization throws.
        /// </summary>
        [JsonProperty(PropertyName = "customGuid")]
        public Guid CustomGuid { get; set; }
    }
}
