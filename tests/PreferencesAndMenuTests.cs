using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using foo_ui_please;
using Xunit;

[Collection("player")]
public class PreferencesAndMenuTests
{
	readonly PlayerFixture fx;
	public PreferencesAndMenuTests(PlayerFixture fx) { this.fx = fx; fx.Reset(); }

	/// <summary>
	/// A one-click press at (10,10); only the button varies between calls.
	/// </summary>
	static MouseEventArgs At(MouseButtons button) => new MouseEventArgs(button, 1, 10, 10, 0);

	[Fact]
	public void PageIsCreatedInsideThePreferencesWindowWithItsControlsLoaded()
	{
		PrettyPopConfig page = fx.OpenPage();
		fx.Ui(() =>
		{
			Assert.False(page.TopLevel);
			Assert.StartsWith("Preferences", page.Parent.Text);
			Assert.Equal("80%", page.OpacCombo.Text);
			Assert.Equal(4, page.FadeInAdjust.Value);
			// The default stay shows as 3000 ms, which is bar value 30 at 100 ms per step.
			Assert.Equal("3000", page.FadeStayDisplay.Text);
			Assert.Equal(450, page.MaxWidthNum.Value);
			Assert.Equal(200, page.MinWidthNum.Value);
			Assert.False(page.AlsoNotMin.Checked);
			Assert.True(page.ArtEnableCheck.Checked && page.BorderCheck.Checked && page.MouseOverCheck.Checked);
			Assert.Equal("Move popup", page.LeftButtonCombo.Text);
			Assert.Equal("Context menu", page.RightButtonCombo.Text);
		});
	}

	[Fact]
	public void FadeBarsStoreTenthsOfASecondAndShowThem()
	{
		PrettyPopConfig page = fx.OpenPage();
		fx.Ui(() =>
		{
			page.FadeInAdjust.Value = 7;
			PlayerFixture.Slide(page.FadeStayAdjust, 12);
			PlayerFixture.Slide(page.FadeOutAdjust, 3);
			page.NoFadeCheck.Checked = true;
			Assert.Equal("700", page.FadeInDisplay.Text);
			Assert.Equal("1200", page.FadeStayDisplay.Text);
		});
		page = fx.OpenPage();
		fx.Ui(() =>
		{
			// The second page reads back 7, 12 and 3 and shows 3 as "300", so each bar value is
			// stored in tenths of a second and shown as milliseconds.
			Assert.Equal(new[] { 7, 12, 3 }, new[] { page.FadeInAdjust.Value, page.FadeStayAdjust.Value, page.FadeOutAdjust.Value });
			Assert.Equal("300", page.FadeOutDisplay.Text);
			Assert.True(page.NoFadeCheck.Checked);
		});
	}

	[Fact]
	public void MovePopupSetsTheButtonsBitAndAnyOtherActionClearsIt()
	{
		PrettyPopConfig page = fx.OpenPage();
		fx.Ui(() => fx.Player.Play(0));
		InfoPopUp p = fx.Popup;
		fx.Ui(() =>
		{
			PlayerFixture.Choose(page.RightButtonCombo, 1);
			// Right is set to index 1, "Move popup", and left to index 0, "Nothing". Left-down
			// then leaves Down false and right-down sets it, so only the button whose action is
			// Move popup starts a drag.
			PlayerFixture.Choose(page.LeftButtonCombo, 0);
			p.InfoPopUp_MouseDown(p, At(MouseButtons.Left));
			Assert.False(p.Down);
			p.InfoPopUp_MouseDown(p, At(MouseButtons.Right));
			Assert.True(p.Down);
			p.InfoPopUp_MouseUp(p, At(MouseButtons.Right));
		});
		page = fx.OpenPage();
		Assert.Equal("Nothing", fx.Ui(() => page.LeftButtonCombo.Text));
		Assert.Equal("Move popup", fx.Ui(() => page.RightButtonCombo.Text));
	}

