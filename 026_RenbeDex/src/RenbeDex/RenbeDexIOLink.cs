/*
 * Exposes data objects as lazily filled properties, copies managed strings into native string
 * objects, and routes disposal to GarbageCollector. Each data property reads its backing field
 * and, only when it is null, calls a populate method, then returns whatever the field holds
 * afterwards. The first read may therefore trigger the populate call, and later reads return the
 * stored object. Protocols, WorkoutLimits and CourseLimits share a single populate method. Both
 * branches of Dispose(bool) end in GarbageCollector.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using std;
using thr;
using glo;
using RenbeDex;

namespace RenbeDex
{
    public abstract partial class RenbeDexIOLink : IDisposable
    {
        protected unsafe thr.CancelRequestedFunctor_t* mCancelRequested;
        private uint mUnitId;
        private ProductData mProductData;
        private Protocols mProtocols;
        private WorkoutLimits mWorkoutLimits;
        private CourseLimits mCourseLimits;
        private ProductInventory mProductInventory;

        public abstract void InstallFirmware(string path, int region, ProgressDelegate progressDelegate);

        protected abstract unsafe IOLink* GetIOLink(IOLink* p0);

        private void DestroyManaged()
        {
            GarbageCollector();
        }
        
        /// <summary>
        /// Copies s into a temporary unmanaged UTF-16 buffer, counts its characters up to the
        /// terminating zero, and passes the pointer and count to
        /// Module1.std_basic_string_char_insert together with os.
        /// </summary>
        public unsafe void MarshalString(string s, std.@string* os)
        {
            char* chr;
            char* pchr;
            uint length;
            IntPtr intPtr = Marshal.StringToHGlobalUni(s);
            chr = (char*)intPtr.ToPointer();
            // A zero first character means an empty string, so the scan is skipped and the length
            // is 0.
            if (*(ushort*)chr != 0) {
                pchr = chr;
                do {
                    pchr++;
                }
                while ((int) *pchr != 0);
                // The count is in UTF-16 code units without the terminator, so "abc" gives pchr -
                // chr = 3.
                length = (uint)(pchr - chr);
            } else {
                length = 0;
            }
            Module1.std_basic_string_char_insert(os, chr, length);
            // The buffer is freed only after the insert call returns, so it lives just for that
            // call.
            Marshal.FreeHGlobal(intPtr);
        }

        public MemoryRegion MemoryRegionFromRegionInfo(RegionInfo regInfo)
        {
            return new MemoryRegion(regInfo);
        }

        public ProductData ProductData
        {
            get
            {
                if (mProductData == null)
                {
                    PopulateDeviceProductInfo();
                }
                return mProductData;
            }
        }

        public Protocols Protocols
        {
            get
            {
                if (mProtocols == null)
                {
                    PopulateDeviceProtocols();
                }
                return mProtocols;
            }
        }

        public WorkoutLimits WorkoutLimits
        {
            get
            {
                // Reads protocol data rather than a limits-specific method, so mWorkoutLimits is
                // filled by PopulateDeviceProtocols.
                if (mWorkoutLimits == null)
                {
                    PopulateDeviceProtocols();
                }
                return mWorkoutLimits;
            }
        }

        public CourseLimits CourseLimits
        {
            get
            {
                // Also filled by PopulateDeviceProtocols, so one call can serve this property,
                // WorkoutLimits and Protocols.
                if (mCourseLimits == null)
                {
                    PopulateDeviceProtocols();
                }
                return mCourseLimits;
            }
        }

        public ProductInventory ProductInventory
        {
            get
            {
                if (mProductInventory == null)
                {
                    PopulateDeviceInventory();
                }
                return mProductInventory;
            }
        }

        public uint UnitId
        {
            get
            {
                return mUnitId;
            }
            set
            {
                mUnitId = value;
            }
        }

        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // A false argument calls GarbageCollector directly, while true reaches it through
            // DestroyManaged.
            if (!disposing)
            {
                GarbageCollector();
            }
            else
            {
                DestroyManaged();
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            // Runs after Dispose(true), so finalization is suppressed only once that cleanup has
            // returned.
            GC.SuppressFinalize(this);
        }
    }
}
