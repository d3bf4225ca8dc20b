/*
 * Shows a topmost "Now Playing" tool window with album art and up to four text lines, and fades it
 * in, holds it, then fades it out on a 40 ms timer. Fade, hover, anchor and text-smoothing
 * settings are integers read through pointers given to TakeConfigs. The tick, paint and hover
 * handlers dereference those pointers, so TakeConfigs must run before they do. The four labels
 * stay hidden and only supply Text, Font and ForeColor, which Main_OnPaint draws itself. Hovering
 * over the form or any child pauses the fade at full opacity, and leaving resumes it.
 */
namespace foo_ui_please {
using System;
using ConfigInt = global::cfg_int;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


public partial class InfoPopUp : MattCustomForm
{
	private static bool ReallyExit=false;

	public Object Dummy;
	public PictureBox AlbumPic = new PictureBox();
	public Panel MiddleSeparator = new Panel();

	public Label FormatLabel = new Label();
	public Label AlbumLabel = new Label();
	public Label ArtistLabel = new Label();
	public Label TitleLabel = new Label();
	public Image TheArtImage;
	public int NewFadeIn;

	/// <summary>
	/// These pointers are read again on every tick and paint, so a changed setting takes effect
	/// without another TakeConfigs call. Time values are divided by 40, the timer interval, to turn
	/// them into tick counts.
	/// </summary>
	unsafe ConfigInt* FadeIn;
	unsafe ConfigInt* FadeStay;
	unsafe ConfigInt* FadeOut;
	unsafe ConfigInt* TargetOpac;
	unsafe ConfigInt* HoverOn;
	unsafe ConfigInt* NoFadeOut;
	unsafe ConfigInt* MoveMap;
	unsafe ConfigInt* AAMethod;
	unsafe ConfigInt* AnchorXType;
	unsafe ConfigInt* AnchorYType;
	unsafe ConfigInt* AnchorX;
	unsafe ConfigInt* AnchorY;
	public bool ReallyQuitIt = false;

	/// <summary>
	/// Holds each sender whose MouseEnter has not yet been matched by a MouseLeave. Hover starts
	/// when the list goes from empty to one entry and ends when it empties again.
	/// </summary>
	public ArrayList WeAreIn = new ArrayList();
	public bool OutsideIn;
	/// <summary>
	/// 0 means fading in. 1 and up counts ticks of the hold phase, and fading out starts once it
	/// reaches FadeStay/40.
	/// </summary>
	public int StateOfFade;
	private double OldOpac;
	private object OldSend;
	bool MouseIn;
	int MouseMoved;
	private int OldState;

	public bool AlreadyIn;
	public bool WatchOut;

	public bool Down = false;
	private bool MovedIt;
	private int LastX;
	private int LastY;

	int LeftRule;
	int RightRule;
	int TopRule;
	int BottomRule;
	unsafe HMONITOR__* LastMonitor;

    public System.Windows.Forms.Timer FadeTimer;
    
	private System.ComponentModel.IContainer components;
	

	
	
	
	public InfoPopUp()
	{
		InitializeComponent();
		// Double buffering avoids flicker, since Main_OnPaint redraws all text by hand on every
		// paint.
		SetStyle(ControlStyles.AllPaintingInWmPaint|ControlStyles.OptimizedDoubleBuffer,true);
	}

	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
	
	public unsafe void TakeConfigs(ConfigInt* In, ConfigInt* Stay, ConfigInt* Out, ConfigInt* Target, ConfigInt* Hover, ConfigInt* NoFade, ConfigInt* MoveMap, ConfigInt* AAMethod, ConfigInt* AnchorXType, ConfigInt* AnchorYType, ConfigInt* AnchorX, ConfigInt* AnchorY)
	{
		this.FadeIn = In;
		this.FadeStay = Stay;
		this.FadeOut = Out;
		this.TargetOpac = Target;
		this.HoverOn = Hover;
		this.NoFadeOut = NoFade;
		this.MoveMap = MoveMap;
		this.AAMethod = AAMethod;
		this.AnchorXType = AnchorXType;
		this.AnchorYType = AnchorYType;
		this.AnchorX = AnchorX;
		this.AnchorY = AnchorY;
	}
		
