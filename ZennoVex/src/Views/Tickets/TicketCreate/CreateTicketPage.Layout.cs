/*
 * Builds the ticket creation form in code: a scrolling page holding a title entry, a description
 * editor, a photo carousel and detail rows, each bound by path to the binding context. The scroll
 * view becomes PageContent, and the priority popover becomes PopoverView. Both support group chips
 * share one cell, with visibility bound to IsRealSupportGroupVisible and its inverse, so they
 * alternate.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Controls.DrawingControls;
using ZennoVex.Controls.EntryExtended;
using ZennoVex.Controls.GradientContentView;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Controls.Popovers;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Controls.StackListControl;
using ZennoVex.CustomViews;
using ZennoVex.Resources;
using ZennoVex.Templates.Chips;
using ZennoVex.Templates.Views;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tickets.TicketCreate
{
    public partial class CreateTicketPage : BasePage
    {
        /// <summary>
        /// Assigned in InitializeComponent, so these fields stay null until it has run.
        /// </summary>
        EntryExtended TitleEditor;
        StackLayout DescriptionPhotoLayout;
        CustomEditor DescriptionEditor;
        PhotoCarousel PhotoCarouselView;
        ChipsSmallIconTagView PriorityLayout;
        /// <summary>
        /// Assigned to PopoverView, so the popover sits outside the scrolling content.
        /// </summary>
        PopoverOverlay ActionPopover;

        /// <summary>
        /// Builds the page in code; PriorityLayout is kept as a field because the priority popover
        /// anchors to it and opens while IsPriorityPopupVisible is true, which also marks the chip
        /// selected.
        /// </summary>
        private void InitializeComponent()
        {
            ScrollView PageScrollView = new ScrollView();
            StackLayout RootContent = new StackLayout();
            StackLayout DescriptionLayout = new StackLayout();
            StackLayout TitleLayout = new StackLayout();
            StackLayout DetailsLayout = new StackLayout();

            TitleEditor = new EntryExtended();
            DescriptionPhotoLayout = new StackLayout();
            DescriptionEditor = new CustomEditor();
            PhotoCarouselView = new PhotoCarousel();
            PriorityLayout = new ChipsSmallIconTagView();
            ActionPopover = new PopoverOverlay();

            PageBar = PageBarType.PopupBar;

            AbsoluteLayout.SetLayoutBounds(PageScrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(PageScrollView, AbsoluteLayoutFlags.All);

            RootContent.Spacing = 0;
            RootContent.VerticalOptions = LayoutOptions.FillAndExpand;
            RootContent.BackgroundColor = Color.White;
            RootContent.Padding = new OnPlatform<Thickness>
            {
                iOS = new Thickness(10, 0),
                Android = new Thickness(14, 0)
            };

            DescriptionLayout.Spacing = 0;

            TitleLayout.Spacing = 0;
            TitleLayout.MinimumHeightRequest = 48;
            TitleLayout.HeightRequest = 48;

            TitleEditor.AutomationId = AutomationIds.CreateTicketTitleEntryId;
            TitleEditor.VerticalOptions = LayoutOptions.CenterAndExpand;
            TitleEditor.SetBinding(Entry.TextProperty, new Binding
            {
                Path = "TicketTitle"
            });
            TitleEditor.CursorColor = Color.Black;
            TitleEditor.HasBorder = false;
            TitleEditor.Placeholder = AppStrings.TicketSubjectRequired;
            TitleEditor.PlaceholderColor = (Color)Application.Current.Resources["GrayColor"];
            TitleEditor.Style = (Style)Application.Current.Resources["BiggerDarkBoldEntryStyle"];

            TitleLayout.Children.Add(TitleEditor);
            DescriptionLayout.Children.Add(TitleLayout);

            BoxView titleEditorBoxSize = new BoxView
            {
                HeightRequest = 0.5,
                Color = (Color)Application.Current.Resources["GrayLightColor"],
            };

            DescriptionLayout.Children.Add(titleEditorBoxSize);

            DescriptionPhotoLayout.Spacing = 0;

            DescriptionEditor.AutomationId = AutomationIds.CreateTicketDescriptionEditorId;
            DescriptionEditor.IsAutoResize = true;
            DescriptionEditor.IsScrollEnabled = false;
            DescriptionEditor.SetBinding(Editor.TextProperty, new Binding
            {
                Path = "TicketDescription"
            });
            DescriptionEditor.Placeholder = AppStrings.TicketDescriptionRequired;
            DescriptionEditor.PlaceholderColor = (Color)Application.Current.Resources["GrayColor"];
            DescriptionEditor.Style = (Style)Application.Current.Resources["NormalDarkEditorStyle"];
            DescriptionEditor.MinimumHeightRequest = new OnPlatform<double>
            {
                iOS = 100,
                Android = 130
            };

            DescriptionPhotoLayout.Children.Add(DescriptionEditor);

            BoxView descriptionEditorBoxSize = new BoxView
            {
                HeightRequest = 0.5,
                Color = (Color)Application.Current.Resources["GrayLightColor"]
            };

            DescriptionPhotoLayout.Children.Add(descriptionEditorBoxSize);

            PhotoCarouselView.AutomationId = AutomationIds.CreateTicketPhotoCarouselId;
            PhotoCarouselView.VerticalOptions = LayoutOptions.End;
            PhotoCarouselView.HeightRequest = 70;
            PhotoCarouselView.TileSize = 60;
            PhotoCarouselView.Spacing = 8;
            PhotoCarouselView.Padding = new Thickness(0, 0, 0, 10);
            PhotoCarouselView.SetBinding(PhotoCarousel.ItemsSourceProperty, new Binding
            {
                Path = "Images"
            });
            PhotoCarouselView.SetBinding(PhotoCarousel.CameraTappedCommandProperty, new Binding
            {
                Path = "MediaCommand"
            });

            DescriptionPhotoLayout.Children.Add(PhotoCarouselView);

            DescriptionLayout.Children.Add(DescriptionPhotoLayout);

            RootContent.Children.Add(DescriptionLayout); 
            DetailsLayout.Spacing = 0;
            DetailsLayout.Padding = new Thickness(0, 40, 0, 0);

            // Location section
            SubHeaderView LocationTitleLayout = new SubHeaderView();
            LocationTitleLayout.AutomationId = AutomationIds.CreateTicketLocationSubheaderId;
            LocationTitleLayout.Title = AppStrings.LocationAndPeople;
            DetailsLayout.Children.Add(LocationTitleLayout);

            Grid LocationLayout = new Grid();
            LocationLayout.MinimumHeightRequest = 32;
            LocationLayout.HeightRequest = 32;
            LocationLayout.Padding = new Thickness(0, 5, 0, 0);
            LocationLayout.ColumnSpacing = 6;
            LocationLayout.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                }
            };

            Label LocationLabel = new Label();
            Grid.SetColumn(LocationLabel, 0);
            LocationLabel.AutomationId = AutomationIds.CreateTicketLocationLabelId;
            LocationLabel.Text = AppStrings.At_Colon;
            LocationLabel.Style = (Style)Application.Current.Resources["DarkSmallStyle"];
            LocationLabel.LineBreakMode = LineBreakMode.NoWrap;
            LocationLabel.VerticalOptions = LayoutOptions.Center;

            LocationLayout.Children.Add(LocationLabel);

            ChipsSmallIconTagView LocationTagView = new ChipsSmallIconTagView();
            Grid.SetColumn(LocationTagView, 1);
            LocationTagView.AutomationId = AutomationIds.CreateTicketLocationTagId;
            LocationTagView.SetBinding(ChipsSelectableTagView.TappedCommandProperty, new Binding
            {
                Path = "SelectLocationCommand"
            });
            LocationTagView.HorizontalOptions = LayoutOptions.FillAndExpand;
            LocationTagView.IconSource = ImageSource.FromFile("new_task_assign_location_off.png");
            LocationTagView.SetBinding(ChipsSmallIconTagView.TextProperty, new Binding
            {
                Path = "Location.Name"
            });

            LocationLayout.Children.Add(LocationTagView);

            DetailsLayout.Children.Add(LocationLayout);

            BoxView locationBoxSize = new BoxView
            {
                HeightRequest = 0.5,
                Color = (Color)Application.Current.Resources["GrayLightColor"],
                Margin = new Thickness(0, 6, 0, 6)
            };

            DetailsLayout.Children.Add(locationBoxSize);

            Grid RequesterLayout = new Grid();
            RequesterLayout.MinimumHeightRequest = 32;
            RequesterLayout.HeightRequest = 32;
            RequesterLayout.Padding = new Thickness(0, 5, 0, 0);
            RequesterLayout.ColumnSpacing = 6;
            RequesterLayout.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                }
            };

            Label RequesterLabel = new Label();
            Grid.SetColumn(RequesterLabel, 0);
            RequesterLabel.AutomationId = AutomationIds.CreateTicketFromLabelId;
            RequesterLabel.Text = AppStrings.FromColon;
            RequesterLabel.Style = (Style)Application.Current.Resources["DarkSmallStyle"];
            RequesterLabel.LineBreakMode = LineBreakMode.NoWrap;
            RequesterLabel.VerticalOptions = LayoutOptions.Center;

            RequesterLayout.Children.Add(RequesterLabel);

            ChipsSmallIconTagView RequesterTagView = new ChipsSmallIconTagView();
            Grid.SetColumn(RequesterTagView, 1);
            RequesterTagView.AutomationId = AutomationIds.CreateTicketFromTagId;
            RequesterTagView.IconSize = 28;
            RequesterTagView.SetBinding(ChipsSelectableTagView.TappedCommandProperty, new Binding
            {
                Path = "RequesterChangeCommand"
            });
            RequesterTagView.HorizontalOptions = LayoutOptions.FillAndExpand;
            RequesterTagView.SetBinding(ChipsSmallIconTagView.IconSourceProperty, new Binding
            {
                Path = "Requester.Icon"
            });
            RequesterTagView.SetBinding(GradientContentView.IsDisabledProperty, new Binding
            {
                Path = "RequesterDisabled"
            });
            RequesterTagView.SetBinding(ChipsSmallIconTagView.TextProperty, new Binding
            {
                Path = "Requester.FullName"
            });

            RequesterTagView.Triggers.Add(new DataTrigger(typeof(ChipsSmallIconTagView))
            {
                 Binding = new Binding
                 {
                     Path = "Requester.Id"
                 },
                 Value = "-1",
                 Setters =
                 {
                     new Setter
                     {
                         Property = ChipsSmallIconTagView.IconSizeProperty,
                         Value = 14.0
                     }
                 }
            });

            RequesterLayout.Children.Add(RequesterTagView);

            DetailsLayout.Children.Add(RequesterLayout);

            BoxView requesterBoxSize = new BoxView
            {
                HeightRequest = 0.5,
                Color = (Color)Application.Current.Resources["GrayLightColor"],
                Margin = new Thickness(0, 6, 0, 6)
            };

            DetailsLayout.Children.Add(requesterBoxSize);

            Grid SupportGroupLayout = new Grid();
            SupportGroupLayout.MinimumHeightRequest = 32;
            SupportGroupLayout.HeightRequest = 32;
            SupportGroupLayout.Padding = new Thickness(0, 5, 0, 0);
            SupportGroupLayout.ColumnSpacing = 6;
            SupportGroupLayout.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                }
            };

            Label SupportGroupLabel = new Label();
            Grid.SetColumn(SupportGroupLabel, 0);
            SupportGroupLabel.AutomationId = AutomationIds.CreateTicketForLabelId;
            SupportGroupLabel.Text = AppStrings.ForColon;
            SupportGroupLabel.Style = (Style)Application.Current.Resources["DarkSmallStyle"];
            SupportGroupLabel.LineBreakMode = LineBreakMode.NoWrap;
            SupportGroupLabel.VerticalOptions = LayoutOptions.Center;

            SupportGroupLayout.Children.Add(SupportGroupLabel);

            ChipsSmallIconTagView SupportGroupTagView = new ChipsSmallIconTagView();
            Grid.SetColumn(SupportGroupTagView, 1);
            SupportGroupTagView.AutomationId = AutomationIds.CreateTicketForTagId;
            SupportGroupTagView.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "IsRealSupportGroupVisible",
                Converter = (IValueConverter)Application.Current.Resources["InverseBooleanConverter"]
            });
            SupportGroupTagView.SetBinding(ChipsSelectableTagView.TappedCommandProperty, new Binding
            {
                Path = "SelectGroupCommand"
            });
            SupportGroupTagView.HorizontalOptions = LayoutOptions.FillAndExpand;
            SupportGroupTagView.IconSource = ImageSource.FromFile("new_task_assign_role_off.png");
            SupportGroupTagView.SetBinding(ChipsSmallIconTagView.TextProperty, new Binding
            {
                Path = "SupportGroup.Name"
            });

            SupportGroupLayout.Children.Add(SupportGroupTagView);

            ChipsTagCircleView SupportGroupCircleTagView = new ChipsTagCircleView();
            Grid.SetColumn(SupportGroupCircleTagView, 1);
            SupportGroupCircleTagView.AutomationId = AutomationIds.CreateTicketGroupTagId;
            SupportGroupCircleTagView.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "IsRealSupportGroupVisible"
            });
            SupportGroupCircleTagView.SetBinding(ChipsSelectableTagView.TappedCommandProperty, new Binding
            {
                Path = "SelectGroupCommand"
            });
            SupportGroupCircleTagView.HorizontalOptions = LayoutOptions.FillAndExpand;
            SupportGroupCircleTagView.SetBinding(ChipsTagCircleView.CircleColorProperty, new Binding
            {
                Path = "SupportGroup.Color"
            });
            SupportGroupCircleTagView.SetBinding(ChipsTagCircleView.CircleTextProperty, new Binding
            {
                Path = "SupportGroup.ShortName"
            });
            SupportGroupCircleTagView.SetBinding(ChipsTagCircleView.TextProperty, new Binding
            {
                Path = "SupportGroup.Name"
            });

            SupportGroupLayout.Children.Add(SupportGroupCircleTagView);

            DetailsLayout.Children.Add(SupportGroupLayout);

            BoxView supportGroupBoxSize = new BoxView
            {
                HeightRequest = 0.5,
                Color = (Color)Application.Current.Resources["GrayLightColor"],
                Margin = new Thickness(0, 6, 0, 6)
            };

            DetailsLayout.Children.Add(supportGroupBoxSize);

            // Properties section

            Grid PropertiesLayout = new Grid();
            PropertiesLayout.MinimumHeightRequest = 32;
            PropertiesLayout.HeightRequest = 32;
            PropertiesLayout.Padding = new Thickness(0, 5, 0, 0);
            PropertiesLayout.ColumnSpacing = 6;
            PropertiesLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "IsCategoryVisible"
            });
            PropertiesLayout.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                }
            };

            Label CategoryLabel = new Label();
            Grid.SetColumn(CategoryLabel, 0);
            CategoryLabel.AutomationId = AutomationIds.CreateTicketCategoryLabelId;
            CategoryLabel.Text = AppStrings.CategoryColon;
            CategoryLabel.Style = (Style)Application.Current.Resources["DarkSmallStyle"];
            CategoryLabel.LineBreakMode = LineBreakMode.NoWrap;
            CategoryLabel.VerticalOptions = LayoutOptions.Center;

            PropertiesLayout.Children.Add(CategoryLabel);

            ChipsSmallIconTagView CategoryTagView = new ChipsSmallIconTagView();
            Grid.SetColumn(CategoryTagView, 1);
            CategoryTagView.AutomationId = AutomationIds.CreateTicketCategoryTagId;
            CategoryTagView.SetBinding(ChipsSelectableTagView.TappedCommandProperty, new Binding
            {
                Path = "SelectCategoryCommand"
            });
            CategoryTagView.HorizontalOptions = LayoutOptions.FillAndExpand;
            CategoryTagView.IconSource = ImageSource.FromFile("new_ticket_category.png");
            CategoryTagView.SetBinding(ChipsSmallIconTagView.TextProperty, new Binding
            {
                Path = "Category.Name"
            });

            PropertiesLayout.Children.Add(CategoryTagView);

            DetailsLayout.Children.Add(PropertiesLayout);

            BoxView CategoryBoxView = new BoxView
            {
                HeightRequest = 0.5,
                Color = (Color)Application.Current.Resources["GrayLightColor"],
                Margin = new Thickness(0, 6, 0, 6)
            };

            CategoryBoxView.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "IsCategoryVisible"
            });

            DetailsLayout.Children.Add(CategoryBoxView);

            Grid PriorityGrid = new Grid();
            PriorityGrid.MinimumHeightRequest = 32;
            PriorityGrid.HeightRequest = 32;
            PriorityGrid.Padding = new Thickness(0, 5, 0, 0);
            PriorityGrid.ColumnSpacing = 6;
            PriorityGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                }
            };

            Label PriorityLabel = new Label();
            Grid.SetColumn(PriorityLabel, 0);
            PriorityLabel.AutomationId = AutomationIds.CreateTicketPriorityLabelId;
            PriorityLabel.Text = AppStrings.PriorityColon;
            PriorityLabel.Style = (Style)Application.Current.Resources["DarkSmallStyle"];
            PriorityLabel.LineBreakMode = LineBreakMode.NoWrap;
            PriorityLabel.VerticalOptions = LayoutOptions.Center;
            PriorityLabel.Margin = new Thickness(6, 0, 0, 0);

            PriorityGrid.Children.Add(PriorityLabel);

            Grid.SetColumn(PriorityLayout, 1);
            PriorityLayout.AutomationId = AutomationIds.CreateTicketPriorityTagId;
            PriorityLayout.SetBinding(ChipsSelectableTagView.TappedCommandProperty, new Binding
            {
                Path = "ShowPriorityPopupCommand"
            });
            PriorityLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            PriorityLayout.SetBinding(ChipsSelectableTagView.IsSelectedProperty, new Binding
            {
                Path = "IsPriorityPopupVisible"
            });
            PriorityLayout.IconSource = ImageSource.FromFile("new_task_priority_icon.png");
            PriorityLayout.SetBinding(ChipsSmallIconTagView.TextProperty, new Binding
            {
                Path = "SelectedTicketPriority.Name"
            });

            PriorityGrid.Children.Add(PriorityLayout);

            DetailsLayout.Children.Add(PriorityGrid);

            BoxView someBoxSize = new BoxView
            {
                HeightRequest = 0.5,
                Color = (Color)Application.Current.Resources["GrayLightColor"],
                Margin = new Thickness(0, 6, 0, 6)
            };

            DetailsLayout.Children.Add(someBoxSize);

            // Form section

            Grid CustomFormLayout = new Grid();
            CustomFormLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "CanSeeCustomForm"
            });
            CustomFormLayout.MinimumHeightRequest = 32;
            CustomFormLayout.HeightRequest = 32;
            CustomFormLayout.Padding = new Thickness(0, 5, 0, 0);
            CustomFormLayout.ColumnSpacing = 6;
            CustomFormLayout.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(40)
                },
            };

            TapGestureRecognizer customFormTapGesture = new TapGestureRecognizer();
            customFormTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding
            {
                Path = "ShowCustomFormCommand"
            });
            CustomFormLayout.GestureRecognizers.Add(customFormTapGesture);

            StackLayout CustomFormLabelLayout = new StackLayout();
            Grid.SetColumn(CustomFormLabelLayout, 0);
            CustomFormLabelLayout.Spacing = 7;
            CustomFormLabelLayout.Orientation = StackOrientation.Horizontal;

            ScaledCachedImage CustomFormPointer = new ScaledCachedImage();
            CustomFormPointer.Source = "warning.png";
            CustomFormPointer.AutomationId = AutomationIds.CreateTicketWarningIconId;
            CustomFormPointer.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "IsCustomFormNotAnswered"
            });
            CustomFormPointer.VerticalOptions = LayoutOptions.Center;
            CustomFormPointer.HorizontalOptions = LayoutOptions.Center;

            CustomFormLabelLayout.Children.Add(CustomFormPointer);

            Label CustomFormMissingLabel = new Label();
            CustomFormMissingLabel.AutomationId = AutomationIds.CreateTicketMoreInformationRequiredLabelId;
            CustomFormMissingLabel.Text = AppStrings.MoreInformationRequired;
            CustomFormMissingLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "IsCustomFormNotAnswered"
            });
            CustomFormMissingLabel.VerticalOptions = LayoutOptions.Center;
            CustomFormMissingLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            CustomFormMissingLabel.Style = (Style)Application.Current.Resources["BlueBigSemiboldStyle"];
            CustomFormMissingLabel.TextColor = Color.Red;

            CustomFormLabelLayout.Children.Add(CustomFormMissingLabel);

            Label CustomFormLabel = new Label();
            CustomFormLabel.AutomationId = AutomationIds.CreateTicketMoreInformationLabelId;
            CustomFormLabel.Text = AppStrings.MoreInformation;
            CustomFormLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "IsCustomFormNotAnswered",
                Converter = (IValueConverter)Application.Current.Resources["InverseBooleanConverter"]
            });

            CustomFormLabel.VerticalOptions = LayoutOptions.Center;
            CustomFormLabel.HorizontalOptions = LayoutOptions.Start;
            CustomFormLabel.Style = (Style)Application.Current.Resources["RegularTitleListStyle"];

            CustomFormLabelLayout.Children.Add(CustomFormLabel);

            CustomFormLayout.Children.Add(CustomFormLabelLayout);

            ScaledCachedImage CustomFormDetailImage = new ScaledCachedImage();
            Grid.SetColumn(CustomFormDetailImage, 2);
            CustomFormDetailImage.Source = "arrow_circle_gray_right.png";
            CustomFormDetailImage.VerticalOptions = LayoutOptions.Center;
            CustomFormDetailImage.HorizontalOptions = LayoutOptions.End;
            CustomFormDetailImage.Margin = new Thickness(0, 0, 9, 0);

            CustomFormLayout.Children.Add(CustomFormDetailImage);

            DetailsLayout.Children.Add(CustomFormLayout);

            BoxView CustomFormBoxSize = new BoxView();
            CustomFormBoxSize.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = "CanSeeCustomForm"
            });

            CustomFormBoxSize.HeightRequest = 0.5;
            CustomFormBoxSize.Color = (Color)Application.Current.Resources["GrayLightColor"];
            CustomFormBoxSize.Margin = new Thickness(0, 6, 0, 6);

            DetailsLayout.Children.Add(CustomFormBoxSize);

            RootContent.Children.Add(DetailsLayout);

            PageScrollView.Content = RootContent;
            PageContent = PageScrollView;

            ActionPopover.PointerPosition = BubblePointerPosition.TopCenter;
            ActionPopover.SetBinding(PopoverOverlay.AnchorViewProperty, new Binding
            {
                Source = PriorityLayout
            });
            ActionPopover.SetBinding(PopoverOverlay.IsShownProperty, new Binding
            {
                Path = "IsPriorityPopupVisible"
            });
            ActionPopover.SetValue(PopoverOverlay.CornerRadiusProperty, 6d);
            ActionPopover.SetValue(PopoverOverlay.OverlappingProperty, 4d);

            StackListView PriorityPopoverList = new StackListView();
            PriorityPopoverList.Padding = new Thickness(12, 6);
            PriorityPopoverList.HeightRequest = 170;
            PriorityPopoverList.AutomationId = AutomationIds.CreateTicketPrioritiesPopupListId;
            PriorityPopoverList.SetBinding(StackListView.ItemsSourceProperty, new Binding
            {
                Path = "Priorities"
            });
            PriorityPopoverList.BackgroundColor = Color.Transparent;
            PriorityPopoverList.ItemTapped += PriorityPopoverList_OnItemTapped;
            PriorityPopoverList.ItemTemplate = new DataTemplate(() =>
            {
                Controls.ViewCells.BaseViewCell view = new Controls.ViewCells.BaseViewCell();
                view.ContentView = Templates.Chips.ChipsHelper.ChipTemplateSelector();

                return view;
            });

            ActionPopover.SetValue(PopoverOverlay.PopoverContentProperty, PriorityPopoverList);
            PopoverView = ActionPopover;
        }
    }
}
