/*
 * Shows text that, when it runs longer than MinLinesCount lines, collapses to that many lines with
 * tail truncation, and animates between the collapsed and full height on a click. Setting Text
 * resets the label to an unrestricted height. The next Height change of TextView then runs a
 * one-time measurement that derives the line count and the two heights, and either leaves the text
 * fully shown or collapses it. The click handler animates TextLayout, and on Android also
 * TextView, between the stored heights and flips IsExpanded when the animation ends. _linesCount
 * links these steps: zero means the current text still has to be measured.
 */
using System;
using System.ComponentModel;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Controls.LabelExtended;
using ZennoVex.Services.Utilities.Device;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Controls.ExpandableLabel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpandableLabel : ContentView
    {
        /// <summary>
        /// Lines measured for the current text. Zero means not yet measured, so the next Height
        /// change of TextView runs the measurement; TextChanged sets it back to zero.
        /// </summary>
        private int _linesCount;
        /// <summary>
        /// Collapsed height, the line height times MinLinesCount, used as one end of the expand and
        /// collapse animations.
        /// </summary>
        private double _minHeight;
        /// <summary>
        /// Full height of TextView as measured while unrestricted, used as the other end of the
        /// animations.
        /// </summary>
        private double _maxHeight;

        /// <summary>
        /// Set to true by the measurement when the text fits within MinLinesCount lines, or when
        /// the device is a desktop that is not a small tablet.
        /// </summary>
        public static readonly BindableProperty IsAlwaysExpandedProperty = BindableProperty.Create(nameof(IsAlwaysExpanded),
                                                                                       typeof(bool),
                                                                                       typeof(ExpandableLabel),
                                                                                       false,
                                                                                       BindingMode.OneWay);

        /// <summary>
        /// Flipped only when an animation finishes, so during the 250 ms it still holds the state
        /// the animation started from.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded),
                                                                                        typeof(bool),
                                                                                        typeof(ExpandableLabel),
                                                                                        false,
                                                                                        BindingMode.OneWay);

        /// <summary>
        /// Set to true only after the measurement finds more lines than MinLinesCount on a device
        /// where collapsing applies.
        /// </summary>
        public static readonly BindableProperty IsExpandEnabledProperty = BindableProperty.Create(nameof(IsExpandEnabled),
                                                                                typeof(bool),
                                                                                typeof(ExpandableLabel),
                                                                                false,
                                                                                BindingMode.OneWay);

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text),
                                                                              typeof(string),
                                                                              typeof(ExpandableLabel),
                                                                              string.Empty,
                BindingMode.OneWay,
                                                                              propertyChanged: (bindable, oldValue, newValue) =>
                                                                              {
                                                                                  ((ExpandableLabel)bindable).TextChanged(bindable, (string)oldValue, (string)newValue);
                                                                              });

        /// <summary>
        /// Lines shown while collapsed, 3 by default. Text with this many lines or fewer is never
        /// collapsed.
        /// </summary>
        public static readonly BindableProperty MinLinesCountProperty = BindableProperty.Create(nameof(MinLinesCount),
                                                                              typeof(int),
                                                                              typeof(ExpandableLabel),
                                                                              3,
                                                                              BindingMode.OneWay);

        public ExpandableLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each click toggles between collapsed and expanded through the animation in
        /// InvalidateState.
        /// </summary>
        void More_OnClicked(object sender, EventArgs e)
        {
            InvalidateState();
        }

        public bool IsAlwaysExpanded
        {
            get => (bool)GetValue(IsAlwaysExpandedProperty);
            set => SetValue(IsAlwaysExpandedProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public bool IsExpandEnabled
        {
            get => (bool)GetValue(IsExpandEnabledProperty);
            set => SetValue(IsExpandEnabledProperty, value);
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        void TextChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is ExpandableLabel control))
            {
                return;
            }

            // Null, empty or whitespace-only text hides the whole control.
            IsVisible = !string.IsNullOrWhiteSpace(newValue);

            if (oldValue != newValue)
            {
                // The label is released from the collapsed state so the new text is measured at
                // its full height.
                TextView.MaxLines = 0;
                TextView.LineBreakMode = LineBreakMode.WordWrap;
                // A value of -1 clears the height request so layout falls back to the natural
                // height. The resulting Height change of TextView is what triggers the
                // measurement.
                TextView.HeightRequest = -1;
                TextLayout.HeightRequest = -1;
                InvalidateLayout();
                // Zero lets TextView_OnPropertyChanged measure the new text.
                _linesCount = 0;
            }
        }

        public int MinLinesCount
        {
            get => (int)GetValue(MinLinesCountProperty);
            set => SetValue(MinLinesCountProperty, value);
        }

        void TextView_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == HeightProperty.PropertyName)
            {
                // Empty text is not measured, which leaves _linesCount at zero.
                if (string.IsNullOrWhiteSpace(TextView.Text))
                {
                    return;
                }
                // Collapsing changes the height again. This guard stops that change from
                // re-measuring the truncated label and taking the collapsed height as the full
                // one.
                if (_linesCount > 0)
                {
                    return;
                }
                InvalidateExpandableLayout();
            }
        }

        void InvalidateExpandableLayout()
        {
            var lineHeight = TextView.GetLineHeight();
            // Integer division truncates. A height of 130 with a line height of 20 gives 6 lines,
            // so with MinLinesCount 3 the heights become 60 and 130. A height under one line gives
            // 0, so the text is measured again on the next height change.
            _linesCount = (int)((TextView.Height) / lineHeight);
            _minHeight = lineHeight * MinLinesCount;
            _maxHeight = TextView.Height;

            // Desktops other than small tablets, and text of MinLinesCount lines or fewer, keep
            // the full text and get no expanding.
            if ((Device.Idiom == TargetIdiom.Desktop && !DeviceService.IsSmallTablet) || _linesCount <= MinLinesCount)
            {
                TextLayout.HeightRequest = _maxHeight;
                IsAlwaysExpanded = true;
                IsExpandEnabled = false;
                TextView.LineBreakMode = LineBreakMode.WordWrap;
                return;
            }
            // Otherwise the label starts collapsed, with its height limited to MinLinesCount lines
            // and the last visible line truncated at its end.
            IsExpandEnabled = true;
            IsExpanded = false;
            TextLayout.HeightRequest = _minHeight;
            TextView.MaxLines = MinLinesCount;
            TextView.LineBreakMode = LineBreakMode.TailTruncation;
            // On Android the label's own height is limited as well, not only its container's.
            if (Device.RuntimePlatform == Device.Android)
            {
                TextView.HeightRequest = _minHeight;
            }
        }

        void InvalidateState()
        {
            var animation = new Animation();

            // Currently expanded, so the animation runs from the full height down to the collapsed
            // one. The line limit stays off until the animation finishes, so text is not cut while
            // the container shrinks.
            if (IsExpanded)
            {
                var a = new Animation(x => TextLayout.HeightRequest = x,
                                   _maxHeight,
                                   _minHeight,
                                   Easing.CubicOut);
                animation.Add(0, 1, a);

                if (Device.RuntimePlatform == Device.Android)
                {
                    var b = new Animation(x => TextView.HeightRequest = x,
                                   _maxHeight,
                                   _minHeight,
                                   Easing.CubicOut);
                    animation.Add(0, 1, b);
                }
            }
            else
            {
                // Currently collapsed, so the line limit is lifted before the container grows and
                // the extra lines appear as it opens.
                var a = new Animation(x => TextLayout.HeightRequest = x,
                                   _minHeight,
                                   _maxHeight,
                                   Easing.CubicIn);
                animation.Add(0, 1, a);

                TextView.MaxLines = 0;
                TextView.LineBreakMode = LineBreakMode.WordWrap;

                if (Device.RuntimePlatform == Device.Android)
                {
                    var b = new Animation(x => TextView.HeightRequest = x,
                                      _minHeight,
                                      _maxHeight,
                                      Easing.CubicIn);
                    animation.Add(0, 1, b);
                }
            }

            // Frames run every 16 ms over 250 ms. The finished callback flips IsExpanded, then
            // sets the line limit and break mode to match the new state.
            animation.Commit(this, "ExpandingAnimation", 16, 250, finished: (d, b) =>
            {
                IsExpanded = !IsExpanded;
                if (!IsExpanded)
                {
                    TextView.MaxLines = MinLinesCount;
                    TextView.LineBreakMode = LineBreakMode.TailTruncation;
                }
                else
                {
                    TextView.MaxLines = 0;
                    TextView.LineBreakMode = LineBreakMode.WordWrap;
                }
            });
        }
    }
}
