/*
 * Builds the Editor styles: an implicit default that sets only the main font family, plus three
 * named styles stored in Resources under public static keys. All three named styles derive from
 * the default through BasedOn. Fonts are read from the Application's resources when Load runs, so
 * those entries must exist by then.
 */
using System;
using ZennoVex.Extensions;
using Xamarin.Forms;

namespace ZennoVex.Styles.StyleControls
{
    public class EditorStyle : BaseStyle
    {
        public EditorStyle(Application application) : base(application)
        {
        }
        public static String NormalDarkEditorStyle = "NormalDarkEditorStyle";
        public static String MultipleLineEntryStyle = "MultipleLineEntryStyle";
        public static string NormalDarkSemiboldEditorStyle = "NormalDarkSemiboldEditorStyle";

        protected override void Load()
        {
            // Stored under Xamarin.Forms.Editor, the full type name that Xamarin.Forms uses as the
            // key for an implicit style.
            var DefaultDetailStyle = new Style(typeof(Editor))
            {
                Setters =
                {
                     new Setter
                    {
                        Property = Editor.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMain]
                    }
                }
            };
            Resources.Put(DefaultDetailStyle.TargetType.FullName, DefaultDetailStyle);


            // Black text at FontNormalSize on a white background. The semibold style builds on
            // this one.
            var NormalDarkDetailStyle = new Style(typeof(Editor))
            {
                BasedOn = DefaultDetailStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Editor.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontNormalSize]
                    },
                    new Setter
                    {
                        Property = Editor.TextColorProperty,
                        Value = Color.Black
                    },
                    new Setter{
                        Property = VisualElement.BackgroundColorProperty,
                        Value = Color.White
                    }

                }
            };
            Resources.Put(NormalDarkEditorStyle, NormalDarkDetailStyle);

            // Trace: Default -> NormalDark -> this. Only the font family changes, to the semibold
            // one, so the text stays black at normal size on white.
            var NormalDarkSemiboldDetailStyle = new Style(typeof(Editor))
            {
                BasedOn = NormalDarkDetailStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Editor.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMainSemibold]
                    }
                }
            };
            Resources.Put(NormalDarkSemiboldEditorStyle, NormalDarkSemiboldDetailStyle);


            // Has the same three setters as the normal dark style but is based on the default
            // rather than on that style, so a change to NormalDarkDetailStyle does not reach it.
            // Xamarin.Forms applies a Style only to elements of its TargetType, so this key is for
            // Editor controls.
            var MultipleLineDarkEditorStyle = new Style(typeof(Editor))
            {
                BasedOn = DefaultDetailStyle,
                Setters =
                {
                    new Setter
                    {
                        Property = Editor.FontSizeProperty,
                        Value = _application.Resources[FontStyle.FontNormalSize]
                    },
                    new Setter
                    {
                        Property = Editor.TextColorProperty,
                        Value = Color.Black
                    },
                    new Setter{
                        Property = VisualElement.BackgroundColorProperty,
                        Value = Color.White
                    }

                }
            };
            Resources.Put(MultipleLineEntryStyle, MultipleLineDarkEditorStyle);
        }
    }
}
