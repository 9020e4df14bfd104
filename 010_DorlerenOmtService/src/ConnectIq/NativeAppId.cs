/*
 * Assigns fixed integer codes, 0 through 55 plus 999, to named native app kinds covering
 * activities, sensors, daily summaries, settings and side-loaded or user-generated apps.
 */
namespace Dorleren.Omt.Service.ConnectIq
{
    /// <summary>
    /// Every member has an explicit value, so a member's integer code does not change if members
    /// are reordered or inserted, and the underlying type is the default int.
    /// </summary>
    public enum NativeAppId
    {
        /// <summary>
        /// Codes 0 through 55 have no gaps, so Enum.IsDefined returns true for every integer in
        /// that range.
        /// </summary>
        NATIVE_APP_ID_SIDE_LOADED = 0,
        NATIVE_APP_ID_USER_GENERATED = 1,
        NATIVE_APP_ID_FIND_MY_PHONE = 2,
        NATIVE_APP_ID_GOLF = 3,
        NATIVE_APP_ID_HISTORY = 4,
        NATIVE_APP_ID_TIME_DATE = 5,
        NATIVE_APP_ID_NOTIFICATIONS = 6,
        NATIVE_APP_ID_CALENDAR = 7,
        NATIVE_APP_ID_VIRB = 8,
        NATIVE_APP_ID_MUSIC = 9,
        NATIVE_APP_ID_WEATHER = 10,
        NATIVE_APP_ID_WELLNESS = 11,
        NATIVE_APP_ID_GENERIC = 12,
        NATIVE_APP_ID_RUN = 13,
        NATIVE_APP_ID_BIKE = 14,
        NATIVE_APP_ID_SWIM = 15,
        NATIVE_APP_ID_WALKING = 16,
        NATIVE_APP_ID_XC_SKIING = 17,
        NATIVE_APP_ID_ALPINE_SKIING = 18,
        NATIVE_APP_ID_SNOWBOARDING = 19,
        NATIVE_APP_ID_MOUNTAINEERING = 20,
        NATIVE_APP_ID_HIKING = 21,
        NATIVE_APP_ID_MULTISPORT = 22,
        NATIVE_APP_ID_INDOOR_RUN = 23,
        NATIVE_APP_ID_TRAIL_RUN = 24,
        NATIVE_APP_ID_INDOOR_BIKE = 25,
        NATIVE_APP_ID_LAP_SWIMMING = 26,
        NATIVE_APP_ID_OPEN_WATER = 27,
        NATIVE_APP_ID_COMPASS = 28,
        NATIVE_APP_ID_BAROMETER = 29,
        NATIVE_APP_ID_ALTIMETER = 30,
        NATIVE_APP_ID_TEMPERATURE = 31,
        NATIVE_APP_ID_INDOOR_WALK = 32,
        NATIVE_APP_ID_SYSTEM_SETTINGS = 33,
        NATIVE_APP_ID_PADDLING = 34,
        NATIVE_APP_ID_ROWING = 35,
        NATIVE_APP_ID_TRAINING = 36,
        NATIVE_APP_ID_STRENGTH_TRAINING = 37,
        NATIVE_APP_ID_CARDIO_TRAINING = 38,
        NATIVE_APP_ID_MAP = 39,
        NATIVE_APP_ID_FLY = 40,
        NATIVE_APP_ID_METAR = 41,
        NATIVE_APP_ID_STRESS_SCORE = 42,
        NATIVE_APP_ID_WIRELESS_CONTROLS = 43,
        NATIVE_APP_ID_STEPS = 44,
        NATIVE_APP_ID_ACTIVE_MINUTES = 45,
        NATIVE_APP_ID_HEART_RATE = 46,
        NATIVE_APP_ID_FLOORS_CLIMBED = 47,
        NATIVE_APP_ID_DISTANCE = 48,
        NATIVE_APP_ID_CALORIES = 49,
        NATIVE_APP_ID_MY_DAY = 50,
        NATIVE_APP_ID_SLEEP = 51,
        NATIVE_APP_ID_UX_INDEX = 52,
        NATIVE_APP_ID_VARIA = 53,
        NATIVE_APP_ID_BODY_COMPOSITION = 54,
        NATIVE_APP_ID_ABC = 55,
        /// <summary>
        /// 999 lies well past the last contiguous code, and casting an integer from 56 to 998 gives
        /// an unnamed value rather than this member, so a cast alone never turns such input into
        /// it.
        /// </summary>
        NATIVE_APP_ID_UNKNOWN = 999,
    }
}
