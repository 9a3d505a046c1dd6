using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace ZennoVex.Views.UseBy.UseByChecklist
{
   [XamlCompilation(XamlCompilationOptions.Compile)]

   public partial class UseByChecklistPage
    {
      
    }
}
