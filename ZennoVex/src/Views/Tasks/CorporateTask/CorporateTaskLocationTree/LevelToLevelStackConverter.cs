/*
 * Turns a tree node's integer level into a horizontal row of connector images used as indentation.
 * Convert builds a new StackLayout on each call, with the first image a vertical connector and any
 * later ones horizontal. A null value gives an empty layout, and ConvertBack is not supported.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;

namespace ZennoVex.Views.Tasks.CorporateTask.CorporateTaskLocationTree {
    public class LevelToLevelStackConverter : IValueConverter {
        public LevelToLevelStackConverter() {}

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if(value != null) {
                // Non-null input must be a boxed int; any other type makes this cast throw.
                var childLevel = (int)value;

                var mainStack = new StackLayout();
                mainStack.HorizontalOptions = LayoutOptions.Start;
                mainStack.VerticalOptions = LayoutOptions.Start;
                mainStack.Orientation = StackOrientation.Horizontal;
                mainStack.Spacing = 0;

                // Adds level minus one images: level 3 gives a vertical image at i = 1, then a
                // horizontal one at i = 2, and level 1 or less adds none.
                for(int i = 1 ; i < childLevel ; i++) {
                    var image = new CachedImage();
                    if(i == 1) {
                        image.Source = "distribution_vertical.png";
                        image.Margin = new Thickness(8, 0, 0, 0);
                    }
                    else {
                        image.Source = "distribution_horizontal.png";
                    }
                    image.VerticalOptions = LayoutOptions.Start;
                    image.HorizontalOptions = LayoutOptions.Center;
                    mainStack.HorizontalOptions = LayoutOptions.Start;
                    mainStack.Children.Add(image);
                }


                return mainStack;
            }

            return new StackLayout();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    
        }
}
