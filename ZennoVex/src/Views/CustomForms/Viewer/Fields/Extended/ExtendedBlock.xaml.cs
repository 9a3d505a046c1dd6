/*
 * Code-behind for a compiled XAML view that exposes its binding context as a field view model.
 */
using ZennoVex.Models.CustomForms.Fields;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer.Fields.Extended
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtendedBlock
    {
        /// <summary>
        /// Null when the binding context is unset or is not a BaseFieldVm.
        /// </summary>
        public BaseFieldVm ViewModel => BindingContext as BaseFieldVm;

        public ExtendedBlock()
        {
            InitializeComponent();
        }
    }
}
