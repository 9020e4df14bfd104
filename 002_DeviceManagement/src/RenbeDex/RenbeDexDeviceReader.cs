/*
 * Builds a device XML tree in memory from the device info, protocol flags, workout and course
 * limits and memory regions, then parses its text into an XmlDevice. GetXmlDevice fills one
 * MassStorageMode element with a DataType for each transfer that AddDataType accepts. Direction
 * turns each send/transfer flag pair into a transfer direction, and Limits builds the limit
 * elements carried under a data type's Extensions. After the data types, an UpdateFile is appended
 * for each memory region that has a part number. Finally the Model, Id and MassStorageMode are
 * wrapped in one Device element.
 */
using System.Linq;
using System.Xml.Linq;
using DeviceXmlUtil;

namespace DeviceManagement.RenbeDex;

/// <summary>
/// Describes a device that speaks the binary protocol as a device XML: its model and unit id, a
/// data type for each transfer its protocols support (with the workout and course limits), and an
/// update file for each software part in its inventory.
/// </summary>
internal static class RenbeDexDeviceReader
{
    /// <summary>
    /// Every element of the device description goes in this namespace. The limit elements use the
    /// second namespace so they sit apart from it inside Extensions.
    /// </summary>
    private static readonly XNamespace Xmlns = "http://www.dorleren.com/xmlschemas/DorlerenDevice/v2";
    private static readonly XNamespace LimitsXmlns = "http://www.dorleren.com/xmlschemas/FitnessDeviceLimits/v1";

    public static XmlDevice GetXmlDevice(DeviceInfo deviceInfo, bool isAnt, WorkoutLimits workoutLimits, CourseLimits courseLimits, Protocols protocols, MemoryRegion[] memoryRegions)
    {
        var massStorageMode = new XElement(Xmlns + "MassStorageMode");
        // FitnessHistory is fixed to OutputFromUnit and is listed only when its flag is set. The
        // types that pass true as supported rely on Direction returning null to drop them.
        AddDataType(massStorageMode, "FitnessHistory", "OutputFromUnit", protocols.HasFlag(Protocols.SupportsFitnessHistoryTransfer), isAnt);
        AddDataType(massStorageMode, "FitnessUserProfile", Direction(protocols, Protocols.SupportsUserProfileSend, Protocols.SupportsUserProfileTransfer), true, isAnt);
        AddDataType(massStorageMode, "FitnessActivityGoals", "InputToUnit", protocols.HasFlag(Protocols.SupportsSendActivityGoals), isAnt);
        AddDataType(massStorageMode, "FitnessWorkouts", Direction(protocols, Protocols.SupportsWorkoutSend, Protocols.SupportsWorkoutTransfer), true, isAnt,
            Limits("WorkoutLimits", ("MaxWorkouts", workoutLimits.MaxWorkouts), ("MaxUnscheduledWorkouts", workoutLimits.MaxUnscheduledWorkouts), ("MaxOccurrences", workoutLimits.MaxOccurrences)));
        AddDataType(massStorageMode, "FitnessCourses", Direction(protocols, Protocols.SupportsFitnessCourseSend, Protocols.SupportsFitnessCourseTransfer), true, isAnt,
            Limits("CourseLimits", ("MaxCourses", courseLimits.MaxCourses), ("MaxCourseLaps", courseLimits.MaxCourseLaps), ("MaxCoursePoints", courseLimits.MaxCoursePoints), ("MaxCourseTrackpoints", courseLimits.MaxCourseTrackpoints)));

        // Regions with a null or empty part number are skipped, so every UpdateFile written has a
        // part number.
        foreach (var region in memoryRegions.Where(i => !string.IsNullOrEmpty(i.CurrentPartNumber)))
        {
            massStorageMode.Add(new XElement(Xmlns + "UpdateFile",
                new XElement(Xmlns + "PartNumber", region.CurrentPartNumber),
                new XElement(Xmlns + "Version", new XElement(Xmlns + "Major", region.Version / 100), new XElement(Xmlns + "Minor", region.Version % 100))));
        }

        var device = new XElement(Xmlns + "Device",
            new XElement(Xmlns + "Model",
                new XElement(Xmlns + "PartNumber", deviceInfo.FirmwarePartNumber),
                new XElement(Xmlns + "SoftwareVersion", deviceInfo.FirmwareVersion),
                new XElement(Xmlns + "Description", deviceInfo.DisplayName)),
            new XElement(Xmlns + "Id", deviceInfo.UnitId),
            massStorageMode);
        // The tree is turned into text and read back by Serializer.Deserialize. The element names
        // and namespaces above must therefore match what that deserializer expects.
        return Serializer.Deserialize(device.ToString());
    }

    /// <summary>
    /// Both flags give InputOutput, send alone gives InputToUnit, and transfer alone gives
    /// OutputFromUnit. Neither gives null, which AddDataType treats as "leave this data type out".
    /// </summary>
    private static string? Direction(Protocols protocols, Protocols send, Protocols transfer) =>
        (protocols.HasFlag(send), protocols.HasFlag(transfer)) switch
        {
            (true, true) => "InputOutput",
            (true, false) => "InputToUnit",
            (false, true) => "OutputFromUnit",
            _ => null
        };

    /// <summary>
    /// Builds one element named name in the limits namespace, with one child per pair in argument
    /// order. For example, ("MaxCourses", 20) becomes a MaxCourses child holding 20.
    /// </summary>
    private static XElement Limits(string name, params (string Name, uint Value)[] limits) =>
        new(LimitsXmlns + name, limits.Select(i => new XElement(LimitsXmlns + i.Name, i.Value)));

    /// <summary>
    /// Over ANT the data type's name stands for its path.
    /// </summary>
    private static void AddDataType(XElement massStorageMode, string name, string? direction, bool supported, bool isAnt, XElement? limits = null)
    {
        // Either check alone drops the data type: a null direction means neither flag was set, and
        // supported is false when the caller's own flag test failed.
        if (direction is null || !supported)
        {
            return;
        }

        massStorageMode.Add(new XElement(Xmlns + "DataType",
            new XElement(Xmlns + "Name", name),
            new XElement(Xmlns + "File",
                new XElement(Xmlns + "Specification", new XElement(Xmlns + "Identifier", "FIT")),
                new XElement(Xmlns + "Location", new XElement(Xmlns + "Path", isAnt ? name : string.Empty), new XElement(Xmlns + "FileExtension", "FIT")),
                new XElement(Xmlns + "TransferDirection", direction)),
            limits is null ? null : new XElement(Xmlns + "Extensions", limits)));
    }
}
