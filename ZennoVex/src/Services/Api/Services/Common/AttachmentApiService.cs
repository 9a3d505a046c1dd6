/*
 * Builds HTTP requests for attachment and media-asset endpoints and turns their replies into
 * ResponseMetaData results for callers. The single uploads send a byte array as one multipart
 * "files" part. The batch upload reads each attachment's stream through the IFileProvider resolved
 * from Splat and adds form fields that describe the owning entity. Each request is built inside a
 * factory lambda that is passed to one of the base ApiService RunApiCall variants, whose type
 * arguments name the reply DTO and, for the Selnerio variant, the returned app model. Deleting,
 * listing and moving send DTO bodies or query-string parameters instead of multipart content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Providers.File;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using Splat;

namespace ZennoVex.Services.Api.Services.Common
{
    internal class AttachmentApiService : ApiService, IAttachmentApiService
    {
        /// <summary>
        /// Form field names used only by the batch upload to describe the owning entity, its
        /// container and the locale; each value is sent as a plain string part.
        /// </summary>
        public const string EntityTypeKey = "EntityType";
        public const string EntityIdKey = "EntityId";
        public const string ContainerEntityTypeKey = "ContainerObjectType";
        public const string ContainerEntityIdKey = "ContainerObjectId";
        public const string LocaleIsoCode = "LocaleIsoCode";

        /// <summary>
        /// Every file part gets the "files" name, a form-data disposition and an image/jpeg content
        /// type, whatever bytes the file actually holds.
        /// </summary>
        public const string FilesKey = "files";
        public const string FormDataContentType = "form-data";
        public const string ImageJpegContentType = "image/jpeg";
        public const string ClientSynchronizationGuid = "Client-Synchronization-Guid";
        public string AccessToken { get; set; }

        /// <summary>
        /// All keys go in one request, and the sequence is copied into a list first. If the
        /// response or its Data is missing, the result is false rather than an exception, and
        /// ApiStateData may then be null.
        /// </summary>
        public async Task<ResponseMetaData<bool>> DeleteAll(IEnumerable<string> keys)
        {
            var response = await RunApiCallCustom<BaseSelnerioResponseDto<bool>>(() =>
                RestWebServiceExtensions.CreatePostRequest("core/services/media/asset/deleteall").AddBody(new SelnerioDeleteAttachmentDto { Keys = keys.ToList() }));
            return new ResponseMetaData<bool>
            {
                ApiStateData = response?.ApiStateData,
                Response = response?.Response?.Data ?? false
            };
        }

        /// <summary>
        /// Sends the bytes as a single multipart part. Only element 0 of the returned list is
        /// mapped, and if any link in the response chain is null, the mapper receives null.
        /// </summary>
        public async Task<ResponseMetaData<Attachment>> UploadEventAttachment(string owningEntityId, string fileName, byte[] fileArray)
        {
            var requestContent = new MultipartFormDataContent();
            var attachmentContent = new ByteArrayContent(fileArray);
            attachmentContent.Headers.ContentDisposition = new ContentDispositionHeaderValue(FormDataContentType)
            {
                FileName = fileName,
                Name = FilesKey,
            };
            attachmentContent.Headers.ContentType = MediaTypeHeaderValue.Parse(ImageJpegContentType);
            requestContent.Add(attachmentContent);
            
            // The owning id fills the {0} placeholder in the route, and the list of attachments is
            // read from the Data of the wrapper DTO.
            var response = await RunApiCallCustom<BaseResponseDto<IList<AttachmentDto>>>(() => RestWebServiceExtensions.CreatePostRequest("api/events/{0}/attachments", owningEntityId).AddBody(requestContent));
            return new ResponseMetaData<Attachment>
            {
                ApiStateData = response?.ApiStateData,
                Response = Mapper.Map<AttachmentDto, Attachment>(response?.Response?.Data?[0])
            };
        }

        /// <summary>
        /// Same multipart shape as the event upload, but RunApiCall returns the model list directly
        /// as Response, so there is no Data to unwrap.
        /// </summary>
        public async Task<ResponseMetaData<Attachment>> UploadTicketAttachment(string owningEntityId, string fileName, byte[] fileArray)
        {
            var requestContent = new MultipartFormDataContent();
            var attachmentContent = new ByteArrayContent(fileArray);
            attachmentContent.Headers.ContentDisposition = new ContentDispositionHeaderValue(FormDataContentType)
            {
                FileName = fileName,
                Name = FilesKey,
            };
            attachmentContent.Headers.ContentType = MediaTypeHeaderValue.Parse(ImageJpegContentType);
            requestContent.Add(attachmentContent);
            
            var response = await RunApiCall<IList<ZennoVexApiModelsAttachmentModel>>(() => RestWebServiceExtensions.CreatePostRequest("api/tickets/{0}/attachments", owningEntityId).AddBody(requestContent));
            return new ResponseMetaData<Attachment>
            {
                ApiStateData = response.ApiStateData,
                Response = Mapper.Map<ZennoVexApiModelsAttachmentModel, Attachment>(response.Response?[0])
            };
        }

        public async Task<ResponseMetaData<IList<Attachment>>> UploadAttachments(string entityId, string isoCode, Attachment[] attachments, string containerEntityId = null, TtEntityType containerEntityType = TtEntityType.Unknown)
        {
            // A null array makes this comparison false, yet it still ends in null below, because
            // the first-item lookup then yields no type.
            if (attachments?.Length == 0)
            {
                return null;
            }
            // The whole batch is sent under the type of the first attachment. For example,
            // attachments typed A and B are both posted with EntityType A.
            var entityType = attachments?.FirstOrDefault()?.Type;
            if (entityType is null)
            {
                return null; 
            }
            // The enum name of containerEntityType is sent as text, so callers that pass no
            // container send "Unknown".
            var requestContent = new MultipartFormDataContent
            {
                { new StringContent( entityType), EntityTypeKey },
                { new StringContent( entityId), EntityIdKey },
                { new StringContent( containerEntityType.ToString()), ContainerEntityTypeKey },
                { new StringContent( isoCode), LocaleIsoCode }
            };
            // The container id part is left out entirely when it is not given, rather than being
            // sent empty.
            if (containerEntityId != null)
            {
                requestContent.Add(new StringContent(containerEntityId), ContainerEntityIdKey);
            }

            // Stays true until at least one file part is added. A batch whose streams are all
            // null, or all fail, returns null without calling the server.
            var attachmentsNotUploaded = true;
            foreach (var attachment in attachments)
            {
                // Each attachment has its own try block, so a failing one is logged and skipped
                // while the rest are still added. A null stream is skipped without logging.
                try
                {
                    var stream = Locator.Current.GetService<IFileProvider>().GetStreamByFileUrl(attachment.Source);
                    if (stream is null) continue;
                    var attachmentContent = new StreamContent(stream);
                    attachmentContent.Headers.ContentDisposition = new ContentDispositionHeaderValue(FormDataContentType)
                    {
                        FileName = attachment.FileName,
                        Name = FilesKey,
                    };
                    // The client sync guid travels as a header on each file part, so the server
                    // can match each uploaded file to the attachment that sent it.
                    attachmentContent.Headers.Add(ClientSynchronizationGuid, attachment.ClientSynchronizationGuid);
                    attachmentContent.Headers.ContentType = MediaTypeHeaderValue.Parse(ImageJpegContentType);
                    requestContent.Add(attachmentContent, FilesKey);
                    attachmentsNotUploaded = false;
                }
                catch (Exception e)
                {
                    e.TrackError("[UploadAttachments] Fault populating MultipartFormDataContent");
                }
            }

            if (attachmentsNotUploaded)
            {
                return null;
            }
            // All file parts and the entity fields go in one POST, and the returned Selnerio DTOs
            // come back as a list of Attachment.
            return await RunApiCallSelnerio<IList<SelnerioAttachmentDto>, IList<Attachment>>(() => RestWebServiceExtensions.CreatePostRequest("core/services/media/asset/upload").AddBody(requestContent));
        }

        /// <summary>
        /// Lists assets by entity type alone, with no entity id filter.
        /// </summary>
        public async Task<ResponseMetaData<IList<Attachment>>> GetGalleryAttachments(string entityType)
        {
            return await RunApiCallSelnerio<IList<SelnerioAttachmentDto>, IList<Attachment>>(() => RestWebServiceExtensions.CreateGetRequest("/core/services/media/asset/list?EntityType={0}", entityType));
        }
        /// <summary>
        /// Both the id and the type are placed in the query string, in that order.
        /// </summary>
        public async Task<ResponseMetaData<IList<Attachment>>> GetAttachments(string owningEntityId, string entityType)
        {
            return await RunApiCallSelnerio<IList<SelnerioAttachmentDto>, IList<Attachment>>(() => RestWebServiceExtensions.CreateGetRequest("core/services/media/asset/list?EntityId={0}&EntityType={1}", owningEntityId, entityType));
        }
        /// <summary>
        /// Many ids of a single entity type go in a POST body instead of the query string.
        /// </summary>
        public async Task<ResponseMetaData<IList<Attachment>>> GetAttachments(string[] owningEntityIds, string entityType)
        {
            return await RunApiCallSelnerio<IList<SelnerioAttachmentDto>, IList<Attachment>>(() => RestWebServiceExtensions.CreatePostRequest("/core/services/media/asset/ListAssetsOneEntityTypeMultipleEntityIds").AddBody(new MultipleOwningEntityIdsDto
            {
                EntityIds = owningEntityIds,
                EntityType = entityType
            }));
        }
        /// <summary>
        /// A move is a server-side copy with DeleteSource set, so the source assets are removed
        /// after the copy. The bool result comes from RunApiCallHasResponse.
        /// </summary>
        public async Task<ResponseMetaData<bool>> MoveAttachments(string fromEntityId, string fromEntityType, string toOwningEntityId, string toEntityType)
        {
            return await RunApiCallHasResponse(() => RestWebServiceExtensions.CreatePostRequest("core/services/media/asset/copyAll").AddBody(new AttachmentCopyDto
            {
                FromEntityId = fromEntityId,
                FromEntityType = fromEntityType,
                ToEntityId = toOwningEntityId,
                ToEntityType = toEntityType,
                DeleteSource = true
            }));
        }
    }
}
