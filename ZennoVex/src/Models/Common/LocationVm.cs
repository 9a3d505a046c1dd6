/*
 * Selectable location identified by Id, with a display name, short name, level id and selection
 * flag. It is built from an id and name or from a LocationDto.
 */
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;

namespace ZennoVex.Models.Common
{
    public class LocationVm : IdVm, INameIconDataItem, INameDataVm
    {
        #region -- Public properties --

        /// <summary>
        /// Fixed picker icon, converted from the file name to an ImageSource.
        /// </summary>
        public ImageSource Icon { get; } = "new_task_at_icon.png";

        string _name = string.Empty;

        public string Name
        {
            get => _name;
            set { _name = value; OnPropertyChanged(); }
        }

        string _shortName = string.Empty;

        public string ShortName
        {
            get => _shortName;
            set { _shortName = value; OnPropertyChanged(); }
        }

        long? _levelId;

        public long? LevelId
        {
            get => _levelId;
            set { _levelId = value; OnPropertyChanged(); }
        }

        bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set { _isSelected = value; OnPropertyChanged(); }
        }

        bool _isSettingsDeactivated;
        public bool IsSettingsDeactivated
        {
            get => _isSettingsDeactivated;
            set
            {
                _isSettingsDeactivated = value;
                OnPropertyChanged();
            }
        }

        public bool IsLocation { get; set; }

		#endregion

		#region == Lifecycle ==

        public LocationVm()
        {
        }

        public LocationVm(string id, string name) : this()
        {
            Id = id;
            Name = name;
        }

        public LocationVm(LocationDto source) : this()
        {
            Id = source.Id.ToString();
            Name = source.Name;
            // A missing IsLocation flag in the DTO counts as false.
            IsLocation = source.IsLocation ?? false;
        }

		#endregion

		#region -- Public helpers --
        public override bool Equals(object obj)
        {
            // Unlike IdVm, Ids are compared even when null, so two LocationVm instances without an
            // Id are equal. A plain IdVm is never equal to a LocationVm from this side.
            if (obj is LocationVm otherVm)
                return otherVm.Id == this.Id;
            else
                return false;
        }

        public override int GetHashCode()
        {
            // Null and empty Ids both hash to 0, so equal Ids always share a hash.
            if (string.IsNullOrEmpty(this.Id))
                return 0;
            else
                return this.Id.GetHashCode();
        }

        #endregion
    }
}
