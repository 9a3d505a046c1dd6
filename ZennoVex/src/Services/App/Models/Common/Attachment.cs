/*
 * Attachment metadata that points either at a remote Url or, when Url is null, at a local file
 * located through an IFileProvider resolved from Splat's Locator. Source returns an explicit value
 * first, then the local path or the Url. Equality compares Key, then FileName, before falling back
 * to the base rules.
 */
using System;
using ZennoVex.Providers.File;
using ZennoVex.Services.App.Models.Common;
using Splat;

namespace ZennoVex.Services.App.Models.Common
{
    public class Attachment : DeferrableEntity
    {
        private string _source;

        public string Url { get; set; }
        public string Key { get; set; }
        public string FileName { get; set; }
        public string DisplayName { get; set; }

        public string Source
        {
            // Order of choice: the explicit _source, then the local path when Url is null, then
            // Url. A local attachment without a FileName yields null.
            get => _source ?? (IsLocal ? LocalFilePath : Url);
            set => _source = value;
        }

        public string CachedSource { get; set; }
        public string ThumbnailUrl { get; set; }
        public string CreatorName { get; set; }
        public string OwningEntityId { get; set; }
        public DateTime? CreationTime { get; set; }
        public string ContentType { get; set; }
        public string FileExtension { get; set; }
        public bool IsImage { get; set; }
        public bool IsPdf { get; set; }
        public string Type { get; set; }
        public string ClientSynchronizationGuid { get; set; }
        [Obsolete] public User User { get; set; }
        [Obsolete] public int Size { get; set; }
        /// <summary>
        /// An attachment counts as local exactly when Url is null; setting Url switches Source over
        /// to it.
        /// </summary>
        public bool IsLocal => Url == null;
        public string LocaleIsoCode { get; set; }

        /// <summary>
        /// Resolves the provider on every read, so each access of Source on a local attachment
        /// queries it again.
        /// </summary>
        private string LocalFilePath
        {
            get
            {
                if (!IsLocal || FileName == null)
                {
                    return null;
                }

                var fileProvider = Locator.Current.GetService<IFileProvider>();

                return fileProvider.GetPathToFileByName(FileName);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is Attachment other)
            {
                // Keys decide when both are set, so two attachments with different keys are
                // unequal even if they share a file name.
                if (other.Key != null && Key != null)
                {
                    return Equals(other.Key, Key);
                }

                // Reached only when a key is missing on either side; file names then decide.
                if (other.FileName != null && FileName != null)
                {
                    return Equals(other.FileName, FileName);
                }
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            if (Key != null)
            {
                return Key.GetHashCode();
            }

            return FileName == null
                ? base.GetHashCode()
                : FileName.GetHashCode();
        }
    }
}
