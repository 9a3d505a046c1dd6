/*
 * A bindable holder for what an export concerns: the module and item id, whether the task is
 * completed, the custom form and store visit identifiers, and the uploaded files, subtasks and
 * attachments. Most setters call OnPropertyChanged for their own name only. FileUploadName and
 * FirstAttachment are computed afresh from the collections on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ZennoVex.Models.Common;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Helpers;
using XFAppStrings = ZennoVex.Resources.AppStrings;

namespace ZennoVex.Modules.ExportModule.Models
{
    public class ExportData : BaseVm
    {
        private ModuleEnum _module;
        private string _id;
        private bool _isTaskCompleted;
        private string _customFormId;

        public ModuleEnum Module
        {
            get => _module;
            set { _module = value; OnPropertyChanged(nameof(Module)); }
        }
        public string Id
        {
            get => _id;
            set { _id = value; OnPropertyChanged(nameof(Id)); }
        }

        public bool IsTaskCompleted
        {
            get => _isTaskCompleted;
            set { _isTaskCompleted = value; OnPropertyChanged(nameof(IsTaskCompleted)); }
        }

        public string CustomFormId
        {
            get => _customFormId;
            set { _customFormId = value; OnPropertyChanged(nameof(CustomFormId)); }
        }

        public string CustomFormGuid
        {
            get => _customFormGuid;
            set { _customFormGuid = value; OnPropertyChanged(nameof(CustomFormGuid)); }
        }

        public string CustomFormResponseGuid
        {
            get => _customFormResponseGuid;
            set { _customFormResponseGuid = value; OnPropertyChanged(nameof(CustomFormResponseGuid)); }
        }

        /// <summary>
        /// A plain auto-property, so unlike its neighbours, assigning it raises no change
        /// notification.
        /// </summary>
        public string StoreVisitId { get; set; }

        public string CustomFormName
        {
            get => _customFormName;
            set { _customFormName = value; OnPropertyChanged(nameof(CustomFormName)); }
        }

        public string CustomFormDetail
        {
            get => _customFormDetail;
            set { _customFormDetail = value; OnPropertyChanged(nameof(CustomFormDetail)); }
        }

        /// <summary>
        /// The custom form strings start empty, not null.
        /// </summary>
        private string _customFormGuid = string.Empty;
        private string _customFormResponseGuid = string.Empty;
        private string _customFormName = string.Empty;
        private string _customFormDetail = string.Empty;

        /// <summary>
        /// Adding items to the list raises nothing for FileUploadName; only assigning a new list
        /// notifies, and then only under FileUploadList's own name.
        /// </summary>
        public List<AttachmentVm> FileUploadList
        {
            get => _fileUploadList;
            set { _fileUploadList = value; OnPropertyChanged(nameof(FileUploadList)); }
        }
        public string FileUploadName
        {
            get
            {
                // A null or empty list gives an empty string, and one file gives that file's
                // DisplayName. More files give FilesPattern filled with the count, for example 3
                // for three files.
                if (FileUploadList == null || FileUploadList.Count == 0)
                {
                    return string.Empty;
                }
                if (FileUploadList.Count == 1)
                {
                    return FileUploadList.FirstOrDefault()?.DisplayName;
                }
                return StringHelper.Format(XFAppStrings.FilesPattern, FileUploadList.Count);
            }
        }
        public ObservableCollection<SubtaskVm> Subtasks
        {
            get => _subtasks;
            set { _subtasks = value; OnPropertyChanged(nameof(Subtasks)); }
        }

        public ObservableCollection<AttachmentVm> Attachments
        {
            get => _attachments;
            set { _attachments = value; OnPropertyChanged(nameof(Attachments)); }
        }

        /// <summary>
        /// This is null when Attachments is empty or has been set to null.
        /// </summary>
        public AttachmentVm FirstAttachment => Attachments?.FirstOrDefault();

        /// <summary>
        /// The collections start empty rather than null, so FileUploadName and FirstAttachment
        /// return their empty cases until items are added.
        /// </summary>
        private List<AttachmentVm> _fileUploadList = new List<AttachmentVm>();

        private ObservableCollection<SubtaskVm> _subtasks = new ObservableCollection<SubtaskVm>();

        private ObservableCollection<AttachmentVm> _attachments = new ObservableCollection<AttachmentVm>();
    }
}
