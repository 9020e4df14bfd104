using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceManagement.Fit
{
    internal static class Constants
    {
        private static readonly Dictionary<FitDataType, string> TcxNames = new Dictionary<FitDataType, string>
        {
            { FitDataType.Device, "FitBinary" },
            { FitDataType.Activities, "FitnessHistory" },
            { FitDataType.Workouts, "FitnessWorkouts" },
            { FitDataType.Courses, "FitnessCourses" },
            { FitDataType.Goals, "FitnessActivityGoals" },
        };

        /// <summary>
        /// Each FIT data type by its ANT-FS name (FIT_TYPE_ and its number) and the name of its data
        /// type in the device XML, empty where it has none.
        /// </summary>
        public static readonly IReadOnlyDictionary<FitDataType, FitDataTypeEntry> FitDataTypes = Enum.GetValues(typeof(FitDataType))
            .Cast<FitDataType>()
            .Where(i => i != FitDataType.Invalid)
            .Distinct()
            .ToDictionary(i => i, i => new FitDataTypeEntry(i, $"FIT_TYPE_{(int)i}", TcxNames.TryGetValue(i, out var name) ? name : string.Empty));
    }
}
