/*
 * MTP library event kinds; None is zero and the rest count upward from one.
 */
namespace DeviceManagement.LibMtp
{
    internal enum Event
    {
        None = 0,
        StoreAdded,
        StoreRemoved,
        ObjectAdded,
        ObjectRemoved
    }
}
