/*
 * Registers AutoMapper maps between stored key-value settings and app settings data, and turns a
 * setting's serialized value into custom form view models.
 */
using System.Collections.Generic;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.Settings;
using ZennoVex.Services.Data.Models.Settings;

namespace ZennoVex.Services.Mappers.Initializers.Settings
{
    public class AppSettingsInitializer : IDataMapperInitializer, IViewModelMapperInitializer
    {
        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            // UserId is ignored here, so it keeps its default and has to be set separately after
            // mapping.
            config.CreateMap<KeyValue, AppSettingsData>()
                  .ForMember(dest => dest.UserId, options => options.Ignore());

            config.CreateMap<AppSettingsData, KeyValue>();
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<KeyValue, IList<CustomFormTypeVm>>()
                .ConvertUsing((settings, users, context) =>
                {
                    var customForms = settings.ParamValue.Deserialize<IList<CustomForm>>();
                    // Uses the context's mapper, so a CustomForm to CustomFormTypeVm map must
                    // exist in the same configuration.
                    return context.Mapper.Map<IList<CustomForm>, IList<CustomFormTypeVm>>(customForms);
                });
        }
    }
}
