/*
 * Role that also carries its Level and department; it is built from a RoleDto and displays the
 * role's own name.
 */
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Models.Common
{
	public class RoleLevelVm: RoleVm
	{
        #region -- Constructors --

        public RoleLevelVm()
        {
        }

        public RoleLevelVm(RoleDto dto): base(dto)
        {
            Level = new LevelVm(dto.Level);
        }

        #endregion

        #region -- Fields --

        /// <summary>
        /// Starts non-null so Level can be read before one is assigned; the RoleDto constructor
        /// replaces it.
        /// </summary>
        LevelVm _level = new LevelVm();

		#endregion

		#region -- Public properties --

        public override string Name
		{
			get => base.Name;
			set => base.Name = value;
		}

        public LevelVm Level { get => _level; set { _level = value; OnPropertyChanged(); } }

        public DepartmentInfoModelVm Department { get; set; }

        public string RealName => base.Name;

        #endregion

        #region == Private helpers ==

        string GetNameForRole()
		{
			// Name "Manager" with a level of Id 2 named "North" gives "Manager (Level: North)",
			// using the localized word for Level. A missing level or one with Id 0 adds nothing,
			// and an empty name gives "--".
			if (!string.IsNullOrEmpty(Name) && Level?.Id > 0)
				return Name + " (" + AppStrings.Level + ": " + Level.Name + ")";
			else if (!string.IsNullOrEmpty(Name))
				return Name;
			else
				return "--";
		}
		#endregion

		#region -- Public helpers --

		public override string ToString()
		{
			return RealName;
		}
		#endregion
	}

	/// <summary>
	/// Plain id and name holder without change notification.
	/// </summary>
	public class DepartmentInfoModelVm
	{
		public long Id { get; set; }
		public string Name { get; set; }
	}
}
