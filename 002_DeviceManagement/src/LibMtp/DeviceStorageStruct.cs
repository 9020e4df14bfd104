/*
 * Mirrors one native MTP storage entry. As a struct its fields keep declaration order, strings
 * arrive as ANSI pointers, and Next and Prev link to neighbouring entries.
 */
using System;
using System.Runtime.InteropServices;
using DeviceManagement.Mtp;


namespace DeviceManagement.LibMtp
{
    internal struct DeviceStorageStruct
    {
        public uint Id;
        public StorageType StorageType;
        public FilesystemType FilesystemType;
        public AccessCapability AccessCapability;
        public ulong MaxCapacity;
        public ulong FreeSpaceInBytes;
        public ulong FreeSpaceInObjects;
        [MarshalAs(UnmanagedType.LPStr)]
        public string StorageDescription;
        [MarshalAs(UnmanagedType.LPStr)]
        public string VolumeIdentifier;
        public IntPtr Next;
        public IntPtr Prev;
    }
}
