/*
 * Organization global settings that keep an integer form and an enum form of the quick task
 * assigned-to option in step.
 */
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.UserProfile
{
    public class GlobalSettings : Entity
    {
        private int _quickTaskAssignedToInt;
        /// <summary>
        /// Setting the integer converts it with ConvertToEnum, and the enum setter then writes the
        /// cast value back, so both forms stay paired.
        /// </summary>
        public int PriorityInt
        {
            get => _quickTaskAssignedToInt;
            set
            {
                _quickTaskAssignedToInt = value;
                this.QuickTaskAssignedTo = _quickTaskAssignedToInt.ConvertToEnum<QuickTaskAsignedToOptions>();
            }
        }

        private QuickTaskAsignedToOptions _quickTaskAssignedTo;
        public QuickTaskAsignedToOptions QuickTaskAssignedTo
        {
            get => _quickTaskAssignedTo;
            set
            {
                _quickTaskAssignedTo = value;
                _quickTaskAssignedToInt = (int)_quickTaskAssignedTo;
            }
        }
    }
}
