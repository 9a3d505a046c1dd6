/*
 * Id-based view model with a change-notifying Name that starts empty, not null.
 */
namespace ZennoVex.Models.Common
{
    public class NameItemVm: IdVm
    {
        #region -- Public properties --

        string _name = string.Empty;

        public string Name { get => _name; set { _name = value; OnPropertyChanged(); } }

        #endregion
    }
}
