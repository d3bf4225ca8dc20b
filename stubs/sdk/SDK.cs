// Stand-in for the player's SDK: the services a component registers (play callback, preferences
// page, main menu commands), the player services it calls, config variables and settings streams.
// Objects are blocks of unmanaged memory; their "virtual" functions are void* slots filled with
// function pointers by whoever implements them, called through the wrappers below.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace foobar2000_io
{
	/// <summary>Reads from the player's stream through a GCHandle kept in the block.</summary>
	public unsafe struct stream_reader
	{
		public IntPtr stream;
		public static stream_reader* create(Stream s) { var r = (stream_reader*)Marshal.AllocHGlobal(sizeof(stream_reader)); r->stream = GCHandle.ToIntPtr(GCHandle.Alloc(s)); return r; }
		/// <summary>Reads up to size bytes; fewer come back only at the end of the stream.</summary>
		public uint read(void* buffer, uint size, abort_callback* abort)
		{
			if (size == 0) return 0;
			var s = (Stream)GCHandle.FromIntPtr(stream).Target;
			var b = new byte[size];
			int n = 0, r;
			while (n < size && (r = s.Read(b, n, (int)size - n)) > 0) n += r;
			Marshal.Copy(b, 0, (IntPtr)buffer, n);
			return (uint)n;
		}
		public static void destroy(stream_reader* r) { GCHandle.FromIntPtr(r->stream).Free(); Marshal.FreeHGlobal((IntPtr)r); }
	}

	public unsafe struct stream_writer
	{
		public IntPtr stream;
		public static stream_writer* create(Stream s) { var w = (stream_writer*)Marshal.AllocHGlobal(sizeof(stream_writer)); w->stream = GCHandle.ToIntPtr(GCHandle.Alloc(s)); return w; }
		public void write(void* buffer, uint size, abort_callback* abort)
		{
			if (size == 0) return;
			var b = new byte[size];
			Marshal.Copy((IntPtr)buffer, b, 0, (int)size);
			((Stream)GCHandle.FromIntPtr(stream).Target).Write(b, 0, (int)size);
		}
		public static void destroy(stream_writer* w) { GCHandle.FromIntPtr(w->stream).Free(); Marshal.FreeHGlobal((IntPtr)w); }
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)] public struct abort_callback { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] public struct abort_callback_impl { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct exception_io { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct exception_io_data { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct exception_io_data_truncation { }
}

/// <summary>The client a component's export hands the player.</summary>
public unsafe struct foobar2000_client_impl
{
	public void* get_version, get_service_list, get_config, set_config, services_init, is_debug;
}

/// <summary>The host's side, handed to the component's export: the player services it may call.</summary>
public unsafe struct foobar2000_api
{
	public playback_control* playback;
	public titleformat_compiler* titleformat;
	public album_art_manager* album_art;
	public contextmenu_manager* contextmenu;
	public ui_control* ui;
}

/// <summary>One entry of a component's service list: its class and the object.</summary>
public unsafe struct service_factory_base
{
	public service_factory_base* next;
	public int service_class;
	public void* instance;
	public const int class_play_callback = 1, class_preferences_page = 2, class_mainmenu_commands = 3;
}

/// <summary>A track of the player; index is the player's own row.</summary>
public struct metadb_handle { public int index; }

/// <summary>Playback events; each slot is called for the events whose flag get_flags sets.</summary>
public unsafe struct play_callback
{
	public void* on_playback_starting, on_playback_new_track, on_playback_stop, on_playback_seek, on_playback_pause,
		on_playback_edited, on_playback_dynamic_info, on_playback_dynamic_info_track, on_playback_time, on_volume_change, get_flags;
	public const uint flag_on_playback_starting = 1, flag_on_playback_new_track = 2, flag_on_playback_stop = 4, flag_on_playback_seek = 8,
		flag_on_playback_pause = 16, flag_on_playback_edited = 32, flag_on_playback_dynamic_info = 64,
		flag_on_playback_dynamic_info_track = 128, flag_on_playback_time = 256, flag_on_volume_change = 512;
	public const int stop_reason_user = 0, stop_reason_eof = 1, stop_reason_starting_another = 2;
}

/// <summary>A page of the player's Preferences window; create builds it inside parent.</summary>
public unsafe struct preferences_page
{
	public void* get_name, is_available, create;
}

/// <summary>Commands the player lists in its main menu.</summary>
public unsafe struct mainmenu_commands
{
	public void* get_command_count, get_name, execute, is_checked, get_sort_priority;
}

// Player services; the player fills the slots.
public unsafe struct playback_control
{
	public void* next_, previous_, get_now_playing_, is_paused_;
	public void next() => ((delegate*<void>)next_)();
	public void previous() => ((delegate*<void>)previous_)();
	/// <summary>The playing track, or null when stopped.</summary>
	public metadb_handle* get_now_playing() => ((delegate*<metadb_handle*>)get_now_playing_)();
	public bool is_paused() => ((delegate*<bool>)is_paused_)();
}

public unsafe struct titleformat_compiler
{
	public void* format_;
	/// <summary>Formats a title-format pattern for the track.</summary>
	public string format(metadb_handle* track, string pattern) => ((delegate*<metadb_handle*, string, string>)format_)(track, pattern);
}

public unsafe struct album_art_manager
{
	public void* query_;
	public const int front_cover = 0, back_cover = 1, disc = 2, artist = 3;
	/// <summary>The image file's bytes of that kind for the track, or null.</summary>
	public byte[] query(metadb_handle* track, int kind) => ((delegate*<metadb_handle*, int, byte[]>)query_)(track, kind);
}

public unsafe struct contextmenu_manager
{
	public void* get_names_, execute_;
	/// <summary>The names of the context commands for the track.</summary>
	public string[] get_names(metadb_handle* track) => ((delegate*<metadb_handle*, string[]>)get_names_)(track);
	/// <summary>Runs the named command on the track; false when there is none of that name.</summary>
	public bool execute(metadb_handle* track, string name) => ((delegate*<metadb_handle*, string, bool>)execute_)(track, name);
}

public unsafe struct ui_control
{
	public void* is_minimized_, activate_;
	public bool is_minimized() => ((delegate*<bool>)is_minimized_)();
	/// <summary>Restores the main window and brings it forward.</summary>
	public void activate() => ((delegate*<void>)activate_)();
}

/// <summary>
/// A config variable: its id, then its value at byte 24. All of them form one list, which the
/// client's get_config/set_config write and read: id, size, data per variable.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 40)]
public unsafe struct cfg_var
{
	[FieldOffset(0)] public cfg_var* next;
	[FieldOffset(8)] public _GUID guid;
	[FieldOffset(24)] public int int_value;
	[FieldOffset(24)] public IntPtr text;
	[FieldOffset(32)] public int kind;
	public static cfg_var* list;

	public static cfg_var* create(uint id, int kind)
	{
		var v = (cfg_var*)Marshal.AllocHGlobal(sizeof(cfg_var));
		*v = default;
		v->guid = new _GUID { Data1 = id, Data2 = 0x5050, Data3 = 0x0707 };
		v->kind = kind;
		v->next = list;
		list = v;
		return v;
	}

	byte[] get_data() => kind == 2 ? System.Text.Encoding.UTF8.GetBytes((string)GCHandle.FromIntPtr(text).Target) : BitConverter.GetBytes(int_value);
	void set_data(byte[] data)
	{
		if (kind == 2) { var h = GCHandle.FromIntPtr(text); h.Target = System.Text.Encoding.UTF8.GetString(data); }
		else if (data.Length == 4) int_value = BitConverter.ToInt32(data, 0);
	}

	public static void write_all(foobar2000_io.stream_writer* stream, foobar2000_io.abort_callback* abort)
	{
		for (var v = list; v != null; v = v->next)
		{
			byte[] data = v->get_data();
			int size = data.Length;
			stream->write(&v->guid, 16, abort);
			stream->write(&size, 4, abort);
			fixed (byte* d = data) stream->write(d, (uint)size, abort);
		}
	}

	/// <summary>Unknown ids are skipped; a truncated entry ends the read, leaving the rest as they were.</summary>
	public static void read_all(foobar2000_io.stream_reader* stream, foobar2000_io.abort_callback* abort)
	{
		_GUID id;
		int size;
		while (stream->read(&id, 16, abort) == 16 && stream->read(&size, 4, abort) == 4 && size >= 0 && size < 1 << 20)
		{
			var data = new byte[size];
			fixed (byte* d = data) if (stream->read(d, (uint)size, abort) != size) return;
			for (var v = list; v != null; v = v->next)
				if (v->guid.Equals(id)) v->set_data(data);
		}
	}
}

/// <summary>An integer config variable.</summary>
[StructLayout(LayoutKind.Explicit, Size = 40)]
public unsafe struct cfg_int
{
	[FieldOffset(24)] public int Value;
	public static cfg_int* create(uint id, int value) { var v = (cfg_int*)cfg_var.create(id, 0); v->Value = value; return v; }
}

/// <summary>A float config variable.</summary>
[StructLayout(LayoutKind.Explicit, Size = 40)]
public unsafe struct cfg_float
{
	[FieldOffset(24)] public float Value;
	public static cfg_float* create(uint id, float value) { var v = (cfg_float*)cfg_var.create(id, 1); v->Value = value; return v; }
}

/// <summary>A text config variable; the text is held through a GCHandle at byte 24.</summary>
[StructLayout(LayoutKind.Explicit, Size = 40)]
public unsafe struct cfg_string
{
	[FieldOffset(24)] IntPtr text;
	public string Value
	{
		get => (string)GCHandle.FromIntPtr(text).Target;
		set { var h = GCHandle.FromIntPtr(text); h.Target = value ?? ""; }
	}
	public static cfg_string* create(uint id, string value)
	{
		var v = (cfg_string*)cfg_var.create(id, 2);
		v->text = GCHandle.ToIntPtr(GCHandle.Alloc(value));
		return v;
	}
}

// Opaque SDK objects the component only passes by pointer.
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct aw { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct bi { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ay { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct ba { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct bb { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct bc { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct bo { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct bs { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct bv { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct bz { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct cb { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ce { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct cf { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ch { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ck { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct cm { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct cp { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct cq { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct album_art_manager_instance { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct album_art_data { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct contextmenu_node { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct message_loop { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct win32_event { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct format_win32_error { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct exception_win32 { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct exception_service_not_found { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct exception_service_duplicated { }
