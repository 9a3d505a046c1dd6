/*
 * Collects a subject and a question from the user and submits them as a help request for the
 * distributed task whose id arrives as navigation data. Save runs its guards in order: an
 * in-progress request, then empty required fields, then missing internet. Only after all three
 * pass does it call the service. When a ticket id comes back, it shows a success toast,
 * synchronizes the task, and closes the page, handing the new ticket id back to the caller. The
 * constructor ties SaveBtnColor to changes of Question and Subject.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.ViewModels.BaseViewModels;

using Acr.UserDialogs;

using Xamarin.Essentials;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Providers;
using ZennoVex.Helpers;

using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail.TicketIntegration
{
	public class AskQuestionViewModel : BaseViewModel
	{
		#region Services
		protected IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();
		#endregion

		#region Props
		private string _subject;
		public string Subject
		{
			get => _subject;
			set
			{
				_subject = value;
				OnPropertyChanged();
			}
		}

		private string _question;
		public string Question
		{
			get => _question;
			set
			{
				_question = value;
				OnPropertyChanged();
			}
		}
		#endregion

		private string taskId;

		/// <summary>
		/// Both fields must be non-empty; text made only of whitespace still counts as filled.
		/// </summary>
		public override bool IsSaveBtnAvailable()
			=> !string.IsNullOrEmpty(Question) && !string.IsNullOrEmpty(Subject);

		public override string SaveBtnText => "Submit";

		public AskQuestionViewModel()
		{
			this.RedeliverPropertyChanges(nameof(this.SaveBtnColor), nameof(Question));
			this.RedeliverPropertyChanges(nameof(this.SaveBtnColor), nameof(Subject));
		}

		public override void Initialize(object navigationData = null)
		{
			base.Initialize(navigationData);

			// The cast throws if the navigation data is not a string; null passes through and
			// leaves taskId null.
			taskId = (string)navigationData;
		}

		public override async Task Save()
		{
			// This drops repeated taps while a request is still running.
			if (IsBusy || IsLoading)
			{
				return;
			}
			if (!IsSaveBtnAvailable())
			{
				await UserDialogs.Instance.AlertAsync(AppStrings.ThereAreStillRequiredFieldsNeedToBeFilledQuestion, AppStrings.RequiredFields, AppStrings.OK);
				return;
			}
			if (Connectivity.NetworkAccess != NetworkAccess.Internet)
			{
				ErrorService.BadConnectionErrorAlert();
				return;
			}

			try
			{
				IsLoading = true;
				var result = await DistributedTaskService.RequestHelp(taskId, new RequestHelpModel { Question = Question, Subject = Subject });

				// A null result or null Data counts as an API failure, and the page stays open
				// with the fields intact.
				var newTicketId = result?.Data;
				if (newTicketId != null)
				{
					AppStrings.Successful.ToToast(ToastNotifier.ToastType.Info);

					await DistributedTaskService.SynchronizeAsync(taskId);
					// The new ticket id is passed as the close result so the opener can use it.
					await NavigationService.CloseAsync(this, true, newTicketId);
				}
				else
				{
					AppStrings.ThereWasIssueWithApi.ToToast(ToastNotifier.ToastType.Error);
				}
			}
			catch (Exception exc)
			{
				// The exception is tracked but the user sees no message, and finally resets
				// IsLoading so Save can be retried.
				exc.TrackError();
			}
			finally
			{
				IsLoading = false;
			};
		}

	}

}
