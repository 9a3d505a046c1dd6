/*
 * Shows a rating as a row of five filled or empty star images, with an optional label such as "3
 * Stars" below them. Rating can be set directly or through RatingStr, which parses a string.
 * GenerateDisplay rebuilds the whole Content tree. It runs in the constructor and again from the
 * HideCount, StartHeight, StartWidth and StarSpacing setters, so those settings take effect by
 * replacing every child. Tapping a star sets Rating to that star's number and runs TapCommand,
 * unless HideCount was set before the rebuild.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace ZennoVex.CustomViews
{
    public class RatingStars : ContentView
    {
        /// <summary>
        /// TwoWay lets a tap push the new rating back to a bound source. Each change repaints the
        /// stars.
        /// </summary>
        public static BindableProperty RatingProperty = BindableProperty.Create("Rating", typeof(int), typeof(RatingStars), 0, defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((RatingStars)bindable).updateStarsDisplay();
        });
        /// <summary>
        /// A failed parse yields 0, so "abc" clears the rating. The explicit repaint also covers
        /// the case where the parsed value equals the current Rating, when Rating's own callback
        /// does not fire.
        /// </summary>
        public static BindableProperty RatingStrProperty = BindableProperty.Create("RatingStr", typeof(string), typeof(RatingStars), "0", defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var ratingStars = ((RatingStars)bindable);
            int.TryParse(((string)newValue), out var rating);
            ratingStars.Rating = rating;
            ratingStars.updateStarsDisplay();
        });
        /// <summary>
        /// Only the text of ReviewsLabel is refreshed here.
        /// </summary>
        public static BindableProperty ReviewsProperty = BindableProperty.Create("Reviews", typeof(int), typeof(RatingStars), 0, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((RatingStars)bindable).updateReviewsDisplay();
        });
        /// <summary>
        /// TapCommand is run with a null parameter after each tap.
        /// </summary>
        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create(
                propertyName: "OnTap",
                returnType: typeof(Command),
                declaringType: typeof(RatingStars),
                defaultValue: default(Command));

        /// <summary>
        /// StarCount already exists once the constructor has run, and each rebuild reapplies the
        /// current style.
        /// </summary>
        public static readonly BindableProperty ReviewStyleProperty = BindableProperty.Create("ReviewStyle", typeof(Style), typeof(RatingStars), default(Style),
            propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((RatingStars)bindable).StarCount.Style = (Style)newValue;
        });

        /// <summary>
        /// Applied through a binding on starsStack, so a change takes effect without a rebuild.
        /// </summary>
        public static readonly BindableProperty StarsHorizontalOptionsProperty = BindableProperty.Create("StarsHorizontalOptions", typeof(LayoutOptions), typeof(RatingStars), LayoutOptions.Center);
        private Label StarCount;
        private StackLayout starsStack;

        private Label ReviewsLabel { get; set; }
        private List<Image> StarImages { get; set; }

        private int starSpacing = 5;
        private bool hideCount;
        /// <summary>
        /// Set to true by HideCount and never cleared, so every later rebuild leaves the stars
        /// without tap handling.
        /// </summary>
        private bool disabled;
        /// <summary>
        /// Stars are 10 by 10 until StartHeight or StartWidth changes them.
        /// </summary>
        private double _startHeight = 10;
        private double _startWidth = 10;

        public RatingStars()
        {
            GenerateDisplay();
        }

        private void GenerateDisplay()
        {
            StarCount = new Label
            {
                Margin = new Thickness(0, 6, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                Style = ReviewStyle,
                FontSize = 14,
                TextColor = Color.Gray
            };

            ReviewsLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            };

            // One recognizer is shared by all five stars. The handler tells them apart by the
            // sender's ClassId.
            var tapRecognizer = new TapGestureRecognizer();
            if (!disabled)
            {
                tapRecognizer.Tapped += (s, e) =>
                {
                    // ClassId holds "1" to "5". Tapping the third star sets Rating to 3, which
                    // lights stars 1 to 3.
                    Rating = Convert.ToInt32(((Image)s).ClassId);
                    StarCount.Text = Convert.ToInt32(((Image)s).ClassId) + " " + ZennoVex.Resources.AppStrings.Stars;
                    TapCommand?.Execute(null);
                };
            }
            StarImages = new List<Image>();
            // Star i gets ClassId i+1, so the first star, at index 0, carries "1".
            for (int i = 0; i < 5; i++)
            {
                StarImages.Add(new Image { HeightRequest = StartHeight, WidthRequest = StartWidth, ClassId = (i + 1).ToString() });
                StarImages[i].GestureRecognizers.Add(tapRecognizer);
            }

            starsStack = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Spacing = starSpacing,
                Children =
                {
                    StarImages[0],
                    StarImages[1],
                    StarImages[2],
                    StarImages[3],
                    StarImages[4]
                }
            };
            starsStack.SetBinding(StackLayout.HorizontalOptionsProperty, new Binding("StarsHorizontalOptions", source: this));
            // Called only after the images and labels exist, so a rebuilt view shows the current
            // Rating and Reviews.
            updateReviewsDisplay();
            updateStarsDisplay();

            var layout = new StackLayout { Padding = 0, Children = { starsStack }, Spacing = 15 };
            // With hideCount the label is still created and updated, just not shown.
            if (!hideCount)
            {
                layout.Children.Add(StarCount);
            }

            // Replacing Content drops the previous images and their recognizer.
            Content = layout;
        }
        public void updateReviewsDisplay()
        {
            // A count of zero or below gives empty text. 12 gives " (12)".
            ReviewsLabel.Text = Reviews > 0 ? " (" + Convert.ToString(Reviews) + ")" : "";
        }
        public void updateStarsDisplay()
        {
            for (var i = 0; i < StarImages.Count; i++)
            {
                StarImages[i].Source = GetStarFileName(i);
            }
            // With a negative Rating every star shows as off and the label keeps its previous
            // text.
            if (Rating >= 0)
            {
                StarCount.Text = Rating + " " + ZennoVex.Resources.AppStrings.Stars;
            }
        }

        /// <summary>
        /// Takes a zero-based position. With Rating 3, positions 0 to 2 map to stars 1 to 3 and are
        /// on, and positions 3 and 4 are off. A rating above 5 lights all stars. hideCount picks
        /// the "_sm" image variants.
        /// </summary>
        private string GetStarFileName(int position)
        {
            var starPosition = position + 1;
            if (Rating >= starPosition)
                return hideCount ? "rating_star_on_sm.png" : "rating_star_on.png";
            else
                return hideCount ? "rating_star_off_sm.png" : "rating_star_off.png";
        }

        public int Rating
        {
            get { return (int)GetValue(RatingProperty); }
            set { SetValue(RatingProperty, value); }
        }

        public string RatingStr
        {
            get { return (string)GetValue(RatingStrProperty); }
            set { SetValue(RatingStrProperty, value); }
        }

        public Command TapCommand
        {
            get { return (Command)GetValue(TapCommandProperty); }
            set {
                SetValue(TapCommandProperty, value);
            }
        }

        public Style ReviewStyle
        {
            get { return (Style)GetValue(ReviewStyleProperty); }
            set { SetValue(ReviewStyleProperty, value); }
        }        
        public LayoutOptions StarsHorizontalOptions
        {
            get { return (LayoutOptions)GetValue(StarsHorizontalOptionsProperty); }
            set { SetValue(StarsHorizontalOptionsProperty, value); }
        }
        public int Reviews
        {
            get { return (int)GetValue(ReviewsProperty); }
            set { SetValue(ReviewsProperty, value); }
        }

        public bool HideCount
        {
            get { return hideCount; }
            // Setting this either way turns tap handling off for good and rebuilds the view.
            set
            {
                hideCount = value;
                disabled = true;
                GenerateDisplay();
            }
        }

        public double StartHeight
        {
            get { return _startHeight; }
            // Every assignment rebuilds the whole view, so setting height, width and spacing
            // together rebuilds three times.
            set
            {
                _startHeight = value;
                GenerateDisplay();
            }
        }

        public double StartWidth
        {
            get { return _startWidth ; }
            set
            {
                _startWidth = value;
                GenerateDisplay();
            }
        }

        public int StarSpacing
        {
            get { return starSpacing; }
            // Spacing is read only during a rebuild, which is why the setter forces one.
            set
            {
                starSpacing = value;
                GenerateDisplay();
            }
        }
    }
}
