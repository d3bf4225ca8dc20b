using foo_prettypop;
using foo_ui_please;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// The play callback's events, the pop-up they show, and the pop-up's click actions.
/// </summary>
internal partial class Module1
{
	internal unsafe static void OnPlaybackNewTrack(play_callback_uitest* e, metadb_handle* p_track)
	{
		if (ShouldShow()) ShowPopUp(p_track);
	}

	/// <summary>Stopping for the next track keeps the pop-up; any other stop hides it.</summary>
	internal unsafe static void OnPlaybackStop(play_callback_uitest* e, int p_reason)
	{
		if (p_reason != play_callback.stop_reason_starting_another) HidePopUp();
	}

	internal unsafe static void OnPlaybackPause(play_callback_uitest* e, bool p_state)
	{
		if (!p_state && OnUnPause->Value != 0 && ShouldShow()) ShowPopUp(PlayerApi->playback->get_now_playing());
	}

	internal unsafe static void OnPlaybackEdited(play_callback_uitest* e, metadb_handle* p_track)
	{
		RefreshText(p_track);
	}

	internal unsafe static void OnPlaybackDynamicInfo(play_callback_uitest* e)
	{
		if (FullDyn->Value != 0) RefreshText(PlayerApi->playback->get_now_playing());
	}

	internal unsafe static void OnPlaybackDynamicInfoTrack(play_callback_uitest* e)
	{
		if (OnDynamic->Value != 0 && ShouldShow()) ShowPopUp(PlayerApi->playback->get_now_playing());
	}

	/// <summary>With EvenMin 0 the pop-up only shows while the player's main window is minimized.</summary>
	internal unsafe static bool ShouldShow()
	{
		return AtAll->Value != 0 && IsEnabled() && (EvenMin->Value != 0 || PlayerApi->ui->is_minimized());
	}

	internal unsafe static InfoPopUp GetPopUp()
	{
		if (GetItClass.ThisIsIt == null)
		{
			GetItClass.ThisIsIt = new InfoPopUp();
			// The size is computed from the text, so the form must not rescale itself when first shown.
			GetItClass.ThisIsIt.AutoScale = false;
			GetItClass.ThisIsIt.TakeConfigs(FadeIn, FadeStay, FadeOut, TargetOpac, HoverOn, NoFadeOut, MoveMap, AAMethod, AnchorXType, AnchorYType, AnchorX, AnchorY);
		}
		return GetItClass.ThisIsIt;
	}

	/// <summary>Fills the pop-up for the track, shows it without taking the focus and starts the fade.</summary>
	internal unsafe static void ShowPopUp(metadb_handle* track)
	{
		if (track == null) return;
		InfoPopUp popup = GetPopUp();
		FillPopUp(popup, track);
		if (!popup.Visible)
		{
			popup.Opacity = 0;
			popup.Show();
		}
		popup.StartTimer();
	}

	internal static void HidePopUp()
	{
		if (GetItClass.ThisIsIt == null) return;
		GetItClass.ThisIsIt.FadeTimer.Enabled = false;
		GetItClass.ThisIsIt.Hide();
	}

	internal unsafe static void RefreshText(metadb_handle* track)
	{
		if (GetItClass.ThisIsIt != null && track != null && GetItClass.ThisIsIt.Visible) FillPopUp(GetItClass.ThisIsIt, track);
	}

	internal unsafe static Font LineFont(cfg_string* name, cfg_float* size, cfg_int* bold, cfg_int* italic)
	{
		return new Font(name->Value, size->Value, (bold->Value != 0 ? FontStyle.Bold : 0) | (italic->Value != 0 ? FontStyle.Italic : 0));
	}

