/*
 * Builds the dashboard's board grid from the view model's board list and keeps it in step. When
 * the binding context changes, and again on any change to AllBoards, the grid is emptied and
 * refilled with one horizontal layout per board, each wrapping a BoardSection, placed row by row
 * into equal star-width columns. The constructor wires these handlers and subscribes to the
 * settings service, whose property changes swap each round navigation button child for one newly
 * built by LoadDataTemplate.
 */
namespace ZennoVex.Views.Dashboard
{
    using System.Linq;
    using ZennoVex.Controls.ButtonRoundControl;
    using ZennoVex.Resources;
    using ZennoVex.Services.Navigation.Attributes;
    using ZennoVex.ViewModels.Dashboard;
    using ZennoVex.Views.BaseViews;
    using ZennoVex.Views.Tasks.TaskList;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    [Root(Services.Navigation.NavigationStack.NotDefined)]
    public partial class DashboardPage : BasePage
    {
        /// <summary>
        /// Resolved once in the constructor; its OnPropertyChanged event triggers the button
        /// rebuild.
        /// </summary>
        private ISettingsService settingsService;

        public DashboardPage()
        {
            InitializeComponent();
            SetBaseAdDesign();
            this.BindingContextChanged += this.DashboardPageBindingContextChanged;
            
            this.settingsService = App.Container.Resolve<ISettingsService>();
            // Any settings property change, not only language, runs the handler.
            this.settingsService.OnPropertyChanged += this.SettingsService_OnLanguageSelectionChanged;
            
            SetCommonProperties();
        }

        private void SettingsService_OnLanguageSelectionChanged(object sender, System.EventArgs e)        
        {
            // Taking a snapshot with ToList lets the loop modify the children while indexing.
            // Removing and then inserting at the same index keeps the count and the other
            // children's positions unchanged.
            var controls = AllBoardsView.Children.ToList();

            for (var i = 0; i < controls.Count; i++)
            {
                // Check the type of the control before using logic
                if (controls[i] is ButtonRound)
                {
                    AllBoardsView.Children.RemoveAt(i);
                    AllBoardsView.Children.Insert(i, this.LoadDataTemplate());
                }
            }
        }

        private View LoadDataTemplate()
        {
            // CornerRadius is half of HeightRequest, so the button's ends are fully rounded.
            var navigationButton = new ButtonRound()
            {
                HeightRequest = 42,
                CornerRadius = 21,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0)
            };

            // Page resources are checked first, then application resources. If neither has the
            // key, the "as" cast yields null and the AutomationId binding uses the raw
            // DeactivatedIcon value.
            if (!this.Resources.TryGetValue("IconToDescriptionConverter", out var iconToDescriptionConverter))
            {
                Application.Current?.Resources?.TryGetValue("IconToDescriptionConverter", out iconToDescriptionConverter);
            }

            // No Source is set, so these bindings resolve against the BindingContext the button
            // inherits from its parent.
            navigationButton.SetBinding(AutomationProperties.NameProperty, new Binding("BoardName"));
            navigationButton.SetBinding(Element.AutomationIdProperty, new Binding("DeactivatedIcon", converter: iconToDescriptionConverter as IValueConverter, converterParameter: AutomationIds.DashboardBoardItemButtonId));
            navigationButton.SetBinding(Button.ImageSourceProperty, new Binding("DeactivatedIcon"));
            navigationButton.Clicked += this.NavigationButton_OnClicked;
            // "." passes the whole bound board item as the command parameter.
            navigationButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

            // While the trigger matches, it overrides the DeactivatedIcon image set above. When it
            // stops matching, the original binding applies again.
            var activatedTrigger = new DataTrigger(typeof(ButtonRound))
            {
                Binding = new Binding("IsActivated"),
                Value = "True"
            };

            activatedTrigger.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = new Binding("ActivatedIcon") });
            navigationButton.Triggers.Add(activatedTrigger);

            return navigationButton;
        }

        private void DashboardPageBindingContextChanged(object sender, System.EventArgs e)
        {
            // A context of another type gives null, which leaves the grid empty.
            var viewModel = this.BindingContext as DashboardViewModel;

            AllBoardsView.Children.Clear();

            if (viewModel != null)
            {
                // After this, every collection change rebuilds the grid through
                // NotifyCollectionChangedEventHandler.
                viewModel.AllBoards.CollectionChanged += this.NotifyCollectionChangedEventHandler;
                var boardIndex = 0;

                foreach (var item in viewModel.AllBoards)
                {
                    var boardStackLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    var board = new BoardSection(item);
                    boardStackLayout.Children.Add(board);

                    // Above two boards, half the count (rounded down) becomes the column count.
                    // For 5 boards that is 2 columns, so indexes 0 to 4 land at (row, column)
                    // (0,0), (0,1), (1,0), (1,1), (2,0). For 1 or 2 boards there is a single row.
                    // With zero boards the loop never runs, so there is no division by zero.
                    var rowColumn = viewModel.AllBoards.Count > 2
                        ? viewModel.AllBoards.Count / 2
                        : viewModel.AllBoards.Count;

                    // Each board layout is placed in its own cell, filling the columns row by row.
                    boardStackLayout.SetValue(Grid.RowProperty, boardIndex / rowColumn);
                    boardStackLayout.SetValue(Grid.ColumnProperty, boardIndex++ % rowColumn);

                    var rowSpacing = viewModel.AllBoards.Count > 2
                        ? 30
                        : 0;

                    // rowColumn is constant within one pass, so columns are rebuilt at most on the
                    // first item and kept when they already match. RowSpacing is updated only
                    // together with them.
                    if (this.AllBoardsView.ColumnDefinitions.Count != rowColumn)
                    {
                        this.AllBoardsView.ColumnDefinitions.Clear();
                        this.AllBoardsView.RowSpacing = rowSpacing;
                        for (int j = 0; j < rowColumn; j++)
                        {
                            this.AllBoardsView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        }
                    }

                    this.AllBoardsView.Children.Add(boardStackLayout);
                }
            }
        }

        /// <summary>
        /// The event args are ignored. Any add, remove, move or reset rebuilds the whole grid from
        /// AllBoards.
        /// </summary>
        private void NotifyCollectionChangedEventHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A direct cast throws if the context is another type. A null context passes and
            // leaves the grid empty.
            var viewModel = (DashboardViewModel)this.BindingContext;

            this.AllBoardsView.Children.Clear();

            if (viewModel != null)
            {
                var boardIndex = 0;
                foreach (var item in viewModel.AllBoards)
                {
                    var boardStackLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    var board = new BoardSection(item);
                    boardStackLayout.Children.Add(board);

                    var rowColumn = viewModel.AllBoards.Count > 2
                        ? viewModel.AllBoards.Count / 2
                        : viewModel.AllBoards.Count;
                    boardStackLayout.SetValue(Grid.RowProperty, boardIndex / rowColumn);
                    boardStackLayout.SetValue(Grid.ColumnProperty, boardIndex++ % rowColumn);

                    var rowSpacing = viewModel.AllBoards.Count > 2
                        ? 30
                        : 0;

                    if (this.AllBoardsView.ColumnDefinitions.Count != rowColumn)
                    {
                        this.AllBoardsView.ColumnDefinitions.Clear();
                        // This runs before any board of this pass is added, so it removes nothing
                        // new.
                        this.AllBoardsView.Children.Clear();
                        this.AllBoardsView.RowSpacing = rowSpacing;
                        for (int j = 0; j < rowColumn; j++)
                        {
                            this.AllBoardsView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        }
                    }

                    this.AllBoardsView.Children.Add(boardStackLayout);
                }
            }
        }
    }
}
