namespace Dynastream.Fit
{
    using System;

    ///<summary>
    /// Implements the FirstbeatResults profile message.
    /// </summary>
    public class FirstbeatResultsMesg : Mesg
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the message from the profile definition registered under number 140, so every
        /// field the getters and setters below use is already defined.
        /// </summary>
        public FirstbeatResultsMesg() : base(Profile.GetMesg(140))
        {
        }

        /// <summary>
        /// Wraps an existing generic message, such as one just decoded, so its fields can be read
        /// through the typed accessors. The field numbers used below must match that message's
        /// definition.
        /// </summary>
        public FirstbeatResultsMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Field 253 matches FieldDefNum.Timestamp. Index 0 and the main-field subfield index
            // select the single, plain value.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            // An absent field comes back as null. Checking first keeps System.Convert from
            // receiving a value that is not set.
            if(val == null)
            {
                // This is possible because DateTime here is the Dynastream.Fit type, a reference
                // type, not System.DateTime.
                return null;
            }
            // The stored value is a raw 32-bit count, and TimestampToDateTime turns it into the
            // library's DateTime.
            return TimestampToDateTime(System.Convert.ToUInt32(val));
        }        
        
        /// <summary>
        /// Set Timestamp field</summary>
        /// <param name="timestamp">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp)
        {
            // This stores the raw count from GetTimeStamp, not the object, so the getter's
            // conversion is the exact inverse. A null argument throws here before anything is
            // written.
            SetFieldValue(253, 0,timestamp.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the CorrectedHr field</summary>
        /// <returns>Returns nullable byte representing the CorrectedHr field</returns>
        public byte? GetCorrectedHr()
        {
            // Field 0 matches FieldDefNum.CorrectedHr. Every getter in this class must use the
            // same number as its setter and its FieldDefNum constant, or reads and writes land on
            // different fields.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToByte throws OverflowException if the stored value is outside 0 to 255,
            // rather than wrapping.
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set CorrectedHr field</summary>
        /// <param name="correctedHr">Nullable field value to be set</param>
        public void SetCorrectedHr(byte? correctedHr)
        {
            // Passing null is allowed and hands a null value to SetFieldValue for field 0.
            SetFieldValue(0, 0,correctedHr, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MaximalHr field</summary>
        /// <returns>Returns nullable byte representing the MaximalHr field</returns>
        public byte? GetMaximalHr()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set MaximalHr field</summary>
        /// <param name="maximalHr">Nullable field value to be set</param>
        public void SetMaximalHr(byte? maximalHr)
        {
            SetFieldValue(1, 0,maximalHr, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Epoc field</summary>
        /// <returns>Returns nullable float representing the Epoc field</returns>
        public float? GetEpoc()
        {
            // Field 2 matches FieldDefNum.Epoc. The value comes back as whatever numeric type the
            // field holds and is widened to float here.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToSingle accepts any boxed numeric type, so this works whether the stored
            // value is integral or already floating point.
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set Epoc field</summary>
        /// <param name="epoc">Nullable field value to be set</param>
        public void SetEpoc(float? epoc)
        {
            SetFieldValue(2, 0,epoc, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingLoadPeak field</summary>
        /// <returns>Returns nullable float representing the TrainingLoadPeak field</returns>
        public float? GetTrainingLoadPeak()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set TrainingLoadPeak field</summary>
        /// <param name="trainingLoadPeak">Nullable field value to be set</param>
        public void SetTrainingLoadPeak(float? trainingLoadPeak)
        {
            SetFieldValue(3, 0,trainingLoadPeak, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingEffect field</summary>
        /// <returns>Returns nullable float representing the TrainingEffect field</returns>
        public float? GetTrainingEffect()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set TrainingEffect field</summary>
        /// <param name="trainingEffect">Nullable field value to be set</param>
        public void SetTrainingEffect(float? trainingEffect)
        {
            SetFieldValue(4, 0,trainingEffect, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the EnergyExpenditure field</summary>
        /// <returns>Returns nullable float representing the EnergyExpenditure field</returns>
        public float? GetEnergyExpenditure()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set EnergyExpenditure field</summary>
        /// <param name="energyExpenditure">Nullable field value to be set</param>
        public void SetEnergyExpenditure(float? energyExpenditure)
        {
            SetFieldValue(5, 0,energyExpenditure, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the CumulativeEnergyExpenditure field</summary>
        /// <returns>Returns nullable float representing the CumulativeEnergyExpenditure field</returns>
        public float? GetCumulativeEnergyExpenditure()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set CumulativeEnergyExpenditure field</summary>
        /// <param name="cumulativeEnergyExpenditure">Nullable field value to be set</param>
        public void SetCumulativeEnergyExpenditure(float? cumulativeEnergyExpenditure)
        {
            SetFieldValue(6, 0,cumulativeEnergyExpenditure, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MaximalMet field</summary>
        /// <returns>Returns nullable float representing the MaximalMet field</returns>
        public float? GetMaximalMet()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set MaximalMet field</summary>
        /// <param name="maximalMet">Nullable field value to be set</param>
        public void SetMaximalMet(float? maximalMet)
        {
            SetFieldValue(7, 0,maximalMet, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MaximalMetMinutes field</summary>
        /// <returns>Returns nullable sbyte representing the MaximalMetMinutes field</returns>
        public sbyte? GetMaximalMetMinutes()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToSByte throws OverflowException for stored values outside -128 to 127. For
            // example, 200 does not come back as -56.
            return System.Convert.ToSByte(val);
        }        
        
        /// <summary>
        /// Set MaximalMetMinutes field</summary>
        /// <param name="maximalMetMinutes">Nullable field value to be set</param>
        public void SetMaximalMetMinutes(sbyte? maximalMetMinutes)
        {
            SetFieldValue(8, 0,maximalMetMinutes, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ResourceRecovery field</summary>
        /// <returns>Returns nullable ushort representing the ResourceRecovery field</returns>
        public ushort? GetResourceRecovery()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // ToUInt16 already returns ushort, so the cast adds nothing. A value outside 0 to
            // 65535 throws instead of truncating.
            return (System.UInt16)(System.Convert.ToUInt16(val));
        }        
        
        /// <summary>
        /// Set ResourceRecovery field</summary>
        /// <param name="resourceRecovery">Nullable field value to be set</param>
        public void SetResourceRecovery(ushort? resourceRecovery)
        {
            SetFieldValue(9, 0,resourceRecovery, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Version field</summary>
        /// <returns>Returns nullable float representing the Version field</returns>
        public float? GetVersion()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set Version field</summary>
        /// <param name="version">Nullable field value to be set</param>
        public void SetVersion(float? version)
        {
            SetFieldValue(10, 0,version, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Sport field</summary>
        /// <returns>Returns nullable Sport enum representing the Sport field</returns>
        public Sport? GetSport()
        {
            // Field 11 matches FieldDefNum.Sport. No null check is needed before the cast.
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            // Unboxing null to a nullable enum gives null. A non-null value must be boxed as Sport
            // or its exact underlying type, otherwise InvalidCastException is thrown.
            return (Dynastream.Fit.Sport?)val;
        }
        
        /// <summary>
        /// Set Sport field</summary>
        /// <param name="sport">Nullable field value to be set</param>
        public void SetSport(Sport? sport)
        {
            SetFieldValue(11, 0,sport, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the SubSport field</summary>
        /// <returns>Returns nullable SubSport enum representing the SubSport field</returns>
        public SubSport? GetSubSport()
        {
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            // This follows the same unboxing rule as GetSport: null gives null, and a value boxed
            // as a different integer type throws InvalidCastException.
            return (Dynastream.Fit.SubSport?)val;
        }
        
        /// <summary>
        /// Set SubSport field</summary>
        /// <param name="subSport">Nullable field value to be set</param>
        public void SetSubSport(SubSport? subSport)
        {
            SetFieldValue(12, 0,subSport, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MinimalHr field</summary>
        /// <returns>Returns nullable byte representing the MinimalHr field</returns>
        public byte? GetMinimalHr()
        {
            Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set MinimalHr field</summary>
        /// <param name="minimalHr">Nullable field value to be set</param>
        public void SetMinimalHr(byte? minimalHr)
        {
            SetFieldValue(13, 0,minimalHr, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AnaerobicThresholdBpm field</summary>
        /// <returns>Returns nullable ushort representing the AnaerobicThresholdBpm field</returns>
        public ushort? GetAnaerobicThresholdBpm()
        {
            Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (System.UInt16)(System.Convert.ToUInt16(val));
        }        
        
        /// <summary>
        /// Set AnaerobicThresholdBpm field</summary>
        /// <param name="anaerobicThresholdBpm">Nullable field value to be set</param>
        public void SetAnaerobicThresholdBpm(ushort? anaerobicThresholdBpm)
        {
            SetFieldValue(14, 0,anaerobicThresholdBpm, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AnaerobicThresholdWatts field</summary>
        /// <returns>Returns nullable ushort representing the AnaerobicThresholdWatts field</returns>
        public ushort? GetAnaerobicThresholdWatts()
        {
            Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (System.UInt16)(System.Convert.ToUInt16(val));
        }        
        
        /// <summary>
        /// Set AnaerobicThresholdWatts field</summary>
        /// <param name="anaerobicThresholdWatts">Nullable field value to be set</param>
        public void SetAnaerobicThresholdWatts(ushort? anaerobicThresholdWatts)
        {
            SetFieldValue(15, 0,anaerobicThresholdWatts, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AnaerobicThresholdKmh field</summary>
        /// <returns>Returns nullable float representing the AnaerobicThresholdKmh field</returns>
        public float? GetAnaerobicThresholdKmh()
        {
            Object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set AnaerobicThresholdKmh field</summary>
        /// <param name="anaerobicThresholdKmh">Nullable field value to be set</param>
        public void SetAnaerobicThresholdKmh(float? anaerobicThresholdKmh)
        {
            SetFieldValue(16, 0,anaerobicThresholdKmh, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the DailyPerformance field</summary>
        /// <returns>Returns nullable sbyte representing the DailyPerformance field</returns>
        public sbyte? GetDailyPerformance()
        {
            Object val = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // This is signed, so negative values are valid here, limited to the range -128 to 127.
            return System.Convert.ToSByte(val);
        }        
        
        /// <summary>
        /// Set DailyPerformance field</summary>
        /// <param name="dailyPerformance">Nullable field value to be set</param>
        public void SetDailyPerformance(sbyte? dailyPerformance)
        {
            SetFieldValue(17, 0,dailyPerformance, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the BodyStatusIndex field</summary>
        /// <returns>Returns nullable byte representing the BodyStatusIndex field</returns>
        public byte? GetBodyStatusIndex()
        {
            Object val = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set BodyStatusIndex field</summary>
        /// <param name="bodyStatusIndex">Nullable field value to be set</param>
        public void SetBodyStatusIndex(byte? bodyStatusIndex)
        {
            SetFieldValue(18, 0,bodyStatusIndex, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MaxBodyStatus field</summary>
        /// <returns>Returns nullable byte representing the MaxBodyStatus field</returns>
        public byte? GetMaxBodyStatus()
        {
            Object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set MaxBodyStatus field</summary>
        /// <param name="maxBodyStatus">Nullable field value to be set</param>
        public void SetMaxBodyStatus(byte? maxBodyStatus)
        {
            SetFieldValue(19, 0,maxBodyStatus, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AnaerobicTrainingEffect field</summary>
        /// <returns>Returns nullable float representing the AnaerobicTrainingEffect field</returns>
        public float? GetAnaerobicTrainingEffect()
        {
            Object val = GetFieldValue(20, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set AnaerobicTrainingEffect field</summary>
        /// <param name="anaerobicTrainingEffect">Nullable field value to be set</param>
        public void SetAnaerobicTrainingEffect(float? anaerobicTrainingEffect)
        {
            SetFieldValue(20, 0,anaerobicTrainingEffect, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the RespiratoryRate field</summary>
        /// <returns>Returns nullable float representing the RespiratoryRate field</returns>
        public float? GetRespiratoryRate()
        {
            Object val = GetFieldValue(21, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set RespiratoryRate field</summary>
        /// <param name="respiratoryRate">Nullable field value to be set</param>
        public void SetRespiratoryRate(float? respiratoryRate)
        {
            SetFieldValue(21, 0,respiratoryRate, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AerobicTrainingEffectDescIndex field</summary>
        /// <returns>Returns nullable byte representing the AerobicTrainingEffectDescIndex field</returns>
        public byte? GetAerobicTrainingEffectDescIndex()
        {
            Object val = GetFieldValue(22, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set AerobicTrainingEffectDescIndex field</summary>
        /// <param name="aerobicTrainingEffectDescIndex">Nullable field value to be set</param>
        public void SetAerobicTrainingEffectDescIndex(byte? aerobicTrainingEffectDescIndex)
        {
            SetFieldValue(22, 0,aerobicTrainingEffectDescIndex, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AnaerobicTrainingEffectDescIndex field</summary>
        /// <returns>Returns nullable byte representing the AnaerobicTrainingEffectDescIndex field</returns>
        public byte? GetAnaerobicTrainingEffectDescIndex()
        {
            Object val = GetFieldValue(23, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set AnaerobicTrainingEffectDescIndex field</summary>
        /// <param name="anaerobicTrainingEffectDescIndex">Nullable field value to be set</param>
        public void SetAnaerobicTrainingEffectDescIndex(byte? anaerobicTrainingEffectDescIndex)
        {
            SetFieldValue(23, 0,anaerobicTrainingEffectDescIndex, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MeanMad field</summary>
        /// <returns>Returns nullable float representing the MeanMad field</returns>
        public float? GetMeanMad()
        {
            Object val = GetFieldValue(24, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set MeanMad field</summary>
        /// <param name="meanMad">Nullable field value to be set</param>
        public void SetMeanMad(float? meanMad)
        {
            SetFieldValue(24, 0,meanMad, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StressBalance field</summary>
        /// <returns>Returns nullable byte representing the StressBalance field</returns>
        public byte? GetStressBalance()
        {
            Object val = GetFieldValue(25, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set StressBalance field</summary>
        /// <param name="stressBalance">Nullable field value to be set</param>
        public void SetStressBalance(byte? stressBalance)
        {
            SetFieldValue(25, 0,stressBalance, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingLoadSession field</summary>
        /// <returns>Returns nullable float representing the TrainingLoadSession field</returns>
        public float? GetTrainingLoadSession()
        {
            Object val = GetFieldValue(26, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set TrainingLoadSession field</summary>
        /// <param name="trainingLoadSession">Nullable field value to be set</param>
        public void SetTrainingLoadSession(float? trainingLoadSession)
        {
            SetFieldValue(26, 0,trainingLoadSession, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MaximalMetHeat field</summary>
        /// <returns>Returns nullable float representing the MaximalMetHeat field</returns>
        public float? GetMaximalMetHeat()
        {
            Object val = GetFieldValue(27, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set MaximalMetHeat field</summary>
        /// <param name="maximalMetHeat">Nullable field value to be set</param>
        public void SetMaximalMetHeat(float? maximalMetHeat)
        {
            SetFieldValue(27, 0,maximalMetHeat, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MaximalMetHeatAlti field</summary>
        /// <returns>Returns nullable float representing the MaximalMetHeatAlti field</returns>
        public float? GetMaximalMetHeatAlti()
        {
            Object val = GetFieldValue(28, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set MaximalMetHeatAlti field</summary>
        /// <param name="maximalMetHeatAlti">Nullable field value to be set</param>
        public void SetMaximalMetHeatAlti(float? maximalMetHeatAlti)
        {
            SetFieldValue(28, 0,maximalMetHeatAlti, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MaximalMetUncorrected field</summary>
        /// <returns>Returns nullable float representing the MaximalMetUncorrected field</returns>
        public float? GetMaximalMetUncorrected()
        {
            Object val = GetFieldValue(29, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set MaximalMetUncorrected field</summary>
        /// <param name="maximalMetUncorrected">Nullable field value to be set</param>
        public void SetMaximalMetUncorrected(float? maximalMetUncorrected)
        {
            SetFieldValue(29, 0,maximalMetUncorrected, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AvgTemperature field</summary>
        /// <returns>Returns nullable sbyte representing the AvgTemperature field</returns>
        public sbyte? GetAvgTemperature()
        {
            Object val = GetFieldValue(30, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // This is an sbyte, so values below zero are representable. Anything outside -128 to
            // 127 throws on read.
            return System.Convert.ToSByte(val);
        }        
        
        /// <summary>
        /// Set AvgTemperature field</summary>
        /// <param name="avgTemperature">Nullable field value to be set</param>
        public void SetAvgTemperature(sbyte? avgTemperature)
        {
            SetFieldValue(30, 0,avgTemperature, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AvgHumidity field</summary>
        /// <returns>Returns nullable sbyte representing the AvgHumidity field</returns>
        public sbyte? GetAvgHumidity()
        {
            Object val = GetFieldValue(31, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSByte(val);
        }        
        
        /// <summary>
        /// Set AvgHumidity field</summary>
        /// <param name="avgHumidity">Nullable field value to be set</param>
        public void SetAvgHumidity(sbyte? avgHumidity)
        {
            SetFieldValue(31, 0,avgHumidity, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AvgAltitude field</summary>
        /// <returns>Returns nullable float representing the AvgAltitude field</returns>
        public float? GetAvgAltitude()
        {
            Object val = GetFieldValue(32, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set AvgAltitude field</summary>
        /// <param name="avgAltitude">Nullable field value to be set</param>
        public void SetAvgAltitude(float? avgAltitude)
        {
            SetFieldValue(32, 0,avgAltitude, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the CorrectionsFlag field</summary>
        /// <returns>Returns nullable byte representing the CorrectionsFlag field</returns>
        public byte? GetCorrectionsFlag()
        {
            Object val = GetFieldValue(33, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set CorrectionsFlag field</summary>
        /// <param name="correctionsFlag">Nullable field value to be set</param>
        public void SetCorrectionsFlag(byte? correctionsFlag)
        {
            SetFieldValue(33, 0,correctionsFlag, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the CalibratedData field</summary>
        /// <returns>Returns nullable Bool enum representing the CalibratedData field</returns>
        public Bool? GetCalibratedData()
        {
            Object val = GetFieldValue(34, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast like GetSport. It relies on the stored value being boxed as
            // Bool or its underlying type.
            return (Dynastream.Fit.Bool?)val;
        }
        
        /// <summary>
        /// Set CalibratedData field</summary>
        /// <param name="calibratedData">Nullable field value to be set</param>
        public void SetCalibratedData(Bool? calibratedData)
        {
            SetFieldValue(34, 0,calibratedData, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TotalElapsedTime field</summary>
        /// <returns>Returns nullable float representing the TotalElapsedTime field</returns>
        public float? GetTotalElapsedTime()
        {
            Object val = GetFieldValue(35, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set TotalElapsedTime field</summary>
        /// <param name="totalElapsedTime">Nullable field value to be set</param>
        public void SetTotalElapsedTime(float? totalElapsedTime)
        {
            SetFieldValue(35, 0,totalElapsedTime, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TotalDistance field</summary>
        /// <returns>Returns nullable float representing the TotalDistance field</returns>
        public float? GetTotalDistance()
        {
            Object val = GetFieldValue(36, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set TotalDistance field</summary>
        /// <param name="totalDistance">Nullable field value to be set</param>
        public void SetTotalDistance(float? totalDistance)
        {
            SetFieldValue(36, 0,totalDistance, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingLoadPeakSum field</summary>
        /// <returns>Returns nullable float representing the TrainingLoadPeakSum field</returns>
        public float? GetTrainingLoadPeakSum()
        {
            Object val = GetFieldValue(37, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set TrainingLoadPeakSum field</summary>
        /// <param name="trainingLoadPeakSum">Nullable field value to be set</param>
        public void SetTrainingLoadPeakSum(float? trainingLoadPeakSum)
        {
            SetFieldValue(37, 0,trainingLoadPeakSum, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingLoadPeakAnaerobic field</summary>
        /// <returns>Returns nullable float representing the TrainingLoadPeakAnaerobic field</returns>
        public float? GetTrainingLoadPeakAnaerobic()
        {
            Object val = GetFieldValue(38, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set TrainingLoadPeakAnaerobic field</summary>
        /// <param name="trainingLoadPeakAnaerobic">Nullable field value to be set</param>
        public void SetTrainingLoadPeakAnaerobic(float? trainingLoadPeakAnaerobic)
        {
            SetFieldValue(38, 0,trainingLoadPeakAnaerobic, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingLoadPeakSumSession field</summary>
        /// <returns>Returns nullable float representing the TrainingLoadPeakSumSession field</returns>
        public float? GetTrainingLoadPeakSumSession()
        {
            Object val = GetFieldValue(39, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set TrainingLoadPeakSumSession field</summary>
        /// <param name="trainingLoadPeakSumSession">Nullable field value to be set</param>
        public void SetTrainingLoadPeakSumSession(float? trainingLoadPeakSumSession)
        {
            SetFieldValue(39, 0,trainingLoadPeakSumSession, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingLoadPeakAnaerobicSession field</summary>
        /// <returns>Returns nullable float representing the TrainingLoadPeakAnaerobicSession field</returns>
        public float? GetTrainingLoadPeakAnaerobicSession()
        {
            Object val = GetFieldValue(40, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToSingle(val);
        }        
        
        /// <summary>
        /// Set TrainingLoadPeakAnaerobicSession field</summary>
        /// <param name="trainingLoadPeakAnaerobicSession">Nullable field value to be set</param>
        public void SetTrainingLoadPeakAnaerobicSession(float? trainingLoadPeakAnaerobicSession)
        {
            SetFieldValue(40, 0,trainingLoadPeakAnaerobicSession, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the WorkoutLabel field</summary>
        /// <returns>Returns nullable TrainingEffectLabel enum representing the WorkoutLabel field</returns>
        public TrainingEffectLabel? GetWorkoutLabel()
        {
            Object val = GetFieldValue(41, 0, Fit.SubfieldIndexMainField);
            // This follows the unboxing rule for TrainingEffectLabel: null stays null, and a
            // mismatched boxed type throws.
            return (Dynastream.Fit.TrainingEffectLabel?)val;
        }
        
        /// <summary>
        /// Set WorkoutLabel field</summary>
        /// <param name="workoutLabel">Nullable field value to be set</param>
        public void SetWorkoutLabel(TrainingEffectLabel? workoutLabel)
        {
            SetFieldValue(41, 0,workoutLabel, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Field 252 matches FieldDefNum.Checksum. It sits outside the 0 to 41 range used by
            // the result fields, like Timestamp (253) and Pad (251).
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum)
        {
            SetFieldValue(252, 0,checksum, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            // Field 251 matches FieldDefNum.Pad.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad">Nullable field value to be set</param>
        public void SetPad(byte? pad)
        {
            SetFieldValue(251, 0,pad, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
        #region Nested
        #region FieldDefNum
        /// <summary>
        /// Implements the FirstbeatResults FieldDefNum class
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These numbers are the field identifiers used on the wire, and the accessors above
            /// hard-code the same values. Changing one here without changing its getter and setter
            /// desynchronises them.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte CorrectedHr = 0;
            public const byte MaximalHr = 1;
            public const byte Epoc = 2;
            public const byte TrainingLoadPeak = 3;
            public const byte TrainingEffect = 4;
            public const byte EnergyExpenditure = 5;
            public const byte CumulativeEnergyExpenditure = 6;
            public const byte MaximalMet = 7;
            public const byte MaximalMetMinutes = 8;
            public const byte ResourceRecovery = 9;
            public const byte Version = 10;
            public const byte Sport = 11;
            public const byte SubSport = 12;
            public const byte MinimalHr = 13;
            public const byte AnaerobicThresholdBpm = 14;
            public const byte AnaerobicThresholdWatts = 15;
            public const byte AnaerobicThresholdKmh = 16;
            public const byte DailyPerformance = 17;
            public const byte BodyStatusIndex = 18;
            public const byte MaxBodyStatus = 19;
            public const byte AnaerobicTrainingEffect = 20;
            public const byte RespiratoryRate = 21;
            public const byte AerobicTrainingEffectDescIndex = 22;
            public const byte AnaerobicTrainingEffectDescIndex = 23;
            public const byte MeanMad = 24;
            public const byte StressBalance = 25;
            public const byte TrainingLoadSession = 26;
            public const byte MaximalMetHeat = 27;
            public const byte MaximalMetHeatAlti = 28;
            public const byte MaximalMetUncorrected = 29;
            public const byte AvgTemperature = 30;
            public const byte AvgHumidity = 31;
            public const byte AvgAltitude = 32;
            public const byte CorrectionsFlag = 33;
            public const byte CalibratedData = 34;
            public const byte TotalElapsedTime = 35;
            public const byte TotalDistance = 36;
            public const byte TrainingLoadPeakSum = 37;
            public const byte TrainingLoadPeakAnaerobic = 38;
            public const byte TrainingLoadPeakSumSession = 39;
            public const byte TrainingLoadPeakAnaerobicSession = 40;
            public const byte WorkoutLabel = 41;
            /// <summary>
            /// Field numbers 251 to 253 are shared with the other message classes for Pad, Checksum
            /// and Timestamp.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// 255 is reserved as Invalid and is not used by any accessor.
            /// </summary>
            public const byte Invalid = 255;
        }
        #endregion
        #endregion
    } // Class
} // namespace
