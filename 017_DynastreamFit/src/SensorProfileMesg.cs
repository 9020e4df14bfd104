using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the SensorProfile profile message.
    /// </summary>
    public class SensorProfileMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// SensorProfileMesg default constructor
        /// </summary>
        public SensorProfileMesg()
            : base(Profile.GetMesg(MesgNum.SensorProfile))
        {
        }

        /// <summary>
        /// SensorProfileMesg constructor
        /// </summary>
        /// <param name="mesg">An existing mesg</param>
        public SensorProfileMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods
        /// <summary>
        /// Retrieves the MessageIndex field
        /// </summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
        public ushort? GetMessageIndex()
        {
            // Field 254 holds the message index. A null result means the field is absent from this
            // message, and Convert.ToUInt16 throws OverflowException if the stored value exceeds
            // 65535.
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }


        /// <summary>
        /// Set MessageIndex field
        /// </summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            // Passing null is forwarded as the value, so a missing index can be written.
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AntChannelId field
        /// Comment: Unique indentification number for each ANT sensor.
        /// </summary>
        /// <returns>Returns nullable uint representing the AntChannelId field</returns>
        public uint? GetAntChannelId()
        {
            // Field 0 is read as a 32-bit unsigned value. A null result means the field is absent.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt32(val);
            }
        }


        /// <summary>
        /// Set AntChannelId field
        /// Comment: Unique indentification number for each ANT sensor.
        /// </summary>
        /// <param name="antChannelId_">Nullable field value to be set</param>
        public void SetAntChannelId(uint? antChannelId_)
        {
            // Null is passed through unchanged, which lets callers store an absent value.
            SetFieldValue(0, 0, antChannelId_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AntChannelType field
        /// Comment: Lower 8 bits of device type for sensors with extended device numbering
        /// </summary>
        /// <returns>Returns nullable byte representing the AntChannelType field</returns>
        public byte? GetAntChannelType()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToByte throws OverflowException for values above 255 or below 0.
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set AntChannelType field
        /// Comment: Lower 8 bits of device type for sensors with extended device numbering
        /// </summary>
        /// <param name="antChannelType_">Nullable field value to be set</param>
        public void SetAntChannelType(byte? antChannelType_)
        {
            SetFieldValue(1, 0, antChannelType_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Name field
        /// </summary>
        /// <returns>Returns byte[] representing the Name field</returns>
        public byte[] GetName()
        {
            // The cast requires the stored value to be a byte array, and null means the field is
            // absent.
            byte[] data = (byte[])GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (data == null)
            {
                return null;
            }
            // The stored Name carries one trailing terminator byte, which is dropped here.
            // Example: "Hi" is stored as 3 bytes and comes back as 2. For an empty array, Take(-1)
            // yields an empty result.
            return data.Take(data.Length-1).ToArray();
        }

        /// <summary>
        /// Retrieves the Name field
        /// </summary>
        /// <returns>Returns string representing the Name field</returns>
        public string GetNameAsString()
        {
            byte[] data = (byte[])GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (data == null)
            {
                return null;
            }

            // Decodes every byte except the trailing terminator, so this pairs with
            // SetName(string), which appends that byte.
            return Encoding.UTF8.GetString(data,0,data.Length-1);
        }


        /// <summary>
        /// Set Name field
        /// </summary>
        /// <param name="name_">Field value to be set</param>
        public void SetName(string name_)
        { 
            // Encoding.UTF8.GetBytes throws ArgumentNullException for a null string, so this
            // overload cannot clear the field.
            byte[] data = Encoding.UTF8.GetBytes(name_);
            // One extra byte is allocated and left as zero, since new arrays are zero-filled. It
            // acts as the terminator that both getters strip. Example: "Hi" gives 2 bytes of UTF-8
            // plus 1, so 3 are stored.
            byte[] data2 = new byte[data.Length+1];
            data.CopyTo(data2,0);
            SetFieldValue(2, 0, data2, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Name field
        /// </summary>
        /// <param name="name_">Field value to be set</param>
        public void SetName(byte[] name_)
        {
            // The bytes are stored as given, with no terminator added. GetName and GetNameAsString
            // still drop the last byte, so callers must include the terminator themselves.
            SetFieldValue(2, 0, name_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Enabled field
        /// </summary>
        /// <returns>Returns nullable Bool representing the Enabled field</returns>
        public Bool? GetEnabled()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Unboxing requires the stored object to be exactly Bool; any other type throws
                // InvalidCastException.
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set Enabled field
        /// </summary>
        /// <param name="enabled_">Nullable field value to be set</param>
        public void SetEnabled(Bool? enabled_)
        {
            SetFieldValue(3, 0, enabled_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Log field
        /// Comment: Enable sensor data to be stored in the fit record file
        /// </summary>
        /// <returns>Returns nullable Bool representing the Log field</returns>
        public Bool? GetLog()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set Log field
        /// Comment: Enable sensor data to be stored in the fit record file
        /// </summary>
        /// <param name="log_">Nullable field value to be set</param>
        public void SetLog(Bool? log_)
        {
            SetFieldValue(4, 0, log_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AutoCrankLength field
        /// </summary>
        /// <returns>Returns nullable Bool representing the AutoCrankLength field</returns>
        public Bool? GetAutoCrankLength()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set AutoCrankLength field
        /// </summary>
        /// <param name="autoCrankLength_">Nullable field value to be set</param>
        public void SetAutoCrankLength(Bool? autoCrankLength_)
        {
            SetFieldValue(5, 0, autoCrankLength_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AutoWheelCal field
        /// </summary>
        /// <returns>Returns nullable Bool representing the AutoWheelCal field</returns>
        public Bool? GetAutoWheelCal()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set AutoWheelCal field
        /// </summary>
        /// <param name="autoWheelCal_">Nullable field value to be set</param>
        public void SetAutoWheelCal(Bool? autoWheelCal_)
        {
            SetFieldValue(6, 0, autoWheelCal_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AutoPowerZero field
        /// </summary>
        /// <returns>Returns nullable Bool representing the AutoPowerZero field</returns>
        public Bool? GetAutoPowerZero()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set AutoPowerZero field
        /// </summary>
        /// <param name="autoPowerZero_">Nullable field value to be set</param>
        public void SetAutoPowerZero(Bool? autoPowerZero_)
        {
            SetFieldValue(7, 0, autoPowerZero_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the SpeedSource field
        /// </summary>
        /// <returns>Returns nullable Bool representing the SpeedSource field</returns>
        public Bool? GetSpeedSource()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set SpeedSource field
        /// </summary>
        /// <param name="speedSource_">Nullable field value to be set</param>
        public void SetSpeedSource(Bool? speedSource_)
        {
            SetFieldValue(8, 0, speedSource_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the CrankLength field
        /// Units: mm
        /// </summary>
        /// <returns>Returns nullable float representing the CrankLength field</returns>
        public float? GetCrankLength()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToSingle widens integer storage to float. Large 32-bit values may lose
                // precision.
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set CrankLength field
        /// Units: mm
        /// </summary>
        /// <param name="crankLength_">Nullable field value to be set</param>
        public void SetCrankLength(float? crankLength_)
        {
            SetFieldValue(9, 0, crankLength_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the CustomWheelsize field
        /// Units: mm
        /// </summary>
        /// <returns>Returns nullable float representing the CustomWheelsize field</returns>
        public float? GetCustomWheelsize()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set CustomWheelsize field
        /// Units: mm
        /// </summary>
        /// <param name="customWheelsize_">Nullable field value to be set</param>
        public void SetCustomWheelsize(float? customWheelsize_)
        {
            SetFieldValue(10, 0, customWheelsize_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the CalFactor field
        /// Comment: Modifier...(Hz + Hz*.05) * Cal Factor = Mps
        /// Units: %
        /// </summary>
        /// <returns>Returns nullable float representing the CalFactor field</returns>
        public float? GetCalFactor()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set CalFactor field
        /// Comment: Modifier...(Hz + Hz*.05) * Cal Factor = Mps
        /// Units: %
        /// </summary>
        /// <param name="calFactor_">Nullable field value to be set</param>
        public void SetCalFactor(float? calFactor_)
        {
            SetFieldValue(11, 0, calFactor_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the OdometerRollover field
        /// Comment: Rollover counter that can be used to extend the odometer
        /// </summary>
        /// <returns>Returns nullable byte representing the OdometerRollover field</returns>
        public byte? GetOdometerRollover()
        {
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set OdometerRollover field
        /// Comment: Rollover counter that can be used to extend the odometer
        /// </summary>
        /// <param name="odometerRollover_">Nullable field value to be set</param>
        public void SetOdometerRollover(byte? odometerRollover_)
        {
            SetFieldValue(12, 0, odometerRollover_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Odometer field
        /// Comment: Display befor wheel size is entered.  Units: m
        /// </summary>
        /// <returns>Returns nullable float representing the Odometer field</returns>
        public float? GetOdometer()
        {
            Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set Odometer field
        /// Comment: Display befor wheel size is entered.  Units: m
        /// </summary>
        /// <param name="odometer_">Nullable field value to be set</param>
        public void SetOdometer(float? odometer_)
        {
            SetFieldValue(13, 0, odometer_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the VirbRecordingMode field
        /// Comment: When set, VIRB will auto-start recording when speed or cadence data is detected
        /// </summary>
        /// <returns>Returns nullable byte representing the VirbRecordingMode field</returns>
        public byte? GetVirbRecordingMode()
        {
            Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set VirbRecordingMode field
        /// Comment: When set, VIRB will auto-start recording when speed or cadence data is detected
        /// </summary>
        /// <param name="virbRecordingMode_">Nullable field value to be set</param>
        public void SetVirbRecordingMode(byte? virbRecordingMode_)
        {
            SetFieldValue(14, 0, virbRecordingMode_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the RemoteActionPress field
        /// </summary>
        /// <returns>Returns nullable byte representing the RemoteActionPress field</returns>
        public byte? GetRemoteActionPress()
        {
            Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set RemoteActionPress field
        /// </summary>
        /// <param name="remoteActionPress_">Nullable field value to be set</param>
        public void SetRemoteActionPress(byte? remoteActionPress_)
        {
            SetFieldValue(15, 0, remoteActionPress_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the RemoteActionPressHold field
        /// </summary>
        /// <returns>Returns nullable byte representing the RemoteActionPressHold field</returns>
        public byte? GetRemoteActionPressHold()
        {
            Object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set RemoteActionPressHold field
        /// </summary>
        /// <param name="remoteActionPressHold_">Nullable field value to be set</param>
        public void SetRemoteActionPressHold(byte? remoteActionPressHold_)
        {
            SetFieldValue(16, 0, remoteActionPressHold_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the FrontGearNum field
        /// </summary>
        /// <returns>Returns nullable byte representing the FrontGearNum field</returns>
        public byte? GetFrontGearNum()
        {
            Object val = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set FrontGearNum field
        /// </summary>
        /// <param name="frontGearNum_">Nullable field value to be set</param>
        public void SetFrontGearNum(byte? frontGearNum_)
        {
            SetFieldValue(17, 0, frontGearNum_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumFrontGear field
        /// Comment: Number of front gears
        /// </summary>
        /// <returns>Returns number of FrontGear</returns>
        public int GetNumFrontGear()
        {
            // Counts the values stored under field 18. Valid indexes for GetFrontGear and
            // SetFrontGear run from 0 to this count minus 1.
            return GetNumFieldValues(18, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the FrontGear field
        /// Comment: Number of teeth on each gear 0 is innermost
        /// </summary>
        /// <returns>Returns nullable byte representing the FrontGear field</returns>
        public byte? GetFrontGear(int index)
        {
            // Reads element index of the array field 18. An index with no stored value returns
            // null here.
            Object val = GetFieldValue(18, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set FrontGear field
        /// Comment: Number of teeth on each gear 0 is innermost
        /// </summary>
        /// <param name="frontGear_">Nullable field value to be set</param>
        public void SetFrontGear(int index, byte? frontGear_)
        {
            // Writes one element of field 18 by position. The other elements are not touched.
            SetFieldValue(18, index, frontGear_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the RearGearNum field
        /// </summary>
        /// <returns>Returns nullable byte representing the RearGearNum field</returns>
        public byte? GetRearGearNum()
        {
            Object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set RearGearNum field
        /// </summary>
        /// <param name="rearGearNum_">Nullable field value to be set</param>
        public void SetRearGearNum(byte? rearGearNum_)
        {
            SetFieldValue(19, 0, rearGearNum_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumRearGear field
        /// Comment: Number of rear gears
        /// </summary>
        /// <returns>Returns number of RearGear</returns>
        public int GetNumRearGear()
        {
            // Element count of field 20, which bounds the index passed to GetRearGear.
            return GetNumFieldValues(20, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the RearGear field
        /// Comment: Number of teeth on each gear 0 is innermost
        /// </summary>
        /// <returns>Returns nullable byte representing the RearGear field</returns>
        public byte? GetRearGear(int index)
        {
            Object val = GetFieldValue(20, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set RearGear field
        /// Comment: Number of teeth on each gear 0 is innermost
        /// </summary>
        /// <param name="rearGear_">Nullable field value to be set</param>
        public void SetRearGear(int index, byte? rearGear_)
        {
            SetFieldValue(20, index, rearGear_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AutoWheelsize field
        /// Units: mm
        /// </summary>
        /// <returns>Returns nullable float representing the AutoWheelsize field</returns>
        public float? GetAutoWheelsize()
        {
            Object val = GetFieldValue(21, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set AutoWheelsize field
        /// Units: mm
        /// </summary>
        /// <param name="autoWheelsize_">Nullable field value to be set</param>
        public void SetAutoWheelsize(float? autoWheelsize_)
        {
            SetFieldValue(21, 0, autoWheelsize_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AutoSdmCal field
        /// </summary>
        /// <returns>Returns nullable Bool representing the AutoSdmCal field</returns>
        public Bool? GetAutoSdmCal()
        {
            Object val = GetFieldValue(24, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set AutoSdmCal field
        /// </summary>
        /// <param name="autoSdmCal_">Nullable field value to be set</param>
        public void SetAutoSdmCal(Bool? autoSdmCal_)
        {
            SetFieldValue(24, 0, autoSdmCal_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the GearRatio field
        /// Comment: Ratio of magnet speed to wheel speed
        /// Units: %
        /// </summary>
        /// <returns>Returns nullable float representing the GearRatio field</returns>
        public float? GetGearRatio()
        {
            Object val = GetFieldValue(25, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set GearRatio field
        /// Comment: Ratio of magnet speed to wheel speed
        /// Units: %
        /// </summary>
        /// <param name="gearRatio_">Nullable field value to be set</param>
        public void SetGearRatio(float? gearRatio_)
        {
            SetFieldValue(25, 0, gearRatio_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the BikeWeight field
        /// Comment: Weight of bike.
        /// Units: kg
        /// </summary>
        /// <returns>Returns nullable float representing the BikeWeight field</returns>
        public float? GetBikeWeight()
        {
            Object val = GetFieldValue(26, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set BikeWeight field
        /// Comment: Weight of bike.
        /// Units: kg
        /// </summary>
        /// <param name="bikeWeight_">Nullable field value to be set</param>
        public void SetBikeWeight(float? bikeWeight_)
        {
            SetFieldValue(26, 0, bikeWeight_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the RemoteActionDoublePress field
        /// </summary>
        /// <returns>Returns nullable byte representing the RemoteActionDoublePress field</returns>
        public byte? GetRemoteActionDoublePress()
        {
            Object val = GetFieldValue(27, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set RemoteActionDoublePress field
        /// </summary>
        /// <param name="remoteActionDoublePress_">Nullable field value to be set</param>
        public void SetRemoteActionDoublePress(byte? remoteActionDoublePress_)
        {
            SetFieldValue(27, 0, remoteActionDoublePress_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumRemoteActionButtonsPress field
        /// </summary>
        /// <returns>Returns number of RemoteActionButtonsPress</returns>
        public int GetNumRemoteActionButtonsPress()
        {
            // Element count of the array field 28.
            return GetNumFieldValues(28, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the RemoteActionButtonsPress field
        /// </summary>
        /// <returns>Returns nullable byte representing the RemoteActionButtonsPress field</returns>
        public byte? GetRemoteActionButtonsPress(int index)
        {
            Object val = GetFieldValue(28, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set RemoteActionButtonsPress field
        /// </summary>
        /// <param name="remoteActionButtonsPress_">Nullable field value to be set</param>
        public void SetRemoteActionButtonsPress(int index, byte? remoteActionButtonsPress_)
        {
            SetFieldValue(28, index, remoteActionButtonsPress_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumRemoteActionButtonsPressHold field
        /// </summary>
        /// <returns>Returns number of RemoteActionButtonsPressHold</returns>
        public int GetNumRemoteActionButtonsPressHold()
        {
            return GetNumFieldValues(29, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the RemoteActionButtonsPressHold field
        /// </summary>
        /// <returns>Returns nullable byte representing the RemoteActionButtonsPressHold field</returns>
        public byte? GetRemoteActionButtonsPressHold(int index)
        {
            Object val = GetFieldValue(29, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set RemoteActionButtonsPressHold field
        /// </summary>
        /// <param name="remoteActionButtonsPressHold_">Nullable field value to be set</param>
        public void SetRemoteActionButtonsPressHold(int index, byte? remoteActionButtonsPressHold_)
        {
            SetFieldValue(29, index, remoteActionButtonsPressHold_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumRemoteActionButtonsDoublePress field
        /// </summary>
        /// <returns>Returns number of RemoteActionButtonsDoublePress</returns>
        public int GetNumRemoteActionButtonsDoublePress()
        {
            return GetNumFieldValues(30, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the RemoteActionButtonsDoublePress field
        /// </summary>
        /// <returns>Returns nullable byte representing the RemoteActionButtonsDoublePress field</returns>
        public byte? GetRemoteActionButtonsDoublePress(int index)
        {
            Object val = GetFieldValue(30, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set RemoteActionButtonsDoublePress field
        /// </summary>
        /// <param name="remoteActionButtonsDoublePress_">Nullable field value to be set</param>
        public void SetRemoteActionButtonsDoublePress(int index, byte? remoteActionButtonsDoublePress_)
        {
            SetFieldValue(30, index, remoteActionButtonsDoublePress_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the PeakPowerPhasePercentage field
        /// Units: %
        /// </summary>
        /// <returns>Returns nullable byte representing the PeakPowerPhasePercentage field</returns>
        public byte? GetPeakPowerPhasePercentage()
        {
            Object val = GetFieldValue(31, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set PeakPowerPhasePercentage field
        /// Units: %
        /// </summary>
        /// <param name="peakPowerPhasePercentage_">Nullable field value to be set</param>
        public void SetPeakPowerPhasePercentage(byte? peakPowerPhasePercentage_)
        {
            SetFieldValue(31, 0, peakPowerPhasePercentage_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the PartNumber field
        /// </summary>
        /// <returns>Returns nullable ushort representing the PartNumber field</returns>
        public ushort? GetPartNumber()
        {
            Object val = GetFieldValue(32, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }


        /// <summary>
        /// Set PartNumber field
        /// </summary>
        /// <param name="partNumber_">Nullable field value to be set</param>
        public void SetPartNumber(ushort? partNumber_)
        {
            SetFieldValue(32, 0, partNumber_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Manufacturer field
        /// </summary>
        /// <returns>Returns nullable ushort representing the Manufacturer field</returns>
        public ushort? GetManufacturer()
        {
            Object val = GetFieldValue(33, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }


        /// <summary>
        /// Set Manufacturer field
        /// </summary>
        /// <param name="manufacturer_">Nullable field value to be set</param>
        public void SetManufacturer(ushort? manufacturer_)
        {
            SetFieldValue(33, 0, manufacturer_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the SoftwareVersion field
        /// </summary>
        /// <returns>Returns nullable float representing the SoftwareVersion field</returns>
        public float? GetSoftwareVersion()
        {
            Object val = GetFieldValue(34, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set SoftwareVersion field
        /// </summary>
        /// <param name="softwareVersion_">Nullable field value to be set</param>
        public void SetSoftwareVersion(float? softwareVersion_)
        {
            SetFieldValue(34, 0, softwareVersion_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Product field
        /// </summary>
        /// <returns>Returns nullable ushort representing the Product field</returns>
        public ushort? GetProduct()
        {
            Object val = GetFieldValue(35, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }


        /// <summary>
        /// Set Product field
        /// </summary>
        /// <param name="product_">Nullable field value to be set</param>
        public void SetProduct(ushort? product_)
        {
            SetFieldValue(35, 0, product_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the FaveroProduct field
        /// </summary>
        /// <returns>Returns nullable ushort representing the FaveroProduct field</returns>
        public ushort? GetFaveroProduct()
        {
            // Reads the same field 35 as GetProduct, but through a subfield index instead of the
            // main field.
            Object val = GetFieldValue(35, 0, ProductSubfield.FaveroProduct);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }


        /// <summary>
        /// Set FaveroProduct field
        /// </summary>
        /// <param name="faveroProduct">Nullable field value to be set</param>
        public void SetFaveroProduct(ushort? faveroProduct)
        {
            // Writes field 35 through the subfield index, so it updates the same stored value that
            // SetProduct and SetDorlerenProduct write.
            SetFieldValue(35, 0, faveroProduct, ProductSubfield.FaveroProduct);
        }

        /// <summary>
        /// Retrieves the DorlerenProduct field
        /// </summary>
        /// <returns>Returns nullable ushort representing the DorlerenProduct field</returns>
        public ushort? GetDorlerenProduct()
        {
            // Field 35 again, read through subfield index 1.
            Object val = GetFieldValue(35, 0, ProductSubfield.DorlerenProduct);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }


        /// <summary>
        /// Set DorlerenProduct field
        /// </summary>
        /// <param name="dorlerenProduct">Nullable field value to be set</param>
        public void SetDorlerenProduct(ushort? dorlerenProduct)
        {
            SetFieldValue(35, 0, dorlerenProduct, ProductSubfield.DorlerenProduct);
        }

        /// <summary>
        /// Retrieves the BikeLightNetworkConfig field
        /// </summary>
        /// <returns>Returns nullable BikeLightNetworkConfigType representing the BikeLightNetworkConfig field</returns>
        public BikeLightNetworkConfigType? GetBikeLightNetworkConfig()
        {
            Object val = GetFieldValue(36, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Unboxes straight to the enum type, so the stored object must already be
                // BikeLightNetworkConfigType.
                return (BikeLightNetworkConfigType)val;
            }
        }


        /// <summary>
        /// Set BikeLightNetworkConfig field
        /// </summary>
        /// <param name="bikeLightNetworkConfig_">Nullable field value to be set</param>
        public void SetBikeLightNetworkConfig(BikeLightNetworkConfigType? bikeLightNetworkConfig_)
        {
            SetFieldValue(36, 0, bikeLightNetworkConfig_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumBikeLightType field
        /// </summary>
        /// <returns>Returns number of BikeLightType</returns>
        public int GetNumBikeLightType()
        {
            // Element count of array field 37, which bounds GetBikeLightType.
            return GetNumFieldValues(37, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the BikeLightType field
        /// </summary>
        /// <returns>Returns nullable BikeLightLightType representing the BikeLightType field</returns>
        public BikeLightLightType? GetBikeLightType(int index)
        {
            Object val = GetFieldValue(37, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (BikeLightLightType)val;
            }
        }


        /// <summary>
        /// Set BikeLightType field
        /// </summary>
        /// <param name="bikeLightType_">Nullable field value to be set</param>
        public void SetBikeLightType(int index, BikeLightLightType? bikeLightType_)
        {
            SetFieldValue(37, index, bikeLightType_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumBikeLightBeam field
        /// </summary>
        /// <returns>Returns number of BikeLightBeam</returns>
        public int GetNumBikeLightBeam()
        {
            return GetNumFieldValues(38, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the BikeLightBeam field
        /// </summary>
        /// <returns>Returns nullable BikeLightBeamType representing the BikeLightBeam field</returns>
        public BikeLightBeamType? GetBikeLightBeam(int index)
        {
            Object val = GetFieldValue(38, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (BikeLightBeamType)val;
            }
        }


        /// <summary>
        /// Set BikeLightBeam field
        /// </summary>
        /// <param name="bikeLightBeam_">Nullable field value to be set</param>
        public void SetBikeLightBeam(int index, BikeLightBeamType? bikeLightBeam_)
        {
            SetFieldValue(38, index, bikeLightBeam_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumBikeLightMode field
        /// </summary>
        /// <returns>Returns number of BikeLightMode</returns>
        public int GetNumBikeLightMode()
        {
            return GetNumFieldValues(39, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the BikeLightMode field
        /// </summary>
        /// <returns>Returns nullable BikeLightModeType representing the BikeLightMode field</returns>
        public BikeLightModeType? GetBikeLightMode(int index)
        {
            Object val = GetFieldValue(39, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (BikeLightModeType)val;
            }
        }


        /// <summary>
        /// Set BikeLightMode field
        /// </summary>
        /// <param name="bikeLightMode_">Nullable field value to be set</param>
        public void SetBikeLightMode(int index, BikeLightModeType? bikeLightMode_)
        {
            SetFieldValue(39, index, bikeLightMode_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the BikeLightSettings field
        /// </summary>
        /// <returns>Returns nullable ushort representing the BikeLightSettings field</returns>
        public ushort? GetBikeLightSettings()
        {
            Object val = GetFieldValue(40, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }


        /// <summary>
        /// Set BikeLightSettings field
        /// </summary>
        /// <param name="bikeLightSettings_">Nullable field value to be set</param>
        public void SetBikeLightSettings(ushort? bikeLightSettings_)
        {
            SetFieldValue(40, 0, bikeLightSettings_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumBikeLightBeamFocus field
        /// </summary>
        /// <returns>Returns number of BikeLightBeamFocus</returns>
        public int GetNumBikeLightBeamFocus()
        {
            return GetNumFieldValues(41, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the BikeLightBeamFocus field
        /// </summary>
        /// <returns>Returns nullable byte representing the BikeLightBeamFocus field</returns>
        public byte? GetBikeLightBeamFocus(int index)
        {
            Object val = GetFieldValue(41, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set BikeLightBeamFocus field
        /// </summary>
        /// <param name="bikeLightBeamFocus_">Nullable field value to be set</param>
        public void SetBikeLightBeamFocus(int index, byte? bikeLightBeamFocus_)
        {
            SetFieldValue(41, index, bikeLightBeamFocus_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the TePsEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool representing the TePsEnabled field</returns>
        public Bool? GetTePsEnabled()
        {
            Object val = GetFieldValue(42, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set TePsEnabled field
        /// </summary>
        /// <param name="tePsEnabled_">Nullable field value to be set</param>
        public void SetTePsEnabled(Bool? tePsEnabled_)
        {
            SetFieldValue(42, 0, tePsEnabled_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the CyclingDynamicsEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool representing the CyclingDynamicsEnabled field</returns>
        public Bool? GetCyclingDynamicsEnabled()
        {
            Object val = GetFieldValue(43, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set CyclingDynamicsEnabled field
        /// </summary>
        /// <param name="cyclingDynamicsEnabled_">Nullable field value to be set</param>
        public void SetCyclingDynamicsEnabled(Bool? cyclingDynamicsEnabled_)
        {
            SetFieldValue(43, 0, cyclingDynamicsEnabled_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the HrmCapabilitiesSupported field
        /// </summary>
        /// <returns>Returns nullable byte representing the HrmCapabilitiesSupported field</returns>
        public byte? GetHrmCapabilitiesSupported()
        {
            Object val = GetFieldValue(44, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set HrmCapabilitiesSupported field
        /// </summary>
        /// <param name="hrmCapabilitiesSupported_">Nullable field value to be set</param>
        public void SetHrmCapabilitiesSupported(byte? hrmCapabilitiesSupported_)
        {
            SetFieldValue(44, 0, hrmCapabilitiesSupported_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the DorlerenHrmCapabilitiesSupported field
        /// </summary>
        /// <returns>Returns nullable byte representing the DorlerenHrmCapabilitiesSupported field</returns>
        public byte? GetDorlerenHrmCapabilitiesSupported()
        {
            // Field 44 read through its only subfield, index 0. The main-field accessor
            // GetHrmCapabilitiesSupported reads the same field.
            Object val = GetFieldValue(44, 0, HrmCapabilitiesSupportedSubfield.DorlerenHrmCapabilitiesSupported);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set DorlerenHrmCapabilitiesSupported field
        /// </summary>
        /// <param name="dorlerenHrmCapabilitiesSupported">Nullable field value to be set</param>
        public void SetDorlerenHrmCapabilitiesSupported(byte? dorlerenHrmCapabilitiesSupported)
        {
            // Writes field 44 through the subfield, which shares storage with
            // SetHrmCapabilitiesSupported.
            SetFieldValue(44, 0, dorlerenHrmCapabilitiesSupported, HrmCapabilitiesSupportedSubfield.DorlerenHrmCapabilitiesSupported);
        }

        /// <summary>
        /// Retrieves the AdvancedSpeedSource field
        /// </summary>
        /// <returns>Returns nullable SensorSourceUsage representing the AdvancedSpeedSource field</returns>
        public SensorSourceUsage? GetAdvancedSpeedSource()
        {
            Object val = GetFieldValue(45, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (SensorSourceUsage)val;
            }
        }


        /// <summary>
        /// Set AdvancedSpeedSource field
        /// </summary>
        /// <param name="advancedSpeedSource_">Nullable field value to be set</param>
        public void SetAdvancedSpeedSource(SensorSourceUsage? advancedSpeedSource_)
        {
            SetFieldValue(45, 0, advancedSpeedSource_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AdvancedDistanceSource field
        /// </summary>
        /// <returns>Returns nullable SensorSourceUsage representing the AdvancedDistanceSource field</returns>
        public SensorSourceUsage? GetAdvancedDistanceSource()
        {
            Object val = GetFieldValue(46, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (SensorSourceUsage)val;
            }
        }


        /// <summary>
        /// Set AdvancedDistanceSource field
        /// </summary>
        /// <param name="advancedDistanceSource_">Nullable field value to be set</param>
        public void SetAdvancedDistanceSource(SensorSourceUsage? advancedDistanceSource_)
        {
            SetFieldValue(46, 0, advancedDistanceSource_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the BikeLightRadarCapable field
        /// </summary>
        /// <returns>Returns nullable Bool representing the BikeLightRadarCapable field</returns>
        public Bool? GetBikeLightRadarCapable()
        {
            Object val = GetFieldValue(47, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set BikeLightRadarCapable field
        /// </summary>
        /// <param name="bikeLightRadarCapable_">Nullable field value to be set</param>
        public void SetBikeLightRadarCapable(Bool? bikeLightRadarCapable_)
        {
            SetFieldValue(47, 0, bikeLightRadarCapable_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the PowerCalibrationPrompt field
        /// </summary>
        /// <returns>Returns nullable Bool representing the PowerCalibrationPrompt field</returns>
        public Bool? GetPowerCalibrationPrompt()
        {
            Object val = GetFieldValue(48, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set PowerCalibrationPrompt field
        /// </summary>
        /// <param name="powerCalibrationPrompt_">Nullable field value to be set</param>
        public void SetPowerCalibrationPrompt(Bool? powerCalibrationPrompt_)
        {
            SetFieldValue(48, 0, powerCalibrationPrompt_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumBikeLightBeamIntensity field
        /// </summary>
        /// <returns>Returns number of BikeLightBeamIntensity</returns>
        public int GetNumBikeLightBeamIntensity()
        {
            return GetNumFieldValues(49, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the BikeLightBeamIntensity field
        /// </summary>
        /// <returns>Returns nullable byte representing the BikeLightBeamIntensity field</returns>
        public byte? GetBikeLightBeamIntensity(int index)
        {
            Object val = GetFieldValue(49, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set BikeLightBeamIntensity field
        /// </summary>
        /// <param name="bikeLightBeamIntensity_">Nullable field value to be set</param>
        public void SetBikeLightBeamIntensity(int index, byte? bikeLightBeamIntensity_)
        {
            SetFieldValue(49, index, bikeLightBeamIntensity_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the NumBleAddress field
        /// Expandos: (if ble_address_type == mac_48bit) bytes 1, 0
        /// </summary>
        /// <returns>Returns number of BleAddress</returns>
        public int GetNumBleAddress()
        {
            // Element count of the array field 50. Each element is one byte of the address.
            return GetNumFieldValues(50, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the BleAddress field
        /// Comment: E.g. MAC address, vendors may specify different ble_address_types. e.g IEEE EUI-48, EUI-64, etc
        /// </summary>
        /// <returns>Returns nullable byte representing the BleAddress field</returns>
        public byte? GetBleAddress(int index)
        {
            // One address byte per index. The byte order is the order stored in the field.
            Object val = GetFieldValue(50, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set BleAddress field
        /// Comment: E.g. MAC address, vendors may specify different ble_address_types. e.g IEEE EUI-48, EUI-64, etc
        /// </summary>
        /// <param name="bleAddress_">Nullable field value to be set</param>
        public void SetBleAddress(int index, byte? bleAddress_)
        {
            SetFieldValue(50, index, bleAddress_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the SensorTech field
        /// </summary>
        /// <returns>Returns nullable SensorTechType representing the SensorTech field</returns>
        public SensorTechType? GetSensorTech()
        {
            Object val = GetFieldValue(51, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (SensorTechType)val;
            }
        }


        /// <summary>
        /// Set SensorTech field
        /// </summary>
        /// <param name="sensorTech_">Nullable field value to be set</param>
        public void SetSensorTech(SensorTechType? sensorTech_)
        {
            SetFieldValue(51, 0, sensorTech_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the SensorType field
        /// Comment: Lower 8 bits of device type for sensors which use  the extended device number
        /// </summary>
        /// <returns>Returns nullable byte representing the SensorType field</returns>
        public byte? GetSensorType()
        {
            Object val = GetFieldValue(52, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set SensorType field
        /// Comment: Lower 8 bits of device type for sensors which use  the extended device number
        /// </summary>
        /// <param name="sensorType_">Nullable field value to be set</param>
        public void SetSensorType(byte? sensorType_)
        {
            SetFieldValue(52, 0, sensorType_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the BleAddrType field
        /// </summary>
        /// <returns>Returns nullable byte representing the BleAddrType field</returns>
        public byte? GetBleAddrType()
        {
            Object val = GetFieldValue(53, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set BleAddrType field
        /// </summary>
        /// <param name="bleAddrType_">Nullable field value to be set</param>
        public void SetBleAddrType(byte? bleAddrType_)
        {
            SetFieldValue(53, 0, bleAddrType_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ShimanoDi2ToneFrequency field
        /// </summary>
        /// <returns>Returns nullable ToneFrequency representing the ShimanoDi2ToneFrequency field</returns>
        public ToneFrequency? GetShimanoDi2ToneFrequency()
        {
            Object val = GetFieldValue(54, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (ToneFrequency)val;
            }
        }


        /// <summary>
        /// Set ShimanoDi2ToneFrequency field
        /// </summary>
        /// <param name="shimanoDi2ToneFrequency_">Nullable field value to be set</param>
        public void SetShimanoDi2ToneFrequency(ToneFrequency? shimanoDi2ToneFrequency_)
        {
            SetFieldValue(54, 0, shimanoDi2ToneFrequency_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ChainWeight field
        /// Units: g
        /// </summary>
        /// <returns>Returns nullable ushort representing the ChainWeight field</returns>
        public ushort? GetChainWeight()
        {
            Object val = GetFieldValue(55, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }


        /// <summary>
        /// Set ChainWeight field
        /// Units: g
        /// </summary>
        /// <param name="chainWeight_">Nullable field value to be set</param>
        public void SetChainWeight(ushort? chainWeight_)
        {
            SetFieldValue(55, 0, chainWeight_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ChainLength field
        /// Units: mm
        /// </summary>
        /// <returns>Returns nullable ushort representing the ChainLength field</returns>
        public ushort? GetChainLength()
        {
            Object val = GetFieldValue(56, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }


        /// <summary>
        /// Set ChainLength field
        /// Units: mm
        /// </summary>
        /// <param name="chainLength_">Nullable field value to be set</param>
        public void SetChainLength(ushort? chainLength_)
        {
            SetFieldValue(56, 0, chainLength_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the SpanLength field
        /// Units: mm
        /// </summary>
        /// <returns>Returns nullable ushort representing the SpanLength field</returns>
        public ushort? GetSpanLength()
        {
            Object val = GetFieldValue(57, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }


        /// <summary>
        /// Set SpanLength field
        /// Units: mm
        /// </summary>
        /// <param name="spanLength_">Nullable field value to be set</param>
        public void SetSpanLength(ushort? spanLength_)
        {
            SetFieldValue(57, 0, spanLength_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Location field
        /// </summary>
        /// <returns>Returns nullable SensorLocation representing the Location field</returns>
        public SensorLocation? GetLocation()
        {
            Object val = GetFieldValue(58, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (SensorLocation)val;
            }
        }


        /// <summary>
        /// Set Location field
        /// </summary>
        /// <param name="location_">Nullable field value to be set</param>
        public void SetLocation(SensorLocation? location_)
        {
            SetFieldValue(58, 0, location_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ExdProductType field
        /// </summary>
        /// <returns>Returns nullable byte representing the ExdProductType field</returns>
        public byte? GetExdProductType()
        {
            Object val = GetFieldValue(59, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set ExdProductType field
        /// </summary>
        /// <param name="exdProductType_">Nullable field value to be set</param>
        public void SetExdProductType(byte? exdProductType_)
        {
            SetFieldValue(59, 0, exdProductType_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AutoSetFrontGears field
        /// </summary>
        /// <returns>Returns nullable Bool representing the AutoSetFrontGears field</returns>
        public Bool? GetAutoSetFrontGears()
        {
            Object val = GetFieldValue(60, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set AutoSetFrontGears field
        /// </summary>
        /// <param name="autoSetFrontGears_">Nullable field value to be set</param>
        public void SetAutoSetFrontGears(Bool? autoSetFrontGears_)
        {
            SetFieldValue(60, 0, autoSetFrontGears_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AutoSetRearGears field
        /// </summary>
        /// <returns>Returns nullable Bool representing the AutoSetRearGears field</returns>
        public Bool? GetAutoSetRearGears()
        {
            Object val = GetFieldValue(61, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set AutoSetRearGears field
        /// </summary>
        /// <param name="autoSetRearGears_">Nullable field value to be set</param>
        public void SetAutoSetRearGears(Bool? autoSetRearGears_)
        {
            SetFieldValue(61, 0, autoSetRearGears_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the HrBeatEventType field
        /// </summary>
        /// <returns>Returns nullable byte representing the HrBeatEventType field</returns>
        public byte? GetHrBeatEventType()
        {
            Object val = GetFieldValue(62, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set HrBeatEventType field
        /// </summary>
        /// <param name="hrBeatEventType_">Nullable field value to be set</param>
        public void SetHrBeatEventType(byte? hrBeatEventType_)
        {
            SetFieldValue(62, 0, hrBeatEventType_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ClubType field
        /// </summary>
        /// <returns>Returns nullable GolfClub representing the ClubType field</returns>
        public GolfClub? GetClubType()
        {
            Object val = GetFieldValue(63, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (GolfClub)val;
            }
        }


        /// <summary>
        /// Set ClubType field
        /// </summary>
        /// <param name="clubType_">Nullable field value to be set</param>
        public void SetClubType(GolfClub? clubType_)
        {
            SetFieldValue(63, 0, clubType_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ClubIdUpper field
        /// </summary>
        /// <returns>Returns nullable uint representing the ClubIdUpper field</returns>
        public uint? GetClubIdUpper()
        {
            Object val = GetFieldValue(64, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Field 64 is a separate 32-bit value from field 65; the two are read and written
                // independently.
                return Convert.ToUInt32(val);
            }
        }


        /// <summary>
        /// Set ClubIdUpper field
        /// </summary>
        /// <param name="clubIdUpper_">Nullable field value to be set</param>
        public void SetClubIdUpper(uint? clubIdUpper_)
        {
            SetFieldValue(64, 0, clubIdUpper_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ClubIdLower field
        /// </summary>
        /// <returns>Returns nullable uint representing the ClubIdLower field</returns>
        public uint? GetClubIdLower()
        {
            Object val = GetFieldValue(65, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt32(val);
            }
        }


        /// <summary>
        /// Set ClubIdLower field
        /// </summary>
        /// <param name="clubIdLower_">Nullable field value to be set</param>
        public void SetClubIdLower(uint? clubIdLower_)
        {
            SetFieldValue(65, 0, clubIdLower_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the RiderWeight field
        /// Comment: Weight of Rider in kg
        /// Units: kg
        /// </summary>
        /// <returns>Returns nullable float representing the RiderWeight field</returns>
        public float? GetRiderWeight()
        {
            Object val = GetFieldValue(66, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set RiderWeight field
        /// Comment: Weight of Rider in kg
        /// Units: kg
        /// </summary>
        /// <param name="riderWeight_">Nullable field value to be set</param>
        public void SetRiderWeight(float? riderWeight_)
        {
            SetFieldValue(66, 0, riderWeight_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the RiderHeight field
        /// Comment: Height of rider in cm
        /// Units: cm
        /// </summary>
        /// <returns>Returns nullable float representing the RiderHeight field</returns>
        public float? GetRiderHeight()
        {
            Object val = GetFieldValue(67, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set RiderHeight field
        /// Comment: Height of rider in cm
        /// Units: cm
        /// </summary>
        /// <param name="riderHeight_">Nullable field value to be set</param>
        public void SetRiderHeight(float? riderHeight_)
        {
            SetFieldValue(67, 0, riderHeight_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AutoSensorConfig field
        /// Comment: Enable auto-config on genric ANT+ sensors as specified in the sport profile
        /// </summary>
        /// <returns>Returns nullable Bool representing the AutoSensorConfig field</returns>
        public Bool? GetAutoSensorConfig()
        {
            Object val = GetFieldValue(68, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set AutoSensorConfig field
        /// Comment: Enable auto-config on genric ANT+ sensors as specified in the sport profile
        /// </summary>
        /// <param name="autoSensorConfig_">Nullable field value to be set</param>
        public void SetAutoSensorConfig(Bool? autoSensorConfig_)
        {
            SetFieldValue(68, 0, autoSensorConfig_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Cda field
        /// Comment: Drag coefficient * frontal area in m^2
        /// Units: m^2
        /// </summary>
        /// <returns>Returns nullable float representing the Cda field</returns>
        public float? GetCda()
        {
            Object val = GetFieldValue(69, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set Cda field
        /// Comment: Drag coefficient * frontal area in m^2
        /// Units: m^2
        /// </summary>
        /// <param name="cda_">Nullable field value to be set</param>
        public void SetCda(float? cda_)
        {
            SetFieldValue(69, 0, cda_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the MaintenanceDate field
        /// </summary>
        /// <returns>Returns DateTime representing the MaintenanceDate field</returns>
        public DateTime GetMaintenanceDate()
        {
            Object val = GetFieldValue(70, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // The raw value is a 32-bit timestamp, converted to DateTime by the base class
                // helper.
                return TimestampToDateTime(Convert.ToUInt32(val));
            }
        }


        /// <summary>
        /// Set MaintenanceDate field
        /// </summary>
        /// <param name="maintenanceDate_">Nullable field value to be set</param>
        public void SetMaintenanceDate(DateTime maintenanceDate_)
        {
            // Stores the timestamp form of the date, not the DateTime itself, so reads go back
            // through TimestampToDateTime.
            SetFieldValue(70, 0, maintenanceDate_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the MaintenanceAlert field
        /// </summary>
        /// <returns>Returns nullable Bool representing the MaintenanceAlert field</returns>
        public Bool? GetMaintenanceAlert()
        {
            Object val = GetFieldValue(71, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return (Bool)val;
            }
        }


        /// <summary>
        /// Set MaintenanceAlert field
        /// </summary>
        /// <param name="maintenanceAlert_">Nullable field value to be set</param>
        public void SetMaintenanceAlert(Bool? maintenanceAlert_)
        {
            SetFieldValue(71, 0, maintenanceAlert_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Checksum field
        /// Comment: Sum of all bytes in the FIT sensor profile of the device that created the file
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Field 252 is stored as a single byte, so the value is held modulo 256.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set Checksum field
        /// Comment: Sum of all bytes in the FIT sensor profile of the device that created the file
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            // Field 251 is read like any other one-byte field.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set Pad field
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            // Writes field 251 as a single byte.
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods

        #region Nested Classes
        /// <summary>
        /// Field definition numbers for this message, matching the literals passed to GetFieldValue
        /// and SetFieldValue above; changing one here does not change the accessors, so both must
        /// move together.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte MessageIndex = 254;
            public const byte AntChannelId = 0;
            public const byte AntChannelType = 1;
            public const byte Name = 2;
            public const byte Enabled = 3;
            public const byte Log = 4;
            public const byte AutoCrankLength = 5;
            public const byte AutoWheelCal = 6;
            public const byte AutoPowerZero = 7;
            public const byte SpeedSource = 8;
            public const byte CrankLength = 9;
            public const byte CustomWheelsize = 10;
            public const byte CalFactor = 11;
            public const byte OdometerRollover = 12;
            public const byte Odometer = 13;
            public const byte VirbRecordingMode = 14;
            public const byte RemoteActionPress = 15;
            public const byte RemoteActionPressHold = 16;
            public const byte FrontGearNum = 17;
            public const byte FrontGear = 18;
            public const byte RearGearNum = 19;
            public const byte RearGear = 20;
            public const byte AutoWheelsize = 21;
            public const byte AutoSdmCal = 24;
            public const byte GearRatio = 25;
            public const byte BikeWeight = 26;
            public const byte RemoteActionDoublePress = 27;
            public const byte RemoteActionButtonsPress = 28;
            public const byte RemoteActionButtonsPressHold = 29;
            public const byte RemoteActionButtonsDoublePress = 30;
            public const byte PeakPowerPhasePercentage = 31;
            public const byte PartNumber = 32;
            public const byte Manufacturer = 33;
            public const byte SoftwareVersion = 34;
            public const byte Product = 35;
            public const byte BikeLightNetworkConfig = 36;
            public const byte BikeLightType = 37;
            public const byte BikeLightBeam = 38;
            public const byte BikeLightMode = 39;
            public const byte BikeLightSettings = 40;
            public const byte BikeLightBeamFocus = 41;
            public const byte TePsEnabled = 42;
            public const byte CyclingDynamicsEnabled = 43;
            public const byte HrmCapabilitiesSupported = 44;
            public const byte AdvancedSpeedSource = 45;
            public const byte AdvancedDistanceSource = 46;
            public const byte BikeLightRadarCapable = 47;
            public const byte PowerCalibrationPrompt = 48;
            public const byte BikeLightBeamIntensity = 49;
            public const byte BleAddress = 50;
            public const byte SensorTech = 51;
            public const byte SensorType = 52;
            public const byte BleAddrType = 53;
            public const byte ShimanoDi2ToneFrequency = 54;
            public const byte ChainWeight = 55;
            public const byte ChainLength = 56;
            public const byte SpanLength = 57;
            public const byte Location = 58;
            public const byte ExdProductType = 59;
            public const byte AutoSetFrontGears = 60;
            public const byte AutoSetRearGears = 61;
            public const byte HrBeatEventType = 62;
            public const byte ClubType = 63;
            public const byte ClubIdUpper = 64;
            public const byte ClubIdLower = 65;
            public const byte RiderWeight = 66;
            public const byte RiderHeight = 67;
            public const byte AutoSensorConfig = 68;
            public const byte Cda = 69;
            public const byte MaintenanceDate = 70;
            public const byte MaintenanceAlert = 71;
            /// <summary>
            /// Checksum and Pad use numbers 252 and 251, outside the 0 to 71 range of the other
            /// fields.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Marks "no field". The value comes from Fit.FieldNumInvalid.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Component Fields


        /// <summary>
        /// Subfield selectors for field 35. 0 and 1 pick the two alternate views, Subfields is
        /// their count, and 0xFFFE and 0xFFFF are the sentinels for the active subfield and the
        /// main field.
        /// </summary>
        private static class ProductSubfield
        {
        
        
            public static ushort FaveroProduct = 0;
            public static ushort DorlerenProduct = 1;
            public static ushort Subfields = 2;
            /// <summary>
            /// Sentinel value above any real subfield index, 0xFFFE = 65534.
            /// </summary>
            public static ushort Active = 0xFFFE;
            /// <summary>
            /// Sentinel for the main field, 0xFFFF = 65535. Reads through it get the unqualified
            /// field value.
            /// </summary>
            public static ushort MainField = 0xFFFF;
        }


        /// <summary>
        /// Subfield selectors for field 44. Only index 0 exists, so Subfields is 1.
        /// </summary>
        private static class HrmCapabilitiesSupportedSubfield
        {
        
        
            public static ushort DorlerenHrmCapabilitiesSupported = 0;
            public static ushort Subfields = 1;
            public static ushort Active = 0xFFFE;
            public static ushort MainField = 0xFFFF;
        }


        #endregion //Component Fields
        #endregion // Nested class
    } // Class
} // namespace
