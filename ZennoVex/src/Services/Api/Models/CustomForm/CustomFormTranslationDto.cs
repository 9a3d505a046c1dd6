/*
 * Holds the translatable texts of a custom form, its fields and its field sections. Each text sits
 * beside a nullable *_Translation_Id. None of these properties has a JsonProperty attribute, so
 * default Newtonsoft settings use the C# names, underscores included, as JSON keys.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.CustomForm
{
    public class CustomFormTranslationDto
    {
        /// <summary>
        /// Creates the form part and empty field and section lists up front, so a new instance
        /// never starts with a null member and callers can add entries without a null check.
        /// </summary>
        public CustomFormTranslationDto()
        {
            CustomForm = new CustomFormTranslation();
            Fields = new List<CustomFieldTranslation>();
            FieldSections = new List<CustomFieldSectionTranslation>();
        }

        public CustomFormTranslation CustomForm { get; set; }

        public List<CustomFieldTranslation> Fields { get; set; }
        public List<CustomFieldSectionTranslation> FieldSections { get; set; }
    }

    public class CustomFormTranslation
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public long? Name_Translation_Id { get; set; }

        public string Description { get; set; }

        public long? Description_Translation_Id { get; set; }

        public string ConfirmationMessage { get; set; }

        public long? ConfirmationMessage_Translation_Id { get; set; }
    }

    public class CustomFieldTranslation
    {
        public long FormFieldId { get; set; }

        /// <summary>
        /// Guid and CustomGuid are System.Guid values, unlike the string GUIDs in the other form
        /// DTOs. A missing key leaves the type's default value rather than null, and any JSON text
        /// given must parse as a GUID.
        /// </summary>
        public Guid Guid { get; set; }

        public Guid CustomGuid { get; set; }

        public string Name { get; set; }

        public long? Name_Translation_Id { get; set; }

        public string InstructionText { get; set; }

        public long? InstructionText_Translation_Id { get; set; }

        public string Values { get; set; }

        public long? Values_Translation_Id { get; set; }

        public string PreselectedText { get; set; }

        public long? PreselectedText_Translation_Id { get; set; }

        public string AdvancedValidationErrorText { get; set; }

        public long? AdvancedValidationErrorText_Translation_Id { get; set; }

        /// <summary>
        /// IsoCode is a plain string and is not checked against any list of codes.
        /// </summary>
        public string IsoCode { get; set; }
    }

    public class CustomFieldSectionTranslation
    {
        public long Id { get; set; }
        public string Name { get; set; }

        public long? Name_Translation_Id { get; set; }
    }
}
