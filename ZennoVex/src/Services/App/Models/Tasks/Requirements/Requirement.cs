/*
 * A task requirement that tracks its status, the deferred actions queued against it and how it is
 * displayed. Its type is held three ways: as an int, as a string and as a RequirementType. Every
 * setter funnels through the Type setter, so the three stay in step.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;

namespace ZennoVex.Services.App.Models.Tasks.Requirements
{
    public class Requirement
        : StatusHolder<RequirementStatus>
        , IDeferrableEntity
        , IDisplayableActionState
    {
        private int _typeInt;
        private string _typeString;
        private RequirementType _type;

        public int TypeInt
        {
            get => _typeInt;
            set
            {
                _typeInt = value;
                Type = _typeInt.ConvertToEnum<RequirementType>();
            }
        }

        /// <summary>
        /// The incoming text is kept only briefly. The Type setter overwrites _typeString with the
        /// enum's ToString, so the stored text becomes the member's declared name.
        /// </summary>
        public string TypeString
        {
            get => _typeString;
            set
            {
                _typeString = value;
                Type = _typeString.ConvertToEnum<RequirementType>();
            }
        }

        public RequirementType Type
        {
            get => _type;
            set
            {
                _type = value;
                _typeInt = (int) _type;
                _typeString = _type.ToString();
            }
        }

        public string Title { get; set; }
        public string Value { get; set; }
        public bool IsOptional { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public string TaskId { get; set; }
        public bool IsLocal { get; set; }
        /// <summary>
        /// Reads 0 when DeferredActionIds has been set to null; otherwise it returns the list's
        /// count.
        /// </summary>
        public int DeferredActionsCount => DeferredActionIds?.Count ?? 0;

        public IList<string> DeferredActionIds { get; set; } = new List<string>();
        public ActionDisplayInfo DisplayInfo { get; set; }
    }
}
