/*
 * Immutable identity of one device (unit ID, device type, manufacturer ID, optional model and
 * pairing status), serialized through data contracts and compared by value across all five fields.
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
        /// Manufacturer ID comes before device type here, unlike the property order; model stays
        /// null when omitted.
        /// </summary>
        public DeviceIdentifier(uint unitID, ushort manufacturerID, ushort deviceType, PairingStatus pairingStatus, string model = null)
        {
            this.UnitID = unitID;
            this.ManufacturerID = manufacturerID;
            this.DeviceType = deviceType;
            this.Model = model;
            this.PairingStatus = pairingStatus;
        }

        public override string ToString()
        {
            return $"ID: {this.UnitID}, DeviceType:{this.DeviceType}, Manufacturer ID: {this.ManufacturerID}, Model: {this.Model}";
        }

        /// <summary>
        /// Equal only when all five properties match; Model uses ordinal string comparison, so two
        /// null models count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as DeviceIdentifier;
            return other != null && this.UnitID == other.UnitID && this.DeviceType == other.DeviceType
                && this.ManufacturerID == other.ManufacturerID && this.Model == other.Model && this.PairingStatus == other.PairingStatus;
        }

        /// <summary>
        /// Hashing on UnitID alone is consistent with Equals, because equal identifiers always
        /// share a unit ID.
        /// </summary>
        public override int GetHashCode()
        {
            return this.UnitID.GetHashCode();
        }
    }
}
