using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the SdmFieldData profile message.
    /// </summary>
    public class SdmFieldDataMesg : Mesg
    {
        /// <summary>
        /// SdmFieldData field numbers
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These numbers must stay equal to the literal field numbers in the accessors below,
            /// which pass raw numbers to GetFieldValue and SetFieldValue instead of these
            /// constants. Changing one side alone makes a constant and its getter and setter refer
            /// to different fields.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte DeviceIndex = 0;
            public const byte Version = 1;
            public const byte Data1 = 2;
            public const byte SerialNumber = 3;
            public const byte HardwareMinorVersion = 4;
            public const byte HardwareMajorVersion = 5;
            public const byte Product = 6;
            public const byte SoftwareMinorVersion = 7;
            public const byte SoftwareMajorVersion = 8;
            public const byte SoftwareDevelopmentVersion = 9;
            public const byte Special = 10;
            public const byte Customization = 11;
            public const byte ControlBits = 12;
            public const byte OperatingTime = 13;
            public const byte RfOnTime = 14;
            public const byte StrideTime = 15;
            public const byte Resets = 16;
            public const byte Distance = 17;
            public const byte Strides = 18;
            public const byte AccelOnTime = 19;
            public const byte WatchdogResets = 20;
            public const byte HardwareResets = 21;
            public const byte SessionFlags = 22;
            public const byte MinTemperature = 23;
            public const byte MaxTemperature = 24;
            public const byte SdErrors = 25;
            public const byte SdOutOfPhase = 26;
            public const byte AccelSleepTime = 27;
            public const byte ClockErrorCount = 28;
            public const byte CsmRunModelCadence = 29;
            public const byte CsmRunModelSpeed = 30;
            public const byte CsmWalkModelCadence = 31;
            public const byte CsmWalkModelSpeed = 32;
            public const byte MemoryAccessErrors = 33;
            public const byte LastErrorLocation = 34;
            public const byte LastErrorCode = 35;
            public const byte FsFormats = 36;
            public const byte FileSizeAdjustments = 37;
            public const byte AntQueueOverflows = 38;
            public const byte SvsResets = 39;
            /// <summary>
            /// Checksum, Pad and Timestamp sit high in the byte range, apart from the fields
            /// numbered 0 to 39 that belong to this message.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Takes its value from Fit.FieldNumInvalid instead of fixing one here, so it always
            /// matches the library-wide marker.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile entry for message number 36. The field
        /// definitions that every accessor below reads and writes come from that entry.
        /// </summary>
        public SdmFieldDataMesg() : base(Profile.GetMesg(36))
        {
        }

        /// <summary>
        /// Wraps an existing message so the typed accessors can be used on it. Which fields hold
        /// values depends entirely on that message.
        /// </summary>
        public SdmFieldDataMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: s</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Index 0 with the main-field subfield index reads the single value of a scalar field.
            // Every scalar getter below follows the same pattern and passes a null result straight
            // back.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // The stored value is an unsigned 32-bit count of seconds. Convert.ToUInt32 throws
            // OverflowException for a negative value or one above uint.MaxValue instead of
            // wrapping.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        ///<summary>
        /// Set Timestamp field
        /// Units: s</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Stores the 32-bit count from GetTimeStamp rather than the DateTime object, so
            // GetTimestamp can read it back through Convert.ToUInt32.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the DeviceIndex field</summary>
        /// <returns>Returns byte containing the DeviceIndex field</returns>
        public byte? GetDeviceIndex()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToByte checks range, so a stored value outside 0 to 255 throws
            // OverflowException instead of being truncated. The same holds for the ToUInt16 and
            // ToUInt32 conversions in the getters below.
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set DeviceIndex field</summary>
        /// <param name="deviceIndex_">Nullable field value to be set</param>
        public void SetDeviceIndex(byte? deviceIndex_)
        {
            // A null argument is handed on to SetFieldValue as-is. What that does to the stored
            // field is decided there, not in this class.
            SetFieldValue(0, 0, deviceIndex_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Version field</summary>
        /// <returns>Returns nullable ushort representing the Version field</returns>
        public ushort? GetVersion()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }


        ///<summary>
        /// Set Version field</summary>
        /// <param name="version_">Nullable field value to be set</param>
        public void SetVersion(ushort? version_)
        {
            SetFieldValue(1, 0, version_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of Data1 values
        /// Comment: The data type byte has been changed to an array type in FIT Activity File Version 2.0. In the future, it will be expanded to an uint32 with SubFields.</summary>
        /// <returns>Returns the number of Data1 values</returns>
        public int GetNumData1()
        {
            // Returns how many values array field 2 holds. Valid indexes for GetData1 and SetData1
            // run from 0 to this count minus 1, and zero means nothing can be read by index.
            return GetNumFieldValues(2, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves a Data1 value at the given index
        /// Comment: The data type byte has been changed to an array type in FIT Activity File Version 2.0. In the future, it will be expanded to an uint32 with SubFields.</summary>
        /// <param name="index">The zero based index of the Data1 field to retrieve, should be between 0 and GetNumData1()-1</param> 
        /// <returns>Returns nullable byte representing the Data1 field</returns>
        public byte? GetData1(int index)
        {
            // Unlike the scalar getters, the index selects one element of the array field. For an
            // index outside 0 to GetNumData1()-1, the result is whatever GetFieldValue yields.
            Object val = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Data1 field
        /// Comment: The data type byte has been changed to an array type in FIT Activity File Version 2.0. In the future, it will be expanded to an uint32 with SubFields.</summary>
        /// <param name="index">The zero based index of the Data1 field to set</param>
        /// <param name="data1_">Nullable field value to be set</param>
        public void SetData1(int index, byte? data1_)
        {
            // Writes one element per call, so filling several elements takes one call per index.
            SetFieldValue(2, index, data1_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the SerialNumber field</summary>
        /// <returns>Returns nullable uint representing the SerialNumber field</returns>
        public uint? GetSerialNumber()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }


        ///<summary>
        /// Set SerialNumber field</summary>
        /// <param name="serialNumber_">Nullable field value to be set</param>
        public void SetSerialNumber(uint? serialNumber_)
        {
            SetFieldValue(3, 0, serialNumber_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the HardwareMinorVersion field</summary>
        /// <returns>Returns nullable byte representing the HardwareMinorVersion field</returns>
        public byte? GetHardwareMinorVersion()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set HardwareMinorVersion field</summary>
        /// <param name="hardwareMinorVersion_">Nullable field value to be set</param>
        public void SetHardwareMinorVersion(byte? hardwareMinorVersion_)
        {
            SetFieldValue(4, 0, hardwareMinorVersion_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the HardwareMajorVersion field</summary>
        /// <returns>Returns nullable byte representing the HardwareMajorVersion field</returns>
        public byte? GetHardwareMajorVersion()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set HardwareMajorVersion field</summary>
        /// <param name="hardwareMajorVersion_">Nullable field value to be set</param>
        public void SetHardwareMajorVersion(byte? hardwareMajorVersion_)
        {
            SetFieldValue(5, 0, hardwareMajorVersion_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Product field
        /// Comment: null terminated ASCII string</summary>
        /// <returns>Returns a byte[] representing the Product field</returns>
        public byte[] GetProduct()
        {
            // The cast assumes field 6 holds a byte array; any other stored type throws
            // InvalidCastException here instead of returning null.
            byte[] field = (byte[])GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if (field == null)
            {
                return null;
            }
            // Drops the last byte whatever its value, taking it to be the NUL terminator that
            // SetProduct(string) appends. A stored "Pod\0" of 4 bytes comes back as the 3 bytes of
            // "Pod". An array written through SetProduct(byte[]) without a trailing zero loses its
            // final real character here.
            return field.Take(field.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the Product field as a string converted from the byte array
        /// Comment: The bytes are encoded in UTF-8 for characters outside of the normal ASCII range</summary>
        /// <returns>Returns string representing the Product field</returns>
        public string GetProductAsString()
        {
            // Reads the raw array rather than calling GetProduct, so no trimmed copy is built
            // before decoding.
            byte[] field = (byte[])GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if (field == null)
            {
                return null;
            }

            // Decodes every byte but the last as UTF-8. A stored array 0xC3 0xA9 0x00 yields the
            // one-character string "é", because the decode covers all bytes before the terminator
            // together rather than mapping byte by byte.
            return Encoding.UTF8.GetString(field, 0, field.Length - 1); // remove trailing 0
        }

        /// <summary>
        /// Sets the Product value as a UTF-8 encoded, null terminated string.</summary>
        /// <param name="product_">String value containing the Product field</param>
        public void SetProduct(String product_)
        {
            // Encoding.GetBytes throws ArgumentNullException for a null string, so this overload
            // cannot be passed null.
            byte[] field = Encoding.UTF8.GetBytes(product_);

            // A new byte array is zero-filled, so the one extra slot past the copied bytes is the
            // NUL terminator the readers strip. "Pod" becomes 4 bytes and "é" becomes 3.
            byte[] nulTerminatedField = new byte[field.Length + 1];
            // Copying to offset 0 fills slots 0 to Length-1 with the encoded text and leaves only
            // the last slot as the zero.
            field.CopyTo(nulTerminatedField, 0);

            SetFieldValue(6, 0, nulTerminatedField, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Product field
        /// Comment: null terminated ASCII string</summary>
        /// <param name="product_">byte[] value containing the field</param>
        public void SetProduct(byte[] product_)
        {
            // Stores the array exactly as given and adds no terminator. Callers must append the
            // trailing zero themselves, since both readers drop the final byte unconditionally.
            SetFieldValue(6, 0, product_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the SoftwareMinorVersion field</summary>
        /// <returns>Returns nullable byte representing the SoftwareMinorVersion field</returns>
        public byte? GetSoftwareMinorVersion()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set SoftwareMinorVersion field</summary>
        /// <param name="softwareMinorVersion_">Nullable field value to be set</param>
        public void SetSoftwareMinorVersion(byte? softwareMinorVersion_)
        {
            SetFieldValue(7, 0, softwareMinorVersion_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the SoftwareMajorVersion field</summary>
        /// <returns>Returns nullable byte representing the SoftwareMajorVersion field</returns>
        public byte? GetSoftwareMajorVersion()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set SoftwareMajorVersion field</summary>
        /// <param name="softwareMajorVersion_">Nullable field value to be set</param>
        public void SetSoftwareMajorVersion(byte? softwareMajorVersion_)
        {
            SetFieldValue(8, 0, softwareMajorVersion_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the SoftwareDevelopmentVersion field</summary>
        /// <returns>Returns nullable byte representing the SoftwareDevelopmentVersion field</returns>
        public byte? GetSoftwareDevelopmentVersion()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set SoftwareDevelopmentVersion field</summary>
        /// <param name="softwareDevelopmentVersion_">Nullable field value to be set</param>
        public void SetSoftwareDevelopmentVersion(byte? softwareDevelopmentVersion_)
        {
            SetFieldValue(9, 0, softwareDevelopmentVersion_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Special field
        /// Comment: 0=None, 1=Accelerometer Clamped, 2=Accelerometer Pad Error, 3=Accelerometer Detect Error, 4=Accelerometer Spare Error, 5=Accelerometer Error, 6=Accelerometer Spare</summary>
        /// <returns>Returns nullable byte representing the Special field</returns>
        public byte? GetSpecial()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Returned as the raw code. Nothing here checks it against the listed values 0 to 6.
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set Special field
        /// Comment: 0=None, 1=Accelerometer Clamped, 2=Accelerometer Pad Error, 3=Accelerometer Detect Error, 4=Accelerometer Spare Error, 5=Accelerometer Error, 6=Accelerometer Spare</summary>
        /// <param name="special_">Nullable field value to be set</param>
        public void SetSpecial(byte? special_)
        {
            SetFieldValue(10, 0, special_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Customization field</summary>
        /// <returns>Returns nullable byte representing the Customization field</returns>
        public byte? GetCustomization()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set Customization field</summary>
        /// <param name="customization_">Nullable field value to be set</param>
        public void SetCustomization(byte? customization_)
        {
            SetFieldValue(11, 0, customization_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ControlBits field
        /// Comment: 0:Factory Default Set</summary>
        /// <returns>Returns nullable ushort representing the ControlBits field</returns>
        public ushort? GetControlBits()
        {
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Returned as the whole 16-bit word. Callers test single bits, such as bit 0,
            // themselves.
            return Convert.ToUInt16(val);
        }


        ///<summary>
        /// Set ControlBits field
        /// Comment: 0:Factory Default Set</summary>
        /// <param name="controlBits_">Nullable field value to be set</param>
        public void SetControlBits(ushort? controlBits_)
        {
            SetFieldValue(12, 0, controlBits_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the OperatingTime field
        /// Comment: Total time of intentional operation (rf on, accel active)
        /// Units: s</summary>
        /// <returns>Returns nullable uint representing the OperatingTime field</returns>
        public uint? GetOperatingTime()
        {
            Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Seconds held in a uint. The largest readable value, 4,294,967,295 s, is roughly 136
            // years.
            return Convert.ToUInt32(val);
        }


        ///<summary>
        /// Set OperatingTime field
        /// Comment: Total time of intentional operation (rf on, accel active)
        /// Units: s</summary>
        /// <param name="operatingTime_">Nullable field value to be set</param>
        public void SetOperatingTime(uint? operatingTime_)
        {
            SetFieldValue(13, 0, operatingTime_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the RfOnTime field
        /// Comment: ANT total rf transmit time
        /// Units: s</summary>
        /// <returns>Returns nullable uint representing the RfOnTime field</returns>
        public uint? GetRfOnTime()
        {
            Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }


        ///<summary>
        /// Set RfOnTime field
        /// Comment: ANT total rf transmit time
        /// Units: s</summary>
        /// <param name="rfOnTime_">Nullable field value to be set</param>
        public void SetRfOnTime(uint? rfOnTime_)
        {
            SetFieldValue(14, 0, rfOnTime_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the StrideTime field
        /// Comment: Cumulative foot-pod foot fall time
        /// Units: s</summary>
        /// <returns>Returns nullable uint representing the StrideTime field</returns>
        public uint? GetStrideTime()
        {
            Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }


        ///<summary>
        /// Set StrideTime field
        /// Comment: Cumulative foot-pod foot fall time
        /// Units: s</summary>
        /// <param name="strideTime_">Nullable field value to be set</param>
        public void SetStrideTime(uint? strideTime_)
        {
            SetFieldValue(15, 0, strideTime_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Resets field
        /// Comment: Number of non-factory resets</summary>
        /// <returns>Returns nullable byte representing the Resets field</returns>
        public byte? GetResets()
        {
            Object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // A byte counter, so 255 is the largest count that can be read back.
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set Resets field
        /// Comment: Number of non-factory resets</summary>
        /// <param name="resets_">Nullable field value to be set</param>
        public void SetResets(byte? resets_)
        {
            SetFieldValue(16, 0, resets_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Distance field
        /// Comment: Foot pod distance based on strides</summary>
        /// <returns>Returns nullable uint representing the Distance field</returns>
        public uint? GetDistance()
        {
            Object val = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Returned as the raw stored number; no unit is attached or converted here.
            return Convert.ToUInt32(val);
        }


        ///<summary>
        /// Set Distance field
        /// Comment: Foot pod distance based on strides</summary>
        /// <param name="distance_">Nullable field value to be set</param>
        public void SetDistance(uint? distance_)
        {
            SetFieldValue(17, 0, distance_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Strides field
        /// Comment: Foot pod strides</summary>
        /// <returns>Returns nullable uint representing the Strides field</returns>
        public uint? GetStrides()
        {
            Object val = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }


        ///<summary>
        /// Set Strides field
        /// Comment: Foot pod strides</summary>
        /// <param name="strides_">Nullable field value to be set</param>
        public void SetStrides(uint? strides_)
        {
            SetFieldValue(18, 0, strides_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the AccelOnTime field
        /// Comment: Cumulative time foot pod accelerometer powered
        /// Units: s</summary>
        /// <returns>Returns nullable uint representing the AccelOnTime field</returns>
        public uint? GetAccelOnTime()
        {
            Object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }


        ///<summary>
        /// Set AccelOnTime field
        /// Comment: Cumulative time foot pod accelerometer powered
        /// Units: s</summary>
        /// <param name="accelOnTime_">Nullable field value to be set</param>
        public void SetAccelOnTime(uint? accelOnTime_)
        {
            SetFieldValue(19, 0, accelOnTime_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the WatchdogResets field
        /// Comment: Unintentional resets by watchdog</summary>
        /// <returns>Returns nullable byte representing the WatchdogResets field</returns>
        public byte? GetWatchdogResets()
        {
            Object val = GetFieldValue(20, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set WatchdogResets field
        /// Comment: Unintentional resets by watchdog</summary>
        /// <param name="watchdogResets_">Nullable field value to be set</param>
        public void SetWatchdogResets(byte? watchdogResets_)
        {
            SetFieldValue(20, 0, watchdogResets_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the HardwareResets field
        /// Comment: Unintentional resets by hardware (power glitch)</summary>
        /// <returns>Returns nullable byte representing the HardwareResets field</returns>
        public byte? GetHardwareResets()
        {
            Object val = GetFieldValue(21, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set HardwareResets field
        /// Comment: Unintentional resets by hardware (power glitch)</summary>
        /// <param name="hardwareResets_">Nullable field value to be set</param>
        public void SetHardwareResets(byte? hardwareResets_)
        {
            SetFieldValue(21, 0, hardwareResets_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the SessionFlags field
        /// Comment: SESSION_ON:0x0001 SLAVE:0x00XX</summary>
        /// <returns>Returns nullable uint representing the SessionFlags field</returns>
        public uint? GetSessionFlags()
        {
            Object val = GetFieldValue(22, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Returned as the full 32-bit word. Per the field comment, SESSION_ON is 0x0001, so
            // (value & 0x0001) != 0 tests it.
            return Convert.ToUInt32(val);
        }


        ///<summary>
        /// Set SessionFlags field
        /// Comment: SESSION_ON:0x0001 SLAVE:0x00XX</summary>
        /// <param name="sessionFlags_">Nullable field value to be set</param>
        public void SetSessionFlags(uint? sessionFlags_)
        {
            SetFieldValue(22, 0, sessionFlags_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the MinTemperature field
        /// Units: C</summary>
        /// <returns>Returns nullable float representing the MinTemperature field</returns>
        public float? GetMinTemperature()
        {
            Object val = GetFieldValue(23, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToSingle turns whatever numeric type is stored into a float. This method
            // applies no scaling of its own.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set MinTemperature field
        /// Units: C</summary>
        /// <param name="minTemperature_">Nullable field value to be set</param>
        public void SetMinTemperature(float? minTemperature_)
        {
            SetFieldValue(23, 0, minTemperature_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the MaxTemperature field
        /// Units: C</summary>
        /// <returns>Returns nullable float representing the MaxTemperature field</returns>
        public float? GetMaxTemperature()
        {
            Object val = GetFieldValue(24, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set MaxTemperature field
        /// Units: C</summary>
        /// <param name="maxTemperature_">Nullable field value to be set</param>
        public void SetMaxTemperature(float? maxTemperature_)
        {
            SetFieldValue(24, 0, maxTemperature_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the SdErrors field
        /// Comment: 0:SDA_OV_E,1:SDA_FL_E,2:SDA_2VCC_E,3:SDA_VCC_E,4:SDA_GND_E,5:SDA_LC_E,8:SDC_OV_E,9:SDC_LC_E,12:SDT_OPEN_E,13:SDT_PWR_SH_E,16:SDV_1V8_LT_V</summary>
        /// <returns>Returns nullable ushort representing the SdErrors field</returns>
        public ushort? GetSdErrors()
        {
            Object val = GetFieldValue(25, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Returned as the whole 16-bit word. Callers test the listed bit positions themselves.
            return Convert.ToUInt16(val);
        }


        ///<summary>
        /// Set SdErrors field
        /// Comment: 0:SDA_OV_E,1:SDA_FL_E,2:SDA_2VCC_E,3:SDA_VCC_E,4:SDA_GND_E,5:SDA_LC_E,8:SDC_OV_E,9:SDC_LC_E,12:SDT_OPEN_E,13:SDT_PWR_SH_E,16:SDV_1V8_LT_V</summary>
        /// <param name="sdErrors_">Nullable field value to be set</param>
        public void SetSdErrors(ushort? sdErrors_)
        {
            SetFieldValue(25, 0, sdErrors_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the SdOutOfPhase field
        /// Comment: count of no center detection</summary>
        /// <returns>Returns nullable ushort representing the SdOutOfPhase field</returns>
        public ushort? GetSdOutOfPhase()
        {
            Object val = GetFieldValue(26, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }


        ///<summary>
        /// Set SdOutOfPhase field
        /// Comment: count of no center detection</summary>
        /// <param name="sdOutOfPhase_">Nullable field value to be set</param>
        public void SetSdOutOfPhase(ushort? sdOutOfPhase_)
        {
            SetFieldValue(26, 0, sdOutOfPhase_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of AccelSleepTime values
        /// Comment: Hours
        /// Units: h</summary>
        /// <returns>Returns the number of AccelSleepTime values</returns>
        public int GetNumAccelSleepTime()
        {
            // Returns the number of values in array field 27. Valid indexes for GetAccelSleepTime
            // and SetAccelSleepTime run from 0 to this count minus 1.
            return GetNumFieldValues(27, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves a AccelSleepTime value at the given index
        /// Comment: Hours
        /// Units: h</summary>
        /// <param name="index">The zero based index of the AccelSleepTime field to retrieve, should be between 0 and GetNumAccelSleepTime()-1</param> 
        /// <returns>Returns nullable uint representing the AccelSleepTime field</returns>
        public uint? GetAccelSleepTime(int index)
        {
            Object val = GetFieldValue(27, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Each element counts hours, unlike the other times in this message, which count
            // seconds.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set AccelSleepTime field
        /// Comment: Hours
        /// Units: h</summary>
        /// <param name="index">The zero based index of the AccelSleepTime field to set</param>
        /// <param name="accelSleepTime_">Nullable field value to be set</param>
        public void SetAccelSleepTime(int index, uint? accelSleepTime_)
        {
            SetFieldValue(27, index, accelSleepTime_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ClockErrorCount field
        /// Comment: GFTM_DEE analyzes footfalls that are a few too few or too many. Many were due to jarring. This can negatively affect distance</summary>
        /// <returns>Returns nullable byte representing the ClockErrorCount field</returns>
        public byte? GetClockErrorCount()
        {
            Object val = GetFieldValue(28, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set ClockErrorCount field
        /// Comment: GFTM_DEE analyzes footfalls that are a few too few or too many. Many were due to jarring. This can negatively affect distance</summary>
        /// <param name="clockErrorCount_">Nullable field value to be set</param>
        public void SetClockErrorCount(byte? clockErrorCount_)
        {
            SetFieldValue(28, 0, clockErrorCount_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of CsmRunModelCadence values
        /// Comment: 6 Vertex of cadence parabolic model from CSM_INI, Overall-average=128, Each of 6 segment is an equal degree between 0 and 90</summary>
        /// <returns>Returns the number of CsmRunModelCadence values</returns>
        public int GetNumCsmRunModelCadence()
        {
            // The field comment describes six vertices, but this returns however many values the
            // message holds. Nothing here enforces six.
            return GetNumFieldValues(29, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves a CsmRunModelCadence value at the given index
        /// Comment: 6 Vertex of cadence parabolic model from CSM_INI, Overall-average=128, Each of 6 segment is an equal degree between 0 and 90</summary>
        /// <param name="index">The zero based index of the CsmRunModelCadence field to retrieve, should be between 0 and GetNumCsmRunModelCadence()-1</param> 
        /// <returns>Returns nullable ushort representing the CsmRunModelCadence field</returns>
        public ushort? GetCsmRunModelCadence(int index)
        {
            Object val = GetFieldValue(29, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set CsmRunModelCadence field
        /// Comment: 6 Vertex of cadence parabolic model from CSM_INI, Overall-average=128, Each of 6 segment is an equal degree between 0 and 90</summary>
        /// <param name="index">The zero based index of the CsmRunModelCadence field to set</param>
        /// <param name="csmRunModelCadence_">Nullable field value to be set</param>
        public void SetCsmRunModelCadence(int index, ushort? csmRunModelCadence_)
        {
            // Fills one vertex per call. A full six-vertex model takes calls for indexes 0 to 5.
            SetFieldValue(29, index, csmRunModelCadence_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of CsmRunModelSpeed values
        /// Comment: 6 Vertex of speed calibration curve, tracking_mph=csm_mph/actual_0.65=0.65(RawSpeed*10^6/mph)</summary>
        /// <returns>Returns the number of CsmRunModelSpeed values</returns>
        public int GetNumCsmRunModelSpeed()
        {
            // As with the cadence model, the count is whatever the message holds, not a fixed six.
            return GetNumFieldValues(30, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves a CsmRunModelSpeed value at the given index
        /// Comment: 6 Vertex of speed calibration curve, tracking_mph=csm_mph/actual_0.65=0.65(RawSpeed*10^6/mph)</summary>
        /// <param name="index">The zero based index of the CsmRunModelSpeed field to retrieve, should be between 0 and GetNumCsmRunModelSpeed()-1</param> 
        /// <returns>Returns nullable ushort representing the CsmRunModelSpeed field</returns>
        public ushort? GetCsmRunModelSpeed(int index)
        {
            Object val = GetFieldValue(30, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set CsmRunModelSpeed field
        /// Comment: 6 Vertex of speed calibration curve, tracking_mph=csm_mph/actual_0.65=0.65(RawSpeed*10^6/mph)</summary>
        /// <param name="index">The zero based index of the CsmRunModelSpeed field to set</param>
        /// <param name="csmRunModelSpeed_">Nullable field value to be set</param>
        public void SetCsmRunModelSpeed(int index, ushort? csmRunModelSpeed_)
        {
            SetFieldValue(30, index, csmRunModelSpeed_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of CsmWalkModelCadence values
        /// Comment: 6 Vertex of cadence parabolic model from CSM_INI, Overall-average=128, Each of 6 segment is an equal degree between 0 and 90</summary>
        /// <returns>Returns the number of CsmWalkModelCadence values</returns>
        public int GetNumCsmWalkModelCadence()
        {
            return GetNumFieldValues(31, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves a CsmWalkModelCadence value at the given index
        /// Comment: 6 Vertex of cadence parabolic model from CSM_INI, Overall-average=128, Each of 6 segment is an equal degree between 0 and 90</summary>
        /// <param name="index">The zero based index of the CsmWalkModelCadence field to retrieve, should be between 0 and GetNumCsmWalkModelCadence()-1</param> 
        /// <returns>Returns nullable ushort representing the CsmWalkModelCadence field</returns>
        public ushort? GetCsmWalkModelCadence(int index)
        {
            Object val = GetFieldValue(31, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set CsmWalkModelCadence field
        /// Comment: 6 Vertex of cadence parabolic model from CSM_INI, Overall-average=128, Each of 6 segment is an equal degree between 0 and 90</summary>
        /// <param name="index">The zero based index of the CsmWalkModelCadence field to set</param>
        /// <param name="csmWalkModelCadence_">Nullable field value to be set</param>
        public void SetCsmWalkModelCadence(int index, ushort? csmWalkModelCadence_)
        {
            SetFieldValue(31, index, csmWalkModelCadence_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of CsmWalkModelSpeed values
        /// Comment: 6 Vertex of speed calibration curve, tracking_mph=csm_mph/actual_0.65=0.65(RawSpeed*10^6/mph)</summary>
        /// <returns>Returns the number of CsmWalkModelSpeed values</returns>
        public int GetNumCsmWalkModelSpeed()
        {
            return GetNumFieldValues(32, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves a CsmWalkModelSpeed value at the given index
        /// Comment: 6 Vertex of speed calibration curve, tracking_mph=csm_mph/actual_0.65=0.65(RawSpeed*10^6/mph)</summary>
        /// <param name="index">The zero based index of the CsmWalkModelSpeed field to retrieve, should be between 0 and GetNumCsmWalkModelSpeed()-1</param> 
        /// <returns>Returns nullable ushort representing the CsmWalkModelSpeed field</returns>
        public ushort? GetCsmWalkModelSpeed(int index)
        {
            Object val = GetFieldValue(32, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set CsmWalkModelSpeed field
        /// Comment: 6 Vertex of speed calibration curve, tracking_mph=csm_mph/actual_0.65=0.65(RawSpeed*10^6/mph)</summary>
        /// <param name="index">The zero based index of the CsmWalkModelSpeed field to set</param>
        /// <param name="csmWalkModelSpeed_">Nullable field value to be set</param>
        public void SetCsmWalkModelSpeed(int index, ushort? csmWalkModelSpeed_)
        {
            SetFieldValue(32, index, csmWalkModelSpeed_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MemoryAccessErrors field
        /// Comment: Incremented whenever a memory read or write fails.</summary>
        /// <returns>Returns nullable byte representing the MemoryAccessErrors field</returns>
        public byte? GetMemoryAccessErrors()
        {
            Object val = GetFieldValue(33, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set MemoryAccessErrors field
        /// Comment: Incremented whenever a memory read or write fails.</summary>
        /// <param name="memoryAccessErrors_">Nullable field value to be set</param>
        public void SetMemoryAccessErrors(byte? memoryAccessErrors_)
        {
            SetFieldValue(33, 0, memoryAccessErrors_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the LastErrorLocation field
        /// Comment: Used for tracking down bugs. Sometimes helps us partition code if it was executing when failure occurred.</summary>
        /// <returns>Returns nullable ushort representing the LastErrorLocation field</returns>
        public ushort? GetLastErrorLocation()
        {
            Object val = GetFieldValue(34, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }


        ///<summary>
        /// Set LastErrorLocation field
        /// Comment: Used for tracking down bugs. Sometimes helps us partition code if it was executing when failure occurred.</summary>
        /// <param name="lastErrorLocation_">Nullable field value to be set</param>
        public void SetLastErrorLocation(ushort? lastErrorLocation_)
        {
            SetFieldValue(34, 0, lastErrorLocation_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the LastErrorCode field
        /// Comment: 1:HARDFAULT, 2:STACKOVERFLOW, 3:EXT_ACCEL_READ, 4:INT_ACCEL_READ, 5:EXT_FM_WR, 6:EXT_FM_RD, 7:EXT_FM_ERASE, 8:INT_FM_WR, 9:INT_FM_RD, 10:INT_FM_ERASE, 11:PAGE_TABLE_ERR, 12:PAGE_LOAD_ERR, 13:C_LIB, 13:ANT_IO, 14:SENSOR_IO, 15:ANT_SENSOR_IO, 16:USB_IO, 17:NATIVE_FLASH_IO, 18:MAIN_SEMAPHORE, 19:WAIT_TIMEOUT</summary>
        /// <returns>Returns nullable byte representing the LastErrorCode field</returns>
        public byte? GetLastErrorCode()
        {
            Object val = GetFieldValue(35, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set LastErrorCode field
        /// Comment: 1:HARDFAULT, 2:STACKOVERFLOW, 3:EXT_ACCEL_READ, 4:INT_ACCEL_READ, 5:EXT_FM_WR, 6:EXT_FM_RD, 7:EXT_FM_ERASE, 8:INT_FM_WR, 9:INT_FM_RD, 10:INT_FM_ERASE, 11:PAGE_TABLE_ERR, 12:PAGE_LOAD_ERR, 13:C_LIB, 13:ANT_IO, 14:SENSOR_IO, 15:ANT_SENSOR_IO, 16:USB_IO, 17:NATIVE_FLASH_IO, 18:MAIN_SEMAPHORE, 19:WAIT_TIMEOUT</summary>
        /// <param name="lastErrorCode_">Nullable field value to be set</param>
        public void SetLastErrorCode(byte? lastErrorCode_)
        {
            SetFieldValue(35, 0, lastErrorCode_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the FsFormats field
        /// Comment: Number of times flash partition had to be formatted.</summary>
        /// <returns>Returns nullable byte representing the FsFormats field</returns>
        public byte? GetFsFormats()
        {
            Object val = GetFieldValue(36, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set FsFormats field
        /// Comment: Number of times flash partition had to be formatted.</summary>
        /// <param name="fsFormats_">Nullable field value to be set</param>
        public void SetFsFormats(byte? fsFormats_)
        {
            SetFieldValue(36, 0, fsFormats_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the FileSizeAdjustments field
        /// Comment: Number of times a FIT file was truncated to fit the flash space.</summary>
        /// <returns>Returns nullable byte representing the FileSizeAdjustments field</returns>
        public byte? GetFileSizeAdjustments()
        {
            Object val = GetFieldValue(37, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set FileSizeAdjustments field
        /// Comment: Number of times a FIT file was truncated to fit the flash space.</summary>
        /// <param name="fileSizeAdjustments_">Nullable field value to be set</param>
        public void SetFileSizeAdjustments(byte? fileSizeAdjustments_)
        {
            SetFieldValue(37, 0, fileSizeAdjustments_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the AntQueueOverflows field
        /// Comment: Number of times ANT receive queue was full, indicating potential time loss.</summary>
        /// <returns>Returns nullable byte representing the AntQueueOverflows field</returns>
        public byte? GetAntQueueOverflows()
        {
            Object val = GetFieldValue(38, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set AntQueueOverflows field
        /// Comment: Number of times ANT receive queue was full, indicating potential time loss.</summary>
        /// <param name="antQueueOverflows_">Nullable field value to be set</param>
        public void SetAntQueueOverflows(byte? antQueueOverflows_)
        {
            SetFieldValue(38, 0, antQueueOverflows_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the SvsResets field
        /// Comment: Number of detected single event upsets in Microcontroller Special function Registers (SVS=Silent Variable Scribbler) on foot pod.</summary>
        /// <returns>Returns nullable byte representing the SvsResets field</returns>
        public byte? GetSvsResets()
        {
            Object val = GetFieldValue(39, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set SvsResets field
        /// Comment: Number of detected single event upsets in Microcontroller Special function Registers (SVS=Silent Variable Scribbler) on foot pod.</summary>
        /// <param name="svsResets_">Nullable field value to be set</param>
        public void SetSvsResets(byte? svsResets_)
        {
            SetFieldValue(39, 0, svsResets_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Read like any other byte field. Nothing here computes it from the other fields or
            // checks it against them.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            // Stores the given byte unchanged; it is not derived from the message contents.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }


        ///<summary>
        /// Set Pad field</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            // Stored unchanged. This class gives the value no meaning of its own.
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }

        #endregion // Methods
    } // Class
} // namespace
