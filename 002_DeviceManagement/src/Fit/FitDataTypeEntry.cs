/*
 * Maps a FIT data type to its FIT name and TCX name, compared by value.
 */
namespace DeviceManagement.Fit
{
    public record FitDataTypeEntry(FitDataType FitType, string FitName, string TcxName)
    {
    }
}
