// Stand-in for the Realm package: the exceptions the store throws.
using System;

namespace Realms.Exceptions
{
    public class RealmException : Exception
    {
        public RealmException(string message) : base(message)
        {
        }
    }

    /// <summary>Opening a path again with another schema version or encryption key.</summary>
    public class RealmMismatchedConfigException : RealmException
    {
        public RealmMismatchedConfigException(string message) : base(message)
        {
        }
    }

    public class RealmDuplicatePrimaryKeyValueException : RealmException
    {
        public RealmDuplicatePrimaryKeyValueException(string message) : base(message)
        {
        }
    }
}
