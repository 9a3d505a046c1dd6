using System.Linq;
using System.Reactive.Linq;
using SDK.FormHost.Services;
using SDK.FormHost.ViewModels;
using Syncfusion.SfListView.XForms;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Controls.StackListControl;
using ZennoVex.Resources;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.UseBy.UseByInspection;
using ZennoVex.Views.BaseViews;
using IView = ZennoVex.Services.UseByService.Interfaces.IView;
using IViewFormTemplateService = SDK.FormHost.Services.Interfaces.IViewFormTemplateService;
using System.Reactive.Subjects;

#if __IOS__
using CarouselView.FormsPlugin.Abstractions;
#endif
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZennoVex.Views.UseBy.UseByInspection
{
    [Root(NavigationStack.NotDefined)]
    [Master]
    public partial class UseByInspectionPage : BasePage
    {
        #region Fields

        private UseByInspectionPageViewModel _viewModel;
        private bool _appearFirstTime = true;
        private PageState _state;

        #endregion

        #region Constructors

        public UseByInspectionPage()
        {
            InitializeComponent();
        }

        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private object LoadDataTemplate()
        {
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.White,
                HeightRequest = 50,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(49, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
                }
            };

            var nameLabel = new Label { AutomationId = AutomationIds.UseByInspectionInspectedItemNameLabelId, VerticalTextAlignment = TextAlignment.Center, Style = new OnIdiom<Style> { Phone = (Style)GetResource("DarkMediumSemiboldStyle"), Tablet = (Style)GetResource("DarkNormalSemiboldStyle") } };
            nameLabel.SetBinding(Label.TextProperty, "Name");

            var countLabel = new Label { AutomationId = AutomationIds.UseByInspectionInspectedItemCountLabelId, Style = (Style)GetResource("GreySmallStyle"), VerticalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.NoWrap };
            countLabel.SetBinding(Label.TextProperty, "ProductCountText");

            var inspectedTextLabel = new Label { AutomationId = AutomationIds.UseByInspectionInspectedItemInspectedTextLabelId, Style = (Style)GetResource("GreySmallStyle"), VerticalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation, Margin = new Thickness(0, 0, 30, 0) };
            inspectedTextLabel.SetBinding(Label.TextProperty, "InspectedText");

            var dateLabel = new Label { AutomationId = AutomationIds.UseByInspectionInspectedItemDateLabelId, Style = (Style)GetResource("GreySmallStyle"), VerticalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.NoWrap };
            dateLabel.SetBinding(Label.TextProperty, "InspectedDate");

            var infoLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 3,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            nameLabel,
                            countLabel
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new ScaledCachedImage { AutomationId = AutomationIds.UseByInspectionInspectedItemInspectedTextIconId, Source = "list_icon_indivdual_task.png", VerticalOptions = LayoutOptions.Center },
                            inspectedTextLabel,
                            new ScaledCachedImage { AutomationId = AutomationIds.UseByInspectionInspectedItemDateIconId, Source = "list_icon_due_date.png", VerticalOptions = LayoutOptions.Center },
                            dateLabel
                        }
                    }
                }
            };
            Grid.SetRow(infoLayout, 0);
            Grid.SetColumn(infoLayout, 0);

            var uncheckedImage = new ScaledCachedImage
            {
                AutomationId = AutomationIds.UseByInspectionInspectedItemUncheckedIconId,
                Source = "select_multiple_unchecked.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutFlags(uncheckedImage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(uncheckedImage, new Rectangle(0, 0, 1, 1));

            var checkedImage = new ScaledCachedImage
            {
                AutomationId = AutomationIds.UseByInspectionInspectedItemCheckedIconId,
                Source = "select_multiple_checked.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Triggers =
                {
                    new DataTrigger(typeof(ScaledCachedImage))
                    {
                        Binding = new Binding("IsActionsDisabled"),
                        Value = "true",
                        Setters =
                        {
                            new Setter { Property = ScaledCachedImage.SourceProperty, Value = "select_multiple_disabled.png" }
                        }
                    }
                }
            };
            AbsoluteLayout.SetLayoutFlags(checkedImage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(checkedImage, new Rectangle(0, 0, 1, 1));
            checkedImage.SetBinding(VisualElement.IsVisibleProperty, "IsInspected");

            var selectionLayout = new AbsoluteLayout
            {
                Children =
                {
                    uncheckedImage,
                    checkedImage
                }
            };
            AbsoluteLayout.SetLayoutFlags(selectionLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(selectionLayout, new Rectangle(0, 0, 1, 1));
            selectionLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsProcessing", converter: (IValueConverter)GetResource("InverseBooleanConverter")));

            var activityIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = AutomationIds.UseByInspectionActivityIndicatorId,
                Color = (Color)GetResource("BlueLightColor")
            };
            AbsoluteLayout.SetLayoutFlags(activityIndicator, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(activityIndicator, new Rectangle(0, 0, 1, 1));
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsProcessing");
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsProcessing");

            var statusLayout = new AbsoluteLayout
            {
                Children =
                {
                    selectionLayout,
                    activityIndicator
                }
            };
            Grid.SetRow(statusLayout, 0);
            Grid.SetColumn(statusLayout, 1);
            AbsoluteLayout.SetLayoutFlags(statusLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(statusLayout, new Rectangle(0, 0, 1, 1));

            var separator = new BoxView { HeightRequest = 1, Color = (Color)GetResource("GrayLightColor") };
            Grid.SetColumn(separator, 0);
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 2);

            grid.Children.Add(infoLayout);
            grid.Children.Add(statusLayout);
            grid.Children.Add(separator);

            return grid;
        }
        #endregion
    }
}
