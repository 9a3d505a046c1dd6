/*
 * Newtonsoft.Json wrappers: null or empty text deserializes to default(T), and a null value
 * serializes to null rather than the text "null".
 */
using Newtonsoft.Json;

namespace ZennoVex.Extensions
{
    public static class JsonExtensions
    {
        public static T Deserialize<T>(this string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return JsonConvert.DeserializeObject<T>(value);
            }

            return default(T);
        }

        public static string Serialize<T>(this T value)
        {
            if (value == null)
            {
                return null;
            }

            return JsonConvert.SerializeObject(value);
        }
    }
}
