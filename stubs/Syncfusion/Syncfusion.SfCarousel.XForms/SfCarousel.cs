// Stand-in for Syncfusion's SfCarousel: a plain Xamarin.Forms view showing the item at SelectedIndex from its template.
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCarousel.XForms
{
    public class SfCarousel : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfCarousel), null, propertyChanged: Rebuild);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfCarousel), null, propertyChanged: Rebuild);
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfCarousel), 0, BindingMode.TwoWay, propertyChanged: Rebuild);
        /// <summary>
        /// ItemHeight, ItemWidth, Offset, Duration and RotationAngle are stored but never read. No
        /// neighbouring items and no swipe are shown, so SelectedIndex changes only when set from
        /// outside, unlike the Syncfusion carousel, which lays out the other items around the
        /// selected one and moves between them on a swipe.
        /// </summary>
        public static readonly BindableProperty ItemHeightProperty = BindableProperty.Create(nameof(ItemHeight), typeof(int), typeof(SfCarousel), 0);
        public static readonly BindableProperty ItemWidthProperty = BindableProperty.Create(nameof(ItemWidth), typeof(int), typeof(SfCarousel), 0);
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(float), typeof(SfCarousel), 0f);
        public static readonly BindableProperty DurationProperty = BindableProperty.Create(nameof(Duration), typeof(int), typeof(SfCarousel), 0);
        public static readonly BindableProperty RotationAngleProperty = BindableProperty.Create(nameof(RotationAngle), typeof(int), typeof(SfCarousel), 0);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public int ItemHeight { get => (int)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        public int ItemWidth { get => (int)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
        public float Offset { get => (float)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
        public int Duration { get => (int)GetValue(DurationProperty); set => SetValue(DurationProperty, value); }
        public int RotationAngle { get => (int)GetValue(RotationAngleProperty); set => SetValue(RotationAngleProperty, value); }

        private static void Rebuild(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (SfCarousel)bindable;
            var item = carousel.ItemsSource?.Cast<object>().ElementAtOrDefault(carousel.SelectedIndex);
            if (item == null || carousel.ItemTemplate == null)
            {
                carousel.Content = null;
                return;
            }

            var template = carousel.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, carousel) : carousel.ItemTemplate;
            var content = template.CreateContent();
            var view = content is ViewCell cell ? cell.View : (View)content;
            view.BindingContext = item;
            carousel.Content = view;
        }
    }
}
