/*
 * Builds a User-Agent value from five static parts that must be assigned beforehand. Unset parts
 * become blanks in the interpolated string.
 */
using System.Net.Http.Headers;
using Xamarin.Essentials;

namespace ZennoVex.Services.Api.Extensions
{
    public static class UserAgentRequestExtension
    {
        /// <summary>
        /// These are static and shared across the process, so every value built afterwards uses the
        /// same parts.
        /// </summary>
        public static string Version { get; set; }
        public static string Platform { get; set; }
        public static string OsVersion { get; set; }
        public static string DeviceInfo { get; set; }
        public static string HttpClientType { get; set; }

        public const string HeaderKey = "User-Agent";

        public static string GetRequestValue()
        {
            // Example: "ZennoVexMobile/1.2 (iOS 16; iPhone) native".
            return $"ZennoVexMobile/{Version} ({Platform} {OsVersion}; {DeviceInfo}) {HttpClientType}";
        }
    }
}
