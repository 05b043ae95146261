/*
 * Declares Win32 registry and version imports from advapi32 and kernel32, with the constants they
 * take and return. A registry read opens a key, queries a value into a byte buffer whose size goes
 * in and out through lpcbData, then closes the key.
 */
using System;

using System.Runtime.InteropServices;

namespace SafeGateConfigurator.UsbCom.USB_Find
{
    public static class OsInterop
    {
        // Registry entry constants not defined by C#
        public const UInt32           HKEY_LOCAL_MACHINE        =0x80000002;
        public const Int32            SYNCHRONIZE               =0x00100000;
        public const Int32            STANDARD_RIGHTS_ALL       =0x001F0000;
        public const Int32            KEY_QUERY_VALUE           =     0x0001;
        public const Int32            KEY_SET_VALUE             =     0x0002;
        public const Int32            KEY_CREATE_LINK           =     0x0020;
        public const Int32            KEY_CREATE_SUB_KEY        =     0x0004;
        public const Int32            KEY_ENUMERATE_SUB_KEYS    =     0x0008;
        public const Int32            KEY_EVENT                 =     0x0001;
        public const Int32            KEY_NOTIFY                =     0x0010;
        public const Int32            READ_CONTROL              =0x00020000;
        public const Int32            STANDARD_RIGHTS_READ      =READ_CONTROL;
        public const Int32            STANDARD_RIGHTS_WRITE     =READ_CONTROL;
        /// <summary>
        /// The rights are OR-ed to 0x20019, SYNCHRONIZE is masked out, and the result is compared
        /// with zero, so KEY_READ is the Boolean true that RegOpenKeyEx takes as samDesired.
        /// </summary>
        public const Boolean                 KEY_READ                  =((STANDARD_RIGHTS_READ | KEY_QUERY_VALUE | KEY_ENUMERATE_SUB_KEYS |KEY_NOTIFY) & (~SYNCHRONIZE)) != 0;

        // Registry function CONSTants
        public const Int32  ERROR_SUCCESS       = 0;
        /// <summary>
        /// RegQueryValueEx returns 234 when the buffer is too small, leaving the needed size in
        /// lpcbData so the call can be repeated.
        /// </summary>
        public const Int32  ERROR_MORE_DATA     = 234;

        // OperatingSystem version constants
        public const UInt32     VERSION_MASK    = 0x8000000F;
        /// <summary>
        /// GetVersion keeps the major version in its low byte: 6 for Vista, 5 for XP and 2000.
        /// </summary>
        public const Int32      VERSION_WINVISTA = 6;
        public const Int32      VERSION_WINXP2000 = 5;
        public const UInt32     VERSION_WIN98    = 0x80000004;

        [DllImport("advapi32.dll")]
        public static extern Int32 RegOpenKeyEx(UInt32 hKey, String lpSubKey, Int32 ulOptions, Boolean samDesired, ref Int32 phkResult);

        [DllImport("advapi32.dll")]
        public static extern Int32 RegQueryValueEx(Int32 hKey, String lpValueName, Int32 lpReserved, ref Int32 lpType, ref Byte lpData, ref Int32 lpcbData);

        [DllImport("advapi32.dll")]
        public static extern Int32 RegOpenKey(Int32 hKey, String lpSubKey, ref Int32 phkResult);

        [DllImport("advapi32.dll")]
        public static extern Int32 RegCloseKey(UInt32 hKey);

        [DllImport("kernel32.dll")]
        public static extern Int32 GetVersion();
    }
}
