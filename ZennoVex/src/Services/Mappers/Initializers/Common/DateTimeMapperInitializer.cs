/*
 * Registers AutoMapper conversions for dates. API maps treat default(DateTime) as null and wrap
 * dates in SharedDateDto. Data maps label a DateTime as UTC before turning it into a
 * DateTimeOffset, and drop the offset on the way back. The view-model map labels a
 * DateTimeOffset's clock time as UTC.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Mappers.Initializers.Common
{
    public class DateTimeMapperInitializer : IFullMapperInitializer
    {
        public void InitializeApiMapping(IMapperConfigurationExpression config)
        {
            // Only the exact default value becomes null; a null input compares unequal to
            // default(DateTime), so it stays null.
            config.CreateMap<DateTime?, DateTime?>().ConvertUsing(sharedDate => sharedDate == default(DateTime) ? (DateTime?) null : sharedDate);
            
            config.CreateMap<SharedDateDto, DateTime?>().ConvertUsing((src, dest) => src?.RawValue);
            // A null date still yields a new SharedDateDto, with its Value left null.
            config.CreateMap<DateTime?, SharedDateDto>().ConvertUsing((src, dest) => new SharedDateDto {Value = src?.ToServerApiFormat()});
        }

        public void InitializeDataMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<DateTime?, DateTimeOffset?>().ConvertUsing(dateTime => dateTime.HasValue ? (DateTimeOffset?) DateTime.SpecifyKind(dateTime.Value, DateTimeKind.Utc) : null);

            config.CreateMap<DateTime, DateTimeOffset>().ConvertUsing(dateTime => DateTime.SpecifyKind(dateTime, DateTimeKind.Utc));
            // A null offset gives default(DateTime), not null. The offset is dropped, so 10:00
            // +02:00 becomes 10:00 with Kind Unspecified.
            config.CreateMap<DateTimeOffset?, DateTime>().ConvertUsing(dateTime => dateTime.HasValue ? dateTime.Value.DateTime : default);
            config.CreateMap<DateTimeOffset, DateTime?>().ConvertUsing(dateTime => dateTime.DateTime);
        }

        public void InitializeViewModelMapping(IMapperConfigurationExpression config)
        {
            config.CreateMap<DateTimeOffset, DateTime>().ConstructUsing(date => DateTime.SpecifyKind(date.DateTime, DateTimeKind.Utc));
        }
    }
}
