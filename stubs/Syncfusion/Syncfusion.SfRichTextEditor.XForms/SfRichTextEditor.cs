// Stand-in for Syncfusion's SfRichTextEditor: a plain Xamarin.Forms view holding its text and HTML.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.RichTextEditor
{
    public class SfRichTextEditor : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfRichTextEditor), null, BindingMode.TwoWay);
        public static readonly BindableProperty HtmlTextProperty = BindableProperty.Create(nameof(HtmlText), typeof(string), typeof(SfRichTextEditor), null, BindingMode.TwoWay);
        public static readonly BindableProperty ShowToolbarProperty = BindableProperty.Create(nameof(ShowToolbar), typeof(bool), typeof(SfRichTextEditor), true);
        public static readonly BindableProperty ToolbarOptionsProperty = BindableProperty.Create(nameof(ToolbarOptions), typeof(ToolbarOptions), typeof(SfRichTextEditor), ToolbarOptions.None);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string HtmlText { get => (string)GetValue(HtmlTextProperty); set => SetValue(HtmlTextProperty, value); }
        public bool ShowToolbar { get => (bool)GetValue(ShowToolbarProperty); set => SetValue(ShowToolbarProperty, value); }
        [TypeConverter(typeof(ToolbarOptionsConverter))]
        public ToolbarOptions ToolbarOptions { get => (ToolbarOptions)GetValue(ToolbarOptionsProperty); set => SetValue(ToolbarOptionsProperty, value); }
    }

    /// <summary>Reads toolbar options written as a number or as names.</summary>
    public class ToolbarOptionsConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => Enum.Parse(typeof(ToolbarOptions), value);
    }

    /// <summary>The toolbar items, as flags; the XAML sets them as a number.</summary>
    [Flags]
    public enum ToolbarOptions
    {
        None = 0
    }
}
