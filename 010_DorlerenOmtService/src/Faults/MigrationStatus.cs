/*
 * Three migration states; NotMigrated is zero and so the default.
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
