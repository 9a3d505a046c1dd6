/*
 * Defines a Realm-persisted record for one news item, with its title, description, category,
 * creator, timestamps, counters, image reference and read flag, plus two Realm-managed string
 * lists. Id is the primary key. Nullable members can be stored as null, while CreatorId and IsRead
 * always hold a value and start at 0 and false.
 */
using System;
using System.Collections.Generic;
using Realms;

#pragma warning disable 1591

namespace ZennoVex.Services.Data.Models.News
{
    [Realms.Preserve(AllMembers = true)]
#pragma warning disable RLM0001 // Realm model class is not partial
#pragma warning disable RLM0003 // Indexed Properties
    public class NewsItemData : RealmObject, IData
#pragma warning restore RLM0003 // Indexed Properties
#pragma warning restore RLM0001 // Realm model class is not partial
    {
#pragma warning disable RLM0013 // Realm Object: string id_ { get; set; } should be string id_ { get; set; } = string.Empty;
        /// <summary>
        /// Each stored item needs a distinct Id. Adding a duplicate fails unless the add is done in
        /// update mode.
        /// </summary>
        [PrimaryKey]
        [Preserve]
        public string Id { get; set; }
#pragma warning restore RLM0013 // Realm Object: string id_ { get; set; } should be string id_ { get; set; } = string.Empty;

        [Preserve]
        public string Title { get; set; }

        [Preserve]
        public string Description { get; set; }

        [Preserve]
        public string CategoryId { get; set; }

        [Preserve]
        public string CategoryName { get; set; }

        /// <summary>
        /// Nullable, so an unknown timestamp stays null instead of becoming a default date.
        /// </summary>
        [Preserve]
        public DateTimeOffset? CreatedAt { get; set; }

        [Preserve]
        public DateTimeOffset? UpdatedAt { get; set; }

#pragma warning disable RLM0013 // Realm Object: int creatorId { get; set; } should be int creatorId { get; set; } = 0;
        [Preserve]
        public int CreatorId { get; set; }
#pragma warning restore RLM0013 // Realm Object: int creatorId { get; set; } should be int creatorId { get; set; } = 0;

        [Preserve]
        public string Creator { get; set; }

        /// <summary>
        /// Nullable, so a count of zero can be told apart from a count that was never supplied.
        /// </summary>
        [Preserve]
        public int? ViewsCount { get; set; }

        [Preserve]
        public int? CommentsCount { get; set; }

        [Preserve]
        public string FaceImage { get; set; }

#pragma warning disable RLM0013 // Realm Object: Boolean isRead { get; set; } should be Boolean isRead { get; set; } = false;
        /// <summary>
        /// Non-nullable, so a newly created item reads as unread until this is set inside a write
        /// transaction.
        /// </summary>
        [Preserve]
        public bool IsRead { get; set; }
#pragma warning restore RLM0013 // Realm Object: Boolean isRead { get; set; } should be Boolean isRead { get; set; } = false;

        /// <summary>
        /// Getter-only lists are supplied by Realm. Change their contents within a write
        /// transaction instead of assigning a new list.
        /// </summary>
        [Preserve]
        public IList<string> Keywords { get; }

        [Preserve]
        public IList<string> DescriptionHighlights { get; }
    }
}
