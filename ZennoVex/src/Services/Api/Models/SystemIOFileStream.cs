using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// JSON shape of a file stream as the service describes it; it only carries values. Most
    /// setters are private, so after construction Newtonsoft.Json fills those only because of their
    /// JsonProperty attributes.
    /// </summary>
    public class SystemIOFileStream
    {
        /// <summary>
        /// Used by the deserializer. Properties start out null until the JSON fills them.
        /// </summary>
        public SystemIOFileStream()
        {
        }


        /// <summary>
        /// Optional arguments let a caller build a partial description. Position, ReadTimeout and
        /// WriteTimeout can also be changed later through their public setters.
        /// </summary>
        public SystemIOFileStream(bool? canRead = null, bool? canWrite = null, bool? canSeek = null, bool? isAsync = null, long? length = null, string name = null, long? position = null, object handle = null, MicrosoftWin32SafeHandlesSafeFileHandle safeFileHandle = null, bool? canTimeout = null, int? readTimeout = null, int? writeTimeout = null)
        {
            CanRead = canRead;
            CanWrite = canWrite;
            CanSeek = canSeek;
            IsAsync = isAsync;
            Length = length;
            Name = name;
            Position = position;
            Handle = handle;
            SafeFileHandle = safeFileHandle;
            CanTimeout = canTimeout;
            ReadTimeout = readTimeout;
            WriteTimeout = writeTimeout;
        }

        /// <summary>
        /// Gets or Sets CanRead
        /// </summary>
        [JsonProperty(PropertyName = "canRead")]
        public bool? CanRead { get; private set; }

        /// <summary>
        /// Gets or Sets CanWrite
        /// </summary>
        [JsonProperty(PropertyName = "canWrite")]
        public bool? CanWrite { get; private set; }

        /// <summary>
        /// Gets or Sets CanSeek
        /// </summary>
        [JsonProperty(PropertyName = "canSeek")]
        public bool? CanSeek { get; private set; }

        /// <summary>
        /// Gets or Sets IsAsync
        /// </summary>
        [JsonProperty(PropertyName = "isAsync")]
        public bool? IsAsync { get; private set; }

        /// <summary>
        /// Gets or Sets Length
        /// </summary>
        [JsonProperty(PropertyName = "length")]
        public long? Length { get; private set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; private set; }

        /// <summary>
        /// Gets or Sets Position
        /// </summary>
        [JsonProperty(PropertyName = "position")]
        public long? Position { get; set; }

        /// <summary>
        /// Gets or Sets Handle
        /// </summary>
        [JsonProperty(PropertyName = "handle")]
        public object Handle { get; private set; }

        /// <summary>
        /// Gets or Sets SafeFileHandle
        /// </summary>
        [JsonProperty(PropertyName = "safeFileHandle")]
        public MicrosoftWin32SafeHandlesSafeFileHandle SafeFileHandle { get; private set; }

        /// <summary>
        /// Gets or Sets CanTimeout
        /// </summary>
        [JsonProperty(PropertyName = "canTimeout")]
        public bool? CanTimeout { get; private set; }

        /// <summary>
        /// Gets or Sets ReadTimeout
        /// </summary>
        [JsonProperty(PropertyName = "readTimeout")]
        public int? ReadTimeout { get; set; }

        /// <summary>
        /// Gets or Sets WriteTimeout
        /// </summary>
        [JsonProperty(PropertyName = "writeTimeout")]
        public int? WriteTimeout { get; set; }
    }
}
