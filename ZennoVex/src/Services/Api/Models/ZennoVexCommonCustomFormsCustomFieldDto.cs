/*
 * Describes one custom form field exchanged with a JSON API through Newtonsoft.Json: its
 * identifiers, type strings, required and visibility switches, layout position, validation
 * settings, a nested category and other flags. Newtonsoft creates it with the parameterless
 * constructor and then sets each property from its JsonProperty key. The long constructor copies
 * its thirty-eight arguments into the matching properties without checks. FieldTypeStr and
 * GeneratedGuid have private setters, so only the constructor or deserialization can fill them,
 * and AllowFailedValidation has no constructor parameter at all. Instances also appear in the
 * Fields list of the custom field section DTO.
 */
using Newtonsoft.Json;
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Guid, CustomGuid, ParentFieldGuid and GeneratedGuid are plain strings, not System.Guid, so
    /// no format is enforced when they are set or deserialized.
    /// </summary>
    public class ZennoVexCommonCustomFormsCustomFieldDto
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCustomFormsCustomFieldDto" /> class.
        /// </summary>
        public ZennoVexCommonCustomFormsCustomFieldDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCustomFormsCustomFieldDto" /> class.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="guid">Guid.</param>
        /// <param name="customGuid">CustomGuid.</param>
        /// <param name="formFieldId">FormFieldId.</param>
        /// <param name="parentFieldGuid">ParentFieldGuid.</param>
        /// <param name="organizationId">OrganizationId.</param>
        /// <param name="name">Name.</param>
        /// <param name="fieldType">FieldType.</param>
        /// <param name="fieldKind">FieldKind.</param>
        /// <param name="fieldTypeStr">FieldTypeStr.</param>
        /// <param name="isRequired">IsRequired.</param>
        /// <param name="isPreselected">IsPreselected.</param>
        /// <param name="values">Values.</param>
        /// <param name="preselectedText">PreselectedText.</param>
        /// <param name="isDeleted">IsDeleted.</param>
        /// <param name="isDisabled">IsDisabled.</param>
        /// <param name="appliedToFormsCount">AppliedToFormsCount.</param>
        /// <param name="apiId">ApiId.</param>
        /// <param name="isHidden">IsHidden.</param>
        /// <param name="instructionText">InstructionText.</param>
        /// <param name="size">Size.</param>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <param name="order">Order.</param>
        /// <param name="pageNumber">PageNumber.</param>
        /// <param name="description">Description.</param>
        /// <param name="layout">Layout.</param>
        /// <param name="useAdvancedValidation">UseAdvancedValidation.</param>
        /// <param name="advancedValidationType">AdvancedValidationType.</param>
        /// <param name="advancedValidationExpression">AdvancedValidationExpression.</param>
        /// <param name="advancedValidationErrorText">AdvancedValidationErrorText.</param>
        /// <param name="category">Category.</param>
        /// <param name="sopLink">SopLink.</param>
        /// <param name="requireQuickTask">RequireQuickTask.</param>
        /// <param name="allowNotRelevant">AllowNotRelevant.</param>
        /// <param name="fieldSectionId">FieldSectionId.</param>
        /// <param name="generatedGuid">GeneratedGuid.</param>
        /// <param name="isCompleted">IsCompleted.</param>
        public ZennoVexCommonCustomFormsCustomFieldDto(long? id = default(long?), string guid = default(string), string customGuid = default(string),
        long? formFieldId = default(long?), string parentFieldGuid = default(string), long? organizationId = default(long?), string name = default(string),
        string fieldType = default(string), string fieldKind = default(string), string fieldTypeStr = default(string), bool? isRequired = default(bool?),
        bool? isPreselected = default(bool?), string values = default(string), string preselectedText = default(string), bool? isDeleted = default(bool?),
        bool? isDisabled = default(bool?), int? appliedToFormsCount = default(int?), string apiId = default(string), bool? isHidden = default(bool?),
        string instructionText = default(string), string size = default(string), int? row = default(int?), int? column = default(int?), int? order = default(int?),
        int? pageNumber = default(int?), string description = default(string), string layout = default(string), bool? useAdvancedValidation = default(bool?),
        string advancedValidationType = default(string), string advancedValidationExpression = default(string), string advancedValidationErrorText = default(string),
        ZennoVexCommonCustomFormsCustomFieldsCategoryDto category = default(ZennoVexCommonCustomFormsCustomFieldsCategoryDto), string sopLink = default(string),
        bool? requireQuickTask = default(bool?), bool? allowNotRelevant = default(bool?), long? fieldSectionId = default(long?), string generatedGuid = default(string),
        bool? isCompleted = default(bool?))
        {
            // Arguments are assigned in parameter order, and omitted ones keep their null default.
            // For example, new ZennoVexCommonCustomFormsCustomFieldDto(id: 5) yields a field with
            // Id 5 and every other property null.
            Id = id;
            Guid = guid;
            CustomGuid = customGuid;
            FormFieldId = formFieldId;
            ParentFieldGuid = parentFieldGuid;
            OrganizationId = organizationId;
            Name = name;
            FieldType = fieldType;
            FieldKind = fieldKind;
            // Apart from deserialization, this assignment and the one to GeneratedGuid are the
            // only ways to give those private-setter properties a value.
            FieldTypeStr = fieldTypeStr;
            IsRequired = isRequired;
            IsPreselected = isPreselected;
            // Values is a single string, so whatever it holds is kept exactly as the API sends it;
            // this class does not split or parse it.
            Values = values;
            PreselectedText = preselectedText;
            IsDeleted = isDeleted;
            IsDisabled = isDisabled;
            AppliedToFormsCount = appliedToFormsCount;
            ApiId = apiId;
            IsHidden = isHidden;
            InstructionText = instructionText;
            Size = size;
            Row = row;
            Column = column;
            Order = order;
            PageNumber = pageNumber;
            Description = description;
            Layout = layout;
            UseAdvancedValidation = useAdvancedValidation;
            AdvancedValidationType = advancedValidationType;
            AdvancedValidationExpression = advancedValidationExpression;
            AdvancedValidationErrorText = advancedValidationErrorText;
            // Category is stored by reference, and a null argument leaves the field without a
            // category object.
            Category = category;
            SopLink = sopLink;
            RequireQuickTask = requireQuickTask;
            AllowNotRelevant = allowNotRelevant;
            FieldSectionId = fieldSectionId;
            GeneratedGuid = generatedGuid;
            IsCompleted = isCompleted;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Because this property is named Guid, a bare Guid inside this class resolves to the
        /// property, so System.Guid would need its full name if code is added here.
        /// </summary>
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }

        [JsonProperty(PropertyName = "customGuid")]
        public string CustomGuid { get; set; }

        [JsonProperty(PropertyName = "formFieldId")]
        public long? FormFieldId { get; set; }

        [JsonProperty(PropertyName = "parentFieldGuid")]
        public string ParentFieldGuid { get; set; }

        [JsonProperty(PropertyName = "organizationId")]
        public long? OrganizationId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "fieldType")]
        public string FieldType { get; set; }

        [JsonProperty(PropertyName = "fieldKind")]
        public string FieldKind { get; set; }

        /// <summary>
        /// Newtonsoft writes through this private setter because of the JsonProperty attribute, so
        /// fieldTypeStr from the payload still lands here.
        /// </summary>
        [JsonProperty(PropertyName = "fieldTypeStr")]
        public string FieldTypeStr { get; private set; }

        [JsonProperty(PropertyName = "isRequired")]
        public bool? IsRequired { get; set; }

        [JsonProperty(PropertyName = "isPreselected")]
        public bool? IsPreselected { get; set; }

        [JsonProperty(PropertyName = "values")]
        public string Values { get; set; }

        [JsonProperty(PropertyName = "preselectedText")]
        public string PreselectedText { get; set; }

        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        [JsonProperty(PropertyName = "isDisabled")]
        public bool? IsDisabled { get; set; }

        [JsonProperty(PropertyName = "appliedToFormsCount")]
        public int? AppliedToFormsCount { get; set; }

        [JsonProperty(PropertyName = "apiId")]
        public string ApiId { get; set; }

        [JsonProperty(PropertyName = "isHidden")]
        public bool? IsHidden { get; set; }

        [JsonProperty(PropertyName = "instructionText")]
        public string InstructionText { get; set; }

        [JsonProperty(PropertyName = "size")]
        public string Size { get; set; }

        /// <summary>
        /// Row, Column, Order and PageNumber are independent int? values. Nothing here keeps them
        /// consistent or in range, so a null Row can sit alongside a set Column.
        /// </summary>
        [JsonProperty(PropertyName = "row")]
        public int? Row { get; set; }

        [JsonProperty(PropertyName = "column")]
        public int? Column { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        [JsonProperty(PropertyName = "pageNumber")]
        public int? PageNumber { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "layout")]
        public string Layout { get; set; }

        [JsonProperty(PropertyName = "useAdvancedValidation")]
        public bool? UseAdvancedValidation { get; set; }

        [JsonProperty(PropertyName = "advancedValidationType")]
        public string AdvancedValidationType { get; set; }

        /// <summary>
        /// The validation expression and its error text are plain strings; they are not compiled or
        /// checked here.
        /// </summary>
        [JsonProperty(PropertyName = "advancedValidationExpression")]
        public string AdvancedValidationExpression { get; set; }

        [JsonProperty(PropertyName = "advancedValidationErrorText")]
        public string AdvancedValidationErrorText { get; set; }

        [JsonProperty(PropertyName = "category")]
        public ZennoVexCommonCustomFormsCustomFieldsCategoryDto Category { get; set; }

        [JsonProperty(PropertyName = "sopLink")]
        public string SopLink { get; set; }

        [JsonProperty(PropertyName = "requireQuickTask")]
        public bool? RequireQuickTask { get; set; }

        /// <summary>
        /// AllowFailedValidation is not a constructor parameter. It stays null after either
        /// constructor unless it is set directly or read from the allowFailedValidation key.
        /// </summary>
        [JsonProperty(PropertyName = "allowFailedValidation")]
        public bool? AllowFailedValidation { get; set; }

        [JsonProperty(PropertyName = "allowNotRelevant")]
        public bool? AllowNotRelevant { get; set; }

        [JsonProperty(PropertyName = "fieldSectionId")]
        public long? FieldSectionId { get; set; }

        /// <summary>
        /// Like FieldTypeStr, this property has a private setter and is filled only by the
        /// constructor or by deserialization from generatedGuid.
        /// </summary>
        [JsonProperty(PropertyName = "generatedGuid")]
        public string GeneratedGuid { get; private set; }

        /// <summary>
        /// As with the other switches, a null IsCompleted means the key was absent or JSON null,
        /// not false.
        /// </summary>
        [JsonProperty(PropertyName = "isCompleted")]
        public bool? IsCompleted { get; set; }
    }
}
