/*
 * Code-behind for a Xamarin.Forms list cell whose content is declared in compiled XAML.
 */
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskList.TaskListViews {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class TaskViewCell : ViewCell {
    public TaskViewCell() {
      // Loads the XAML-defined view into this cell; it must run first.
      InitializeComponent();
    }
  }
}
