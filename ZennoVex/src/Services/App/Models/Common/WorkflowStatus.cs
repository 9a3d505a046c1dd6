/*
 * Polling result for a workflow run: the process name as both enum and text, completion and
 * failure flags, a percentage, and per-service steps.
 */
using System.Collections.Generic;
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.Common
{
    public class WorkflowStatus : IPollingEntity
    {
        private WorkflowProcessNames _processName;
        private string _processNameStr;

        /// <summary>
        /// Writing the enum rewrites the text to the enum's name.
        /// </summary>
        public WorkflowProcessNames ProcessName
        {
            get => _processName;
            set
            {
                _processName = value;
                _processNameStr = value.ToString();
            }
        }

        /// <summary>
        /// Unlike the enum setter, this keeps the raw text as given and sets only the enum field,
        /// so the two can differ in spelling.
        /// </summary>
        public string ProcessNameStr
        {
            get => _processNameStr;
            set
            {
                _processNameStr = value;
                _processName = _processNameStr.ConvertToEnum<WorkflowProcessNames>();
            }
        }

        public bool IsCompleted { get; set; }
        public bool IsFailed { get; set; }
        public double PercentCompleted { get; set; }
        public IList<WorkflowStep> Steps { get; set; }
    }

    /// <summary>
    /// Status of one named service within the run, with its own flags and message.
    /// </summary>
    public class WorkflowStep
    {
        public string ServiceName { get; set; }
        public string StatusStr { get; set; }
        public bool IsCompleted { get; set; }
        public bool IsFailed { get; set; }
        public string Message { get; set; }
    }
}
