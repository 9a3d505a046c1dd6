/*
 * Parses JSON dates leniently. A null token yields null, and the ISO parse of the base converter
 * is tried first. If that fails, the error is tracked and a day-month-year pattern is tried; if
 * that also fails, the result is null. The format captured at construction is restored afterward
 * in every case.
 */
using Newtonsoft.Json;
using System;
using ZennoVex.Extensions;

namespace ZennoVex.Services.Api.Networking
{
    public class FaultTolerantDateTimeConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
    {
        private string _isoDateTimeFormat;

        public FaultTolerantDateTimeConverter() : base()
        {
            _isoDateTimeFormat = DateTimeFormat;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            if (reader.Value == null)
            {
                return null;
            }

            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (Exception e)
            {
                e.TrackError();

                // This changes the format held by the base converter. The finally block resets it,
                // so the next value is again parsed with the original format first.
                base.DateTimeFormat = "dd-MM-yyyy";

                try
                {
                    return base.ReadJson(reader, objectType, existingValue, serializer);
                }
                catch (Exception r)
                {
                    r.TrackError();
                }

                return null;
            }
            finally
            {
                DateTimeFormat = _isoDateTimeFormat;
            }
        }
    }
}
