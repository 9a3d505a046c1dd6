/*
 * Describes a priority level as an enum value kept in step with an int copy, plus display text and
 * default and active flags. Static instances cover Low, Normal, High, Critical and All.
 */
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class PriorityDescription
    {
        private int _valueInt;
        private Priority _value;

        /// <summary>
        /// Setting ValueInt converts it through ConvertToEnum and the Value setter, which writes
        /// the cast int back, so the two fields stay paired.
        /// </summary>
        public int ValueInt
        {
            get
            {
                return _valueInt;
            }

            set
            {
                _valueInt = value;
                this.Value = _valueInt.ConvertToEnum<Priority>();
            }
        }

        public Priority Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
                _valueInt = (int)_value;
            }
        }

        public string Description { get; set; }

        public bool IsDefault { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Name mirrors Description. The static instances set no Description, so their Name is
        /// null.
        /// </summary>
        public string Name => Description;

        public static PriorityDescription Low = new PriorityDescription { IsActive = true, Value = Priority.Low };
        /// <summary>
        /// Among these static instances, only Normal is flagged as the default.
        /// </summary>
        public static PriorityDescription Normal = new PriorityDescription { IsActive = true, Value = Priority.Normal, IsDefault = true };
        public static PriorityDescription High = new PriorityDescription { IsActive = true, Value = Priority.High };
        public static PriorityDescription Critical = new PriorityDescription { IsActive = true, Value = Priority.Critical };
        public static PriorityDescription All = new PriorityDescription { IsActive = true, Value = Priority.All };
    }
}
