/*
 * Decodes the middle section of a sign-in token into a TokenModel, wraps its Role in a
 * UserRolePermission, and answers permission questions by masking that object's bit fields with
 * constants from Permissions. Decoding runs in a fixed order: GetMainSectionBorder, then FixToken,
 * then Base64Decode, then JSON deserialization. A failure at any step throws out of ParseToken.
 * The single-bit checks are the building blocks, and the composite checks call them, so changing
 * one basic check such as P403 changes every composite that uses it. A few checks also read the
 * user's profile settings or role list through Splat when they are called.
 */
using System;
using System.Net.Sockets;
using System.Text;
using ZennoVex.Services.Api.Models.Permissions;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;
using Newtonsoft.Json;
using Splat;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.Services.Utilities.Permissions {
	/// <summary>
	/// Permission checks built on the role bit fields of the sign-in token. Every check returns
	/// false until ParseToken has been given a non-blank token.
	/// </summary>
	public class PermissionService : IPermissionService {

		#region Private Fields

		/// <summary>
		/// This is the only state the checks read, and null means no parsed token. Only ParseToken
		/// and ResetPermissions assign it.
		/// </summary>
		private UserRolePermission roles;

		/// <summary>
		/// It is resolved from Splat's Locator on every access and never cached. If no
		/// IUserProfileService is registered, GetService returns null, and the checks that read
		/// Settings or Profile throw.
		/// </summary>
		public IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

		#endregion

		#region Constructors

		/// <summary>
		/// Nothing is set here, so roles starts as null and every guarded check returns false until
		/// ParseToken succeeds.
		/// </summary>
		public PermissionService() {

		}

		#endregion

		#region Interface Implementation - TOKEN PARSING

		/// <summary>
		/// After this call, every check that goes through IsValidRoles returns false. So does every
		/// composite built on those checks.
		/// </summary>
		public void ResetPermissions() {
			roles = null;
		}

		/// <summary>
		/// Only the middle dot-separated section is read. It is base64url-decoded to JSON without
		/// checking the signature. A malformed token throws here and leaves the earlier roles in
		/// place.
		/// </summary>
		public void ParseToken(string token) {
			// A blank or whitespace token clears the roles instead of throwing, with the same
			// effect as ResetPermissions.
			if (string.IsNullOrWhiteSpace(token)) {
				roles = null;
				return;
			}

			// The order matters. FixToken needs the raw base64url section, and Base64Decode needs
			// the standard alphabet and padding that FixToken produces. For example, a section of
			// length 6 gets "==" and reaches length 8 before decoding.
			var tokenModel = SafeJsonConvert.DeserializeObject<TokenModel>(Base64Decode(FixToken(GetMainSectionBorder(token))));
			// The previous roles object is replaced whole, not merged, so bits from an earlier
			// token never carry over into the new one.
			roles = new UserRolePermission(tokenModel.Role);
		}

		/// <summary>
		/// A token with no dot gives an array of length 1, and indexing [1] then throws
		/// IndexOutOfRangeException.
		/// </summary>
		private string GetMainSectionBorder(string rawToken) {
			// ParseToken already filters out null and whitespace tokens, so this branch is not
			// reached from there.
			if (string.IsNullOrEmpty(rawToken))
				return "";
			// For "a.b.c", Split gives ["a","b","c"] and index 1 is "b". Extra dots only add later
			// elements and do not change which part is taken.
			var tokenSplitted = rawToken.Split('.');
			if (tokenSplitted.Length < 1)
				return "";
			// A two-part token "header.payload" still works, because only index 1 is read and no
			// third part is required.
			return tokenSplitted[1];
		}
		/// <summary>
		/// Convert.FromBase64String throws FormatException for input that is not standard base64,
		/// such as leftover '-' or '_' characters, which is why FixToken runs first. The decoded
		/// bytes are read as UTF-8.
		/// </summary>
		public static string Base64Decode(string base64EncodedData) {
			var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
			return Encoding.UTF8.GetString(base64EncodedBytes);
		}
		/// <summary>
		/// Turns base64url into standard base64 and adds padding. For example, a length of 10 has
		/// 10 % 4 = 2, so "==" is added to reach 12. A remainder of 1 can never be valid base64.
		/// </summary>
		public static string FixToken(string rawToken) {
			// Swapping the two URL-safe characters does not change the length, so the modulo below
			// sees the same count. For example, a length of 7 has remainder 3 and gets one "=",
			// giving 8.
			rawToken = rawToken.Replace('-', '+').Replace('_', '/');
			switch (rawToken.Length % 4) {
				case 0:
					break;
				case 2:
					rawToken += "==";
					break;
				case 3:
					rawToken += "=";
					break;
				// ParseToken does not catch this ArgumentException, so it reaches ParseToken's
				// caller.
				default:
					throw new System.ArgumentException("Illegal base64url string!");
			}

			return rawToken;
		}

		#endregion

		#region Logic

		/// <summary>
		/// Almost every check uses this guard. Because &amp;&amp; short-circuits, no field of roles
		/// is read when it is false.
		/// </summary>
		private bool IsValidRoles() => roles != null;

		/// <summary>
		/// The &gt; 0 test works for all these masks because none of them sets the sign bit.
		/// </summary>
		public bool HasOM001Permission() => IsValidRoles() && ((roles.O & Permissions.M001) > 0);
		public bool HasOM003Permission() => IsValidRoles() && ((roles.O & Permissions.M003) > 0);
		public bool HasOM011Permission() => IsValidRoles() && ((roles.O & Permissions.M011) > 0);
		public bool HasRulesBuilderPermission() => IsValidRoles() && ((roles.O & Permissions.M037) > 0);

		/// <summary>
		/// Each check in this run ANDs roles.U with one constant. For example, if roles.U is 6
		/// (binary 110) and the mask is 2 (binary 010), the AND is 2, which is greater than 0, so
		/// the result is true.
		/// </summary>
		public bool HasUT100Permission() => IsValidRoles() && ((roles.U & Permissions.UT100) > 0);
		public bool HasUT200Permission() => IsValidRoles() && ((roles.U & Permissions.UT200) > 0);
		public bool HasUT300Permission() => IsValidRoles() && ((roles.U & Permissions.UT300) > 0);
		public bool HasUT400Permission() => IsValidRoles() && ((roles.U & Permissions.UT400) > 0);
		public bool HasUT500Permission() => IsValidRoles() && ((roles.U & Permissions.UT500) > 0);
		public bool HasUT550Permission() => IsValidRoles() && ((roles.U & Permissions.UT550) > 0);
		public bool HasUT700Permission() => IsValidRoles() && ((roles.U & Permissions.UT700) > 0);
		public bool HasUT750Permission() => IsValidRoles() && ((roles.U & Permissions.UT750) > 0);
		/// <summary>
		/// This check sits among the UT checks but reads roles.C, not roles.U.
		/// </summary>
		public bool HasP701Permission() => IsValidRoles() && ((roles.C & Permissions.P701) > 0);
		public bool HasUT800Permission() => IsValidRoles() && ((roles.U & Permissions.UT800) > 0);
		public bool HasUT810Permission() => IsValidRoles() && ((roles.U & Permissions.UT810) > 0);
		public bool HasUT825Permission() => IsValidRoles() && ((roles.U & Permissions.UT825) > 0);
		public bool HasUT850Permission() => IsValidRoles() && ((roles.U & Permissions.UT850) > 0);
		public bool HasUT900Permission() => IsValidRoles() && ((roles.U & Permissions.UT900) > 0);
		public bool HasUT910Permission() => IsValidRoles() && ((roles.U & Permissions.UT910) > 0);
		public bool HasUT930Permission() => IsValidRoles() && ((roles.U & Permissions.UT930) > 0);
		public bool HasUT931Permission() => IsValidRoles() && ((roles.U & Permissions.UT931) > 0);
		public bool HasUT1300Permission() => IsValidRoles() && ((roles.U & Permissions.UT1300) > 0);
		public bool HasUT1810Permission() => IsValidRoles() && ((roles.U & Permissions.UT1810) > 0);
		public bool HasUT1800Permission() => IsValidRoles() && ((roles.U & Permissions.UT1800) > 0);
		public bool HasUT1900Permission() => IsValidRoles() && ((roles.U & Permissions.UT1900) > 0);
		public bool HasUT2050Permission() => IsValidRoles() && ((roles.U & Permissions.UT2050) > 0);

		/// <summary>
		/// HasChangeUserSettingsPermission, HasChangeUserPhotoPermission,
		/// HasCustomFormCreatorPermission and HasImpersonationPermission reuse these GA checks.
		/// </summary>
		public bool HasP101Permission() => IsValidRoles() && ((roles.GA & Permissions.P101) > 0);
		public bool HasP108Permission() => IsValidRoles() && ((roles.GA & Permissions.P108) > 0);
		public bool HasP125Permission() => IsValidRoles() && ((roles.GA & Permissions.P125) > 0);
		public bool HasP131Permission() => IsValidRoles() && ((roles.GA & Permissions.P131) > 0);

		/// <summary>
		/// P401 also needs P402 and P403, and P402 needs P403, so the bits act as a hierarchy and
		/// not as separate flags.
		/// </summary>
		public bool HasP401Permission() => IsValidRoles() && ((roles.HT & Permissions.P401) > 0 && HasP402Permission() && HasP403Permission());
		/// <summary>
		/// This calls HasP403Permission, so a token that has the P402 bit but lacks P403 gets false
		/// here.
		/// </summary>
		public bool HasP402Permission() => IsValidRoles() && ((roles.HT & Permissions.P402) > 0 && HasP403Permission());
		/// <summary>
		/// P403 is the base of the HT hierarchy, since P401 and P402 both depend on it. It has no
		/// further dependency.
		/// </summary>
		public bool HasP403Permission() => IsValidRoles() && ((roles.HT & Permissions.P403) > 0);
		public bool HasP404Permission() => IsValidRoles() && ((roles.HT & Permissions.P404) > 0);
		public bool HasP405Permission() => IsValidRoles() && ((roles.HT & Permissions.P405) > 0);
		public bool HasP408Permission() => IsValidRoles() && ((roles.HT & Permissions.P408) > 0);
		/// <summary>
		/// HasTicketFollowingPermission uses this check together with UT500.
		/// </summary>
		public bool Has510Permission() => IsValidRoles() && ((roles.HT & Permissions.P510) > 0);

		/// <summary>
		/// These four L checks are the task-management bits. HasAnyTaskManagementPermission ORs
		/// them together, and many task checks spell out the same OR inline.
		/// </summary>
		public bool HasP1301Permission() => IsValidRoles() && ((roles.L & Permissions.P1301) > 0);
		public bool HasP1302Permission() => IsValidRoles() && ((roles.L & Permissions.P1302) > 0);
		public bool HasP1303Permission() => IsValidRoles() && ((roles.L & Permissions.P1303) > 0);
		public bool HasP1304Permission() => IsValidRoles() && ((roles.L & Permissions.P1304) > 0);
		/// <summary>
		/// True only for a user with P1304 and without P1303.
		/// </summary>
		public bool IsUserDepartmentManager() => HasP1304Permission() && !HasP1303Permission();

		public bool HasP801Permission() => IsValidRoles() && ((roles.TM & Permissions.P801) > 0);
		public bool HasP802Permission() => IsValidRoles() && ((roles.TM & Permissions.P802) > 0);
		public bool HasP803Permission() => IsValidRoles() && ((roles.TM & Permissions.P803) > 0);
		public bool HasP804Permission() => IsValidRoles() && ((roles.TM & Permissions.P804) > 0);
		public bool HasP805Permission() => IsValidRoles() && ((roles.TM & Permissions.P805) > 0);
		public bool HasP811Permission() => IsValidRoles() && ((roles.TM & Permissions.P811) > 0);
		public bool HasP812Permission() => IsValidRoles() && ((roles.TM & Permissions.P812) > 0);
		public bool HasP813Permission() => IsValidRoles() && ((roles.TM & Permissions.P813) > 0);
		public bool HasP814Permission() => IsValidRoles() && ((roles.TM & Permissions.P814) > 0);
		public bool HasP816Permission() => IsValidRoles() && ((roles.TM & Permissions.P816) > 0);
		public bool HasP818Permission() => IsValidRoles() && ((roles.TM & Permissions.P818) > 0);
		/// <summary>
		/// This is the only check that reads P820.
		/// </summary>
		public bool HasRecurringTaskCreatorPermissions() => IsValidRoles() && ((roles.TM & Permissions.P820) > 0);
		public bool HasP901Permission() => IsValidRoles() && ((roles.TM & Permissions.P901) > 0);

		/// <summary>
		/// P401 and P402 each require P403, so "P401 or P402 or P403" is true exactly when P403
		/// holds. This check therefore reduces to UT400 and P403, and the same reduction applies to
		/// every ticket check below that uses that OR.
		/// </summary>
		public bool HasTicketsOpenAndUnassignedPermissions() =>
			IsValidRoles() && (HasUT400Permission() && (HasP401Permission() || HasP402Permission() || HasP403Permission()));
		/// <summary>
		/// UT500 alone grants ticket access, even without UT400 or any HT bit.
		/// </summary>
		public bool HasTicketsAccessPermissions() => IsValidRoles() && (HasTicketsOpenAndUnassignedPermissions() || HasUT500Permission());

		/// <summary>
		/// Three conditions must all hold: UT900 or UT910, then UT1300, then any of the four L
		/// bits. For example, UT910 with UT1300 and P1304 gives true, and removing UT1300 gives
		/// false.
		/// </summary>
		public bool HasLocationTasksPermissions() =>
			IsValidRoles() && (HasUT900Permission() || HasUT910Permission()) && HasUT1300Permission()
			&& (HasP1301Permission() || HasP1302Permission() || HasP1303Permission() || HasP1304Permission());

		/// <summary>
		/// This is stricter than the location-task check: it accepts only UT900, not UT910, and
		/// only P1301 or P1302.
		/// </summary>
		public bool HasReportingTasksPermissions() =>
			IsValidRoles() && (HasUT900Permission() && HasUT1300Permission() && (HasP1301Permission() || HasP1302Permission()));

		/// <summary>
		/// Unlike the location and reporting checks, this one does not need UT1300, but it does
		/// need P1303 specifically.
		/// </summary>
		public bool HasDueTodayTasksPermissions() =>
			IsValidRoles() && ((HasUT900Permission() || HasUT910Permission()) && HasP1303Permission());

		public bool HasFieldManagerPermissions() => IsValidRoles() && (HasUT810Permission() && (HasP1301Permission() || HasP1302Permission()));

		public bool HasConductorPermissionsOfStoreVisits() => IsValidRoles() && HasUT1800Permission();

		/// <summary>
		/// It requires the same three bits as HasAdvancedTaskCreationAndDistributionPermissions.
		/// </summary>
		public bool HasPermissionsToReopenCorporateTask() =>
			IsValidRoles() && HasUT800Permission() && HasP801Permission() && HasP803Permission();

		public bool HasPermissionsForCreateStoreVisits() =>
			IsValidRoles() && (HasUT1800Permission() && (HasP1301Permission()
			 || HasP1302Permission() || HasP1303Permission() || HasP1304Permission()));

		public bool HasPermissionsForDeleteQuickTask() =>
			IsValidRoles() && (HasUT810Permission() && HasP811Permission() && HasP812Permission());

		public bool HasQuickTaskCreatorPermissions() => IsValidRoles() && (HasUT810Permission() && HasP811Permission());

		/// <summary>
		/// Unlike most checks, UT800 and P801 are alternatives here. Either one, together with any
		/// task-management bit, is enough.
		/// </summary>
		public bool HasQuickTaskViewingPermissions() => IsValidRoles() && (HasUT800Permission() || HasP801Permission())
																			&& (HasP1301Permission() || HasP1302Permission() || HasP1303Permission() ||
																					HasP1304Permission());

		/// <summary>
		/// It has the same shape as quick-task viewing, with UT900 and P901 as the alternatives.
		/// </summary>
		public bool HasAdvancedTaskViewingPermissions() => IsValidRoles() && (HasUT900Permission() || HasP901Permission())
																			&& (HasP1301Permission() || HasP1302Permission() || HasP1303Permission() ||
																					HasP1304Permission());

		public bool HasQuickTaskReceiverPermissions() => IsValidRoles() && HasUT910Permission();

		public bool HasPermissionForDeleteQuickWalk() => IsValidRoles() && (HasUT810Permission() && HasP814Permission());

		public bool HasPermissionsForCreateQuickWalk() => IsValidRoles() && (HasUT810Permission() && HasP813Permission());
		/// <summary>
		/// &amp;&amp; binds tighter than ||, so this is (P1301 and P1302) or P1303 or P1304.
		/// </summary>
		public bool HasPermissionForPrimaryLocationNotification() => IsValidRoles() &&
			(HasP1301Permission() && HasP1302Permission() || HasP1303Permission() || HasP1304Permission());
		/// <summary>
		/// These are the same conditions as HasPermissionsToReopenCorporateTask.
		/// </summary>
		public bool HasAdvancedTaskCreationAndDistributionPermissions() => IsValidRoles() && HasUT800Permission() &&
			HasP801Permission() && HasP803Permission();

		public bool HasAdvancedTaskCreationPermissions() => IsValidRoles() && HasUT800Permission() &&
			HasP801Permission();

		/// <summary>
		/// The guard and the user-settings lookup come from HasDistrOptionsChangePermission, and
		/// this check then adds P816.
		/// </summary>
		public bool HasRequirementsAndDistrOptionsChangePermission() => HasDistrOptionsChangePermission() && HasP816Permission();

		/// <summary>
		/// The DistributionDepartmentsEnabled setting only limits P1304. P1301, P1302 or P1303
		/// alone is enough. UserProfileService is looked up through Splat on each call.
		/// </summary>
		public bool HasDistrOptionsChangePermission() => IsValidRoles() &&
			(HasP1301Permission() || HasP1302Permission() || HasP1303Permission() ||
			 HasP1304Permission() && UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled);

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so the two pairs are UT800 with P801, or UT810 with
		/// P811. A mixed pair such as UT800 with P811 gives false.
		/// </summary>
		public bool HasRoleAssignmentPermission() =>
			IsValidRoles() &&
			(HasUT800Permission() && HasP801Permission() || HasUT810Permission() && HasP811Permission());

		public bool HasCustomFormCreatorPermission() => IsValidRoles() && HasP108Permission();

		public bool HasStoreVisitConductorOrReceiverPermission() => IsValidRoles() &&
			(HasUT1800Permission() || HasUT1810Permission());

		/// <summary>
		/// UT910 alone is enough. Otherwise UT810, P811 and P812 are all needed, through
		/// HasQuickTaskCreatorPermissions.
		/// </summary>
		public bool HasQuickTaskReopenPermission() => IsValidRoles() && (HasUT910Permission() ||
			(HasQuickTaskCreatorPermissions() && HasP812Permission()));

		public bool HasChangeUserSettingsPermission() => IsValidRoles() && HasUT100Permission() && HasP101Permission();

		/// <summary>
		/// This builds on the settings check, so changing the photo needs UT100, P101 and P131
		/// together.
		/// </summary>
		public bool HasChangeUserPhotoPermission() => HasChangeUserSettingsPermission() && HasP131Permission();

		/// <summary>
		/// HasPermissionsForCreatedTask reuses this check.
		/// </summary>
		public bool HasAnyTaskManagementPermission() => IsValidRoles() &&
			(HasP1301Permission() || HasP1302Permission() || HasP1303Permission() || HasP1304Permission());

		/// <summary>
		/// OM003 and P803 are always required. Between them, any one of the following is enough:
		/// UT800 with a task-management bit, or OM011 with UT850, or P801 alone.
		/// </summary>
		public bool HasDistributedTaskCreatorPermissions() => IsValidRoles() && HasOM003Permission() &&
		                                                      (
			                                                      (HasUT800Permission() && (HasP1301Permission() ||
			                                                       HasP1302Permission() || HasP1303Permission() ||
			                                                       HasP1304Permission()))
		                                                      || (HasOM011Permission() && HasUT850Permission())
		                                                      || HasP801Permission()
		                                                      ) && HasP803Permission();

		public bool HasDistributedTaskDeletePermissions() => IsValidRoles() && HasUT800Permission() && HasP802Permission();

		/// <summary>
		/// This needs P1301 specifically, whereas HasDistributedTaskCreatorPermissions accepts any
		/// L bit together with UT800.
		/// </summary>
		public bool HasFullDistributedTaskCreatorPermissions() => IsValidRoles() && HasOM003Permission() &&
			(HasUT800Permission() || HasUT850Permission()) && HasP1301Permission();

		public bool HasDistributedTaskViewerPermissions() => IsValidRoles() && HasUT900Permission();

		public bool HasDistributedTaskViewerPermissionsForLocationTasks() => IsValidRoles() && HasUT900Permission() && HasUT1300Permission()
			&& HasP1303Permission();

		public bool HasPermissionsForCreatedTask() => IsValidRoles() && HasP801Permission() && HasAnyTaskManagementPermission();

		/// <summary>
		/// Allowed unless the user has UT930 without UT931. UT900 grants access before that test,
		/// and a user with neither UT930 nor UT900 is also allowed.
		/// </summary>
		public bool HasDistributedTaskCommentsViewer() {
			if (!IsValidRoles()) {
				return false;
			}

			if (HasUT900Permission()) {
				return true;
			}

			// For example, UT930 set with UT931 and UT900 clear gives false, and also setting
			// UT931 gives true.
			if (HasUT930Permission() && !HasUT931Permission()) {
				return false;
			}

			return true;
		}

		public bool HasFullPermissionsForOpenCorporateTask() =>
			IsValidRoles() && (HasUT900Permission() && HasUT1300Permission() && (HasP1301Permission() || HasP1302Permission()
				|| HasP1303Permission() || HasP1304Permission()));

		/// <summary>
		/// Unlike the Full variant, this one needs both P1303 and P1304.
		/// </summary>
		public bool HasSpecificPermissionsForOpenCorporateTask() => IsValidRoles() && (HasUT900Permission() && HasUT1300Permission() && HasP1303Permission()
			&& HasP1304Permission());



		public bool HasKBaseViewerPermissions() => IsValidRoles() && (HasUT200Permission() || HasUT300Permission());

		/// <summary>
		/// roles.KB is read only after HasKBaseViewerPermissions has passed IsValidRoles, so roles
		/// is non-null at that point.
		/// </summary>
		public bool HasKBArticleComment() => HasKBaseViewerPermissions() && ((roles.KB & Permissions.P205) > 0);

		/// <summary>
		/// This is the same condition as HasTicketCreatingPermission.
		/// </summary>
		public bool HasTicketViewingPermission() => IsValidRoles() && (HasUT400Permission() || HasUT500Permission());

		public bool HasTicketResolutionViewingDatePermission() => IsValidRoles() &&
																  (HasUT400Permission() &&
																   (HasP401Permission() || HasP402Permission() ||
																	HasP403Permission()));

		public bool HasTicketCreatingPermission() => IsValidRoles() && (HasUT400Permission() || HasUT500Permission());
		public bool HasTicketViewMySupportGroupPermission() => IsValidRoles() &&
																((HasUT400Permission() && HasP403Permission()));

		/// <summary>
		/// It needs OM001 plus either ticket user type. The outer parentheses do not change the
		/// result.
		/// </summary>
		public bool HasTicketViewMyRequestedGroupPermission() => (IsValidRoles() && HasOM001Permission() &&
																  (HasUT400Permission() || HasUT500Permission()));

		/// <summary>
		/// This is the requested-group condition with UT1300 added.
		/// </summary>
		public bool HasTicketViewMyLocationGroupPermission() => IsValidRoles() && (HasOM001Permission() && HasUT1300Permission() &&
																				  (HasUT400Permission() || HasUT500Permission()));

		/// <summary>
		/// P401 itself requires P402 and P403, so this needs UT400 and all three HT bits.
		/// </summary>
		public bool HasTicketViewAllSupportGroupPermission() => IsValidRoles() &&
																(HasUT400Permission() && HasP401Permission());

		public bool HasTicketLocationChangePermission() => IsValidRoles() && (HasUT1300Permission() && (HasP1301Permission() || HasP1302Permission()));
		public bool HasTicketTimeLogPermission() => IsValidRoles() &&
													(HasUT400Permission() &&
													 (HasP401Permission() || HasP402Permission() || HasP403Permission()));
		public bool HasTicketChangeAssigneePermission() => IsValidRoles() &&
														   (HasUT400Permission() &&
															(HasP401Permission() || HasP402Permission() ||
															 HasP403Permission()));

		/// <summary>
		/// This adds P408 on top of the base of UT400 and P403.
		/// </summary>
		public bool HasTicketChangeRequestorPermission() => IsValidRoles() &&
															(HasUT400Permission() &&
															 (HasP401Permission() || HasP402Permission() || HasP403Permission()) &&
															 HasP408Permission());

		public bool HasTicketChangeGroupPermission() => IsValidRoles() &&
														(HasUT400Permission() &&
														 (HasP401Permission() || HasP402Permission() || HasP403Permission()) &&
														 HasP405Permission());

		/// <summary>
		/// UT500 alone is enough and skips both UT400 and the HT bits.
		/// </summary>
		public bool HasTicketChangePriorityPermission() => IsValidRoles() &&
														   ((HasUT400Permission() &&
															 (HasP401Permission() || HasP402Permission() ||
															  HasP403Permission())) || HasUT500Permission());

		public bool HasTicketWaitingPermission() => IsValidRoles() &&
													(HasUT400Permission() &&
													 (HasP401Permission() || HasP402Permission() || HasP403Permission()));

		public bool HasTicketMergePermission() => IsValidRoles() &&
												  (HasUT400Permission() &&
												   (HasP401Permission() || HasP402Permission() || HasP403Permission()));

		public bool HasTicketSpamPermission() => IsValidRoles() &&
												 (HasUT400Permission() &&
												  (HasP401Permission() || HasP402Permission() || HasP403Permission()));

		/// <summary>
		/// This adds P404 on top of the base of UT400 and P403.
		/// </summary>
		public bool HasTicketDeletePermission() => IsValidRoles() &&
												   (HasUT400Permission() &&
													(HasP401Permission() || HasP402Permission() || HasP403Permission()) &&
													HasP404Permission());

		public bool HasTicketAddFollowersPermission() => IsValidRoles() &&
														 (HasUT400Permission() &&
														  (HasP401Permission() || HasP402Permission() || HasP403Permission()));

		/// <summary>
		/// This has the same shape as the priority check: the UT400 base, or UT500 alone.
		/// </summary>
		public bool HasTicketResolvingPermission() => IsValidRoles() &&
													  ((HasUT400Permission() &&
														(HasP401Permission() || HasP402Permission() || HasP403Permission()))
													   || HasUT500Permission());

		/// <summary>
		/// Both UT500 and the P510 bit from Has510Permission are required. UT400 plays no part
		/// here.
		/// </summary>
		public bool HasTicketFollowingPermission() => IsValidRoles() && (HasUT500Permission() && Has510Permission());

		/// <summary>
		/// There is no direct IsValidRoles call, but HasUT1900Permission applies it, so the result
		/// is false when no token has been parsed.
		/// </summary>
		public bool HasUseByViewingPermission() => HasUT1900Permission();

		/// <summary>
		/// HasP125Permission applies the guard, so this is false when no token has been parsed.
		/// </summary>
		public bool HasImpersonationPermission() => HasP125Permission();

		/// <summary>
		/// There is no IsValidRoles guard on roles.KB. It is reached only after
		/// HasUT2050Permission, which is false when roles is null.
		/// </summary>
		public bool HasNewsViewingPermission() => HasUT2050Permission() && (roles.KB & Permissions.P2051) > 0;
		/// <summary>
		/// Like news viewing, this relies on HasUT2050Permission returning false for null roles
		/// before roles.KB is read.
		/// </summary>
		public bool HasNewsCommentingPermission() => HasUT2050Permission() && (roles.KB & Permissions.P2055) > 0;
		/// <summary>
		/// This takes any mask. Passing Permissions.UT400 matches HasUT400Permission, a mask with
		/// several bits ORed together is true if any one of them is set, and a mask of 0 always
		/// gives false.
		/// </summary>
		public bool HasUserTypePermission(long permission) => IsValidRoles() && ((roles.U & permission) > 0);

		/// <summary>
		/// Allowed with any task-management bit, or when the user's profile role list contains the
		/// subtask's role.
		/// </summary>
		public bool HasSubtaskChangeStatusPermission(App.Models.Common.Role subtaskRole) =>
			IsValidRoles() &&

			(HasP1301Permission() || HasP1302Permission() || HasP1303Permission() || HasP1304Permission()
				|| UserProfileService.Profile.RolesList.Contains(subtaskRole));

		/// <summary>
		/// There is no direct guard here, but both called checks apply IsValidRoles. The result
		/// matches the first pair of HasRoleAssignmentPermission.
		/// </summary>
		public bool CanAssignTaskToRole() => HasUT800Permission() && HasP801Permission();

		public bool CanAssignTaskToUser() => HasUT810Permission() && HasP811Permission();
		/// <summary>
		/// This needs P801 and P811 only, without the UT800 and UT810 bits that the two methods
		/// above also require.
		/// </summary>
		public bool СanCreateAllTasks() => HasP801Permission() && HasP811Permission();

		/// <summary>
		/// Either UT bit alone is enough, and no P bit is checked.
		/// </summary>
		public bool HasAdvancedTaskReopenPermissions() => HasUT800Permission() || HasUT900Permission();

		#endregion

	}
}
