using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
namespace Dynastream.Fit
{
    /// <summary>
    /// Diagnostic record of the power-meter sensor. Each accessor reads or writes one field by its
    /// field number, always through the main field rather than any subfield. The numbers used here
    /// must match the constants in FieldDefNum.
    /// </summary>
    public class VectorFieldDataMesg : Mesg
    {
        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition numbered 102. The field numbers used
        /// below only resolve against that definition.
        /// </summary>
        public VectorFieldDataMesg() : base(Profile.GetMesg(102))
        {
        }

        /// <summary>
        /// Wraps a message that has already been decoded, so that its fields can be read through
        /// the typed accessors below.
        /// </summary>
        public VectorFieldDataMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Field 253 holds the raw timestamp count. It is turned into a DateTime only after the
            // null check, so a missing field never reaches the conversion.
            object timestamp = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(timestamp == null)
            {
                // A missing timestamp comes back as null instead of a default date, so callers can
                // tell "absent" apart from a real value.
                return null;
            }

            return TimestampToDateTime(Convert.ToUInt32(timestamp));
        }

        /// <summary>
        /// Set Timestamp field</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // The DateTime is stored as its raw timestamp count, which is the same form
            // GetTimestamp reads back through TimestampToDateTime.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the DeviceIndex field</summary>
        /// <returns>Returns nullable byte representing the DeviceIndex field</returns>
        public byte? GetDeviceIndex()
        {
            object deviceIndex = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(deviceIndex == null)
            {
                return null;
            }

            // Convert.ToByte throws OverflowException if the stored value does not fit in 0..255,
            // so a wider value in this field fails loudly rather than being truncated.
            return Convert.ToByte(deviceIndex);
        }

