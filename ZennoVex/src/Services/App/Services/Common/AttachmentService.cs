/*
 * Manages file attachments for entities by combining a local data store, a remote API and a queue
 * of deferred actions. Adding, deleting and moving are not done at once; each is wrapped as a
 * DeferredAction holding a new and an old AttachmentsActionState and queued with a five-day
 * lifetime, while separate methods do the matching local-store and remote-API steps. The
 * synchronize methods fetch server lists through SynchronizeAsync and replace the local rows.
 * Preparing an attachment saves its bytes through IFileProvider, then builds a record with fresh
 * GUIDs and a key derived from the user's ISO code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Providers.File;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Services.Common;
using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;
using MimeTypes;

namespace ZennoVex.Services.App.Services.Common
{
    /// <summary>
    /// The constructor hands the typed data and API services to DeferrableService, and the hiding
    /// properties below cast them back to their attachment-specific interfaces.
    /// </summary>
    internal class AttachmentService : DeferrableService<Attachment, AttachmentData>, IAttachmentService
    {
        /// <summary>
        /// These MIME strings are compared case-insensitively by IsImageAttachment and
        /// IsPdfAttachment. Both "image/jpg" and "image/jpeg" count as images.
        /// </summary>
        public const string AttachType_Png = "image/png";
        public const string AttachType_Jpg = "image/jpg";
        public const string AttachType_Jpeg = "image/jpeg";
        public const string AttachType_Pdf = "application/pdf";

        /// <summary>
        /// Held without a leading dot. PrepareAttachment fills FileExtension from
        /// Path.GetExtension, which keeps the dot (".pdf").
        /// </summary>
        public const string AttachExt_Pdf = "pdf";

        /// <summary>
        /// Pass-throughs of the data service's dataset templates, so callers can reach them through
        /// this service.
        /// </summary>
        public DataSetTemplate AttachmentsByOwningEntityIdAndType => DataService.AttachmentsByOwningEntityIdAndType;

        public DataSetTemplate AttachmentsByOwningEntityId => DataService.AttachmentsByOwningEntityId;

        public DataSetTemplate AttachmentsByEntityType => DataService.AttachmentsByEntityType;

        /// <summary>
        /// Hides the base property with a cast. It works only because the constructor passes an
        /// IAttachmentApiService to the base.
        /// </summary>
        protected new IAttachmentApiService ApiService => (IAttachmentApiService)base.ApiService;

        protected new IAttachmentDataService DataService => (IAttachmentDataService)base.DataService;

        /// <summary>
        /// Resolved from the Splat locator on every access rather than injected, so each use
        /// performs a fresh lookup.
        /// </summary>
        protected IUserProfileService UserProfileService => Splat.Locator.Current.GetService<IUserProfileService>();

        internal AttachmentService(IAttachmentDataService dataService, IAttachmentApiService apiService)
            : base(dataService, apiService)
        {
        }

        /// <summary>
        /// A null content type returns false without throwing. "IMAGE/PNG" matches because the
        /// comparison ignores case.
        /// </summary>
        public static bool IsImageAttachment(string contentType)
        {
            return contentType != null && (string.Compare(contentType, AttachType_Png, StringComparison.InvariantCultureIgnoreCase) == 0 ||
                                           string.Compare(contentType, AttachType_Jpg, StringComparison.InvariantCultureIgnoreCase) == 0 ||
                                           string.Compare(contentType, AttachType_Jpeg, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        public static bool IsPdfAttachment(string contentType)
        {
            return contentType != null && string.Compare(contentType, AttachType_Pdf, StringComparison.InvariantCultureIgnoreCase) == 0;
        }


        /// <summary>
        /// Turns the enum into a type id, scoped by parentEntityId when one is given, and forwards
        /// to the private overload. Note the reordering: entityId becomes the owning entity id.
        /// </summary>
        public async Task<Attachment> PrepareAttachment(AttachmentType type, string fileName, byte[] fileArray, string entityId, string parentEntityId = null)
        {
            return await PrepareAttachment(entityId, fileName, fileArray, type.GetTypeId(parentEntityId));
        }

        public async Task<IList<Attachment>> GetAll(string owningEntityId, string type = null)
        {
            return await RunAsync(async () =>
            {
                return await DataService.GetAll(owningEntityId, type);
            });
        }

        /// <summary>
        /// Stamps every passed attachment with the type id, the owner's UniqueGuid and an Id if it
        /// has none. These changes happen even when nothing ends up queued.
        /// </summary>
        public async Task<DeferredAction<AttachmentsActionState>> AddAttachments(AttachmentType type, IAttachmentsOwner owner, Attachment[] attachments, string parentEntityId = null, bool replace = true)
        {
            return await Task.Run(async () =>
            {
                var hasLocalAttachment = false;

                foreach (var attachment in attachments)
                {
                    attachment.Type = type.GetTypeId(parentEntityId);
                    attachment.OwningEntityId = owner.UniqueGuid;
                    // Once one attachment is local, the flag stays true for the rest of the loop.
                    hasLocalAttachment = hasLocalAttachment || attachment.IsLocal;

                    if (string.IsNullOrEmpty(attachment.Id))
                    {
                        attachment.Id = Guid.NewGuid().ToString();
                    }
                }

                // If no attachment is local, there is nothing to upload, so nothing is queued and
                // the caller gets null.
                if (!hasLocalAttachment)
                {
                    return null;
                }

                // The same AttachmentOwner instance is shared by the new state and the old state.
                var attachmentOwner = new AttachmentOwner(owner);

                // Passing a null type fetches the owner's attachments of every type for the
                // old-state snapshot, not only those of this type.
                var oldAttachments = await DataService.GetAll(owner.UniqueGuid, null);

                var deferredAttachments = new DeferredAction<AttachmentsActionState>
                {
                    NewState = new AttachmentsActionState
                    {
                        Owner = attachmentOwner,
                        AttachmentType = type,
                        Attachments = attachments.ToList(),
                        Replace = replace
                    },
                    OldState = new AttachmentsActionState
                    {
                        Owner = attachmentOwner,
                        AttachmentType = type,
                        Attachments = oldAttachments
                    },
                    Type = DeferredActionType.AttachmentsUpload,
                    Replaceable = true
                };

                // 5L * 24 * 60 * 60 = 432000, which is five days counted in seconds. The L suffix
                // makes the product a long.
                return await DeferredActionService.EnqueueDeferredAction(deferredAttachments, 5L * 24 * 60 * 60);
            });
        }

        public async Task<DeferredAction<AttachmentsActionState>> DeleteAttachments(AttachmentType type, IAttachmentsOwner owner, Attachment[] attachments, bool replace = false)
        {
            // An empty or null array returns null before any thread-pool work or lookup runs.
            if (attachments == null || attachments.Length == 0)
            {
                return null;
            }

            return await Task.Run(async () =>
            {
                var attachmentOwner = new AttachmentOwner(owner);

                var oldAttachments = await DataService.GetAll(owner.UniqueGuid, null);

                var deferredAttachments = new DeferredAction<AttachmentsActionState>
                {
                    NewState = new AttachmentsActionState
                    {
                        Owner = attachmentOwner,
                        AttachmentType = type,
                        Attachments = attachments.ToList(),
                        OnlyRemote = replace,
                        Replace = replace
                    },
                    OldState = new AttachmentsActionState
                    {
                        Owner = attachmentOwner,
                        AttachmentType = type,
                        Attachments = oldAttachments
                    },
                    Type = DeferredActionType.AttachmentsDelete,
                    Replaceable = true
                };

                return await DeferredActionService.EnqueueDeferredAction(deferredAttachments, 5L * 24 * 60 * 60);
            });
        }

        /// <summary>
        /// Uploads only the attachments marked IsLocal. Once the server accepts them, the local
        /// files and rows are removed and the server copies are stored in their place.
        /// </summary>
        public async Task<IList<Attachment>> UploadAttachments(Attachment[] attachments, string entityId = null, OnApiStateChangedDelegate apiStateChangedDelegate = null, string containerEntityId = null, TtEntityType containerEntityType = TtEntityType.Unknown)
        {
            var localAttachments = new List<Attachment>();

            foreach (var attachment in attachments)
            {
                if (attachment.IsLocal)
                {
                    localAttachments.Add(attachment);
                }
            }

            // The ISO code is read before the empty check, so the profile lookup happens even when
            // nothing is uploaded.
            var isoCode = UserProfileService.GetUserIsoCode();

            if (localAttachments.Count == 0)
            {
                return new List<Attachment>();
            }

            // SynchronizeAsync receives two delegates. The first makes the API call. The second
            // stores the server result and returns the DataSetId of the changed rows.
            return await SynchronizeAsync(() => ApiService.UploadAttachments(entityId, isoCode, localAttachments.ToArray(), containerEntityId, containerEntityType),
                async (serverAttachments) =>
                {
                    DataSetId deletedDataSetId = null;

                    // Local temp files and rows are removed only when the server returned a list.
                    // The server list is then inserted in either case.
                    if (serverAttachments != null)
                    {
                        foreach (var local in localAttachments)
                        {
                            try
                            {
                                // Each file deletion runs on the thread pool, and its exception is
                                // swallowed. A file that fails to delete therefore does not stop
                                // the remaining deletions or the row cleanup.
                                await Task.Run(() =>
                                {
                                    return Splat.Locator.Current.GetService<IFileProvider>().DeleteFile(local.Source);
                                });
                            }
                            catch (Exception){}
                        }

                        deletedDataSetId = await DataService.DeleteAll(localAttachments);
                    }

                    var dataSetId = await DataService.InsertAll(serverAttachments);

                    // Merging makes the returned id cover both the inserted rows and the deleted
                    // rows.
                    if (deletedDataSetId != null)
                    {
                        dataSetId = dataSetId.Merge(deletedDataSetId);
                    }

                    return dataSetId;
                }, apiStateChangedDelegate, "UploadAttachments");
        }

        public async Task DeleteAllLocal(IList<Attachment> attachments)
        {
            await UpdateDataAsync(DataService.DeleteAll, attachments);
        }

        public async Task<bool> DeleteAllRemote(IList<Attachment> attachments, OnApiStateChangedDelegate apiStateChangedDelegate = null)
        {
            // Only each attachment's Key is sent. The Select is lazy, so the keys are enumerated
            // when the API service reads them.
            return await CallApiAsync(async () => await ApiService.DeleteAll(attachments.Select(x => x.Key)), apiStateChangedDelegate);
        }

        public async Task<Attachment> GetBySynchronizationGuid(string synchronizationGuid)
        {
            return await RunAsync(async () =>
            {
                return await DataService.GetBySynchronizationGuid(synchronizationGuid);
            });
        }

        /// <summary>
        /// Reuses the synchronize pipeline for an in-memory list by wrapping it as an
        /// already-completed API response. No network call is made.
        /// </summary>
        public async Task ReplaceAllCustomFormAttachments(List<Attachment> allAnswersAttachments, List<string> owningEntityIds)
        {
            if (allAnswersAttachments == null || owningEntityIds == null)
            {
                return;
            }

            await SynchronizeAsync(() => Task.FromResult(new ResponseMetaData<List<Attachment>> { Response = allAnswersAttachments }),
                async (attachments) =>
                {
                    // Along with the owning ids, this passes the non-null
                    // ClientSynchronizationGuid values of the incoming list. The delete's
                    // DataSetId is merged with the insert's.
                    var deletedDataSetId = await DataService.DeleteAllByOwningEntityIds(owningEntityIds, allAnswersAttachments.Select(x => x.ClientSynchronizationGuid).Where(x => x != null).ToList());

                    return (await DataService.InsertAll(attachments)).Merge(deletedDataSetId);
                });
        }

        public async Task<IList<Attachment>> GetAllByOwningEntityIds(IEnumerable<string> owningEntityIds)
        {
            return await RunAsync(() => DataService.GetAllByOwningEntityIds(owningEntityIds));
        }

        public async Task<Attachment> UploadEventAttachment(string owningEntityId, string fileName, byte[] fileArray)
        {
            // Sends the bytes straight to the API. Nothing is saved locally and nothing is queued.
            return await CallApiAsync(async () => await ApiService.UploadEventAttachment(owningEntityId, fileName, fileArray));
        }

        public async Task<Attachment> UploadTicketAttachment(string owningEntityId, string fileName, byte[] fileArray)
        {
            return await CallApiAsync(async () => await ApiService.UploadTicketAttachment(owningEntityId, fileName, fileArray));
        }

        public async Task ReplaceAll(IList<Attachment> attachments, string owningEntityId, string type = null)
        {
            await UpdateDataAsync((list) => DataService.ReplaceAll(list, owningEntityId, type), attachments);
        }

        /// <summary>
        /// Queues a copy action from one entity to another. It does this only if at least one
        /// attachment exists locally for the source; otherwise it returns null. Unlike add and
        /// delete, the action is not marked Replaceable.
        /// </summary>
        public async Task<DeferredAction<AttachmentsActionState>> MoveAttachments(string fromEntityId, string toEntityId, string fromEntityType = null, string toEntityType = null)
        {
            return await Task.Run(async () =>
            {
                var attachment = await RunAsync(() => DataService.GetFirst(fromEntityId, fromEntityType));

                if (attachment == null)
                {
                    return null;
                }

                // The first attachment found supplies any missing type. For example, with both
                // types null and the first row's Type "X", both states get "X".
                fromEntityType ??= attachment.Type;
                toEntityType ??= attachment.Type;

                var deferredAttachments = new DeferredAction<AttachmentsActionState>
                {
                    NewState = new AttachmentsActionState
                    {
                        Owner = new AttachmentOwner { UniqueGuid = toEntityId },
                        Type = toEntityType
                    },
                    OldState = new AttachmentsActionState
                    {
                        Owner = new AttachmentOwner { UniqueGuid = fromEntityId },
                        Type = fromEntityType
                    },
                    Type = DeferredActionType.AttachmentsCopy
                };

                return await DeferredActionService.EnqueueDeferredAction(deferredAttachments, 5L * 24 * 60 * 60);
            });
        }

        public async Task MoveAttachmentsLocal(AttachmentsActionState oldState, AttachmentsActionState newState)
        {
            // Reads the old owner's rows of the old type. The UpdateDataAsync call below then
            // reassigns them to the new owner and type and writes them with InsertAll.
            var localAttachments = await RunAsync(() => DataService.GetAll(oldState.Owner.UniqueGuid, oldState.Type));

            await UpdateDataAsync(async (localAttachments) =>
            {
                foreach (var x in localAttachments)
                {
                    x.OwningEntityId = newState.Owner.UniqueGuid;
                    x.Type = newState.Type;
                }

                return await DataService.InsertAll(localAttachments);
            }, localAttachments);
        }

        public async Task<bool> MoveAttachmentsRemote(string fromEntityId, string fromEntityType, string toEntityId, string toEntityType, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            return await CallApiAsync(async () => await ApiService.MoveAttachments(fromEntityId, fromEntityType, toEntityId, toEntityType), apiStateChangedDelegate);
        }

        public async Task<IList<Attachment>> SynchronizeAllAsync(AttachmentType attachmentType, string owningEntityId, string parentId = null, Language primaryLanguage = null)
        {
            var type = attachmentType.GetTypeId(parentId);

            // Fetches the server list, narrows it to one language, drops anything that is pending
            // deletion, then replaces the local rows for this owner and type.
            return await SynchronizeAsync(async () => await ApiService.GetAttachments(owningEntityId, type),
                async (attachments) =>
                {
                    attachments = GetTranslatedAttachments(attachments, primaryLanguage);

                    // Every queued AttachmentsDelete action is consulted, whatever its owner. This
                    // keeps attachments deleted offline from being written back by the sync.
                    var attachmentsDeferredActions = await DeferredActionService.GetAllByStrategyId<AttachmentsActionState>(DeferredActionType.AttachmentsDelete.ToStrategyId());

                    if (attachmentsDeferredActions != null && attachmentsDeferredActions.Count > 0)
                    {
                        var ignoreAttachments = attachmentsDeferredActions.SelectMany(action => action.NewState.Attachments);

                        // Except relies on Attachment's own equality to match server items against
                        // queued ones.
                        attachments = attachments.Except(ignoreAttachments).ToList();
                    }

                    return await DataService.ReplaceAll(attachments, owningEntityId, type, false);
                });
        }

        public async Task<IList<Attachment>> SynchronizeAllAsync(AttachmentType attachmentType, string parentId = null, params string[] owningEntityIds)
        {
            // With no owning ids, params produces an empty array, so this returns null. An
            // explicit null array passes the check, because null?.Length == 0 is false.
            if (owningEntityIds?.Length == 0)
            {
                return null;
            }

            var type = attachmentType.GetTypeId(parentId);

            return await SynchronizeAsync(async () => await ApiService.GetAttachments(owningEntityIds, type),
                async (attachments) => await DataService.ReplaceAll(attachments, null, type, false));
        }

        /// <summary>
        /// Takes a raw type string instead of an AttachmentType. Like the overload above, it
        /// replaces with a null owning id, even though owningEntityId is used for the fetch.
        /// </summary>
        public async Task<IList<Attachment>> SynchronizeAllAsync(string type, string owningEntityId)
        {
            return await SynchronizeAsync(async () => await ApiService.GetAttachments(owningEntityId, type),
                async (attachments) => await DataService.ReplaceAll(attachments, null, type, false));
        }

        [Obsolete]
        public async Task<Attachment> UploadDistrTaskCommentAttachment(string owningEntityId, string commentGuid, string fileName, byte[] fileArray)
        {
            // The comment GUID becomes the owning entity, and owningEntityId only scopes the type
            // id. The upload then runs immediately, not through the queue.
            var attachment = await RunAsync(async () =>
            {
                return await PrepareAttachment(commentGuid, fileName, fileArray, AttachmentType.DistributedTaskComment.GetTypeId(owningEntityId));
            });

            var attachments = await UploadAttachments(new[] { attachment }, commentGuid);

            return attachments?.FirstOrDefault();
        }

        [Obsolete]
        public async Task<Attachment> UploadStoreVisitCommentAttachment(string owningEntityId, string commentGuid, string fileName, byte[] fileArray)
        {
            var attachment = await RunAsync(async () =>
            {
                return await PrepareAttachment(commentGuid, fileName, fileArray, AttachmentType.StoreVisitComment.GetTypeId(owningEntityId));
            });

            var attachments = await UploadAttachments(new[] { attachment }, commentGuid);

            return attachments?.FirstOrDefault();
        }

        /// <summary>
        /// Builds the attachment, queues it through AddAttachments under a Comment that carries
        /// only the GUID, and returns the prepared record. It does not wait for the upload and
        /// ignores the queued action.
        /// </summary>
        public async Task<Attachment> UploadStoreVisitCommentAttachmentAsDeferred(string owningEntityId, string commentGuid, string fileName, byte[] fileArray)
        {
            var attachment = await RunAsync(async () =>
            {
                return await PrepareAttachment(commentGuid, fileName, fileArray, AttachmentType.StoreVisitComment.GetTypeId(owningEntityId));
            });

            await AddAttachments(AttachmentType.StoreVisitComment, new Comment { UniqueGuid = commentGuid }, new[] { attachment }, owningEntityId);

            return attachment;
        }

        [Obsolete]
        public async Task<IList<Attachment>> LoadPredistributedTaskGalleryAttachmentsAsync(string entityId)
        {
            // Fetches straight from the API. The result is returned to the caller and is not
            // stored locally.
            return await CallApiAsync(async () => await ApiService.GetGalleryAttachments(AttachmentType.DistributedTask.GetTypeId(entityId)));
        }

        [Obsolete]
        public async Task<IList<Attachment>> LoadKnowledgeBaseAttachments(string owningEntityId)
        {
            return await CallApiAsync(async () => await ApiService.GetAttachments(owningEntityId, AttachmentType.KnowledgeBaseArticle.GetTypeId()));
        }

        [Obsolete]
        public async Task<IList<Attachment>> LoadDistributedTaskCommentAttachments(string owningEntityId)
        {
            return await CallApiAsync(async () => await ApiService.GetGalleryAttachments(AttachmentType.DistributedTaskComment.GetTypeId(owningEntityId)));
        }

        /// <summary>
        /// Returns null when the owning id or file name is blank or the bytes are null. If saving
        /// the file fails, the error is tracked and an info toast is shown, but the attachment
        /// record is still built and returned.
        /// </summary>
        private async Task<Attachment> PrepareAttachment(string owningEntityId, string fileName, byte[] fileArray, string type)
        {
            return await RunAsync(async () =>
            {
                if (string.IsNullOrWhiteSpace(owningEntityId) || string.IsNullOrWhiteSpace(fileName) || fileArray == null)
                {
                    return null;
                }

                try
                {
                    await Task.Run(async () => await Splat.Locator.Current.GetService<IFileProvider>().SaveFile(fileName, fileArray));
                }
                catch (Exception ex)
                {
                    ex.TrackError();
                    StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Info);
                }

                return PrepareAttachment(owningEntityId, fileName, type);
            });
        }

        /// <summary>
        /// Builds metadata only; it saves no file. For example, "photo.png" gives the extension
        /// ".png", which maps to "image/png", so IsImage is true and IsPdf is false.
        /// </summary>
        public Attachment PrepareAttachment(string owningEntityId, string fileName, string type)
        {
            var fileExtension = Path.GetExtension(fileName);
            var contentType = MimeTypeMap.GetMimeType(fileExtension);

            // Id and ClientSynchronizationGuid are two separate new GUIDs. CreationTime uses local
            // time, not UTC.
            var attachment = new Attachment()
            {
                OwningEntityId = owningEntityId,
                FileName = fileName,
                DisplayName = fileName,
                Type = type,
                CreatorName = UserProfileService.Profile.Name,
                CreationTime = DateTime.Now,
                ContentType = contentType,
                ClientSynchronizationGuid = Guid.NewGuid().ToString(),
                FileExtension = fileExtension,
                IsImage = IsImageAttachment(contentType),
                IsPdf = IsPdfAttachment(contentType),
                Id = Guid.NewGuid().ToString()
            };

            // The key is generated only after all fields are set, because GenerateKey is called on
            // the finished object together with the current user's ISO code.
            attachment.Key = attachment.GenerateKey(UserProfileService.GetUserIsoCode());

            return attachment;
        }

        /// <summary>
        /// Picks one language from a list. It prefers the user's ISO code, then the primary
        /// language (or the user's default language when none is given), and otherwise returns the
        /// list unchanged. With user "de" and primary "en": [de, en] gives [de], [en, fr] gives
        /// [en], and [fr] gives [fr].
        /// </summary>
        private IList<Attachment> GetTranslatedAttachments(IList<Attachment> attachments, Language primaryLanguage)
        {
            if (attachments == null)
            {
                return null;
            }

            if (attachments.Count == 0)
            {
                return attachments;
            }

            var userIsoCode = UserProfileService.GetUserIsoCode();
            // A null primaryLanguage falls back to the profile's default ISO code rather than
            // skipping the second step.
            var primaryIsoCode = primaryLanguage != null ? primaryLanguage.IsoCode : UserProfileService.GetDefaultUserIsoCode();

            IList<Attachment> localAttachments = new List<Attachment>();

            localAttachments = attachments.Where(x => x.LocaleIsoCode == userIsoCode).ToList();

            if (localAttachments.Any())
            {
                return localAttachments;
            }

            localAttachments = attachments.Where(x => x.LocaleIsoCode == primaryIsoCode).ToList();

            if (localAttachments.Any())
            {
                return localAttachments;
            }

            // No item matched either code, so the full list is kept rather than returning nothing.
            return attachments;
        }
    }
}
