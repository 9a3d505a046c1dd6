/*
 * Holds claims read from a JSON web token payload under their standard short names. Aud is typed
 * object because the standard allows either one string or an array. Exp and nbf are kept as
 * strings here.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Permissions
{
    public class TokenModel
    {
        [JsonProperty(PropertyName = "aud")]
        public Object Aud { get; set; }

        [JsonProperty(PropertyName = "exp")]
        public string Exp { get; set; }

        [JsonProperty(PropertyName = "full_name")]
        public string FullName { get; set; }

        [JsonProperty(PropertyName = "iss")]
        public string Iss { get; set; }

        [JsonProperty(PropertyName = "nbf")]
        public string Nbf { get; set; }

        [JsonProperty(PropertyName = "role")]
        public List<string> Role { get; set; }
    }
}
