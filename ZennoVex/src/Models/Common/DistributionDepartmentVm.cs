/*
 * Selectable distribution department that carries its roles and locations, with a fixed icon and
 * equality based on both name and Id.
 */
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;

namespace ZennoVex.Models.Common
{
	public class DistributionDepartmentVm : IdVm, INameIconDataItem, INameDataVm
	{
        #region -- Public properties --

        string _name;
		public string OrId { get; set; }
		public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged(nameof(Name)); }
        }

        public ImageSource Icon { get; } = "new_task_department.png";
        public RoleVm[] Roles { get; set; }
        public LocationVm[] Locations { get; set; }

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

        public static readonly DistributionDepartmentVm DefaultValue = new DistributionDepartmentVm { Name = AppStrings.All };

        public static readonly DistributionDepartmentVm None = new DistributionDepartmentVm { Name = AppStrings.None };

		#endregion

		#region -- Public helpers --

		/// <summary>
		/// Returns Name so pickers and lists display it.
		/// </summary>
		public override string ToString()
        {
            return Name;
        }


        public override bool Equals(object obj)
        {
            // Name is compared too, so DefaultValue and None, both without an Id, stay distinct;
            // any object of another type is unequal.
            if (obj is DistributionDepartmentVm distrDeptVm)
                return _name == distrDeptVm._name && this.Id == distrDeptVm.Id; // Id should be enough, but this can be used to override the default 'All'
            else
                return false;
        }

        public override int GetHashCode()
        {
            // Hashes by Id alone, and a null or empty Id gives 0. Objects that are equal by Equals
            // share an Id, so they also share a hash.
            if (string.IsNullOrEmpty(this.Id))
                return 0;
            else
                return this.Id.GetHashCode();
        }

        #endregion
    }
}
