/*
 * Builds the app's set of Xamarin.Forms Label styles and registers them under string keys. Load
 * first creates a root style that sets only the main font family, then derives the rest through
 * BasedOn chains in which a child overrides a few setters of its parent (family, size or text
 * colour), so a change to a parent reaches every descendant that does not override the same
 * property. Font families, sizes and colours are read from the application's resource dictionary
 * through FontStyle and ColorStyle keys, so those entries must exist before Load runs, because
 * that indexer throws KeyNotFoundException for a missing key. Once all styles exist, they are put
 * into Resources under the key strings held in the fields.
 */
using ZennoVex.Extensions;

namespace ZennoVex.Styles.StyleControls
{
    /// <summary>
    /// The _application reference and the Resources collection used by Load are not declared here,
    /// so they are inherited from BaseStyle. The class itself holds only key strings and the Load
    /// override that fills Resources.
    /// </summary>
    public class LabelStyle : BaseStyle
    {
        /// <summary>
        /// Key strings that other code uses to find a style; each field's value equals its own
        /// name, and Load pairs each field with one style in its Put calls. These are plain mutable
        /// static fields, so the key registered is whatever a field holds when Load runs.
        /// </summary>
        public static string SemiboldStyle = "SemiboldStyle";
        public static string BoldStyle = "BoldStyle";
        public static string LightTinyStyle = "LightTinyStyle";
        public static string GrayTinyStyle = "GrayTinyStyle";
        public static string LightSmallStyle = "LightSmallStyle";
        public static string DarkSmallStyle = "DarkSmallStyle";
        public static string GreySmallStyle = "GreySmallStyle";
        public static string BlueSmallStyle = "BlueSmallStyle";
        public static string LightSmallSemiboldStyle = "LightSmallSemiboldStyle";
        public static string DarkSmallSemiboldStyle = "DarkSmallSemiboldStyle";
        /// <summary>
        /// Unlike its neighbours, this key is an instance field, so outside code needs a LabelStyle
        /// object to read it; Load registers smallSemiBold under it.
        /// </summary>
        public string SmallSemiBoldStyle = "SmallSemiBoldStyle";
        public static string LightMediumStyle = "LightMediumStyle";
        public static string DarkMediumStyle = "DarkMediumStyle";
        public static string GreyMediumStyle = "GreyMediumStyle";
        public static string GreenMediumStyle = "GreenMediumStyle";
        public static string BlueDeepDarkMediumStyle = "BlueDeepDarkMediumStyle";
        public static string BlueMediumStyle = "BlueMediumStyle";
        public static string LightMediumSemiboldStyle = "LightMediumSemiboldStyle";
        public static string DarkMediumSemiboldStyle = "DarkMediumSemiboldStyle";
        public static string DarkMediumBoldStyle = "DarkMediumBoldStyle";
        public static string BlueMediumSemiboldStyle = "BlueMediumSemiboldStyle";
        public static string BlueDarkMediumSemiboldStyle = "BlueDarkMediumSemiboldStyle";
        public static string GrayDarkMediumSemiboldStyle = "GrayDarkMediumSemiboldStyle";
        public static string GreenLargeStyle = "GreenLargeStyle";
        public static string LightNormalStyle = "LightNormalStyle";
        public static string DarkNormalStyle = "DarkNormalStyle";
        public static string GreyNormalStyle = "GreyNormalStyle";
        public static string DarkGrayNormalStyle = "DarkGrayNormalStyle";
        public static string PlaceHolderNormalStyle = "PlaceHolderNormalStyle";
        public static string GreenNormalStyle = "GreenNormalStyle";
        public static string BlueNormalStyle = "BlueNormalStyle";
        public static string LightNormalSemiboldStyle = "LightNormalSemiboldStyle";
        public static string DarkNormalSemiboldStyle = "DarkNormalSemiboldStyle";
        public static string GrayNormalSemiboldStyle = "GrayNormalSemiboldStyle";
        public static string GreenNormalSemiboldStyle = "GreenNormalSemiboldStyle";
        public static string BlueNormalSemiboldStyle = "BlueNormalSemiboldStyle";
        public static string BlueDarkNormalSemiboldStyle = "BlueDarkNormalSemiboldStyle";
        public static string BlueDeepDarkBigSemiboldStyle = "BlueDeepDarkBigSemiboldStyle";
        public static string BlueDeepDarkNormalSemiboldStyle = "BlueDeepDarkNormalSemiboldStyle";
        public static string GreenLightNormalSemiboldStyle = "GreenLightNormalSemiboldStyle";
        public static string DarkBiggerSemiboldStyle = "DarkBiggerSemiboldStyle";
        public static string DarkBiggerBoldStyle = "DarkBiggerBoldStyle";
        public static string LightLargeSemiboldStyle = "LightLargeSemiboldStyle";
        public static string LightBigSemiboldStyle = "LightBigSemiboldStyle";
        public static string DarkLargeSemiboldStyle = "DarkLargeSemiboldStyle";
        public static string DarkLargeBoldStyle = "DarkLargeBoldStyle";
        public static string BlueBrightLargeSemiboldStyle = "BlueBrightLargeSemiboldStyle";
        public static string BlueDeepDarkLargeSemiboldStyle = "BlueDeepDarkLargeSemiboldStyle";
        public static string LightBiggerSemiboldLabelStyle = "LightBiggerSemiboldLabelStyle";
        public static string DarkBiggerSemiboldLabelStyle = "DarkBiggerSemiboldLabelStyle";
        public static string GreenBiggerSemiboldStyle = "GreenBiggerSemiboldStyle";
        public static string LightBigStyle = "LightBigStyle";
        public static string DarkBigStyle = "DarkBigStyle";
        public static string GrayBigStyle = "GrayBigStyle";
        public static string GreenBigStyle = "GreenBigStyle";
        public static string GreenSmallStyle = "GreenSmallStyle";
        public static string LightBigSemiboldLabelStyle = "LightBigSemiboldLabelStyle";
        public static string GreenBigSemiboldStyle = "GreenBigSemiboldStyle";
        public static string BlueBigSemiboldStyle = "BlueBigSemiboldStyle";
        public static string BlueDarkBigSemiboldStyle = "BlueDarkBigSemiboldStyle";
        public static string BlueLightBigSemiboldStyle = "BlueLightBigSemiboldStyle";
        public static string DashboardValueStyle = "DashboardValueStyle";
        public static string DashboardSmallValueStyle = "DashboardSmallValueStyle";
        public static string DashboardActiveValueStyle = "DashboardActiveValueStyle";
        public static string DashboardSmallActiveValueStyle = "DashboardSmallActiveValueStyle";
        public static string DashboardLabelStyle = "DashboardLabelStyle";
        public static string TitleListStyle = "TitleListStyle";
        public static string DescriptionTextStyle = "DescriptionTextStyle";
        public static string DetailsTextStyle = "DetailsTextStyle";
        public static string TextInCircleStyle = "TextInCircleStyle";
        public static string LargeTitleTextStyle = "LargeTitleTextStyle";
        public static string ListHeaderLabelStyle = "ListHeaderLabelStyle";
        public static string DetailsListTextStyle = "DetailsListTextStyle";
        public static string EmptyListStyle = "EmptyListStyle";
        public static string RatingReviewStyle = "RatingReviewStyle";
        
