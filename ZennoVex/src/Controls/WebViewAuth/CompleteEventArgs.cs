/*
 * Carries the token and refresh token passed to Completed subscribers, fixed at construction in
 * readonly fields.
 */
using System;

namespace ZennoVex.Controls.WebViewAuth
{
    public class CompleteEventArgs : EventArgs
    {
        public readonly string Token;
        public readonly string RefreshToken;

        public CompleteEventArgs(string token, string refreshToken)
        {
            Token = token;
            RefreshToken = refreshToken;
        }
    }
}
