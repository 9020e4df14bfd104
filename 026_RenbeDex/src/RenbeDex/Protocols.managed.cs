/*
 * Reports which transfer features a dorleren device supports, through read-only flags and a lookup
 * over tag and id command pairs. Each flag is read through a property of matching name, and
 * SupportsCommand answers questions about one specific command by scanning the stored pairs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace RenbeDex
{
    /// <summary>
    /// This class contains information about what protocols are supported by a dorleren device. This includes which
    /// downloads are supported, which uploads are supported, which workout protocols are supported, etc.
    /// </summary>
    public class Protocols
    {
        /// <summary>
        /// Each flag below backs the property of matching name; the U1 attribute on those getters
        /// makes them return a one-byte Boolean when called through native interop.
        /// </summary>
        private Boolean m_supportsWorkoutTransfer;
        private Boolean m_supportsWorkoutSend;
        private Boolean m_supportsFitnessCourseTransfer;
        private Boolean m_supportsFitnessCourseSend;
        private Boolean m_supportsFitnessHistoryTransfer;
        private Boolean m_supportsUserProfileTransfer;
        private Boolean m_supportsUserProfileSend;
        private Boolean m_supportsSendActivityGoals;
        private Boolean m_supportsCalorieBurnData;
        /// <summary>
        /// Supported commands as tag and id pairs, searched in list order by SupportsCommand, so a
        /// duplicate entry changes nothing because the first match already returns.
        /// </summary>
        private List<Protocol> m_protocols;

        /// <summary>
        /// Value type pairing a one-byte tag with a 16-bit id; SupportsCommand compares the two
        /// fields separately rather than relying on struct equality.
        /// </summary>
        private struct Protocol
        {
            public Protocol(Byte tag, UInt16 id)
            {
                Tag = tag;
                Id = id;
            }

            public Byte Tag;
            public UInt16 Id;
        }

        public Boolean SupportsWorkoutTransfer
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_supportsWorkoutTransfer;
            }
        }

        public Boolean SupportsWorkoutSend
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_supportsWorkoutSend;
            }
        }

        public Boolean SupportsFitnessCourseTransfer
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_supportsFitnessCourseTransfer;
            }
        }

        public Boolean SupportsFitnessCourseSend
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_supportsFitnessCourseSend;
            }
        }

        public Boolean SupportsFitnessHistoryTransfer
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_supportsFitnessHistoryTransfer;
            }
        }

        public Boolean SupportsUserProfileTransfer
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_supportsUserProfileTransfer;
            }
        }

        public Boolean SupportsUserProfileSend
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_supportsUserProfileSend;
            }
        }

        public Boolean SupportsSendActivityGoals
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_supportsSendActivityGoals;
            }
        }

        public Boolean SupportsCalorieBurnData
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_supportsCalorieBurnData;
            }
        }

        /// <summary>
        /// A command counts as supported only when one entry matches both values, so tag 10 with id
        /// 1 fails against an entry holding tag 10 and id 2; an empty list gives false, and the
        /// cost grows with the list length.
        /// </summary>
        [return : MarshalAs(UnmanagedType.U1)]
        public Boolean  SupportsCommand(Byte tag, UInt16 id)
        {
            foreach (Protocol p in m_protocols)
                if (p.Tag == tag && p.Id == id)
                    return true;

            return false;
        }
    }
}
