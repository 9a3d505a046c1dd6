/*
 * Builds the visual tree for one requirement entry in a list. An outer gray stack wraps a white
 * inner stack that holds an icon-header panel. The panel shows the item's Title and DetailsOfType.
 * Tapping it sends the item to a removal command on the fragment's view model. Colors and
 * converters are resolved by key through the parent elements first, then through application
 * resources.
 */
using ZennoVex.Templates.Panels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZennoVex.Views.Tasks.CreateEdit.Fragments {
    public partial class AdvancedFragment : global::Xamarin.Forms.ContentView {
        private sealed class ds {
            internal object[] parentValues;
            internal AdvancedFragment root;

            public ds() {
            }

            internal object LoadDataTemplate() {
                var itemLayout = new StackLayout();
                // Each generated item gets its own name scope, so names inside one item don't
                // collide with another item's or the fragment's.
                NameScope.SetNameScope(itemLayout, new NameScope());
                itemLayout.AutomationId = "CreateTaskRequirementItemLayout";
                itemLayout.Spacing = 0;
                // The gray background shows only through this half-unit horizontal padding,
                // drawing thin side lines around the white content.
                itemLayout.Padding = new Thickness(0.5, 0);
                itemLayout.BackgroundColor = (Color)FindResource("GrayLightColor");

                var contentLayout = new StackLayout {
                    Spacing = 0,
                    Padding = new Thickness(14, 0),
                    BackgroundColor = Color.White
                };

                var panel = new IconHeaderDescriptionPanel();
                panel.SetBinding(IconHeaderDescriptionPanel.TitleTextProperty, new Binding("Title"));
                panel.SetBinding(IconHeaderDescriptionPanel.DescriptionTextProperty, new Binding("DetailsOfType"));
                panel.SetValue(IconHeaderDescriptionPanel.WithArrowProperty, false);
                panel.SetBinding(IconHeaderDescriptionPanel.WithCrossProperty,
                    new Binding("IsSettingsDeactivated", converter: (IValueConverter)FindResource("InverseBooleanConverter")));
                // Binding to "." passes the whole requirement object as the command parameter.
                panel.SetBinding(BasePanel.CommandParameterProperty, new Binding("."));
                // The source is the fragment's named view, so the path reads the fragment's
                // BindingContext, not the item's; root must be set before this runs.
                panel.SetBinding(IconHeaderDescriptionPanel.TappedCommandProperty,
                    new Binding("BindingContext.NeedToRemoveRequirementCommand", source: root.FindByName<ContentView>("AdvancedFragmentView")));

                contentLayout.Children.Add(panel);
                itemLayout.Children.Add(contentLayout);
                return itemLayout;
            }

            /// <summary>
            /// The first parent whose own Resources contains the key wins, then application
            /// resources; the method returns null when no dictionary has it.
            /// </summary>
            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var value in parentValues) {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                            return resource;
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;
                return null;
            }
        }

        private sealed partial class du {
            internal object[] parentValues;
            internal AdvancedFragment root;

            public du() {
            }
        }
    }
}
