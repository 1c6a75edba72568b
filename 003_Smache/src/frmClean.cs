/*
 * Prompt shown before the database is compacted: Clean sets DoClean and closes with OK, Cancel
 * closes with Cancel, and DoDelete reports the check box.
 */
using System;
using System.Windows.Forms;

namespace Smache
{
	/// <summary>
	/// Asks before the database is cleaned (compacted), and whether unavailable caches that have
	/// no visits are removed on the way.
	/// </summary>
	public class frmClean : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu	mnuMain;
		private System.Windows.Forms.MenuItem	mnuClean;
		private System.Windows.Forms.MenuItem	mnuCancel;
		private System.Windows.Forms.Label		lblInfo;
		private System.Windows.Forms.CheckBox	chkDelete;

		/// <summary>
		/// Set only by Clean, so closing the dialog any other way leaves it false.
		/// </summary>
		bool vDoClean = false;

		public frmClean()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuClean = new System.Windows.Forms.MenuItem();
			this.mnuCancel = new System.Windows.Forms.MenuItem();
			this.lblInfo = new System.Windows.Forms.Label();
			this.chkDelete = new System.Windows.Forms.CheckBox();
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.Add(this.mnuClean);
			this.mnuMain.MenuItems.Add(this.mnuCancel);
			// 
			// mnuClean
			// 
			this.mnuClean.Text = "Clean";
			this.mnuClean.Click += new System.EventHandler(this.mnuClean_Click);
			// 
			// mnuCancel
			// 
			this.mnuCancel.Text = "Cancel";
			this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
			// 
			// lblInfo
			// 
			this.lblInfo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblInfo.Location = new System.Drawing.Point(8, 8);
			this.lblInfo.Size = new System.Drawing.Size(224, 64);
			this.lblInfo.Text = "Cleaning rewrites the database files without the records that were deleted. Back up the database first.";
			// 
			// chkDelete
			// 
			this.chkDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.chkDelete.Location = new System.Drawing.Point(8, 80);
			this.chkDelete.Size = new System.Drawing.Size(224, 32);
			this.chkDelete.Text = "Remove unavailable caches that have no visits";
			// 
			// frmClean
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.chkDelete);
			this.Controls.Add(this.lblInfo);
			this.Menu = this.mnuMain;
			this.Text = "Clean Database";
		}

		/// <summary>
		/// True when the user chose Clean.
		/// </summary>
		public bool DoClean
		{
			get { return vDoClean; }
		}

		/// <summary>
		/// True when unavailable caches are to be removed.
		/// </summary>
		public bool DoDelete
		{
			// Read live from the check box, so it can be true after Cancel as well.
			get { return chkDelete.Checked; }
		}

		private void mnuClean_Click(object sender, System.EventArgs e)
		{
			vDoClean = true;
			this.DialogResult = DialogResult.OK;
		}

		private void mnuCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
