using System;
using System.Collections.Generic;
using Realms;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Models.Common
{
    /// <summary>
    /// AttachmentData model.
    /// </summary>
    public class AttachmentData : RealmObject, IDeferrableData
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the cached source.
        /// </summary>
        public string CachedSource { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail URL.
        /// </summary>
        public string ThumbnailUrl { get; set; }

        /// <summary>
        /// Gets or sets the name of the creator.
        /// </summary>
        public string CreatorName { get; set; }

        /// <summary>
        /// Gets or sets the owning entity.
        /// </summary>
        /// <value>The owning entity.</value>
        [Reference]
        public string OwningEntityId { get; set; }

        /// <summary>
        /// Nullable, so a record without a known creation time keeps null instead of a default
        /// date.
        /// </summary>
        public DateTimeOffset? CreationTime { get; set; }

        public string FileExtension { get; set; }

        public bool IsImage { get; set; }

        public bool IsPdf { get; set; }

        public string ClientSynchronizationGuid { get; set; }
        
        /// <summary>
        /// Local file type.
        /// </summary>
        [Reference]
        public string Type { get; set; }

        /// <summary>
        /// Local file content type.
        /// </summary>
        public string ContentType { get; set; }

		/// <inheritdoc />
		/// <summary>
		/// Indicates that file stored locally until server confirms its successful upload.
		/// </summary>
		public bool IsLocal {
            // Derived only from the stored links: a file counts as local while it has a Source but
            // no server Url yet. Once a Url is assigned it stops being local, even if Source is
            // still set.
            get => Url == null && Source != null;
            // The setter does nothing, so assigning IsLocal has no effect and the value always
            // comes from Url and Source.
            set { }
        }

		/// <summary>
		/// Getter only, so callers change the contents of the list and never replace it.
		/// </summary>
		public IList<string> DeferredActionIds { get; }

        /// <summary>
        /// Stored on its own and not computed from DeferredActionIds, so updating one does not
        /// change the other.
        /// </summary>
        public int DeferredActionsCount { get; set; }
    }
}
