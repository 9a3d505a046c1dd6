namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Primary Language
    /// </summary>
    public class ZennoVexCommonSystemAdminSystemLanguageDto
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonSystemAdminSystemLanguageDto class.
        /// </summary>
        public ZennoVexCommonSystemAdminSystemLanguageDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonSystemAdminSystemLanguageDto class.
        /// </summary>
        /// <param name="name">Id</param>
        /// <param name="isoCode">Id</param>
        /// <param name="parentLocaleIsoCode">Id</param>
        /// <param name="orgId">Id</param>
        /// <param name="totalStringsCount">Id</param>
        /// <param name="notTranslatedStringsCount">Id</param>
        /// <param name="changedStringsCount">Id</param>
        /// <param name="isDeleted">Id</param>
        /// <param name="fullName">Full Name</param>
        public ZennoVexCommonSystemAdminSystemLanguageDto(long? id = default(long?), string name = default(string), string isoCode = default(string), string parentLocaleIsoCode = default(string), long? orgId = default(long?), int? totalStringsCount = default(int?), int? notTranslatedStringsCount = default(int?), int? changedStringsCount = default(int?), bool? isDeleted = default(bool?), string fullName = default(string))
        {
            // The three string counts are nullable ints, so any mix of them can be null; work out
            // differences only after checking each one for a value.
            Id = id;
            Name = name;
            IsoCode = isoCode;
            ParentLocaleIsoCode = parentLocaleIsoCode;
            OrgId = orgId;
            // For example, a total of 120 with 30 not translated leaves 90 strings, but only when
            // both are set.
            TotalStringsCount = totalStringsCount;
            NotTranslatedStringsCount = notTranslatedStringsCount;
            ChangedStringsCount = changedStringsCount;
            IsDeleted = isDeleted;
            // FullName has a private setter, so it comes from the service or from this constructor
            // and not from later code.
            FullName = fullName;
        }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "isoCode")]
        public string IsoCode { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "parentLocaleIsoCode")]
        public string ParentLocaleIsoCode { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "orgId")]
        public long? OrgId { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "totalStringsCount")]
        public int? TotalStringsCount { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "notTranslatedStringsCount")]
        public int? NotTranslatedStringsCount { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "changedStringsCount")]
        public int? ChangedStringsCount { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// Get: Full Name
        /// </summary>
        [JsonProperty(PropertyName = "fullName")]
        public string FullName { get; private set; }
    }


}
