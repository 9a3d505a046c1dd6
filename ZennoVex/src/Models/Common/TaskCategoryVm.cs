/*
 * Task category option for marked-name selectors, with a shared DefaultValue named with
 * AppStrings.All. IsDefault and IsMarked notify bound views, while Id and Name do not.
 */
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.Common
{
    public class TaskCategoryVm : BaseVm, IMarkedNameDataItem
    {
        public TaskCategoryVm()
        {
        }

        private bool _isDefault;

        /// <summary>
        /// A single static instance, so marking it in one list changes it in every list that holds
        /// it.
        /// </summary>
        public static readonly TaskCategoryVm DefaultValue = new TaskCategoryVm
        {
            Name = Resources.AppStrings.All,
        };

        public string Id { get; set; }

        public string Name { get; set; }

        public bool IsDefault
        {
            get => _isDefault;
            set
            {
                _isDefault = value;
                OnPropertyChanged(nameof(IsDefault));
            }
        }

        private bool _isMarked;

        public bool IsMarked
        {
            get => _isMarked;
            set
            {
                _isMarked = value;

                OnPropertyChanged(nameof(IsMarked));
            }
        }
    }
}
