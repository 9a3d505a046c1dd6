/*
 * Lists the sign-in types. DefaultValue names None (-1), but an uninitialized AuthTypes field
 * holds 0, which is Local.
 */
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.App
{
	[DefaultValue(AuthTypes.None)]
	public enum AuthTypes
	{
		[Description("None")]
		None = -1,

		[Description("Local")]
		Local = 0,

		[Description("Active Directory")]
		Ldap = 1,

		[Description("Google+ Sign-in")]
		GooglePlus = 2,

		[Description("SAML SSO")]
		SAML = 3
	}
}
