/*
 * Fault carrying a migration status, which defaults to NotMigrated when the caller omits it.
 */
namespace Dorleren.Omt.Service.Faults
{
    public class UnauthorizedFault
    {
        public MigrationStatus MigrationStatus { get; }

        public UnauthorizedFault(MigrationStatus migrationStatus = MigrationStatus.NotMigrated)
        {
            MigrationStatus = migrationStatus;
        }
    }
}