        /// <summary>
        /// Keys for the percentage group built from percentageCompleteTextStyle: three colours
        /// (dark green, dark blue, yellow), each at the inherited medium size, at normal size and
        /// at big size.
        /// </summary>
        public static string PercentageCompleteTextStyle = "PercentageCompleteTextStyle";
        public static string PercentageInprogressTextStyle = "PercentageInprogressTextStyle";
        public static string PercentageNotStartedTextStyle = "PercentageNotStartedTextStyle";
        public static string PercentageCompleteNormalStyle= "PercentageCompleteNormalStyle";
        public static string PercentageInprogressNormalStyle= "PercentageInprogressNormalStyle";
        public static string PercentageNotStartedNormalStyle= "PercentageNotStartedNormalStyle";
        public static string PercentageCompleteBigStyle= "PercentageCompleteBigStyle";
        public static string PercentageInprogressBigStyle = "PercentageInprogressBigStyle";
        public static string PercentageNotStartedBigStyle = "PercentageNotStartedBigStyle";

        /// <summary>
        /// These two keys map to styles whose setters match PercentageCompleteNormalStyle and
        /// PercentageInprogressNormalStyle; they are separate Style objects under separate keys.
        /// </summary>
        public static string PercentageCompleteNormalTextStyle = "PercentageCompleteNormalTextStyle";
        public static string PercentageInprogressNormalTextStyle = "PercentageInprogressNormalTextStyle";
        
        /// <summary>
        /// BigDarkLightLabelStyle maps to a style with no BasedOn parent, so it inherits nothing
        /// from the root style.
        /// </summary>
        public static string BigDarkLightLabelStyle = "BigDarkLightLabelStyle";
        public static string DarkRedLabelStyle = "DarkRedLabelStyle";
        public static string RedSmallLabelStyle = "RedSmallLabelStyle";

        /// <summary>
        /// NoDataFoundTextStyle, like BigDarkLightLabelStyle, maps to a style built without a
        /// parent.
        /// </summary>
        public static string RegularDetailsTextStyle = "RegularDetailsTextStyle";
        public static string NoDataFoundTextStyle= "NoDataFoundTextStyle";
        public static string LightBigRegularLabelStyle = "LightBigRegularLabelStyle";
        public static string MediumRegularDetailsLabelStyle = "MediumRegularDetailsLabelStyle";
        public static string MediumRegularGrayDetailsLabelStyle = "MediumRegularGrayDetailsLabelStyle";
        public static string RegularTitleListStyle = "RegularTitleListStyle";
        public static string SmallErrorLabelStyle = "SmallErrorLabelStyle";
        public static string SmallBodyGrayLabelStyle = "SmallBodyGrayLabelStyle";
        public static string MediumBodyGrayLabelStyle = "MediumBodyGrayLabelStyle";
        /// <summary>
        /// The key string keeps this exact spelling, so a lookup has to match it character for
        /// character.
        /// </summary>
        public static string NoramlBodyGrayLabelStyle = "NoramlBodyGrayLabelStyle";
        public static string MediumRegularGrayLabelStyle = "MediumRegularGrayLabelStyle";