	private void InitializeComponent()
	{
		components=new System.ComponentModel.Container();
		FadeTimer=new System.Windows.Forms.Timer(components);
		this.Paint += new System.Windows.Forms.PaintEventHandler(this.Main_OnPaint);
		this.Move += new System.EventHandler(this.Main_OnMove);
		this.SuspendLayout();
		
		AlbumPic.BackColor=Color.Transparent;
		AlbumPic.BorderStyle=System.Windows.Forms.BorderStyle.FixedSingle;
		AlbumPic.Dock=System.Windows.Forms.DockStyle.Left;
		AlbumPic.Location=new System.Drawing.Point(4, 4);
		AlbumPic.Name="AlbumPic";
		AlbumPic.Size=new System.Drawing.Size(64, 74);
		AlbumPic.SizeMode=System.Windows.Forms.PictureBoxSizeMode.StretchImage;
		AlbumPic.TabIndex=0;
		AlbumPic.TabStop=false;
		AlbumPic.MouseEnter += new System.EventHandler(this.InfoPopUp_MouseEnter);
		AlbumPic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseUp);
		AlbumPic.MouseLeave += new System.EventHandler(this.InfoPopUp_MouseLeave);
		AlbumPic.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseDown);
		AlbumPic.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseMove);
		AlbumPic.Paint += new System.Windows.Forms.PaintEventHandler(this.AlbumPic_OnPaint); 
		FormatLabel.AutoSize=true;
		FormatLabel.Visible=false;	//Skin Issue
		FormatLabel.BackColor=Color.Transparent;
		FormatLabel.Dock=System.Windows.Forms.DockStyle.Top;
		FormatLabel.Font=new Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		FormatLabel.Location=new System.Drawing.Point(84, 55);
		FormatLabel.UseMnemonic=false;
		FormatLabel.Name="FormatLabel";
		FormatLabel.Size=new System.Drawing.Size(64, 16);
		FormatLabel.TabIndex=14;
		FormatLabel.Text="MP3 etc etc";
		FormatLabel.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
		FormatLabel.MouseEnter += new System.EventHandler(this.InfoPopUp_MouseEnter);
		FormatLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseUp);
		FormatLabel.MouseLeave += new System.EventHandler(this.InfoPopUp_MouseLeave);
		FormatLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseDown);
		FormatLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseMove);
		AlbumLabel.AutoSize=true;
		AlbumLabel.Visible=false;	//Skin Issue
		AlbumLabel.BackColor=Color.Transparent;
		AlbumLabel.Dock=System.Windows.Forms.DockStyle.Top;
		AlbumLabel.Font=new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
		AlbumLabel.Location=new System.Drawing.Point(84, 39);
		AlbumLabel.Name="AlbumLabel";
		AlbumLabel.Size=new System.Drawing.Size(36, 16);
		AlbumLabel.TabIndex=12;
		AlbumLabel.Text="Album";
		AlbumLabel.UseMnemonic=false;
		AlbumLabel.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
		AlbumLabel.MouseEnter += new System.EventHandler(this.InfoPopUp_MouseEnter);
		AlbumLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseUp);
		AlbumLabel.MouseLeave += new System.EventHandler(this.InfoPopUp_MouseLeave);
		AlbumLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseDown);
		AlbumLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseMove);
		ArtistLabel.AutoSize=true;
		ArtistLabel.Visible=false;	//Skin Issue
		ArtistLabel.BackColor=Color.Transparent;
		ArtistLabel.Dock=System.Windows.Forms.DockStyle.Top;
		ArtistLabel.Location=new System.Drawing.Point(84, 4);
		ArtistLabel.Name="ArtistLabel";
		ArtistLabel.Size=new System.Drawing.Size(30, 16);
		ArtistLabel.TabIndex=10;
		ArtistLabel.Text="Artist";
		ArtistLabel.UseMnemonic=false;
		ArtistLabel.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
		ArtistLabel.MouseEnter += new System.EventHandler(this.InfoPopUp_MouseEnter);
		ArtistLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseUp);
		ArtistLabel.MouseLeave += new System.EventHandler(this.InfoPopUp_MouseLeave);
		ArtistLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseDown);
		ArtistLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseMove);
		TitleLabel.AutoSize=true;
		TitleLabel.Visible=false;	//Skin Issue
		TitleLabel.BackColor=Color.Transparent;
		TitleLabel.Dock=System.Windows.Forms.DockStyle.Top;
		TitleLabel.Font=new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		TitleLabel.Location=new System.Drawing.Point(84, 20);
		TitleLabel.Name="TitleLabel";
		TitleLabel.Size=new System.Drawing.Size(32, 19);
		TitleLabel.TabIndex=11;
		TitleLabel.Text="Title";
		TitleLabel.UseMnemonic=false;
		TitleLabel.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
		TitleLabel.MouseEnter += new System.EventHandler(this.InfoPopUp_MouseEnter);
		TitleLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseUp);
		TitleLabel.MouseLeave += new System.EventHandler(this.InfoPopUp_MouseLeave);
		TitleLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseDown);
		TitleLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseMove);
	
       FadeTimer.Interval=40;
       FadeTimer.Tick+=new System.EventHandler(this.FadeTimer_Tick);

		MiddleSeparator.BackColor=Color.Transparent;
		MiddleSeparator.Dock=System.Windows.Forms.DockStyle.Left;
		MiddleSeparator.Location=new System.Drawing.Point(68, 4);
		MiddleSeparator.Name="MiddleSeparator";
		MiddleSeparator.Size=new System.Drawing.Size(16, 74);
		MiddleSeparator.TabIndex=0;
		MiddleSeparator.MouseUp += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseUp);
		MiddleSeparator.MouseEnter += new System.EventHandler(this.InfoPopUp_MouseEnter);
		MiddleSeparator.MouseLeave += new System.EventHandler(this.InfoPopUp_MouseLeave);
		MiddleSeparator.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseDown);
		MiddleSeparator.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseMove);

		this.AutoScaleBaseSize=new System.Drawing.Size(5, 13);
		this.ClientSize=new System.Drawing.Size(314, 82);
		this.Controls.Add(FormatLabel);
		this.Controls.Add(AlbumLabel);
		this.Controls.Add(TitleLabel);
		this.Controls.Add(ArtistLabel);
		this.Controls.Add(MiddleSeparator);
		this.Controls.Add(AlbumPic);
		this.DockPadding.All = 4;
		this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		this.MaximizeBox=false;
		this.MinimizeBox=false;
		this.Name="InfoPopUp";
		this.ShowInTaskbar=false;
		this.StartPosition=System.Windows.Forms.FormStartPosition.Manual;
		this.Text="Now Playing";
		this.TopMost=true;

		this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseDown);
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InfoPopUp_Closing); 
		this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseUp);
		this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoPopUp_MouseMove);
		this.MouseEnter += new System.EventHandler(this.InfoPopUp_MouseEnter);
		this.MouseLeave += new System.EventHandler(this.InfoPopUp_MouseLeave);
		this.ResumeLayout(false);


        
	}

	/// <summary>
	/// A close by the user is cancelled, so the form is only hidden and can be shown again. For any
	/// other reason the form is hidden and the timer stopped, and the close goes ahead.
	/// </summary>
	private void InfoPopUp_Closing(object sender, FormClosingEventArgs e)
	{
		Hide();
		FadeTimer.Enabled = false;
		if (e.CloseReason == CloseReason.UserClosing)
		{
			e.Cancel=true;
			return;
		}
	}
	
	/// <summary>
	/// Duplicate enters from the same control are ignored, so EnteredIt runs only when the pointer
	/// first gets over the form or one of its children.
	/// </summary>
	public unsafe void InfoPopUp_MouseEnter(object sender, EventArgs e)
	{
		if (HoverOn->Value==0) 
		{
			return;
		}
		if (WeAreIn.Contains(sender)) 
		{
			return;
		}
		if (WeAreIn.Count==0)
		{
			EnteredIt();
		}
		WeAreIn.Add(sender);
	}
	

	/// <summary>
	/// With FadeIn 0, the form jumps straight to the target opacity and moves to the hold phase.
	/// The switch below then runs its hold branch in that same tick.
	/// </summary>
	private unsafe void FadeTimer_Tick(object sender, EventArgs e)
	{
		double RealOpac=(double)(TargetOpac->Value)/100;
		if (FadeIn->Value==0 && StateOfFade==0) 
		{
			Opacity=RealOpac;
			StateOfFade=1;
			if (NoFadeOut->Value!=0)
			{
				FadeTimer.Enabled=false;
			}
		}
		switch (this.StateOfFade)
		{
			case 0:
			{
				// Example: TargetOpac 80 and FadeIn 400 give 400/40 = 10 ticks, so each tick adds
				// 0.8/10 = 0.08.
				Opacity=Opacity+RealOpac/(FadeIn->Value/40);
				if (this.Opacity>=RealOpac)
				{
					Opacity=RealOpac;
					StateOfFade=1;
					if (NoFadeOut->Value!=0)
					{
						FadeTimer.Enabled=false;
					}
				}
				break;
			}
			default:
			{
				// Example: FadeStay 2000 gives 50, so the count runs from 1 to 50 before the
				// fade-out starts. With NoFadeOut set the count never grows and the form stays
				// shown.
				if (StateOfFade>=FadeStay->Value/40)
				{
					Opacity=Opacity-RealOpac/(FadeOut->Value/40);
					if (this.Opacity<=0)
					{
						FadeTimer.Enabled=false;
						Hide();
					}
				}
				else
				{
                    if(NoFadeOut->Value==0)
					    StateOfFade++;
				}
				break;
			}
		} //switch
	}

	/// <summary>
	/// Restarts at the fade-in phase and clears the hover bookkeeping. Opacity is not reset here,
	/// so the fade-in starts from whatever opacity the form already has.
	/// </summary>
	public void StartTimer()
	{
		MouseIn=false;
		OldSend=null;
		StateOfFade=0;
		FadeTimer.Enabled=true;
	}

	public unsafe void InfoPopUp_MouseLeave(object sender, System.EventArgs e)
	{
		if (HoverOn->Value==0) 
		{
			return;
		}
		WeAreIn.Remove(sender);
		if (WeAreIn.Count==0)
		{
			LeftIt();
		}
	}
	
	
	/// <summary>
	/// Saves the opacity and phase so LeftIt can restore them. Setting StateOfFade to 1 keeps the
	/// tick's fade-in branch from running.
	/// </summary>
	public void EnteredIt()
	{
		OldOpac=Opacity;
		OldState=StateOfFade;
		StateOfFade=1;
		Opacity=1;
		FadeTimer.Enabled=false;
	}

	/// <summary>
	/// If the hover began during fade-in, the fade resumes from the saved opacity. Otherwise the
	/// form goes back to the target opacity and the hold count restarts at 1, so the full stay time
	/// runs again.
	/// </summary>
	public unsafe void LeftIt()
	{
		if (OldState==0)
		{
			StateOfFade=0;
			Opacity=OldOpac;
		}
		else
		{
			Opacity=(double)TargetOpac->Value/100;
			StateOfFade=1;
		}
		
		FadeTimer.Enabled=true;
	}


	/// <summary>
	/// When Down is set, the release ends that state, clears LastMonitor and repaints to remove the
	/// guide lines. Any other release passes the mouse button to Module1.HandleClick.
	/// </summary>
	public unsafe void InfoPopUp_MouseUp(object sender, MouseEventArgs e)
	{
		if (Down) 
		{
			Down=false;
			LastMonitor=null;
			Invalidate();
		}
		else
		{
			Down=false;
			Module1.HandleClick((int)e.Button);
		}
	}
	
	private void AlbumPic_OnPaint(Object Sender, PaintEventArgs e)
	{
		e.Graphics.InterpolationMode=InterpolationMode.HighQualityBicubic;
		if (TheArtImage!=null)
		{
			// Stretches the whole image over the picture box without keeping its aspect ratio,
			// starting one pixel outside the top-left corner.
			RectangleF DestRect = new RectangleF(-1, -1, AlbumPic.ClientSize.Width+1, AlbumPic.ClientSize.Height+1);
			RectangleF SourceRect = new RectangleF(0, 0, TheArtImage.Width, TheArtImage.Height);
			e.Graphics.DrawImage(TheArtImage, DestRect, SourceRect, GraphicsUnit.Pixel);
		}
	}
	
	private unsafe void Main_OnPaint(Object Sender, PaintEventArgs e)
	{
		StringFormat TextFormat = new StringFormat(StringFormat.GenericTypographic);
		TextFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
		Label[] Labels = {ArtistLabel, TitleLabel, AlbumLabel, FormatLabel};
		
        SolidBrush MyBrush;
		// While Down is set, translucent red lines mark the anchor. An X type of 1 gives the
		// centre and 2 the right edge; any other value gives the left edge. The Y type works the
		// same way for the top, middle and bottom.
		if (Down)
		{
			Pen Guide = new Pen(Color.FromArgb(128,Color.Red),4);
			switch (AnchorXType->Value)
			{
				case 0:
				default:
				{
					e.Graphics.DrawLine( Guide,2,ClientRectangle.Top,2,ClientRectangle.Bottom);
					break;
				}
				case 1:
				{
					e.Graphics.DrawLine( Guide,ClientSize.Width/2,ClientRectangle.Top,ClientSize.Width/2,ClientRectangle.Bottom);
					break;
				}
				case 2:
				{
					e.Graphics.DrawLine( Guide,ClientRectangle.Right-2, ClientRectangle.Top,ClientRectangle.Right-2,ClientRectangle.Bottom);
					break;
				}
			}
			switch (AnchorYType->Value)
			{
				case 0:
				default:
				{
					e.Graphics.DrawLine( Guide,0,2,ClientRectangle.Right,2);
					break;
				}
				case 1:
				{
					e.Graphics.DrawLine( Guide,0,ClientSize.Height/2,ClientRectangle.Right,ClientSize.Height/2);
					break;
				}
				case 2:
				{
					e.Graphics.DrawLine( Guide,0,ClientRectangle.Bottom-2, ClientRectangle.Right,ClientRectangle.Bottom-2);
					break;
				}
			}
			Guide.Dispose();
		}

		// Values outside 0 to 4 fall back to SystemDefault.
		switch (this.AAMethod->Value)
		{
			case 0:
			{
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
				break;
			}
			case 1:
			{
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				break;
			}
			case 2:
			{
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				break;
			}
			case 3:
			{
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				break;
			}
			case 4:
			{
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
				break;
			}
			default:
			{
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
				break;
			}

		}
		
		// Width left for text to the right of the picture and separator, with 4 px padding on each
		// side. Example: 314 - (4 + 64 + 16 + 4) = 226.
		int SizeLeft = ClientSize.Width - (4 + AlbumPic.Width + MiddleSeparator.Width + 4);
		float Ypos=4;
		char[] Seps = { '\t' };
		foreach(Label Lab in Labels)
		{
			int MySizeLeft = SizeLeft;
			float MaxHeight=0;
			// Each label is drawn whether or not it is Visible. Its text is split at tabs: the
			// first part is left-aligned, the second is right-aligned against the right edge, and
			// the third is centred over the whole text area. Ypos then moves down by the tallest
			// part plus 2 px.
			string[] Texts = (Lab.Text).Split(Seps);
			if (Texts.Length > 0)
			{
				TextFormat.Alignment = StringAlignment.Near;
				SizeF SectionSize = e.Graphics.MeasureString(Texts[0], Lab.Font, SizeLeft, TextFormat);
				RectangleF DestRect = new RectangleF(
                    AlbumPic.Width+MiddleSeparator.Width+4, Ypos, 
                    SectionSize.Width, SectionSize.Height);
				MyBrush = new SolidBrush(Lab.ForeColor);
				e.Graphics.DrawString(Texts[0], Lab.Font, MyBrush, DestRect, TextFormat);
				MyBrush.Dispose();
				if (SectionSize.Height>0) 
				{
					MaxHeight = SectionSize.Height;
				}
				MySizeLeft =  (int)(SizeLeft - SectionSize.Width);
			}
			if (Texts.Length > 1)
			{
				// The right-hand part may only use the width the left part left over, plus one
				// pixel.
				TextFormat.Alignment = StringAlignment.Far;
				SizeF SectionSize = e.Graphics.MeasureString(Texts[1], Lab.Font, MySizeLeft+1, TextFormat);
				RectangleF DestRect = new RectangleF(
					ClientSize.Width-SectionSize.Width-4, Ypos, 
					SectionSize.Width, SectionSize.Height);
				MyBrush = new SolidBrush(Lab.ForeColor);
				e.Graphics.DrawString(Texts[1], Lab.Font, MyBrush, DestRect, TextFormat);
				MyBrush.Dispose();
				if (SectionSize.Height > MaxHeight) 
				{
					MaxHeight = SectionSize.Height;
				}
				MySizeLeft = (int)(MySizeLeft - SectionSize.Width);
			}
			if (Texts.Length > 2)
			{
				TextFormat.Alignment = StringAlignment.Center;
				SizeF SectionSize = e.Graphics.MeasureString(Texts[2], Lab.Font, MySizeLeft ,TextFormat);
				RectangleF DestRect = new RectangleF(
					AlbumPic.Width+MiddleSeparator.Width+4, Ypos, 
					SizeLeft, SectionSize.Height);
				MyBrush = new SolidBrush(Lab.ForeColor);
				e.Graphics.DrawString(Texts[2], Lab.Font, MyBrush, DestRect, TextFormat);
				MyBrush.Dispose();
				if (SectionSize.Height > MaxHeight) 
				{
					MaxHeight = SectionSize.Height;
				}
			}
			Ypos = MaxHeight + Ypos+2;

		}
		TextFormat.Dispose();
	}
}//End InfoPopUp
}//End Namespace
