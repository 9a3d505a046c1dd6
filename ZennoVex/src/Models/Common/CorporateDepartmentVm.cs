/*
 * Selectable corporate department with a change-notifying id, name and OrId.
 */
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.Common
{
	public class CorporateDepartmentVm : BaseVm, INameDataVm
	{
		#region -- Private fields --

		string _id;

		string _name;

		string _orId;
		
		#endregion

		#region -- Public properties --

		public string Id
		{
			get { return _id; } set { _id = value; OnPropertyChanged(nameof(Id)); }
		}

		public string Name
		{
			get { return _name; } set { _name = value; OnPropertyChanged(nameof(Name)); }
		}

		public string OrId
        {
            get { return _orId; } set { _orId = value; OnPropertyChanged(nameof(OrId)); }
		}
        
        #endregion

		/// <summary>
		/// Shared "All" entry with no Id; since it is one static instance, changes to it are seen
		/// everywhere it is used.
		/// </summary>
		public static readonly CorporateDepartmentVm DefaultValue = new CorporateDepartmentVm{ Name = AppStrings.All };
	}
}
