/*
 * Immutable record of four course capacity limits reported by a unit.
 */
namespace DeviceManagement.RenbeDex;

internal record CourseLimits(
    uint MaxCourses,
    uint MaxCourseLaps,
    uint MaxCoursePoints,
    uint MaxCourseTrackpoints
);
