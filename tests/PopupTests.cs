using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using foo_ui_please;
using Xunit;

[Collection("player")]
public class PopupTests
{
	readonly PlayerFixture fx;
	public PopupTests(PlayerFixture fx) { this.fx = fx; fx.Reset(); }

	/// <summary>
	/// Plays on the UI thread, then returns whichever InfoPopUp is open, or null when none is.
	/// </summary>
	InfoPopUp Play(int index)
	{
		fx.Ui(() => fx.Player.Play(index));
		return fx.Popup;
	}

	/// <summary>
	/// A single click at control coordinates (10,10) unless others are given.
	/// </summary>
	static MouseEventArgs At(MouseButtons button, int x = 10, int y = 10) => new MouseEventArgs(button, 1, x, y, 0);

	[Fact]
	public void NewTrackShowsItsLinesArtAndWidthAtTheAnchor()
	{
		InfoPopUp p = Play(0);
		Assert.True(fx.PopupShown);
		fx.Ui(() =>
		{
			Assert.Equal("The Lantern Keepers", p.ArtistLabel.Text);
			Assert.Equal("Night Swim", p.TitleLabel.Text);
			Assert.Equal("Harbour Lights", p.AlbumLabel.Text);
			Assert.Equal("MP3\t320 kbps", p.FormatLabel.Text);
			Assert.Equal("Now Playing", p.Text);
			Assert.True(p.TitleLabel.Font.Bold);
			Assert.NotNull(p.TheArtImage);
			Assert.InRange(p.Width, 200, 450);
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			// The default anchor puts the pop-up's bottom-right corner 16 pixels inside the
			// primary screen's working area.
			Assert.Equal(area.Right - 16, p.Right);
			Assert.Equal(area.Bottom - 16, p.Bottom);
		});
		// Track 4 brings no art and clears the image, and track 3 brings art back into the same
		// form instance p.
		Play(4);
		Assert.Equal("Radio Static", fx.Ui(() => p.TitleLabel.Text));
		Assert.Null(fx.Ui(() => p.TheArtImage));
		Play(3);
		Assert.NotNull(fx.Ui(() => p.TheArtImage));
	}

	[Fact]
	public void ArtOffTakesNoWidthAnyArtOffSkipsOtherKindsAndNoTitlebarHidesTheCaption()
	{
		PrettyPopConfig page = fx.OpenPage();
		InfoPopUp p = Play(0);
		int withArt = fx.Ui(() => p.ClientSize.Width);
		fx.Ui(() => fx.Player.Stop(0));
		// Lowering the minimum to 25 leaves room for the art-less width to come out below withArt,
		// which the default minimum of 200 could block.
		fx.Ui(() => { page.MinWidthNum.Value = 25; page.ArtEnableCheck.Checked = false; page.HideTBCheck.Checked = true; });
		Play(0);
		fx.Ui(() =>
		{
			Assert.Equal(FormBorderStyle.None, p.FormBorderStyle);
			Assert.Equal(0, p.AlbumPic.Width + p.MiddleSeparator.Width);
			Assert.Null(p.TheArtImage);
			Assert.True(p.ClientSize.Width < withArt);
		});
		fx.Ui(() => page.ArtEnableCheck.Checked = true);
		Play(3);
		// Track 3 showed art under the defaults; here, with the art box back on, it gets none,
		// which is the skipping of other kinds the test name refers to.
		Assert.Null(fx.Ui(() => p.TheArtImage));
	}

	[Fact]
	public void WidthStaysBetweenMinAndMaxWidth()
	{
		PrettyPopConfig page = fx.OpenPage();
		fx.Ui(() => { page.MinWidthNum.Value = 25; page.MaxWidthNum.Value = 150; });
		// A maximum of 150 caps track 0. A minimum of 600 set above that maximum still wins for
		// track 1, so the minimum is applied last.
		Assert.Equal(150, Play(0).Width);
		fx.Ui(() => page.MinWidthNum.Value = 600);
		Assert.Equal(600, Play(1).Width);
	}

