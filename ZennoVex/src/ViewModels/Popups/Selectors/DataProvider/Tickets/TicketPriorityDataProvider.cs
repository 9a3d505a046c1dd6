/*
 * Provides the fixed set of ticket priorities as selector items, filtered in memory. LoadData
 * ignores its arguments and wraps a freshly built list of four TicketPriorityVM entries, from low
 * to urgent. Each entry pairs a localized label with its TicketPriority value. TicketPriorityVM
 * raises change notifications for its name, priority and mark state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.Tickets
{
	public class TicketPriorityDataProvider : LocalSearchDataProvider
	{
		public override LoadData LoadDataDelegate => LoadData;

		public override INameDataVm DefaultValue => null;

		public Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams)
		{
			// Returns an already completed task. A new list is built on each call, so marks set on
			// earlier items do not carry over.
			return Task.FromResult<IEnumerable<INameDataVm>>(GetDefaultListOfTicketPriorities());
		}

		public static IList<TicketPriorityVM> GetDefaultListOfTicketPriorities()
		{
			return new List<TicketPriorityVM>
			{
				new TicketPriorityVM
				{
					Name = AppStrings.TaskPriorityLow,
					Priority = TicketPriority.Low
				},
				new TicketPriorityVM
				{
					Name = AppStrings.TaskPriorityMedium,
					Priority = TicketPriority.Medium
				},
				new TicketPriorityVM
				{
					Name = AppStrings.TaskPriorityHigh,
					Priority = TicketPriority.High
				}
				,
				new TicketPriorityVM
				{
					Name = AppStrings.Urgent,
					Priority = TicketPriority.Urgent
				}
			};
		}
	}

	public class TicketPriorityVM : IdVm, Selectors.Models.IMarkedNameDataItem, INameDataVm
	{
		private string _name;
		private bool _isMarked;
		/// <summary>
		/// Medium is used when no priority is assigned.
		/// </summary>
		private TicketPriority _priority = TicketPriority.Medium;

		public TicketPriority Priority
		{
			get => _priority;
			set
			{
				_priority = value;
				OnPropertyChanged(nameof(Priority));
			}
		}

		public string Name
		{
			get => _name;
			set
			{
				_name = value;
				OnPropertyChanged(nameof(Name));
			}
		}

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
