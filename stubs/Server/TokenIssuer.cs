// Stands in for the ZennoVex app's back-end server: access tokens (JWT, HMAC-SHA256) and refresh tokens.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ZennoVex.Server
{
    /// <summary>
    /// The access token is a JWT signed with a key made at start; its payload carries exp and the
    /// "role" list that the app's PermissionService reads. The refresh token is opaque and stored.
    /// </summary>
    public class TokenIssuer
    {
        private readonly byte[] _key = RandomNumberGenerator.GetBytes(32);
        private readonly ConcurrentDictionary<string, RefreshGrant> _refreshTokens = new ConcurrentDictionary<string, RefreshGrant>();
        private readonly ConcurrentDictionary<string, long> _oneTimeTokens = new ConcurrentDictionary<string, long>();

        public TimeSpan AccessTokenLifetime { get; set; } = TimeSpan.FromHours(1);

        public string Issuer { get; set; } = "https://127.0.0.1";

        public JsonObject Issue(JsonObject user, string deviceId)
        {
            var userId = user["id"]!.GetValue<long>();
            var now = DateTimeOffset.UtcNow;
            var payload = new JsonObject
            {
                ["sub"] = userId.ToString(),
                ["unique_name"] = user["userName"]?.GetValue<string>(),
                ["full_name"] = user["fullName"]?.GetValue<string>(),
                ["role"] = new JsonArray((user["permissions"] as JsonArray ?? new JsonArray()).Select(x => (JsonNode)JsonValue.Create(x!.GetValue<string>())).ToArray()),
                ["iss"] = Issuer,
                ["aud"] = "ZennoVex",
                ["nbf"] = now.AddSeconds(-30).ToUnixTimeSeconds(),
                ["iat"] = now.ToUnixTimeSeconds(),
                ["exp"] = now.Add(AccessTokenLifetime).ToUnixTimeSeconds()
            };

            var accessToken = Sign(payload);
            var refreshToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
            _refreshTokens[refreshToken] = new RefreshGrant { UserId = userId, DeviceId = deviceId };

            return new JsonObject
            {
                ["access_token"] = accessToken,
                ["token_type"] = "bearer",
                ["expires_in"] = (int)AccessTokenLifetime.TotalSeconds,
                ["refresh_token"] = refreshToken
            };
        }

        /// <summary>
        /// The user id of a valid, unexpired access token, or null.
        /// </summary>
        public long? Validate(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
            {
                return null;
            }

            var parts = token.Split('.');
            if (parts.Length != 3)
            {
                return null;
            }

            var expected = Base64Url(HMACSHA256.HashData(_key, Encoding.ASCII.GetBytes(parts[0] + "." + parts[1])));
            if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(parts[2])))
            {
                return null;
            }

            try
            {
                var payload = JsonNode.Parse(FromBase64Url(parts[1]))!.AsObject();
                var exp = payload["exp"]!.GetValue<long>();
                if (DateTimeOffset.FromUnixTimeSeconds(exp) <= DateTimeOffset.UtcNow)
                {
                    return null;
                }

                return long.Parse(payload["sub"]!.GetValue<string>());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Takes a refresh token once: it is removed, and the caller issues a new pair.
        /// </summary>
        public long? Redeem(string refreshToken)
        {
            if (!string.IsNullOrEmpty(refreshToken) && _refreshTokens.TryRemove(refreshToken, out var grant))
            {
                return grant.UserId;
            }

            return null;
        }

        public bool Bind(string refreshToken, string deviceId)
        {
            if (string.IsNullOrEmpty(refreshToken) || !_refreshTokens.TryGetValue(refreshToken, out var grant))
            {
                return false;
            }

            grant.DeviceId = deviceId;
            return true;
        }

        public string CreateOneTimeToken(long userId)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            _oneTimeTokens[token] = userId;
            return token;
        }

        public long? RedeemOneTimeToken(string token)
        {
            if (!string.IsNullOrEmpty(token) && _oneTimeTokens.TryRemove(token, out var userId))
            {
                return userId;
            }

            return null;
        }

        private string Sign(JsonObject payload)
        {
            var header = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            var body = Base64Url(Encoding.UTF8.GetBytes(payload.ToJsonString()));
            var signature = Base64Url(HMACSHA256.HashData(_key, Encoding.ASCII.GetBytes(header + "." + body)));
            return header + "." + body + "." + signature;
        }

        private static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static string FromBase64Url(string text)
        {
            var base64 = text.Replace('-', '+').Replace('_', '/');
            base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        private class RefreshGrant
        {
            public long UserId { get; set; }
            public string DeviceId { get; set; }
        }
    }
}
