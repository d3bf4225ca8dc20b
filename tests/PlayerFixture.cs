using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using foo_ui_please;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The player stand-in with the sample playlist, run on its own UI thread as the program runs
/// it, with the component loaded through its export. Each test starts from the defaults.
/// </summary>
public class PlayerFixture : IDisposable
{
	public Player Player;
	List<Dictionary<string, string>> playlist;
	public readonly string Profile = Path.Combine(Path.GetTempPath(), "prettypop-tests-" + Guid.NewGuid().ToString("N"));
	public string Defaults => Path.Combine(Profile, "defaults.cfg");

	public PlayerFixture()
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		var ready = new ManualResetEventSlim();
		var thread = new Thread(() =>
		{
			Player = new Player(Path.Combine(dir, "sample", "playlist.tsv"), Profile);
			Player.LoadComponent(Path.Combine(dir, "foo_prettypop.dll"));
			Player.SaveSettings(Defaults);
			playlist = Player.Tracks.Select(t => new Dictionary<string, string>(t)).ToList();
			Player.Shown += (s, e) => ready.Set();
			Application.Run(Player);
		});
		thread.IsBackground = true;
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		Assert.True(ready.Wait(30000), "the player did not start");
	}

	public void Ui(Action action) => Player.Invoke(action);
	public T Ui<T>(Func<T> func) => (T)Player.Invoke(func);

	/// <summary>Stops playback, closes other windows, hands the default settings back and undoes tag changes.</summary>
	public void Reset()
	{
		Ui(() =>
		{
			Player.Stop(0);
			Player.ComponentMenu.HideDropDown();
			Player.WindowState = FormWindowState.Normal;
			Player.Minimized = false;
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Player && !(f is InfoPopUp)).ToList()) f.Close();
			Player.ReadSettings(Defaults);
			for (int i = 0; i < playlist.Count; i++) Player.Tracks[i] = new Dictionary<string, string>(playlist[i]);
		});
	}

	public InfoPopUp Popup => Ui(() => Application.OpenForms.OfType<InfoPopUp>().FirstOrDefault());
	public bool PopupShown => Ui(() => Popup != null && Popup.Visible);

	/// <summary>Opens the Preferences window and returns the component's page in it.</summary>
	public PrettyPopConfig OpenPage() => Ui(() => Player.ShowPreferences().Controls.OfType<PrettyPopConfig>().Single());

	/// <summary>Waits, letting the UI thread run, until the condition holds.</summary>
	public bool WaitFor(Func<bool> condition, int ms = 8000)
	{
		for (int waited = 0; waited < ms; waited += 25)
		{
			if (Ui(condition)) return true;
			Thread.Sleep(25);
		}
		return false;
	}

	/// <summary>What the player prints while the action runs on its UI thread.</summary>
	public string Output(Action action)
	{
		var printed = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(printed);
		try { Ui(action); } finally { Console.SetOut(console); }
		return printed.ToString();
	}

	/// <summary>Picks the combo item as a user does: the selection, then its commit.</summary>
	public static void Choose(ComboBox combo, int index)
	{
		combo.SelectedIndex = index;
		Raise(combo, "OnSelectionChangeCommitted");
	}

	/// <summary>Moves the track bar as a user does: the value, then its scroll.</summary>
	public static void Slide(TrackBar bar, int value)
	{
		bar.Value = value;
		Raise(bar, "OnScroll");
	}

	static void Raise(Control control, string method) =>
		control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });

	/// <summary>Finds a modal window the UI thread opened, lets the test act on it, then waits for it to close.</summary>
	public void OnModal<T>(Action start, Action<T> act) where T : Form
	{
		Player.BeginInvoke(start);
		Assert.True(WaitFor(() => Application.OpenForms.OfType<T>().Any()), typeof(T).Name + " did not open");
		Ui(() => act(Application.OpenForms.OfType<T>().First()));
		Assert.True(WaitFor(() => !Application.OpenForms.OfType<T>().Any()), typeof(T).Name + " did not close");
	}

	public void Dispose()
	{
		Ui(() => Player.Close());
		Directory.Delete(Profile, true);
	}
}

[CollectionDefinition("player")]
public class PlayerCollection : ICollectionFixture<PlayerFixture> { }
