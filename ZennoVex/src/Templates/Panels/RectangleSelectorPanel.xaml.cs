/*
 * A tappable row with a title, a checkbox image and a separator, whose bindable properties push
 * each new value into named child views from the XAML part. A tap flips IsSelected, and its change
 * handler swaps the checkbox image. The tap then passes the new state to TappedCommand and raises
 * Tapped. IsSelected binds two-way by default, so a tap writes back to the bound source.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZennoVex.Templates.Panels;

/// <summary>
/// Holds a sender, a parameter and a context. The private setters fix all three at construction.
/// </summary>
public class PanelTappedEventArgs : EventArgs
{
    public PanelTappedEventArgs(object sender, object parameter, object context)
    {
        Sender = sender;
        Parameter = parameter;
        Context = context;
    }

    public object Sender { get; private set; }

    public object Parameter { get; private set; }

    public object Context { get; private set; }
}

public partial class RectangleSelectorPanel : ContentView
{
    /// <summary>
    /// Copies the new title into TitleView. The type guard returns early for any bindable that is
    /// not this panel.
    /// </summary>
    private void TitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
    {
        if (bindable is not RectangleSelectorPanel)
        {
            return;
        }
        var control = (RectangleSelectorPanel)bindable;
        control.TitleView.Text = newValue;
    }

    /// <summary>
    /// Xamarin does not call propertyChanged for the default value, so TitleView keeps its XAML
    /// text until Title is first set.
    /// </summary>
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(
            nameof(Title),
            typeof(string),
            typeof(RectangleSelectorPanel),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => { ((RectangleSelectorPanel)bindable).TitlePropertyChanged(bindable, (string)oldValue, (string)newValue); });

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    private void IsSelectedPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
    {
        if (bindable is not RectangleSelectorPanel)
        {
            return;
        }
        var control = (RectangleSelectorPanel)bindable;
        // The new state picks the image file: true shows the checked image, false the unchecked
        // one.
        control.RectangleView.Source = newValue ? "checkbox_checked.png" : "checkbox_unchecked.png";
    }

    public static readonly BindableProperty IsSelectedProperty =
        BindableProperty.Create(
            nameof(IsSelected),
            typeof(bool),
            typeof(RectangleSelectorPanel),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => { ((RectangleSelectorPanel)bindable).IsSelectedPropertyChanged(bindable, (bool)oldValue, (bool)newValue); });

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    private void WithSeparatorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
    {
        if (bindable is not RectangleSelectorPanel)
        {
            return;
        }
        var control = (RectangleSelectorPanel)bindable;
        control.SeparatorView.IsVisible = newValue;
    }

    /// <summary>
    /// The default true does not trigger the handler, so SeparatorView visibility comes from the
    /// XAML until WithSeparator is set.
    /// </summary>
    public static readonly BindableProperty WithSeparatorProperty =
        BindableProperty.Create(
            nameof(WithSeparator),
            typeof(bool),
            typeof(RectangleSelectorPanel),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => { ((RectangleSelectorPanel)bindable).WithSeparatorPropertyChanged(bindable, (bool)oldValue, (bool)newValue); });

    public bool WithSeparator
    {
        get => (bool)GetValue(WithSeparatorProperty);
        set => SetValue(WithSeparatorProperty, value);
    }

    /// <summary>
    /// Defaults to null; with no command bound, a tap only toggles and raises the event.
    /// </summary>
    public static readonly BindableProperty TappedCommandProperty =
        BindableProperty.Create(
            nameof(TappedCommand),
            typeof(ICommand),
            typeof(RectangleSelectorPanel),
            default(ICommand),
            BindingMode.TwoWay);

    public ICommand TappedCommand
    {
        get => (ICommand)GetValue(TappedCommandProperty);
        set => SetValue(TappedCommandProperty, value);
    }

    public event EventHandler<ItemTappedEventArgs> Tapped;

    public RectangleSelectorPanel()
    {
        InitializeComponent();
    }

    private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
    {
        // Toggling first means the command and the event both see the new state. For example,
        // false becomes true, the image turns checked, and Execute receives true.
        IsSelected = !IsSelected;

        // CanExecute is not checked before Execute.
        TappedCommand?.Execute(IsSelected);

        // The panel goes in as the group and its BindingContext as the item, with index -1.
        Tapped?.Invoke(
            this,
            new ItemTappedEventArgs(this, BindingContext, -1));
    }
}
