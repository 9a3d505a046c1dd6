/*
 * Rebuilds the option controls whenever the view model calls back, picking a drop-down fragment
 * for options with fewer than 10 values and a panel fragment otherwise. Initialize wires that
 * callback, and OnAppearing sizes the two buttons to share the scroll view's width.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.TaskViews.Options;
using ZennoVex.Views.BaseViews;
using ZennoVex.Views.TaskViews.Options.Fragments;

namespace ZennoVex.Views.TaskViews.Options
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TaskViewOptionsPage : BasePage
	{
		public TaskViewOptionsViewModel ViewModel => BindingContext as TaskViewOptionsViewModel;

		public TaskViewOptionsPage ()
		{
			InitializeComponent();
		}

		#region View Methods

		public override void Initialize()
		{
			base.Initialize();

			if (ViewModel != null)
			{
				// If BindingContext is not a TaskViewOptionsViewModel here, no callback is set and
				// the options are never built.
				ViewModel.OnUpdateUI = OnUpdateUi;
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Width is positive only after layout, so sizing is skipped before then.
			if (TaskViewOptionsScrollView.Width > 0)
			{
				// Each button gets half the width less 16, so a width of 400 gives 184.
				BtnReset.MaxWidth = ((TaskViewOptionsScrollView.Width / 2) - 16);
				BtnApply.MaxWidth = ((TaskViewOptionsScrollView.Width / 2) - 16);
            }
		}

		#endregion

		#region Methods

		/// <summary>
		/// On update user interface
		/// </summary>
		private void OnUpdateUi()
		{
			// Clearing first makes each callback replace the fragments instead of appending
			// duplicates.
			AvailableOptionsLayout.Children.Clear();

            if (ViewModel.OptionsList == null)
			{
				return;
			}

            foreach (var item in ViewModel.OptionsList)
			{
                // For example, 9 values gives a drop-down and 10 values gives a panel.
                if (item.Values.Count < 10)
				{
					var view = new DropDownOptionFragment
					{
						AutomationId = string.Format(ZennoVex.Resources.AutomationIds.TaskViewOptionsDropDownId, item.Id),
						ScrollAnchor = TaskViewOptionsScrollView,
						Source = item
					};

					AvailableOptionsLayout.Children.Add(view);
				}
				else
				{
					var view = new PanelOptionFragment
					{
						AutomationId = string.Format(ZennoVex.Resources.AutomationIds.TaskViewOptionsPanelId, item.Id),
						Source = item
					};

					AvailableOptionsLayout.Children.Add(view);
				}
			}
		}

		#endregion
	}
}
