namespace foo_ui_please {
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class InfoPopUp
{
	// The pop-up only informs; it never takes the focus from the player.
	protected override bool ShowWithoutActivation
	{
		get {return true;}
	}

	/// <summary>
	/// A button whose bit is in MoveMap starts a drag. Positions are taken on the screen, since
	/// the sender may be any of the child controls.
	/// </summary>
	public unsafe void InfoPopUp_MouseDown(object sender, MouseEventArgs e)
	{
		if ((MoveMap->Value & (int)e.Button) == 0)
		{
			return;
		}
		Point Where = ((Control)sender).PointToScreen(e.Location);
		Down = true;
		MovedIt = false;
		LastX = Where.X;
		LastY = Where.Y;
		Invalidate();
	}

	public void InfoPopUp_MouseMove(object sender, MouseEventArgs e)
	{
		if (!Down)
		{
			return;
		}
		Point Where = ((Control)sender).PointToScreen(e.Location);
		if (Where.X == LastX && Where.Y == LastY)
		{
			return;
		}
		MovedIt = true;
		Location = new Point(Left + Where.X - LastX, Top + Where.Y - LastY);
		LastX = Where.X;
		LastY = Where.Y;
	}

	/// <summary>
	/// While dragging, the thirds of the screen's working area pick the anchor: left third 0,
	/// middle 1, right third 2 (the same for top, middle, bottom). AnchorX/AnchorY keep that
	/// edge's or the centre's screen coordinate.
	/// </summary>
	private unsafe void Main_OnMove(object sender, EventArgs e)
	{
		if (!Down)
		{
			return;
		}
		Screen[] Screens = Screen.AllScreens;
		Screen MyScreen = Screen.FromControl(this);
		HMONITOR__* Monitor = (HMONITOR__*)(Array.IndexOf(Screens, MyScreen) + 1);
		if (Monitor != LastMonitor)
		{
			Rectangle Area = MyScreen.WorkingArea;
			LeftRule = Area.Left + Area.Width / 3;
			RightRule = Area.Right - Area.Width / 3;
			TopRule = Area.Top + Area.Height / 3;
			BottomRule = Area.Bottom - Area.Height / 3;
			LastMonitor = Monitor;
		}
		int CentreX = Left + Width / 2;
		int CentreY = Top + Height / 2;
		AnchorXType->Value = CentreX < LeftRule ? 0 : (CentreX > RightRule ? 2 : 1);
		AnchorYType->Value = CentreY < TopRule ? 0 : (CentreY > BottomRule ? 2 : 1);
		AnchorX->Value = Left + Width * AnchorXType->Value / 2;
		AnchorY->Value = Top + Height * AnchorYType->Value / 2;
		Invalidate();
	}
}
}
