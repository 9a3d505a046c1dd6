/*
 * Declares the bindable properties that let a parent page pass content, photo and attachment
 * commands, and flags to this task detail view through data binding. Each property pairs a static
 * BindableProperty with a CLR wrapper that reads and writes through GetValue and SetValue. A
 * private factory also builds the item template for the attachment list, wiring each row's tap to
 * a command on the attachment drop-down's binding context.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Models;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Resources;
using ZennoVex.Templates.Panels;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Details
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskDetailView : ContentView
    {
        /// <summary>
        /// Setting this property forwards the new view to the control's real content. The cast to
        /// ContentView makes the callback assign ContentView's own Content member rather than this
        /// hiding property, so the call does not re-enter this setter.
        /// </summary>
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View),
                typeof(TaskDetailView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ContentView)bindable).Content = (View)newValue);
        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }
        /// <summary>
        /// Defaults to null, so nothing runs until a binding supplies a command.
        /// </summary>
        public static readonly BindableProperty CapturePhotoCommandProperty =
            BindableProperty.Create(nameof(CapturePhotoCommand), typeof(ICommand),
                typeof(TaskDetailView), null);
        public ICommand CapturePhotoCommand
        {
            get => (ICommand)GetValue(CapturePhotoCommandProperty);
            set => SetValue(CapturePhotoCommandProperty, value);
        }
        public static readonly BindableProperty OpenAttachmentCommandProperty =
            BindableProperty.Create(nameof(OpenAttachmentCommand), typeof(ICommand),
                typeof(TaskDetailView), null);
        public ICommand OpenAttachmentCommand
        {
            get => (ICommand)GetValue(OpenAttachmentCommandProperty);
            set => SetValue(OpenAttachmentCommandProperty, value);
        }
        /// <summary>
        /// Both this flag and the two tap-area flags below default to false.
        /// </summary>
        public static readonly BindableProperty IsAttachmentsEditModeProperty =
            BindableProperty.Create(nameof(IsAttachmentsEditMode), typeof(bool),
                typeof(TaskDetailView), false);
        public bool IsAttachmentsEditMode
        {
            get => (bool)GetValue(IsAttachmentsEditModeProperty);
            set => SetValue(IsAttachmentsEditModeProperty, value);
        }
        public static readonly BindableProperty GenerateIsDisplayTapAreaVisibleProperty =
            BindableProperty.Create(nameof(GenerateIsDisplayTapAreaVisible), typeof(bool),
            typeof(TaskDetailView), false);
        public bool GenerateIsDisplayTapAreaVisible
        {
            get => (bool)GetValue(GenerateIsDisplayTapAreaVisibleProperty);
            set => SetValue(GenerateIsDisplayTapAreaVisibleProperty, value);
        }

        public static readonly BindableProperty DisplayCommentsTapAreaVisibleProperty =
            BindableProperty.Create(nameof(DisplayCommentsTapAreaVisible), typeof(bool),
            typeof(TaskDetailView), false);
        public bool DisplayCommentsTapAreaVisible
        {
            get => (bool)GetValue(DisplayCommentsTapAreaVisibleProperty);
            set => SetValue(DisplayCommentsTapAreaVisibleProperty, value);
        }

        /// <summary>
        /// The factory runs once per list item, creating a fresh panel each time. Source and
        /// DisplayName bind against that item's own binding context.
        /// </summary>
        private DataTemplate CreateAttachmentItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var panel = new AttachmentTitlePanel();
                panel.SetValue(AutomationIdProperty, AutomationIds.TaskDetailAttachmentsItem);
                panel.SetValue(AttachmentTitlePanel.IsBlueModeProperty, true);
                panel.SetBinding(AttachmentTitlePanel.ImageSourceProperty, new Binding("Source"));
                panel.SetBinding(AttachmentTitlePanel.TitleProperty, new Binding("DisplayName"));
                panel.SetValue(AttachmentTitlePanel.InnerOffsetProperty, new Thickness(8d, 0d));
                panel.SetValue(AttachmentTitlePanel.WithArrowProperty, true);
                // The tap command comes from BindingContext.OpenAttachmentCommand on the element
                // named DistributedTaskAttachmentDropDown, which FindByName looks up in this
                // view's name scope. It does not come from this view's OpenAttachmentCommand
                // property, so a row tap follows whatever that drop-down's context exposes.
                panel.SetBinding(AttachmentTitlePanel.TappedCommandProperty,
                    new Binding("BindingContext.OpenAttachmentCommand",
                        source: FindByName("DistributedTaskAttachmentDropDown")));
                return panel;
            });
        }
    }
}
