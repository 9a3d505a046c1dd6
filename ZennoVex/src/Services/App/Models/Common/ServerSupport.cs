/*
 * Server support status, held both as text and as an enum; both default to Supported.
 */
using System;
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.Common
{
    public class ServerSupport : Entity
    {
        private string _supportLevelString = SupportLevels.Supported.ToString();

        /// <summary>
        /// Setting the text updates SupportLevel, but setting SupportLevel leaves this text as it
        /// was.
        /// </summary>
        public string SupportLevelString
        {
            get => _supportLevelString;
            set
            {
                _supportLevelString = value;
                SupportLevel = _supportLevelString.ConvertToEnum<SupportLevels>();
            }
        }
        
        public SupportLevels SupportLevel { get; set; } = SupportLevels.Supported;
        public DateTime? EolDate { get; set; }
        public string Message { get; set; }
        public string WebAppVersion { get; set; }
        /// <summary>
        /// True only for Supported; Deprecated, Unsupported, ServerObsolete and None all give
        /// false.
        /// </summary>
        public bool IsSupported => SupportLevel == SupportLevels.Supported;
    }
}
