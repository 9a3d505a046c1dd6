/*
 * Registers the AutoMapper maps for custom forms in three groups, each in its own method that adds
 * to the configuration expression it is given: server transfer models to and from the domain
 * CustomForm and its fields, the domain form to and from storage records, and the domain form to
 * and from view models. Server models carry flat field lists while the domain form holds sections,
 * so incoming maps build sections, either one synthetic section or one per SectionId, and outgoing
 * maps flatten them with SelectMany. Several maps resolve IApiMapper or IViewModelMapper from
 * Splat's Locator inside their lambdas, so nested lists go through those mappers at map time and
 * those services must be registered before such a map runs. Two private helpers turn the server's
 * field type text into an enum and option JSON into a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Newtonsoft.Json;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.CustomForm;
using ZennoVex.Services.Api.Models.StoreVisits;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.Data.Models.CustomForms;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.CustomForms.Fields;

namespace ZennoVex.Services.Mappers.Initializers.CustomForms
{
    /// <summary>
    /// Registers every custom form map in one place: server models to and from the domain form, the
    /// domain form to and from offline storage records, and the domain form to and from screen view
    /// models.
    /// </summary>
    public class CustomFormMapperInitializer : IFullMapperInitializer
    {
        /// <summary>
        /// Registers maps between server transfer models and domain form types. The maps that call
        /// Locator for IApiMapper only work once that mapper is registered and knows the nested
        /// maps they ask for.
        /// </summary>
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            config
                .CreateMap<CustomForm, StoreVisitCustomFormResponseDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts =>
                {
                    opts.MapFrom(src => src.Id);
                })
                .ForMember(dest => dest.CustomFormResponse, opts =>
                {
                    // The nested form is mapped through the IApiMapper resolved from Locator when
                    // the mapping runs, so that mapper must be registered by then.
                    opts.MapFrom((src, dest) => Locator.Current.GetService<IApiMapper>().Map<CustomForm, ZennoVexApiModelsCustomFormsCustomFormModel>(src));
                });


            // Task metadata maps both ways by matching member names, through ReverseMap.
            config
                .CreateMap<CustomFormFieldTaskMetaDataDto, CustomFormFieldTaskMetaData>()
                .ReverseMap();

            // The storage map further down reads CustomFormField.ValueItems as
            // CustomFormValueOption items. This map is what lets the deserialized
            // CustomFormValueItemModel list from the two field maps below fill that list.
            config
                .CreateMap<CustomFormValueItemModel, CustomFormValueOption>();

            // FieldType, FieldKind and FieldTypeCode are excluded. The raw server strings land in
            // the String members, and the parsed type goes to FieldTypeCodeString. Each count is
            // the collection's Count, or 0 for a null collection, so three attachments give
            // AttachmentsCount 3. Values is JSON for the options, and null Values leaves
            // ValueItems null.
            config
                .CreateMap<ZennoVexApiModelsCustomFormsCustomFieldModel, CustomFormField>()
                .ForMember(dest => dest.FieldType, opts => { opts.Ignore(); })
                .ForMember(dest => dest.FieldKind, opts => { opts.Ignore(); })
                .ForMember(dest => dest.FieldTypeCode, opts => { opts.Ignore(); })
                .ForMember(dest => dest.AttachmentsCount, opts => { opts.MapFrom(src => src.Attachments == null ? 0 : src.Attachments.Count); })
                .ForMember(dest => dest.QuickTasksCount, opts => { opts.MapFrom(src => src.QuickTasks == null ? 0 : src.QuickTasks.Count); })
                .ForMember(dest => dest.CommentsCount, opts => { opts.MapFrom(src => src.Comments == null ? 0 : src.Comments.Count); })
                .ForMember(dest => dest.FieldAnswerAttachmentsCount, opts => { opts.MapFrom(src => src.FieldAnswerAttachments == null ? 0 : src.FieldAnswerAttachments.Count); })
                .ForMember(dest => dest.FieldTypeString, opts => { opts.MapFrom(src => src.FieldType); })
                .ForMember(dest => dest.FieldKindString, opts => { opts.MapFrom(src => src.FieldKind); })
                .ForMember(dest => dest.FieldTypeCodeString, opts => { opts.MapFrom(src => ParseCustomFieldType(src.FieldType)); })
                .ForMember(dest => dest.ValueItems, opts => { opts.MapFrom(src => DeserializeObject<List<CustomFormValueItemModel>>(src.Values)); });

            // Same rules as the server field map above, applied to the full DTO. A change to one
            // of the two maps usually needs the same change in the other.
            config
                .CreateMap<CustomFormFieldFullDto, CustomFormField>()
                .ForMember(dest => dest.FieldType, opts => { opts.Ignore(); })
                .ForMember(dest => dest.FieldKind, opts => { opts.Ignore(); })
                .ForMember(dest => dest.FieldTypeCode, opts => { opts.Ignore(); })
                .ForMember(dest => dest.AttachmentsCount, opts => { opts.MapFrom(src => src.Attachments == null ? 0 : src.Attachments.Count); })
                .ForMember(dest => dest.QuickTasksCount, opts => { opts.MapFrom(src => src.QuickTasks == null ? 0 : src.QuickTasks.Count); })
                .ForMember(dest => dest.CommentsCount, opts => { opts.MapFrom(src => src.Comments == null ? 0 : src.Comments.Count); })
                .ForMember(dest => dest.FieldAnswerAttachmentsCount, opts => { opts.MapFrom(src => src.FieldAnswerAttachments == null ? 0 : src.FieldAnswerAttachments.Count); })
                .ForMember(dest => dest.FieldTypeString, opts => { opts.MapFrom(src => src.FieldType); })
                .ForMember(dest => dest.FieldKindString, opts => { opts.MapFrom(src => src.FieldKind); })
                .ForMember(dest => dest.FieldTypeCodeString, opts => { opts.MapFrom(src => ParseCustomFieldType(src.FieldType)); })
                .ForMember(dest => dest.ValueItems, opts => { opts.MapFrom(src => DeserializeObject<List<CustomFormValueItemModel>>(src.Values)); });

            // Previous answers map in both directions by member name only.
            config
                .CreateMap<ZennoVexCommonCustomFormsCustomFieldValueSimpleDto, CustomFormPreviousAnswer>();

            config
                .CreateMap<CustomFormPreviousAnswer, ZennoVexCommonCustomFormsCustomFieldValueSimpleDto>()
                ;


            // The answers map below uses this map through IApiMapper to turn each group of value
            // DTOs into a section's fields.
            config
                .CreateMap<CustomFieldValueDto, CustomFormField>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts =>
                {
                    // The field Id is the FormFieldId text followed by the Guid. For example,
                    // FormFieldId 42 and Guid "ab" give "42ab". A null FormFieldId gives just the
                    // Guid, and if both are null the Id is "".
                    opts.MapFrom(src => ((src.FormFieldId == default(long?)
                                    ? ""
                                    : src.FormFieldId.ToString())
                                    + (src.Guid ?? "")));
                })
                ;

            // Unlike the value DTO map above, the base field's Id is the Guid alone, with no
            // FormFieldId prefix.
            config
                .CreateMap<BaseCustomFieldValueDto, BaseCustomFormField>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts =>
                {
                    opts.MapFrom(src => src.Guid);
                });

            // SelectedIds is excluded, so selections held on the domain field are not copied into
            // the value DTO. The CustomForm to CustomFormAnswersDto map uses this map for each
            // field.
            config.CreateMap<CustomFormField, CustomFieldValueDto>()
            .IgnoreAllUnmapped()
                .ForMember(dest => dest.SelectedIds, opts => { opts.Ignore(); })
                ;

            // The per-field submission DTO is filled only by name matching.
            config
                .CreateMap<CustomFormField, CustomFieldSubmissionValueDto>()
                .IgnoreAllUnmapped();
            

            // Server form to domain form. Type becomes FormTypeString and the server Guid becomes
            // FormGuid, while the domain Guid is excluded. Fields whose FormFieldId is null or 0
            // are dropped before mapping, and a null Fields list makes the Where call throw.
            config
                .CreateMap<ZennoVexApiModelsCustomFormsCustomFormModel, CustomForm>()
                .ForMember(dest => dest.FormTypeString, opts => opts.MapFrom(src => src.Type))
                .ForMember(dest => dest.FormGuid, opts => opts.MapFrom(src => src.Guid))
                .ForMember(dest => dest.Guid, opts => opts.Ignore())
                .ForMember(dest => dest.Sections, opts => opts.MapFrom((src, dest) => new List<CustomFormSection>()
                {
                     new CustomFormSection
                    {
                        // The server model has no sections, so all of its fields go into one
                        // section that reuses the form's name and description. The section Id is a
                        // new random Guid on every mapping, so it is not stable between two
                        // mappings of the same form.
                        Name = src.Name,
                        Id = Guid.NewGuid().ToString(),
                        Description = src.Description,
                        Fields = Locator.Current.GetService<IApiMapper>().Map<IList<ZennoVexApiModelsCustomFormsCustomFieldModel>, IList<CustomFormField>>(src.Fields
                            .Where(f => f.FormFieldId.GetValueOrDefault() != default(long))
                            .ToList())
                    }
                }));

            // Stored answers to a domain form. Fields with a null or zero FormFieldId are dropped
            // before grouping. Each section Id is the SectionId group key as text, so SectionId 7
            // gives section Id "7". The AfterMap then reorders each section to match the server
            // form.
            config
                .CreateMap<CustomFormAnswersDto, CustomForm>()
                .ForMember(dest => dest.Id, opts =>
                {
                    opts.MapFrom((src, dest) =>
                    {
                        return src.StoreVisit?.Id;
                    });
                })
                .ForMember(dest => dest.Sections, opts =>
                {
                    // One section is made per distinct SectionId, in order of first appearance. A
                    // null CustomFieldsValues list makes this throw.
                    opts.MapFrom((src, dest) => src.CustomFieldsValues
                        .Where(f => f.FormFieldId.GetValueOrDefault() != default(long))
                        .GroupBy(field => field.SectionId)
                        .Select(fields => new CustomFormSection
                        {
                            Fields = Locator.Current.GetService<IApiMapper>().Map<IList<CustomFieldValueDto>, IList<CustomFormField>>(fields.ToList()),
                            Id = fields.Key.ToString()
                        })
                        .ToList());
                })
                .AfterMap((src, dest, c) =>
                {
                    // Without a StoreVisit the sections keep the order the grouping produced, and
                    // the form Id stays null.
                    if (src.StoreVisit == null)
                    {
                        return;
                    }

                    // Each built section is matched by Id against
                    // StoreVisit.CustomForm.FieldSections. When no server section matches,
                    // sortFields is null and that section keeps its grouped order.
                    foreach (var section in dest.Sections)
                    {
                        // Server section Ids are compared as strings, because the section Ids
                        // built above are the SectionId group keys turned into text.
                        var sortFields = src
                            .StoreVisit.CustomForm.FieldSections.FirstOrDefault(x => x.Id.ToString() == section.Id)
                            ?.Fields.Select(x => x.Guid).ToList();

                        // For example, server Guids [b, a] and grouped fields [a, x, b] give
                        // indexes 1, -1 and 0, so the section becomes x, b, a.
                        if (sortFields != null)
                        {
                            // Sorts the fields into the order of the matching section on the
                            // server form. A field whose Guid is absent from that list gets index
                            // -1 and moves to the front. OrderBy is stable, so fields with equal
                            // indexes keep their current order.
                            section.Fields = section.Fields.OrderBy(f => sortFields.IndexOf(f.Guid)).ToList();
                        }
                    }
                });

            // Sections are flattened in section order, and each section's fields keep their own
            // order.
            config
                .CreateMap<CustomForm, CustomFormAnswersSubmissionDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.CustomFieldsValues, opts =>
                {
                    // Only fields that have a Guid are sent, so a field without one is left out of
                    // the submission.
                    opts.MapFrom(src => src.Sections.SelectMany(x => x.Fields.Where(field => !string.IsNullOrEmpty(field.Guid))));
                })
                .AfterMap((form, dto) =>
                {
                    // The AfterMap runs after CustomFieldsValues is filled, so only the outgoing
                    // DTO items are shifted and the domain fields keep their times. For example,
                    // 12:00:00 goes out as 12:00:10.
                    foreach (var field in dto.CustomFieldsValues)
                    {
                        // Each submitted UpdatedAt goes out ten seconds later than the value held
                        // on the field.
                        field.UpdatedAt = field.UpdatedAt + TimeSpan.FromSeconds(10);
                    }
                });


            // The V1 submission value DTO is filled only by name matching.
            config
                .CreateMap<CustomFormField, CustomFieldSubmissionValueV1Dto>()
                .IgnoreAllUnmapped();

            // The form Id is sent as StoreVisitId, and fields from every section are flattened
            // into one list.
            config.CreateMap<CustomForm, CustomFormConductFieldDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.StoreVisitId, opts =>
                {
                    opts.MapFrom(src => src.Id);
                })
                .ForMember(dest => dest.CustomFieldsValues, opts =>
                {
                    // Same Guid filter as the submission map, flattened across all sections.
                    opts.MapFrom(src => src.Sections.SelectMany(x => x.Fields.Where(field => !string.IsNullOrEmpty(field.Guid))));
                });


            // Sections are flattened into one list in section order, so section grouping is not
            // kept in this DTO. Each item goes through the CustomFormField to CustomFieldValueDto
            // map above.
            config
            .CreateMap<CustomForm, CustomFormAnswersDto>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.CustomFieldsValues, opts =>
                {
                    // Same Guid filter, so a round trip through this map loses fields that have no
                    // Guid.
                    opts.MapFrom(src => src.Sections.SelectMany(x => x.Fields.Where(field => !string.IsNullOrEmpty(field.Guid))));
                });


            // Domain form back to the server form model, the reverse of the map at the top of the
            // list. Unlike the submission maps, no Guid or FormFieldId filter applies, so every
            // field of every section is sent.
            config
                .CreateMap<CustomForm, ZennoVexApiModelsCustomFormsCustomFormModel>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Type, opts => opts.MapFrom(src => src.FormTypeString))
                .ForMember(dest => dest.Guid, opts => opts.MapFrom(src => src.FormGuid))
                .ForMember(dest => dest.Fields, opts => opts.MapFrom(src => src.Sections.SelectMany(x => x.Fields)));

            // A bare string returned by the server becomes the Guid of the response.
            config
                .CreateMap<string, CustomFormConductingResponseDto>()
                .ConvertUsing((src, dst, ctx) =>
                    new CustomFormConductingResponseDto() { Guid = src });


            // Operator is excluded from the map, so the domain rule's Operator keeps the value it
            // has after construction.
            config
                .CreateMap<CustomFormRuleV1Dto, CustomFormRuleV1>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Operator, opts => opts.Ignore())
            ;

            // ActionType is excluded in the same way, and the other members match by name.
            config
                .CreateMap<CustomFormRuleActionV1Dto, CustomFormRuleActionV1>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.ActionType, opts => opts.Ignore())
            ;

            // Attachments are excluded from the convention map and rebuilt in the AfterMap as
            // domain Attachment objects.
            config
                .CreateMap<CustomFormPreviousAnswerDto, CustomFormPreviousAnswer>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Attachments, opts => { opts.Ignore(); })
                .AfterMap((src, dest, context) =>
                {
                    // Attachments is always a new list, and it is empty when the source has none.
                    dest.Attachments = new List<Attachment>();
                    // Any() needs src.Attachments to be non-null. A null list throws here rather
                    // than producing an empty list.
                    if (src.Attachments.Any())
                    {
                        foreach (var attachment in src.Attachments)
                        {
                            // IsImage is computed from the content type by AttachmentService, and
                            // the other members are copied as they are.
                            dest.Attachments.Add(new Attachment
                            {
                                IsImage = AttachmentService.IsImageAttachment(attachment.ContentType),
                                FileName = attachment.FileName,
                                Url = attachment.Url,
                                ThumbnailUrl = attachment.ThumbnailUrl
                            });
                        }
                    }
                })
            ;

            // Previous answer values map by name. The user columns stay flat here and are grouped
            // only in the view model map.
            config
               .CreateMap<CustomFormPreviousAnswerFieldValueDto, CustomFormPreviousAnswerFieldValue>()
               .IgnoreAllUnmapped()
           ;
            // Status is excluded and the server's ResolutionStr text goes into StatusString
            // instead.
            config
               .CreateMap<CustomFormPreviousAnswerFieldTaskDto, CustomFormPreviousAnswerFieldTask>()
               .IgnoreAllUnmapped()
               .ForMember(dest => dest.Status, opts => { opts.Ignore(); })
               .ForMember(dest => dest.StatusString, opts => { opts.MapFrom(src => src.ResolutionStr); })
           ;

        }

        /// <summary>
        /// Registers maps between domain form types and their storage records. The nested lists are
        /// mapped through context.Mapper, the mapper running the current map, not through Locator.
        /// </summary>
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // The storage Id is Id followed by FormType as text, so two forms with the same Id and
            // different FormType get different storage Ids. For example, Id "15" and a FormType
            // whose text is "Audit" give "15Audit". OriginalId keeps the bare Id for the reverse
            // map. Rules are stored as one serialized JSON string.
            config
                .CreateMap<CustomForm, CustomFormData>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.Id + src.FormType))
                .ForMember(dest => dest.OriginalId, opts => opts.MapFrom(src => src.Id))
                .ForMember(dest => dest.FormGuid, opts => opts.MapFrom(src => src.FormGuid))
                .ForMember(dest => dest.Guid, opts => opts.MapFrom(src => src.Guid))
                .ForMember(dest => dest.Sections, opts => opts.Ignore())
                .ForMember(dest => dest.RulesListV1Json, opts => opts.MapFrom(src => src.RulesListV1.Serialize()))
                .AfterMap((src, dest, context) =>
                {
                    // A null section list leaves the stored sections empty.
                    if (src.Sections != null)
                    {
                        foreach (var section in src.Sections)
                        {
                            dest.Sections.Add(context.Mapper.Map<CustomFormSection, CustomFormSectionData>(section));
                        }
                    }
                });

            // The Id comes from OriginalId, which undoes the concatenation, and the rules JSON is
            // deserialized back into a list. Sections are filled by name through the section data
            // map.
            config
                .CreateMap<CustomFormData, CustomForm>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.OriginalId))
                .ForMember(dest => dest.RulesListV1, opts => opts.MapFrom(src => src.RulesListV1Json.Deserialize<IList<CustomFormRuleV1>>()))
                ;

            // Fields are excluded from the convention map and added one at a time in the AfterMap,
            // each through the field storage map. A null Fields list leaves the stored fields
            // empty.
            config
                .CreateMap<CustomFormSection, CustomFormSectionData>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.Fields, opts => opts.Ignore())
                .AfterMap((src, dest, context) =>
                {
                    if (src.Fields != null)
                    {
                        foreach (var field in src.Fields)
                        {
                            dest.Fields.Add(context.Mapper.Map<CustomFormField, CustomFormFieldData>(field));
                        }
                    }
                });

            config
                .CreateMap<CustomFormSectionData, CustomFormSection>()
                .IgnoreAllUnmapped();

            // SelectedIds and ValueItems are excluded and copied in the AfterMap, so a null source
            // list leaves the stored list empty. Previous answers are stored as one serialized
            // JSON string.
            config
                .CreateMap<CustomFormField, CustomFormFieldData>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.SelectedIds, opts => opts.Ignore())
                .ForMember(dest => dest.ValueItems, opts => opts.Ignore())
                .ForMember(dest => dest.PreviousAnswersJson, opts => opts.MapFrom(src => src.PreviousAnswers.Serialize()))
                .AfterMap((src, dest, context) =>
                {
                    if (src.SelectedIds != null)
                    {
                        foreach (var selectedId in src.SelectedIds)
                        {
                            dest.SelectedIds.Add(selectedId);
                        }
                    }
                    if (src.ValueItems != null)
                    {
                        foreach (var valueItem in src.ValueItems)
                        {
                            // Each option goes through its own storage map so that it becomes a
                            // storage record.
                            dest.ValueItems.Add(context.Mapper.Map<CustomFormValueOption, CustomFormValueOptionData>(valueItem));
                        }
                    }
                });

            // PreviousAnswers is rebuilt from its JSON text, while the other members, option lists
            // included, are filled by name.
            config
                .CreateMap<CustomFormFieldData, CustomFormField>()
                .IgnoreAllUnmapped()
                .ForMember(dest => dest.PreviousAnswers, opts => opts.MapFrom(src => src.PreviousAnswersJson.Deserialize<IList<CustomFormPreviousAnswer>>()))
                ;

            // Options and task metadata map to and from their storage records by name only, in
            // both directions.
            config
                .CreateMap<CustomFormValueOption, CustomFormValueOptionData>()
                .IgnoreAllUnmapped();

            config
                .CreateMap<CustomFormValueOptionData, CustomFormValueOption>()
                .IgnoreAllUnmapped();

            config
                .CreateMap<CustomFormFieldTaskMetaData, CustomFormFieldTaskMetaDataData>()
                .IgnoreAllUnmapped();

            config
               .CreateMap<CustomFormFieldTaskMetaDataData,CustomFormFieldTaskMetaData>()
               .IgnoreAllUnmapped();
        }

        /// <summary>
        /// Registers maps between domain form types and screen view models. The section map back to
        /// the domain form resolves IViewModelMapper from Locator when it runs.
        /// </summary>
        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            // The view model's Guid is the form's FormGuid, not the domain Guid.
            config
                .CreateMap<CustomForm, CustomFormTypeVm>()
                .ForMember(dest => dest.Guid, options => { options.MapFrom(src => src.FormGuid); })
                ;

            // A section's Score is shown as AverageScore.
            config
                .CreateMap<CustomFormSection, CustomFormSectionVm>()
                .ForMember(dest => dest.AverageScore, options =>
                {
                    options.MapFrom(src => src.Score);
                })
                ;

            config
                .CreateMap<CustomFormSectionVm, CustomFormSection>()
                .ForMember(dest => dest.Fields, options =>
                {
                    // Only view models that have a Guid are mapped back, through the
                    // IViewModelMapper resolved when the mapping runs.
                    options.MapFrom((src, dest) => Locator.Current.GetService<IViewModelMapper>().Map<IList<BaseFieldVm>, IList<CustomFormField>>(src.Fields.Where(x => !string.IsNullOrEmpty(x.Guid)).ToList()));
                })
                ;

            // The field converter picks the concrete view model type.
            config
                .CreateMap<CustomFormField, BaseFieldVm>()
                .ConvertUsing(new CustomFormFieldsConverter());

            // Base fields go through the generic converter with BaseCustomFormField as its type
            // argument.
            config
                .CreateMap<BaseCustomFormField, BaseFieldVm>()
                .ConvertUsing(new BaseCustomFormFieldsConverter<BaseCustomFormField>());

            // FieldId becomes FormFieldId and Title becomes Name. Value is kept only when
            // IsSubmitted is true, so an unsubmitted view model with Value "abc" maps back with
            // Value null.
            config
                .CreateMap<BaseFieldVm, BaseCustomFormField>()
                .ForMember(dest => dest.FormFieldId, options => { options.MapFrom(src => src.FieldId); })
                .ForMember(dest => dest.Name, options => { options.MapFrom(src => src.Title); })
                .ForMember(dest => dest.Value, options => { options.MapFrom(src => src.IsSubmitted ? src.Value : null); })
                .ForMember(dest => dest.IsSubmitted, options => { options.MapFrom(src => src.IsSubmitted); });

            // Same rules as the base field map above, plus Description becomes InstructionText and
            // Placeholder becomes PreselectedText. A change to one of the two maps usually needs
            // the same change in the other.
            config
                .CreateMap<BaseFieldVm, CustomFormField>()
                .ForMember(dest => dest.FormFieldId, options => { options.MapFrom(src => src.FieldId); })
                .ForMember(dest => dest.Name, options => { options.MapFrom(src => src.Title); })
                .ForMember(dest => dest.Value, options => { options.MapFrom(src => src.IsSubmitted ? src.Value : null); })
                .ForMember(dest => dest.IsSubmitted, options => { options.MapFrom(src => src.IsSubmitted); })

                .ForMember(dest => dest.InstructionText, options => { options.MapFrom(src => src.Description); })
                .ForMember(dest => dest.PreselectedText, options => { options.MapFrom(src => src.Placeholder); });


            // Previous answers map to view models by name only.
            config
                .CreateMap<CustomFormPreviousAnswer, CustomFormPreviousAnswerVm>()
                .IgnoreAllUnmapped()
            ;
            config
               .CreateMap<CustomFormPreviousAnswerFieldValue, CustomFormPreviousAnswerFieldValueVm>()
               .IgnoreAllUnmapped()
               .AfterMap((src, dest, context) =>
               {
                   // The flat user columns are gathered into one creator object for display.
                   dest.Creator = new UserVm()
                   {
                       Id = src.UserId,
                       Name = src.UserName,
                       Photo = src.UserPhoto
                   };
               })
           ;

            // Previous answer tasks map to view models by name only.
            config
               .CreateMap<CustomFormPreviousAnswerFieldTask, CustomFormPreviousAnswerFieldTaskVm>()
               .IgnoreAllUnmapped()
           ;
        }

        /// <summary>
        /// Turns server field type text into CustomFieldType. For example, "SingleLineTextBox"
        /// parses to that member, while a name with different casing falls back.
        /// </summary>
        private CustomFieldType ParseCustomFieldType(string fieldType)
        {
            // Enum.TryParse is case-sensitive here and also accepts numeric strings. Any value it
            // rejects, including null, falls back to SingleLineTextBox.
            if (!Enum.TryParse(fieldType, out CustomFieldType fieldTypeCode))
            {
                return CustomFieldType.SingleLineTextBox;
            }

            // A numeric string that is not a defined member, such as "999", still parses and comes
            // back as an unnamed enum value.
            return fieldTypeCode;
        }

        /// <summary>
        /// The class constraint lets a null input return null. For example, "[]" gives an empty
        /// list, while null Values leaves ValueItems null.
        /// </summary>
        private T DeserializeObject<T>(string json)
            where T : class
        {
            if (json != null)
            {
                // Null members and unknown JSON properties are skipped rather than treated as
                // errors. Malformed JSON still throws.
                return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                });
            }

            // Null input gives null, not an empty object.
            return null;
        }
    }
}
