/*
 * An exception carrying a MigrationStatus, which is NotMigrated when the constructor is called
 * without an argument.
 */
using System;

namespace Dorleren.Omt.Service.Faults
{
    public class UnauthorizedException : Exception
    {
        public MigrationStatus MigrationStatus { get; }

        public UnauthorizedException(MigrationStatus migrationStatus = MigrationStatus.NotMigrated)
        {
            MigrationStatus = migrationStatus;
        }
    }
}
