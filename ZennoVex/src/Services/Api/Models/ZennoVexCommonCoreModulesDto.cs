/*
 * Carries a set of nullable on/off flags, one per module name, between the program and a JSON API
 * through Newtonsoft.Json. Each flag maps to a fixed camelCase JSON key through its JsonProperty
 * attribute. Renaming a C# property therefore leaves the wire format unchanged, while editing a
 * PropertyName string changes it. Newtonsoft creates instances with the parameterless constructor
 * and then calls the public setters. The second constructor lets code build an instance with any
 * subset of flags and leaves the rest null.
 */
using Newtonsoft.Json;
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// A null flag means the value was absent or JSON null, which is different from false. With
    /// Newtonsoft's default settings a null is written back out as JSON null rather than left out.
    /// </summary>
    public class ZennoVexCommonCoreModulesDto
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCoreModulesDto" /> class.
        /// </summary>
        public ZennoVexCommonCoreModulesDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCoreModulesDto" /> class.
        /// </summary>
        /// <param name="tickets">Tickets.</param>
        /// <param name="feedback">Feedback.</param>
        /// <param name="task">Task.</param>
        /// <param name="knowledgeBase">KnowledgeBase.</param>
        /// <param name="calendar">Calendar.</param>
        /// <param name="distributed">Distributed.</param>
        /// <param name="directory">Directory.</param>
        /// <param name="customForms">CustomForms.</param>
        /// <param name="budgeting">Budgeting.</param>
        /// <param name="reporting">Reporting.</param>
        /// <param name="variableEstimation">VariableEstimation.</param>
        /// <param name="recurringTasks">RecurringTasks.</param>
        /// <param name="quickWalksTasks">QuickWalksTasks.</param>
        /// <param name="taskValidation">TaskValidation.</param>
        /// <param name="storeVisit">StoreVisit.</param>
        /// <param name="taskViews">TaskViews.</param>
        public ZennoVexCommonCoreModulesDto(bool? tickets = default(bool?), bool? feedback = default(bool?), bool? task = default(bool?),
        bool? knowledgeBase = default(bool?), bool? calendar = default(bool?), bool? distributed = default(bool?), bool? directory = default(bool?),
        bool? customForms = default(bool?), bool? budgeting = default(bool?), bool? reporting = default(bool?), bool? variableEstimation = default(bool?),
        bool? recurringTasks = default(bool?), bool? quickWalksTasks = default(bool?), bool? taskValidation = default(bool?), bool? storeVisit = default(bool?),
        bool? taskViews = default(bool?))
        {
            // Each argument is copied unchanged to the property of the same name. Sixteen flags
            // are set here, and UseByDate is not one of them.
            Tickets = tickets;
            Feedback = feedback;
            Task = task;
            KnowledgeBase = knowledgeBase;
            Calendar = calendar;
            Distributed = distributed;
            Directory = directory;
            CustomForms = customForms;
            Budgeting = budgeting;
            Reporting = reporting;
            VariableEstimation = variableEstimation;
            RecurringTasks = recurringTasks;
            QuickWalksTasks = quickWalksTasks;
            TaskValidation = taskValidation;
            StoreVisit = storeVisit;
            TaskViews = taskViews;
        }

        [JsonProperty(PropertyName = "tickets")]
        public bool? Tickets { get; set; }

        [JsonProperty(PropertyName = "feedback")]
        public bool? Feedback { get; set; }

        /// <summary>
        /// Inside this class a bare Task resolves to this property, so System.Threading.Tasks.Task
        /// would need its full name if code is added here. Directory below hides
        /// System.IO.Directory in the same way.
        /// </summary>
        [JsonProperty(PropertyName = "task")]
        public bool? Task { get; set; }

        [JsonProperty(PropertyName = "knowledgeBase")]
        public bool? KnowledgeBase { get; set; }

        [JsonProperty(PropertyName = "calendar")]
        public bool? Calendar { get; set; }

        [JsonProperty(PropertyName = "distributed")]
        public bool? Distributed { get; set; }

        [JsonProperty(PropertyName = "directory")]
        public bool? Directory { get; set; }

        [JsonProperty(PropertyName = "customForms")]
        public bool? CustomForms { get; set; }

        [JsonProperty(PropertyName = "budgeting")]
        public bool? Budgeting { get; set; }

        [JsonProperty(PropertyName = "reporting")]
        public bool? Reporting { get; set; }

        [JsonProperty(PropertyName = "variableEstimation")]
        public bool? VariableEstimation { get; set; }

        [JsonProperty(PropertyName = "recurringTasks")]
        public bool? RecurringTasks { get; set; }

        [JsonProperty(PropertyName = "quickWalksTasks")]
        public bool? QuickWalksTasks { get; set; }

        [JsonProperty(PropertyName = "taskValidation")]
        public bool? TaskValidation { get; set; }

        [JsonProperty(PropertyName = "storeVisit")]
        public bool? StoreVisit { get; set; }

        [JsonProperty(PropertyName = "taskViews")]
        public bool? TaskViews { get; set; }

        /// <summary>
        /// No constructor parameter sets this flag, so it is null after either constructor. It gets
        /// a value only through its setter or from the useByDate key during deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "useByDate")]
        public bool? UseByDate { get; set; }
    }
}