	/// <summary>
	/// Lines, caption, fonts, colours, background and art for the track; then the width from the
	/// text between CfgMin and CfgWidth, and the place from the anchor.
	/// </summary>
	internal unsafe static void FillPopUp(InfoPopUp popup, metadb_handle* track)
	{
		titleformat_compiler* format = PlayerApi->titleformat;
		Label[] labels = { popup.ArtistLabel, popup.TitleLabel, popup.AlbumLabel, popup.FormatLabel };
		cfg_string*[] lines = { L1, L2, L3, L4 };
		cfg_int*[] colors = { ArC, TiC, AlC, SpC };
		Font[] fonts = { LineFont(CFGLine1Font, CFGLine1Size, CFGLine1Bold, CFGLine1Italic), LineFont(CFGLine2Font, CFGLine2Size, CFGLine2Bold, CFGLine2Italic),
			LineFont(CFGLine3Font, CFGLine3Size, CFGLine3Bold, CFGLine3Italic), LineFont(CFGLine4Font, CFGLine4Size, CFGLine4Bold, CFGLine4Italic) };
		popup.Text = format->format(track, LTB->Value);
		popup.BackColor = IsCustomBG->Value != 0 ? ColorTranslator.FromWin32(CustomBG->Value) : SystemColors.Control;

		int textWidth = 0, textHeight = 4;
		using (Graphics g = popup.CreateGraphics())
		{
			for (int i = 0; i < 4; i++)
			{
				labels[i].Text = format->format(track, lines[i]->Value);
				labels[i].Font = fonts[i];
				labels[i].ForeColor = ColorTranslator.FromWin32(colors[i]->Value);
				int rowWidth = 0, rowHeight = 0;
				foreach (string part in labels[i].Text.Split('\t'))
				{
					SizeF size = g.MeasureString(part, fonts[i], int.MaxValue, StringFormat.GenericTypographic);
					rowWidth += (int)Math.Ceiling(size.Width) + 8;
					rowHeight = Math.Max(rowHeight, (int)Math.Ceiling(size.Height));
				}
				textWidth = Math.Max(textWidth, rowWidth);
				textHeight += rowHeight + 2;
			}
		}
		int height = Math.Max(textHeight + 4, 82);
		bool art = AlbumAtAll->Value != 0;
		popup.AlbumPic.Visible = popup.MiddleSeparator.Visible = art;
		popup.AlbumPic.Width = art ? height - 8 : 0;
		popup.MiddleSeparator.Width = art ? 16 : 0;
		popup.AlbumPic.BorderStyle = ArtBorder->Value != 0 ? BorderStyle.FixedSingle : BorderStyle.None;
		popup.TheArtImage = art ? LoadArt(track) : null;
		popup.AlbumPic.Invalidate();

		popup.FormBorderStyle = NoTB->Value != 0 ? FormBorderStyle.None : FormBorderStyle.FixedToolWindow;
		popup.ClientSize = new Size(4 + popup.AlbumPic.Width + popup.MiddleSeparator.Width + textWidth + 4, height);
		popup.Width = Math.Max(CfgMin->Value, Math.Min(CfgWidth->Value, popup.Width));
		popup.Location = new Point(AnchorX->Value - popup.Width * AnchorXType->Value / 2, AnchorY->Value - popup.Height * AnchorYType->Value / 2);
		popup.Invalidate();
	}

	/// <summary>The front cover; with FindAnyArt, the first other kind there is.</summary>
	internal unsafe static Image LoadArt(metadb_handle* track)
	{
		byte[] data = PlayerApi->album_art->query(track, album_art_manager.front_cover);
		for (int kind = album_art_manager.back_cover; data == null && FindAnyArt->Value != 0 && kind <= album_art_manager.artist; kind++)
		{
			data = PlayerApi->album_art->query(track, kind);
		}
		return data == null ? null : Image.FromStream(new MemoryStream(data));
	}

	internal unsafe static string[] GetContextCommandNames()
	{
		return PlayerApi->contextmenu->get_names(PlayerApi->playback->get_now_playing());
	}

	/// <summary>
	/// Runs the action stored for the button: Left, Middle, Right, Back (XButton1) or Forward
	/// (XButton2). Any text that is not one of the fixed actions names a context command.
	/// </summary>
	internal unsafe static void HandleClick(int button)
	{
		cfg_string* action;
		switch ((MouseButtons)button)
		{
			case MouseButtons.Left: action = Left; break;
			case MouseButtons.Middle: action = Middle; break;
			case MouseButtons.Right: action = Right; break;
			case MouseButtons.XButton1: action = Back; break;
			case MouseButtons.XButton2: action = Forward; break;
			default: return;
		}
		metadb_handle* track = PlayerApi->playback->get_now_playing();
		switch (action->Value)
		{
			case "Nothing":
			case "Move popup":
				break;
			case "Context menu":
				ContextMenuStrip menu = new ContextMenuStrip();
				foreach (string name in GetContextCommandNames())
				{
					string command = name;
					menu.Items.Add(command, null, (sender, args) => PlayerApi->contextmenu->execute(PlayerApi->playback->get_now_playing(), command));
				}
				GetPopUp().ContextMenuStrip = menu;
				menu.Show(Cursor.Position);
				break;
			case "Hide PrettyPopup":
				HidePopUp();
				break;
			case "Activate":
				PlayerApi->ui->activate();
				break;
			case "Next":
				PlayerApi->playback->next();
				break;
			case "Previous":
				PlayerApi->playback->previous();
				break;
			default:
				PlayerApi->contextmenu->execute(track, action->Value);
				break;
		}
	}
}
