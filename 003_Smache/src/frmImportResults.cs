/*
 * Read-only summary of one import: Setup writes the counts of an ImportCounts and the elapsed time
 * into a single multiline text box, and OK closes the dialog; until Setup runs the box stays
 * empty.
 */
using System;
using System.Windows.Forms;

using SExport;

namespace Smache
{
	/// <summary>
	/// Summary of an import: files read, records read, inserted, updated and deleted, and the time
	/// it took.
	/// </summary>
	public class frmImportResults : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu	mnuMain;
		private System.Windows.Forms.MenuItem	mnuOK;
		private System.Windows.Forms.TextBox	txtResults;

		public frmImportResults()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuOK = new System.Windows.Forms.MenuItem();
			this.txtResults = new System.Windows.Forms.TextBox();
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.Add(this.mnuOK);
			// 
			// mnuOK
			// 
			this.mnuOK.Text = "OK";
			this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
			// 
			// txtResults
			// 
			this.txtResults.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtResults.Location = new System.Drawing.Point(0, 0);
			this.txtResults.Multiline = true;
			this.txtResults.ReadOnly = true;
			this.txtResults.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtResults.Size = new System.Drawing.Size(240, 268);
			// 
			// frmImportResults
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.txtResults);
			this.Menu = this.mnuMain;
			this.Text = "Import Results";
		}

		/// <summary>
		/// Fills the summary from the counts of all the files imported.
		/// </summary>
		public void Setup(ImportCounts IC, TimeSpan Elapsed)
		{
			// Rows are label, tab, count, joined by CRLF; minutes and seconds are padded to two
			// digits and hours are not, so 1 h 5 min 3 s shows 1:05:03. Waypoints get no Updated
			// or Deleted row, and caches and cache waypoints no Deleted row.
			txtResults.Text =
				"Files:\t" + IC.Files + "\r\n" +
				"Time:\t" + Elapsed.Hours + ":" + Elapsed.Minutes.ToString("00") + ":" + Elapsed.Seconds.ToString("00") + "\r\n\r\n" +
				"CACHES\r\n  Read:\t" + IC.TotalCaches + "\r\n  Inserted:\t" + IC.InsertedCaches + "\r\n  Updated:\t" + IC.UpdatedCaches + "\r\n" +
				"LOGS\r\n  Read:\t" + IC.TotalLogs + "\r\n  Inserted:\t" + IC.InsertedLogs + "\r\n  Updated:\t" + IC.UpdatedLogs + "\r\n  Deleted:\t" + IC.DeletedLogs + "\r\n" +
				"TRAVEL BUGS\r\n  Read:\t" + IC.TotalBugs + "\r\n  Inserted:\t" + IC.InsertedBugs + "\r\n  Updated:\t" + IC.UpdatedBugs + "\r\n  Deleted:\t" + IC.DeletedBugs + "\r\n" +
				"CACHE WAYPOINTS\r\n  Read:\t" + IC.TotalCacheWaypoints + "\r\n  Inserted:\t" + IC.InsertedCacheWaypoints + "\r\n  Updated:\t" + IC.UpdatedCacheWaypoints + "\r\n" +
				"WAYPOINTS\r\n  Read:\t" + IC.TotalWaypoints + "\r\n  Inserted:\t" + IC.InsertedWaypoints;
		}

		private void mnuOK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
	}
}
