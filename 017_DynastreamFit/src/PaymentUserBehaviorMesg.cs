using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the PaymentUserBehavior profile message.
    /// </summary>
    public class PaymentUserBehaviorMesg : Mesg
    {
        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for message number 293, so every
        /// field number used below must exist in that definition.
        /// </summary>
        public PaymentUserBehaviorMesg() : base(Profile.GetMesg(293))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic message, for example one read from a file, so its
        /// fields can be read through the typed accessors.
        /// </summary>
        public PaymentUserBehaviorMesg(Mesg mesg) : base(mesg)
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
            // Field 253 at array index 0, main field; the same number is kept as
            // FieldDefNum.Timestamp and the two must stay equal.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            // A field that is absent from the message comes back as null, and the getter passes
            // that on rather than inventing a value.
            if(val == null)
            {
                return (null);
            }

            // The stored value is a count of seconds; Convert.ToUInt32 widens whatever integral
            // type was decoded before it is turned into a DateTime.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Stores the seconds count taken from the DateTime, not the DateTime object, so the
            // getter can read it back through Convert.ToUInt32.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the PaymentEvent field
        /// Comment: Describes the specific payment event, such as opening the payment wallet popup.</summary>
        /// <returns>Returns nullable uint representing the PaymentEvent field</returns>
        public uint? GetPaymentEvent()
        {
            // Every getter in this class reads element 0 of its field and the main field view,
            // because these fields define no subfields.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            // Convert.ToUInt32 throws OverflowException for a negative or too large value, so a
            // decoded value outside 0..4294967295 fails here instead of wrapping.
            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set PaymentEvent field
        /// Comment: Describes the specific payment event, such as opening the payment wallet popup.</summary>
        /// <param name="paymentEvent_">Nullable field value to be set</param>
        public void SetPaymentEvent(uint? paymentEvent_)
        {
            SetFieldValue(0, 0, paymentEvent_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the PaymentPopup field</summary>
        /// <returns>Returns nullable PaymentPopup representing the PaymentPopup field</returns>
        public PaymentPopup? GetPaymentPopup()
        {
            // The cast unboxes, so it succeeds only when val holds the enum itself or its exact
            // underlying integral type; a boxed value of another width throws
            // InvalidCastException.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            return val != null ? (PaymentPopup)val : (PaymentPopup?)null;
        }

        /// <summary>
        /// Set PaymentPopup field</summary>
        /// <param name="paymentPopup_">Nullable field value to be set</param>
        public void SetPaymentPopup(PaymentPopup? paymentPopup_)
        {
            // Passing null hands a null value to SetFieldValue for field 1; the getter then
            // reports no value for it.
            SetFieldValue(1, 0, paymentPopup_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the WalletStatus field</summary>
        /// <returns>Returns nullable WalletStatus representing the WalletStatus field</returns>
        public WalletStatus? GetWalletStatus()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            return val != null ? (WalletStatus)val : (WalletStatus?)null;
        }

        /// <summary>
        /// Set WalletStatus field</summary>
        /// <param name="walletStatus_">Nullable field value to be set</param>
        public void SetWalletStatus(WalletStatus? walletStatus_)
        {
            SetFieldValue(2, 0, walletStatus_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the PaymentEntryPoint field</summary>
        /// <returns>Returns nullable PaymentEntryPoint representing the PaymentEntryPoint field</returns>
        public PaymentEntryPoint? GetPaymentEntryPoint()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            return val != null ? (PaymentEntryPoint)val : (PaymentEntryPoint?)null;
        }

        /// <summary>
        /// Set PaymentEntryPoint field</summary>
        /// <param name="paymentEntryPoint_">Nullable field value to be set</param>
        public void SetPaymentEntryPoint(PaymentEntryPoint? paymentEntryPoint_)
        {
            SetFieldValue(3, 0, paymentEntryPoint_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the CardType field</summary>
        /// <returns>Returns nullable CardType representing the CardType field</returns>
        public CardType? GetCardType()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            return val != null ? (CardType)val : (CardType?)null;
        }

        /// <summary>
        /// Set CardType field</summary>
        /// <param name="cardType_">Nullable field value to be set</param>
        public void SetCardType(CardType? cardType_)
        {
            SetFieldValue(4, 0, cardType_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the ActiveCardCount field
        /// Comment: Number of cards displayed in the list on the wallet payment popup.  Must exceed 1 for the user to be prompted to pay for a ride with more than one card present.</summary>
        /// <returns>Returns nullable byte representing the ActiveCardCount field</returns>
        public byte? GetActiveCardCount()
        {
            // The count is kept as one byte, so the range is 0 to 255.
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            // Convert.ToByte throws OverflowException for a value above 255 or below 0, for
            // example 300.
            return (byte)(Convert.ToByte(val));
        }

        /// <summary>
        /// Set ActiveCardCount field
        /// Comment: Number of cards displayed in the list on the wallet payment popup.  Must exceed 1 for the user to be prompted to pay for a ride with more than one card present.</summary>
        /// <param name="activeCardCount_">Nullable field value to be set</param>
        public void SetActiveCardCount(byte? activeCardCount_)
        {
            // Per the field's own comment, a value of 2 or more is what lets the user be prompted
            // to choose among several cards.
            SetFieldValue(5, 0, activeCardCount_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the InactiveCardCount field
        /// Comment: Number of cards not displayed, but registered in a wallet/transit account.</summary>
        /// <returns>Returns nullable byte representing the InactiveCardCount field</returns>
        public byte? GetInactiveCardCount()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (byte)(Convert.ToByte(val));
        }

        /// <summary>
        /// Set InactiveCardCount field
        /// Comment: Number of cards not displayed, but registered in a wallet/transit account.</summary>
        /// <param name="inactiveCardCount_">Nullable field value to be set</param>
        public void SetInactiveCardCount(byte? inactiveCardCount_)
        {
            SetFieldValue(6, 0, inactiveCardCount_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the TransitProvider field</summary>
        /// <returns>Returns nullable TransitProvider representing the TransitProvider field</returns>
        public TransitProvider? GetTransitProvider()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            return val != null ? (TransitProvider)val : (TransitProvider?)null;
        }

        /// <summary>
        /// Set TransitProvider field</summary>
        /// <param name="transitProvider_">Nullable field value to be set</param>
        public void SetTransitProvider(TransitProvider? transitProvider_)
        {
            SetFieldValue(7, 0, transitProvider_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the TopupTime field
        /// Comment: Epoch time that the transit account/card was topped up in the wallet, referenced in UTC</summary>
        /// <returns>Returns nullable uint representing the TopupTime field</returns>
        public uint? GetTopupTime()
        {
            // The value is returned as raw seconds and, unlike Timestamp, is not converted to a
            // DateTime.
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set TopupTime field
        /// Comment: Epoch time that the transit account/card was topped up in the wallet, referenced in UTC</summary>
        /// <param name="topupTime_">Nullable field value to be set</param>
        public void SetTopupTime(uint? topupTime_)
        {
            SetFieldValue(8, 0, topupTime_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the TransactionTime field
        /// Comment: Epoch time that the transaction (not fare payment) occurred through the transit card/account, referenced in UTC</summary>
        /// <returns>Returns nullable uint representing the TransactionTime field</returns>
        public uint? GetTransactionTime()
        {
            // Same raw seconds form as TopupTime, kept as a plain uint rather than a DateTime.
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set TransactionTime field
        /// Comment: Epoch time that the transaction (not fare payment) occurred through the transit card/account, referenced in UTC</summary>
        /// <param name="transactionTime_">Nullable field value to be set</param>
        public void SetTransactionTime(uint? transactionTime_)
        {
            SetFieldValue(9, 0, transactionTime_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the Checksum field
        /// Comment: Checksum of Fit file by byte, excluding Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Field 252 is read like any other byte field; this accessor does not compute or check
            // the checksum.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (byte)(Convert.ToByte(val));
        }

        /// <summary>
        /// Set Checksum field
        /// Comment: Checksum of Fit file by byte, excluding Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the Pad field
        /// Comment: Padding for message byte alignment</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            // Field 251 holds alignment padding only; reading or setting it gives no data of its
            // own.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (byte)(Convert.ToByte(val));
        }

        /// <summary>
        /// Set Pad field
        /// Comment: Padding for message byte alignment</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }

        #endregion // Methods
        #region Fields
        /// <summary>
        /// Field Numbers for <see cref="PaymentUserBehaviorMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These numbers are the keys the accessors above pass to GetFieldValue and
            /// SetFieldValue; changing one here without changing the matching accessor splits them
            /// apart.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte PaymentEvent = 0;
            public const byte PaymentPopup = 1;
            public const byte WalletStatus = 2;
            public const byte PaymentEntryPoint = 3;
            public const byte CardType = 4;
            public const byte ActiveCardCount = 5;
            public const byte InactiveCardCount = 6;
            public const byte TransitProvider = 7;
            public const byte TopupTime = 8;
            public const byte TransactionTime = 9;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Marks an unused or unknown field number and is not a real field of this message.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }
        #endregion
    } // Class
} // namespace
