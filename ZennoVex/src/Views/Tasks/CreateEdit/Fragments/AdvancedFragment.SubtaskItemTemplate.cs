/*
 * Builds the row template for subtasks, where each row is a panel bound to Title and
 * DueDetailAssignedRole, wrapped in white and gray layouts whose colors come from view or
 * application resources.
 */
using System.Reactive.Linq;
using Acr.UserDialogs;
using ZennoVex.Resources;
using ZennoVex.Services;
using ZennoVex.Templates.Panels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CreateEdit.Fragments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvancedFragment : ContentView
    {
        public AdvancedFragment()
        {
            InitializeComponent();
        }

        private DataTemplate CreateSubtaskItemTemplate()
        {
            // The factory runs once per created row, so each row gets its own views and its own
            // color lookup.
            return new DataTemplate(() =>
            {
                // InputTransparent lets touches on the panel reach the row beneath it.
                var panel = new IconHeaderDescriptionPanel
                {
                    InputTransparent = true
                };
                panel.SetBinding(IconHeaderDescriptionPanel.TitleTextProperty, "Title");
                panel.SetBinding(IconHeaderDescriptionPanel.DescriptionTextProperty, "DueDetailAssignedRole");

                var content = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(14, 0),
                    BackgroundColor = Color.White
                };
                content.Children.Add(panel);

                // With 0.5 horizontal padding, this gray background shows as a thin line on each
                // side of the white content.
                var item = new StackLayout
                {
                    AutomationId = "CreateTaskSubtaskItemLayout",
                    Spacing = 0,
                    Padding = new Thickness(0.5, 0),
                    BackgroundColor = GetResourceColor("GrayLightColor")
                };
                item.Children.Add(content);

                return item;
            });
        }

        private Color GetResourceColor(string key)
        {
            // The view's own dictionary wins; if it is null or lacks the key, the application-wide
            // one is used.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Color)value;

            return (Color)Application.Current.Resources[key];
        }
    }
}
