/*
 * Lays out a 16-byte PROPVARIANT for COM interop: a VarEnum tag at offset 0, with overlapping
 * value fields at offset 8, and only the one the tag names is meaningful. The constructor builds
 * one from a string, uint or WpdErrorCode. As<T> reads it back only when the tag and T both match.
 */
using System;
using System.Runtime.InteropServices;
using DeviceManagement.Mtp;

namespace DeviceManagement.WinMtp.ComWrappers;

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct PropVariant
{
    [FieldOffset(0)]
    public ushort _varType;

    [FieldOffset(8)]
    public uint _uintVal;

    [FieldOffset(8)]
    public IntPtr _ptrVal;

    [FieldOffset(8)]
    public long _longVal;

    public PropVariant(object value)
    {
        // Zeroes every byte first, so a 4-byte uint leaves the upper half of the 8-byte slot zero.
        this = default;

        switch (value)
        {
            case string text:
                this._varType = (ushort)VarEnum.VT_LPWSTR;
                // Copies the text to COM task memory as UTF-16; this struct never frees that
                // buffer.
                this._ptrVal = Marshal.StringToCoTaskMemUni(text);
                break;
            case uint number:
                this._varType = (ushort)VarEnum.VT_UI4;
                this._uintVal = number;
                break;
            case WpdErrorCode errorCode:
                this._varType = (ushort)VarEnum.VT_ERROR;
                this._uintVal = (uint)errorCode;
                break;
            default:
                throw new NotSupportedException();
        }
    }

    public T As<T>()
    {
        object result;

        switch ((VarEnum)this._varType)
        {
            // A mismatch throws InvalidCastException, e.g. a VT_UI4 value read as string.
            case VarEnum.VT_LPWSTR when typeof(T) == typeof(string):
                result = Marshal.PtrToStringUni(this._ptrVal);
                break;
            case VarEnum.VT_CLSID when typeof(T) == typeof(Guid):
                result = Marshal.PtrToStructure<Guid>(this._ptrVal);
                break;
            case VarEnum.VT_ERROR when typeof(T) == typeof(WpdErrorCode):
                result = this._uintVal;
                break;
            case VarEnum.VT_UI4 when typeof(T) == typeof(uint):
                result = this._uintVal;
                break;
            case VarEnum.VT_DATE when typeof(T) == typeof(DateTime):
                // The 8 value bytes are reinterpreted as the double of an OLE Automation date.
                result = DateTime.FromOADate(BitConverter.Int64BitsToDouble(this._longVal));
                break;
            // A duration in milliseconds.
            case VarEnum.VT_UI8 when typeof(T) == typeof(TimeSpan):
                result = TimeSpan.FromMilliseconds(this._longVal);
                break;
            default:
                throw new InvalidCastException();
        }

        return (T)result;
    }
}
