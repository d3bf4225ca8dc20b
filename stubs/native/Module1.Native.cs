// Stand-in for the native parts Module1 was linked with: the C++ runtime's start-up state and
// exit lists, the pfc buffer helpers its teardown code calls, and user32's
// SetLayeredWindowAttributes. Compiled into the component as part of Module1.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct exception { }
}

/// <summary>The runtime's load-time object: its first slot holds the failure-message GCHandle (a StringHandle).</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct LanguageSupport { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct StringHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct HandleSlot { }
internal class ThisModule { }
public class Progress { public enum State { NotStarted, Started, Finished } }
public enum __enative_startup_state { __uninitialized, __initializing, __initialized }

internal partial class Module1
{
	internal static bool initializedPerProcess, initializedNative, nativeStarted;
	internal static int domainCount;
	internal static uint __exit_list_size;
	internal unsafe static void* __onexitend_m, __onexitbegin_m;
	internal static uint __native_dllmain_reason = uint.MaxValue, __native_vcclrit_reason = uint.MaxValue;
	internal static __enative_startup_state __native_startup_state;

	/// <summary>user32: gives the WinForms window of that handle the alpha (flag 2: LWA_ALPHA).</summary>
	internal static int SetLayeredWindowAttributes(int hwnd, uint key, byte alpha, uint flags)
	{
		var form = Control.FromHandle(new IntPtr(hwnd)) as Form;
		if (form == null || (flags & 2) == 0) return 0;
		form.Opacity = alpha / 255.0;
		return 1;
	}

	/// <summary>Default-domain start-up applies in the default domain; native start-up until it ran.</summary>
	internal static bool HasPerProcess() => AppDomain.CurrentDomain.IsDefaultAppDomain();
	internal static bool HasNative() => __native_startup_state != __enative_startup_state.__initialized;

	internal static void StartDefaultDomain()
	{
		_initatexit_m();
		__native_startup_state = __enative_startup_state.__initialized;
		initializedPerProcess = initializedNative = nativeStarted = true;
	}

	internal unsafe static void InitializeDomain(LanguageSupport* e)
	{
		if (NeedsInitialization()) InitializeDefaultDomain(e);
		_initatexit_app_domain();
		RegisterUnloadEvents(e);
		domainReady = 1;
	}

	internal unsafe static void UninitializeDefaultDomain() => OnDefaultDomainExit(null);
	internal static void MarkInitialized() => initializedFlag = true;
	internal static bool IsInitialized() => initializedFlag;
	internal static void OnAppDomainExit() => _app_exit_callback();
	internal static void Cleanup1() { }
	internal static void Cleanup3() { }
	internal static void Cleanup2() { }

	/// <summary>Resizes the block whose pointer a buffer keeps at its start.</summary>
	internal unsafe static void SetBufferSize(pfc.ca* e, uint size) => Resize((IntPtr*)e, size);
	internal unsafe static void SetSlotCapacity(pfc.cd* e, uint count) => Resize((IntPtr*)e, count * 4);
	unsafe static void Resize(IntPtr* block, uint size)
	{
		if (size == 0) { if (*block != IntPtr.Zero) Marshal.FreeHGlobal(*block); *block = IntPtr.Zero; }
		else *block = *block == IntPtr.Zero ? Marshal.AllocHGlobal((int)size) : Marshal.ReAllocHGlobal(*block, (IntPtr)size);
	}
	internal static uint GrowCapacity(uint value, uint shift) => value << (int)shift;
	internal unsafe static void DestroyItem(ba* item) => *(int*)item = 0;

	internal unsafe static int _atexit_m(delegate*<void> func) => Append(ref __onexitbegin_m, ref __onexitend_m, __exit_list_size, func);
	internal unsafe static int _atexit_m_appdomain(delegate*<void> func) => Append(ref __onexitbegin_app_domain, ref __onexitend_app_domain, __exit_list_size_app_domain, func);
	internal unsafe static void _exit_callback() => RunExitList(ref __onexitbegin_m, ref __onexitend_m);
	internal unsafe static void _app_exit_callback() => RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);

	unsafe static int Append(ref void* begin, ref void* end, uint size, delegate*<void> func)
	{
		if (begin == null || (byte*)end - (byte*)begin >= Math.Min(size * sizeof(void*), 128)) return -1;
		*(void**)end = func;
		end = (void**)end + 1;
		return 0;
	}

	/// <summary>Runs the registered functions last first, then frees the list.</summary>
	unsafe static void RunExitList(ref void* begin, ref void* end)
	{
		if (begin == null) return;
		for (var p = (void**)end - 1; p >= (void**)begin; p--) ((delegate*<void>)*p)();
		Marshal.FreeHGlobal((IntPtr)begin);
		begin = end = null;
	}
}
