/*
 * Describes one dashboard tool by name, category id, category name and URL, each raising a change
 * notification when set, plus a display label for its category.
 */
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.Dashboard.Tools
{
    public class ToolVm : IdVm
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

        private string _categoryId = string.Empty;
        public string CategoryId
        {
            get { return _categoryId; }
            set
            {
                _categoryId = value;
                OnPropertyChanged("CategoryId");
            }
        }

        private string _categoryName = string.Empty;
        public string CategoryName
        {
            get { return _categoryName; }
            set
            {
                _categoryName = value;
                OnPropertyChanged("CategoryName");
            }
        }

        /// <summary>
        /// Rebuilt on each read as the localized category label, a space, then CategoryName; with
        /// the default empty name it is the label followed by a space. Setting CategoryName does
        /// not raise a notification for this property.
        /// </summary>
        public string Category
        {
            get
            {
                return AppStrings.CategoryColon + " " + CategoryName;
            }
        }

        private string _url = string.Empty;

        public string Url
        {
            get { return _url; }
            set
            {
                _url = value;
                OnPropertyChanged("Url");
            }
        }
    }
}
