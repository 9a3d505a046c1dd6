// Stand-in for the Realm package: the configuration naming an in-memory store.
namespace Realms
{
    public class RealmConfiguration
    {
        public delegate bool ShouldCompactDelegate(ulong totalBytes, ulong bytesUsed);

        public RealmConfiguration(string optionalPath = null)
        {
            DatabasePath = string.IsNullOrEmpty(optionalPath) ? "default.realm" : optionalPath;
        }

        /// <summary>The key of the store: configurations with the same path share the same data.</summary>
        public string DatabasePath { get; }

        public ulong SchemaVersion { get; set; }

        public byte[] EncryptionKey { get; set; }

        public ShouldCompactDelegate ShouldCompactOnLaunch { get; set; }
    }
}
