/*
 * Checks that loading the component through its export registers one play callback, one
 * preferences page and one menu service, and that saved settings come back when the file is read.
 * Each test starts by resetting the shared fixture to its defaults.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using foo_ui_please;
using Xunit;

[Collection("player")]
public class LoadAndSettingsTests
{
	readonly PlayerFixture fx;
	public LoadAndSettingsTests(PlayerFixture fx) { this.fx = fx; fx.Reset(); }

	[Fact]
	public void PlayerLoadsTheComponentThroughItsExportAndFindsItsServices()
	{
		Assert.Equal(73u, fx.Player.ClientVersion);
		Assert.Single(fx.Player.Callbacks);
		Assert.Single(fx.Player.Pages);
		Assert.Single(fx.Player.Menus);
	}

	/// <summary>"Enable automatic pop-up" as the menu shows it when opened.</summary>
	bool Automatic => fx.Ui(() =>
	{
		// Closing and reopening the drop-down makes item 3's check mark the one the menu shows on
		// opening.
		fx.Player.ComponentMenu.HideDropDown();
		fx.Player.ComponentMenu.ShowDropDown();
		return ((ToolStripMenuItem)fx.Player.ComponentMenu.DropDownItems[3]).Checked;
	});

	[Fact]
	public void SettingsAreStoredAndReadBackAndATruncatedStoreIsSkipped()
	{
		string store = Path.Combine(fx.Profile, "changed.cfg");
		PrettyPopConfig page = fx.OpenPage();
		fx.Ui(() =>
		{
			page.OpacCombo.SelectedIndex = 9;
			PlayerFixture.Choose(page.LeftButtonCombo, 5);
			fx.Player.ComponentMenu.DropDownItems[3].PerformClick();
			fx.Player.SaveSettings(store);
		});
		fx.Reset();
		Assert.Equal("80%", fx.Ui(() => fx.OpenPage().OpacCombo.Text));

		fx.Ui(() => fx.Player.ReadSettings(store));
		page = fx.OpenPage();
		Assert.Equal("50%", fx.Ui(() => page.OpacCombo.Text));
		Assert.Equal("Next", fx.Ui(() => page.LeftButtonCombo.Text));
		Assert.False(Automatic);

		// The last entry written is the automatic pop-up switch; cut into it, it keeps its value.
		fx.Reset();
		byte[] data = File.ReadAllBytes(store);
		// Three bytes short, read_all returns on the short data read: earlier entries such as the
		// 50% opacity still apply, while the switch keeps the value true that Reset restored.
		File.WriteAllBytes(store, data.Take(data.Length - 3).ToArray());
		fx.Ui(() => fx.Player.ReadSettings(store));
		Assert.Equal("50%", fx.Ui(() => fx.OpenPage().OpacCombo.Text));
		Assert.True(Automatic);
	}
}