        /// <summary>
        /// Private, so code outside the class cannot reference this field; Load still registers
        /// bigSemiboldLightLabelStyle under its value, so outside lookups have to use the same
        /// literal string.
        /// </summary>
        private string BigSemiboldLightLabelStyle = "BigSemiboldLightLabelStyle";


        /// <summary>
        /// Only hands the application to BaseStyle; no styles are built here, they are created in
        /// Load.
        /// </summary>
        public LabelStyle(Xamarin.Forms.Application application) : base(application)
        {
        }
        /// <summary>
        /// Declares the styles as locals in dependency order, since C# requires a BasedOn parent to
        /// be declared before the child that names it, and registers them only at the end. Resource
        /// values are fetched once, here, so replacing a font or colour entry in the application's
        /// resources afterwards leaves these setters unchanged.
        /// </summary>
        protected override void Load()
        {
            // Root of most chains: sets only the main font family and leaves size and colour to
            // Label defaults. The first Put registers it under the Label type's full name, the key
            // form that Xamarin.Forms uses for an implicit style.
            var baseStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = _application.Resources[FontStyle.FontFamilyMain] },
                }
            };

            // Swaps the family to the semibold face. Size and colour stay unset, so a Label with
            // this style keeps its default size and colour unless a descendant sets them.
            var semibold = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = _application.Resources[FontStyle.FontFamilyMainSemibold] },
                }
            };

            // Swaps the family to the bold face and sets nothing else. It has no descendants here
            // and is registered only under BoldStyle.
            var bold = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value = _application.Resources[ FontStyle.FontFamilyBold] },
                }
            };


            // Semibold family plus the small size. Its chain (semibold, baseStyle) has no colour
            // setter, so the text colour is the Label default.
            var smallSemiBold = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = semibold,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontSmallSize] },
                }
            };

            // Has no BasedOn, so nothing is inherited; it sets family, size and colour itself,
            // giving semibold, large and light gray.
            var noDataFoundTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = _application.Resources[FontStyle.FontFamilyMainSemibold] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontLargeSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = _application.Resources[ ColorStyle.GrayLightColor] },
                    
                }
            };

            // Tiny size and white text in the main family from baseStyle; grayTinyStyle derives
            // from it.
            var lightTinyStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontTinySize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = Xamarin.Forms.Color.White },
                }
            };

            // Keeps the tiny size and main family from lightTinyStyle and only replaces white with
            // the gray colour resource.
            var grayTinyStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightTinyStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.GrayColor] },
                }
            };


            // Small-size root for the small variants below (black, gray, blue, semibold, red):
            // baseStyle family, small size, white text.
            var lightSmallStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontSmallSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = Xamarin.Forms.Color.White },
                }
            };

            // Same small size and family as lightSmallStyle, with white replaced by black;
            // darkSmallSemiBoldStyle and smallBodyGrayLabelStyle derive from it.
            var darkSmallStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightSmallStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = Xamarin.Forms.Color.Black },
                }
            };


            // Registered as GreySmallStyle: small size and main family from lightSmallStyle, white
            // replaced by the gray colour resource.
            var grayStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightSmallStyle,
                Setters = {
                   
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.GrayColor] },
                }
            };

            // Registered as BlueSmallStyle: small size and main family from lightSmallStyle, white
            // replaced by the blue colour resource.
            var blueStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightSmallStyle,
                Setters = {
                   
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.BlueColor] },
                }
            };

            // White small text in the semibold family; textInCircleStyle reuses it with no
            // changes.
            var lightSmallSemiBoldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightSmallStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value = _application.Resources[ FontStyle.FontFamilyMainSemibold] },
                }
            };

            // Black small semibold: darkSmallStyle's size and black colour with the family
            // swapped.
            var darkSmallSemiBoldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkSmallStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value = _application.Resources[ FontStyle.FontFamilyMainSemibold] },
                }
            };
            // Medium-size root with white text. Many chains pass through it (dark, grey, blue,
            // normal, big, semibold and dashboard styles), so changing its size or colour shifts
            // every one of them that does not override the same property.
            var lightMediumStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontMediumSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = Xamarin.Forms.Color.White },
                }
            };

            // Black medium text. Trace: baseStyle sets the main family, lightMediumStyle adds
            // medium size and white, then this setter replaces white with black.
            // darkMediumSemiboldStyle, darkMediumBoldStyle, darkNormalStyle, darkBigStyle and
            // mediumBodyGrayLabelStyle derive from it.
            var darkMediumStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = Xamarin.Forms.Color.Black },
                }
            };

            // Medium regular text in the gray colour resource; only the colour differs from
            // lightMediumStyle.
            var greyMediumStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumStyle,
                Setters = {
                   
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.GrayColor] },
                }
            };

            // White medium semibold; the light normal, large and big semibold styles and the
            // percentage styles derive from it and inherit its family.
            var lightMediumSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value = _application.Resources[ FontStyle.FontFamilyMainSemibold] },
                }
            };

            // Black medium semibold; the blue, dark blue and gray medium semibold styles,
            // darkNormalSemiboldStyle and darkLargeSemiboldStyle derive from it.
            var darkMediumSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value = _application.Resources[ FontStyle.FontFamilyMainSemibold] },
                }
            };

            // Black medium text in the bold family; the bold setter replaces the main family
            // inherited through darkMediumStyle.
            var darkMediumBoldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value = _application.Resources[ FontStyle.FontFamilyBold] },
                }
            };

            // Registered as BlueMediumSemiboldStyle: darkMediumSemiboldStyle with black replaced
            // by blue, giving medium semibold blue.
            var blueSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkMediumSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.BlueColor] },
                }
            };

             // Medium semibold in the dark blue colour resource, replacing the black of
             // darkMediumSemiboldStyle.
             var blueDarkSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkMediumSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.BlueDarkColor] },
                }
             };

            // Medium semibold whose text colour comes from the GrayDarkBackgroundColor resource,
            // not GrayDarkColor; registered as GrayDarkMediumSemiboldStyle.
            var graySemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkMediumSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.GrayDarkBackgroundColor] },
                }
            };

            // Built straight on baseStyle rather than lightMediumStyle, so it sets medium size and
            // dark green together; greenLargeStyle derives from it.
            var greenMediumStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontMediumSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.GreenDarkColor] },
                }
            };

            // Registered as BlueDeepDarkMediumStyle: medium regular text in the deep dark blue
            // colour, replacing lightMediumStyle's white.
            var deepDarkBlueMediumStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.BlueDeepDarkColor] },
                }
            };

            // Medium regular text in blue; only the colour differs from lightMediumStyle.
            var blueMediumStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.BlueColor] },
                }
            };

            // Dark green and the main family from greenMediumStyle, with the size raised from
            // medium to large.
            var greenLargeStyle  = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = greenMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontLargeSize] },
                }
            };


            // Normal size and white. Only the size changes, so colour and family come from
            // lightMediumStyle and baseStyle.
            var lightNormalStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontNormalSize] },
                }
            };

            // Black normal regular text; greenNormalStyle and blueNormalStyle derive from it and
            // only recolour it.
            var darkNormalStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontNormalSize] },
                }
            };
            
            // Normal-size gray text set directly on baseStyle; its setters match
            // placeHolderLabelStyle's, and darkGrayNormalStyle and grayBigStyle derive from it.
            var greyNormalStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontNormalSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.GrayColor] },
                }
            };

             // Keeps normal size from greyNormalStyle and replaces gray with the GrayDarkColor
             // resource.
             var darkGrayNormalStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = greyNormalStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.GrayDarkColor] },
                }
             };

            // Its setters match greyNormalStyle's, but it is a separate object registered under
            // PlaceHolderNormalStyle, so either can change without affecting the other.
            var placeHolderLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontNormalSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.GrayColor] },
                }
            };
            // Normal regular text in dark green. Its parent is the black normal style, so only the
            // colour differs from DarkNormalStyle; greenBigStyle, greenSmallStyle and
            // greenBigSemiboldStyle derive from it.
            var greenNormalStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkNormalStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.GreenDarkColor] },
                }
            };
            // Normal regular text in blue; only the colour differs from darkNormalStyle.
            var blueNormalStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkNormalStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.BlueColor] },
                }
            };

            // White normal semibold: lightMediumSemiboldStyle's white and semibold family with the
            // size changed from medium to normal; lightBigSemiboldLabelStyle derives from it.
            var lightNormalSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontNormalSize] },
                }
            };

            // Worked trace: baseStyle sets the main family; lightMediumStyle adds medium size and
            // white; darkMediumStyle turns white into black; darkMediumSemiboldStyle swaps in
            // semibold; this style sets normal size. The result is black, semibold, normal size.
            // The gray, green, blue and bigger variants below recolour or resize it.
            var darkNormalSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkMediumSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = _application.Resources[ FontStyle.FontNormalSize] },
                }
            };

            // Normal semibold with black replaced by the gray colour resource.
            var grayNormalSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkNormalSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value = _application.Resources[ ColorStyle.GrayColor] },
                }
            };

            // Normal semibold with black replaced by the GreenDarkColor resource.
            var greenNormalSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkNormalSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GreenDarkColor] },
                }
            };

            // Normal semibold in blue; the dark blue and deep dark blue normal semibold styles and
            // blueBigSemiboldStyle derive from it.
            var blueNormalSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkNormalSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.BlueColor] },
                }
            };

            // Replaces its parent's blue, so the result is normal semibold in dark blue;
            // blueDarkBigSemiboldStyle enlarges it.
            var blueDarkNormalSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = blueNormalSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.BlueDarkColor] },
                }
            };

            // Normal semibold in deep dark blue. Like the dark blue variant, it overrides the blue
            // of its parent, so the parent only contributes size and family.
            var blueDeepDarkNormalSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = blueNormalSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.BlueDeepDarkColor] },
                }
            };
            // Uses the GreenColor resource, not the GreenDarkColor of greenNormalSemiboldStyle;
            // otherwise it is the same normal-size semibold text.
            var greenLightNormalSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkNormalSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GreenColor] },
                }
            };
            // Black semibold at the bigger size. Its effective setters match
            // darkBiggerSemiboldLabelStyle's, though that style reaches them through the semibold
            // chain instead.
            var darkBiggerSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkNormalSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBiggerSize] },
                }
            };

            // Bigger black text with the bold family replacing the semibold family of its parent.
            var darkBiggerBoldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkBiggerSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value =_application.Resources[FontStyle.FontFamilyBold] },
                }
            };

            // White semibold at large size, from lightMediumSemiboldStyle with only the size
            // changed.
            var lightLargeSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontLargeSize] },
                }
            };

            // White semibold at big size; blueDeepDarkBigSemiboldStyle recolours it.
            var lightBigSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                }
            };

            // Black semibold at large size; darkLargeBoldStyle swaps its family to bold.
            var darkLargeSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkMediumSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontLargeSize] },
                }
            };

             // Large black text with the bold family replacing semibold.
             var darkLargeBoldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkLargeSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value =_application.Resources[FontStyle.FontFamilyBold] },
                }
            };

            // Large semibold, with the white of lightLargeSemiboldStyle replaced by the bright
            // blue colour resource.
            var blueBrightLargeSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightLargeSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.BlueBrightColor] },
                }
            };

            // Large semibold, with the white of lightLargeSemiboldStyle replaced by deep dark
            // blue.
            var blueDeepDarkLargeSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightLargeSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.BlueDeepDarkColor] },
                }
            };

            // Big semibold in deep dark blue, the big-size sibling of
            // blueDeepDarkLargeSemiboldStyle.
            var blueDeepDarkBigSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightBigSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.BlueDeepDarkColor] },
                }
            };

            // Built on semibold rather than the medium chain, so it sets the bigger size and white
            // together; the black and dark green bigger semibold styles derive from it.
            var lightBiggerSemiboldLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = semibold,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBiggerSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =Xamarin.Forms.Color.White },
                }
            };

            // Bigger semibold with white replaced by black.
            var darkBiggerSemiboldLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightBiggerSemiboldLabelStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =Xamarin.Forms.Color.Black },
                }
            };

            // Bigger semibold with white replaced by the GreenDarkColor resource.
            var greenBiggerSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightBiggerSemiboldLabelStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GreenDarkColor] },
                }
            };

            // White regular text at big size; only the size differs from lightMediumStyle.
            var lightBigStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                }
            };

            // Black regular text at big size; only the size differs from darkMediumStyle.
            var darkBigStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                }
            };

            // Gray regular text with greyNormalStyle's colour and family and the size raised to
            // big.
            var grayBigStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = greyNormalStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                }
            };

            // Has no size setter, so the result is normal-size dark green text from
            // greenNormalStyle with the family switched to semibold.
            var greenBigStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = greenNormalStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value =_application.Resources[FontStyle.FontFamilyMainSemibold] },
                }
            };

            // Takes the dark green colour from greenNormalStyle and switches the family to
            // semibold.
            var greenSmallStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = greenNormalStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value =_application.Resources[FontStyle.FontFamilyMainSemibold] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Button.FontSizeProperty , Value =_application.Resources[FontStyle.FontSmallSize] },
                }
            };

            // White semibold at big size by way of lightNormalSemiboldStyle;
            // blueLightBigSemiboldStyle and bigSemiboldLightLabelStyle derive from it.
            var lightBigSemiboldLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightNormalSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                }
            };

            // Its size setter sets normal size, which greenNormalStyle already has, and there is
            // no family setter, so the result is normal-size dark green text in the main family.
            var greenBigSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = greenNormalStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontNormalSize] },
                }
            };

            // Blue semibold enlarged from normal to big size.
            var blueBigSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = blueNormalSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                }
            };

            // Dark blue semibold enlarged from normal to big size.
            var blueDarkBigSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = blueDarkNormalSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                }
            };

            // White big semibold recoloured with the light blue colour resource.
            var blueLightBigSemiboldStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightBigSemiboldLabelStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.BlueLightColor] },
                }
            };
            // A fixed numeric size instead of a FontStyle resource, so it does not follow the
            // shared size entries; colour (white) and family come from lightMediumStyle.
            // dashboardActiveValueStyle and dashboardLabelStyle derive from it.
            var dashboardValueStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =62 },
                }
            };
            // The same white regular text as dashboardValueStyle, with a smaller fixed numeric
            // size; dashboardSmallActiveValueStyle derives from it.
            var dashboardSmallValueStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value = 25},
                }
            };
            // Keeps the fixed size of dashboardValueStyle and turns the text pale red.
            var dashboardActiveValueStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = dashboardValueStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.RedPaleColor] },
                }
            };
            // Pale red at the fixed size of dashboardSmallValueStyle.
            var dashboardSmallActiveValueStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = dashboardSmallValueStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.RedPaleColor] },
                }
            };

            // Overrides the fixed numeric size of dashboardValueStyle with the normal size
            // resource, so only the white colour and the main family remain from that parent.
            var dashboardLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = dashboardValueStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontNormalSize] },
                }
            };

             // Sets the semibold family, normal size and black in one style. baseStyle's only
             // setter is overridden, so the parent adds no visible property; descriptionTextStyle
             // and largeTitleTextStyle derive from it.
             var titleListStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value =_application.Resources[FontStyle.FontFamilyMainSemibold] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontNormalSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =Xamarin.Forms.Color.Black },
                }
            };

            // Has no setters of its own, so it renders exactly like titleListStyle; as a separate
            // object under its own key, it can change without affecting titles.
            var descriptionTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = titleListStyle,
            };

            // Semibold black text from titleListStyle, with the size raised from normal to large.
            var largeTitleTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = titleListStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontLargeSize] },
                }
            };

            // Has no setters, so it looks the same as lightSmallSemiBoldStyle: white, small,
            // semibold.
            var textInCircleStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightSmallSemiBoldStyle,
            };

            // Small gray semibold text, set directly on baseStyle rather than through the
            // small-size chain.
            var detailsTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value =_application.Resources[FontStyle.FontFamilyMainSemibold] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontSmallSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayColor] },
                }
            };

            // Small gray text in the main family; its setters match detailsListTextStyle's.
            var regularDetailsTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontSmallSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayColor] },
                }
            };

            // Small gray regular text; darkRedLabelStyle derives from it.
            var detailsListTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontSmallSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayColor] },
                }
            };

            // Small regular text with gray replaced by the RedDarkColor resource.
            var darkRedLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = detailsListTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.RedDarkColor] },
                }
            };

            // Small regular text in the built-in Color.Red constant rather than a colour resource,
            // replacing lightSmallStyle's white.
            var redSmallLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightSmallStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =Xamarin.Forms.Color.Red },
                }
            };

            // Normal-size text in the GrayDarkerColor resource, set directly on baseStyle.
            var listHeaderLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontNormalSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayDarkerColor] },
                }
            };

            // Big gray regular text set directly on baseStyle.
            var emptyListStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayColor] },
                }
            };

            // Sets white, which its chain already supplies through lightMediumStyle, so it looks
            // the same as lightBigSemiboldLabelStyle: big, semibold, white.
            var bigSemiboldLightLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightBigSemiboldLabelStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =Xamarin.Forms.Color.White },
                }
            };

            // Large gray regular text. The colour setter comes before the size setter, which has
            // no effect because they target different properties.
            var ratingReviewStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayColor] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontLargeSize] },
                }
            };

            // Medium semibold in dark green. The in-progress and not-started styles recolour it,
            // and the Normal and Big variants resize each colour.
            var percentageCompleteTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = lightMediumSemiboldStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GreenDarkColor] },
                }
            };

            // Medium semibold in dark blue; only the colour differs from its parent.
            var percentageInprogressTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = percentageCompleteTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.BlueDarkColor] },
                }
            };
            // Medium semibold in the yellow colour resource; only the colour differs from its
            // parent.
            var percentageNotStartedTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = percentageCompleteTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.YellowColor] },
                }
            };
            // Dark green semibold at normal size. In this group the colour comes from the Text
            // style a variant derives from, and the size from the variant's own setter.
            var percentageCompleteNormalStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = percentageCompleteTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontNormalSize] },
                }
            };

            // Dark blue semibold at normal size.
            var percentageInprogressNormalStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = percentageInprogressTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontNormalSize] },
                }
            };
            // Yellow semibold at normal size.
            var percentageNotStartedNormalStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = percentageNotStartedTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontNormalSize] },
                }
            };

            // Dark green semibold at big size.
            var percentageCompleteBigStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = percentageCompleteTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                }
            };

            // Dark blue semibold at big size.
            var percentageInprogressBigStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = percentageInprogressTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                }
            };

            // Yellow semibold at big size.
            var percentageNotStartedBigStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = percentageNotStartedTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                }
            };

            // Same parent and size as percentageCompleteNormalStyle, so the two look identical
            // while registered under different keys.
            var percentageCompleteNormalTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = percentageCompleteTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontNormalSize] },
                }
            };

            // Same parent and size as percentageInprogressNormalStyle, so the two look identical
            // under different keys.
            var percentageInprogressNormalTextStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = percentageInprogressTextStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontNormalSize] },
                }
            };

            // No BasedOn, so the light family, big size and black are set directly and nothing
            // comes from baseStyle.
            var bigDarkLightLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontFamilyProperty , Value =_application.Resources[FontStyle.FontFamilyMainLight] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =Xamarin.Forms.Color.Black },
                }
            };

            // White big text in the main family; it looks like lightBigStyle but is built on
            // baseStyle directly.
            var lightBigRegularStyle= new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontBigSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =Xamarin.Forms.Color.White },
                }
            };

            // Medium gray regular text set directly on baseStyle.
            var mediumRegularDetailsLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontMediumSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayColor] },
                }
            };

            // Medium regular text in GrayDarkColor. mediumBodyGrayLabelStyle and
            // mediumRegularGrayLabelStyle end up with the same family, size and colour by other
            // routes.
            var mediumRegularGrayDetailsLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontMediumSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayDarkColor] },
                }
            };

            // Normal black regular text; noramlBodyGrayLabelStyle derives from it.
            var regularTitleListStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontNormalSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =Xamarin.Forms.Color.Black },
                }
            };

            // Small text in the RedColor resource, set directly on baseStyle.
            var smallErrorLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = baseStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontSmallSize] },
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.RedColor] },
                }
            };

            // Small size from darkSmallStyle, with black replaced by GrayDarkColor.
            var smallBodyGrayLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkSmallStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayDarkColor] },
                }
            };

            // Medium size from darkMediumStyle, with black replaced by GrayDarkColor.
            var mediumBodyGrayLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = darkMediumStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayDarkColor] },
                }
            };

            // Normal size from regularTitleListStyle, with black replaced by GrayDarkColor;
            // mediumRegularGrayLabelStyle derives from it.
            var noramlBodyGrayLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = regularTitleListStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.TextColorProperty , Value =_application.Resources[ColorStyle.GrayDarkColor] },
                }
            };

            // Trace: baseStyle gives the main family; regularTitleListStyle gives normal size and
            // black; noramlBodyGrayLabelStyle gives GrayDarkColor; this setter gives medium size.
            // The result is medium, GrayDarkColor, main family.
            var mediumRegularGrayLabelStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
            {
                BasedOn = noramlBodyGrayLabelStyle,
                Setters = {
                    new Xamarin.Forms.Setter { Property = Xamarin.Forms.Label.FontSizeProperty , Value =_application.Resources[FontStyle.FontMediumSize] },
                }
            };

            // Keyed by the Label type's full name rather than a field, which is the key
            // Xamarin.Forms looks for when it resolves an implicit Label style. Registration
            // starts only after all styles above exist, and the order of Put calls does not change
            // BasedOn links, which are already set on the objects.
            Resources.Put(baseStyle.TargetType.FullName, baseStyle);
            // From here on, each key field is paired with its style. The local name and the key
            // can differ (grayStyle goes under GreySmallStyle, blueSemiboldStyle under
            // BlueMediumSemiboldStyle), so check this pairing when tracing a key back to its
            // setters.
            Resources.Put(SemiboldStyle, semibold);
            Resources.Put(BoldStyle, bold);
            Resources.Put(LightTinyStyle,lightTinyStyle);
            Resources.Put(GrayTinyStyle, grayTinyStyle);
            Resources.Put(LightSmallStyle,lightSmallStyle);
            Resources.Put(DarkSmallStyle,darkSmallStyle);
            Resources.Put(GreySmallStyle, grayStyle);
            Resources.Put(BlueSmallStyle, blueStyle);
            Resources.Put(LightSmallSemiboldStyle,lightSmallSemiBoldStyle);
            Resources.Put(DarkSmallSemiboldStyle,darkSmallSemiBoldStyle);
            // This key is read from the instance field, not a static one.
            Resources.Put(SmallSemiBoldStyle,smallSemiBold);
            Resources.Put(LightMediumStyle, lightMediumStyle);
            Resources.Put(DarkMediumStyle, darkMediumStyle);
            Resources.Put(GreyMediumStyle, greyMediumStyle);
            Resources.Put(GreenMediumStyle, greenMediumStyle);
            Resources.Put(BlueDeepDarkMediumStyle, deepDarkBlueMediumStyle);
            Resources.Put(BlueMediumStyle, blueMediumStyle);
            Resources.Put(LightMediumSemiboldStyle, lightMediumSemiboldStyle);
            Resources.Put(DarkMediumSemiboldStyle, darkMediumSemiboldStyle);
            Resources.Put(DarkMediumBoldStyle, darkMediumBoldStyle);
            Resources.Put(BlueMediumSemiboldStyle, blueSemiboldStyle);
            Resources.Put(BlueDarkMediumSemiboldStyle, blueDarkSemiboldStyle);
            Resources.Put(GrayDarkMediumSemiboldStyle, graySemiboldStyle);
            Resources.Put(GreenLargeStyle,greenLargeStyle);
            Resources.Put(LightNormalStyle, lightNormalStyle);
            Resources.Put(DarkNormalStyle, darkNormalStyle);
            Resources.Put(GreyNormalStyle, greyNormalStyle);
            Resources.Put(DarkGrayNormalStyle, darkGrayNormalStyle);
            Resources.Put(PlaceHolderNormalStyle, placeHolderLabelStyle);
            Resources.Put(GreenNormalStyle, greenNormalStyle);
            Resources.Put(BlueNormalStyle, blueNormalStyle);
            Resources.Put(LightNormalSemiboldStyle, lightNormalSemiboldStyle);
            Resources.Put(DarkNormalSemiboldStyle, darkNormalSemiboldStyle);
            Resources.Put(GrayNormalSemiboldStyle, grayNormalSemiboldStyle);
            Resources.Put(GreenNormalSemiboldStyle, greenNormalSemiboldStyle);
            Resources.Put(BlueNormalSemiboldStyle, blueNormalSemiboldStyle);
            Resources.Put(BlueDarkNormalSemiboldStyle, blueDarkNormalSemiboldStyle);
            Resources.Put(BlueDeepDarkNormalSemiboldStyle, blueDeepDarkNormalSemiboldStyle);
            Resources.Put(GreenLightNormalSemiboldStyle, greenLightNormalSemiboldStyle);
            Resources.Put(DarkBiggerSemiboldStyle, darkBiggerSemiboldStyle);
            Resources.Put(DarkBiggerBoldStyle, darkBiggerBoldStyle);
            Resources.Put(LightLargeSemiboldStyle, lightLargeSemiboldStyle);
            Resources.Put(LightBigSemiboldStyle, lightBigSemiboldStyle);
            Resources.Put(DarkLargeSemiboldStyle, darkLargeSemiboldStyle);
            Resources.Put(DarkLargeBoldStyle, darkLargeBoldStyle);
            Resources.Put(BlueBrightLargeSemiboldStyle, blueBrightLargeSemiboldStyle);
            Resources.Put(BlueDeepDarkLargeSemiboldStyle, blueDeepDarkLargeSemiboldStyle);
            Resources.Put(BlueDeepDarkBigSemiboldStyle, blueDeepDarkBigSemiboldStyle);
            Resources.Put(LightBiggerSemiboldLabelStyle, lightBiggerSemiboldLabelStyle);
            Resources.Put(DarkBiggerSemiboldLabelStyle, darkBiggerSemiboldLabelStyle);
            Resources.Put(GreenBiggerSemiboldStyle, greenBiggerSemiboldStyle);
            Resources.Put(LightBigStyle, lightBigStyle);
            Resources.Put(DarkBigStyle, darkBigStyle);
            Resources.Put(GrayBigStyle, grayBigStyle);
            Resources.Put(GreenBigStyle, greenBigStyle);
            Resources.Put(GreenSmallStyle, greenSmallStyle);
            Resources.Put(LightBigSemiboldLabelStyle, lightBigSemiboldLabelStyle);
            Resources.Put(GreenBigSemiboldStyle, greenBigSemiboldStyle);
            Resources.Put(BlueBigSemiboldStyle, blueBigSemiboldStyle);
            Resources.Put(BlueDarkBigSemiboldStyle, blueDarkBigSemiboldStyle);
            Resources.Put(BlueLightBigSemiboldStyle, blueLightBigSemiboldStyle);
            // Dashboard group: the value styles carry fixed numeric sizes, while the label style
            // uses the normal size resource.
            Resources.Put(DashboardValueStyle, dashboardValueStyle);
            Resources.Put(DashboardSmallValueStyle, dashboardSmallValueStyle);
            Resources.Put(DashboardActiveValueStyle, dashboardActiveValueStyle);
            Resources.Put(DashboardSmallActiveValueStyle, dashboardSmallActiveValueStyle);
            Resources.Put(DashboardLabelStyle, dashboardLabelStyle);
            Resources.Put(TitleListStyle, titleListStyle);
            Resources.Put(DescriptionTextStyle, descriptionTextStyle);
            Resources.Put(LargeTitleTextStyle, largeTitleTextStyle);
            Resources.Put(TextInCircleStyle, textInCircleStyle);
            Resources.Put(DetailsTextStyle, detailsTextStyle);
            Resources.Put(RegularDetailsTextStyle, regularDetailsTextStyle);
            Resources.Put(DetailsListTextStyle, detailsListTextStyle);
            Resources.Put(DarkRedLabelStyle, darkRedLabelStyle);
            Resources.Put(RedSmallLabelStyle, redSmallLabelStyle);
            Resources.Put(ListHeaderLabelStyle, listHeaderLabelStyle);
            Resources.Put(EmptyListStyle, emptyListStyle);
            // The private field's value serves as the key here.
            Resources.Put(BigSemiboldLightLabelStyle,bigSemiboldLightLabelStyle);
            Resources.Put(RatingReviewStyle, ratingReviewStyle);
            Resources.Put(PercentageCompleteTextStyle, percentageCompleteTextStyle);
            Resources.Put(PercentageInprogressTextStyle, percentageInprogressTextStyle);
            Resources.Put(PercentageNotStartedTextStyle, percentageNotStartedTextStyle);
            Resources.Put(PercentageCompleteNormalStyle, percentageCompleteNormalStyle);
            Resources.Put(PercentageInprogressNormalStyle, percentageInprogressNormalStyle);
            Resources.Put(PercentageNotStartedNormalStyle, percentageNotStartedNormalStyle);
            Resources.Put(PercentageCompleteBigStyle, percentageCompleteBigStyle);
            Resources.Put(PercentageInprogressBigStyle, percentageInprogressBigStyle);
            Resources.Put(PercentageNotStartedBigStyle, percentageNotStartedBigStyle);
            Resources.Put(PercentageCompleteNormalTextStyle, percentageCompleteNormalTextStyle);
            Resources.Put(PercentageInprogressNormalTextStyle, percentageInprogressNormalTextStyle);
            Resources.Put(BigDarkLightLabelStyle, bigDarkLightLabelStyle);
            Resources.Put(LightBigRegularLabelStyle, lightBigRegularStyle);
            // Registered among the later keys although it is built near the top of Load; position
            // in this list does not depend on construction order.
            Resources.Put(NoDataFoundTextStyle, noDataFoundTextStyle);
            Resources.Put(MediumRegularDetailsLabelStyle, mediumRegularDetailsLabelStyle);
            Resources.Put(MediumRegularGrayDetailsLabelStyle, mediumRegularGrayDetailsLabelStyle);
            Resources.Put(RegularTitleListStyle, regularTitleListStyle);
            Resources.Put(SmallErrorLabelStyle, smallErrorLabelStyle);
            Resources.Put(SmallBodyGrayLabelStyle, smallBodyGrayLabelStyle);
            Resources.Put(MediumBodyGrayLabelStyle, mediumBodyGrayLabelStyle);
            Resources.Put(NoramlBodyGrayLabelStyle, noramlBodyGrayLabelStyle);
            Resources.Put(MediumRegularGrayLabelStyle, mediumRegularGrayLabelStyle);


        }
    }
}
