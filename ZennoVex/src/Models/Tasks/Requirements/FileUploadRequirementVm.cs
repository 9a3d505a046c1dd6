/*
 * Keeps the files attached to a file upload requirement and describes them either by one file name
 * or by a localized count. The choice is made on every read, from a user setting fetched through
 * the Splat locator.
 */
using System.Collections.Generic;
using System.Linq;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.Models.Tasks.Requirements
{
    public class FileUploadRequirementVm : RequirementVm
    {
        private IList<AttachmentVm> _attachments = new List<AttachmentVm>();
        public IList<AttachmentVm> Attachments
        {
            get => _attachments;
            set
            {
                _attachments = value;
                OnPropertyChanged(nameof(Attachments));
                OnPropertyChanged(nameof(Description));
            }
        }

        public override string Description
        {
            get
            {
                // Looked up on every read, so the profile service must be registered and its
                // settings present whenever Description is read.
                bool isMultiFileForTaskRequirementEnabled = Locator.Current.GetService<IUserProfileService>().Settings.UserSettings.AllowMultiFilesForTaskRequirements;
                // The name form is used only when the setting is off and there is at most one
                // file. Zero files give an empty string and one file gives its name. Two files
                // give the count form even with the setting off.
                if (!isMultiFileForTaskRequirementEnabled && _attachments.Count <= 1)
                {
                    return this.GetSingleFileDescription();
                }
                return this.GetMultipleFilesDescription();
            }
        }

        private string GetSingleFileDescription()
        {
            var attachment = _attachments.LastOrDefault();
            return attachment == null ? string.Empty : attachment.FileName;
        }

        private string GetMultipleFilesDescription()
        {
            // Otherwise one file takes the singular pattern, and zero or several files take the
            // plural one; for example, 3 files fill FilesPattern with 3.
            if (_attachments.Count == 1)
            {
                return StringHelper.Format(Resources.AppStrings.FilePattern, _attachments.Count);
            }

            return StringHelper.Format(Resources.AppStrings.FilesPattern, _attachments.Count);
        }

        public override TaskRequirementType RequirementType => TaskRequirementType.FileUpload;
    }
}
