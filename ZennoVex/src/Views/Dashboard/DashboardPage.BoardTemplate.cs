/*
 * Builds one dashboard board card in code: a fixed-height grid whose header, loading label,
 * description, horizontal section row and spinner are bound to the card's data item.
 * BoardTemplate.LoadDataTemplate creates the card and hands a SectionTileTemplate a parent chain
 * whose first three slots are the section template, the section row and the card grid. That nested
 * template writes the card's section row into the page before the page builds each tile. Style and
 * converter lookups walk that parent chain first, then application resources. The caller must set
 * parentValues and root before any template loads.
 */
using System;
using System.Runtime.CompilerServices;
using ZennoVex.Resources;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.Dashboard;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard
{
  public partial class DashboardPage : BasePage
  {
    private sealed partial class BoardTemplate
    {
      /// <summary>
      /// Ancestor objects, nearest first, searched by FindStaticResource and extended for the
      /// nested section template; it must be non-null before LoadDataTemplate runs, because
      /// Array.Copy reads its length.
      /// </summary>
      internal object[] parentValues;
      /// <summary>
      /// Page that supplies the tap handler, the BoardContentView lookup and the section tile
      /// views.
      /// </summary>
      internal DashboardPage root;

      internal object LoadDataTemplate()
      {
        // Rows: 0 auto for the header or loader text, 1 fixed at 20 for the description, 2 star
        // for the section row, 3 fixed at 1; the card is 170 high overall.
        var boardGrid = new Grid
        {
          HeightRequest = 170d,
          RowSpacing = 0d,
          RowDefinitions = new RowDefinitionCollection
          {
            new RowDefinition { Height = GridLength.Auto },
            new RowDefinition { Height = new GridLength(20d) },
            new RowDefinition { Height = GridLength.Star },
            new RowDefinition { Height = new GridLength(1d) }
          }
        };
        AutomationProperties.SetIsInAccessibleTree(boardGrid, false);

        var sectionLayout = new StackLayout();
        // Each card gets its own name scope, so "DashboardSectionLayout" resolves to this card's
        // row rather than another card's.
        var nameScope = new NameScope();
        NameScope.SetNameScope(boardGrid, nameScope);
        ((INameScope)nameScope).RegisterName("DashboardSectionLayout", sectionLayout);
        if (sectionLayout.StyleId == null)
        {
          sectionLayout.StyleId = "DashboardSectionLayout";
        }

        var headerLayout = new StackLayout
        {
          Padding = new Thickness(20d, 0d),
          HorizontalOptions = LayoutOptions.Center,
          Orientation = StackOrientation.Horizontal
        };
        AutomationProperties.SetIsInAccessibleTree(headerLayout, false);
        Grid.SetRow(headerLayout, 0);
        // The header takes the width of the page's BoardContentView, so each card's header matches
        // the content area.
        headerLayout.SetBinding(VisualElement.WidthRequestProperty,
          new Binding("Width", source: root.FindByName("BoardContentView")));
        // The header and loaderLabel share row 0; the inverse converter shows the header only
        // while IsLoading is false, and the loader shows only while it is true.
        headerLayout.SetBinding(VisualElement.IsVisibleProperty,
          new Binding("IsLoading", converter: (IValueConverter)FindStaticResource("InverseBooleanConverter")));

        var menuTapRecognizer = new TapGestureRecognizer();
        // A tap both runs the item's MenuToggleCommand and raises the page's tap handler.
        menuTapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("MenuToggleCommand"));
        menuTapRecognizer.Tapped += root.TapGestureRecognizer_OnTapped;
        headerLayout.GestureRecognizers.Add(menuTapRecognizer);

        var titleLabel = new Label
        {
          AutomationId = AutomationIds.DashboardTitleLabelId,
          LineBreakMode = LineBreakMode.TailTruncation,
          HorizontalOptions = LayoutOptions.EndAndExpand
        };
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
        titleLabel.Style = (Style)FindStaticResource("BlueBrightLargeSemiboldStyle");
        // When IsViewSelectorAvailable matches "false", the title switches from end-aligned to
        // centred, since the menu image beside it is hidden by its own binding.
        var noSelectorTrigger = new DataTrigger(typeof(Label))
        {
          Binding = new Binding("IsViewSelectorAvailable"),
          Value = "false"
        };
        noSelectorTrigger.Setters.Add(new Setter
        {
          Property = View.HorizontalOptionsProperty,
          Value = LayoutOptions.CenterAndExpand
        });
        titleLabel.Triggers.Add(noSelectorTrigger);
        headerLayout.Children.Add(titleLabel);

        var menuImage = new Controls.ScaledCachedImage.ScaledCachedImage
        {
          HorizontalOptions = LayoutOptions.StartAndExpand,
          InputTransparent = true
        };
        menuImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty,
          new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("dashboard_kb_menu.png"));
        menuImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsViewSelectorAvailable"));
        headerLayout.Children.Add(menuImage);
        boardGrid.Children.Add(headerLayout);

        var loaderLabel = new Label
        {
          AutomationId = AutomationIds.DashboardLoaderLabelId,
          LineBreakMode = LineBreakMode.TailTruncation,
          HorizontalOptions = LayoutOptions.Center,
          Text = AppStrings.LoadingData
        };
        Grid.SetRow(loaderLabel, 0);
        loaderLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));
        loaderLabel.Style = (Style)FindStaticResource("BlueBrightLargeSemiboldStyle");
        boardGrid.Children.Add(loaderLabel);

        var descriptionLabel = new Label
        {
          AutomationId = AutomationIds.DashboardDescriptionLabelId,
          HorizontalOptions = LayoutOptions.Fill,
          HorizontalTextAlignment = TextAlignment.Center,
          LineBreakMode = LineBreakMode.TailTruncation
        };
        Grid.SetRow(descriptionLabel, 1);
        descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
        descriptionLabel.Style = (Style)FindStaticResource("LightMediumStyle");
        descriptionLabel.SetBinding(VisualElement.IsVisibleProperty,
          new Binding("IsLoading", converter: (IValueConverter)FindStaticResource("InverseBooleanConverter")));
        boardGrid.Children.Add(descriptionLabel);

        Grid.SetRow(sectionLayout, 2);
        AutomationProperties.SetIsInAccessibleTree(sectionLayout, false);
        sectionLayout.AutomationId = AutomationIds.DashboardSectionListId;
        sectionLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSectionLayoutVisible"));
        sectionLayout.Orientation = StackOrientation.Horizontal;
        sectionLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("SectionList"));
        sectionLayout.HorizontalOptions = LayoutOptions.Center;
        sectionLayout.Spacing = 0d;

        // SectionTileTemplate is the template that produces each section view inside the horizontal row.
        var sectionTemplate = new SectionTileTemplate();
        // The child chain has three new slots ahead of the copied parents; with two parents the
        // array has five entries, and the parents land at indexes 3 and 4.
        var sectionTemplateParents = new object[parentValues.Length + 3];
        Array.Copy(parentValues, 0, sectionTemplateParents, 3, parentValues.Length);
        var sectionDataTemplate = new DataTemplate(sectionTemplate.LoadDataTemplate);
        // Slot order matters: SectionTileTemplate reads index 1 as the section row, and resource
        // lookups try the row and grid before outer ancestors; the DataTemplate in slot 0 is not a
        // VisualElement, so lookups pass over it.
        sectionTemplateParents[0] = sectionDataTemplate;
        sectionTemplateParents[1] = sectionLayout;
        sectionTemplateParents[2] = boardGrid;
        sectionTemplate.parentValues = sectionTemplateParents;
        sectionTemplate.root = root;
        BindableLayout.SetItemTemplate(sectionLayout, sectionDataTemplate);
        boardGrid.Children.Add(sectionLayout);

        var loadingIndicator = new ActivityIndicator
        {
          Color = Color.White,
          VerticalOptions = LayoutOptions.CenterAndExpand,
          HorizontalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetRow(loadingIndicator, 1);
        // Spanning rows 1 to 3 lets the spinner cover the description and section area while
        // IsLoading is true.
        Grid.SetRowSpan(loadingIndicator, 3);
        loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading"));
        loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));
        boardGrid.Children.Add(loadingIndicator);

        return boardGrid;
      }

      /// <summary>
      /// Returns the value from the first ancestor in parentValues whose Resources holds key, then
      /// from application resources, else null; callers cast that null straight into Style or
      /// IValueConverter.
      /// </summary>
      private object FindStaticResource(string key)
      {
        if (parentValues != null)
        {
          foreach (var parent in parentValues)
          {
            if (parent is VisualElement element && element.Resources != null
                && element.Resources.TryGetValue(key, out var elementValue))
            {
              return elementValue;
            }
          }
        }

        if (Application.Current?.Resources != null
            && Application.Current.Resources.TryGetValue(key, out var appValue))
        {
          return appValue;
        }

        return null;
      }
    }

    /// <summary>
    /// The section template of a board card: parentValues[1] is the card's section layout, which
    /// each section tile's tap binding takes as its source.
    /// </summary>
    private sealed class SectionTileTemplate
    {
      internal object[] parentValues;
      internal DashboardPage root;

      internal object LoadDataTemplate()
      {
        // Runs once per tile: it points the page's DashboardSectionLayout at this card's section
        // row before the page builds the tile view, so the last card to create a tile sets that
        // field.
        root.DashboardSectionLayout = (StackLayout)parentValues[1];
        return root.GetNewItemView();
      }
    }
  }
}
