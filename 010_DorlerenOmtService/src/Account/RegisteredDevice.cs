/*
 * Describes one registered device by graphic url, model and unit id; the setters are private, so
 * the values are fixed at construction.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// The explicit contract name keeps the serialized name as RegisteredDevice even if the class
    /// is renamed.
    /// </summary>
    [DataContract(Name = "RegisteredDevice")]
    public class RegisteredDevice
    {
        [DataMember(Order = 0)]
        public string GraphicUrl
        {
            get;
            private set;
        }

        [DataMember(Order = 1)]
        public string Model
        {
            get;
            private set;
        }

        [DataMember(Order = 2)]
        public uint UnitId
        {
            get;
            private set;
        }

        public RegisteredDevice(string graphicUrl, string model, uint unitId)
        {
            GraphicUrl = graphicUrl;
            Model = model;
            UnitId = unitId;
        }
    }
}
