// Stand-in for the music player that loads the component: a small WinForms program with a
// playlist (tab-separated, a header row naming the fields, `path` locating each track), simulated
// playback, a Preferences window hosting the component's pages, a menu with its commands, and
// the services a component calls (playback control, title format, album art, context commands,
// main window). It loads the component through its export only, and stores the component's
// settings in the profile folder at exit. Every event and command it performs is printed.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

public unsafe class Player : Form
{
	public static Player Current;
	public List<Dictionary<string, string>> Tracks = new List<Dictionary<string, string>>();
	public int Playing = -1;
	public bool Paused;
	/// <summary>Kept by the player too: without a window manager the window state stays Normal.</summary>
	public bool Minimized;
	public ListBox PlaylistBox = new ListBox();
	public ToolStripMenuItem ComponentMenu = new ToolStripMenuItem("Components");
	public TextBox TagText = new TextBox();
	public uint ClientVersion;
	readonly string playlistDir, profileDir;
	readonly List<IntPtr> handles = new List<IntPtr>();
	readonly Timer clock = new Timer { Interval = 1000 };
	double time;
	foobar2000_api* api;
	foobar2000_client_impl* client;
	public List<IntPtr> Callbacks = new List<IntPtr>(), Pages = new List<IntPtr>(), Menus = new List<IntPtr>();

	public Player(string playlist, string profile)
	{
		Current = this;
		playlistDir = Path.GetDirectoryName(Path.GetFullPath(playlist));
		profileDir = profile;
		string[] rows = File.ReadAllLines(playlist);
		string[] fields = rows[0].Split('\t');
		foreach (string row in rows.Skip(1).Where(r => r.Trim() != ""))
		{
			string[] values = row.Split('\t');
			var track = new Dictionary<string, string>();
			for (int i = 0; i < fields.Length && i < values.Length; i++) if (values[i] != "") track[fields[i]] = values[i];
			var h = (metadb_handle*)Marshal.AllocHGlobal(sizeof(metadb_handle));
			h->index = Tracks.Count;
			handles.Add((IntPtr)h);
			Tracks.Add(track);
			PlaylistBox.Items.Add(Format(track, "%artist% - %title%"));
		}
		BuildWindow();
		clock.Tick += (s, e) => { time += 1; Send(play_callback.flag_on_playback_time, cb => ((delegate*<play_callback*, double, void>)cb->on_playback_time)(cb, time)); };
	}

