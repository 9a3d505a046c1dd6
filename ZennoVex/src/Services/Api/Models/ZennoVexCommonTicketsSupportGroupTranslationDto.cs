using Newtonsoft.Json;





namespace ZennoVex.Services.Api.Models

{
    ///- Namespace: ZennoVex.Services.Api.Models

    // An object representing the ZennoVexCommonTicketsSupportGroupTranslationDto type.

    public class ZennoVexCommonTicketsSupportGroupTranslationDto 

    { 

        ///Constructs this type.

        public ZennoVexCommonTicketsSupportGroupTranslationDto() 

        { 

        } 

        ///Constructs this type from the given property values.<br /><param name="SupportGroup">The value to assign the .SupportGroup property.</param><param name="ActiveCategories">The value to assign the .ActiveCategories property.</param><param name="DisabledCategories">The value to assign the .DisabledCategories property.</param>

        public ZennoVexCommonTicketsSupportGroupTranslationDto(ZennoVexCommonTicketsSupportGroupTranslation supportGroup = null, System.Collections.Generic.IList<ZennoVexCommonTicketsSupportGroupCategoryTranslation> activeCategories = null, System.Collections.Generic.IList<ZennoVexCommonTicketsSupportGroupCategoryTranslation> disabledCategories = null) 

        { 

            // Categories come as two separate lists, activeCategories and disabledCategories. The
            // lists are stored as given, not copied. A missing list stays null rather than empty.
            this.SupportGroup = supportGroup; this.ActiveCategories = activeCategories; this.DisabledCategories = disabledCategories; 

        } 

        ///A ZennoVexCommonTicketsSupportGroupTranslation instance specifying the .SupportGroup property for this ZennoVexCommonTicketsSupportGroupTranslationDto instance.

        [JsonProperty(PropertyName="supportGroup")]

        public ZennoVexCommonTicketsSupportGroupTranslation SupportGroup { get; set; }

        ///A list of ZennoVexCommonTicketsSupportGroupCategoryTranslation instances specifying the .ActiveCategories property for this ZennoVexCommonTicketsSupportGroupTranslationDto instance.

        [JsonProperty(PropertyName="activeCategories")]

        public System.Collections.Generic.IList<ZennoVexCommonTicketsSupportGroupCategoryTranslation> ActiveCategories { get; set; }

        ///A list of ZennoVexCommonTicketsSupportGroupCategoryTranslation instances specifying the .DisabledCategories property for this ZennoVexCommonTicketsSupportGroupTranslationDto instance.

        [JsonProperty(PropertyName="disabledCategories")]

        public System.Collections.Generic.IList<ZennoVexCommonTicketsSupportGroupCategoryTranslation> DisabledCategories { get; set; }

    }

}
