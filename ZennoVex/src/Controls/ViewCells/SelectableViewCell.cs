/*
 * A ViewCell that works out its own IsSelected state. When SelectedItem changes, the cell compares
 * it with its BindingContext and sets IsSelected to match. SelectedBackgroundColor is only stored
 * here.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.ViewCells
{
    public class SelectableViewCell : ViewCell
    {
        // bindable properties

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableViewCell), null, BindingMode.OneWay, null, propertyChanged: (bindable, oldValue, newValue) => {
            SelectableViewCell viewCell = (SelectableViewCell)bindable;
            // object.Equals handles nulls, so a null SelectedItem matches only a cell whose
            // BindingContext is also null. This runs only when SelectedItem changes, not when
            // BindingContext does.
            var isSelected = Equals(newValue, viewCell.BindingContext);
            // Writing only on a change avoids raising a property change for IsSelected when the
            // state is unchanged.
            if (viewCell.IsSelected != isSelected)
            {
                viewCell.IsSelected = isSelected;
            }
        });

        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(SelectableViewCell), Color.Default, BindingMode.OneWay);

        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SelectableViewCell), false, BindingMode.OneWay);

        // properties for the bindable properties

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

    }
}
