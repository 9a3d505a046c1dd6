/*
 * Builds the app's named Button styles and stores each one in this object's Resources under a
 * string key, so pages can refer to a style through the public static key fields. Load first
 * creates an implicit default style. Every other style is chained back to it through BasedOn,
 * directly or through an intermediate style, so each derived style lists only the setters it
 * changes. Fonts and colors are read from the Application's resource dictionary at the moment Load
 * runs, so those font and color entries must already be there, because a missing key makes the
 * lookup throw.
 */
using System;
using ZennoVex.Extensions;
using Xamarin.Forms;

namespace ZennoVex.Styles.StyleControls
{
    /// <summary>
    /// Supplies Load for BaseStyle. The constructor only hands the Application on, and Load reads
    /// _application for every font and color lookup.
    /// </summary>
    public class ButtonStyle : BaseStyle
    {
        /// <summary>
        /// No styles are created here; they are built only inside Load.
        /// </summary>
        public ButtonStyle(Application application) : base(application)
        {
        }
        /// <summary>
        /// Public keys for the registered styles, each string equal to its field name. The style
        /// stored under a key is often held in a local with a different name, for example
        /// BlueButtonStyle holds CircleButtonBlue, so look up the key in Load rather than the local
        /// name.
        /// </summary>
        public static String CircleButtonFontStyle = "CircleButtonFontStyle";
        public static String WhiteButtonStyle = "WhiteButtonStyle";
        public static String GrayRoundButtonStyle = "GrayRoundButtonStyle";
        public static String BlueButtonStyle = "BlueButtonStyle";
        public static String GreenLightButtonStyle = "GreenLightButtonStyle";
        public static String LightBlueButtonStyle = "LightBlueButtonStyle";
        public static String YellowButtonStyle = "YellowButtonStyle";
        public static String GrayDarkButtonStyle = "GrayDarkButtonStyle";
        public static String TransparentButtonStyle = "TransparentButtonStyle";
        public static String TransparentGreenButtonStyle = "TransparentGreenButtonStyle";
        public static String TransparentRedButtonStyle = "TransparentRedButtonStyle";
        public static String TransparentYellowButtonStyle = "TransparentYellowButtonStyle";
        public static String TransparentGrayDimButtonStyle = "TransparentGrayDimButtonStyle";
        public static String TransparentBlueButtonStyle = "TransparentBlueButtonStyle";
        public static String TransparentBlueLightButtonStyle = "TransparentBlueLightButtonStyle";
        public static String TransparentInactiveButtonStyle = "TransparentInactiveButtonStyle";
        public static String TransparentGreenSmallButtonStyle = "TransparentGreenSmallButtonStyle";
        public static String TransparentGreenMidSmallButtonStyle = "TransparentGreenMidSmallButtonStyle";
        public static String TransparentWhiteButtonStyle = "TransparentWhiteButtonStyle";
        public static String TransparentDotButtonStyle = "TransparentDotButtonStyle";
        public static String TextGreenButtonStyle = "TextGreenButtonStyle";
        public static String TextBlueButtonStyle = "TextBlueButtonStyle";
        /// <summary>
        /// Key for a gray background, white text look built from the blue style. It is a plain
        /// named style and is not tied to IsEnabled, unlike the trigger in the default style.
        /// </summary>
        public static String DisableButtonStyle = "DisableButtonStyle";

        /// <summary>
        /// Key for the black semibold style, which derives directly from the default and not from
        /// the blue or transparent chains.
        /// </summary>
        public static String DarkNormalSemiboldButtonStyle = "DarkNormalSemiboldButtonStyle";
        /// <summary>
        /// Unlike the keys above, these two are private instance fields, so only code inside this
        /// class can read them. Load still registers LightBigButton and LightMediumButton under
        /// them.
        /// </summary>
        String LightBigButtonStyle = "LightBigButtonStyle";
        String LightMediumButtonStyle = "LightMediumButtonStyle";
        /// <summary>
        /// Builds and registers every button style in one pass. Each style used as BasedOn is
        /// declared earlier in the method, so moving a block above the style it derives from stops
        /// the code from compiling.
        /// </summary>
        protected override void Load()
        {
            // Root of every chain. It sets only the main font family and the disabled trigger, so
            // any derived style that does not set FontFamily keeps FontFamilyMain from here.
            var DefaultButtonStyle = new Style(typeof(Button))
            {
                Setters =
                {
                     new Setter
                    {
                        // The value is looked up once, here. The Setter keeps the object found at
                        // this moment, so a later change to the Application's FontFamilyMain entry
                        // does not restyle these buttons.
                        Property = Button.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMain]
                    }
                },
                Triggers =
                {
                    new Trigger(typeof(Button))
                    {
                        // While IsEnabled is false this trigger turns the text white. A BasedOn
                        // style applies its base style, triggers included, so every style below
                        // that derives from this one carries the trigger too.
                        Property = VisualElement.IsEnabledProperty,
                        Value = false,
                        Setters = {
                            new Setter{ Property=Button.TextColorProperty, Value=Color.White },

                        }
                    }
                }
            };
            // Stored under the type's full name, Xamarin.Forms.Button, which is the key
            // Xamarin.Forms uses for an implicit style. Buttons with no explicit Style can pick it
            // up when this dictionary is in their resource scope.
            Resources.Put(DefaultButtonStyle.TargetType.FullName, DefaultButtonStyle);


