/*
 * Edits four lines and a caption for the caller. The caller fills LineTexts, SetLine, BGColor, the
 * check box and the combo before ShowDialog, and reads them back after OK. Each line's font and
 * colour are kept in LineFonts and LineColors at the line's index, and SetLine keeps that line's
 * text box showing them. The font buttons share one handler and the colour buttons another, and
 * each finds the line index from the sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace foo_ui_please
{
	/// <summary>
	/// The dialog behind "Set Lines, Fonts, Colors": the four line patterns, the title bar pattern,
	/// each line's font and colour, the custom background and the text smoothing (AAMethod 0..4).
	/// </summary>
	public class PrettyPopLines : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LineLabel1;
		public System.Windows.Forms.TextBox Line1Text;
		public System.Windows.Forms.Button Line1Font;
		public System.Windows.Forms.Button Line1Color;
		private System.Windows.Forms.Label LineLabel2;
		public System.Windows.Forms.TextBox Line2Text;
		public System.Windows.Forms.Button Line2Font;
		public System.Windows.Forms.Button Line2Color;
		private System.Windows.Forms.Label LineLabel3;
		public System.Windows.Forms.TextBox Line3Text;
		public System.Windows.Forms.Button Line3Font;
		public System.Windows.Forms.Button Line3Color;
		private System.Windows.Forms.Label LineLabel4;
		public System.Windows.Forms.TextBox Line4Text;
		public System.Windows.Forms.Button Line4Font;
		public System.Windows.Forms.Button Line4Color;
		private System.Windows.Forms.Label TitleBarLabel;
		public System.Windows.Forms.TextBox TitleBarText;
		public System.Windows.Forms.CheckBox CustomBGCheck;
		public System.Windows.Forms.Button BGColorButton;
		private System.Windows.Forms.Label AAMethodLabel;
		public System.Windows.Forms.ComboBox AAMethodCombo;
		public System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button CancelButton2;
		private System.Windows.Forms.FontDialog fontDialog1;
		private System.Windows.Forms.ColorDialog colorDialog1;

		public TextBox[] LineTexts;
		public Font[] LineFonts = new Font[4];
		public Color[] LineColors = new Color[4];
		public Color BGColor;

		public PrettyPopLines()
		{
			InitializeComponent();
			// Must come after InitializeComponent, because before it runs the four text box fields
			// are still null.
			LineTexts = new TextBox[] { Line1Text, Line2Text, Line3Text, Line4Text };
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.LineLabel1 = new System.Windows.Forms.Label();
			this.Line1Text = new System.Windows.Forms.TextBox();
			this.Line1Font = new System.Windows.Forms.Button();
			this.Line1Color = new System.Windows.Forms.Button();
			this.LineLabel2 = new System.Windows.Forms.Label();
			this.Line2Text = new System.Windows.Forms.TextBox();
			this.Line2Font = new System.Windows.Forms.Button();
			this.Line2Color = new System.Windows.Forms.Button();
			this.LineLabel3 = new System.Windows.Forms.Label();
			this.Line3Text = new System.Windows.Forms.TextBox();
			this.Line3Font = new System.Windows.Forms.Button();
			this.Line3Color = new System.Windows.Forms.Button();
			this.LineLabel4 = new System.Windows.Forms.Label();
			this.Line4Text = new System.Windows.Forms.TextBox();
			this.Line4Font = new System.Windows.Forms.Button();
			this.Line4Color = new System.Windows.Forms.Button();
			this.TitleBarLabel = new System.Windows.Forms.Label();
			this.TitleBarText = new System.Windows.Forms.TextBox();
			this.CustomBGCheck = new System.Windows.Forms.CheckBox();
			this.BGColorButton = new System.Windows.Forms.Button();
			this.AAMethodLabel = new System.Windows.Forms.Label();
			this.AAMethodCombo = new System.Windows.Forms.ComboBox();
			this.OKButton = new System.Windows.Forms.Button();
			this.CancelButton2 = new System.Windows.Forms.Button();
			this.fontDialog1 = new System.Windows.Forms.FontDialog();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.SuspendLayout();
			// 
			// LineLabel1
			// 
			this.LineLabel1.Location = new System.Drawing.Point(8, 15);
			this.LineLabel1.Name = "LineLabel1";
			this.LineLabel1.Size = new System.Drawing.Size(64, 16);
			this.LineLabel1.Text = "Line 1:";
			this.LineLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Line1Text
			// 
			this.Line1Text.Location = new System.Drawing.Point(80, 12);
			this.Line1Text.Name = "Line1Text";
			this.Line1Text.Size = new System.Drawing.Size(232, 20);
			this.Line1Text.TabIndex = 0;
			// 
			// Line1Font
			// 
			this.Line1Font.Location = new System.Drawing.Point(320, 12);
			this.Line1Font.Name = "Line1Font";
			this.Line1Font.Size = new System.Drawing.Size(56, 22);
			this.Line1Font.TabIndex = 1;
			this.Line1Font.Text = "Font...";
			this.Line1Font.Click += new System.EventHandler(this.FontButton_Click);
			// 
			// Line1Color
			// 
			this.Line1Color.Location = new System.Drawing.Point(384, 12);
			this.Line1Color.Name = "Line1Color";
			this.Line1Color.Size = new System.Drawing.Size(56, 22);
			this.Line1Color.TabIndex = 2;
			this.Line1Color.Text = "Color...";
			this.Line1Color.Click += new System.EventHandler(this.ColorButton_Click);
			// 
			// LineLabel2
			// 
			this.LineLabel2.Location = new System.Drawing.Point(8, 43);
			this.LineLabel2.Name = "LineLabel2";
			this.LineLabel2.Size = new System.Drawing.Size(64, 16);
			this.LineLabel2.Text = "Line 2:";
			this.LineLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Line2Text
			// 
			this.Line2Text.Location = new System.Drawing.Point(80, 40);
			this.Line2Text.Name = "Line2Text";
			this.Line2Text.Size = new System.Drawing.Size(232, 20);
			this.Line2Text.TabIndex = 3;
			// 
			// Line2Font
			// 
			this.Line2Font.Location = new System.Drawing.Point(320, 40);
			this.Line2Font.Name = "Line2Font";
			this.Line2Font.Size = new System.Drawing.Size(56, 22);
			this.Line2Font.TabIndex = 4;
			this.Line2Font.Text = "Font...";
			this.Line2Font.Click += new System.EventHandler(this.FontButton_Click);
			// 
			// Line2Color
			// 
			this.Line2Color.Location = new System.Drawing.Point(384, 40);
			this.Line2Color.Name = "Line2Color";
			this.Line2Color.Size = new System.Drawing.Size(56, 22);
			this.Line2Color.TabIndex = 5;
			this.Line2Color.Text = "Color...";
			this.Line2Color.Click += new System.EventHandler(this.ColorButton_Click);
			// 
			// LineLabel3
			// 
			this.LineLabel3.Location = new System.Drawing.Point(8, 71);
			this.LineLabel3.Name = "LineLabel3";
			this.LineLabel3.Size = new System.Drawing.Size(64, 16);
			this.LineLabel3.Text = "Line 3:";
			this.LineLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Line3Text
			// 
			this.Line3Text.Location = new System.Drawing.Point(80, 68);
			this.Line3Text.Name = "Line3Text";
			this.Line3Text.Size = new System.Drawing.Size(232, 20);
			this.Line3Text.TabIndex = 6;
			// 
			// Line3Font
			// 
			this.Line3Font.Location = new System.Drawing.Point(320, 68);
			this.Line3Font.Name = "Line3Font";
			this.Line3Font.Size = new System.Drawing.Size(56, 22);
			this.Line3Font.TabIndex = 7;
			this.Line3Font.Text = "Font...";
			this.Line3Font.Click += new System.EventHandler(this.FontButton_Click);
			// 
			// Line3Color
			// 
			this.Line3Color.Location = new System.Drawing.Point(384, 68);
			this.Line3Color.Name = "Line3Color";
			this.Line3Color.Size = new System.Drawing.Size(56, 22);
			this.Line3Color.TabIndex = 8;
			this.Line3Color.Text = "Color...";
			this.Line3Color.Click += new System.EventHandler(this.ColorButton_Click);
			// 
			// LineLabel4
			// 
			this.LineLabel4.Location = new System.Drawing.Point(8, 99);
			this.LineLabel4.Name = "LineLabel4";
			this.LineLabel4.Size = new System.Drawing.Size(64, 16);
			this.LineLabel4.Text = "Line 4:";
			this.LineLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Line4Text
			// 
			this.Line4Text.Location = new System.Drawing.Point(80, 96);
			this.Line4Text.Name = "Line4Text";
			this.Line4Text.Size = new System.Drawing.Size(232, 20);
			this.Line4Text.TabIndex = 9;
			// 
			// Line4Font
			// 
			this.Line4Font.Location = new System.Drawing.Point(320, 96);
			this.Line4Font.Name = "Line4Font";
			this.Line4Font.Size = new System.Drawing.Size(56, 22);
			this.Line4Font.TabIndex = 10;
			this.Line4Font.Text = "Font...";
			this.Line4Font.Click += new System.EventHandler(this.FontButton_Click);
			// 
			// Line4Color
			// 
			this.Line4Color.Location = new System.Drawing.Point(384, 96);
			this.Line4Color.Name = "Line4Color";
			this.Line4Color.Size = new System.Drawing.Size(56, 22);
			this.Line4Color.TabIndex = 11;
			this.Line4Color.Text = "Color...";
			this.Line4Color.Click += new System.EventHandler(this.ColorButton_Click);
			// 
			// TitleBarLabel
			// 
			this.TitleBarLabel.Location = new System.Drawing.Point(8, 127);
			this.TitleBarLabel.Name = "TitleBarLabel";
			this.TitleBarLabel.Size = new System.Drawing.Size(64, 16);
			this.TitleBarLabel.Text = "Title bar:";
			this.TitleBarLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TitleBarText
			// 
			this.TitleBarText.Location = new System.Drawing.Point(80, 124);
			this.TitleBarText.Name = "TitleBarText";
			this.TitleBarText.Size = new System.Drawing.Size(232, 20);
			this.TitleBarText.TabIndex = 12;
			// 
			// CustomBGCheck
			// 
			this.CustomBGCheck.Location = new System.Drawing.Point(80, 152);
			this.CustomBGCheck.Name = "CustomBGCheck";
			this.CustomBGCheck.Size = new System.Drawing.Size(232, 22);
			this.CustomBGCheck.TabIndex = 13;
			this.CustomBGCheck.Text = "Custom background";
			// 
			// BGColorButton
			// 
			this.BGColorButton.Location = new System.Drawing.Point(384, 152);
			this.BGColorButton.Name = "BGColorButton";
			this.BGColorButton.Size = new System.Drawing.Size(56, 22);
			this.BGColorButton.TabIndex = 14;
			this.BGColorButton.Text = "Color...";
			this.BGColorButton.Click += new System.EventHandler(this.BGColorButton_Click);
			// 
			// AAMethodLabel
			// 
			this.AAMethodLabel.Location = new System.Drawing.Point(8, 183);
			this.AAMethodLabel.Name = "AAMethodLabel";
			this.AAMethodLabel.Size = new System.Drawing.Size(64, 16);
			this.AAMethodLabel.Text = "Smoothing:";
			this.AAMethodLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// AAMethodCombo
			// 
			this.AAMethodCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.AAMethodCombo.Items.AddRange(new object[] {
															   "System default",
															   "Anti-alias, grid fit",
															   "Anti-alias",
															   "ClearType, grid fit",
															   "Single bit, grid fit"});
			this.AAMethodCombo.Location = new System.Drawing.Point(80, 180);
			this.AAMethodCombo.Name = "AAMethodCombo";
			this.AAMethodCombo.Size = new System.Drawing.Size(232, 21);
			this.AAMethodCombo.TabIndex = 15;
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(304, 216);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(64, 24);
			this.OKButton.TabIndex = 16;
			this.OKButton.Text = "OK";
			// 
			// CancelButton2
			// 
			this.CancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton2.Location = new System.Drawing.Point(376, 216);
			this.CancelButton2.Name = "CancelButton2";
			this.CancelButton2.Size = new System.Drawing.Size(64, 24);
			this.CancelButton2.TabIndex = 17;
			this.CancelButton2.Text = "Cancel";
			// 
			// PrettyPopLines
			// 
			this.AcceptButton = this.OKButton;
			this.CancelButton = this.CancelButton2;
			this.ClientSize = new System.Drawing.Size(448, 248);
			this.Controls.Add(this.LineLabel1);
			this.Controls.Add(this.Line1Text);
			this.Controls.Add(this.Line1Font);
			this.Controls.Add(this.Line1Color);
			this.Controls.Add(this.LineLabel2);
			this.Controls.Add(this.Line2Text);
			this.Controls.Add(this.Line2Font);
			this.Controls.Add(this.Line2Color);
			this.Controls.Add(this.LineLabel3);
			this.Controls.Add(this.Line3Text);
			this.Controls.Add(this.Line3Font);
			this.Controls.Add(this.Line3Color);
			this.Controls.Add(this.LineLabel4);
			this.Controls.Add(this.Line4Text);
			this.Controls.Add(this.Line4Font);
			this.Controls.Add(this.Line4Color);
			this.Controls.Add(this.TitleBarLabel);
			this.Controls.Add(this.TitleBarText);
			this.Controls.Add(this.CustomBGCheck);
			this.Controls.Add(this.BGColorButton);
			this.Controls.Add(this.AAMethodLabel);
			this.Controls.Add(this.AAMethodCombo);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.CancelButton2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrettyPopLines";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Lines, Fonts, Colors";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>The line's text box shows its font and colour.</summary>
		public void SetLine(int Index, Font LineFont, Color LineColor)
		{
			LineFonts[Index] = LineFont;
			LineColors[Index] = LineColor;
			LineTexts[Index].Font = LineFont;
			LineTexts[Index].ForeColor = LineColor;
		}

		private void FontButton_Click(object sender, System.EventArgs e)
		{
			// The sender's position among the four buttons is the line index: 0 for Line1Font
			// through 3 for Line4Font.
			int Index = Array.IndexOf(new Button[] { Line1Font, Line2Font, Line3Font, Line4Font }, sender);
			// Starts from the line's current font, which the caller's SetLine calls provide.
			fontDialog1.Font = LineFonts[Index];
			if (fontDialog1.ShowDialog(this) == DialogResult.OK)
			{
				SetLine(Index, fontDialog1.Font, LineColors[Index]);
			}
		}

		private void ColorButton_Click(object sender, System.EventArgs e)
		{
			int Index = Array.IndexOf(new Button[] { Line1Color, Line2Color, Line3Color, Line4Color }, sender);
			colorDialog1.Color = LineColors[Index];
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				SetLine(Index, LineFonts[Index], colorDialog1.Color);
			}
		}

		private void BGColorButton_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = BGColor;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				BGColor = colorDialog1.Color;
				// Choosing a background colour also ticks the check box, since FillPopUp only uses
				// CustomBG when IsCustomBG is set.
				CustomBGCheck.Checked = true;
			}
		}
	}
}
