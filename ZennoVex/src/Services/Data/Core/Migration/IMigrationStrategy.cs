/*
 * A Realm schema migration step that states its target version and whether it is common.
 */
namespace ZennoVex.Services.Data.Core.Migration
{
    using Realms;

    public interface IMigrationStrategy
    {
        bool IsCommon { get; }

        int TargetVersion { get; }

        void Migrate(Migration migration);
    }
}
