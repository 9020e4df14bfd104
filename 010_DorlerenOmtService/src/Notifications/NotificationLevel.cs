/*
 * Three notification priorities, numbered 0 to 2 in declared order: Info, Important, Critical.
 */
namespace Dorleren.Omt.Service.Notifications
{
  public enum NotificationLevel
  {
    Info,
    Important,
    Critical
  }
}
