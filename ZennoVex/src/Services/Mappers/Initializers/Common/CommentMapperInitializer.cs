/*
 * Registers AutoMapper maps that move the app-level Comment between API request and response
 * models, stored data records and view models. In the API maps, attachments are first mapped to
 * the API attachment model through the running mapper and then flattened to a string with the
 * Serialize extension, while the comment text comes from DistributedTaskComment. The data maps
 * store the creator and attachments as serialized strings and rebuild them when reading back. The
 * view model maps get IViewModelMapper from Splat's Locator at map time, so that service must be
 * registered before any comment is mapped to or from a view model.
 */
using System.Linq;
using AutoMapper;
using Newtonsoft.Json;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Models.Tickets.Extended;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    /// <summary>
    /// Supplies the API, data and view model map registrations for comments through the three
    /// IFullMapperInitializer methods, each adding its maps to the configuration expression it is
    /// given.
    /// </summary>
    public class CommentMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<Services.App.Models.Common.Comment, TaskActionDto>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Attachments,
                    opts => opts.MapFrom((src, dest, member, context) =>
                    {
                        if (src?.Attachments == null) return null;

                        // Uses context.Mapper so the Attachment to
                        // ZennoVexApiModelsAttachmentModel map registered in the same
                        // configuration is applied, and a null list has already returned null
                        // above rather than producing a serialized value.
                        var serializableAttachments = context.Mapper.Map<System.Collections.Generic.IList<Attachment>, System.Collections.Generic.IList<ZennoVexApiModelsAttachmentModel>>(src.Attachments);
                        return serializableAttachments.Serialize();
                    }))
                .ForMember(dest => dest.Comment, opts => opts.MapFrom(src => src.DistributedTaskComment));

            config.CreateMap<Services.App.Models.Common.Comment, ZennoVexApiModelsTicketsActionsAddCommentModel>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Attachments,
                    opts => opts.MapFrom((src, dest, member, context) =>
                    {
                        if (src?.Attachments == null) return null;

                        var serializableAttachments = context.Mapper.Map<System.Collections.Generic.IList<Attachment>, System.Collections.Generic.IList<ZennoVexApiModelsAttachmentModel>>(src.Attachments);
                        return serializableAttachments.Serialize();
                    }))
                .ForMember(dest => dest.Comment, opts => opts.MapFrom(src => src.DistributedTaskComment))
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.Id.ToNullableLong()))
                .AfterMap((comment, api) =>
                {
                    // True only when UniqueGuid is set and Id is not numeric: an Id of "42" gives
                    // false even with a UniqueGuid, while a GUID-style Id, such as the one the
                    // TicketCommentDto map generates, gives true if UniqueGuid is set.
                    api.HasAttachments = comment.UniqueGuid != null && !long.TryParse(comment.Id, out _);
                });

            // ReverseMap also registers the CommentDto to Comment direction, so this one line
            // covers both directions.
            config.CreateMap<Services.App.Models.Common.Comment, CommentDto>().IgnoreAllUnmapped().ReverseMap();
            config.CreateMap<Services.App.Models.Common.Comment, CommentRequest>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Attachments,
                    opts => opts.MapFrom((src, dest, member, context) =>
                    {
                        if (src?.Attachments == null) return null;

                        var serializableAttachments = context.Mapper.Map<System.Collections.Generic.IList<Attachment>, System.Collections.Generic.IList<ZennoVexApiModelsAttachmentModel>>(src.Attachments);
                        return serializableAttachments.Serialize();
                    }))
                .ForMember(dest => dest.Comment, opts => opts.MapFrom(src => src.DistributedTaskComment));

            // Only same-named members are copied here, since no member is configured explicitly.
            config.CreateMap<ZennoVexApiModelsTasksTaskHistoryModel, Services.App.Models.Common.Comment>();

            config.CreateMap<Services.App.Models.Common.Comment, TicketCommentSubmissionDto>().IgnoreAllUnmapped()
                .ForMember(dest => dest.Attachments,
                    opts => opts.MapFrom((src, dest, member, context) =>
                    {
                        var serializableAttachments = context.Mapper.Map<System.Collections.Generic.IList<Attachment>, System.Collections.Generic.IList<ZennoVexApiModelsAttachmentModel>>(src.Attachments);
                        return serializableAttachments.Serialize();
                    }))
                .ForMember(dest => dest.Comment, opts => opts.MapFrom(src => src.DistributedTaskComment));

            config.CreateMap<Services.App.Models.Common.Comment, TicketCommentDto>().IgnoreAllUnmapped()
                .ForMember(dest => dest.User, opts => opts.MapFrom(src => src.Creator))
                .ForMember(dest => dest.Text, opts => opts.MapFrom(src => src.DistributedTaskComment));

            config.CreateMap<TicketCommentDto, Services.App.Models.Common.Comment>()
                .ForMember(dest => dest.Id, opts => opts.MapFrom((src, dest, member) => (System.Guid.NewGuid().ToString())))
                .ForMember(dest => dest.Creator, opts => opts.MapFrom(src => src.User))
                .ForMember(dest => dest.DistributedTaskComment, opts => opts.MapFrom(src => src.Text));

        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<Services.App.Models.Common.Comment, CommentData>()
                .AfterMap((comment, data) => { data.AttachmentsJson = comment.Attachments.Serialize(); })
                .ForMember(dest => dest.CreatorJson,
                    options => options.MapFrom(src => src.Creator.Serialize()));

            config.CreateMap<CommentData, Services.App.Models.Common.Comment>()
                .AfterMap((data, comment) => { comment.Attachments = data.AttachmentsJson?.Deserialize<System.Collections.Generic.List<Attachment>>(); })
                .ForMember(dest => dest.Creator,
                    options => options.MapFrom(src => src.CreatorJson.Deserialize<User>()));
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<Services.App.Models.Common.Comment, CommentVm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Attachments,
                    opts => opts.MapFrom((src, dest) =>
                        new System.Collections.ObjectModel.ObservableCollection<AttachmentVm>(
                            Locator.Current
                                .GetService<IViewModelMapper>()
                                .Map<System.Collections.Generic.IList<Attachment>,
                                    System.Collections.Generic.IList<AttachmentVm>>(src.Attachments))))
                .AfterMap((src, dest, context) =>
                {
                    // A blank or whitespace-only DistributedTaskComment leaves Text with whatever
                    // value it already had, so only real text overrides it.
                    if (!string.IsNullOrWhiteSpace(src.DistributedTaskComment))
                        dest.Text = src.DistributedTaskComment;
                });

            config.CreateMap<CommentVm, Services.App.Models.Common.Comment>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Attachments,
                    opts => opts.MapFrom((src, dest) =>
                        Locator.Current.GetService<IViewModelMapper>()
                            .Map<System.Collections.Generic.IList<AttachmentVm>,
                                System.Collections.Generic.IList<Attachment>>(src.Attachments.ToList())));
        }
    }
}
