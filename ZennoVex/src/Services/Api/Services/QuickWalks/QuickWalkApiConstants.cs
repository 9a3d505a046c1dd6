/*
 * Lowercase string keys for the quick walk states (draft, submitted, closed) and fields (title,
 * createdat, createdby).
 */
namespace ZennoVex.Services.Api.Services.QuickWalks
{
    public static class QuickWalkApiConstants
    {
        public const string DraftKey = "draft";
        public const string SubmittedKey = "submitted";
        public const string ClosedKey = "closed";
        public const string TitleKey = "title";
        public const string CreatedAtKey = "createdat";
        public const string CreatedByKey = "createdby";
    }
}
