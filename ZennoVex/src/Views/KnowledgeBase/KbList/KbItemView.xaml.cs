/*
 * Code-behind for a Xamarin.Forms ViewCell whose layout comes from its XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZennoVex.Views.KnowledgeBase.KbList {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class KbItemView : global::Xamarin.Forms.ViewCell {
        
        public KbItemView() {
            // Builds the cell's content from the XAML; named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
