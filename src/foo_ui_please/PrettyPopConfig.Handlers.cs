/*
 * Moves values between the settings and the page's controls. LoadControls copies each setting into
 * its control, and the change handlers write the control's value back through SetCfgValue. Fade
 * track bars count in 100 ms steps, and the mouse-button combos store an action name while keeping
 * MoveMap's bit in step. The lines button copies the line settings into a PrettyPopLines dialog
 * and writes them all back only on OK.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace foo_ui_please
{
	public partial class PrettyPopConfig
	{
		/// <summary>
		/// Reads the int that lies CfgValueOffset bytes into the cfg_int, instead of going through
		/// -&gt;Value.
		/// </summary>
		private static unsafe int GetCfgValue(cfg_int *cfg)
		{
			return *(int*)((byte*)cfg + CfgValueOffset);
		}

		/// <summary>
		/// Sets every public control from the settings the Take methods handed over, so those must
		/// have run. The change handlers store the same values back. MaxWidthNum goes before
		/// MinWidthNum so that raising its floor cannot change the stored width.
		/// </summary>
		public unsafe void LoadControls()
		{
			// This is inverted: checked means EvenMin 0, which ShouldShow reads as showing only
			// while the main window is minimized.
			AlsoNotMin.Checked = GetCfgValue(EvenMin) == 0;
			ArtEnableCheck.Checked = GetCfgValue(AlbumAtAll) != 0;
			BorderCheck.Checked = GetCfgValue(ArtBorder) != 0;
			// Converts the value to an index in steps of 5: the default 80 gives 80 / 5 - 1 = 15,
			// and 5 gives 0.
			OpacCombo.SelectedIndex = GetCfgValue(TargetOpac) / 5 - 1;
			OnUnPauseCheck.Checked = GetCfgValue(OnUnPause) != 0;
			OnDynamicCheck.Checked = GetCfgValue(OnDynamic) != 0;
			DynUpdateCheck.Checked = GetCfgValue(FullDyn) != 0;
			MaxWidthNum.Value = GetCfgValue(CfgWidth);
			MinWidthNum.Value = GetCfgValue(CfgMin);
			HideTBCheck.Checked = GetCfgValue(NoTB) != 0;
			EndSongCheck.Checked = GetCfgValue(ShowAtEnd) != 0;
			NoFadeCheck.Checked = GetCfgValue(NoFadeOut) != 0;
			MouseOverCheck.Checked = GetCfgValue(HoverOn) != 0;
			// Converts milliseconds to track bar steps by integer division: 400 gives 4, and 450
			// also gives 4 because the remainder is dropped.
			FadeInAdjust.Value = GetCfgValue(FadeIn) / 100;
			FadeStayAdjust.Value = GetCfgValue(FadeStay) / 100;
			FadeOutAdjust.Value = GetCfgValue(FadeOut) / 100;
			// A track bar set to the value it already holds raises no change event, so the
			// displays are refreshed here.
			ShowFadeTimes();
			SelectAction(LeftButtonCombo, Left);
			SelectAction(MiddleButtonCombo, Middle);
			SelectAction(RightButtonCombo, Right);
			SelectAction(BackButtonCombo, Back);
			SelectAction(ForwardButtonCombo, Forward);
		}

		/// <summary>A stored context command name shows as "Other...".</summary>
		private unsafe void SelectAction(ComboBox Combo, cfg_string *Action)
		{
			// Example: a stored "Next" selects its own item, while a context command's name
			// matches no item, gives -1 and so selects the last item.
			int Index = Combo.Items.IndexOf(Action->Value);
			Combo.SelectedIndex = Index >= 0 ? Index : Combo.Items.Count - 1;
		}

		/// <summary>Each display shows its track bar's time in ms.</summary>
		private void ShowFadeTimes()
		{
			// A step value of 4 shows as "400".
			FadeInDisplay.Text = (FadeInAdjust.Value * 100).ToString();
			FadeStayDisplay.Text = (FadeStayAdjust.Value * 100).ToString();
			FadeOutDisplay.Text = (FadeOutAdjust.Value * 100).ToString();
		}

		unsafe private void NoFadeCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			SetCfgValue(NoFadeOut, NoFadeCheck.Checked ? 1 : 0);
		}

		/// <summary>Each track bar step is 100 ms.</summary>
		unsafe private void FadeInAdjust_ValueChanged(object sender, System.EventArgs e)
		{
			// Example: the bar at 4 stores 400 ms.
			SetCfgValue(FadeIn, FadeInAdjust.Value * 100);
			ShowFadeTimes();
		}

		unsafe private void FadeStayAdjust_Scroll(object sender, System.EventArgs e)
		{
			SetCfgValue(FadeStay, FadeStayAdjust.Value * 100);
			ShowFadeTimes();
		}

		unsafe private void FadeOutAdjust_Scroll(object sender, System.EventArgs e)
		{
			SetCfgValue(FadeOut, FadeOutAdjust.Value * 100);
			ShowFadeTimes();
		}

		unsafe private void LeftButtonCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			StoreAction(LeftButtonCombo, Left, MouseButtons.Left);
		}

		unsafe private void MiddleButtonCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			StoreAction(MiddleButtonCombo, Middle, MouseButtons.Middle);
		}

		unsafe private void RightButtonCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			StoreAction(RightButtonCombo, Right, MouseButtons.Right);
		}

		unsafe private void BackButtonCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			StoreAction(BackButtonCombo, Back, MouseButtons.XButton1);
		}

		unsafe private void ForwardButtonCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			StoreAction(ForwardButtonCombo, Forward, MouseButtons.XButton2);
		}

		/// <summary>
		/// Stores the item's text; for "Other..." the name of the player's context command the user
		/// picks (no pick keeps the old action). "Move popup" sets the button's bit in MoveMap,
		/// anything else clears it.
		/// </summary>
		unsafe private void StoreAction(ComboBox Combo, cfg_string *Action, MouseButtons Button)
		{
			string Choice = (string)Combo.SelectedItem;
			if (Choice == "Other...")
			{
				Choice = ContextCommandPicker.Pick(this, Module1.GetContextCommandNames());
				// Null means the picker was cancelled. The combo is set back to the stored action
				// and nothing is written.
				if (Choice == null)
				{
					SelectAction(Combo, Action);
					return;
				}
			}
			Action->Value = Choice;
			int Map = GetCfgValue(MoveMap);
			// MouseButtons values are single bits, for example Left 0x100000 and Middle 0x400000.
			// With Map 0x100000, choosing "Move popup" for Middle gives 0x500000; choosing "Next"
			// for Left afterwards gives 0x400000.
			SetCfgValue(MoveMap, Choice == "Move popup" ? Map | (int)Button : Map & ~(int)Button);
		}

		private void URLLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			URLLink.LinkVisited = true;
			try
			{
				// Opens the link's text with the program Windows associates with it. When no
				// program is associated, Process.Start throws Win32Exception, which is only
				// written to the console.
				Process.Start(URLLink.Text);
			}
			catch (Win32Exception Ex)
			{
				Console.WriteLine("No program opens " + URLLink.Text + ": " + Ex.Message);
			}
		}

		/// <summary>Edits the lines, caption, fonts, colours, background and text smoothing; OK stores them.</summary>
		unsafe private void TAGZButton_Click(object sender, System.EventArgs e)
		{
			// Parallel arrays: index i holds the setting for line i + 1 in each of them, matching
			// the dialog's own arrays.
			cfg_string*[] Lines = { L1, L2, L3, L4 };
			cfg_string*[] FontNames = { CFGLine1Font, CFGLine2Font, CFGLine3Font, CFGLine4Font };
			cfg_float*[] Sizes = { CFGLine1Size, CFGLine2Size, CFGLine3Size, CFGLine4Size };
			cfg_int*[] Bolds = { CFGLine1Bold, CFGLine2Bold, CFGLine3Bold, CFGLine4Bold };
			cfg_int*[] Italics = { CFGLine1Italic, CFGLine2Italic, CFGLine3Italic, CFGLine4Italic };
			cfg_int*[] Colors = { ArC, TiC, AlC, SpC };
			PrettyPopLines Dialog = new PrettyPopLines();
			for (int i = 0; i < 4; i++)
			{
				Dialog.LineTexts[i].Text = Lines[i]->Value;
				Dialog.SetLine(i, Module1.LineFont(FontNames[i], Sizes[i], Bolds[i], Italics[i]), ColorTranslator.FromWin32(GetCfgValue(Colors[i])));
			}
			Dialog.TitleBarText.Text = LTB->Value;
			Dialog.CustomBGCheck.Checked = GetCfgValue(IsCustomBG) != 0;
			Dialog.BGColor = ColorTranslator.FromWin32(GetCfgValue(CustomBG));
			Dialog.AAMethodCombo.SelectedIndex = GetCfgValue(AAMethod);
			// Nothing is written before this point, so Cancel leaves every setting as it was.
			if (Dialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			for (int i = 0; i < 4; i++)
			{
				Lines[i]->Value = Dialog.LineTexts[i].Text;
				FontNames[i]->Value = Dialog.LineFonts[i].Name;
				// SizeInPoints matches LineFont, which builds the font with the Font(string,
				// float, FontStyle) constructor, whose unit is points.
				Sizes[i]->Value = Dialog.LineFonts[i].SizeInPoints;
				SetCfgValue(Bolds[i], Dialog.LineFonts[i].Bold ? 1 : 0);
				SetCfgValue(Italics[i], Dialog.LineFonts[i].Italic ? 1 : 0);
				// ToWin32 is the inverse of the FromWin32 used when reading, so the colour is
				// stored in the same form it is read.
				SetCfgValue(Colors[i], ColorTranslator.ToWin32(Dialog.LineColors[i]));
			}
			LTB->Value = Dialog.TitleBarText.Text;
			SetCfgValue(IsCustomBG, Dialog.CustomBGCheck.Checked ? 1 : 0);
			SetCfgValue(CustomBG, ColorTranslator.ToWin32(Dialog.BGColor));
			SetCfgValue(AAMethod, Dialog.AAMethodCombo.SelectedIndex);
		}
	}
}
