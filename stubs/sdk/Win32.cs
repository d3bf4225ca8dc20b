// Stand-in for the Win32 types the component names (windows.h): handles are opaque, the
// structures carry the fields Win32 gives them.
using System.Runtime.InteropServices;

public struct HWND__ { public int unused; }
public struct HMENU__ { public int unused; }
public struct HMONITOR__ { public int unused; }
public struct tagPOINT { public int x, y; }
public struct tagRECT { public int left, top, right, bottom; }
public struct tagMONITORINFO { public uint cbSize; public tagRECT rcMonitor, rcWork; public uint dwFlags; }
public unsafe struct tagTRACKMOUSEEVENT { public uint cbSize, dwFlags; public HWND__* hwndTrack; public uint dwHoverTime; }
public struct _GUID { public uint Data1; public ushort Data2, Data3; public ulong Data4; }
public unsafe struct _SECURITY_ATTRIBUTES { public uint nLength; public void* lpSecurityDescriptor; public int bInheritHandle; }
public unsafe struct _EXCEPTION_POINTERS { public void* ExceptionRecord, ContextRecord; }
public struct _s__ThrowInfo { public uint attributes; public int pmfnUnwind, pForwardCompat, pCatchableTypeArray; }
