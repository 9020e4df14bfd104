using System;
using System.Runtime.InteropServices;

using DeviceManagement.LibMtp.Native;

namespace DeviceManagement.LibMtp;

/// <summary>
/// The libmtp functions this program calls (libmtp.so.9 from Debian's libmtp9, or libmtp.dylib).
/// </summary>
internal static unsafe class Mtp
{
    private const string LibMtpPath = "libmtp";

    public delegate int ProgressFunc(ulong sent, ulong total, IntPtr data);

    [DllImport(LibMtpPath)]
    public static extern void LIBMTP_Init();

    [DllImport(LibMtpPath)]
    public static extern int LIBMTP_Check_Specific_Device(int busno, int devno);

    [DllImport(LibMtpPath)]
    public static extern DeviceHandle LIBMTP_Open_Raw_Device_Uncached(ref RawDevice rawdevice);

    [DllImport(LibMtpPath)]
    public static extern void LIBMTP_Release_Device(IntPtr device);

    [DllImport(LibMtpPath)]
    public static extern int LIBMTP_Get_Storage(DeviceHandle device, StorageSortBy sortby);

    [DllImport(LibMtpPath)]
    public static extern Error* LIBMTP_Get_Errorstack(DeviceHandle device);

    [DllImport(LibMtpPath)]
    public static extern void LIBMTP_Clear_Errorstack(DeviceHandle device);

    [DllImport(LibMtpPath)]
    public static extern int LIBMTP_Custom_Operation(DeviceHandle device, DeviceManagement.Mtp.OpCode code, int nParam, uint param1);

    [DllImport(LibMtpPath)]
    public static extern int LIBMTP_Custom_Operation_With_Data(DeviceHandle device, DeviceManagement.Mtp.OpCode code, out IntPtr data, out uint size, int nParam);

    [DllImport(LibMtpPath)]
    public static extern FileStruct* LIBMTP_new_file_t();

    [DllImport(LibMtpPath)]
    public static extern void LIBMTP_destroy_file_t(FileStruct* file);

    [DllImport(LibMtpPath)]
    public static extern FileStruct* LIBMTP_Get_Filemetadata(DeviceHandle device, uint fileId);

    [DllImport(LibMtpPath)]
    public static extern FileStruct* LIBMTP_Get_Files_And_Folders(DeviceHandle device, uint storage, uint parent);

    [DllImport(LibMtpPath)]
    public static extern int LIBMTP_Get_File_To_File_Descriptor(DeviceHandle device, uint id, int fd, ProgressFunc callback, IntPtr data);

    [DllImport(LibMtpPath)]
    public static extern int LIBMTP_Send_File_From_File_Descriptor(DeviceHandle device, int fd, FileStruct* filedata, ProgressFunc callback, IntPtr data);

    [DllImport(LibMtpPath, CharSet = CharSet.Ansi, BestFitMapping = false)]
    public static extern uint LIBMTP_Create_Folder(DeviceHandle device, string name, uint parentId, uint storageId);

    [DllImport(LibMtpPath)]
    public static extern int LIBMTP_Delete_Object(DeviceHandle device, uint objectId);

    [DllImport(LibMtpPath)]
    public static extern int LIBMTP_Read_Event(DeviceHandle device, out Event evt, out uint data);
}
