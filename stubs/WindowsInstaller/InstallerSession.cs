// Stands in for Windows Installer's custom action server, the host that loads a managed custom
// action DLL during an install. It holds one session's properties and log, and calls a custom
// action through the DTF proxy of the wix package (CustomActionProxy.InvokeCustomAction64) with a
// remote MSI function callback, as the server does: the action's Session then reads its properties
// from here and logs here, with no msi.dll.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Stubs.WindowsInstaller
{
    public class InstallerSession
    {
        // The ids of RemoteMsiFunctionId that the custom actions of this program reach.
        private const int CloseHandle = 1, CreateRecord = 2, GetMode = 17, GetProperty = 18, ProcessMessage = 22, RecordSetString = 32;
        private const int VT_EMPTY = 1, VT_I4 = 3, VT_LPWSTR = 31;
        private const int ERROR_SUCCESS = 0, ERROR_INVALID_HANDLE = 6, ERROR_CALL_NOT_IMPLEMENTED = 120, IDOK = 1;
        private const int SessionHandle = 1;

        private readonly Dictionary<int, string[]> records = new Dictionary<int, string[]>();
        private readonly int fieldSize = 2 * IntPtr.Size;
        private readonly IntPtr response;
        private IntPtr responseString;
        private int nextHandle = SessionHandle + 1;
        private Delegate callback;

        public InstallerSession()
        {
            response = Marshal.AllocHGlobal(4 * fieldSize);
        }

        /// <summary>The session's properties; a missing one reads as an empty string, as in Windows Installer.</summary>
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        /// <summary>Every message that the custom action logged.</summary>
        public List<string> Log { get; } = new List<string>();

        /// <summary>
        /// Calls the custom action "Assembly!Namespace.Class.Method" and returns its Windows Installer
        /// result code: 0 for ActionResult.Success, 1603 for ActionResult.Failure.
        /// </summary>
        public int InvokeCustomAction(string entryPoint)
        {
            // The callback is made of the proxy's own delegate type, so that the function pointer
            // turns back into it.
            var proxy = Type.GetType("Microsoft.Deployment.WindowsInstaller.CustomActionProxy, Microsoft.Deployment.WindowsInstaller", true);
            var delegateType = proxy.Assembly.GetType("Microsoft.Deployment.WindowsInstaller.MsiRemoteInvoke", true);
            callback = Delegate.CreateDelegate(delegateType, this, GetType().GetMethod(nameof(Answer), BindingFlags.NonPublic | BindingFlags.Instance));
            var pointer = Marshal.GetFunctionPointerForDelegate(callback).ToInt64();
            // The proxy moves the current directory to the application's folder, as in the
            // installer's own host process; the caller's is put back afterwards.
            string currentDirectory = Environment.CurrentDirectory;
            try
            {
                return (int)proxy.GetMethod("InvokeCustomAction64").Invoke(null, new object[] { SessionHandle, entryPoint, pointer });
            }
            finally
            {
                Environment.CurrentDirectory = currentDirectory;
            }
        }

        private void Answer(int id, IntPtr request, out IntPtr result)
        {
            if (responseString != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(responseString);
                responseString = IntPtr.Zero;
            }
            for (int field = 0; field < 4; field++)
            {
                Marshal.WriteInt32(response, field * fieldSize, VT_EMPTY);
            }
            result = response;

            switch (id)
            {
                case CreateRecord:
                    records[nextHandle] = new string[ReadInt(request, 0) + 1];
                    WriteInt(0, nextHandle++);
                    break;
                case RecordSetString:
                    string[] record;
                    if (!records.TryGetValue(ReadInt(request, 0), out record) || ReadInt(request, 1) >= record.Length)
                    {
                        WriteInt(0, ERROR_INVALID_HANDLE);
                        break;
                    }
                    record[ReadInt(request, 1)] = ReadString(request, 2);
                    WriteInt(0, ERROR_SUCCESS);
                    break;
                case ProcessMessage:
                    Log.Add(records[ReadInt(request, 2)][0]);
                    WriteInt(0, IDOK);
                    break;
                case GetMode:
                    // The action runs immediate: not in a scheduled, rollback or commit script.
                    WriteInt(0, 0);
                    break;
                case GetProperty:
                    string value;
                    Properties.TryGetValue(ReadString(request, 1), out value);
                    WriteInt(0, ERROR_SUCCESS);
                    responseString = Marshal.StringToHGlobalUni(value ?? string.Empty);
                    Marshal.WriteInt32(response, fieldSize, VT_LPWSTR);
                    Marshal.WriteIntPtr(response, fieldSize + IntPtr.Size, responseString);
                    break;
                case CloseHandle:
                    int handle = ReadInt(request, 0);
                    WriteInt(0, handle == SessionHandle || records.Remove(handle) ? ERROR_SUCCESS : ERROR_INVALID_HANDLE);
                    break;
                default:
                    WriteInt(0, ERROR_CALL_NOT_IMPLEMENTED);
                    break;
            }
        }

        private int ReadInt(IntPtr request, int field)
        {
            return Marshal.ReadInt32(request, field * fieldSize + IntPtr.Size);
        }

        private string ReadString(IntPtr request, int field)
        {
            return Marshal.PtrToStringUni(Marshal.ReadIntPtr(request, field * fieldSize + IntPtr.Size));
        }

        private void WriteInt(int field, int value)
        {
            Marshal.WriteInt32(response, field * fieldSize, VT_I4);
            Marshal.WriteInt32(response, field * fieldSize + IntPtr.Size, value);
        }
    }
}
