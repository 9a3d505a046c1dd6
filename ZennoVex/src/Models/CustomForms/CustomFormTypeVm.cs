/*
 * Represents a custom form template with identity, name, description and an observable list of
 * field view models, and converts to and from the template DTO used by the API models. Every
 * setter raises a change notification. The DTO constructor fills only Guid and Name, and
 * ConvertToDto builds a new DTO from the name, description and fields.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using ZennoVex.Models.Common;
using ZennoVex.Models.CustomForms.Fields;
using ZennoVex.Services.Api.Models.CustomForm;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.CustomForms
{
    public class CustomFormTypeVm : BaseVm, INameDataVm
    {
        private long _id;
        public long Id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        private string _guid = string.Empty;
        public string Guid 
        { 
            get => _guid; 
            set
            {
                _guid = value;
                OnPropertyChanged(nameof(Guid));
            }
        }

        private string _name = string.Empty;
        public string Name
        {
            get => _name; 
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private string _description = string.Empty;
        public string Description 
        { 
            get => _description; 
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        private ObservableCollection<BaseFieldVm> _fields = new ObservableCollection<BaseFieldVm>();
        public ObservableCollection<BaseFieldVm> Fields 
        { 
            get => _fields; 
            set
            {
                _fields = value;
                OnPropertyChanged(nameof(Fields));
            }        
        }

        public CustomFormTypeVm() { }

        /// <summary>
        /// When built this way, Description keeps its empty-string default and Fields stays an
        /// empty collection.
        /// </summary>
        public CustomFormTypeVm(CustomFormTemplateDto source) 
        {
            Guid = source.Guid;
            Name = source.Name;
        }

        public CustomFormTemplateDto ConvertToDto()
        {
            // Reads the backing fields directly and starts the translation map empty; Id and Guid
            // are not carried into the result.
            var result = new CustomFormTemplateDto()
            {
                Name = this._name,
                Description = this._description,
                Translation = new ConcurrentDictionary<string, CustomFormTranslationDto>()
            };

            // Each field converts itself, and the DTO list keeps the same order as Fields.
            foreach (var item in this.Fields)
            {
                result.Fields.Add(item.ConvertToDto());
            }

            return result;
        }
    }
}