        /// <summary>
        /// Set DeviceIndex field</summary>
        /// <param name="deviceIndex_">Nullable field value to be set</param>
        public void SetDeviceIndex(byte? deviceIndex_)
        {
            SetFieldValue(0, 0, deviceIndex_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Version field</summary>
        /// <returns>Returns nullable ushort representing the Version field</returns>
        public ushort? GetVersion()
        {
            object version = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(version == null)
            {
                return null;
            }

            return Convert.ToUInt16(version);
        }

        /// <summary>
        /// Set Version field</summary>
        /// <param name="version_">Nullable field value to be set</param>
        public void SetVersion(ushort? version_)
        {
            SetFieldValue(1, 0, version_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SerialNumber field</summary>
        /// <returns>Returns nullable uint representing the SerialNumber field</returns>
        public uint? GetSerialNumber()
        {
            object serialNumber = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(serialNumber == null)
            {
                return null;
            }

            return Convert.ToUInt32(serialNumber);
        }

        /// <summary>
        /// Set SerialNumber field</summary>
        /// <param name="serialNumber_">Nullable field value to be set</param>
        public void SetSerialNumber(uint? serialNumber_)
        {
            SetFieldValue(2, 0, serialNumber_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the HardwareMinorVersion field</summary>
        /// <returns>Returns nullable byte representing the HardwareMinorVersion field</returns>
        public byte? GetHardwareMinorVersion()
        {
            object hardwareMinorVersion = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(hardwareMinorVersion == null)
            {
                return null;
            }

            return Convert.ToByte(hardwareMinorVersion);
        }

        /// <summary>
        /// Set HardwareMinorVersion field</summary>
        /// <param name="hardwareMinorVersion_">Nullable field value to be set</param>
        public void SetHardwareMinorVersion(byte? hardwareMinorVersion_)
        {
            SetFieldValue(3, 0, hardwareMinorVersion_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the HardwareMajorVersion field</summary>
        /// <returns>Returns nullable byte representing the HardwareMajorVersion field</returns>
        public byte? GetHardwareMajorVersion()
        {
            object hardwareMajorVersion = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(hardwareMajorVersion == null)
            {
                return null;
            }

            return Convert.ToByte(hardwareMajorVersion);
        }

        /// <summary>
        /// Set HardwareMajorVersion field</summary>
        /// <param name="hardwareMajorVersion_">Nullable field value to be set</param>
        public void SetHardwareMajorVersion(byte? hardwareMajorVersion_)
        {
            SetFieldValue(4, 0, hardwareMajorVersion_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Product field</summary>
        /// <returns>Returns byte[] representing the Product field</returns>
        public byte[] GetProduct()
        {
            // The stored product bytes are expected to end with one terminator byte.
            byte[] product = (byte[])GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(product == null)
            {
                return null;
            }

            // Drops the last byte, which is the terminator written by SetProduct(string). For
            // example, a stored {0x41, 0x42, 0x00} comes back as {0x41, 0x42}. An empty stored
            // array yields an empty result.
            byte[] productAsBytes = product.Take(product.Length - 1).ToArray();
            return productAsBytes;
        }

        /// <summary>
        /// Retrieves the Product field</summary>
        /// <returns>Returns String representation of the Product field</returns>
        public string GetProductAsString()
        {
            byte[] product = (byte[])GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(product == null)
            {
                return null;
            }

            // Decodes everything except the final terminator byte. This expects at least one byte;
            // with an empty array the count becomes -1 and GetString throws.
            return Encoding.UTF8.GetString(product, 0, product.Length - 1);
        }

        /// <summary>
        /// Set Product field</summary>
        /// <param name="product_">field value to be set</param>
        public void SetProduct(string product_)
        {
            // Encodes the text as UTF-8, then copies it into an array one byte longer. The extra
            // trailing byte stays zero and serves as the terminator that the getters strip. For
            // example, "AB" is stored as 3 bytes.
            byte[] productAsBytes = Encoding.UTF8.GetBytes(product_);
            byte[] productBytes = new byte[productAsBytes.Length + 1];
            productAsBytes.CopyTo(productBytes, 0);

            SetFieldValue(5, 0, productBytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Product field</summary>
        /// <param name="product_">field value to be set</param>
        public void SetProduct(byte[] product_)
        {
            // The bytes are stored exactly as given and no terminator is added. Because the
            // getters always drop the last byte, the caller must include the terminator here or
            // lose the final character.
            SetFieldValue(5, 0, product_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SoftwareMinorVersion field</summary>
        /// <returns>Returns nullable byte representing the SoftwareMinorVersion field</returns>
        public byte? GetSoftwareMinorVersion()
        {
            object softwareMinorVersion = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(softwareMinorVersion == null)
            {
                return null;
            }

            return Convert.ToByte(softwareMinorVersion);
        }

        /// <summary>
        /// Set SoftwareMinorVersion field</summary>
        /// <param name="softwareMinorVersion_">Nullable field value to be set</param>
        public void SetSoftwareMinorVersion(byte? softwareMinorVersion_)
        {
            SetFieldValue(6, 0, softwareMinorVersion_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SoftwareMajorVersion field</summary>
        /// <returns>Returns nullable byte representing the SoftwareMajorVersion field</returns>
        public byte? GetSoftwareMajorVersion()
        {
            object softwareMajorVersion = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(softwareMajorVersion == null)
            {
                return null;
            }

            return Convert.ToByte(softwareMajorVersion);
        }

        /// <summary>
        /// Set SoftwareMajorVersion field</summary>
        /// <param name="softwareMajorVersion_">Nullable field value to be set</param>
        public void SetSoftwareMajorVersion(byte? softwareMajorVersion_)
        {
            SetFieldValue(7, 0, softwareMajorVersion_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SoftwareDevelopmentVersion field</summary>
        /// <returns>Returns nullable byte representing the SoftwareDevelopmentVersion field</returns>
        public byte? GetSoftwareDevelopmentVersion()
        {
            object softwareDevelopmentVersion = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(softwareDevelopmentVersion == null)
            {
                return null;
            }

            return Convert.ToByte(softwareDevelopmentVersion);
        }

        /// <summary>
        /// Set SoftwareDevelopmentVersion field</summary>
        /// <param name="softwareDevelopmentVersion_">Nullable field value to be set</param>
        public void SetSoftwareDevelopmentVersion(byte? softwareDevelopmentVersion_)
        {
            SetFieldValue(8, 0, softwareDevelopmentVersion_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Special field</summary>
        /// <returns>Returns nullable byte representing the Special field</returns>
        public byte? GetSpecial()
        {
            object special = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(special == null)
            {
                return null;
            }

            return Convert.ToByte(special);
        }

        /// <summary>
        /// Set Special field</summary>
        /// <param name="special_">Nullable field value to be set</param>
        public void SetSpecial(byte? special_)
        {
            SetFieldValue(9, 0, special_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Customization field</summary>
        /// <returns>Returns nullable byte representing the Customization field</returns>
        public byte? GetCustomization()
        {
            object customization = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if(customization == null)
            {
                return null;
            }

            return Convert.ToByte(customization);
        }

        /// <summary>
        /// Set Customization field</summary>
        /// <param name="customization_">Nullable field value to be set</param>
        public void SetCustomization(byte? customization_)
        {
            SetFieldValue(10, 0, customization_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ControlBits field</summary>
        /// <returns>Returns nullable ushort representing the ControlBits field</returns>
        public ushort? GetControlBits()
        {
            object controlBits = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if(controlBits == null)
            {
                return null;
            }

            return Convert.ToUInt16(controlBits);
        }

        /// <summary>
        /// Set ControlBits field</summary>
        /// <param name="controlBits_">Nullable field value to be set</param>
        public void SetControlBits(ushort? controlBits_)
        {
            SetFieldValue(11, 0, controlBits_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the OperatingTime field</summary>
        /// <returns>Returns nullable uint representing the OperatingTime field</returns>
        public uint? GetOperatingTime()
        {
            object operatingTime = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            if(operatingTime == null)
            {
                return null;
            }

            return Convert.ToUInt32(operatingTime);
        }

        /// <summary>
        /// Set OperatingTime field</summary>
        /// <param name="operatingTime_">Nullable field value to be set</param>
        public void SetOperatingTime(uint? operatingTime_)
        {
            SetFieldValue(12, 0, operatingTime_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the RfOnTime field</summary>
        /// <returns>Returns nullable uint representing the RfOnTime field</returns>
        public uint? GetRfOnTime()
        {
            object rfOnTime = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if(rfOnTime == null)
            {
                return null;
            }

            return Convert.ToUInt32(rfOnTime);
        }

        /// <summary>
        /// Set RfOnTime field</summary>
        /// <param name="rfOnTime_">Nullable field value to be set</param>
        public void SetRfOnTime(uint? rfOnTime_)
        {
            SetFieldValue(13, 0, rfOnTime_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Resets field</summary>
        /// <returns>Returns nullable byte representing the Resets field</returns>
        public byte? GetResets()
        {
            object resets = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if(resets == null)
            {
                return null;
            }

            return Convert.ToByte(resets);
        }

        /// <summary>
        /// Set Resets field</summary>
        /// <param name="resets_">Nullable field value to be set</param>
        public void SetResets(byte? resets_)
        {
            SetFieldValue(14, 0, resets_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the AccelOnTime field</summary>
        /// <returns>Returns nullable uint representing the AccelOnTime field</returns>
        public uint? GetAccelOnTime()
        {
            object accelOnTime = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if(accelOnTime == null)
            {
                return null;
            }

            return Convert.ToUInt32(accelOnTime);
        }

        /// <summary>
        /// Set AccelOnTime field</summary>
        /// <param name="accelOnTime_">Nullable field value to be set</param>
        public void SetAccelOnTime(uint? accelOnTime_)
        {
            SetFieldValue(15, 0, accelOnTime_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the WatchdogResets field</summary>
        /// <returns>Returns nullable byte representing the WatchdogResets field</returns>
        public byte? GetWatchdogResets()
        {
            object watchdogResets = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            if(watchdogResets == null)
            {
                return null;
            }

            return Convert.ToByte(watchdogResets);
        }

        /// <summary>
        /// Set WatchdogResets field</summary>
        /// <param name="watchdogResets_">Nullable field value to be set</param>
        public void SetWatchdogResets(byte? watchdogResets_)
        {
            SetFieldValue(16, 0, watchdogResets_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the HardwareResets field</summary>
        /// <returns>Returns nullable byte representing the HardwareResets field</returns>
        public byte? GetHardwareResets()
        {
            object hardwareResets = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
            if(hardwareResets == null)
            {
                return null;
            }

            return Convert.ToByte(hardwareResets);
        }

        /// <summary>
        /// Set HardwareResets field</summary>
        /// <param name="hardwareResets_">Nullable field value to be set</param>
        public void SetHardwareResets(byte? hardwareResets_)
        {
            SetFieldValue(17, 0, hardwareResets_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MinTemperature field</summary>
        /// <returns>Returns nullable float representing the MinTemperature field</returns>
        public float? GetMinTemperature()
        {
            object minTemperature = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
            if(minTemperature == null)
            {
                return null;
            }

            // Converts whatever numeric object the field holds into a float. Any scaling is left
            // to GetFieldValue.
            return Convert.ToSingle(minTemperature);
        }

        /// <summary>
        /// Set MinTemperature field</summary>
        /// <param name="minTemperature_">Nullable field value to be set</param>
        public void SetMinTemperature(float? minTemperature_)
        {
            SetFieldValue(18, 0, minTemperature_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MaxTemperature field</summary>
        /// <returns>Returns nullable float representing the MaxTemperature field</returns>
        public float? GetMaxTemperature()
        {
            object maxTemperature = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
            if(maxTemperature == null)
            {
                return null;
            }

            return Convert.ToSingle(maxTemperature);
        }

        /// <summary>
        /// Set MaxTemperature field</summary>
        /// <param name="maxTemperature_">Nullable field value to be set</param>
        public void SetMaxTemperature(float? maxTemperature_)
        {
            SetFieldValue(19, 0, maxTemperature_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the number of AccelSleepTime values</summary>
        /// <returns>Returns the number of AccelSleepTime values</returns>
        public int GetNumAccelSleepTime()
        {
            // Field 20 can hold several values, and this returns how many are present. Valid
            // indexes for GetAccelSleepTime and SetAccelSleepTime run from 0 to this count minus
            // 1.
            return GetNumFieldValues(20, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AccelSleepTime field</summary>
        /// <param name="index">0 based index of accelSleepTime to retrieve</param>
        /// <returns>Returns nullable uint representing the AccelSleepTime field</returns>
        public uint? GetAccelSleepTime(int index)
        {
            // Reads one element of the array field 20. Null means that element is absent.
            object accelSleepTime = GetFieldValue(20, index, Fit.SubfieldIndexMainField);
            if(accelSleepTime == null)
            {
                return null;
            }

            return Convert.ToUInt32(accelSleepTime);
        }

        /// <summary>
        /// Set AccelSleepTime field</summary>
        /// <param name="index">0 based index of accelSleepTime to set</param>
        /// <param name="accelSleepTime_">Nullable field value to be set</param>
        public void SetAccelSleepTime(int index, uint? accelSleepTime_)
        {
            // Writes one element of the array field 20 at the given 0-based index.
            SetFieldValue(20, index, accelSleepTime_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ClockErrorCount field</summary>
        /// <returns>Returns nullable byte representing the ClockErrorCount field</returns>
        public byte? GetClockErrorCount()
        {
            object clockErrorCount = GetFieldValue(21, 0, Fit.SubfieldIndexMainField);
            if(clockErrorCount == null)
            {
                return null;
            }

            return Convert.ToByte(clockErrorCount);
        }

        /// <summary>
        /// Set ClockErrorCount field</summary>
        /// <param name="clockErrorCount_">Nullable field value to be set</param>
        public void SetClockErrorCount(byte? clockErrorCount_)
        {
            SetFieldValue(21, 0, clockErrorCount_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the QueryCount field</summary>
        /// <returns>Returns nullable uint representing the QueryCount field</returns>
        public uint? GetQueryCount()
        {
            object queryCount = GetFieldValue(22, 0, Fit.SubfieldIndexMainField);
            if(queryCount == null)
            {
                return null;
            }

            return Convert.ToUInt32(queryCount);
        }

        /// <summary>
        /// Set QueryCount field</summary>
        /// <param name="queryCount_">Nullable field value to be set</param>
        public void SetQueryCount(uint? queryCount_)
        {
            SetFieldValue(22, 0, queryCount_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SampleCount field</summary>
        /// <returns>Returns nullable uint representing the SampleCount field</returns>
        public uint? GetSampleCount()
        {
            object sampleCount = GetFieldValue(23, 0, Fit.SubfieldIndexMainField);
            if(sampleCount == null)
            {
                return null;
            }

            return Convert.ToUInt32(sampleCount);
        }

        /// <summary>
        /// Set SampleCount field</summary>
        /// <param name="sampleCount_">Nullable field value to be set</param>
        public void SetSampleCount(uint? sampleCount_)
        {
            SetFieldValue(23, 0, sampleCount_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the QueryFailCount field</summary>
        /// <returns>Returns nullable uint representing the QueryFailCount field</returns>
        public uint? GetQueryFailCount()
        {
            object queryFailCount = GetFieldValue(24, 0, Fit.SubfieldIndexMainField);
            if(queryFailCount == null)
            {
                return null;
            }

            return Convert.ToUInt32(queryFailCount);
        }

        /// <summary>
        /// Set QueryFailCount field</summary>
        /// <param name="queryFailCount_">Nullable field value to be set</param>
        public void SetQueryFailCount(uint? queryFailCount_)
        {
            SetFieldValue(24, 0, queryFailCount_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SampleFailCount field</summary>
        /// <returns>Returns nullable uint representing the SampleFailCount field</returns>
        public uint? GetSampleFailCount()
        {
            object sampleFailCount = GetFieldValue(25, 0, Fit.SubfieldIndexMainField);
            if(sampleFailCount == null)
            {
                return null;
            }

            return Convert.ToUInt32(sampleFailCount);
        }

        /// <summary>
        /// Set SampleFailCount field</summary>
        /// <param name="sampleFailCount_">Nullable field value to be set</param>
        public void SetSampleFailCount(uint? sampleFailCount_)
        {
            SetFieldValue(25, 0, sampleFailCount_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SpindleDisconnectCount field</summary>
        /// <returns>Returns nullable ushort representing the SpindleDisconnectCount field</returns>
        public ushort? GetSpindleDisconnectCount()
        {
            object spindleDisconnectCount = GetFieldValue(26, 0, Fit.SubfieldIndexMainField);
            if(spindleDisconnectCount == null)
            {
                return null;
            }

            return Convert.ToUInt16(spindleDisconnectCount);
        }

        /// <summary>
        /// Set SpindleDisconnectCount field</summary>
        /// <param name="spindleDisconnectCount_">Nullable field value to be set</param>
        public void SetSpindleDisconnectCount(ushort? spindleDisconnectCount_)
        {
            SetFieldValue(26, 0, spindleDisconnectCount_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SpindleConsecutiveFailCount field</summary>
        /// <returns>Returns nullable ushort representing the SpindleConsecutiveFailCount field</returns>
        public ushort? GetSpindleConsecutiveFailCount()
        {
            object spindleConsecutiveFailCount = GetFieldValue(27, 0, Fit.SubfieldIndexMainField);
            if(spindleConsecutiveFailCount == null)
            {
                return null;
            }

            return Convert.ToUInt16(spindleConsecutiveFailCount);
        }

        /// <summary>
        /// Set SpindleConsecutiveFailCount field</summary>
        /// <param name="spindleConsecutiveFailCount_">Nullable field value to be set</param>
        public void SetSpindleConsecutiveFailCount(ushort? spindleConsecutiveFailCount_)
        {
            SetFieldValue(27, 0, spindleConsecutiveFailCount_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SpindleOnTime field</summary>
        /// <returns>Returns nullable uint representing the SpindleOnTime field</returns>
        public uint? GetSpindleOnTime()
        {
            object spindleOnTime = GetFieldValue(28, 0, Fit.SubfieldIndexMainField);
            if(spindleOnTime == null)
            {
                return null;
            }

            return Convert.ToUInt32(spindleOnTime);
        }

        /// <summary>
        /// Set SpindleOnTime field</summary>
        /// <param name="spindleOnTime_">Nullable field value to be set</param>
        public void SetSpindleOnTime(uint? spindleOnTime_)
        {
            SetFieldValue(28, 0, spindleOnTime_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SpindleOffTime field</summary>
        /// <returns>Returns nullable uint representing the SpindleOffTime field</returns>
        public uint? GetSpindleOffTime()
        {
            object spindleOffTime = GetFieldValue(29, 0, Fit.SubfieldIndexMainField);
            if(spindleOffTime == null)
            {
                return null;
            }

            return Convert.ToUInt32(spindleOffTime);
        }

        /// <summary>
        /// Set SpindleOffTime field</summary>
        /// <param name="spindleOffTime_">Nullable field value to be set</param>
        public void SetSpindleOffTime(uint? spindleOffTime_)
        {
            SetFieldValue(29, 0, spindleOffTime_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the CycleCount field</summary>
        /// <returns>Returns nullable ushort representing the CycleCount field</returns>
        public ushort? GetCycleCount()
        {
            object cycleCount = GetFieldValue(30, 0, Fit.SubfieldIndexMainField);
            if(cycleCount == null)
            {
                return null;
            }

            return Convert.ToUInt16(cycleCount);
        }

        /// <summary>
        /// Set CycleCount field</summary>
        /// <param name="cycleCount_">Nullable field value to be set</param>
        public void SetCycleCount(ushort? cycleCount_)
        {
            SetFieldValue(30, 0, cycleCount_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the InstallAngle field</summary>
        /// <returns>Returns nullable float representing the InstallAngle field</returns>
        public float? GetInstallAngle()
        {
            object installAngle = GetFieldValue(31, 0, Fit.SubfieldIndexMainField);
            if(installAngle == null)
            {
                return null;
            }

            // Stored as a float, so any scaled value produced by the field layer passes through
            // without being rounded to an integer.
            return Convert.ToSingle(installAngle);
        }

        /// <summary>
        /// Set InstallAngle field</summary>
        /// <param name="installAngle_">Nullable field value to be set</param>
        public void SetInstallAngle(float? installAngle_)
        {
            SetFieldValue(31, 0, installAngle_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the CrankLength field</summary>
        /// <returns>Returns nullable float representing the CrankLength field</returns>
        public float? GetCrankLength()
        {
            object crankLength = GetFieldValue(32, 0, Fit.SubfieldIndexMainField);
            if(crankLength == null)
            {
                return null;
            }

            // Returned as a float for the same reason, so fractional crank lengths survive the
            // conversion.
            return Convert.ToSingle(crankLength);
        }

        /// <summary>
        /// Set CrankLength field</summary>
        /// <param name="crankLength_">Nullable field value to be set</param>
        public void SetCrankLength(float? crankLength_)
        {
            SetFieldValue(32, 0, crankLength_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the PrevResetType field</summary>
        /// <returns>Returns nullable ushort representing the PrevResetType field</returns>
        public ushort? GetPrevResetType()
        {
            object prevResetType = GetFieldValue(33, 0, Fit.SubfieldIndexMainField);
            if(prevResetType == null)
            {
                return null;
            }

            return Convert.ToUInt16(prevResetType);
        }

        /// <summary>
        /// Set PrevResetType field</summary>
        /// <param name="prevResetType_">Nullable field value to be set</param>
        public void SetPrevResetType(ushort? prevResetType_)
        {
            SetFieldValue(33, 0, prevResetType_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Field numbers 251 to 253 sit outside the 0..33 data range. Checksum, Pad and
            // Timestamp use these fixed numbers, which are shared with the other sensor messages.
            object checksum = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(checksum == null)
            {
                return null;
            }

            return Convert.ToByte(checksum);
        }

        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object pad = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(pad == null)
            {
                return null;
            }

            return Convert.ToByte(pad);
        }

        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods

        #region Fields
        /// <summary>
        /// Field numbers of this message</summary>
        public sealed class FieldDefNum
        {
            public const byte Timestamp = 253;
            public const byte DeviceIndex = 0;
            public const byte Version = 1;
            public const byte SerialNumber = 2;
            public const byte HardwareMinorVersion = 3;
            public const byte HardwareMajorVersion = 4;
            public const byte Product = 5;
            public const byte SoftwareMinorVersion = 6;
            public const byte SoftwareMajorVersion = 7;
            public const byte SoftwareDevelopmentVersion = 8;
            public const byte Special = 9;
            public const byte Customization = 10;
            public const byte ControlBits = 11;
            public const byte OperatingTime = 12;
            public const byte RfOnTime = 13;
            public const byte Resets = 14;
            public const byte AccelOnTime = 15;
            public const byte WatchdogResets = 16;
            public const byte HardwareResets = 17;
            public const byte MinTemperature = 18;
            public const byte MaxTemperature = 19;
            public const byte AccelSleepTime = 20;
            public const byte ClockErrorCount = 21;
            public const byte QueryCount = 22;
            public const byte SampleCount = 23;
            public const byte QueryFailCount = 24;
            public const byte SampleFailCount = 25;
            public const byte SpindleDisconnectCount = 26;
            public const byte SpindleConsecutiveFailCount = 27;
            public const byte SpindleOnTime = 28;
            public const byte SpindleOffTime = 29;
            public const byte CycleCount = 30;
            public const byte InstallAngle = 31;
            public const byte CrankLength = 32;
            public const byte PrevResetType = 33;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }
        #endregion // Fields
    } // Class
} // Namespace
