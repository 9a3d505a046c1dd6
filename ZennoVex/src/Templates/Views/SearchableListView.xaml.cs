/*
 * Wraps a list, with an optional search field, as a reusable view that consumers configure
 * entirely through bindable properties. Those properties supply the items, the commands for
 * selecting and searching, an empty-list placeholder and an item template. The constructor builds
 * the XAML-defined layout. The only logic in code is clearing the list's selection after each
 * pick.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.Views.Popups.Selectors.ListItemTemplate;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LayoutOptions = Xamarin.Forms.LayoutOptions;
using SeparatorVisibility = Xamarin.Forms.SeparatorVisibility;

namespace ZennoVex.Templates.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchableListView
    {
        #region Public Bindable properties

        /// <summary>
        /// Defaults to an empty string and binds two-way, so a change made on the view side flows
        /// back to the bound source. SearchTerm and SearchEnabled follow the same pattern, and
        /// SearchEnabled starts as true.
        /// </summary>
        public static readonly BindableProperty EmptyListPlaceholderProperty = BindableProperty.Create(
              nameof(EmptyListPlaceholder),
              typeof(string),
              typeof(SearchableListView),
              string.Empty,
              BindingMode.TwoWay,
              null,
              null,
              null,
              null,
              null);

        public string EmptyListPlaceholder
        {
            set { SetValue(EmptyListPlaceholderProperty, value); }
            get { return (string)GetValue(EmptyListPlaceholderProperty); }
        }

        public static readonly BindableProperty SearchTermProperty = BindableProperty.Create(
              nameof(SearchTerm),
              typeof(string),
              typeof(SearchableListView),
              string.Empty,
              BindingMode.TwoWay,
              null,
              null,
              null,
              null,
              null);

        public string SearchTerm
        {
            set { SetValue(SearchTermProperty, value); }
            get { return (string)GetValue(SearchTermProperty); }
        }

        public static readonly BindableProperty SearchEnabledProperty = BindableProperty.Create(
              nameof(SearchEnabled),
              typeof(bool),
              typeof(SearchableListView),
              true,
              BindingMode.TwoWay,
              null,
              null,
              null,
              null,
              null);

        public bool SearchEnabled
        {
            set { SetValue(SearchEnabledProperty, value); }
            get { return (bool)GetValue(SearchEnabledProperty); }
        }

        /// <summary>
        /// Defaults to null and binds one-way by default.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(ObservableCollection<INameDataVm>), typeof(SearchableListView), default, BindingMode.OneWay);

        public ObservableCollection<INameDataVm> Items
        {
            set
            {
                SetValue(ItemsProperty, value);
                // SetValue raises PropertyChanged only when the value actually changes, so this
                // extra call also notifies when the same collection instance is assigned again.
                // Bindings set ItemsProperty directly and skip this setter, so they get only the
                // normal notification.
                OnPropertyChanged(nameof(Items));
            }
            get => (ObservableCollection<INameDataVm>)GetValue(ItemsProperty);
        }

        public static readonly BindableProperty ItemSelectCommandProperty = BindableProperty.Create(nameof(ItemSelectCommand), typeof(ICommand), typeof(SearchableListView), default, BindingMode.OneWay);

        public ICommand ItemSelectCommand
        {
            set => SetValue(ItemSelectCommandProperty, value);
            get => (ICommand)GetValue(ItemSelectCommandProperty);
        }

        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchableListView), default, BindingMode.OneWay);

        public ICommand SearchCommand
        {
            set => SetValue(SearchCommandProperty, value);
            get => (ICommand)GetValue(SearchCommandProperty);
        }

        /// <summary>
        /// The default is a single PopupCellTemplateSelector, created once and shared by every
        /// instance that sets no template of its own.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SearchableListView), new PopupCellTemplateSelector(), BindingMode.OneWay);

        public DataTemplate ItemTemplate
        {
            set => SetValue(ItemTemplateProperty, value);
            get => (DataTemplate)GetValue(ItemTemplateProperty);
        }

        #endregion

        #region Constructor

        public SearchableListView()
        {
            // Builds the child controls declared in the XAML half of this partial class.
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Clearing SelectedItem leaves no row selected, so tapping the same row again changes the
        /// selection and raises ItemSelected again. The clear itself raises ItemSelected with a
        /// null item, which comes back here and only sets null again.
        /// </summary>
        private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            (sender as ListView).SelectedItem = null;
        }

    }
}
