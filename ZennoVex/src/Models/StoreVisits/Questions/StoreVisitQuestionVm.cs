/*
 * Question entry in a store visit list: image, name and completion flag with change notification,
 * plus ids that link it to its custom form and section.
 */
using Xamarin.Forms;
using ZennoVex.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;

namespace ZennoVex.Models.StoreVisits.Questions
{
    public class StoreVisitQuestionVm : BaseVm
    {
        /// <summary>
        /// The backing fields are public, and writing them directly skips OnPropertyChanged. Bound
        /// views only update when the properties themselves are set.
        /// </summary>
        public ImageSource _source;
        public ImageSource Source
        {
            get => _source;
            set { _source = value; OnPropertyChanged(); }
        }

        public string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged(); }
        }

        public bool _isCompleted;
        public bool IsCompleted
        {
            get { return _isCompleted; }
            set { _isCompleted = value; OnPropertyChanged(); }
        }

        public CustomFormSection Section { get; set; }

        public string QuestionId { get; set; }

        public string CustomFormGuid { get; set; }
    }
}
