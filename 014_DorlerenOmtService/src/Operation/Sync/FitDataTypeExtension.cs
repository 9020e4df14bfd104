/*
 * Sorts FIT data types into two fixed sets, one tested by IsSingletonFile and one by IsMultiFile.
 * The two lists share no member, and any type in neither list gets false from both.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Operation.Sync
{
    public static class FitDataTypeExtension
    {
        public static bool IsSingletonFile(this FitDataType type)
        {
            // Adding a type here that is also in IsMultiFile would make both predicates return
            // true for it.
            return type == FitDataType.Settings ||
                   type == FitDataType.ConnectIQApp ||
                   type == FitDataType.SportsNutritionData ||
                   type == FitDataType.ExtensionGridData ||
                   type == FitDataType.Fhr || type == FitDataType.NewFhr ||
                   type == FitDataType.PhysiologicalMetrics || type == FitDataType.Report;
        }

        public static bool IsMultiFile(this FitDataType type)
        {
            return type == FitDataType.Courses ||
                   type == FitDataType.Sensor ||
                   type == FitDataType.SensorLog ||
                   type == FitDataType.SegmentLeaders ||
                   type == FitDataType.TrainingDataCustomization;
        }
    }
}
