/*
 * Holds one store visit's data: the form it uses, schedule and completion dates, score, status,
 * and the receiving and conducting parties with their names, photos and roles. The receiver type
 * and the conductor type each live in a paired int field and AssigneeType field. The property
 * setters keep each pair in step, so either type can be set from a raw number or from the enum.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class BaseStoreVisit
        : DeferrableEntity
    {
        /// <summary>
        /// Backing pair for the receiver type. It is read and written only through ReceiverTypeInt
        /// and ReceiverType, which update both fields.
        /// </summary>
        private int _receiverTypeInt;
        private AssigneeType _receiverType;

        private int _conductorTypeInt;
        private AssigneeType _conductorType;

        public string CustomFormName { get; set; }
        public double? PercentComplete { get; set; }
        public string ReceiverPhoto { get; set; }
        public string ConductorPhoto { get; set; }
        public string CustomFormGuid { get; set; }
        public DateTime? ScheduleDate { get; set; }
        public DateTime? ConductedOn { get; set; }
        public bool? HasAverageScore { get; set; }
        public double? AverageScore { get; set; }
        public long? ReceiverId { get; set; }
        public long? CreatorId { get; set; }
        public long? ConductorId { get; set; }
        public long? LocationId { get; set; }
        public bool? IsSelfVisit { get; set; }
        public bool? IsPrivateVisit { get; set; }
        public StoreVisitStatus Status { get; set; }
        public string ReceiverName { get; set; }
        public string ConductorName { get; set; }
        public string LocationName { get; set; }
        public string UniqueGuid { get; set; }

        public IList<Role> ConductorRoles { get; set; }
        public IList<Role> ReceiverRoles { get; set; }
        /// <summary>
        /// The setter stores the number first, then passes the ConvertToEnum result to the
        /// ReceiverType setter. That setter overwrites _receiverTypeInt with the enum's own value,
        /// so the int matches the returned enum once this setter finishes.
        /// </summary>
        public int ReceiverTypeInt
        {
            get => _receiverTypeInt;
            set
            {
                _receiverTypeInt = value;
                ReceiverType = _receiverTypeInt.ConvertToEnum<AssigneeType>();
            }
        }

        public AssigneeType ReceiverType
        {
            get => _receiverType;
            set
            {
                _receiverType = value;
                _receiverTypeInt = (int) _receiverType;
            }
        }

        /// <summary>
        /// Same round trip as ReceiverTypeInt: the raw number is stored, converted, and then
        /// rewritten from the resulting AssigneeType.
        /// </summary>
        public int ConductorTypeInt
        {
            get => _conductorTypeInt;
            set
            {
                _conductorTypeInt = value;
                ConductorType = _conductorTypeInt.ConvertToEnum<AssigneeType>();
            }
        }

        public AssigneeType ConductorType
        {
            get => _conductorType;
            set
            {
                _conductorType = value;
                _conductorTypeInt = (int) _conductorType;
            }
        }

        public DistributedTask Task { get; set; }
        public bool IsSynchronized { get; set; }
    }
}
