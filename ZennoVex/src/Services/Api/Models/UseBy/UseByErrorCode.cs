/*
 * Error codes for UseBy inspection, product and category actions.
 */
namespace ZennoVex.Services.Api.Models.UseBy
{
    public enum UseByErrorCode
    {
        /// <summary>
        /// Unspecified is 0, the default; the rest get 1 to 7 by position, so reordering renumbers
        /// them.
        /// </summary>
        Unspecified,
        InspectionMustBeFullyCompletedBeforeSubmission,
        NeedToRefreshInspectionBecauseYouAreTryingToPerformActionForPastInspection,
        ActionOverProductIsNotPossibleAccordingToBusinessRules,
        InspectionIdDoesNotExistsAtDb,
        InspectionStatusDoesNotAllowToPerformActions,
        CategoryIdDoesNotExistsAtDb,
        CategoryIdDoesNotAllowDirectIndividialInspection
    }
}
