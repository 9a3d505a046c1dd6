/*
 * Builds path strings for attachments. GenerateKey joins an attachment's type, owner id, locale
 * code and file name. GetTypeId maps each AttachmentType value to a path segment, and some of
 * those segments embed an entity id.
 */
using System;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Extensions
{
    public static class AttachmentExtension
    {
        /// <summary>
        /// Null parts interpolate as empty text. With Type "tasks", OwningEntityId "42", isoCode
        /// "en" and FileName "a.png", the key is "tasks/42/en-a.png".
        /// </summary>
        public static string GenerateKey(this Attachment attachment, string isoCode)
        {
            return $"{attachment.Type}/{attachment.OwningEntityId}/{isoCode}-{attachment.FileName}";
        }
        
        /// <summary>
        /// Cases that embed entityId yield an empty segment when it is left null, e.g. "tasks/" for
        /// DistributedTask. The remaining cases ignore entityId.
        /// </summary>
        public static string GetTypeId(this AttachmentType type, string entityId = null)
        {
            switch (type)
            {
                case AttachmentType.CorporateTask:
                    return "tasks";
                case AttachmentType.DistributedTask:
                    return $"tasks/{entityId}";
                case AttachmentType.DistributedTaskComment:
                    return $"distributed-tasks/{entityId}/comments";
                case AttachmentType.StoreVisitComment:
                    return $"storevisit-tasks/{entityId}/comments";
                case AttachmentType.CustomFormQuestion:
                    return $"storevisit-tasks/{entityId}/questions";
                case AttachmentType.KnowledgeBaseArticle:
                    return "kb-articles";
                case AttachmentType.CustomFormResponse:
                    return $"custom-forms-responses/{entityId}";
                case AttachmentType.RecurringTask:
                    return $"recurring-tasks";
                case AttachmentType.Ticket:
                    return "support-tickets";
                case AttachmentType.Event:
                    return "calendar-events";
                // Any value not listed above throws, including an undefined number cast to the
                // enum.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
