using System;
using Dynastream.Fit;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the DebugAntfsHost profile message.
    /// </summary>
    public class DebugAntfsHostMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DebugAntfsHostMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Each field from 0 to 28 holds one counter, and each counter is read and written as
            /// an unsigned 16-bit value.
            /// </summary>
            public const byte Success = 0;
            public const byte LinkFailed = 1;
            public const byte LinkFailedRxFail = 2;
            public const byte LinkFailedRxSearch = 3;
            public const byte LinkFailedRxTimeout = 4;
            public const byte TransferErrorBeaconTimeout = 5;
            public const byte TransferErrorBadState = 6;
            public const byte TransferErrorLinkRxFail = 7;
            public const byte TransferErrorLinkRxSearch = 8;
            public const byte TransferErrorLinkRxTimeout = 9;
            public const byte TransferErrorAuthRxTimeout = 10;
            public const byte TransferErrorAuthRxSearch = 11;
            public const byte TransferErrorTransportRxSearch = 12;
            public const byte TransferErrorTransportRxSync = 13;
            public const byte TransferErrorTransportUplRespError = 14;
            public const byte TransferErrorTransportUplReadError = 15;
            public const byte TransferErrorTransportTxSyncError = 16;
            public const byte TransferErrorTransportTxError = 17;
            public const byte TransferErrorTransportRxError = 18;
            public const byte TransferErrorTransportUplRespTimeout = 19;
            public const byte TransferErrorTransportDownRequError = 20;
            public const byte TransferErrorTransportUplrRequError = 21;
            public const byte TransferErrorTransportDisconnectError = 22;
            public const byte TransferErrorTransportDownRespError = 23;
            public const byte TransferErrorTransportCrcError = 24;
            public const byte TransferErrorTransportWriteError = 25;
            public const byte TransferErrorTransportUplrRespError = 26;
            public const byte TransferErrorTransportUplError = 27;
            public const byte TransferErrorTransportUplRequError = 28;
            /// <summary>
            /// Checksum and Pad use the reserved high field numbers shared by every message in this
            /// file.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// The profile entry for message number 73 supplies the definitions for fields 0 to 28, 251
        /// and 252.
        /// </summary>
        public DebugAntfsHostMesg() : base(Profile.GetMesg(73))
        {
        }

        /// <summary>
        /// Wraps a message that has already been decoded, so its counters can be read through the
        /// typed getters below.
        /// </summary>
        public DebugAntfsHostMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        /// <summary>
        /// Retrieves the Success field
        /// </summary>
        /// <returns>Returns nullable ushort representing the Success field</returns>
        public ushort? GetSuccess()
        {
            // A null value means the counter was not present in this message. That is different
            // from a count of zero.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToUInt16 throws OverflowException for any value outside 0 to 65535. Every
            // counter getter in this class behaves the same way.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Success field
        /// </summary>
        /// <param name="success_">
        /// Nullable field value to be set
        /// </param>
        public void SetSuccess(ushort? success_)
        {
            // Passing null to this setter, or to any counter setter here, is handled by
            // SetFieldValue with no check in this class.
            SetFieldValue(0, 0, success_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the LinkFailed field
        /// </summary>
        /// <returns>Returns nullable ushort representing the LinkFailed field</returns>
        public ushort? GetLinkFailed()
        {
            // Field 1 is read through the main field index, because no subfields are defined for
            // this message.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set LinkFailed field
        /// </summary>
        /// <param name="linkFailed_">
        /// Nullable field value to be set
        /// </param>
        public void SetLinkFailed(ushort? linkFailed_)
        {
            SetFieldValue(1, 0, linkFailed_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the LinkFailedRxFail field
        /// </summary>
        /// <returns>Returns nullable ushort representing the LinkFailedRxFail field</returns>
        public ushort? GetLinkFailedRxFail()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set LinkFailedRxFail field
        /// </summary>
        /// <param name="linkFailedRxFail_">
        /// Nullable field value to be set
        /// </param>
        public void SetLinkFailedRxFail(ushort? linkFailedRxFail_)
        {
            SetFieldValue(2, 0, linkFailedRxFail_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the LinkFailedRxSearch field
        /// </summary>
        /// <returns>Returns nullable ushort representing the LinkFailedRxSearch field</returns>
        public ushort? GetLinkFailedRxSearch()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set LinkFailedRxSearch field
        /// </summary>
        /// <param name="linkFailedRxSearch_">
        /// Nullable field value to be set
        /// </param>
        public void SetLinkFailedRxSearch(ushort? linkFailedRxSearch_)
        {
            SetFieldValue(3, 0, linkFailedRxSearch_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the LinkFailedRxTimeout field
        /// </summary>
        /// <returns>Returns nullable ushort representing the LinkFailedRxTimeout field</returns>
        public ushort? GetLinkFailedRxTimeout()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set LinkFailedRxTimeout field
        /// </summary>
        /// <param name="linkFailedRxTimeout_">
        /// Nullable field value to be set
        /// </param>
        public void SetLinkFailedRxTimeout(ushort? linkFailedRxTimeout_)
        {
            SetFieldValue(4, 0, linkFailedRxTimeout_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorBeaconTimeout field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorBeaconTimeout field</returns>
        public ushort? GetTransferErrorBeaconTimeout()
        {
            // From field 5 on, the counters are grouped by transfer stage, and each stage's group
            // is numbered in sequence.
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorBeaconTimeout field
        /// </summary>
        /// <param name="transferErrorBeaconTimeout_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorBeaconTimeout(ushort? transferErrorBeaconTimeout_)
        {
            SetFieldValue(5, 0, transferErrorBeaconTimeout_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorBadState field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorBadState field</returns>
        public ushort? GetTransferErrorBadState()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorBadState field
        /// </summary>
        /// <param name="transferErrorBadState_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorBadState(ushort? transferErrorBadState_)
        {
            SetFieldValue(6, 0, transferErrorBadState_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorLinkRxFail field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorLinkRxFail field</returns>
        public ushort? GetTransferErrorLinkRxFail()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorLinkRxFail field
        /// </summary>
        /// <param name="transferErrorLinkRxFail_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorLinkRxFail(ushort? transferErrorLinkRxFail_)
        {
            SetFieldValue(7, 0, transferErrorLinkRxFail_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorLinkRxSearch field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorLinkRxSearch field</returns>
        public ushort? GetTransferErrorLinkRxSearch()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorLinkRxSearch field
        /// </summary>
        /// <param name="transferErrorLinkRxSearch_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorLinkRxSearch(ushort? transferErrorLinkRxSearch_)
        {
            SetFieldValue(8, 0, transferErrorLinkRxSearch_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorLinkRxTimeout field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorLinkRxTimeout field</returns>
        public ushort? GetTransferErrorLinkRxTimeout()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorLinkRxTimeout field
        /// </summary>
        /// <param name="transferErrorLinkRxTimeout_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorLinkRxTimeout(ushort? transferErrorLinkRxTimeout_)
        {
            SetFieldValue(9, 0, transferErrorLinkRxTimeout_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorAuthRxTimeout field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorAuthRxTimeout field</returns>
        public ushort? GetTransferErrorAuthRxTimeout()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorAuthRxTimeout field
        /// </summary>
        /// <param name="transferErrorAuthRxTimeout_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorAuthRxTimeout(ushort? transferErrorAuthRxTimeout_)
        {
            SetFieldValue(10, 0, transferErrorAuthRxTimeout_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorAuthRxSearch field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorAuthRxSearch field</returns>
        public ushort? GetTransferErrorAuthRxSearch()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorAuthRxSearch field
        /// </summary>
        /// <param name="transferErrorAuthRxSearch_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorAuthRxSearch(ushort? transferErrorAuthRxSearch_)
        {
            SetFieldValue(11, 0, transferErrorAuthRxSearch_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportRxSearch field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportRxSearch field</returns>
        public ushort? GetTransferErrorTransportRxSearch()
        {
            // Fields 12 to 28 are the transport-stage counters, and each one uses the same ushort
            // conversion.
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportRxSearch field
        /// </summary>
        /// <param name="transferErrorTransportRxSearch_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportRxSearch(ushort? transferErrorTransportRxSearch_)
        {
            SetFieldValue(12, 0, transferErrorTransportRxSearch_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportRxSync field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportRxSync field</returns>
        public ushort? GetTransferErrorTransportRxSync()
        {
            Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportRxSync field
        /// </summary>
        /// <param name="transferErrorTransportRxSync_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportRxSync(ushort? transferErrorTransportRxSync_)
        {
            SetFieldValue(13, 0, transferErrorTransportRxSync_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportUplRespError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportUplRespError field</returns>
        public ushort? GetTransferErrorTransportUplRespError()
        {
            Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportUplRespError field
        /// </summary>
        /// <param name="transferErrorTransportUplRespError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportUplRespError(ushort? transferErrorTransportUplRespError_)
        {
            SetFieldValue(14, 0, transferErrorTransportUplRespError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportUplReadError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportUplReadError field</returns>
        public ushort? GetTransferErrorTransportUplReadError()
        {
            Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportUplReadError field
        /// </summary>
        /// <param name="transferErrorTransportUplReadError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportUplReadError(ushort? transferErrorTransportUplReadError_)
        {
            SetFieldValue(15, 0, transferErrorTransportUplReadError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportTxSyncError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportTxSyncError field</returns>
        public ushort? GetTransferErrorTransportTxSyncError()
        {
            Object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportTxSyncError field
        /// </summary>
        /// <param name="transferErrorTransportTxSyncError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportTxSyncError(ushort? transferErrorTransportTxSyncError_)
        {
            SetFieldValue(16, 0, transferErrorTransportTxSyncError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportTxError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportTxError field</returns>
        public ushort? GetTransferErrorTransportTxError()
        {
            Object val = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportTxError field
        /// </summary>
        /// <param name="transferErrorTransportTxError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportTxError(ushort? transferErrorTransportTxError_)
        {
            SetFieldValue(17, 0, transferErrorTransportTxError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportRxError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportRxError field</returns>
        public ushort? GetTransferErrorTransportRxError()
        {
            Object val = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportRxError field
        /// </summary>
        /// <param name="transferErrorTransportRxError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportRxError(ushort? transferErrorTransportRxError_)
        {
            SetFieldValue(18, 0, transferErrorTransportRxError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportUplRespTimeout field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportUplRespTimeout field</returns>
        public ushort? GetTransferErrorTransportUplRespTimeout()
        {
            Object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportUplRespTimeout field
        /// </summary>
        /// <param name="transferErrorTransportUplRespTimeout_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportUplRespTimeout(ushort? transferErrorTransportUplRespTimeout_)
        {
            SetFieldValue(19, 0, transferErrorTransportUplRespTimeout_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportDownRequError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportDownRequError field</returns>
        public ushort? GetTransferErrorTransportDownRequError()
        {
            Object val = GetFieldValue(20, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportDownRequError field
        /// </summary>
        /// <param name="transferErrorTransportDownRequError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportDownRequError(ushort? transferErrorTransportDownRequError_)
        {
            SetFieldValue(20, 0, transferErrorTransportDownRequError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportUplrRequError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportUplrRequError field</returns>
        public ushort? GetTransferErrorTransportUplrRequError()
        {
            Object val = GetFieldValue(21, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportUplrRequError field
        /// </summary>
        /// <param name="transferErrorTransportUplrRequError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportUplrRequError(ushort? transferErrorTransportUplrRequError_)
        {
            SetFieldValue(21, 0, transferErrorTransportUplrRequError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportDisconnectError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportDisconnectError field</returns>
        public ushort? GetTransferErrorTransportDisconnectError()
        {
            Object val = GetFieldValue(22, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportDisconnectError field
        /// </summary>
        /// <param name="transferErrorTransportDisconnectError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportDisconnectError(ushort? transferErrorTransportDisconnectError_)
        {
            SetFieldValue(22, 0, transferErrorTransportDisconnectError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportDownRespError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportDownRespError field</returns>
        public ushort? GetTransferErrorTransportDownRespError()
        {
            Object val = GetFieldValue(23, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportDownRespError field
        /// </summary>
        /// <param name="transferErrorTransportDownRespError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportDownRespError(ushort? transferErrorTransportDownRespError_)
        {
            SetFieldValue(23, 0, transferErrorTransportDownRespError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportCrcError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportCrcError field</returns>
        public ushort? GetTransferErrorTransportCrcError()
        {
            Object val = GetFieldValue(24, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportCrcError field
        /// </summary>
        /// <param name="transferErrorTransportCrcError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportCrcError(ushort? transferErrorTransportCrcError_)
        {
            SetFieldValue(24, 0, transferErrorTransportCrcError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportWriteError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportWriteError field</returns>
        public ushort? GetTransferErrorTransportWriteError()
        {
            Object val = GetFieldValue(25, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportWriteError field
        /// </summary>
        /// <param name="transferErrorTransportWriteError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportWriteError(ushort? transferErrorTransportWriteError_)
        {
            SetFieldValue(25, 0, transferErrorTransportWriteError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportUplrRespError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportUplrRespError field</returns>
        public ushort? GetTransferErrorTransportUplrRespError()
        {
            Object val = GetFieldValue(26, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportUplrRespError field
        /// </summary>
        /// <param name="transferErrorTransportUplrRespError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportUplrRespError(ushort? transferErrorTransportUplrRespError_)
        {
            SetFieldValue(26, 0, transferErrorTransportUplrRespError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportUplError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportUplError field</returns>
        public ushort? GetTransferErrorTransportUplError()
        {
            Object val = GetFieldValue(27, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportUplError field
        /// </summary>
        /// <param name="transferErrorTransportUplError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportUplError(ushort? transferErrorTransportUplError_)
        {
            SetFieldValue(27, 0, transferErrorTransportUplError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the TransferErrorTransportUplRequError field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TransferErrorTransportUplRequError field</returns>
        public ushort? GetTransferErrorTransportUplRequError()
        {
            Object val = GetFieldValue(28, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TransferErrorTransportUplRequError field
        /// </summary>
        /// <param name="transferErrorTransportUplRequError_">
        /// Nullable field value to be set
        /// </param>
        public void SetTransferErrorTransportUplRequError(ushort? transferErrorTransportUplRequError_)
        {
            SetFieldValue(28, 0, transferErrorTransportUplRequError_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the Checksum field
        /// Comment: Checksum of all previous byte within the file.
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Checksum is a single byte, and reading it throws OverflowException if the stored
            // value is above 255.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// Comment: Checksum of all previous byte within the file.
        /// </summary>
        /// <param name="checksum_">
        /// Nullable field value to be set
        /// </param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the Pad field
        /// Comment: Pad for required data alignment.
        /// </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            // Pad is a single byte that exists only for alignment and carries no counter value.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field
        /// Comment: Pad for required data alignment.
        /// </summary>
        /// <param name="pad_">
        /// Nullable field value to be set
        /// </param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
