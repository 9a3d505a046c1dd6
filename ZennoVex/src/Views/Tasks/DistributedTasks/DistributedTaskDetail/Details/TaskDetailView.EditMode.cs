/*
 * Keeps the task detail view in step with its binding context and switches its controls between
 * read and edit states. Each binding context change reloads the task data into DatosTarea and,
 * once a parent view is set, copies the task title to the parent's PageTitle. The
 * ConfigurarDropDown methods disable a dropdown and its items when modificar is true, while
 * ConfigurarFormularioParaModificar does the opposite and enables the comment panel.
 */
using ZennoVex.Controls.DropDownControl;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Models.Tasks;
using Binding = Xamarin.Forms.Binding;
using Label = Xamarin.Forms.Label;
using static ZennoVex.Views.ProjectBranding.CreateProjectBranding;
using ImageFile = ZennoVex.Resources.ImageResources.ImageFile;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Details
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TaskDetailView : ContentView
	{
        /// <summary>
        /// Set only through Initialize; while it is null, binding context changes still load the
        /// task data but leave the parent title unchanged.
        /// </summary>
        private DistributedTasksDetailView _parentView;
        private List<ToolbarItem> viewToolbarItems;

        public TaskDetailView()
		{
			InitializeComponent();
        }

        /// <summary>
        /// Call this before assigning BindingContext, or the first title update is missed until the
        /// context changes again.
        /// </summary>
        public void Initialize(DistributedTasksDetailView newParentView)
        {
            _parentView = newParentView;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Runs on every binding context change, including a change to null. The BindingContext
            // must be null or a TaskDetailViewModel here, or this cast throws.
            obtenerDatosTarea();

            if (_parentView != null && BindingContext != null)
            {
                _parentView.PageTitle = (BindingContext as TaskDetailViewModel).Tarea.Titulo;
            }
        }

        public void etiquetaPrioridadTarea()
        {
        }

        public void obtenerDatosTarea()
        {
            // A null BindingContext clears DatosTarea rather than throwing.
            DatosTarea = ((TaskDetailViewModel)BindingContext)?.Tarea;
        }

        public void ConfigurarDropDownSubtareas(bool modificar)
        {
            // The flag is inverted, so modificar = true locks the dropdown itself and every child
            // item of the matching type.
            DistributedTaskSubtaskDropDown.IsEnabled = !modificar;

            foreach (var dropDownItems in DistributedTaskSubtaskDropDown.GetChildrenByType<DropDownItemSubtasks>())
                dropDownItems.Enabled = !modificar;
        }

        public void ConfigurarDropDownRequerimientos(bool modificar)
        {
            DistributedTaskRequirementsDropDown.IsEnabled = !modificar;

            foreach (var dropDownItems in DistributedTaskRequirementsDropDown.GetChildrenByType<DropDownRequerimientos>())
                dropDownItems.Enabled = !modificar;
        }

        public void ConfigurarDropDownAdjuntos(bool modificar)
        {
            DistributedTaskAttachmentDropDown.IsEnabled = !modificar;

            foreach (var dropDownItems in DistributedTaskAttachmentDropDown.GetChildrenByType<DropDownItemAttachments>())
                dropDownItems.Enabled = !modificar;
        }

        public void ConfigurarFormularioParaModificar(bool modificar)
        {
            // The setter runs only when the value actually differs from the current state.
            if (QuickTaskDetailCommentPanel.Enabled != modificar)
            {
                QuickTaskDetailCommentPanel.Enabled = modificar;
            }
        }
    }
}