            //Circle Button
            var CircleButtonFontSmallStyle = new Style(typeof(Button))
            {
                BasedOn = DefaultButtonStyle,
                Setters =
                {

                    new Setter
                    {
                        // Replaces the default font family with the semibold one and adds small
                        // white text. No background or border is set, so those stay at the
                        // Button's own defaults.
                        Property = Button.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMainSemibold]
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontSmallSize]
                    },
                   new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = Color.White
                   },
                }
            };

            // The key is CircleButtonFontStyle, although the local is named
            // CircleButtonFontSmallStyle.
            Resources.Put(CircleButtonFontStyle, CircleButtonFontSmallStyle);

            // White background, GrayLight border and green semibold small text. It is registered
            // under WhiteButtonStyle and is also the base of the gray round style below.
            var CircleButtonWhiteStyle = new Style(typeof(Button))
            {
                BasedOn = DefaultButtonStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BackgroundColorProperty,
                        Value = Color.White
                    },
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.GrayLightColor]
                    },
                    new Setter
                    {
                        Property = Button.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMainSemibold]
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontSmallSize]
                    },
                   new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = _application.Resources[ColorStyle.GreenColor]
                   },
                }
            };

            Resources.Put(WhiteButtonStyle, CircleButtonWhiteStyle);

            // Trace: Default -> CircleButtonWhiteStyle -> this. It keeps the white background and
            // semibold font, then replaces the border, size and text color, giving a white button
            // with a Gray border and Gray text at FontMediumSize.
            var CircleButtonGrayStyle = new Style(typeof(Button))
            {
                BasedOn = CircleButtonWhiteStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.GrayColor]
                    },

                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontMediumSize]
                    },
                   new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = _application.Resources[ColorStyle.GrayColor]
                   },
                }
            };

            Resources.Put(GrayRoundButtonStyle, CircleButtonGrayStyle);

            // Filled blue style: background and border are both BlueColor, with white semibold
            // text at FontNormalSize. The green-light, yellow, gray-dark and disable styles build
            // on it and change only colors.
            var CircleButtonBlue = new Style(typeof(Button))
            {
                BasedOn = DefaultButtonStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BackgroundColorProperty,
                        Value = _application.Resources[ColorStyle.BlueColor]
                    },
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.BlueColor]
                    },
                    new Setter
                    {
                        Property = Button.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMainSemibold]
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontNormalSize]
                    },
                   new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = Color.White
                   },
                }
            };

            Resources.Put(BlueButtonStyle, CircleButtonBlue);

            // Derives from the default, not from the blue style, so it changes only the background
            // to BlueBrightColor. Font size and text color stay at the Button defaults, and the
            // font family stays FontFamilyMain.
            var CircleButtonBlueBright = new Style(typeof(Button))
            {
                BasedOn = DefaultButtonStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BackgroundColorProperty,
                        Value = _application.Resources[ColorStyle.BlueBrightColor]
                    }
                }
            };
            Resources.Put(LightBlueButtonStyle, CircleButtonBlueBright);

            // Trace: Default -> CircleButtonBlue -> this. Border and background become
            // GreenLightColor, while the white semibold normal-size text still comes from the blue
            // style.
            var CircleButtonGreenBright = new Style(typeof(Button))
            {
                BasedOn = CircleButtonBlue,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.GreenLightColor]
                    },
                    new Setter
                    {
                        Property = Button.BackgroundColorProperty,
                        Value = _application.Resources[ColorStyle.GreenLightColor]
                    }
                }
            };

            Resources.Put(GreenLightButtonStyle, CircleButtonGreenBright);

            // Same pattern as the green-light style, with YellowColor for both border and
            // background; the text stays white from the blue base.
            var CircleButtonYellowStyle = new Style(typeof(Button))
            {
                BasedOn = CircleButtonBlue,
                Setters = {
                    new Setter
                {
                    Property = Button.BorderColorProperty,
                    Value= _application.Resources[ColorStyle.YellowColor]
                },
                new Setter
                {
                    Property = Button.BackgroundColorProperty,
                    Value = _application.Resources[ColorStyle.YellowColor]
                }
                }
            };

            Resources.Put(YellowButtonStyle, CircleButtonYellowStyle);

            // Same pattern again with GrayDarkBackgroundColor: only border and background change
            // from the blue base.
            var CircleButtonGrayDarkStyle = new Style(typeof(Button))
            {
                BasedOn = CircleButtonBlue,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.GrayDarkBackgroundColor]
                    },
                    new Setter
                    {
                        Property = Button.BackgroundColorProperty,
                        Value = _application.Resources[ColorStyle.GrayDarkBackgroundColor]
                    }
                }
            };

            Resources.Put(GrayDarkButtonStyle, CircleButtonGrayDarkStyle);


            // Base of the transparent family: clear background, FontFamilyMain set again even
            // though the default already sets it, FontNormalSize and white text. No border color
            // is set here, so each transparent variant supplies its own.
            var CircleButtonTransparent = new Style(typeof(Button))
            {
                BasedOn = DefaultButtonStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BackgroundColorProperty,
                        Value = Color.Transparent

                    },
                    new Setter
                    {
                        Property = Button.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMain]
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontNormalSize]
                    },
                    new Setter
                    {
                        Property = Button.TextColorProperty,
                        Value = Color.White
                    },
                }
            };
            Resources.Put(TransparentButtonStyle, CircleButtonTransparent);
            // Adds a green border and green text. The red, yellow, blue, blue-light, inactive and
            // green-small styles derive from this one rather than from the transparent base, so a
            // change here reaches all of them.
            var CircleButtonTransparentGreenStyle = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparent,
                Setters = {
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value= _application.Resources[ColorStyle.GreenColor]
                    },

                   new Setter
                   {
                       Property =  Button.TextColorProperty,
                       Value = _application.Resources[ColorStyle.GreenColor]
                   },
                }
            };
            Resources.Put(TransparentGreenButtonStyle, CircleButtonTransparentGreenStyle);

            // Trace: Default -> Transparent -> TransparentGreen -> this. The background stays
            // transparent and the text stays FontFamilyMain at FontNormalSize, while both green
            // setters are replaced, leaving a RedDarkColor border and text.
            var CircleButtonTransparentRedStyle = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparentGreenStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.RedDarkColor]
                    },
                    new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = _application.Resources[ColorStyle.RedDarkColor]
                   }
                }
            };

            Resources.Put(TransparentRedButtonStyle, CircleButtonTransparentRedStyle);

            // Same as the red style, with YellowColor replacing both green setters.
            var CircleButtonTransparentYellowStyle = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparentGreenStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.YellowColor]
                    },
                    new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = _application.Resources[ColorStyle.YellowColor]
                   }
                }
            };

            Resources.Put(TransparentYellowButtonStyle, CircleButtonTransparentYellowStyle);

            // Derives from the transparent base directly and sets a Gray border and text.
            // TransparentInactiveButton further down reaches the same border, text, background,
            // font and size through the green style, so the two keys give the same look.
            var TransparentGrayDimButton = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparent,
                Setters =
                {
                     new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.GrayColor]
                    },
                     new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = _application.Resources[ColorStyle.GrayColor]
                   }
                }
            };


            Resources.Put(TransparentGrayDimButtonStyle, TransparentGrayDimButton);

            // Through the green style, with BlueColor replacing both the border and the text
            // color.
            var TransparentBlueButton = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparentGreenStyle,
                Setters =
                {
                     new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.BlueColor]
                    },
                     new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = _application.Resources[ColorStyle.BlueColor]
                   }

                }
            };


            Resources.Put(TransparentBlueButtonStyle, TransparentBlueButton);

            // Through the green style, with BlueLightColor for both the border and the text.
            var TransparentBlueLightButton = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparentGreenStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.BlueLightColor]
                    },
                    new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = _application.Resources[ColorStyle.BlueLightColor]
                   }
                }

            };

            Resources.Put(TransparentBlueLightButtonStyle, TransparentBlueLightButton);

            // Through the green style, with GrayColor replacing both green setters.
            var TransparentInactiveButton = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparentGreenStyle,
                Setters = {
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.GrayColor]
                    },
                    new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = _application.Resources[ColorStyle.GrayColor]
                   }
                }
            };

            Resources.Put(TransparentInactiveButtonStyle, TransparentInactiveButton);

            // Keeps the green border and text from its base and only lowers the font to
            // FontSmallSize.
            var CircleButtonTransparentGreenSmallStyle = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparentGreenStyle,
                Setters = {
                    new Setter
                {
                    Property = Button.FontSizeProperty,
                    Value = _application.Resources[FontStyle.FontSmallSize]
                }
                }
            };

            Resources.Put(TransparentGreenSmallButtonStyle, CircleButtonTransparentGreenSmallStyle);


            // Derives from the transparent base, not the green one. It uses GreenDarkColor rather
            // than GreenColor for the border and text, at FontSmallSize.
            var TransparentGreenMidSmallButton = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparent,
                Setters =
                {

                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.GreenDarkColor]
                    },
                     new Setter
                   {
                       Property = Button.TextColorProperty,
                       Value = _application.Resources[ColorStyle.GreenDarkColor]
                   },
                   new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontSmallSize]
                    }
                }
            };
            Resources.Put(TransparentGreenMidSmallButtonStyle, TransparentGreenMidSmallButton);

            // White border and white text on the transparent background. The white text is set
            // again even though the base already sets it.
            var TransparentWhiteButton = new Style(typeof(Button)) {
                BasedOn= CircleButtonTransparent,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = Color.White
                    },
                    new Setter
                    {
                        Property = Button.TextColorProperty,
                        Value = Color.White
                    }
                }
            };

            Resources.Put(TransparentWhiteButtonStyle, TransparentWhiteButton);


            // GrayLight border with black text at FontSmallSize. It is the only transparent
            // variant with black text.
            var TransparentDotButton = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparent,
                Setters =
                {
                    new Setter {
                        Property = Button.BorderColorProperty,
                        Value = _application.Resources[ColorStyle.GrayLightColor]
                    },
                    new Setter
                    {
                        Property = Button.TextColorProperty,
                        Value = Color.Black
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontSmallSize]
                    }

                }
            };
            Resources.Put(TransparentDotButtonStyle, TransparentDotButton);

            // Hides the border by making it transparent, which leaves only GreenDark text at
            // FontMediumSize on a transparent background.
            var TextGreenButton = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparent,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value= Color.Transparent
                    },
                    new Setter
                    {
                        Property = Button.TextColorProperty,
                        Value = _application.Resources[ColorStyle.GreenDarkColor]
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontMediumSize]
                    }
                }
            };

            Resources.Put(TextGreenButtonStyle, TextGreenButton);


            // Trace: Default -> Transparent -> TextGreen -> this. Only the text color changes, to
            // BlueColor, so the border and background stay transparent and the size stays
            // FontMediumSize.
            var TextBlueButton = new Style(typeof(Button))
            {
                BasedOn = TextGreenButton,
                Setters =
                {
                    new Setter
                {
                    Property = Button.TextColorProperty,
                    Value = _application.Resources[ColorStyle.BlueColor]
                }
                }
            };

            Resources.Put(TextBlueButtonStyle, TextBlueButton);

            // Takes the blue base and replaces the background with GrayColor. The BlueColor border
            // is still inherited, and the white text is set again even though the blue base
            // already provides it.
            var DisableButton = new Style(typeof(Button))
            {
                BasedOn = CircleButtonBlue,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.BackgroundColorProperty,
                        Value = _application.Resources[ColorStyle.GrayColor]
                    },
                    new Setter
                    {
                        Property = Button.TextColorProperty,
                        Value = Color.White
                    }
                }
            };
            Resources.Put(DisableButtonStyle, DisableButton);

            // Transparent base at FontMediumSize with no border color. LightBigButton builds on
            // it.
            var LightMediumButton = new Style(typeof(Button))
            {
                BasedOn = CircleButtonTransparent,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontMediumSize]
                    }
                }
            };
            Resources.Put(LightMediumButtonStyle, LightMediumButton);

            // Derives from the default directly: black semibold text at FontNormalSize, with no
            // background or border setters.
            var DarkNormalSemiboldButton = new Style(typeof(Button))
            {
                BasedOn = DefaultButtonStyle,
                Setters =
                {

                    new Setter
                    {
                        Property = Button.TextColorProperty,
                        Value = Color.Black
                    },
                    new Setter
                    {
                        Property = Button.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMainSemibold]
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontNormalSize]
                    }
                }
            };
            Resources.Put(DarkNormalSemiboldButtonStyle, DarkNormalSemiboldButton);

            // Trace: Default -> Transparent -> LightMedium -> this. It keeps the transparent
            // background and white text, adds a white border of width 1 with corner radius 22, and
            // replaces FontMediumSize with FontBigSize. It is the only button style that sets
            // BorderWidth or CornerRadius.
            var LightBigButton = new Style(typeof(Button))
            {
                BasedOn = LightMediumButton,
                Setters =
                {
                     new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = Color.White
                    },
                     new Setter
                    {
                        Property = Button.BorderWidthProperty,
                        Value = 1
                    },
                    new Setter
                    {
                        Property = Button.CornerRadiusProperty,
                        Value = 22
                    },
                     new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontBigSize]
                    }
                }
            };
            // Registered under the private LightBigButtonStyle instance field, like
            // LightMediumButton above.
            Resources.Put(LightBigButtonStyle, LightBigButton);
        }
    }
}
