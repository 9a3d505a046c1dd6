/*
 * Organization-level profile: primary language, date and time formats, enabled mobile modules,
 * global settings and password rules.
 */
namespace ZennoVex.Services.App.Models.UserProfile
{
    public class OrganizationProfile : Entity
    {
        public Language PrimaryLanguage { get; set; }
        public string MultilingualStatus { get; set; }
        /// <summary>
        /// AppSettings dereferences this without a null check when validating the start module.
        /// </summary>
        public MobileModulesSettings MobileModulesSettings { get; set; }
        public bool? ModulesMobileOn { get; set; }
        public string DateFormat { get; set; }
        public string TimeFormat { get; set; }
        public GlobalSettings GlobalSettings { get; set; }
		public bool IsFirstLogin { get; set; }
		public bool RequirePasswordValidation { get; set; }
		public string PasswordValidationRegex { get; set; }
		public string PasswordValidationHelp { get; set; }
		public bool RequirePasswordChangeOnFirstLogin { get; set; }
	}
}
