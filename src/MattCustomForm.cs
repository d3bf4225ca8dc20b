using System;
using System.Windows.Forms;

public class MattCustomForm : Form
{
	protected double MyOpac;
	public double Opacity
	{
		get {return MyOpac;}
		// Stores the requested value so the getter returns it unchanged. At 0.99 or above it sets
		// full alpha on the window directly instead.
		set 
		{
			MyOpac = value;

			if(value < 0.99)
			{
				base.Opacity = value;
			}
			else
			{
				IntPtr p = Handle;
				Module1.SetLayeredWindowAttributes(p.ToInt32(), 0, 255, 2);
			}
		}
	}
	public MattCustomForm()
	{
	}
	// A re-made window gets the base opacity back, so full alpha is set on it again.
	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);
		if (MyOpac >= 0.99) Opacity = MyOpac;
	}
}
