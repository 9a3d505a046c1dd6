using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Extensions;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Controls.ScaledCachedImage;

namespace ZennoVex.Controls.PhotoCarouselView
{
    /// <summary>
    /// PhotoCarousel Class
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoCarousel
    {
        /// <summary>
        /// Button Tap Command Property
        /// </summary>
        public static BindableProperty CameraTappedCommandProperty = BindableProperty.Create(nameof(CameraTappedCommand), typeof(ICommand), typeof(PhotoCarousel), null, BindingMode.OneWay);

        /// <summary>
        /// Button LongPress Command Property
        /// </summary>
        public static BindableProperty CameraLongPressedCommandProperty = BindableProperty.Create(nameof(CameraLongPressedCommand), typeof(ICommand), typeof(PhotoCarousel), null, BindingMode.OneWay);

        /// <summary>
        /// Bindable property for carousel items source
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(System.Collections.IList),
            typeof(PhotoCarousel),
            default(System.Collections.IList),
            BindingMode.TwoWay,
            null,
            (bindableObject, oldValue, newValue) =>
            {
                ((PhotoCarousel)bindableObject).ItemsSourceChanged(bindableObject, (System.Collections.IList)oldValue, (System.Collections.IList)newValue);
            }
        );

        /// <summary>
        /// Bindable property for carousel item template
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate),
            typeof(DataTemplate),
            typeof(PhotoCarousel),
            new DataTemplate(() => new CarouselImageView()),
            BindingMode.TwoWay);

        /// <summary>
        /// Bindable property for carousel selected item
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem),
            typeof(object),
            typeof(PhotoCarousel),
            null,
            BindingMode.TwoWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                ((PhotoCarousel)bindable).UpdateSelectedIndex();
            });

        /// <summary>
        /// Bindable property for carousel selected index
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex),
            typeof(int),
            typeof(PhotoCarousel),
            0,
            BindingMode.TwoWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                ((PhotoCarousel)bindable).UpdateSelectedItem();
            });

        /// <summary>
        /// Bindable property for is show add button
        /// </summary>
        public static readonly BindableProperty IsShowAddButtonProperty = BindableProperty.Create(
            nameof(IsShowAddButton), 
            typeof(bool), 
            typeof(PhotoCarousel), 
            true, 
            BindingMode.TwoWay, 
            null, 
            (bindable, oldValue, newValue) =>
            {
                // Set Is Show Add Button Value
                ((PhotoCarousel)bindable).IsShowAddButton = (bool)newValue;
                // Set Camera Layout Visible
                ((PhotoCarousel)bindable).CameraLayout.IsVisible = (bool)newValue;
            });

        /// <summary>
        /// Bindable property for spacing between items
        /// </summary>
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(
            nameof(Spacing),
            typeof(double),
            typeof(PhotoCarousel),
            15d,
            BindingMode.TwoWay,
            null,
            (bindable, oldValue, newValue) =>
        {
            // Image Stack Spacing Value
            ((PhotoCarousel)bindable).ImageStack.Spacing = double.Parse(newValue.ToString());

            // Image Stack Padding Value
            ((PhotoCarousel)bindable).ImageStack.Padding = new Thickness(double.Parse(newValue.ToString()), 0, 0, 0);
            // Is Show Add Button
            if (((PhotoCarousel)bindable).IsShowAddButton)
            {
                // Carousel Stack Spacing Value
                ((PhotoCarousel)bindable).CarouselStack.Spacing = double.Parse(newValue.ToString());

                // Carousel Stack Padding Value
                ((PhotoCarousel)bindable).CarouselStack.Padding = new Thickness(double.Parse(newValue.ToString()), 0, 0, 0);
            }
        });

        /// <summary>
        /// Bindable property for tile size
        /// </summary>
        public static readonly BindableProperty TileSizeProperty = BindableProperty.Create(
            nameof(TileSize),
            typeof(double),
            typeof(PhotoCarousel),
            70d,
            BindingMode.TwoWay,
            null,
            (bindable, value, newValue) =>
            {
                // Set Tile Size
                ((PhotoCarousel)bindable).TileSize = (double)newValue;
                // Set Camera Layout Height Request
                ((PhotoCarousel)bindable).CameraLayout.HeightRequest = (double)newValue;
                // Set Camera Button Corner Radius
                ((PhotoCarousel)bindable).CameraButton.CornerRadius = (int)(double)newValue / 2;
            });

        /// <summary>
        /// Color Bindable Property
        /// </summary>
        public static readonly BindableProperty MainColorProperty = BindableProperty.Create(nameof(MainColor),
            typeof(Color),
            typeof(PhotoCarousel),
            Color.FromHex("#19a2e1"),
            BindingMode.OneWay);

        /// <summary>
        /// Color Bindable Property
        /// </summary>
        public static readonly BindableProperty TintHexColorProperty = BindableProperty.Create(nameof(TintHexColor),
            typeof(string),
            typeof(PhotoCarousel),
            null,
            BindingMode.OneWay,
            null,
            (bindable, value, newValue) =>
            {
                // If New Value Is Not Null
                if (newValue != null)
                {
                    // Set Tint Hex Color
                    ((PhotoCarousel)bindable).TintHexColor = (string)newValue;
                    // Transform Camera Image
                    ((PhotoCarousel)bindable).CameraImage.Transformations.Add(new TintTransformation((string)newValue) { EnableSolidColor = true });
                }
            });

        /// <summary>
        /// On Camera Button Clicked
        /// </summary>
        public Action OnCameraButtonClicked { get; set; }

        /// <summary>
        /// Initializes the <see cref="PhotoCarousel" /> class
        /// </summary>
        public PhotoCarousel()
        {
            // Initialize Component
            InitializeComponent();

            // Set Camera Layout Width Request
            CameraLayout.WidthRequest = TileSize;
            // Set Camera Layout Height Request
            CameraLayout.HeightRequest = TileSize;
        }

        /// <summary>
        /// Gets or sets <see cref="ICommand" /> the command to invoke when an item is tapped.
        /// </summary>
        public ICommand CameraTappedCommand { get => (ICommand)GetValue(CameraTappedCommandProperty); set => SetValue(CameraTappedCommandProperty, value); }

        /// <summary>
        /// Gets or sets <see cref="ICommand" /> the command to invoke when an item is long pressed.
        /// </summary>
        public ICommand CameraLongPressedCommand { get => (ICommand)GetValue(CameraLongPressedCommandProperty); set => SetValue(CameraLongPressedCommandProperty, value); }

        /// <summary>
        /// Gets items children
        /// </summary>
        public System.Collections.Generic.IList<View> Children => ImageStack.Children;

        /// <summary>
        /// Gets or sets the items source
        /// </summary>
        public System.Collections.IList ItemsSource { get => (System.Collections.IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        /// <summary>
        /// Items Source Changed
        /// </summary>
        /// <param name="bindable"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void ItemsSourceChanged(BindableObject bindable, System.Collections.IList oldValue, System.Collections.IList newValue)
        {
            // The whole rebuild runs inside this try, so any exception from the template, a cast
            // or a child change is passed to TrackError and not rethrown. The view can be left
            // part-built. The null check reads ItemsSource, which by the time this callback runs
            // already holds newValue. A list that does not raise CollectionChanged still gets its
            // tiles but is not watched for later changes. For an observable list, a
            // change handler is attached first. Then ImageStack is cleared and one tile is built
            // per item in list order. Each tile is TileSize + 10 square, and a CarouselImageView's
            // inner image is exactly TileSize. With the default 70 that gives an 80 x 80 tile
            // around a 70 x 70 image. The extra 10 matches the space the camera handler adds to
            // the control's height. TileSize is read when each tile is built, so changing it later
            // does not resize tiles that already exist.
            try
            {
                // If Item Source is Null
                if (ItemsSource == null) 
                    return;

                // List Of New Items
                if (newValue is System.Collections.Specialized.INotifyCollectionChanged s)
                {
                    // Add Collection Changed Events
                    s.CollectionChanged += (sender, args) =>
                    {
                        // Clear Children on Collection Reset
                        if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                            ImageStack.Children.Clear();

                        // Recreate Children on Collection Changed
                        if (args.NewItems != null)
                        {
                            // For Each New Item
                            foreach (var newItem in args.NewItems)
                            {
                                // Create View From Item Template View
                                var view = (View)ItemTemplate.CreateContent();

                                // Set Height Request 
                                view.HeightRequest = TileSize + 10;
                                // Set Width Request
                                view.WidthRequest = TileSize + 10;

                                // If View Is Carousel Image View
                                if (view is CarouselImageView image)
                                {
                                    // Set View Height Request
                                    image.ImageView.HeightRequest = TileSize;
                                    // Set View Width Request
                                    image.ImageView.WidthRequest = TileSize;
                                }

                                // Set View Binding Context
                                view.BindingContext = newItem;

                                // Added items always go in at position 0, at the left next to the
                                // camera tile, whatever index the collection reports. Within one
                                // event each new item is placed in front of the one before it. A
                                // batch of A, B, C therefore shows as C, B, A. Because every
                                // insert shifts the existing children right, SelectedIndex is not
                                // updated here and can point at a different tile after an add.
                                // Selection and removal both search Children by BindingContext
                                // rather than by the list's own index, so they depend on this
                                // left-to-right order.
                                ImageStack.Children.Insert(0, view);
                            }
                        }

                        // Remove Children on Collection Changed
                        if (args.OldItems?.Count > 0)
                        {
                            // Get Old Item Data
                            var oldItem = args.OldItems[0] as CarouselImageData;
                            // Find Item Index
                            var index = 0;
                            // Only the first entry of OldItems is handled on each event. When it
                            // is a CarouselImageData, its position is looked up by matching
                            // BindingContext against the children. IndexOf returns -1 when no
                            // child holds it, and the check below then removes nothing. When the
                            // entry is not a CarouselImageData, index stays 0, so the leftmost
                            // tile is removed if there is one. The bounds check also covers an
                            // empty ImageStack, where RemoveAt(0) would throw.
                            if (oldItem != null)
                                index = Children.Select(c => c.BindingContext).ToList().IndexOf(oldItem);
                            // Check If Index is Greater Than -1
                            // And If Index is Less Than Children Count
                            if (index > -1 && index < ImageStack.Children.Count)
                                ImageStack.Children.RemoveAt(index);
                        }

                    };
                }
                // Clear Items
                ImageStack.Children.Clear();

                    // For Each Item In New Value
                    foreach (var newItem in newValue)
                    {
                        // Create View From Item Template View
                        var view = (View)ItemTemplate.CreateContent();

                        // Set Height Request 
                        view.HeightRequest = TileSize + 10;
                        // Set Width Request
                        view.WidthRequest = TileSize + 10;

                        // If View Is Carousel Image View
                        if (view is CarouselImageView image)
                        {
                            // Set View Height Request
                            image.ImageView.HeightRequest = TileSize;
                            // Set View Width Request
                            image.ImageView.WidthRequest = TileSize;
                        }

                        // Set View Binding Context
                        view.BindingContext = newItem;

                        // Add View To Children
                        ImageStack.Children.Add(view);
                    }
            }
            catch (Exception e)
            {
                // Track Error
                e.TrackError();
            }
        }

        /// <summary>
        /// Gets or sets the item template
        /// </summary>
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        /// <summary>
        /// Gets or sets the selected item
        /// </summary>
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        /// <summary>
        /// Updates the selected index
        /// </summary>
        private void UpdateSelectedIndex()
        {
            // If Selected Item Equals Bindable Context
            if (SelectedItem == BindingContext)
                return;

            // Set Selected Index
            SelectedIndex = Children.Select(c => c.BindingContext).ToList().IndexOf(SelectedItem);
        }

        /// <summary>
        /// Gets or sets the selected index
        /// </summary>
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        /// <summary>
        /// Gets or sets whether the add button is shown
        /// </summary>
        public bool IsShowAddButton { get => (bool)GetValue(IsShowAddButtonProperty); set => SetValue(IsShowAddButtonProperty, value); }

        /// <summary>
        /// Updates the selected item
        /// </summary>
        private void UpdateSelectedItem()
        {
            // Set Selected Item
            SelectedItem = SelectedIndex > -1 && SelectedIndex < Children.Count ? Children[SelectedIndex].BindingContext : null;
        }

        /// <summary>
        /// Gets or sets the spacing between items
        /// </summary>
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }

        /// <summary>
        /// Gets or sets the tile size
        /// </summary>
        public double TileSize { get => (double)GetValue(TileSizeProperty); set => SetValue(TileSizeProperty, value); }

        /// <summary>
        /// Gets or sets the Main Color
        /// </summary>
        public Color MainColor { get => (Color)GetValue(MainColorProperty); set => SetValue(MainColorProperty, value); }

        /// <summary>
        /// Gets or sets the Tint Hex Color
        /// </summary>
        public string TintHexColor { get => (string)GetValue(TintHexColorProperty); set => SetValue(TintHexColorProperty, value); }

        #region Events

        /// <summary>
        /// Camera Button On Clicked
        /// </summary>
        private void Button_OnClicked(object sender, EventArgs e)
        {
            // On Camera Button Clicked
            OnCameraButtonClicked?.Invoke();
        }

        /// <summary>
        /// Button Label On Property Changed
        /// </summary>
        private void ButtonLabel_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Check If Width Property Changed
            if (e.PropertyName == Label.WidthProperty.PropertyName)
            {
                // New Camera Layout Width
                var width = (sender as Label).Width + 18;

                // Check If Width Is Not Larger Than Camera Layout Height Request
                if (width <= CameraLayout.HeightRequest)
                {
                    // Set Camera Layout Width Request
                    CameraLayout.WidthRequest = CameraLayout.HeightRequest;
                    // Set Camera Button Width Request
                    CameraButton.WidthRequest = CameraLayout.HeightRequest;
                    // The label's width plus 18 sets the size the camera tile needs to fit its
                    // caption. While that fits inside the current height, the tile is made square
                    // at that height and nothing else changes. For example, with TileSize 70 and a
                    // 40-wide label the need is 58, so the tile stays 70 x 70. The early return
                    // keeps the button's height, corner radius and the control's height as set by
                    // TileSize. When the label needs more room, the layout and button both become
                    // a square of that width. The corner radius is half of it, so the button stays
                    // round. Because the cast to int happens before the division, a width of 97.6
                    // gives 97 / 2 = 48. The whole control then grows to width + 10, the same
                    // margin the tiles get over TileSize. With a 80-wide label that is 98 x 98,
                    // radius 49 and a control height of 108. Later label width changes compare
                    // against this enlarged height, so the tile can grow but never shrinks back
                    // here.
                    return;
                }

                // Set Camera Layout Height And Width Request
                CameraLayout.HeightRequest = CameraLayout.WidthRequest = width;
                // Set Camera Button Height And Width Request
                CameraButton.HeightRequest = CameraButton.WidthRequest = width;
                // Set Camera Button Corner Radius
                CameraButton.CornerRadius = (int)width / 2;

                // Set Photo Carousel View Height Request
                PhotoCarouselView.HeightRequest = width + 10;
            }
        }

        #endregion
    }
}
