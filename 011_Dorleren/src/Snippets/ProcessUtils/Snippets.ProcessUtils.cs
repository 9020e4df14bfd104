using System;

namespace Snippets.ProcessUtils
{
    //
    // Summary:
    //     Specifies a set of values that indicate the impersonation level that a server
    //     process can use.
    internal enum SECURITY_IMPERSONATION_LEVEL
    {
        //
        // Summary:
        //     The server process cannot obtain identification information about the client,
        //     and it cannot impersonate the client. This is useful for interactive client-server
        //     scenarios in which the client requires some local information about itself but
        //     does not want the server to be able to act as the client.
        SecurityAnonymous = 0,
        //
        // Summary:
        //     The server process can obtain information about the client, such as security
        //     identifiers and privileges, but it cannot impersonate the client. This is useful
        //     for client/server scenarios in which the server only needs to perform access
        //     checks on the client's behalf.
        SecurityIdentification = 1,
        //
        // Summary:
        //     The server process can impersonate the client's security context on its local
        //     system, but not on remote systems to which the server can connect.
        SecurityImpersonation = 2,
        //
        // Summary:
        //     The server process can impersonate the client's security context on remote systems
        //     to which the server can connect. Typically, access checks on the client are made
        //     using the first account name of the client contained in the access token, such
        //     as the NetBIOS name in SERVER\Account\ . However, multiple account names can
        //     be in the token, depending on the group memberships of the account that the
        //     client is using.
        SecurityDelegation = 3
    }

    // Summary:
    //     Specifies a set of values that are used to indicate the type of an access token.
    internal enum TOKEN_TYPE
    {
        //
        // Summary:
        //     Indicates a primary token.
        TokenPrimary = 1,
        //
        // Summary:
        //     Indicates an impersonation token.
        TokenImpersonation = 2
    }

    //
    // Summary:
    //     Contains information about a newly created process and its primary thread. It
    //     is used with the CreateProcessAsUser function.
    internal struct PROCESS_INFORMATION
    {
        //
        // Summary:
        //     A handle to the newly created process. The handle is used to specify the
        //     process in all functions that perform operations on the process object.
        public IntPtr hProcess;
        //
        // Summary:
        //     A handle to the primary thread of the newly created process. The handle is
        //     used to specify the thread in all functions that perform operations on the thread
        //     object.
        public IntPtr hThread;
        //
        // Summary:
        //     A global process identifier that can be used to identify a process. The value
        //     is valid from the time the process is created until all handles to the process
        //     are closed and the process object is freed; at this point, the identifier may
        //     be reused.
        public uint dwProcessId;
        //
        // Summary:
        //     A global thread identifier that can be used to identify a thread. The value is
        //     valid from the time the thread is created until all handles to the thread are
        //     closed and the thread object is freed; at this point, the identifier may be reused.
        public uint dwThreadId;
    }

    //
    // Summary:
    //     Contains the security descriptor for an object and specifies whether the handle
    //     retrieved by specifying this structure is inheritable. This structure provides
    //     security settings for objects created by various functions, such as CreateFile,
    //     CreatePipe, or CreateProcess.
    internal struct SECURITY_ATTRIBUTES
    {
        //
        // Summary:
        //     The size, in bytes, of this structure. Set this value to the size of the SECURITY_ATTRIBUTES
        //     structure.
        public uint nLength;
        //
        // Summary:
        //     A pointer to a security descriptor for the object that controls the sharing of
        //     it. If null is specified for this member, the object gets the default security
        //     descriptor.
        //
        // Remarks:
        //     A malformed security descriptor data structure or null DACL can make the object
        //     inaccessible to all users, including the user who created the object.
        public IntPtr lpSecurityDescriptor;
        //
        // Summary:
        //     A boolean value that specifies whether the returned handle is inherited when
        //     a new process is created. If this member is true, the new process inherits the
        //     handle.
        public bool bInheritHandle;
    }

    //
    // Summary:
    //     Specifies the window station, desktop, standard handles, and appearance of the
    //     main window for a process at creation time.
    public struct STARTUPINFO
    {
        //
        // Summary:
        //     The size, in bytes, of the structure, used for version control. If the function
        //     is successful, the function sets this value to the size of the structure.
        public uint cb;
        //
        // Summary:
        //     Reserved; must be null.
        public string lpReserved;
        //
        // Summary:
        //     The name of the desktop, or the name of both the desktop and window station for
        //     this process. A backslash in the string indicates that the string includes both
        //     desktop and window station names.
        public string lpDesktop;
        //
        // Summary:
        //     For console processes, this is the title displayed in the console window.
        public string lpTitle;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USEPOSITION, this member
        //     is the x offset of the upper left corner of a window if a new window is created,
        //     in pixels.
        public uint dwX;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USEPOSITION, this member
        //     is the y offset of the upper left corner of a window if a new window is created,
        //     in pixels.
        public uint dwY;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USESIZE, this
        //     member is the width of the window if a new window is created, in pixels.
        public uint dwXSize;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USESIZE, this
        //     member is the height of the window if a new window is created, in pixels.
        public uint dwYSize;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USECOUNTCHARS,
        //     this member is the screen buffer width for a console window, in character columns.
        public uint dwXCountChars;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USECOUNTCHARS,
        //     this member is the screen buffer height for a console window, in character rows.
        public uint dwYCountChars;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USEFILLATTRIBUTE,
        //     this member is the initial text and background colors for a console window.
        public uint dwFillAttribute;
        //
        // Summary:
        //     A bitfield that determines whether certain STARTUPINFO
        //     members are used when the process creates a window.
        public uint dwFlags;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USESHOWWINDOW, this
        //     member can be any of the values that can be specified in the nCmdShow parameter
        //     for the ShowWindow function, except for
        //     SW_SHOWDEFAULT.
        public short wShowWindow;
        //
        // Summary:
        //     Reserved for use by the C run-time; must be zero.
        public short cbReserved2;
        //
        // Summary:
        //     Reserved for use by the C run-time; must be null.
        public IntPtr lpReserved2;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USESTDHANDLES, this
        //     member is the standard input handle for the process.
        public IntPtr hStdInput;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USESTDHANDLES, this
        //     member is the standard output handle for the process.
        public IntPtr hStdOutput;
        //
        // Summary:
        //     If dwFlags specifies STARTF_USESTDHANDLES, this
        //     member is the standard error handle for the process.
        public IntPtr hStdError;
    }
}
