/*
 * Outcome of an API call. It succeeds when no ApiErrorInfo is set, and it has a warning when
 * ApiWarning is anything but None, so a call can succeed with a warning. Equality compares the
 * error info through its own Equals, and the warning.
 */
namespace ZennoVex.Services.Api.Core
{
    public class ApiState
    {
        public bool Success => ApiErrorInfo == null;
        public ApiErrorInfo ApiErrorInfo { get; set; }
        public bool HasWarning => ApiWarning != ApiWarning.None;
        public ApiWarning ApiWarning { get; set; }

        public override bool Equals(object obj)
        {
            var state = obj as ApiState;
            return state != null &&
                   Equals(ApiErrorInfo, state.ApiErrorInfo) &&
                   Equals(ApiWarning, state.ApiWarning);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication wrap on overflow instead of throwing in a checked
            // build.
            unchecked
            {
                return ((ApiErrorInfo != null ? ApiErrorInfo.GetHashCode() : 0) * 397) ^ (int)ApiWarning;
            }
        }
    }
}
