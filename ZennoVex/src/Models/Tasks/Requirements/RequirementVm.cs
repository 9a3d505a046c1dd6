/*
 * Base for task requirements, holding the title, raw Value, status, timestamps, edit and open
 * flags, local state and pending deferred action ids. Subclasses parse Value into their own type
 * and override Description and RequirementType. Because of that, the Value, UpdatedAt and
 * IsCompleted setters each raise a Description change as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.Requirements
{
    public class RequirementVm : IdVm, IDeferrableVm
    {
        private string _title = string.Empty;
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private bool _isOptional;
        public bool IsOptional
        {
            get => _isOptional;
            set
            {
                _isOptional = value;
                OnPropertyChanged(nameof(IsOptional));
            }
        }

        /// <summary>
        /// Raw text shared by all requirement kinds; subclasses read and write it through typed
        /// properties such as a rating, an effort amount or a form identifier.
        /// </summary>
        private string _value;
        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(Description));
            }
        }

        private TaskRequirementStatusVm _status;
        /// <summary>
        /// Independent of IsCompleted: setting one neither changes nor notifies the other.
        /// </summary>
        public TaskRequirementStatusVm Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        private DateTime? _updatedAt;
        public DateTime? UpdatedAt
        {
            get => _updatedAt;
            set
            {
                _updatedAt = value;
                OnPropertyChanged(nameof(UpdatedAt));
                OnPropertyChanged(nameof(Description));
            }
        }

        private bool _isCompleted;
        public bool IsCompleted
        {
            get => _isCompleted;
            set
            {
                _isCompleted = value;
                OnPropertyChanged(nameof(IsCompleted));
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Modification is allowed by default while opening is not, until a caller changes the
        /// flags.
        /// </summary>
        private bool _isCanBeModified = true;
        public bool IsCanBeModified
        {
            get => _isCanBeModified;
            set
            {
                _isCanBeModified = value;
                OnPropertyChanged(nameof(IsCanBeModified));
            }
        }

        private bool _isCanBeOpened;
        public bool IsCanBeOpened
        {
            get => _isCanBeOpened;
            set
            {
                _isCanBeOpened = value;
                OnPropertyChanged(nameof(IsCanBeOpened));
            }
        }

        public virtual string Description => string.Empty;
        public string DetailsOfType => RequirementType.ToMultilingualString();
        /// <summary>
        /// Without an override this returns the enum's default value.
        /// </summary>
        public virtual TaskRequirementType RequirementType { get; }

        private bool _isLocal;
        public bool IsLocal
        {
            get => _isLocal;
            set
            {
                _isLocal = value;
                // Raises a change for every property rather than only for IsLocal.
                OnAllPropertiesChanged();
            }
        }

        public bool IsSettingsDeactivated { get; set; }

        /// <summary>
        /// False both when the list is null and when it is empty. Editing the list raises no
        /// change; only replacing it through the setter does.
        /// </summary>
        public bool HasDeferredActions => DeferredActionIds?.Any() == true;

        private IList<string> _deferredActionIds;
        public IList<string> DeferredActionIds
        {
            get => _deferredActionIds;
            set
            {
                _deferredActionIds = value;
                OnPropertyChanged(nameof(DeferredActionIds));
                OnPropertyChanged(nameof(HasDeferredActions));
            }
        }

        public string TaskId { get; set; }
    }
}
