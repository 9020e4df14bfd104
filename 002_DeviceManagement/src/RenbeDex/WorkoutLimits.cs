namespace DeviceManagement.RenbeDex;

/// <summary>
/// Fields follow the order of the native GetWorkoutLimits out parameters.
/// </summary>
internal record WorkoutLimits(
    uint MaxWorkouts,
    uint MaxUnscheduledWorkouts,
    uint MaxOccurrences
);
