/*
 * Update wraps the data type key that DeviceHttpRequestOperation looks up in a device's
 * mass-storage data types, and provides two ready-made instances.
 */
namespace Operations
{
    public partial class DeviceHttpRequestOperation
    {
        public class Update
        {
            public Update(string dataType) => DataType = dataType;

            public string DataType { get; }

            // Dorleren Express DataTypes
            public static readonly Update EasyHunt = new Update("EasyhuntWebRequests");
            public static readonly Update Ephemeris = new Update("ExpressRequest");
        }
    }
}
