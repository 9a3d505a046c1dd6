/*
 * Builds the Entry styles in Load: an implicit default with the main font family, plus five named
 * styles stored in Resources under the public static keys. All but the light style derive from the
 * default through BasedOn. The big dark style derives from the big light one and swaps its colors.
 * Font and color values are read once from the Application's resource dictionary, when Load runs.
 */
using System;
using ZennoVex.Extensions;
using Xamarin.Forms;

namespace ZennoVex.Styles.StyleControls
{
    public class EntryStyle : BaseStyle
    {
        public EntryStyle(Application application) : base(application)
        {
        }
        public static String EntryStyleLight = "EntryStyleLight";
        public static String NormalDarkEntryStyle = "NormalDarkEntryStyle";
        public static String BiggerDarkBoldEntryStyle = "BiggerDarkBoldEntryStyle";
        public static String LightBigEntryStyle = "LightBigEntryStyle";
        public static String DarkBigEntryStyle = "DarkBigEntryStyle";

        protected override void Load()
        {

            // Stored under Xamarin.Forms.Entry, the full type name that Xamarin.Forms uses as the
            // key for an implicit style.
            var DefaultEntryStyle = new Style(typeof(Entry))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Entry.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMain]
                    }
                }
            };
            Resources.Put(DefaultEntryStyle.TargetType.FullName, DefaultEntryStyle);

            // Not BasedOn the default. It sets its own light font family and black text and leaves
            // the font size at the Entry default.
            var LightEntryStyle = new Style(typeof(Entry))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Entry.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMainLight]
                    },
                    new Setter
                    {
                        Property = Entry.TextColorProperty,
                        Value = Color.Black
                    }
                }
            };
            Resources.Put(EntryStyleLight, LightEntryStyle);

            // Keeps the main font from the default and adds FontNormalSize with black text.
            var DarkEntryStyle = new Style(typeof(Entry))
            {
                BasedOn = DefaultEntryStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Entry.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontNormalSize]
                    },
                    new Setter
                    {
                        Property = Entry.TextColorProperty,
                        Value = Color.Black
                    }
                }
            };
            Resources.Put(NormalDarkEntryStyle, DarkEntryStyle);

            // FontBiggerSize with the semibold family, which overrides the default's family, and
            // black text.
            var  DarkBoldEntryStyle = new Style(typeof(Entry))
            {
                BasedOn = DefaultEntryStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Entry.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontBiggerSize]
                    },
                    new Setter
                    {
                        Property = Entry.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMainSemibold]
                    },
                    new Setter
                    {
                        Property = Entry.TextColorProperty,
                        Value = Color.Black
                    }
                }
            };
            Resources.Put(BiggerDarkBoldEntryStyle, DarkBoldEntryStyle);

            // White text at FontBigSize with BlueBrightColor placeholder text. It is also the base
            // of the dark big style.
            var BigLightEntryStyle = new Style(typeof(Entry))
            {
                BasedOn = DefaultEntryStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Entry.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontBigSize]
                    },
                    new Setter
                    {
                        Property = Entry.TextColorProperty,
                        Value = Color.White
                    },
                    new Setter
                    {
                        Property = Entry.PlaceholderColorProperty,
                        Value = _application.Resources[ColorStyle.BlueBrightColor]
                    }
                }
            };
            Resources.Put(LightBigEntryStyle, BigLightEntryStyle);

            // Trace: Default -> BigLight -> this. FontBigSize is set again with the same value,
            // then the white text becomes Black and the BlueBright placeholder becomes Gray, so
            // the two big styles differ only in colors.
            var BigDarkEntryStyle = new Style(typeof(Entry))
            {
                BasedOn = BigLightEntryStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Entry.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontBigSize]
                    },
                    new Setter
                    {
                        Property = Entry.TextColorProperty,
                        Value = Color.Black
                    },
                    new Setter
                    {
                        Property = Entry.PlaceholderColorProperty,
                        Value = _application.Resources[ColorStyle.GrayColor]
                    }
                }
            };
            Resources.Put(DarkBigEntryStyle, BigDarkEntryStyle);
        }
    }
}
