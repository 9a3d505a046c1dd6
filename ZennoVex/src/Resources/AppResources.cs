/*
 * Reads resx strings through a lazily created ResourceManager; a null Culture makes each lookup
 * use the current UI culture.
 */
using System.Globalization;
using System.Resources;

namespace ZennoVex.Resources
{
    /// <summary>
    /// Strings kept in AppResources.resx, read through its ResourceManager.
    /// </summary>
    public static class AppResources
    {
        private static ResourceManager _resourceManager;

        /// <summary>
        /// The base name must match the embedded resource's name, or GetString throws
        /// MissingManifestResourceException.
        /// </summary>
        public static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("ZennoVex.Resources.AppResources", typeof(AppResources).Assembly));

        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null for a key found in no culture.
        /// </summary>
        public static string CorporateTaskDetailPage_NoRequrements1 => ResourceManager.GetString("CorporateTaskDetailPage_NoRequrements1", Culture);
        public static string CorporateTaskDetailPage_NoRequrements2 => ResourceManager.GetString("CorporateTaskDetailPage_NoRequrements2", Culture);
        public static string CorporateTaskDetailPage_NoRequrements3 => ResourceManager.GetString("CorporateTaskDetailPage_NoRequrements3", Culture);
    }
}