	[Fact]
	public void ShowsOnlyWhenEnabledAndWhileMinimizedWhenAskedAndHidesOnStop()
	{
		PrettyPopConfig page = fx.OpenPage();
		// With this box checked, the pop-up stays hidden while the player window is not minimized.
		fx.Ui(() => page.AlsoNotMin.Checked = true);
		Play(0);
		Assert.False(fx.PopupShown);
		fx.Ui(() => fx.Player.Minimize());
		InfoPopUp p = Play(1);
		// Waits for the fade-in to reach 0.8, the default 80% opacity.
		Assert.True(fx.WaitFor(() => p.Opacity == 0.8));
		Play(2);
		Assert.True(fx.PopupShown);
		// A new track while the pop-up is already shown keeps it at 0.8 instead of fading in again
		// from lower.
		Assert.Equal(0.8, fx.Ui(() => p.Opacity));
		fx.Ui(() => fx.Player.Stop(0));
		Assert.False(fx.PopupShown);
		// Item 3 switches the automatic pop-up off, so the next track shows nothing.
		fx.Ui(() => fx.Player.ComponentMenu.DropDownItems[3].PerformClick());
		Play(0);
		Assert.False(fx.PopupShown);
	}

	[Fact]
	public void UnPauseDynamicTitleAndTagEditsFollowTheirBoxes()
	{
		PrettyPopConfig page = fx.OpenPage();
		InfoPopUp p = Play(0);
		// Pause, hide, then unpause: with its box at the default, the unpause event shows the
		// hidden pop-up again.
		fx.Ui(() => { fx.Player.Pause(); p.Hide(); fx.Player.Pause(); });
		Assert.True(fx.PopupShown);
		fx.Ui(() => fx.Player.EditTag("album=Harbour Lights (Remaster)"));
		Assert.Equal("Harbour Lights (Remaster)", fx.Ui(() => p.AlbumLabel.Text));
		// Hiding first shows that dynamic info brings the pop-up back as well as rewriting the
		// title.
		fx.Ui(() => { p.Hide(); fx.Player.DynamicInfo("title=Live at the Pier"); });
		Assert.True(fx.PopupShown);
		Assert.Equal("Live at the Pier", fx.Ui(() => p.TitleLabel.Text));

		// With unpause and dynamic-info showing turned off but DynUpdateCheck on, dynamic info
		// still rewrites the labels of the hidden pop-up, yet nothing shows it.
		fx.Ui(() => { page.OnUnPauseCheck.Checked = false; page.OnDynamicCheck.Checked = false; page.DynUpdateCheck.Checked = true; });
		fx.Ui(() => { fx.Player.DynamicInfo("artist=Guest Singer"); });
		Assert.Equal("Guest Singer", fx.Ui(() => p.ArtistLabel.Text));
		fx.Ui(() => { p.Hide(); fx.Player.Pause(); fx.Player.Pause(); fx.Player.DynamicInfo("title=Encore"); });
		Assert.False(fx.PopupShown);
	}

	[Fact]
	public void FadesInToTargetStaysThenFadesOutAndHoverHoldsItOpaque()
	{
		PrettyPopConfig page = fx.OpenPage();
		fx.Ui(() =>
		{
			// These settings keep the cycle short. A bar value n means n×100 ms, so the fade-in
			// takes 200 ms, the stay 600 ms and the fade-out 200 ms.
			page.FadeInAdjust.Value = 2;
			PlayerFixture.Slide(page.FadeStayAdjust, 6);
			PlayerFixture.Slide(page.FadeOutAdjust, 2);
		});
		InfoPopUp p = Play(0);
		// Right after Play the fade-in has only begun, so opacity is below the target.
		Assert.True(fx.Ui(() => p.Opacity < 0.8));
		// Waits until the pop-up reaches full target opacity and StateOfFade has moved past 1,
		// then until the fade-out hides the form.
		Assert.True(fx.WaitFor(() => p.Opacity == 0.8 && p.StateOfFade > 1));
		Assert.True(fx.WaitFor(() => !p.Visible, 3000));

		Play(1);
		Assert.True(fx.WaitFor(() => p.StateOfFade > 1));
		fx.Ui(() => p.InfoPopUp_MouseEnter(p.TitleLabel, EventArgs.Empty));
		Assert.Equal(1.0, fx.Ui(() => ((Form)p).Opacity), 2);
		// Sleeping 1.5 s, longer than the whole 1 s cycle, shows that hovering holds the pop-up
		// open.
		Thread.Sleep(1500);
		Assert.True(fx.PopupShown);
		fx.Ui(() => p.InfoPopUp_MouseLeave(p.TitleLabel, EventArgs.Empty));
		// Leaving drops the opacity back to the 0.8 target, after which the fade goes on and hides
		// the form.
		Assert.Equal(0.8, fx.Ui(() => p.Opacity), 2);
		Assert.True(fx.WaitFor(() => !p.Visible, 3000));

		// With NoFadeCheck on, the pop-up is still shown after 1.5 s, beyond the configured cycle.
		fx.Ui(() => page.NoFadeCheck.Checked = true);
		Play(2);
		Thread.Sleep(1500);
		Assert.True(fx.PopupShown);
	}

