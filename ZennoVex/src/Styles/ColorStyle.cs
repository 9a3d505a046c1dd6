/*
 * Builds the app's named colour palette in the application-wide resource dictionary so views can
 * look colours up by key. Each public static string is a key whose text equals its field name.
 * Load, which the BaseStyle constructor calls, parses one hex literal per key with Color.FromHex
 * and passes the key and Color to Resources.Put. Creating an instance is enough to do all the
 * work, because nothing happens after construction. HexColors keeps a few raw hex strings as
 * constants that are separate from the dictionary.
 */
using Xamarin.Forms;
using ZennoVex.Extensions;
using ZennoVex.Styles.StyleControls;

namespace ZennoVex.Styles
{
    public class ColorStyle : BaseStyle
    {
        /// <summary>
        /// These keys are mutable static fields, not constants. Load and any later lookups read
        /// their value at the time of use, so reassigning one changes the key both sides use.
        /// </summary>
        public static string GrayDeepDarkBackgroundColor = "GrayDeepDarkBackgroundColor";

        public static string GrayDarkestBackgroundColor = "GrayDarkestBackgroundColor";
        public static string GrayDarkestBackgroundColorMenuSelected = "GrayDarkestBackgroundColorMenuSelected";
        public static string GrayDarkerBackgroundColor = "GrayDarkerBackgroundColor";
        public static string GrayDarkBackgroundColor = "GrayDarkBackgroundColor";
        public static string GrayBackgroundColor = "GrayBackgroundColor";


        public static string GrayDarkColor = "GrayDarkColor";
        public static string GrayDarkerColor = "GrayDarkerColor";
        public static string GrayColor = "GrayColor";
        public static string GrayLightColor = "GrayLightColor";
        public static string GrayPaleColor = "GrayPaleColor";
        public static string GrayVeryPaleColor = "GrayVeryPaleColor";

        public static string BlueDarkestColor = "BlueDarkestColor";
        public static string BlueDeepDarkColor = "BlueDeepDarkColor";
        public static string BlueDarkColor = "BlueDarkColor";
        public static string BlueColor = "BlueColor";
        public static string BlueLightColor = "BlueLightColor";
        public static string BlueBrightColor = "BlueBrightColor";
        public static string BluePaleColor = "BluePaleColor";
        public static string BlueVeryPaleColor = "BlueVeryPaleColor";

        public static string GreenDarkColor = "GreenDarkColor";
        public static string GreenColor = "GreenColor";
        public static string GreenLightColor = "GreenLightColor";
        public static string GreenPaleColor = "GreenPaleColor";
        
        public static string YellowColor = "YellowColor";
        public static string YellowLightColor = "YellowLightColor";
        
        public static string RedDarkColor = "RedDarkColor";
        public static string RedColor = "RedColor";
        public static string RedLightColor = "RedLightColor";
        public static string RedPaleColor = "RedPaleColor";
        public static string RedVeryPaleColor = "RedVeryPaleColor";

        public static string PurpleColor = "PurpleColor";
        
        public static string ShadowTransparentColor = "ShadowTransparentColor";
        
        /// <summary>
        /// These compile-time constants repeat palette values: Blue matches BlueColor, Green
        /// matches GreenColor, Purple matches PurpleColor, Yellow matches YellowColor, and Lime
        /// matches GreenLightColor apart from letter case. Editing one copy does not update the
        /// other.
        /// </summary>
        public static class HexColors
        {
            public const string Blue = "#00A2E1";
            public const string Green = "#00b28a";
            public const string Purple = "#9013fe";
            public const string Yellow = "#f5a623";
            public const string Lime = "#7ed321";
        }

        /// <summary>
        /// This runs from inside the base constructor, before the empty body of this class's
        /// constructor. The static key fields are already initialised by then.
        /// </summary>
        protected override void Load()
        {
            Resources.Put(GrayDeepDarkBackgroundColor, Color.FromHex("#3B4149"));
            Resources.Put(GrayDarkestBackgroundColorMenuSelected, Color.FromHex("#565D5E"));
            Resources.Put(GrayDarkestBackgroundColor, Color.FromHex("#56626D"));
            Resources.Put(GrayDarkerBackgroundColor, Color.FromHex("#6e7577"));
            Resources.Put(GrayDarkBackgroundColor, Color.FromHex("#72777F"));
            Resources.Put(GrayBackgroundColor, Color.FromHex("#7E848B"));

            Resources.Put(GrayDarkColor, Color.FromHex("#4a4a4a"));
            Resources.Put(GrayDarkerColor, Color.FromHex("#707070"));
            Resources.Put(GrayColor, Color.FromHex("#767676"));
            Resources.Put(GrayLightColor, Color.FromHex("#d9d9d9"));
            Resources.Put(GrayPaleColor, Color.FromHex("#efefef"));
            Resources.Put(GrayVeryPaleColor, Color.FromHex("#f5f5f5"));

            Resources.Put(BlueDeepDarkColor, Color.FromHex("#005F84"));
            Resources.Put(BlueDarkestColor, Color.FromHex("#0073A0"));
            Resources.Put(BlueDarkColor, Color.FromHex("#0089BF"));
            Resources.Put(BlueColor, Color.FromHex("#00A2E1"));
            Resources.Put(BlueLightColor, Color.FromHex("#00A8D6"));
            Resources.Put(BlueBrightColor, Color.FromHex("#43E1FF"));
            Resources.Put(BluePaleColor, Color.FromHex("#E0F3FB"));
            Resources.Put(BlueVeryPaleColor, Color.FromHex("#f0f5f7"));

            Resources.Put(GreenDarkColor, Color.FromHex("#429C42"));
            Resources.Put(GreenColor, Color.FromHex("#00b28a"));
            Resources.Put(GreenLightColor, Color.FromHex("#7ED321"));
            Resources.Put(GreenPaleColor, Color.FromHex("#C0EFC0"));

            Resources.Put(RedDarkColor, Color.FromHex("#D0011B"));
            Resources.Put(RedColor, Color.FromHex("#d0021b"));
            Resources.Put(RedLightColor, Color.FromHex("#ef6e67"));
            Resources.Put(RedPaleColor, Color.FromHex("#FA9C9C"));
            Resources.Put(RedVeryPaleColor, Color.FromHex("#FFE4E7"));

            Resources.Put(YellowColor, Color.FromHex("#f5a623"));
            Resources.Put(YellowLightColor, Color.FromHex("#F8E81C"));
            
            Resources.Put(PurpleColor, Color.FromHex("#9013fe"));
            
            // Color.FromHex reads eight digits as ARGB. The leading A6 (166 of 255, about 65%
            // opaque) gives a semi-transparent black.
            Resources.Put(ShadowTransparentColor, Color.FromHex("#A6000000"));
        }

        /// <summary>
        /// All the work happens in the base constructor, which attaches to application.Resources
        /// and then calls Load.
        /// </summary>
        public ColorStyle(Application application) : base(application)
        {
        }
    }
}
