/*
 * Reads values out of a CoreFoundation dictionary by CFString key. The native CFDictionaryGetValue
 * is imported three times with different return wrappers, so one lookup comes back typed as a
 * generic object, a string or a URL. Each wrapper is unowned because a Get-style lookup gives no
 * reference to the caller, and releasing it would take a reference the dictionary still holds.
 */
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace DeviceManagement.Mac
{
    class OwnedCFDictionary : CFDictionary
    {
        public OwnedCFDictionary() : base(true)
        {
        }
    }

    internal abstract class CFDictionary : CFObject
    {
        protected CFDictionary(bool ownsHandle) : base(ownsHandle)
        {
        }

        public CFUrl GetCFUrlValue(CFString key)
        {
            return GetUrl(this, key);
        }

        public bool? GetBoolValue(CFString key)
        {
            var number = CFDictionaryGetValue(this, key);
            // A missing key comes back as a null pointer. The invalid check turns it into null, so
            // an absent key is not mistaken for false.
            if (number.IsInvalid)
            {
                return null;
            }
            return CoreFoundation.CFBooleanGetValue(number);
        }

        public string GetStringValue(CFString key)
        {
            // The text is read through Value before the using block disposes the unowned wrapper,
            // and that disposal does not release the dictionary's entry.
            using var value = GetString(this, key);
            return value.Value;
        }


        /// <summary>
        /// This overload fills a managed StringBuilder with a long size. CFString has its own
        /// private overload that writes to a raw byte pointer.
        /// </summary>
        [DllImport(Constants.CoreFoundationLibrary, CharSet = CharSet.Ansi)]
        public static extern bool CFStringGetCString(
            CFString theString,
            StringBuilder buffer,
            long bufferSize,
            CFStringEncoding encoding);

        [DllImport(Constants.CoreFoundationLibrary)]
        private static extern UnownedCFObject CFDictionaryGetValue(CFDictionary theDict, CFString key);

        [DllImport(Constants.CoreFoundationLibrary, EntryPoint = "CFDictionaryGetValue")]
        private static extern UnownedCFString GetString(CFDictionary theDict, CFString key);

        [DllImport(Constants.CoreFoundationLibrary, EntryPoint = "CFDictionaryGetValue")]
        private static extern UnownedCFUrl GetUrl(CFDictionary theDict, CFString key);
    }
}
