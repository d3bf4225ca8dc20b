/*
 * Manages loading and unloading of a C++ module's managed state, plus helpers over raw native
 * memory. InitializeLanguageSupport raises domainCount and keeps a failure message in a GCHandle
 * held in a LanguageSupport block, reporting that message if InitializeDomain throws.
 * CleanupAfterFailure and OnDomainUnload lower the count, and whichever of them brings it to zero
 * runs UninitializeDefaultDomain. Exit lists are allocated once EnsureInitialized succeeds, and
 * the RegisterCleanup methods add entries to them. Other members grow, shrink, swap and destroy
 * 4-byte slots and buffers at fixed offsets, close event handles, return fixed answers to client
 * queries and pass settings streams to cfg_var.
 */
using foo_prettypop;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Threading;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// Gate for OnDomainUnload: the first call swaps this from 0 to 1 with Interlocked.Exchange,
	/// and every later call sees 1 and skips the unload work until ResetUnloadHandled writes 0
	/// again.
	/// </summary>
	[FixedAddressValueType]
	internal static int unloadHandled;

	/// <summary>
	/// Cleared to state 0 by ResetFirstProgress; secondProgress, thirdProgress and fourthProgress
	/// below each have a reset method of the same form.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State firstProgress;

	/// <summary>
	/// Written only by ResetInitializedFlag, which sets it back to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool initializedFlag;

	[FixedAddressValueType]
	internal static Progress.State secondProgress;

	/// <summary>
	/// OnDomainUnload does nothing at all while this is 0, so unload events arriving before it is
	/// set are ignored; ResetDomainReady returns it to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int domainReady;

	[FixedAddressValueType]
	internal static Progress.State thirdProgress;

	[FixedAddressValueType]
	internal static Progress.State fourthProgress;

	/// <summary>
	/// Set to 32 by _initatexit_app_domain at the same moment the 128-byte appdomain exit block is
	/// allocated.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal static HandleSlot handleSlot;

	/// <summary>
	/// After _initatexit_app_domain, both this and __onexitend_app_domain point at the start of the
	/// new block, which marks the appdomain exit list as empty.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static void* __onexitend_app_domain;

	/// <summary>
	/// The extern members from here on carry MethodImplOptions.Unmanaged, so their bodies are
	/// native code, and SuppressUnmanagedCodeSecurity removes the runtime's security stack walk on
	/// each call into them.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _getFiberPtrId();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ReportLoadFailure(string p0, Exception p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ReportLoadFailure(string p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ReportFailure();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ReportCleanupFailure(Exception p0, Exception p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void RegisterUnloadHandler(EventHandler p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void terminate();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* @new(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ReadObject(foobar2000_io.stream_reader* p0, void* p1, uint p2, foobar2000_io.abort_callback* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe ulong SkipBytes(foobar2000_io.stream_reader* p0, ulong p1, foobar2000_io.abort_callback* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SkipObject(foobar2000_io.stream_reader* p0, ulong p1, foobar2000_io.abort_callback* p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxDetectRethrow(void* p0);

	/// <summary>
	/// CloseEvent and CloseAbortEvent call this only after checking that the stored handle is not
	/// null.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CloseHandle(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe HMONITOR__* MonitorFromPoint(tagPOINT p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int TrackPopupMenu(HMENU__* p0, uint p1, int p2, int p3, int p4, HWND__* p5, tagRECT* p6);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int IsIconic(HWND__* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* realloc(void* p0, uint p1);

	/// <summary>
	/// The three TryExpand helpers call this and treat a null result as failure to resize the block
	/// in place.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _expand(void* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* CreateEventW(_SECURITY_ATTRIBUTES* p0, int p1, int p2, char* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void CompileTitleFormat(titleformat_compiler* p0, bi* p1, sbyte* p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe HWND__* SetParent(HWND__* p0, HWND__* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int _purecall();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void SetLastError(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetLastError();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void PrepareMenu(HMENU__* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool FormatGuid(_GUID* p0, aw* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool ParseGuid(sbyte* p0, _GUID* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void PrintText(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void PrintSecondaryText(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ReleaseObject(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* QueryService(_GUID* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool AppendData(aw* p0, void* p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetBlockSize(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint FindText(sbyte* p0, sbyte* p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint FindText(sbyte* p0, sbyte p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SortItems(pfc.sort_callback* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint ConvertToWide(sbyte* p0, uint p1, char* p2, uint p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetWideLength(char* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SortItemsStable(pfc.sort_callback* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ReorderItems(pfc.reorder_callback* p0, uint* p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe pfc.format_uint* FormatUnsigned(pfc.format_uint* p0, ulong p1, uint p2, uint p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetWindowLongW(HWND__* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void BuildContextMenu(HMENU__* p0, contextmenu_node* p1, int p2, int p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ShowContextMenu(HWND__* p0, pfc.bg* p1, tagPOINT* p2, uint p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool ExecuteMenuCommand(contextmenu_manager* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int uFormatSystemErrorMessage(pfc.string_base* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int SetWindowLongW(HWND__* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool GetPageText(preferences_page* p0, pfc.string_base* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _TrackMouseEvent(tagTRACKMOUSEEVENT* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetCursorPos(tagPOINT* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int SetLayeredWindowAttributes(HWND__* p0, uint p1, byte p2, uint p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int ShowWindow(HWND__* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe HMENU__* CreatePopupMenu();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* malloc(uint p0);

	/// <summary>
	/// Reached through FreeBlock, FreeStringBlock and FreeListBlock, each of which passes its
	/// pointer straight through.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void free(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int DestroyMenu(HMENU__* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void WriteConfigString(cfg_string* p0, foobar2000_io.stream_writer* p1, foobar2000_io.abort_callback* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ReadConfigString(cfg_string* p0, foobar2000_io.stream_reader* p1, uint p2, foobar2000_io.abort_callback* p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* ConstructException(std.exception* p0, std.exception* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* ConstructException(std.exception* p0, sbyte** p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* ConstructException(std.exception* p0, sbyte** p1);

	/// <summary>
	/// Every Destroy...Exception helper in this class casts its argument to std.exception* and ends
	/// up here.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DestroyException(std.exception* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* GetExceptionMessage(std.exception* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetMonitorInfoW(HMONITOR__* p0, tagMONITORINFO* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int MoveWindow(HWND__* p0, int p1, int p2, int p3, int p4, int p5);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CoInitializeEx(void* p0, uint p1);

	/// <summary>
	/// Hands the stream and abort callback unchanged to cfg_var.read_all; ReadClientSettings
	/// forwards to this method.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public static unsafe void ReadSettings(foobar2000_io.stream_reader* p0, foobar2000_io.abort_callback* p1) { cfg_var.read_all(p0, p1); }

	/// <summary>
	/// Hands the stream and abort callback unchanged to cfg_var.write_all; WriteClientSettings
	/// forwards to this method.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public static unsafe void WriteSettings(foobar2000_io.stream_writer* p0, foobar2000_io.abort_callback* p1) { cfg_var.write_all(p0, p1); }

	/// <summary>
	/// Answers true when the dllmain reason is still uint.MaxValue, or when the vcclrit reason
	/// holds anything other than uint.MaxValue; only the remaining case looks at the dllmain
	/// reason's value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeToInitialize()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		// Here the dllmain reason is real and the vcclrit reason is uint.MaxValue: a reason of 0
		// or 1 gives false, while a reason of 2 gives true.
		return __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
	}

	/// <summary>
	/// Does not read cookie and returns 0 on every call; the only other step is a GC.KeepAlive on a
	/// constant.
	/// </summary>
	internal unsafe static int KeepAliveCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// This returns true when HasPerProcess() holds and initializedPerProcess is still false, or
	/// when HasNative() holds, initializedNative is false and the startup state is 0.
	/// OnDefaultDomainExit clears initializedPerProcess and initializedNative and resets the state,
	/// which lets this answer true again later.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		return (HasPerProcess() && !initializedPerProcess) || (HasNative() && !initializedNative && __native_startup_state == 0);
	}

	/// <summary>
	/// With domainReady back at 0, OnDomainUnload ignores unload events until the field is set
	/// again.
	/// </summary>
	internal static void ResetDomainReady()
	{
		domainReady = 0;
	}

	/// <summary>
	/// Writing 0 lets the next OnDomainUnload call win its Interlocked.Exchange and run the unload
	/// work once more.
	/// </summary>
	internal static void ResetUnloadHandled()
	{
		unloadHandled = 0;
	}

	internal static void ResetInitializedFlag()
	{
		initializedFlag = false;
	}

	/// <summary>
	/// Each progress reset stores state 0, which is also the value a static field holds before
	/// anything writes to it.
	/// </summary>
	internal static void ResetThirdProgress()
	{
		thirdProgress = (Progress.State)0;
	}

	internal static void ResetSecondProgress()
	{
		secondProgress = (Progress.State)0;
	}

	internal static void ResetFourthProgress()
	{
		fourthProgress = (Progress.State)0;
	}

	internal static void ResetFirstProgress()
	{
		firstProgress = (Progress.State)0;
	}

	/// <summary>
	/// The message is set before StartDefaultDomain runs, so if StartDefaultDomain throws,
	/// GetFailureMessage on this e names this phase.
	/// </summary>
	internal unsafe static void InitializeDefaultDomain(LanguageSupport* e)
	{
		SetFailureMessage((StringHandle*)e, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		StartDefaultDomain();
	}

	/// <summary>
	/// The message is stored before RegisterUnloadHandler runs, so if registration throws,
	/// GetFailureMessage on e names this phase. OnDomainUnload is the handler being registered.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void RegisterUnloadEvents(LanguageSupport* e)
	{
		SetFailureMessage((StringHandle*)e, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUnloadHandler(new EventHandler(OnDomainUnload));
	}

	/// <summary>
	/// CleanupAfterFailure calls the app exit callback through this method, while OnDomainUnload
	/// calls _app_exit_callback directly.
	/// </summary>
	internal static void InvokeAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// _cexit runs only when nativeStarted is set, and it is followed by a reset of the startup
	/// state to 0 and nativeStarted to false, so a later load goes through native startup again.
	/// initializedPerProcess and initializedNative are cleared whether or not _cexit ran.
	/// </summary>
	internal unsafe static int OnDefaultDomainExit(void* cookie)
	{
		// The exit callback runs first, while initializedPerProcess and initializedNative still
		// hold their old values.
		_exit_callback();
		initializedPerProcess = false;
		if (nativeStarted)
		{
			_cexit();
			__native_startup_state = (__enative_startup_state)0;
			nativeStarted = false;
		}
		initializedNative = false;
		return 0;
	}

	/// <summary>
	/// This runs only after domainReady is set. Interlocked.Exchange lets just the first caller
	/// through, so a repeated unload event cannot decrement domainCount twice.
	/// </summary>
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnDomainUnload(object source, EventArgs arguments)
	{
		if (domainReady != 0)
		{
			if (Interlocked.Exchange(ref unloadHandled, 1) == 0)
			{
				// The decrement is taken before _app_exit_callback runs. UninitializeDefaultDomain
				// runs only in the call that brought domainCount to zero, so when several holders
				// exist, only the last one to leave reaches it.
				bool zeroCount = Interlocked.Decrement(ref domainCount) == 0;
				// This runs on the first unload event whether or not the count reached zero; only
				// UninitializeDefaultDomain depends on zeroCount.
				_app_exit_callback();
				if (zeroCount)
				{
					UninitializeDefaultDomain();
				}
			}
		}
	}

	/// <summary>
	/// This undoes one increment of domainCount made by InitializeLanguageSupport and runs the app
	/// exit callback. UninitializeDefaultDomain runs only when the count drops to zero. Any
	/// exception raised here is reported together with the load failure that caused the cleanup,
	/// rather than replacing it.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void CleanupAfterFailure(LanguageSupport* e, Exception innerException)
	{
		try
		{
			bool zeroCount = Interlocked.Decrement(ref domainCount) == 0;
			InvokeAppExitCallback();
			if (zeroCount)
			{
				UninitializeDefaultDomain();
			}
		}
		catch (Exception ex)
		{
			// The cleanup exception is passed along with innerException, the load failure that
			// triggered cleanup, so neither is lost.
			ReportCleanupFailure(innerException, ex);
		}
		catch
		{
			// This catch receives thrown objects that are not Exception instances, so there is no
			// cleanup exception to pass and null is reported in its place.
			ReportCleanupFailure(innerException, null);
		}
	}

	/// <summary>
	/// The failure text is set before any work, so a throw anywhere in InitializeDomain is reported
	/// with a message read back from e.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void InitializeLanguageSupport(LanguageSupport* e)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetFailureMessage((StringHandle*)e, "The C++ module failed to load.\n");
			// The increment sits in the finally of an empty try inside a constrained region, so it
			// cannot be split from setting flag by a thread abort. flag is true only when
			// domainCount was really raised, and only then does the catch undo it through
			// CleanupAfterFailure.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref domainCount);
				flag = true;
			}
			// InitializeDomain runs only after domainCount has been raised, so any exception it
			// throws reaches the catches below with flag already true.
			InitializeDomain(e);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				CleanupAfterFailure(e, ex);
			}
			// The reported text is whatever e held when the throw happened, so a phase method that
			// set its own message, such as InitializeDefaultDomain or RegisterUnloadEvents,
			// replaces the generic one set at the start.
			ReportLoadFailure(GetFailureMessage((StringHandle*)e), ex);
		}
		catch
		{
			if (flag)
			{
				CleanupAfterFailure(e, null);
			}
			// Non-Exception throws get the same report, with null in place of an exception object.
			ReportLoadFailure(GetFailureMessage((StringHandle*)e), (Exception)null);
		}
	}

	/// <summary>
	/// Gives the LanguageSupport block a live GCHandle in its first 4 bytes; this must run before
	/// SetFailureMessage or GetFailureMessage read that handle. Returns e itself.
	/// </summary>
	internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* e)
	{
		AllocateHandle((StringHandle*)e);
		return e;
	}

	/// <summary>
	/// Frees the handle made by ConstructLanguageSupport; the message helpers must not be used on e
	/// after this.
	/// </summary>
	internal unsafe static void DestructLanguageSupport(LanguageSupport* e)
	{
		FreeHandle((StringHandle*)e);
	}

	/// <summary>
	/// Allocates a normal GCHandle whose target is null and writes its value into the first 4 bytes
	/// of e; SetFailureMessage later swaps in the actual string.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static StringHandle* AllocateHandle(StringHandle* e)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)e = (int)value;
		return e;
	}

	/// <summary>
	/// Frees the handle named by the first 4 bytes and then writes 0, so the slot no longer names
	/// any handle.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(StringHandle* e)
	{
		IntPtr value = new IntPtr(*(int*)e);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)e = 0;
	}

	/// <summary>
	/// Changes the target of the existing handle rather than allocating a new one, so repeated
	/// calls during loading leave a single handle holding the latest message. Returns e unchanged.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static StringHandle* SetFailureMessage(StringHandle* e, string t)
	{
		IntPtr value = new IntPtr(*(int*)e);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = t;
		return e;
	}

	/// <summary>
	/// Yields null if no message was stored since AllocateHandle, because the handle is created
	/// with a null target.
	/// </summary>
	internal unsafe static string GetFailureMessage(StringHandle* e)
	{
		IntPtr value = new IntPtr(*(int*)e);
		GCHandle gCHandle = (GCHandle)value;
		return (string)gCHandle.Target;
	}

	/// <summary>
	/// Adds OnAppDomainExit to the appdomain exit list through _atexit_m_appdomain.
	/// </summary>
	internal unsafe static void RegisterAppDomainExit()
	{
		_atexit_m_appdomain(&OnAppDomainExit);
	}

	/// <summary>
	/// MarkInitialized runs only when IsInitialized() reports false. The return is a second
	/// IsInitialized() call, so a MarkInitialized that does not take effect shows up as false.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureInitialized()
	{
		if (!IsInitialized())
		{
			MarkInitialized();
		}
		return IsInitialized();
	}

	/// <summary>
	/// Returns 1 only when EnsureInitialized succeeds. In that case a 128-byte block from
	/// Marshal.AllocHGlobal becomes the process exit list, begin and end both point at its start so
	/// the list is empty, and its size is recorded as 32. Otherwise it returns 0 and the list
	/// fields are left as they were.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		if (EnsureInitialized())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_m = (delegate*<void>*)(void*)intPtr;
			__onexitend_m = __onexitbegin_m;
			__exit_list_size = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Sets up the appdomain exit list the same way as _initatexit_m, but it returns 1 even when
	/// EnsureInitialized fails, and in that case no block is allocated.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		if (EnsureInitialized())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)(void*)intPtr;
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// Reads the first 4 bytes of e as a GCHandle value. Zero means no handle and yields null; any
	/// other value is turned into a GCHandle and returned boxed.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ValueType GetHandleValue(HandleSlot* e)
	{
		uint num = (uint)(*(int*)e);
		if (num != 0)
		{
			IntPtr value = new IntPtr(num);
			return (ValueType)GCHandle.FromIntPtr(value);
		}
		return null;
	}

	/// <summary>
	/// Takes the module that contains ThisModule, so tokens passed to ResolveMethodToken are looked
	/// up in this module's metadata.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// The incoming pointer carries a metadata method token rather than a callable address. It is
	/// resolved through this module, and the method's real function pointer is returned in its
	/// place.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodToken(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)(void*)functionPointer;
	}

	/// <summary>
	/// This and the other exception destroyers below do nothing beyond casting to std.exception*
	/// and calling DestroyException.
	/// </summary>
	internal unsafe static void DestroyOverflowException(pfc.exception_overflow* e)
	{
		DestroyException((std.exception*)e);
	}

	internal unsafe static void DestroyBugCheckException(pfc.exception_bug_check* e)
	{
		DestroyException((std.exception*)e);
	}

	/// <summary>
	/// Releases the block with free; FreeStringBlock and FreeListBlock behave the same way.
	/// </summary>
	internal unsafe static void FreeBlock(void* p_block)
	{
		free(p_block);
	}

	/// <summary>
	/// Tries to resize in place. A null block succeeds only for size 0, any non-null block fails
	/// for size 0, and otherwise success means _expand returned non-null. For example, (null, 0)
	/// gives true, (null, 8) gives false, and (p, 0) gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryExpandBlock(void* p_block, uint p_size)
	{
		if (p_block == null)
		{
			return p_size == 0;
		}
		if (p_size == 0)
		{
			return false;
		}
		return _expand(p_block, p_size) != null;
	}

	/// <summary>
	/// The size at offset 4 of the inner buffer is zeroed before SetBufferSize is asked for 0,
	/// matching the shrink order in ResizeStringBuffer.
	/// </summary>
	internal unsafe static void DestroyStringBuffer(pfc.at* e)
	{
		pfc.au* ptr = (pfc.au*)((byte*)e + 4);
		*(int*)((byte*)ptr + 4) = 0;
		SetBufferSize((pfc.ca*)ptr, 0u);
	}

	/// <summary>
	/// Performs the same zero-then-shrink steps as DestroyStringBuffer, with the buffer at e itself
	/// instead of 4 bytes in.
	/// </summary>
	internal unsafe static void DestroyCharBuffer(pfc.au* e)
	{
		*(int*)((byte*)e + 4) = 0;
		SetBufferSize((pfc.ca*)e, 0u);
	}

	/// <summary>
	/// Same steps as DestroyCharBuffer: the size field at offset 4 is cleared, then SetBufferSize
	/// is asked for 0.
	/// </summary>
	internal unsafe static void DestroyConvertBuffer(pfc.stringcvt.av* e)
	{
		*(int*)((byte*)e + 4) = 0;
		SetBufferSize((pfc.ca*)e, 0u);
	}

	/// <summary>
	/// The buffer sits 4 bytes into e, and it is released with the same order as
	/// DestroyStringBuffer.
	/// </summary>
	internal unsafe static void DestroyErrorFormatter(format_win32_error* e)
	{
		pfc.au* ptr = (pfc.au*)((byte*)e + 4);
		*(int*)((byte*)ptr + 4) = 0;
		SetBufferSize((pfc.ca*)ptr, 0u);
	}

	internal unsafe static void DestroyWin32Exception(exception_win32* e)
	{
		DestroyException((std.exception*)e);
	}

	/// <summary>
	/// The handle is read from the first 4 bytes and the slot is zeroed before CloseHandle runs, so
	/// a second call finds 0 and skips the close; a null handle is never passed to CloseHandle.
	/// </summary>
	internal unsafe static void CloseEvent(win32_event* e)
	{
		void* ptr = (void*)(*(int*)e);
		*(int*)e = 0;
		if (ptr != null)
		{
			CloseHandle(ptr);
		}
	}

	internal unsafe static void DestroyServiceNotFoundException(exception_service_not_found* e)
	{
		DestroyException((std.exception*)e);
	}

	internal unsafe static void DestroyServiceDuplicatedException(exception_service_duplicated* e)
	{
		DestroyException((std.exception*)e);
	}

	/// <summary>
	/// Returns the raw handle kept at offset 8; CloseAbortEvent closes and clears this same field.
	/// </summary>
	internal unsafe static void* GetAbortEvent(foobar2000_io.abort_callback_impl* e)
	{
		return (void*)(*(int*)((byte*)e + 8));
	}

	internal unsafe static void DestroyIoException(foobar2000_io.exception_io* e)
	{
		DestroyException((std.exception*)e);
	}

	internal unsafe static void DestroyIoDataException(foobar2000_io.exception_io_data* e)
	{
		DestroyException((std.exception*)e);
	}

	internal unsafe static void DestroyIoDataTruncationException(foobar2000_io.exception_io_data_truncation* e)
	{
		DestroyException((std.exception*)e);
	}

	/// <summary>
	/// Forwards the same address to DestroyHandleListBase.
	/// </summary>
	internal unsafe static void DestroyHandleList(bb* e)
	{
		DestroyHandleListBase((bc*)e);
	}

	/// <summary>
	/// SetArraySize(0) destroys the items while the storage is still in place, and
	/// SetSlotCapacity(0) runs only afterwards. The item list and item array teardowns below use
	/// the same order.
	/// </summary>
	internal unsafe static void DestroyHandleListBase(bc* e)
	{
		pfc.be* ptr = (pfc.be*)((byte*)e + 4);
		SetArraySize((pfc.cd*)ptr, 0u);
		SetSlotCapacity((pfc.cd*)ptr, 0u);
	}

	/// <summary>
	/// Uses the same teardown as DestroyHandleListBase, on the array part 4 bytes into e.
	/// </summary>
	internal unsafe static void DestroyItemList(pfc.bd* e)
	{
		pfc.be* ptr = (pfc.be*)((byte*)e + 4);
		SetArraySize((pfc.cd*)ptr, 0u);
		SetSlotCapacity((pfc.cd*)ptr, 0u);
	}

	internal unsafe static void DestroyItemArray(pfc.ar* e)
	{
		pfc.be* ptr = (pfc.be*)((byte*)e + 4);
		SetArraySize((pfc.cd*)ptr, 0u);
		SetSlotCapacity((pfc.cd*)ptr, 0u);
	}

	/// <summary>
	/// Same read, clear, then close order as CloseEvent, applied to the handle at offset 8.
	/// </summary>
	internal unsafe static void CloseAbortEvent(foobar2000_io.abort_callback_impl* e)
	{
		void* ptr = (void*)(*(int*)((byte*)e + 8));
		*(int*)((byte*)e + 8) = 0;
		if (ptr != null)
		{
			CloseHandle(ptr);
		}
	}

	/// <summary>
	/// Returns one fixed value and never reads e.
	/// </summary>
	internal unsafe static uint GetMainMenuPriority(mainmenu_commands* e)
	{
		return 2147483648u;
	}

	/// <summary>
	/// This method and every other EmptyCleanupNN in this class have empty bodies, so calling them
	/// has no effect.
	/// </summary>
	internal static void EmptyCleanup01()
	{
	}

	internal static void EmptyCleanup02()
	{
	}

	internal static void EmptyCleanup03()
	{
	}

	internal static void EmptyCleanup04()
	{
	}

	internal static void EmptyCleanup05()
	{
	}

	internal static void EmptyCleanup06()
	{
	}

	internal static void EmptyCleanup07()
	{
	}

	internal static void EmptyCleanup08()
	{
	}

	internal static void EmptyCleanup09()
	{
	}

	internal static void EmptyCleanup10()
	{
	}

	internal static void EmptyCleanup11()
	{
	}

	internal static void EmptyCleanup12()
	{
	}

	internal static void EmptyCleanup13()
	{
	}

	internal static void EmptyCleanup14()
	{
	}

	internal static void EmptyCleanup15()
	{
	}

	internal static void EmptyCleanup16()
	{
	}

	internal static void EmptyCleanup17()
	{
	}

	internal static void EmptyCleanup18()
	{
	}

	internal static void EmptyCleanup19()
	{
	}

	internal static void EmptyCleanup20()
	{
	}

	internal static void EmptyCleanup21()
	{
	}

	internal static void EmptyCleanup22()
	{
	}

	internal static void EmptyCleanup23()
	{
	}

	internal static void EmptyCleanup24()
	{
	}

	internal static void EmptyCleanup25()
	{
	}

	internal static void EmptyCleanup26()
	{
	}

	internal static void EmptyCleanup27()
	{
	}

	internal static void EmptyCleanup28()
	{
	}

	internal static void EmptyCleanup29()
	{
	}

	internal static void EmptyCleanup30()
	{
	}

	internal static void EmptyCleanup31()
	{
	}

	internal static void EmptyCleanup32()
	{
	}

	internal static void EmptyCleanup33()
	{
	}

	internal static void EmptyCleanup34()
	{
	}

	internal static void EmptyCleanup35()
	{
	}

	internal static void EmptyCleanup36()
	{
	}

	internal static void EmptyCleanup37()
	{
	}

	internal static void EmptyCleanup38()
	{
	}

	internal static void EmptyCleanup39()
	{
	}

	internal static void EmptyCleanup40()
	{
	}

	internal static void EmptyCleanup41()
	{
	}

	internal static void EmptyCleanup42()
	{
	}

	internal static void EmptyCleanup43()
	{
	}

	internal static void EmptyCleanup44()
	{
	}

	internal static void EmptyCleanup45()
	{
	}

	internal static void EmptyCleanup46()
	{
	}

	internal static void EmptyCleanup47()
	{
	}

	/// <summary>
	/// Adds Cleanup1 to the process exit list through _atexit_m; RegisterCleanup2 and
	/// RegisterCleanup3 follow the same pattern for their own handlers.
	/// </summary>
	internal unsafe static void RegisterCleanup1()
	{
		_atexit_m(&Cleanup1);
	}

	/// <summary>
	/// Clears the size field at offset 4 before SetBufferSize is asked for 0, like the other buffer
	/// destroyers.
	/// </summary>
	internal unsafe static void DestroyWideBuffer(pfc.stringcvt.bk* e)
	{
		*(int*)((byte*)e + 4) = 0;
		SetBufferSize((pfc.ca*)e, 0u);
	}

	internal static void EmptyCleanup48()
	{
	}

	/// <summary>
	/// Returns a fixed flag value no matter which instance e points to.
	/// </summary>
	internal unsafe static uint GetPlayCallbackFlags(play_callback_uitest* e)
	{
		return 502u;
	}

	/// <summary>
	/// This handler and the two that follow ignore all of their arguments and do nothing.
	/// </summary>
	internal unsafe static void OnPlaybackStarting(play_callback_uitest* e, int p_command, [MarshalAs(UnmanagedType.U1)] bool p_paused)
	{
	}

	internal unsafe static void OnPlaybackTime(play_callback_uitest* e, double p_time)
	{
	}

	internal unsafe static void OnVolumeChange(play_callback_uitest* e, float p_new_val)
	{
	}

	/// <summary>
	/// Reports true for every instance.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsConfigAvailable(config_prettypop* e)
	{
		return true;
	}

	internal static void EmptyCleanup49()
	{
	}

	/// <summary>
	/// Reports 4 commands for every instance, and e is not read.
	/// </summary>
	internal unsafe static uint GetCommandCount(menu_item_pp* e)
	{
		return 4u;
	}

	internal static void EmptyCleanup50()
	{
	}

	internal static void EmptyCleanup51()
	{
	}

	/// <summary>
	/// The length is read from offset 16 of e; no other field is consulted.
	/// </summary>
	internal unsafe static uint GetStringLength(pfc.at* e)
	{
		return (uint)(*(int*)((byte*)e + 16));
	}

	/// <summary>
	/// This AddRef/Release pair, like the Second through Fifth pairs below, keeps no reference
	/// count: each call returns 1 and leaves e untouched.
	/// </summary>
	internal unsafe static int AddRefFirst(ay* e)
	{
		return 1;
	}

	internal unsafe static int ReleaseFirst(ay* e)
	{
		return 1;
	}

	/// <summary>
	/// The count lives at offset 8 of e, while the pointer to the slot array sits at offset 4, as
	/// SwapItemAt reads it.
	/// </summary>
	internal unsafe static uint GetItemCount(pfc.ar* e)
	{
		return (uint)(*(int*)((byte*)e + 8));
	}

	/// <summary>
	/// The slot address is the array base from offset 4 plus p_index times 4; for example, base
	/// 0x1000 with index 3 gives 0x100C. That slot's 4-byte value is exchanged with *p_item. The
	/// caller must keep p_index below the item count, because the index is used as given.
	/// </summary>
	internal unsafe static void SwapItemAt(pfc.ar* e, uint p_index, ba* p_item)
	{
		uint* ptr = (uint*)((uint)(*(int*)((byte*)e + 4)) + p_index * 4);
		uint num = (uint)(*(int*)ptr);
		*(int*)ptr = (int)(*(int*)p_item);
		*(int*)p_item = (int)num;
	}

	/// <summary>
	/// Stores p_val at offset 24, the same field GetIntValue reads, and returns p_val unchanged.
	/// </summary>
	internal unsafe static int SetIntValue(cfg_int* e, int p_val)
	{
		*(int*)((byte*)e + 24) = p_val;
		return p_val;
	}

	internal unsafe static int GetIntValue(cfg_int* e)
	{
		return *(int*)((byte*)e + 24);
	}

	/// <summary>
	/// Reads the float kept at offset 24 of e.
	/// </summary>
	internal unsafe static float GetFloatValue(cfg_float* e)
	{
		return *(float*)((byte*)e + 24);
	}

	/// <summary>
	/// Performs the same free-then-zero steps as FreeHandle, on a GetItHandle slot.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeGetItHandle(GetItHandle* e)
	{
		IntPtr value = new IntPtr(*(int*)e);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)e = 0;
	}

	/// <summary>
	/// A null target comes back as null. A target that is not a GetItClass makes the cast throw
	/// InvalidCastException.
	/// </summary>
	internal unsafe static GetItClass GetGetItTarget(GetItHandle* e)
	{
		IntPtr value = new IntPtr(*(int*)e);
		GCHandle gCHandle = (GCHandle)value;
		return (GetItClass)gCHandle.Target;
	}

	internal unsafe static int AddRefSecond(bo* e)
	{
		return 1;
	}

	internal unsafe static int ReleaseSecond(bo* e)
	{
		return 1;
	}

	internal unsafe static int AddRefThird(bs* e)
	{
		return 1;
	}

	internal unsafe static int ReleaseThird(bs* e)
	{
		return 1;
	}

	internal unsafe static int AddRefFourth(bv* e)
	{
		return 1;
	}

	internal unsafe static int ReleaseFourth(bv* e)
	{
		return 1;
	}

	internal unsafe static int AddRefFifth(bz* e)
	{
		return 1;
	}

	internal unsafe static int ReleaseFifth(bz* e)
	{
		return 1;
	}

	/// <summary>
	/// The current size is the field at offset 8 of e, which is the same field the branches below
	/// write at inner offset 4 (4 + 4). If it is below s, the buffer grows to s + 16. If it is more
	/// than 32 above s, it shrinks to exactly s. Anything in between is left alone.
	/// </summary>
	internal unsafe static void ResizeStringBuffer(pfc.at* e, uint s)
	{
		uint num = (uint)(*(int*)((byte*)e + 8));
		if (num < s)
		{
			// Growth adds 16 units of headroom. For example, with 10 held and s = 20, the new size
			// is 36.
			uint num2 = s + 16;
			pfc.au* ptr = (pfc.au*)((byte*)e + 4);
			// When the new value exceeds the field at inner offset 8, SetBufferSize runs before the
			// size field is written; otherwise the size is written first. The shrink branch at the
			// end keeps the same ordering.
			if (num2 > (uint)(*(int*)((byte*)ptr + 8)))
			{
				SetBufferSize((pfc.ca*)ptr, num2);
				*(int*)((byte*)ptr + 4) = (int)num2;
			}
			else
			{
				*(int*)((byte*)ptr + 4) = (int)num2;
				SetBufferSize((pfc.ca*)ptr, num2);
			}
			return;
		}
		// A size up to 32 above s is kept as it is. With s = 50, a size of 60 or 82 stays, but 83
		// shrinks to 50.
		if (num <= s + 32)
		{
			return;
		}
		pfc.au* ptr2 = (pfc.au*)((byte*)e + 4);
		if (s > (uint)(*(int*)((byte*)ptr2 + 8)))
		{
			SetBufferSize((pfc.ca*)ptr2, s);
			*(int*)((byte*)ptr2 + 4) = (int)s;
		}
		else
		{
			*(int*)((byte*)ptr2 + 4) = (int)s;
			SetBufferSize((pfc.ca*)ptr2, s);
		}
	}

	/// <summary>
	/// Capacity is read from offset 8, and a capacity of zero is treated as 1 so the growth loop
	/// below can leave zero. The growth loop applies GrowCapacity(num, 1) until the capacity
	/// reaches p_size. The shrink loop then halves the capacity while a quarter of it still exceeds
	/// p_size. For example, capacity 64 with p_size 10 goes to 32 and stops, because 32 &gt;&gt; 2
	/// = 8 is not above 10.
	/// </summary>
	internal unsafe static void ResizeArray(pfc.bf* e, uint p_size)
	{
		uint num = (uint)(*(int*)((byte*)e + 8));
		if (num == 0)
		{
			num = 1u;
		}
		// Because num is at least 1 by now, a p_size of 0 never enters the growth loop; how many
		// steps growth takes depends only on GrowCapacity.
		if (num < p_size)
		{
			do
			{
				num = GrowCapacity(num, 1u);
			}
			while (num < p_size);
		}
		// With p_size 0, halving continues until num >> 2 is 0. For example, starting at 64 the
		// loop passes through 32, 16, 8 and 4 and stops at 2.
		if (num >> 2 > p_size)
		{
			do
			{
				num >>= 1;
			}
			while (num >> 2 > p_size);
		}
		// SetArraySize reads and writes the 4-byte slots up to the larger of the old and new
		// counts. So SetSlotCapacity runs before it when the capacity grows and after it when the
		// capacity stays or shrinks. Either way, every slot touched while changing the count lies
		// within the capacity in effect at that moment.
		if (num > (uint)(*(int*)((byte*)e + 8)))
		{
			SetSlotCapacity((pfc.cd*)e, num);
			SetArraySize((pfc.cd*)e, p_size);
		}
		else
		{
			SetArraySize((pfc.cd*)e, p_size);
			SetSlotCapacity((pfc.cd*)e, num);
		}
	}

	/// <summary>
	/// The slot array base is at offset 0 of e and the count at offset 4. Growing zeroes each new
	/// 4-byte slot and raises the count by one per slot. Shrinking destroys the tail from index
	/// p_size with DestroyItems and then stores the new count; for example, going from 5 to 2
	/// destroys slots 2, 3 and 4. An equal size does nothing.
	/// </summary>
	internal unsafe static void SetArraySize(pfc.cd* e, uint p_size)
	{
		uint num = (uint)(*(int*)((byte*)e + 4));
		if (p_size > num)
		{
			do
			{
				ba* item = (ba*)(*(int*)((byte*)e + 4) * 4 + *(int*)e);
				// A slot address of null is not written, but the count still goes up for it.
				if (item != null)
				{
					*(int*)item = 0;
				}
				*(int*)((byte*)e + 4) = *(int*)((byte*)e + 4) + 1;
			}
			while ((uint)(*(int*)((byte*)e + 4)) < p_size);
		}
		else if (p_size < num)
		{
			DestroyItems((ba*)((int)(p_size * 4) + *(int*)e), num - p_size);
			*(int*)((byte*)e + 4) = (int)p_size;
		}
	}

	/// <summary>
	/// This and the other Cast methods below return the same address under another pointer type,
	/// with no offset applied.
	/// </summary>
	internal unsafe static cb* CastMetadbHandle(metadb_handle* p_source)
	{
		return (cb*)p_source;
	}

	/// <summary>
	/// Exchanges the 4-byte values of two slots. Passing the same slot twice leaves its value
	/// unchanged.
	/// </summary>
	internal unsafe static void SwapItems(ba* p_item1, ba* p_item2)
	{
		uint num = (uint)(*(int*)p_item1);
		*(int*)p_item1 = (int)(*(int*)p_item2);
		*(int*)p_item2 = (int)num;
	}

	internal unsafe static ce* CastContextMenuManager(contextmenu_manager* p_source)
	{
		return (ce*)p_source;
	}

	internal unsafe static cf* CastTitleformatCompiler(titleformat_compiler* p_source)
	{
		return (cf*)p_source;
	}

	internal unsafe static ch* CastMessageLoop(message_loop* p_source)
	{
		return (ch*)p_source;
	}

	internal unsafe static ck* CastAlbumArtData(album_art_data* p_source)
	{
		return (ck*)p_source;
	}

	internal unsafe static cm* CastPlaybackControl(playback_control* p_source)
	{
		return (cm*)p_source;
	}

	internal unsafe static cp* CastAlbumArtManagerInstance(album_art_manager_instance* p_source)
	{
		return (cp*)p_source;
	}

	internal unsafe static cq* CastAlbumArtManager(album_art_manager* p_source)
	{
		return (cq*)p_source;
	}

	/// <summary>
	/// A zero count touches nothing. Otherwise DestroyItem runs on each 4-byte slot in turn,
	/// starting at p_items.
	/// </summary>
	internal unsafe static void DestroyItems(ba* p_items, uint p_count)
	{
		ba* ptr = p_items;
		uint num = p_count;
		if (p_count != 0)
		{
			do
			{
				DestroyItem(ptr);
				ptr = (ba*)((byte*)ptr + 4);
				num--;
			}
			while (num != 0);
		}
	}

	internal unsafe static void FreeStringBlock(void* p_block)
	{
		free(p_block);
	}

	/// <summary>
	/// Follows the same rules as TryExpandBlock: a null block succeeds only for size 0, and size 0
	/// on a real block fails.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryExpandStringBlock(void* p_block, uint p_size)
	{
		if (p_block == null)
		{
			return p_size == 0;
		}
		if (p_size == 0)
		{
			return false;
		}
		return _expand(p_block, p_size) != null;
	}

	internal unsafe static ch* CastMessageLoopSecond(message_loop* p_source)
	{
		return (ch*)p_source;
	}

	internal unsafe static void FreeListBlock(void* p_block)
	{
		free(p_block);
	}

	/// <summary>
	/// Follows the same rules as TryExpandBlock.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryExpandListBlock(void* p_block, uint p_size)
	{
		if (p_block == null)
		{
			return p_size == 0;
		}
		if (p_size == 0)
		{
			return false;
		}
		return _expand(p_block, p_size) != null;
	}

	internal unsafe static ch* CastMessageLoopThird(message_loop* p_source)
	{
		return (ch*)p_source;
	}

	/// <summary>
	/// Adds Cleanup2 to the process exit list through _atexit_m.
	/// </summary>
	internal unsafe static void RegisterCleanup2()
	{
		_atexit_m(&Cleanup2);
	}

	internal unsafe static void RegisterCleanup3()
	{
		_atexit_m(&Cleanup3);
	}

	/// <summary>
	/// Returns the value last stored by SetEnabled.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsEnabled()
	{
		return servicesEnabled;
	}

	/// <summary>
	/// Returns a fixed number, and e is ignored.
	/// </summary>
	internal unsafe static uint GetClientVersion(foobar2000_client_impl* e)
	{
		return 73u;
	}

	/// <summary>
	/// Every client instance gets the same shared serviceFactories head; e is not read.
	/// </summary>
	internal unsafe static service_factory_base* GetServiceFactoryList(foobar2000_client_impl* e)
	{
		return serviceFactories;
	}

	/// <summary>
	/// Ignores e and forwards to WriteSettings, which hands the stream to cfg_var.write_all.
	/// </summary>
	internal unsafe static void WriteClientSettings(foobar2000_client_impl* e, foobar2000_io.stream_writer* p_stream, foobar2000_io.abort_callback* p_abort)
	{
		WriteSettings(p_stream, p_abort);
	}

	/// <summary>
	/// Ignores e and forwards to ReadSettings, which hands the stream to cfg_var.read_all.
	/// </summary>
	internal unsafe static void ReadClientSettings(foobar2000_client_impl* e, foobar2000_io.stream_reader* p_stream, foobar2000_io.abort_callback* p_abort)
	{
		ReadSettings(p_stream, p_abort);
	}

	/// <summary>
	/// everEnabled is only ever set to true here, so once any call passes true it stays set even
	/// after a later false. servicesEnabled always follows the latest value.
	/// </summary>
	internal unsafe static void SetEnabled(foobar2000_client_impl* e, [MarshalAs(UnmanagedType.U1)] bool val)
	{
		if (val)
		{
			everEnabled = true;
		}
		servicesEnabled = val;
	}

	/// <summary>
	/// Returns false for every instance.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool QueryFlag(foobar2000_client_impl* e)
	{
		return false;
	}

	/// <summary>
	/// Registers EmptyExitHandler, whose body is empty, on the process exit list through _atexit_m.
	/// </summary>
	internal unsafe static void RegisterCleanup4()
	{
		_atexit_m(&EmptyExitHandler);
	}

	internal static void EmptyExitHandler()
	{
	}
}
