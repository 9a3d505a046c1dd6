/*
 * Shows a list of follow-up tasks that arrives as navigation data. A non-empty list becomes
 * FollowUpTaskItems and sets IsDataAvailable; an empty list leaves the items null and
 * IsDataAvailable unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZennoVex.Models.CustomForms;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.CustomForms.FollowUpTask
{
    public class FollowUpTaskListViewModel: CachingBaseViewModel
    {
		private ObservableCollection<CustomFormPreviousAnswerFieldTaskVm> _followUpTaskItems;

		public ObservableCollection<CustomFormPreviousAnswerFieldTaskVm> FollowUpTaskItems
		{
			get => _followUpTaskItems;
			set
			{
				_followUpTaskItems = value;
				OnPropertyChanged(nameof(FollowUpTaskItems));
			}
		}

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Only a concrete List of task items matches this pattern; any other collection type
            // or null is ignored.
            if(navigationData is List<CustomFormPreviousAnswerFieldTaskVm> data)
                OnTasksChanged(data);
        }


        private void OnTasksChanged(IList<CustomFormPreviousAnswerFieldTaskVm> newData)
        {
            if (newData.Any())
            {
                FollowUpTaskItems = new ObservableCollection<CustomFormPreviousAnswerFieldTaskVm>(newData);
                IsDataAvailable = true;
            }
        }
    }
}