	void BuildWindow()
	{
		Text = "Player";
		ClientSize = new Size(560, 320);
		var menu = new MenuStrip();
		ComponentMenu.DropDownOpening += (s, e) => FillComponentMenu();
		menu.Items.Add(new ToolStripMenuItem("File", null, new ToolStripMenuItem("Exit", null, (s, e) => Close())));
		menu.Items.Add(ComponentMenu);
		var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 64 };
		void Add(string label, Action action) { var b = new Button { Text = label, AutoSize = true }; b.Click += (s, e) => action(); buttons.Controls.Add(b); }
		Add("Play", () => Play(Math.Max(0, PlaylistBox.SelectedIndex)));
		Add("Pause", Pause);
		Add("Stop", () => Stop(play_callback.stop_reason_user));
		Add("Previous", Previous);
		Add("Next", Next);
		Add("Preferences", () => ShowPreferences());
		Add("Minimize", Minimize);
		TagText.Width = 140;
		TagText.Text = "title=Live Version";
		buttons.Controls.Add(TagText);
		Add("Dynamic info", () => DynamicInfo(TagText.Text));
		Add("Edit tag", () => EditTag(TagText.Text));
		PlaylistBox.Dock = DockStyle.Fill;
		PlaylistBox.DoubleClick += (s, e) => Play(PlaylistBox.SelectedIndex);
		Controls.Add(PlaylistBox);
		Controls.Add(buttons);
		Controls.Add(menu);
		MainMenuStrip = menu;
		FormClosing += (s, e) => SaveSettings(Store);
		Resize += (s, e) => Minimized |= WindowState == FormWindowState.Minimized;
		Activated += (s, e) => Minimized = WindowState == FormWindowState.Minimized;
	}

	static void Log(string text) => Console.WriteLine("[player] " + text);

	// ---- Loading the component ----

	/// <summary>Finds the export in the assembly, as the player finds a DLL's export by name.</summary>
	public void LoadComponent(string path)
	{
		MethodInfo export = Assembly.LoadFrom(path).GetExportedTypes()
			.Select(t => t.GetMethod("foobar2000_get_interface", BindingFlags.Public | BindingFlags.Static)).First(m => m != null);
		api = (foobar2000_api*)Marshal.AllocHGlobal(sizeof(foobar2000_api));
		api->playback = New<playback_control>();
		api->playback->next_ = (delegate*<void>)&ApiNext;
		api->playback->previous_ = (delegate*<void>)&ApiPrevious;
		api->playback->get_now_playing_ = (delegate*<metadb_handle*>)&ApiNowPlaying;
		api->playback->is_paused_ = (delegate*<bool>)&ApiIsPaused;
		api->titleformat = New<titleformat_compiler>();
		api->titleformat->format_ = (delegate*<metadb_handle*, string, string>)&ApiFormat;
		api->album_art = New<album_art_manager>();
		api->album_art->query_ = (delegate*<metadb_handle*, int, byte[]>)&ApiAlbumArt;
		api->contextmenu = New<contextmenu_manager>();
		api->contextmenu->get_names_ = (delegate*<metadb_handle*, string[]>)&ApiContextNames;
		api->contextmenu->execute_ = (delegate*<metadb_handle*, string, bool>)&ApiContextRun;
		api->ui = New<ui_control>();
		api->ui->is_minimized_ = (delegate*<bool>)&ApiIsMinimized;
		api->ui->activate_ = (delegate*<void>)&ApiActivate;

		client = (foobar2000_client_impl*)(IntPtr)export.Invoke(null, new object[] { (IntPtr)api });
		ClientVersion = ((delegate*<foobar2000_client_impl*, uint>)client->get_version)(client);
		if (ClientVersion != 73)
		{
			Log("component " + path + " has client version " + ClientVersion + ", not 73: not loaded");
			client = null;
			return;
		}
		if (File.Exists(Store)) ReadSettings(Store);
		((delegate*<foobar2000_client_impl*, bool, void>)client->services_init)(client, true);
		var list = ((delegate*<foobar2000_client_impl*, service_factory_base*>)client->get_service_list)(client);
		for (var f = list; f != null; f = f->next)
		{
			if (f->service_class == service_factory_base.class_play_callback) Callbacks.Add((IntPtr)f->instance);
			if (f->service_class == service_factory_base.class_preferences_page) Pages.Add((IntPtr)f->instance);
			if (f->service_class == service_factory_base.class_mainmenu_commands) Menus.Add((IntPtr)f->instance);
		}
		Log("loaded " + Path.GetFileName(path) + ": version " + ClientVersion + ", " + Callbacks.Count + " play callback(s), "
			+ Pages.Count + " preferences page(s), " + Menus.Count + " menu command set(s)");
		FillComponentMenu();
	}

	static T* New<T>() where T : unmanaged { var p = (T*)Marshal.AllocHGlobal(sizeof(T)); *p = default; return p; }

	public string Store => Path.Combine(profileDir, "foo_prettypop.cfg");

	/// <summary>Hands the stored settings back to the client.</summary>
	public void ReadSettings(string store)
	{
		using (var file = File.OpenRead(store))
		{
			var reader = foobar2000_io.stream_reader.create(file);
			((delegate*<foobar2000_client_impl*, foobar2000_io.stream_reader*, foobar2000_io.abort_callback*, void>)client->set_config)(client, reader, null);
			foobar2000_io.stream_reader.destroy(reader);
		}
		Log("settings read from " + store);
	}

	/// <summary>Asks the client for its settings and stores them (in the profile folder at exit).</summary>
	public void SaveSettings(string store)
	{
		if (client == null) return;
		Directory.CreateDirectory(Path.GetDirectoryName(store));
		using (var file = File.Create(store))
		{
			var writer = foobar2000_io.stream_writer.create(file);
			((delegate*<foobar2000_client_impl*, foobar2000_io.stream_writer*, foobar2000_io.abort_callback*, void>)client->get_config)(client, writer, null);
			foobar2000_io.stream_writer.destroy(writer);
		}
		Log("settings stored in " + store);
	}

	// ---- Playback and the play callback ----

	delegate void PlayEvent(play_callback* cb);

	/// <summary>Sends the event to each play callback whose flags ask for it.</summary>
	void Send(uint flag, PlayEvent call)
	{
		foreach (IntPtr p in Callbacks)
		{
			var cb = (play_callback*)p;
			if ((((delegate*<play_callback*, uint>)cb->get_flags)(cb) & flag) != 0) call(cb);
		}
	}

	public metadb_handle* Handle(int index) => (metadb_handle*)handles[index];

	public void Play(int index)
	{
		if (index < 0 || index >= Tracks.Count) return;
		if (Playing >= 0) Stop(play_callback.stop_reason_starting_another);
		Playing = index;
		Paused = false;
		time = 0;
		clock.Start();
		PlaylistBox.SelectedIndex = index;
		Log("new track " + (index + 1) + ": " + Format(Tracks[index], "%artist% - %title%"));
		var h = Handle(index);
		Send(play_callback.flag_on_playback_new_track, cb => ((delegate*<play_callback*, metadb_handle*, void>)cb->on_playback_new_track)(cb, h));
	}

	public void Stop(int reason)
	{
		if (Playing < 0) return;
		Log("stop" + (reason == play_callback.stop_reason_starting_another ? " (starting another)" : ""));
		if (reason != play_callback.stop_reason_starting_another) { Playing = -1; clock.Stop(); }
		Send(play_callback.flag_on_playback_stop, cb => ((delegate*<play_callback*, int, void>)cb->on_playback_stop)(cb, reason));
	}

	public void Pause()
	{
		if (Playing < 0) return;
		Paused = !Paused;
		Log(Paused ? "pause" : "un-pause");
		bool state = Paused;
		Send(play_callback.flag_on_playback_pause, cb => ((delegate*<play_callback*, bool, void>)cb->on_playback_pause)(cb, state));
	}

	public void Next() => Play(Playing < 0 ? 0 : (Playing + 1) % Tracks.Count);
	public void Previous() => Play(Playing <= 0 ? Tracks.Count - 1 : Playing - 1);

	static KeyValuePair<string, string> FieldValue(string text)
	{
		int eq = text.IndexOf('=');
		return eq < 0 ? new KeyValuePair<string, string>("title", text) : new KeyValuePair<string, string>(text.Substring(0, eq).Trim(), text.Substring(eq + 1));
	}

	/// <summary>A stream's new title: "field=value" changes the playing track's field, then both dynamic events go out.</summary>
	public void DynamicInfo(string fieldValue)
	{
		if (Playing < 0) return;
		var fv = FieldValue(fieldValue);
		Tracks[Playing][fv.Key] = fv.Value;
		Log("dynamic info: " + fv.Key + "=" + fv.Value);
		Send(play_callback.flag_on_playback_dynamic_info, cb => ((delegate*<play_callback*, void>)cb->on_playback_dynamic_info)(cb));
		Send(play_callback.flag_on_playback_dynamic_info_track, cb => ((delegate*<play_callback*, void>)cb->on_playback_dynamic_info_track)(cb));
	}

	/// <summary>A tag edit of the playing track: "field=value".</summary>
	public void EditTag(string fieldValue)
	{
		if (Playing < 0) return;
		var fv = FieldValue(fieldValue);
		Tracks[Playing][fv.Key] = fv.Value;
		PlaylistBox.Items[Playing] = Format(Tracks[Playing], "%artist% - %title%");
		Log("tag edited: " + fv.Key + "=" + fv.Value);
		var h = Handle(Playing);
		Send(play_callback.flag_on_playback_edited, cb => ((delegate*<play_callback*, metadb_handle*, void>)cb->on_playback_edited)(cb, h));
	}

	// ---- Preferences and menu commands ----

	/// <summary>Opens the Preferences window; each available page creates itself inside it.</summary>
	public Form ShowPreferences()
	{
		var window = new Form { Text = "Preferences", ClientSize = new Size(520, 480) };
		window.CreateControl();
		window.FormClosed += (s, e) => Log("preferences closed");
		// Every available page is created inside this one window at once, and the title shows the
		// last page's name. foobar2000 instead lists its pages in a tree and creates only the page
		// that is selected.
		foreach (IntPtr p in Pages)
		{
			var page = (preferences_page*)p;
			if (!((delegate*<preferences_page*, bool>)page->is_available)(page)) continue;
			string name = ((delegate*<preferences_page*, string>)page->get_name)(page);
			window.Text = "Preferences: " + name;
			((delegate*<preferences_page*, HWND__*, HWND__*>)page->create)(page, (HWND__*)window.Handle);
			Log("preferences page created: " + name);
		}
		window.Show(this);
		foreach (Control page in window.Controls) window.ClientSize = page.Size;
		return window;
	}

	/// <summary>Lists the component's commands, in their sort priority, with their checked state.</summary>
	public void FillComponentMenu()
	{
		ComponentMenu.DropDownItems.Clear();
		foreach (IntPtr m in Menus.OrderBy(m => ((delegate*<mainmenu_commands*, uint>)((mainmenu_commands*)m)->get_sort_priority)((mainmenu_commands*)m)))
		{
			var commands = (mainmenu_commands*)m;
			uint count = ((delegate*<mainmenu_commands*, uint>)commands->get_command_count)(commands);
			for (uint i = 0; i < count; i++)
			{
				uint index = i;
				string name = ((delegate*<mainmenu_commands*, uint, string>)commands->get_name)(commands, i);
				var item = new ToolStripMenuItem(name) { Checked = ((delegate*<mainmenu_commands*, uint, bool>)commands->is_checked)(commands, i) };
				item.Click += (s, e) => RunCommand(m, index);
				ComponentMenu.DropDownItems.Add(item);
			}
		}
	}

	public void RunCommand(IntPtr m, uint index)
	{
		var commands = (mainmenu_commands*)m;
		Log("command: " + ((delegate*<mainmenu_commands*, uint, string>)commands->get_name)(commands, index));
		((delegate*<mainmenu_commands*, uint, void>)commands->execute)(commands, index);
		FillComponentMenu();
	}

	// ---- The services the component calls ----

	static void ApiNext() { Log("playback: next"); Current.Next(); }
	static void ApiPrevious() { Log("playback: previous"); Current.Previous(); }
	static metadb_handle* ApiNowPlaying() => Current.Playing < 0 ? null : Current.Handle(Current.Playing);
	static bool ApiIsPaused() => Current.Paused;
	static bool ApiIsMinimized() => Current.Minimized;

	public void Minimize()
	{
		Log("main window: minimize");
		Minimized = true;
		WindowState = FormWindowState.Minimized;
	}

	static void ApiActivate()
	{
		Log("main window: activate");
		Current.WindowState = FormWindowState.Normal;
		Current.Minimized = false;
		Current.Activate();
		Current.BringToFront();
	}

	static string ApiFormat(metadb_handle* track, string pattern) => Format(Current.Tracks[track->index], pattern);

	static readonly string[][] ArtFiles = { new[] { "front.jpg", "cover.jpg", "folder.jpg" }, new[] { "back.jpg" }, new[] { "disc.jpg" }, new[] { "artist.jpg" } };

	/// <summary>The image of that kind beside the track's file.</summary>
	static byte[] ApiAlbumArt(metadb_handle* track, int kind)
	{
		string path = Current.Tracks[track->index].TryGetValue("path", out var p) ? p : "";
		string dir = Path.GetDirectoryName(Path.Combine(Current.playlistDir, path));
		// Only image files next to the track's file are looked up, using fixed names for each
		// kind. foobar2000 can also read pictures embedded in the audio file itself.
		string file = ArtFiles[kind].Select(n => Path.Combine(dir, n)).FirstOrDefault(File.Exists);
		return file == null ? null : File.ReadAllBytes(file);
	}

	static readonly string[] ContextCommands = { "Play", "Properties" };

	/// <summary>
	/// Every track gets the same two names here. In foobar2000, the context menu is built from the
	/// commands that its installed components provide.
	/// </summary>
	static string[] ApiContextNames(metadb_handle* track) => ContextCommands;

	static bool ApiContextRun(metadb_handle* track, string name)
	{
		if (track == null || Array.IndexOf(ContextCommands, name) < 0) return false;
		Log("context command: " + name);
		if (name == "Play") Current.Play(track->index);
		else foreach (var field in Current.Tracks[track->index]) Console.WriteLine("  " + field.Key + ": " + field.Value);
		return true;
	}

	/// <summary>
	/// Title formatting: %field% is the row's value ("?" when missing), [...] is dropped when a
	/// field inside it is missing, $tab() is a tab.
	/// </summary>
	public static string Format(Dictionary<string, string> track, string pattern)
	{
		int i = 0;
		return Format(track, pattern, ref i, out _);
	}

	/// <summary>
	/// Only %field%, [...] and $tab() are understood; any other $function or 'quoted' text is
	/// copied through as plain characters. foobar2000's title formatting evaluates these.
	/// </summary>
	static string Format(Dictionary<string, string> track, string pattern, ref int i, out bool missing)
	{
		var text = new StringBuilder();
		missing = false;
		while (i < pattern.Length)
		{
			char ch = pattern[i++];
			if (ch == ']') break;
			if (ch == '%' && pattern.IndexOf('%', i) > 0)
			{
				int end = pattern.IndexOf('%', i);
				string field = pattern.Substring(i, end - i).ToLowerInvariant();
				i = end + 1;
				if (track.TryGetValue(field, out var value)) text.Append(value);
				else { text.Append('?'); missing = true; }
			}
			else if (ch == '[')
			{
				string inner = Format(track, pattern, ref i, out bool innerMissing);
				if (!innerMissing) text.Append(inner);
			}
			else if (ch == '$' && string.CompareOrdinal(pattern, i, "tab()", 0, 5) == 0)
			{
				text.Append('\t');
				i += 5;
			}
			else text.Append(ch);
		}
		return text.ToString();
	}

	[STAThread]
	static void Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.WriteLine("usage: player.exe PLAYLIST.tsv [PROFILE_FOLDER]");
			return;
		}
		Application.EnableVisualStyles();
		var player = new Player(args[0], args.Length > 1 ? args[1] : "profile");
		player.LoadComponent(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "foo_prettypop.dll"));
		player.Shown += (s, e) => player.Play(0);
		Application.Run(player);
	}
}
