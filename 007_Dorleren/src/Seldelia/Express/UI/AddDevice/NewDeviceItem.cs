/*
 * Turns a discovered device, plus any exception raised while reading its details, into an
 * immutable list entry with a NewDeviceState and an error message. CreateDeviceItem is the only
 * way to build one. When the device object also carries detailed info, the state comes from its
 * market segment, mount type and Connect support. Otherwise the state comes from the exception's
 * type. Properties that read details return fixed defaults when none are held.
 */
using System;
using System.ServiceModel;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Faults;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public class NewDeviceItem
    {
        private readonly IDeviceInfo m_deviceInfo;
        private readonly IDetailedDeviceInfo m_details;
        private readonly string m_errorMessage;
        private readonly NewDeviceState m_newDeviceState;

        public IDeviceInfo DeviceInfo
        {
            get { return m_deviceInfo; }
        }

        public IDetailedDeviceInfo DetailedDeviceInfo
        {
            get { return m_details; }
        }

        public uint UnitID
        {
            get { return m_deviceInfo.UnitID; }
        }

        public string GraphicPath
        {
            get
            {
                if (m_details == null)
                {
                    return string.Empty;
                }
                return m_details.GraphicPath;
            }
        }

        /// <summary>
        /// Without details this reports ANTDevice, a segment CreateDeviceItem itself treats as
        /// unsupported.
        /// </summary>
        public MarketSegment MarketSegment
        {
            get
            {
                if (m_details == null)
                {
                    return MarketSegment.ANTDevice;
                }

                return m_details.Capabilities.MarketSegment;
            }
        }

        public string SerialNumber
        {
            get
            {
                if (m_details == null)
                {
                    return string.Empty;
                }

                return m_details.SerialNumber;
            }
        }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
        }

        public NewDeviceState NewDeviceState
        {
            get { return m_newDeviceState; }
        }

        /// <summary>
        /// Returns null only when details are missing and ex is neither a CustomServerErrorFault
        /// fault nor a ServiceFault fault. A null device with no exception reaches the basic
        /// constructor and throws ArgumentNullException.
        /// </summary>
        public static NewDeviceItem CreateDeviceItem(IDeviceInfo device, Exception ex = null)
        {
            var details = device as IDetailedDeviceInfo;

            if (details == null && ex == null)
            {
                //since we weren't able to retrivieve the details, let the guestimator try to figure out the device type
                return new NewDeviceItem(device, NewDeviceState.IncompatibleDevice);
            }

            var serverFault = ex as FaultException<CustomServerErrorFault>;

            // Details win over any exception passed in. The checks run in order, so an ANTDevice
            // mounted as mass storage becomes InvalidDevice, not IncompatibleDevice.
            if (details != null)
            {
                string errorMessage = null;
                var newDeviceState = NewDeviceState.ValidDevice;

                // if it's not a supported market segment, don't allow the user to try and add it
                if (details.Capabilities.MarketSegment == MarketSegment.ANTDevice
                    || details.Capabilities.MarketSegment == MarketSegment.Unknown
                    || details.Capabilities.MarketSegment == MarketSegment.OEMModule)

                {
                    newDeviceState = NewDeviceState.InvalidDevice;
                    errorMessage = Resources.DeviceNotCompatible;

                }
                // if the device is mounted as mass storage and is not a proprietary device with a repository, alert the user instead of allowing them to try
                else if (details.MountPoint.MountType == MountType.MassStorage && details.Capabilities.MarketSegment != MarketSegment.ProprietaryWithRepository)
                {
                    newDeviceState = NewDeviceState.IncompatibleDevice;
                }
                else if ((details.Capabilities as BasicCapabilities)?.IsSupportedByConnect == null && details.Capabilities.SupportsConnect)
                {
                    newDeviceState = NewDeviceState.FailedServerCommunication;
                }

                // Because details is typed IDetailedDeviceInfo, the detailed constructor is
                // chosen, so the ValidDevice, IncompatibleDevice and FailedServerCommunication
                // results get an empty message.
                return new NewDeviceItem(details, newDeviceState, errorMessage);
            }

            if (serverFault != null)
            {
                // If the server message is null or whitespace, the basic constructor substitutes
                // DeviceNotCompatible.
                return new NewDeviceItem(device, NewDeviceState.InvalidDevice, serverFault.Detail.CustomServerMessage);
            }

            if (ex is FaultException<ServiceFault>)
            {
                return new NewDeviceItem(device, NewDeviceState.FailedServerCommunication);
            }

            // the exception is not a known fault and we never retrieved the details, so just return a null
            return null;
        }

        /// <summary>
        /// Overload resolution picks this constructor whenever the argument's static type is
        /// IDetailedDeviceInfo, and it keeps the details for the properties above.
        /// </summary>
        private NewDeviceItem(IDetailedDeviceInfo device, NewDeviceState newDeviceState, string errorMessage = null)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            m_deviceInfo = device;
            m_details = device;
            m_errorMessage = errorMessage ?? string.Empty;
            m_newDeviceState = newDeviceState;
        }

        /// <summary>
        /// Used for every path without details, so GraphicPath and SerialNumber return empty and
        /// ErrorMessage is never blank.
        /// </summary>
        private NewDeviceItem(IDeviceInfo device, NewDeviceState newDeviceState, string errorMessage = null)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            m_deviceInfo = device;
            m_details = null;
            m_errorMessage = !string.IsNullOrWhiteSpace(errorMessage) ? errorMessage : Resources.DeviceNotCompatible;
            m_newDeviceState = newDeviceState;
        }


    }
}
