/*
 * Shows a modal list of the given names. OK, Enter or a double-click on an item closes it with OK,
 * and Pick then returns the selected item; Cancel or Escape gives null.
 */
using System;
using System.Windows.Forms;

namespace foo_ui_please
{
	/// <summary>Lets the user pick one of the player's context commands for "Other...".</summary>
	public class ContextCommandPicker : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ListBox CommandList;
		public System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button CancelButton2;

		public ContextCommandPicker()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.CommandList = new System.Windows.Forms.ListBox();
			this.OKButton = new System.Windows.Forms.Button();
			this.CancelButton2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// CommandList
			// 
			this.CommandList.Location = new System.Drawing.Point(8, 8);
			this.CommandList.Name = "CommandList";
			this.CommandList.Size = new System.Drawing.Size(224, 160);
			this.CommandList.TabIndex = 0;
			this.CommandList.DoubleClick += new System.EventHandler(this.CommandList_DoubleClick);
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(96, 176);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(64, 24);
			this.OKButton.TabIndex = 1;
			this.OKButton.Text = "OK";
			// 
			// CancelButton2
			// 
			this.CancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton2.Location = new System.Drawing.Point(168, 176);
			this.CancelButton2.Name = "CancelButton2";
			this.CancelButton2.Size = new System.Drawing.Size(64, 24);
			this.CancelButton2.TabIndex = 2;
			this.CancelButton2.Text = "Cancel";
			// 
			// ContextCommandPicker
			// 
			this.AcceptButton = this.OKButton;
			this.CancelButton = this.CancelButton2;
			this.ClientSize = new System.Drawing.Size(240, 208);
			this.Controls.Add(this.CommandList);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.CancelButton2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ContextCommandPicker";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Context command";
			this.ResumeLayout(false);
		}
		#endregion

		private void CommandList_DoubleClick(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		/// <summary>The chosen name, or null when nothing was chosen.</summary>
		public static string Pick(IWin32Window Owner, string[] Names)
		{
			ContextCommandPicker Picker = new ContextCommandPicker();
			Picker.CommandList.Items.AddRange(Names);
			if (Picker.ShowDialog(Owner) != DialogResult.OK)
			{
				return null;
			}
			// OK with no item selected also returns null, because SelectedItem is then null.
			return (string)Picker.CommandList.SelectedItem;
		}
	}
}
