/*
 * A language available to the user or organization, with translation counts whose values may be
 * null. Equality follows Id, as in Entity.
 */
namespace ZennoVex.Services.App.Models.UserProfile
{
    public class Language : Entity
    {
        public string Name { get; set; }
        public string IsoCode { get; set; }
        public string ParentLocaleIsoCode { get; set; }
        public long? OrgId { get; set; }
        public int? TotalStringsCount { get; set; }
        public int? NotTranslatedStringsCount { get; set; }
        public int? ChangedStringsCount { get; set; }
        public bool? IsDeleted { get; set; }
        public string FullName { get; set; }
    }
}