	[Fact]
	public void LinesDialogOkStoresLinesFontsColorsBackgroundAndSmoothing()
	{
		PrettyPopConfig page = fx.OpenPage();
		// Found by its control name, searching nested containers.
		Button tagz = fx.Ui(() => (Button)page.Controls.Find("TAGZButton", true).Single());
		fx.OnModal<PrettyPopLines>(() => tagz.PerformClick(), dialog =>
		{
			Assert.Equal("%artist%", dialog.Line1Text.Text);
			dialog.Line1Text.Text = "%title% by %artist%";
			dialog.TitleBarText.Text = "%album%";
			// Line1Text fills ArtistLabel while SetLine(1, ...) styles TitleLabel, as asserted
			// below, so SetLine counts lines from 0.
			dialog.SetLine(1, new Font(FontFamily.GenericSerif, 12f, FontStyle.Italic), Color.FromArgb(200, 30, 30));
			dialog.CustomBGCheck.Checked = true;
			dialog.BGColor = Color.FromArgb(20, 40, 60);
			dialog.AAMethodCombo.SelectedIndex = 2;
			dialog.OKButton.PerformClick();
		});
		fx.Ui(() => fx.Player.Play(0));
		InfoPopUp p = fx.Popup;
		fx.Ui(() =>
		{
			// The pattern formats with track 0's title and artist, and the title-bar pattern
			// "%album%" becomes the form's caption.
			Assert.Equal("Night Swim by The Lantern Keepers", p.ArtistLabel.Text);
			Assert.Equal("Harbour Lights", p.Text);
			Assert.True(p.TitleLabel.Font.Italic && !p.TitleLabel.Font.Bold);
			Assert.Equal(12f, p.TitleLabel.Font.SizeInPoints);
			Assert.Equal(Color.FromArgb(200, 30, 30).ToArgb(), p.TitleLabel.ForeColor.ToArgb());
			Assert.Equal(Color.FromArgb(20, 40, 60).ToArgb(), p.BackColor.ToArgb());
		});
		// The reopened dialog shows smoothing choice 2 as stored. Closing without OK drops
		// "cancelled", so track 1 still uses the pattern saved earlier.
		fx.OnModal<PrettyPopLines>(() => tagz.PerformClick(), dialog =>
		{
			Assert.Equal(2, dialog.AAMethodCombo.SelectedIndex);
			dialog.Line1Text.Text = "cancelled";
			dialog.Close();
		});
		fx.Ui(() => fx.Player.Play(1));
		Assert.Equal("Sunrise Run by Mira Okafor", fx.Ui(() => p.ArtistLabel.Text));
	}

	[Fact]
	public void MenuCommandsShowHideToggleAndSwitchTheAutomaticPopup()
	{
		// Taken outside Ui, but every later read goes through the UI thread.
		ToolStripItemCollection items = fx.Player.ComponentMenu.DropDownItems;
		fx.Ui(() => fx.Player.ComponentMenu.ShowDropDown());
		Assert.Equal(new[] { "Show pop-up", "Hide pop-up", "Toggle pop-up", "Enable automatic pop-up" },
			fx.Ui(() => items.Cast<ToolStripMenuItem>().Select(i => i.Text).ToArray()));
		// The automatic pop-up starts switched on.
		Assert.True(fx.Ui(() => ((ToolStripMenuItem)items[3]).Checked));
		fx.Ui(() => fx.Player.Play(0));
		fx.Ui(() => items[1].PerformClick());
		Assert.False(fx.PopupShown);
		fx.Ui(() => items[0].PerformClick());
		Assert.True(fx.PopupShown);
		// Toggle hides a shown pop-up and, clicked again, shows the hidden one.
		fx.Ui(() => items[2].PerformClick());
		Assert.False(fx.PopupShown);
		fx.Ui(() => items[2].PerformClick());
		Assert.True(fx.PopupShown);
		// Hiding and then switching automatic off leaves item 3 unchecked, and the next track
		// shows no pop-up. A further click turns it back on.
		fx.Ui(() => { items[1].PerformClick(); items[3].PerformClick(); });
		Assert.False(fx.Ui(() => ((ToolStripMenuItem)items[3]).Checked));
		fx.Ui(() => fx.Player.Play(1));
		Assert.False(fx.PopupShown);
		fx.Ui(() => items[3].PerformClick());
		Assert.True(fx.Ui(() => ((ToolStripMenuItem)items[3]).Checked));
	}
}
