/*
 * Schedule presets, from custom through anytime and weekends to never.
 */
namespace Dorleren.Omt.Express.UI.Settings
{
    public enum ScheduleOptions
    {
        Custom,
        Anytime,
        Overnight,
        Weekdays,
        Weekends,
        Never,
    }
}
