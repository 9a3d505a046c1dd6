// Stand-in for the Realm package: the bridge a woven model class hands to the store.
namespace Realms.Weaving
{
    public interface IRealmObjectHelper
    {
        void CopyToRealm(RealmObjectBase instance, bool update, bool skipDefaults);

        RealmObjectBase CreateInstance();

        bool TryGetPrimaryKeyValue(RealmObject instance, out object value);
    }
}
