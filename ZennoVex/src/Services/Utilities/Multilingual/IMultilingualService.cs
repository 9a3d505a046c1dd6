/*
 * Declares localized string lookup for the current locale suffix. InitLocaleStringsAsync loads a
 * locale and reports a LoadingMultilingualStatus. An indexer returns a string by resource id, with
 * extra lookups for possible values and the default value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models.Multilingual;

namespace ZennoVex.Services.Utilities.Multilingual
{
    using ZennoVex.Services.App;

    public interface IMultilingualService
    {
        string CurrentLocaleSuffix { get; }

        Task<LoadingMultilingualStatus> InitLocaleStringsAsync(string localeSuffix);

        /// <summary>
        /// Raised for subscribers, such as bound views, that need to react when the loaded
        /// resources change.
        /// </summary>
        event EventHandler ResourcesChanged;

        string this[string resourceId] { get; }

        List<string> GetPossibleValues(string resourceId);

        string GetDefaultValue(string resourceId);
    }
}
