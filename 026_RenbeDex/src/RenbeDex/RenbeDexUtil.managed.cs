/*
 * Defines an exception that carries a native response code alongside its message, and a helper
 * that copies a managed string into a native wide string.
 */
using System;

namespace RenbeDex
{
    public class AntBridgeException : Exception
    {
        private int mAntResponseCode;

        public AntBridgeException(int antResponseCode, string msg, Exception e)
            : base(msg, e)
        {
            mAntResponseCode = antResponseCode;
        }

        public int AntResponseCode() { return mAntResponseCode; }
    }

    public class RenbeDexUtil
    {
        unsafe public static void MarshalString(String s, std.wstring* os)
        {
            fixed (char* p = s)
            {
                char* i = p;
                while (*i != '\0')
                    ++i;

                // The pointer difference is in bytes and is halved for UTF-16 characters, so "abc"
                // gives 6 bytes and count 3, without the terminator.
                uint count = (uint)((int)i - (int)p) / 2;
                Module1.std_basic_wstring_assign(os, p, count);
            }
        }
    }
}
