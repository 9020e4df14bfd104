/*
 * Migration progress: not migrated, in progress, or complete.
 */
namespace Dorleren.Omt.Service.Faults
{
    public enum MigrationStatus
    {
        NotMigrated,
        MigrationInProgress,
        MigrationComplete
    }
}