	[Fact]
	public void DraggingMovesThePopupAndSetsTheAnchorFromWhereItSits()
	{
		InfoPopUp p = Play(0);
		Rectangle area = fx.Ui(() => Screen.FromControl(p).WorkingArea);
		fx.Ui(() =>
		{
			p.InfoPopUp_MouseDown(p.TitleLabel, At(MouseButtons.Left));
			Point start = p.TitleLabel.PointToScreen(new Point(10, 10));
			// The mouse starts at (10,10) in the label. Moving it by the gap between the target
			// and p.Left/p.Top shifts the form by that same gap, so its corner lands at
			// (area.Left+30, area.Top+40).
			p.InfoPopUp_MouseMove(p.TitleLabel, At(MouseButtons.Left, 10 + area.Left + 30 - p.Left, 10 + area.Top + 40 - p.Top));
			Assert.Equal(new Point(area.Left + 30, area.Top + 40), p.Location);
			p.InfoPopUp_MouseUp(p.TitleLabel, At(MouseButtons.Left));
			Assert.False(p.Down);
		});
		fx.Ui(() => p.Hide());
		Play(1);
		// The next track opens where the drag left the pop-up, so the drop set the anchor.
		Assert.Equal(new Point(area.Left + 30, area.Top + 40), fx.Ui(() => p.Location));

		fx.Ui(() =>
		{
			p.InfoPopUp_MouseDown(p, At(MouseButtons.Left));
			// y stays 10, so there is no vertical move, while x shifts the form's centre onto the
			// working area's centre. Play(2) can bring a different width, and the one-pixel range
			// allows for integer halving.
			p.InfoPopUp_MouseMove(p, At(MouseButtons.Left, 10 + area.Left + area.Width / 2 - p.Width / 2 - p.Left, 10));
			p.InfoPopUp_MouseUp(p, At(MouseButtons.Left));
		});
		Play(2);
		Assert.InRange(fx.Ui(() => p.Left + p.Width / 2), area.Left + area.Width / 2 - 1, area.Left + area.Width / 2 + 1);
		Assert.Equal(area.Top + 40, fx.Ui(() => p.Top));
	}

	[Fact]
	public void ClicksRunTheirStoredActions()
	{
		PrettyPopConfig page = fx.OpenPage();
		InfoPopUp p = Play(0);
		// With the defaults, XButton1 from track 0 moves playback to track 4, and XButton2 brings
		// it back to track 0.
		fx.Ui(() => p.InfoPopUp_MouseUp(p, At(MouseButtons.XButton1)));
		Assert.Equal(4, fx.Player.Playing);
		fx.Ui(() => p.InfoPopUp_MouseUp(p, At(MouseButtons.XButton2)));
		Assert.Equal(0, fx.Player.Playing);

		fx.Ui(() => p.InfoPopUp_MouseUp(p, At(MouseButtons.Right)));
		Assert.Equal(new[] { "Play", "Properties" }, fx.Ui(() => new[] { p.ContextMenuStrip.Items[0].Text, p.ContextMenuStrip.Items[1].Text }));
		// Output captures what the player prints while the context menu's first item runs.
		string played = fx.Output(() => p.ContextMenuStrip.Items[0].PerformClick());
		Assert.Contains("context command: Play", played);
		Assert.Contains("new track 1", played);

		// By default a middle click hides the pop-up.
		fx.Ui(() => p.InfoPopUp_MouseUp(p, At(MouseButtons.Middle)));
		Assert.False(fx.PopupShown);

		fx.Ui(() => PlayerFixture.Choose(page.MiddleButtonCombo, 4));
		// With the middle action at index 4, the click restores the minimized player window.
		fx.Ui(() => { fx.Player.Minimize(); p.InfoPopUp_MouseUp(p, At(MouseButtons.Middle)); });
		Assert.False(fx.Ui(() => fx.Player.Minimized || fx.Player.WindowState == FormWindowState.Minimized));

		// Index 7 opens ContextCommandPicker modally, so OnModal starts it with BeginInvoke. The
		// command picked in it is what the middle click then runs on the playing track.
		fx.OnModal<ContextCommandPicker>(() => PlayerFixture.Choose(page.MiddleButtonCombo, 7),
			picker => { picker.CommandList.SelectedItem = "Properties"; picker.OKButton.PerformClick(); });
		string printed = fx.Output(() => p.InfoPopUp_MouseUp(p, At(MouseButtons.Middle)));
		Assert.Contains("context command: Properties", printed);
		Assert.Contains("title: Night Swim", printed);
	}
}
