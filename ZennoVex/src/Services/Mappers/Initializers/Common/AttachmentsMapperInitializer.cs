/*
 * Registers AutoMapper maps that convert the Attachment model to and from API models, external
 * DTOs, storage records and view models. Each of the three methods adds its maps to the
 * configuration expression it is given. The API maps rename members such as MimeType to
 * ContentType and AttachmentUrl to Url. When an Attachment is built from outside data, the IsImage
 * and IsPdf flags are worked out from the MIME type by AttachmentService.
 */
using System.IO;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class AttachmentsMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {

            // The Id goes through ToNullableLong, while IsDeleted, IsInitiallyAdded,
            // NotImageFileType and TaskType are set to fixed values (false, false, "" and 0)
            // whatever the source holds.
            config.CreateMap<Attachment, ZennoVexApiModelsAttachmentModel>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(source => source.Id.ToNullableLong()))
                .ForMember(dest => dest.AttachmentUrl, opts => opts.MapFrom(source => source.Url))
                .ForMember(dest => dest.MimeType, opts => opts.MapFrom(source => source.ContentType))
                .ForMember(dest => dest.IsDeleted, opts => opts.MapFrom(source => false))
                .ForMember(dest => dest.IsInitiallyAdded, opts => opts.MapFrom(source => false))
                .ForMember(dest => dest.NotImageFileType, opts => opts.MapFrom(source => ""))
                .ForMember(dest => dest.TaskType, opts => opts.MapFrom(source => 0))
                .ForMember(dest => dest.CreatedAt, opts => opts.MapFrom(source => source.CreationTime));

            // IsImage and IsPdf come from the incoming MimeType, so they follow the content type
            // rather than any flag the client sent.
            config.CreateMap<ZennoVexApiModelsAttachmentModel, Attachment>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ContentType, opts => opts.MapFrom(source => source.MimeType))
                .ForMember(dest => dest.CreationTime, opts => opts.MapFrom(source => source.CreatedAt))
                .ForMember(dest => dest.Url, opts => opts.MapFrom(source => source.AttachmentUrl))
                .ForMember(dest => dest.FileExtension, opts => opts.MapFrom(source => source.Extension))
                .ForMember(dest => dest.IsImage, opts => opts.MapFrom(source => AttachmentService.IsImageAttachment(source.MimeType)))
                .ForMember(dest => dest.IsPdf, opts => opts.MapFrom(source => AttachmentService.IsPdfAttachment(source.MimeType)));

            // FileExtension comes from FileName and keeps the leading dot, so "report.pdf" gives
            // ".pdf". A name without an extension gives an empty string, and so does a null or
            // empty FileName, which is caught before Path.GetExtension is called.
            config.CreateMap<SelnerioAttachmentDto, Attachment>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Type, opts => opts.MapFrom(source => source.OwningEntity))
                .ForMember(dest => dest.DisplayName, opts => opts.MapFrom(source => source.FileName))
                .ForMember(dest => dest.IsImage, opts => opts.MapFrom(source => AttachmentService.IsImageAttachment(source.ContentType)))
                .ForMember(dest => dest.IsPdf, opts => opts.MapFrom(source => AttachmentService.IsPdfAttachment(source.ContentType)))
                .ForMember(dest => dest.FileExtension, opts => opts.MapFrom(source => !string.IsNullOrEmpty(source.FileName) ? Path.GetExtension(source.FileName) : ""));

            // The only member renamed here is DisplayName, which fills FileName.
            config.CreateMap<Attachment, SelnerioAttachmentDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.FileName, opts => opts.MapFrom(source => source.DisplayName));

            // This mirrors the API-model map but sets no FileExtension, so that value is left to
            // whatever the unlisted-member handling does.
            config.CreateMap<AttachmentDto, Attachment>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ContentType, opts => opts.MapFrom(source => source.MimeType))
                .ForMember(dest => dest.CreationTime, opts => opts.MapFrom(source => source.CreatedAt))
                .ForMember(dest => dest.Url, opts => opts.MapFrom(source => source.AttachmentUrl))
                .ForMember(dest => dest.IsImage, opts => opts.MapFrom(source => AttachmentService.IsImageAttachment(source.MimeType)))
                .ForMember(dest => dest.IsPdf, opts => opts.MapFrom(source => AttachmentService.IsPdfAttachment(source.MimeType)));

        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // Members map by matching names in both directions.
            config.CreateMap<Attachment, Data.Models.Common.AttachmentData>();
            // Size and User are ignored, so mapping from a data record leaves them at their
            // defaults.
            config.CreateMap<Data.Models.Common.AttachmentData, Attachment>()
                .ForMember(dest => dest.Size, options => options.Ignore())
                .ForMember(dest => dest.User, options => options.Ignore());
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // ReverseMap also creates the map from AttachmentVm back to Attachment.
            config.CreateMap<Attachment, AttachmentVm>().IgnoreAllUnmapped()
                .ReverseMap();
        }
    }
}
