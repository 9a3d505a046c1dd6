// Stand-in for the Realm package: the migration handed to a schema migration step.
namespace Realms
{
    public class Migration
    {
    }
}
