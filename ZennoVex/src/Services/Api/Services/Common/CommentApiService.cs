/*
 * Sends and reads comments for several kinds of owning record over REST, choosing the endpoint by
 * CommentType. The public dispatchers AddOrUpdateComment, GetAll and DeleteComment switch on the
 * type and call one private helper per endpoint. Each helper builds its request inside a factory
 * lambda and hands it to the inherited RunApiCall or RunApiCallCustom. Ticket, knowledge base and
 * news posts return the caller's own comment with the call state attached, while task and store
 * visit posts return the server's reply.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tickets.Extended;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    internal class CommentApiService : ApiService, ICommentApiService
    {
        /// <summary>
        /// Every branch issues a POST, so an existing comment is sent the same way as a new one.
        /// owningEntityId becomes the first path segment of the chosen endpoint, and a type with no
        /// case throws ArgumentOutOfRangeException.
        /// </summary>
        public async Task<ResponseMetaData<Comment>> AddOrUpdateComment(CommentType type, Comment comment, string owningEntityId, string groupId = null)
        {
            switch (type)
            {
                case CommentType.StoreVisit:
                    // A store visit comment with a group id goes to the question comment endpoint
                    // instead. For example, owningEntityId "sv1" with groupId "g2" posts to
                    // api/storevisits/sv1/g2/questioncomments, while a null or empty groupId posts
                    // to api/storevisits/sv1/comments.
                    return string.IsNullOrEmpty(groupId) ? (await AddStoreVisitComment(owningEntityId, comment)) : (await AddCustomFormQuestionComment(owningEntityId, groupId, comment));
                case CommentType.KnowledgeBase:
                    return await AddKnowledgeBaseComment(owningEntityId, comment);
                case CommentType.DistributedTask:
                    return await AddDistributedTaskComment(owningEntityId, comment);
				case CommentType.QuickTask:
					return await AddQuickTaskComment(owningEntityId, comment);
                case CommentType.Ticket:
                    return await AddTicketComment(owningEntityId, comment);
                case CommentType.News:
                    return await AddNewsComment(owningEntityId, comment);
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Ticket comments are mapped to TicketCommentSubmissionDto. The string reply of
        /// RunApiCallCustom is dropped and only its ApiStateData is kept. Response is the same
        /// Comment instance that was passed in, so nothing from the server's reply reaches the
        /// caller beyond the call state.
        /// </summary>
        private async Task<ResponseMetaData<Comment>> AddTicketComment(string ticketId, Comment comment)
        {
            var result = await RunApiCallCustom<string>(() =>
            {
                var mappedComment = Mapper.Map<Comment, TicketCommentSubmissionDto>(comment);
                return RestWebServiceExtensions.CreatePostRequest("api/tickets/{0}/comments", ticketId).AddBody(mappedComment);
            });

            return new ResponseMetaData<Comment>
            {
                ApiStateData = result.ApiStateData,
                Response = comment
            };
        }

        /// <summary>
        /// This follows the same pattern as AddTicketComment, but the comment is mapped to
        /// CommentRequest and posted under api/articles.
        /// </summary>
        private async Task<ResponseMetaData<Comment>> AddKnowledgeBaseComment(string id, Comment comment)
        {
            var result = await RunApiCallCustom<string>(() =>
            {
                var mappedComment = Mapper.Map<Comment, CommentRequest>(comment);
                return RestWebServiceExtensions.CreatePostRequest("api/articles/{0}/comments", id).AddBody(mappedComment);
            });

            return new ResponseMetaData<Comment>
            {
                ApiStateData = result.ApiStateData,
                Response = comment
            };
        }

        private async Task<ResponseMetaData<Comment>> AddNewsComment(string id, Comment comment)
        {
            // The mapping runs here, before RunApiCallCustom is entered, unlike the sibling
            // helpers that map inside the lambda, so a mapping failure is thrown from this method
            // itself.
            var request = Mapper.Map<Comment, CommentRequest>(comment);

            var result = await RunApiCallCustom<string>(() =>
            {
                return RestWebServiceExtensions.CreatePostRequest("api/newsarticles/{0}/comments", id).AddBody(request);
            });

            return new ResponseMetaData<Comment>
            {
                ApiStateData = result.ApiStateData,
                Response = comment
            };
        }

        /// <summary>
        /// The comment is posted to the question comment endpoint keyed by both the store visit id
        /// and secondaryId, which AddOrUpdateComment fills from groupId. The reply is typed as
        /// ZennoVexApiModelsTasksTaskHistoryModel and returned as a Comment, so the result comes
        /// from the server.
        /// </summary>
        private async Task<ResponseMetaData<Comment>> AddCustomFormQuestionComment(string storeVisitId, string secondaryId, Comment comment)
        {
            return await RunApiCall<ZennoVexApiModelsTasksTaskHistoryModel, Comment>(() =>
            {
                var mappedComment = Mapper.Map<Comment, ZennoVexApiModelsTicketsActionsAddCommentModel>(comment);
                return RestWebServiceExtensions.CreatePostRequest("api/storevisits/{0}/{1}/questioncomments", storeVisitId, secondaryId).AddBody(mappedComment);
            });
        }

        /// <summary>
        /// This uses the same request model and reply type as the store visit helpers. The id named
        /// storeVisitId here is placed into api/distributedtasks/{0}/comments.
        /// </summary>
        private async Task<ResponseMetaData<Comment>> AddDistributedTaskComment(string storeVisitId, Comment comment)
        {
            return await RunApiCall<ZennoVexApiModelsTasksTaskHistoryModel, Comment>(() =>
            {
                var mappedComment = Mapper.Map<Comment, ZennoVexApiModelsTicketsActionsAddCommentModel>(comment);
                return RestWebServiceExtensions.CreatePostRequest("api/distributedtasks/{0}/comments", storeVisitId).AddBody(mappedComment);
            });
        }

		/// <summary>
		/// QuickTask comments are posted under api/teamtasks, the same resource GetTaskComments
		/// reads for both QuickTask and DistributedTask.
		/// </summary>
		private async Task<ResponseMetaData<Comment>> AddQuickTaskComment(string storeVisitId, Comment comment)
		{
			return await RunApiCall<ZennoVexApiModelsTasksTaskHistoryModel, Comment>(() =>
			{
				var mappedComment = Mapper.Map<Comment, ZennoVexApiModelsTicketsActionsAddCommentModel>(comment);
				return RestWebServiceExtensions.CreatePostRequest("api/teamtasks/{0}/comments", storeVisitId).AddBody(mappedComment);
			});
		}

		private async Task<ResponseMetaData<Comment>> AddStoreVisitComment(string storeVisitId, Comment comment)
        {
            return await RunApiCall<ZennoVexApiModelsTasksTaskHistoryModel, Comment>(() =>
            {
                var mappedComment = Mapper.Map<Comment, ZennoVexApiModelsTicketsActionsAddCommentModel>(comment);
                return RestWebServiceExtensions.CreatePostRequest("api/storevisits/{0}/comments", storeVisitId).AddBody(mappedComment);
            });
        }

        /// <summary>
        /// Store visit comments are read here rather than through GetAll, which has no StoreVisit
        /// case and throws for it. The server's list of task history models is returned as a list
        /// of Comment.
        /// </summary>
        public async Task<ResponseMetaData<IList<Comment>>> GetStoreVisitComments(string id)
        {
            return await RunApiCall<IList<ZennoVexApiModelsTasksTaskHistoryModel>, IList<Comment>>(() =>
            {
                return RestWebServiceExtensions.CreateGetRequest("api/storevisits/{0}/comments", id);
            });
        }

        /// <summary>
        /// Only store visit comments can be deleted; every other type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public async Task<ResponseMetaData<SuccessOperationDto>> DeleteComment(CommentType type, string commentId, string owningEntityId)
        {
            switch (type)
            {
                case CommentType.StoreVisit:
                    return await DeleteStoreVisitComment(commentId, owningEntityId);
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// The arguments arrive as commentId then storeVisitId, but the path takes them the other
        /// way round. For example, commentId "c7" and storeVisitId "sv1" give DELETE
        /// api/storevisits/sv1/comments/c7.
        /// </summary>
        public async Task<ResponseMetaData<SuccessOperationDto>> DeleteStoreVisitComment(string commentId, string storeVisitId)
        {
            return await RunApiCallCustom<SuccessOperationDto>(() => RestWebServiceExtensions.CreateDeleteRequest("api/storevisits/{0}/comments/{1}", storeVisitId, commentId));
        }

        /// <summary>
        /// StoreVisit has no case here and falls to the throwing default; GetStoreVisitComments
        /// reads those comments instead.
        /// </summary>
        public async Task<ResponseMetaData<IList<Comment>>> GetAll(string owningEntityId, CommentType type)
        {
            switch (type)
            {
                case CommentType.Ticket:
                    return await GetTicketsComments(owningEntityId);
			    // Both task kinds read from api/teamtasks, although distributed task comments are
			    // posted to api/distributedtasks.
			    case CommentType.DistributedTask:
			    case CommentType.QuickTask:
				   return await GetTaskComments(owningEntityId);
			    case CommentType.KnowledgeBase:
                    return await GetKbComments(owningEntityId);
                case CommentType.News:
                    return await GetNewsComments(owningEntityId);
                default:
				    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

		/// <summary>
		/// Task comments arrive as CommentDto, whereas ticket, article and news comments are all
		/// read as TicketCommentDto.
		/// </summary>
		private async Task<ResponseMetaData<IList<Comment>>> GetTaskComments(string owningEntityId)
		{
			return await RunApiCall<IList<CommentDto>, IList<Comment>>(() =>
			{
				return RestWebServiceExtensions.CreateGetRequest("api/teamtasks/{0}/comments", owningEntityId);
			});
		}

        private async Task<ResponseMetaData<IList<Comment>>> GetTicketsComments(string owningEntityId)
        {
            return await RunApiCall<IList<TicketCommentDto>, IList<Comment>>(() =>
            {
                return RestWebServiceExtensions.CreateGetRequest("api/tickets/{0}/comments", owningEntityId);
            });
        }

        private async Task<ResponseMetaData<IList<Comment>>> GetKbComments(string owningEntityId)
        {
            return await RunApiCall<IList<TicketCommentDto>, IList<Comment>>(() =>
            {
                return RestWebServiceExtensions.CreateGetRequest("api/articles/{0}/comments", owningEntityId);
            });
        }

        private async Task<ResponseMetaData<IList<Comment>>> GetNewsComments(string owningEntityId)
        {
            return await RunApiCall<IList<TicketCommentDto>, IList<Comment>>(() =>
            {
                return RestWebServiceExtensions.CreateGetRequest("api/newsarticles/{0}/comments", owningEntityId);
            });
        }
    }
}
