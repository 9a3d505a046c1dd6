using ZennoVex.Controls.DropDownControl;
using ZennoVex.Resources;
using Xamarin.Forms;

namespace ZennoVex.Templates.Panels.Cells
{
    /// <summary>
    /// Attachment row of a drop-down list: a blue AttachmentTitlePanel bound to the attachment; a
    /// tap runs OpenAttachmentCommand of the drop-down's binding context.
    /// </summary>
    public class AttachmentsPanelCell : ViewCell
    {
        public AttachmentsPanelCell()
        {
            var panel = new AttachmentTitlePanel
            {
                AutomationId = AutomationIds.TaskDetailAttachmentsItem,
                IsBlueMode = true,
                InnerOffset = new Thickness(8, 0)
            };
            panel.SetBinding(AttachmentTitlePanel.ImageSourceProperty, new Binding("Source"));
            panel.SetBinding(AttachmentTitlePanel.TitleProperty, new Binding("DisplayName"));
            panel.SetBinding(AttachmentTitlePanel.TappedCommandProperty, new Binding("BindingContext.OpenAttachmentCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DropDownView))));

            View = panel;
        }
    }
}
