/*
 * Level in a hierarchy with id, name, parent id and Hlevel. It is built from either of two DTOs
 * and converted back to a LevelShortDto by GetDto.
 */
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.Common
{
	public class LevelVm : BaseVm, INameDataVm
	{
		#region -- Fields --

		long _id;

		string _name;

		long? _parentId;

		string _hlevel;

		#endregion

		#region -- Public properties --

		public long Id 
		{ 
			get {  return _id; } 
			set { _id = value; OnPropertyChanged();} 
		}

		public string Name 
		{ 
			get {  return _name; } 
			set { _name = value; OnPropertyChanged(); } 
		}

		public long? ParentId 
		{ 
			get {  return _parentId; } 
			set { _parentId = value; OnPropertyChanged(); } 
		}

		public string Hlevel 
		{ 
			get {  return _hlevel; } 
			set { _hlevel = value; OnPropertyChanged(); } 
		}

		public bool CanHaveDepartments { get; set; }
	
		#endregion

        #region -- Constructors --

        public LevelVm()
		{

		}

		/// <summary>
		/// Accepts null data, leaving Id at 0 and the other values null.
		/// </summary>
		public LevelVm(LevelItemDto data)
		{
			Id = data?.Id ?? 0;
			Name = data?.Name;
			ParentId = data?.ParentId;
            Hlevel = data?.Hlevel;
		}

		/// <summary>
		/// Requires non-null data; a missing Id becomes 0.
		/// </summary>
		public LevelVm(LevelShortDto data)
		{
			Id = data.Id ?? 0;
			Name = data.Name;
			ParentId = data.ParentId;
			Hlevel = data.Hlevel;
		}

		#endregion

		#region -- Public helpers --

        public override string ToString()
        {
            return Name;
        }

		/// <summary>
		/// Copies the backing fields directly; CanHaveDepartments is not part of the DTO.
		/// </summary>
		public LevelShortDto GetDto()
		{
			return new LevelShortDto()
			{
				Id = _id,
				Name = _name,
				ParentId = _parentId,
				Hlevel = _hlevel
			};
		}
		#endregion
	}
}
