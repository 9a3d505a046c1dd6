/*
 * Describes one task view entry with its type kept in both string and enum form, plus a title, an
 * order and a tab flag.
 */
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.TaskViews
{
    public class TaskViewItem : Entity
    {
        private string _taskViewTypeStr;
        private TaskViewTypes _taskViewType;

        /// <summary>
        /// Setting the string converts it with ConvertToEnum and assigns TaskViewType, whose setter
        /// then rewrites the string from the enum's ToString.
        /// </summary>
        public string TaskViewTypeStr
        {
            get
            {
                return _taskViewTypeStr;
            }

            set
            {
                _taskViewTypeStr = value;
                // This goes through the property rather than the field so that both fields stay in
                // step, which leaves the enum's ToString text as the stored string.
                this.TaskViewType = _taskViewTypeStr.ConvertToEnum<TaskViewTypes>();
            }
        }

        public TaskViewTypes TaskViewType
        {
            get
            {
                return _taskViewType;
            }
            set
            {
                _taskViewType = value;
                _taskViewTypeStr = _taskViewType.ToString();
            }
        }

        public string Title { get; set; }

        public int Order { get; set; }
        public bool IsFeatureAsTab { get; set; }
    }
}
