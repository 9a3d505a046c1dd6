/*
 * Supplies localized strings from two sets. A default English set is parsed once from an embedded
 * tab-separated resource at construction, and a per-locale set is downloaded through IAppService
 * by InitLocaleStringsAsync. The indexer prefers the downloaded set once loading has succeeded and
 * falls back to the default set. GetPossibleValues returns both variants, so callers can match
 * text in either language. A successful load raises ResourcesChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models.Multilingual;
using ZennoVex.Services.App.Services.App;
using Splat;

namespace ZennoVex.Services.Utilities.Multilingual
{
    public class MultilingualService : IMultilingualService
    {
        /// <summary>
        /// True only between a successful UpdateLocales and the start of the next one. It decides
        /// whether the indexer consults _resources.
        /// </summary>
        private bool _isInitialized;
        private TranslationResourcesDto _resources;
        private TranslationResourcesDto _defaultResources;

        private IAppService AppService
        {
            get { return Locator.Current.GetService<IAppService>(); }
        }

        public string CurrentLocaleSuffix { get; set; }
        public event EventHandler ResourcesChanged;

        private void RaiseResourcesChanged()
        {
            ResourcesChanged?.Invoke(this, new EventArgs());
        }

        public MultilingualService()
        {
            SetupLocalResources();
        }

        /// <summary>
        /// If reading or parsing throws, the error is tracked with the top frame's line number and
        /// _defaultResources stays null. Default lookups then return empty strings.
        /// </summary>
        private void SetupLocalResources()
        {
            try
            {
                var multilanguageModels = DeserializeTcv();

                _defaultResources = new TranslationResourcesDto() { DbStrings = new List<DbStringModel>()
                    { 
                        new DbStringModel() {
                            Strings = MapTsv(multilanguageModels)
                        }
                    } 
                };
            }
            catch (Exception e)
            {
                var stackTrace = new StackTrace(e, true);
                var lineNumber = stackTrace.GetFrame(0).GetFileLineNumber();
                e.TrackError($" line {lineNumber}");
            }
        }

        public async Task<LoadingMultilingualStatus> InitLocaleStringsAsync(string localeSuffix)
        {
            // Skips reloading when the suffix matches the current one, ignoring case, and the last
            // load succeeded. After a failed load, the same suffix triggers a new attempt.
            if (string.Equals(localeSuffix, CurrentLocaleSuffix, StringComparison.InvariantCultureIgnoreCase) &&
                _isInitialized)
            {
                return new LoadingMultilingualStatus() { IsLoaded = true };
            }

            CurrentLocaleSuffix = localeSuffix;
            return await UpdateLocales();
        }

        /// <summary>
        /// When not initialized, lookup uses defaults only; when initialized, it tries the loaded
        /// set and then the defaults. A blank result becomes the key wrapped in percent signs, so
        /// "Foo" found nowhere returns "%Foo%". A null or empty key returns null.
        /// </summary>
        public string this[string resourceId]
        {
            get
            {
                if (string.IsNullOrEmpty(resourceId))
                {
                    return null;
                }

                var val = "";

                if (!_isInitialized)
                {
                    val = GetResourceByKey(resourceId, _defaultResources);
                }
                else
                {
                    // if localizator is initialized
                    val = GetResourceByKey(resourceId, _resources);
                    if (!string.IsNullOrEmpty(val))
                    {
                        return val;
                    }

                    // if _resources doesn't contain mentioned value
                    val = GetResourceByKey(resourceId, _defaultResources);
                }

                if (string.IsNullOrWhiteSpace(val))
                {
                    val = $"%{resourceId}%";
                }

                return val;
            }
        }

        public List<string> GetPossibleValues(string resourceId)
        {
            var possibleValues = new List<string>();

            if (string.IsNullOrEmpty(resourceId))
            {
                return possibleValues;
            }

            // The default value is always added, even when it is empty; the current value is added
            // only when it is non-empty and different. Default "Create" and current "Créer" give
            // two entries, while equal values give one.
            var defaultValue = GetResourceByKey(resourceId, _defaultResources);
            possibleValues.Add(defaultValue);

            // Reads _resources regardless of _isInitialized, so a previously loaded set is still
            // used during or after a failed reload.
            var currentValue = GetResourceByKey(resourceId, _resources);
            if (!string.IsNullOrEmpty(currentValue) && currentValue != defaultValue)
            {
                possibleValues.Add(currentValue);
            }
            return possibleValues;
        }

        public string GetDefaultValue(string resourceId)
        {
            if (string.IsNullOrEmpty(resourceId))
            {
                return null;
            }

            return GetResourceByKey(resourceId, _defaultResources);
        }

        /// <summary>
        /// Walks the DbStrings groups in order and returns the first value whose ResourceId equals
        /// the key exactly (ordinal, case-sensitive). A null pack or no match gives "".
        /// </summary>
        private string GetResourceByKey(string key, TranslationResourcesDto storagePack)
        {
            if (storagePack?.DbStrings == null)
            {
                return "";
            }

            foreach (var dbString in storagePack.DbStrings)
            {
                var resourceStringModel = dbString.Strings.FirstOrDefault(x => string.Equals(x.ResourceId, key));
                if (resourceStringModel != null)
                {
                    return resourceStringModel.Value;
                }
            }

            return "";
        }

        public bool IsInitialized()
        {
            return _isInitialized;
        }

        private async Task<LoadingMultilingualStatus> UpdateLocales()
        {
            // Cleared before the request so the indexer serves defaults while loading. If the
            // service returns null, the flag stays false and the previous _resources is kept but
            // ignored by the indexer.
            _isInitialized = false;
            var status = await AppService.GetTranslationResources(CurrentLocaleSuffix);
            if (status != null)
            {
                _resources = status;
                _isInitialized = true;
                RaiseResourcesChanged();
                return new LoadingMultilingualStatus() { IsLoaded = true };
            }
            return new LoadingMultilingualStatus() { IsLoaded = false };
        }

        private List<TsvMultilingualModel> DeserializeTcv()
        {
            var assembly = Assembly.GetExecutingAssembly();
            const string resourceName = "ZennoVex.Resources.mobile_static_resources.tsv";

            List<TsvMultilingualModel> records = null;

            // A missing resource name gives a null stream, which makes StreamReader throw;
            // SetupLocalResources catches that.
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream))

            using (var csv = new CsvReader(reader, new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                HasHeaderRecord = true,
                Delimiter = "\t",
                BadDataFound = context => { }
            }))
            {
                // The first row is read as a header and fields are split on tabs. The empty
                // BadDataFound handler lets malformed fields through without throwing.
                records = csv.GetRecords<TsvMultilingualModel>().ToList();
            }

            return records;
        }

        private List<ResourceStringModel> MapTsv(List<TsvMultilingualModel> input)
        {
            var result = new List<ResourceStringModel>();

            input.ForEach(x =>
            {
                // Each TSV row becomes one entry, with Key as ResourceId, String as Value and
                // Category as ResourceSet, all tagged en-US.
                var mappedItem = new ResourceStringModel() { ResourceId = x.Key, Value = x.String, ResourceSet = x.Category, LocaleId = "en-US" };
                result.Add(mappedItem);
            });

            return result;
        }
    }
}
