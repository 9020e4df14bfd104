using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace RenbeDex
{
    /// <summary>
    /// This class encapsulates an memory "region" that is part of the dorleren device, including information such as the
    /// erased status of the region, the version of the region, etc.
    /// </summary>
    public class RegionInfo
    {
        /// <summary>
        /// A region can hold several of these at once in its Attributes list. MemoryRegion keeps
        /// the same facts as separate flags.
        /// </summary>
        public enum InventoryType
        {
            Erased,             // This memory region is erased.
            Removable,          // This memory region is removable.
            Removed,            // This memory region is removed.
            UserUpdateable,     // This memory region is updateable by the user.
            InProgress          // This memory region update is currently in progress.
        };

        /// <summary>
        /// The region id is a single byte here, so it ranges from 0 to 255. MemoryRegion uses a
        /// 32-bit id and split major and minor versions.
        /// </summary>
        private Byte m_id;
        private UInt16 m_version;
        /// <summary>
        /// The list form allows duplicate attributes, and nothing here removes them. Callers should
        /// test with Contains rather than counting entries.
        /// </summary>
        private List<InventoryType> m_attributes;
        private String m_currentPartNum;
        private String m_expectedPartNum;
        private String m_description;

        /// <summary>
        /// This region's ID (unique per-device).
        /// </summary>
        public Byte Id
        {
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// The version number of the code for this region.
        /// </summary>
        public UInt16 Version
        {
            get
            {
                return m_version;
            }
        }

        /// <summary>
        /// Attributes for this region (i.e. erased, in progress, etc).
        /// </summary>
        public IList<InventoryType> Attributes
        {
            get
            {
                // AsReadOnly wraps the list without copying it. Callers cannot add or remove
                // attributes, but they will see any later change to the underlying list.
                return m_attributes.AsReadOnly();
            }
        }

        /// <summary>
        /// The current part number of the firmware associated with this region. In the case of erased regions,
        /// this will be empty.
        /// </summary>
        public String CurrentPartNum
        {
            get
            {
                return m_currentPartNum;
            }
        }

        /// <summary>
        /// The part number of the firmware for this region that we'd like the device to contain.
        /// </summary>
        public String ExpectedPartNum
        {
            get
            {
                return m_expectedPartNum;
            }
        }

        /// <summary>
        /// A human-readable description of this region.
        /// </summary>
        public String Description
        {
            get
            {
                return m_description;
            }
        }
    }

    /// <summary>
    /// This class encapsulates the high-level model of the firmware on a given device. In other words, this is the list of regions and some information on each.
    /// </summary>
    public class ProductInventory
    {
        /// <summary>
        /// The order of regions is kept as stored. No sorting or uniqueness check is done here.
        /// </summary>
        private List<RegionInfo> m_inventory;

        /// <summary>
        /// Gets an unmodifiable list of regions, each with some information describing its current state.
        /// </summary>
        public IList<RegionInfo> Inventory
        {
            get
            {
                // This is the same read-only wrapper pattern. Changes to m_inventory show through,
                // and callers cannot modify it.
                return m_inventory.AsReadOnly();
            }
        }
    }

    /// <summary>
    /// This class encapsulates an memory "region" that is part of the dorleren device, including information such as the
    /// erased status of the region, the version of the region, etc. Each one of these objects corresponds to a 
    /// "type of memory.							
    /// </summary>
    public class MemoryRegion
    {
        private UInt32 m_id;
        private UInt16 m_versionMajor;
        private UInt16 m_versionMinor;
        private String m_description;
        private String m_expectedPartNum;
        private String m_currentPartNum;

        /// <summary>
        /// Each flag corresponds to one InventoryType value in RegionInfo: erased, in progress,
        /// removable, removed and user updateable.
        /// </summary>
        private Boolean m_isErased;
        private Boolean m_isInProgress;
        private Boolean m_isRemovable;
        private Boolean m_isRemoved;
        private Boolean m_isUserUpdateable;

        /// <summary>
        /// Takes a region's facts from its inventory entry; the version's last two decimal digits
        /// are the minor version, so 234 gives 2.34.
        /// </summary>
        public MemoryRegion(RegionInfo regInfo)
        {
            m_id = regInfo.Id;
            m_versionMajor = (UInt16)(regInfo.Version / 100);
            m_versionMinor = (UInt16)(regInfo.Version % 100);
            m_description = regInfo.Description;
            m_expectedPartNum = regInfo.ExpectedPartNum;
            m_currentPartNum = regInfo.CurrentPartNum;
            m_isErased = regInfo.Attributes.Contains(RegionInfo.InventoryType.Erased);
            m_isInProgress = regInfo.Attributes.Contains(RegionInfo.InventoryType.InProgress);
            m_isRemovable = regInfo.Attributes.Contains(RegionInfo.InventoryType.Removable);
            m_isRemoved = regInfo.Attributes.Contains(RegionInfo.InventoryType.Removed);
            m_isUserUpdateable = regInfo.Attributes.Contains(RegionInfo.InventoryType.UserUpdateable);
        }

        /// <summary>
        /// This region's ID (unique per-device).
        /// </summary>
        public UInt32 Id
        {
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// The major version number of the code for this region.
        /// </summary>
        public UInt16 VersionMajor
        {
            get
            {
                return m_versionMajor;
            }
        }

        /// <summary>
        /// The minor version number of the code for this region.
        /// </summary>
        public UInt16 VersionMinor
        {
            get
            {
                return m_versionMinor;
            }
        }

        /// <summary>
        /// The description of this region.
        /// </summary>
        public String Description
        {
            get
            {
                return m_description;
            }
        }

        /// <summary>
        /// The part number of the firmware for this region that we'd like the device to contain.
        /// </summary>
        public String ExpectedPartNum
        {
            get
            {
                return m_expectedPartNum;
            }
        }

        /// <summary>
        /// The current part number of the firmware for this region. For empty regions, this will be an empty string.
        /// </summary>
        public String CurrentPartNum
        {
            get
            {
                // Per the summary, an erased region reports an empty string here rather than null.
                return m_currentPartNum;
            }
        }

        public Boolean IsErased
        {
            // The flag is marshalled as a one-byte bool, like the getters in Protocols.
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_isErased;
            }
        }

        public Boolean IsInProgress
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_isInProgress;
            }
        }

        public Boolean IsRemovable
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_isRemovable;
            }
        }

        public Boolean IsRemoved
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_isRemoved;
            }
        }

        public Boolean IsUserUpdateable
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_isUserUpdateable;
            }
        }
    }
}
