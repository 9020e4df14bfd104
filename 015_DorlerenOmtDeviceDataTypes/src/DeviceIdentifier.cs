/*
 * Immutable, DataContract-serializable identity of a device, holding its unit ID, manufacturer ID,
 * device type, model and pairing status as set by the constructor.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes
{
    [DataContract]
    public class DeviceIdentifier : IDeviceIdentifier
    {
        [DataMember]
        public uint UnitID { get; private set; }

        [DataMember]
        public ushort DeviceType { get; private set; }

        [DataMember]
        public ushort ManufacturerID { get; private set; }

        [DataMember]
        public string Model { get; private set; }

        [DataMember]
        public PairingStatus PairingStatus { get; private set; }


        /// <summary>
        /// manufacturerID comes before deviceType and both are ushort, so swapped arguments still
        /// compile. model defaults to null.
        /// </summary>
        public DeviceIdentifier(uint unitID, ushort manufacturerID, ushort deviceType, PairingStatus pairingStatus, string model = null)
        {
            UnitID = unitID;
            ManufacturerID = manufacturerID;
            DeviceType = deviceType;
            Model = model;
            PairingStatus = pairingStatus;
        }

        /// <summary>
        /// Leaves out PairingStatus, and a null Model prints as empty text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ID: {0}, DeviceType:{1}, Manufacturer ID: {2}, Model: {3}", UnitID, DeviceType, ManufacturerID, Model);
        }
    }
}
