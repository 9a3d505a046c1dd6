using Newtonsoft.Json;





namespace ZennoVex.Services.Api.Models

{
    ///- Namespace: ZennoVex.Services.Api.Models

    // An object representing the ZennoVexCommonTasksTaskTranslationTaskTranslationDto type.

    public class ZennoVexCommonTasksTaskTranslationTaskTranslationDto 

    { 

        ///Constructs this type.

        public ZennoVexCommonTasksTaskTranslationTaskTranslationDto() 

        { 

        } 

        ///Constructs this type from the given property values.<br /><param name="Task">The value to assign the .Task property.</param><param name="SubTasks">The value to assign the .SubTasks property.</param><param name="Requirements">The value to assign the .Requirements property.</param>

        public ZennoVexCommonTasksTaskTranslationTaskTranslationDto(ZennoVexCommonTasksTaskTranslationTaskTranslation task = null, System.Collections.Generic.IList<ZennoVexCommonTasksTaskTranslationSubTaskTranslation> subTasks = null, System.Collections.Generic.IList<ZennoVexCommonTasksTaskTranslationRequirementTranslation> requirements = null) 

        { 

            // The lists are stored by reference and are not copied, so changes the caller makes
            // later show through this object. Both lists default to null instead of empty, so
            // readers must check SubTasks and Requirements for null before iterating. When the
            // service omits a field, Newtonsoft.Json also leaves it null.
            this.Task = task; this.SubTasks = subTasks; this.Requirements = requirements; 

        } 

        ///A ZennoVexCommonTasksTaskTranslationTaskTranslation instance specifying the .Task property for this ZennoVexCommonTasksTaskTranslationTaskTranslationDto instance.

        [JsonProperty(PropertyName="task")]

        public ZennoVexCommonTasksTaskTranslationTaskTranslation Task { get; set; }

        ///A list of ZennoVexCommonTasksTaskTranslationSubTaskTranslation instances specifying the .SubTasks property for this ZennoVexCommonTasksTaskTranslationTaskTranslationDto instance.

        [JsonProperty(PropertyName="subTasks")]

        public System.Collections.Generic.IList<ZennoVexCommonTasksTaskTranslationSubTaskTranslation> SubTasks { get; set; }

        ///A list of ZennoVexCommonTasksTaskTranslationRequirementTranslation instances specifying the .Requirements property for this ZennoVexCommonTasksTaskTranslationTaskTranslationDto instance.

        [JsonProperty(PropertyName="requirements")]

        public System.Collections.Generic.IList<ZennoVexCommonTasksTaskTranslationRequirementTranslation> Requirements { get; set; }

    }

}
