/*
 * Keeps the ticket-creation page's editors, priority selector, photo carousel, layout heights and
 * action popover in step with its CreateTicketViewModel, and builds a row template for the
 * priority popover. PropertyChange attaches two PropertyChanged handlers to the view model: one
 * copies title and description into the editors, and the other reselects priority, refreshes
 * photos, recomputes heights and passes the popover control to its host. The priority checkbox
 * callbacks carry data the other way, writing a chosen value into the view model and pre-marking
 * the cell that matches the current priority. CreatePriorityPopoverItemTemplate builds each
 * popover row in code.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Controls.ViewCells;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Tickets;
using ZennoVex.Views.BaseViews;
using System;
using System.Linq;
using FilesApiClient = ZennoVex.Apis.Files.FilesApiClient;
using ScaledCachedImage = ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage;

namespace ZennoVex.Views.Tickets.TicketCreate
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePath("Views/Tickets/TicketCreate/CreateTicketPage.xaml")]
	public partial class CreateTicketPage : BasePage
	{
		public CreateTicketPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Subscribes only when BindingContext is a CreateTicketViewModel; the handlers capture
		/// that instance, so a later binding context gets no updates unless this runs again.
		/// </summary>
		public override void PropertyChange()
		{
			if (BindingContext is CreateTicketViewModel viewModel)
			{
				// Title
				viewModel.PropertyChanged += delegate (object sender, System.ComponentModel.PropertyChangedEventArgs e)
				{
					if (e.PropertyName == TicketViewModel.TITLE_PROPERTY_NAME)
					{
						// Assigns only when the text differs, so a value the user just typed into
						// the editor is not written back onto itself.
						if (TitleEditor.Text != viewModel.Title)
						{
							TitleEditor.Text = viewModel.Title;
						}

						return;
					}

					if (e.PropertyName == TicketViewModel.DESCRIPTION_PROPERTY_NAME)
					{
						if (DescriptionEditor.Text != viewModel.Description)
						{
							DescriptionEditor.Text = viewModel.Description;
						}
					}
				};

				viewModel.PropertyChanged += delegate (object sender, System.ComponentModel.PropertyChangedEventArgs e)
				{
					if (e.PropertyName == CreateTicketViewModel.PRIORITY_PROPERTY_NAME)
					{
						// Priority
						if (PriorityLayout.SelectedTag == null
						|| !string.Equals(PriorityLayout.SelectedTag.Name, viewModel.Priority))
						{
							PriorityLayout.SelectTag(x => x.Priority == viewModel.Priority);
						}

						return;
					}

					if (e.PropertyName == CreateTicketViewModel.PHOTOS_PROPERTY_NAME)
					{
						// Photos
						this.PhotoCarouselView.UpdatePhotos(viewModel.Photos, viewModel.ExpansionPhoto);
						return;
					}

					if (e.PropertyName == CreateTicketViewModel.HEADER_HEIGHT_REQUEST_PROPERTY_NAME)
					{
						RevalidateHeaderLayout();
						return;
					}

					if (e.PropertyName == CreateTicketViewModel.DESCRIPTION_PHOTO_HEIGHT_REQUEST_PROPERTY_NAME)
					{
						RevalidateDescriptionPhotoRequestHeight();
						return;
					}

					if (e.PropertyName == CreateTicketViewModel.ACTION_POPOVER_PROPERTY_NAME)
					{
						SetPopover();
						return;
					}
				};
			}
		}

		private void SetPopover()
		{
			// When ActionPopOver is null the popover control is left as it is.
			if (BindingContext is CreateTicketViewModel viewModel && viewModel.ActionPopOver != null)
			{
				viewModel.ActionPopOver.Host.InitPopover(ActionPopover);
			}
		}

		/*
		 * 	Priorities Popover events
		 */

		private void PriorityPopoverCheckbox_OnSelectionCompleteAction(Models.Checkboxes.Abstracts.CheckboxModel item)
		{
			// Any TicketViewModel binding context accepts the choice, which then raises the
			// priority change handled above.
			if (BindingContext is TicketViewModel viewModel)
			{
				viewModel.Priority = item.Value;
			}
		}

		private void PriorityPopoverCheckbox_OnInitializeCellAction(Templates.CheckboxPopup.CheckboxPopupItem cell, System.ComponentModel.PropertyChangedEventArgs args)
		{
			// A null or empty priority marks no cell; otherwise only a cell whose value equals the
			// priority is set selected, and no cell is cleared here.
			if (BindingContext is TicketViewModel viewModel && !string.IsNullOrEmpty(viewModel.Priority))
			{
				if (string.Equals(cell.Checkbox.Value, viewModel.Priority))
				{
					cell.IsSelected = true;
				}
			}
		}

		private void TitleEditor_Completed(object sender, EventArgs e)
		{
			// Pressing completion in the title moves the cursor straight to the description.
			DescriptionEditor.Focus();
		}

		private DataTemplate CreatePriorityPopoverItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new AbsoluteLayout
				{
					HeightRequest = 40d
				};

				var uncheckedIcon = new ScaledCachedImage
				{
					Source = ImageSource.FromFile("priority_select_unchecked.png"),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					AutomationId = AutomationIds.CreateTicketPrioritiesPopupItemUncheckedIconId
				};
				// With all flags proportional, bounds (0, 0, 1, 1) stretch both icons over the
				// whole 40-unit row, so they overlap and the checked icon, added later, draws on
				// top when visible.
				AbsoluteLayout.SetLayoutBounds(uncheckedIcon, new Rectangle(0d, 0d, 1d, 1d));
				AbsoluteLayout.SetLayoutFlags(uncheckedIcon, AbsoluteLayoutFlags.All);
				layout.Children.Add(uncheckedIcon);

				var checkedIcon = new ScaledCachedImage
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					AutomationId = AutomationIds.CreateTicketPrioritiesPopupItemCheckedIconId,
					Source = ImageSource.FromFile("priority_select_checked.png")
				};
				AbsoluteLayout.SetLayoutBounds(checkedIcon, new Rectangle(0d, 0d, 1d, 1d));
				AbsoluteLayout.SetLayoutFlags(checkedIcon, AbsoluteLayoutFlags.All);
				// The checked icon shows only while the cell's IsMarked is true, covering the
				// unchecked one.
				checkedIcon.SetBinding(IsVisibleProperty, "IsMarked");
				layout.Children.Add(checkedIcon);

				var nameLabel = new Label
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					VerticalTextAlignment = TextAlignment.Center,
					HeightRequest = 40d,
					LineBreakMode = LineBreakMode.NoWrap,
					AutomationId = AutomationIds.CreateTicketPrioritiesPopupItemNameLabelId
				};
				// X is not flagged proportional, so 34 is an absolute offset that clears the icon,
				// while proportional width and height of 1 fill the row.
				AbsoluteLayout.SetLayoutBounds(nameLabel, new Rectangle(34d, 0d, 1d, 1d));
				AbsoluteLayout.SetLayoutFlags(nameLabel, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.SizeProportional);
				nameLabel.SetBinding(Label.TextProperty, "Name");
				// Looks up the style in the page's resources first and falls back to the
				// application-wide dictionary.
				nameLabel.Style = (Style)(Resources.TryGetValue("LightNormalStyle", out var style)
					? style
					: Application.Current.Resources["LightNormalStyle"]);
				layout.Children.Add(nameLabel);

				return new SelectableViewCell
				{
					View = layout
				};
			});
		}
	}
}
