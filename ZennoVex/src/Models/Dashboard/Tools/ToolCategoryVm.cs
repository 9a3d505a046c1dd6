/*
 * Named dashboard category holding an observable list of tools. Replacing the name or the whole
 * list raises a change notification, while items added to the list notify through the collection
 * itself.
 */
using System.Collections.ObjectModel;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Dashboard.Tools
{
    public class ToolCategoryVm : IdVm
    {
        private string _name = string.Empty;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        private ObservableCollection<ToolVm> _toolList = new ObservableCollection<ToolVm>();

        public ObservableCollection<ToolVm> ToolList
        {
            get { return _toolList; }
            set
            {
                _toolList = value;
                OnPropertyChanged("ToolList");
            }
        }
    }
}
