/*
 * Forwards any exception to the TrackError extension under the label CheckApiException.
 */
using System;
using ZennoVex.Extensions;

namespace ZennoVex
{
    public static class TokenUtility
    {
        public static async void CheckApiException(Exception e)  
        {
            e.TrackError("CheckApiException", null, null, false);
        }
    }
}
