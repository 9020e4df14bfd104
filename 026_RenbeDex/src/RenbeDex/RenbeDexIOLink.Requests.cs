/*
 * Sends each device request of a RenbeDex link as a named command. Every transfer, delete,
 * firmware and Populate call passes Request a command string, an optional path and an optional
 * progress callback. Request gets the native link from the subclass's GetIOLink. The USB link
 * opens its native link once, in its constructor, and keeps it; the ANT link asks its device
 * manager on every call. Two IOException types stand for a request that timed out and for a
 * refused authentication.
 */
using System;
using System.IO;
using glo;

namespace RenbeDex
{
    /// <summary>
    /// The link's requests to the device. Each goes through the native IOLink, so with no device
    /// behind the link it ends in an IOException.
    /// </summary>
    public abstract partial class RenbeDexIOLink
    {
        public void TransferFitnessHistory(string directory, ProgressDelegate progressDelegate)
        {
            Request("TransferFitnessHistory", directory, progressDelegate);
        }

        /// <summary>
        /// The command carries only its name, with no path and no progress callback.
        /// </summary>
        public void DeleteFitnessHistory()
        {
            Request("DeleteFitnessHistory", null, null);
        }

        public void TransferWorkout(string path, ProgressDelegate progressDelegate)
        {
            Request("TransferWorkout", path, progressDelegate);
        }

        public void TransferGoals(string path, ProgressDelegate progressDelegate)
        {
            Request("TransferGoals", path, progressDelegate);
        }

        public void TransferCourse(string path, ProgressDelegate progressDelegate)
        {
            Request("TransferCourse", path, progressDelegate);
        }

        public void TransferUserProfile(string path, ProgressDelegate progressDelegate)
        {
            Request("TransferUserProfile", path, progressDelegate);
        }

        /// <summary>
        /// GetIOLink is passed null; neither override shown here reads its argument.
        /// </summary>
        protected unsafe void Request(string command, string path, ProgressDelegate progressDelegate)
        {
            IOLink* link = GetIOLink(null);
            if (link == null)
            {
                throw new IOException("No device answers on this RenbeDex link.");
            }
            // Wrapping the delegate in Action<long, long> needs ProgressDelegate to take two
            // longs. A null delegate passes null, so the native side gets no callback.
            IOLink.Request(link, command, path, progressDelegate == null ? null : new Action<long, long>(progressDelegate));
        }

        private void PopulateDeviceProductInfo()
        {
            // Request runs first, so if there is no device it throws before the field is replaced
            // and the old value stays.
            Request("ProductData", null, null);
            mProductData = new ProductData();
        }

        private void PopulateDeviceProtocols()
        {
            // As with product data, a failed request leaves all four fields as they were.
            Request("Protocols", null, null);
            mProtocols = new Protocols();
            mWorkoutLimits = new WorkoutLimits();
            mCourseLimits = new CourseLimits();
        }

        private void PopulateDeviceInventory()
        {
            Request("ProductInventory", null, null);
            mProductInventory = new ProductInventory();
        }

        private unsafe void GarbageCollector()
        {
            mCancelRequested = null;
        }
    }

    public partial class UsbRenbeDexIOLink
    {
        private unsafe IOLink* mLink;

        /// <summary>
        /// Opens the link on a USB device path; throws IOException when no device answers there.
        /// </summary>
        public unsafe UsbRenbeDexIOLink(string ioPath)
        {
            mIoPath = ioPath;
            std.wstring path = default(std.wstring);
            // The managed path is marshalled into a native wide string on the stack, and Open gets
            // that string's address.
            RenbeDexUtil.MarshalString(ioPath, &path);
            mLink = IOLink.Open(&path);
            if (mLink == null)
            {
                throw new IOException("No RenbeDex device answers at " + ioPath);
            }
        }

        public override void InstallFirmware(string path, int region, ProgressDelegate progressDelegate)
        {
            // The region goes into the command after a space: region 3 sends "InstallFirmware 3".
            Request("InstallFirmware " + region, path, progressDelegate);
        }

        protected override unsafe IOLink* GetIOLink(IOLink* p0)
        {
            // Returns the link opened in the constructor; the argument is not used.
            return mLink;
        }
    }

    public partial class AntRenbeDexIOLink
    {
        public override void InstallFirmware(string path, int region, ProgressDelegate progressDelegate)
        {
            Request("InstallFirmware " + region, path, progressDelegate);
        }

        protected override unsafe IOLink* GetIOLink(IOLink* p0)
        {
            // Asks the bridge on each call, so Request uses whatever link the manager holds at
            // that moment, and a null from the bridge makes Request throw.
            return AntDeviceManagerBridge.GetIOLink(mDeviceManager);
        }

        private unsafe void FreeResources()
        {
            AntDeviceManagerBridge.Destroy(mDeviceManager);
            // The field is cleared after Destroy, so no later call hands the bridge the destroyed
            // manager.
            mDeviceManager = null;
        }
    }

    /// <summary>
    /// The device did not answer a request in time.
    /// </summary>
    public class IoLinkTimeoutException : IOException
    {
        public IoLinkTimeoutException(string message) : base(message) { }
    }

    /// <summary>
    /// The device refused to authenticate the host.
    /// </summary>
    public class IoLinkAuthenticateRejectException : IOException
    {
        public IoLinkAuthenticateRejectException(string message) : base(message) { }
    }
}
