/*
 * Registers one style for SearchBar whose font family comes from the application's main font
 * resource.
 */
using Xamarin.Forms;
using ZennoVex.Extensions;

namespace ZennoVex.Styles.StyleControls {
	public class SearchBarStyle : BaseStyle {

		protected override void Load() {
            var style = new Style( typeof( SearchBar ) ) {
                Setters = {
                    new Setter {
                        Property = SearchBar.FontFamilyProperty,
                        Value = _application.Resources[FontStyle.FontFamilyMain]
                    }
                }
            };
            // Keyed by the target type's full name, Xamarin.Forms.SearchBar, rather than by a
            // chosen name.
            Resources.Put( style.TargetType.FullName, style );
		}

		public SearchBarStyle( Xamarin.Forms.Application application ) : base( application ) {
		}

	}
}
