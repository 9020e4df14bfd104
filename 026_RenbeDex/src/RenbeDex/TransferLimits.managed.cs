using System;

namespace RenbeDex
{
    /// <summary>
    /// This class contains information about the transfer limits associated with a particular product.
    /// This includes limits associated with workouts, etc.
    /// </summary>
    public class WorkoutLimits
    {
        /// <summary>
        /// All limits are unsigned, so a value of 0 is the lowest a limit can read. These fields
        /// are never assigned in this class.
        /// </summary>
        private UInt32 m_maxWorkouts;
        /// <summary>
        /// Unscheduled workouts are tracked separately from MaxWorkouts. The class does not check
        /// one against the other.
        /// </summary>
        private UInt32 m_maxUnscheduledWorkouts;
        private UInt32 m_maxOccurrences;

        /// <summary>
        /// The maximum number of workouts that can be stored on this product.
        /// </summary>
        public UInt32 MaxWorkouts
        {
            get
            {
                return m_maxWorkouts;
            }
        }

        /// <summary>
        /// The maximum number of workouts that can be stored on this product that have no scheduling.
        /// </summary>
        public UInt32 MaxUnscheduledWorkouts
        {
            get
            {
                return m_maxUnscheduledWorkouts;
            }
        }

        /// <summary>
        /// The maximum number of scheduled workout occurrences that this product supports.
        /// </summary>
        public UInt32 MaxOccurrences
        {
            get
            {
                return m_maxOccurrences;
            }
        }
    }

    /// <summary>
    /// Course limits mirror WorkoutLimits. They are read-only counts with no setters in this class.
    /// </summary>
    public class CourseLimits
    {
        private UInt32 m_maxCourses;
        /// <summary>
        /// Laps, points and trackpoints are limits per course, while MaxCourses is a limit per
        /// device.
        /// </summary>
        private UInt32 m_maxCourseLaps;
        private UInt32 m_maxCoursePoints;
        private UInt32 m_maxCourseTrackpoints;

        /// <summary>
        /// The maximum number of courses the device can hold.
        /// </summary>
        public UInt32 MaxCourses
        {
            get
            {
                return m_maxCourses;
            }
        }

        /// <summary>
        /// The maximum number of laps a course can have.
        /// </summary>
        public UInt32 MaxCourseLaps
        {
            get
            {
                return m_maxCourseLaps;
            }
        }

        /// <summary>
        /// The maximum number of course points a course can have.
        /// </summary>
        public UInt32 MaxCoursePoints
        {
            get
            {
                return m_maxCoursePoints;
            }
        }

        /// <summary>
        /// The maximum number of course trackpoints a course can have.
        /// </summary>
        public UInt32 MaxCourseTrackpoints
        {
            get
            {
                return m_maxCourseTrackpoints;
            }
        }
    }
}
