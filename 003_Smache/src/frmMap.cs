/*
 * Lets the user create or edit a named location, given either as a latitude/longitude rectangle or
 * as a center point with a distance, and records which caches fall inside it. SetDialog must run
 * before the form is shown: it keeps the cache collection and map, sizes the controls to the
 * screen, wires the clipboard menus and fills the fields from an existing location. All saving
 * happens in the Closing handler, which validates the visible panel, turns its input into Min/Max
 * X and Y bounds, adds or updates the entry in MapController.sLocations, writes the index file and
 * calls AddToCacheMap to rebuild the location's cache indexes. The clipboard handlers share one
 * set of menu items among per-box context menus and pass coordinate pairs through
 * MapController.LatLongCB.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms; 

namespace Smache
{
	/// <summary>
	/// The two input panels sit at the same position and size, so only their visibility decides
	/// which mode the user sees and which one the Closing handler reads.
	/// </summary>
	public class frmMap : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Set only by the Cancel menu item; the Closing handler checks it first, so a cancel skips
		/// all validation and saving.
		/// </summary>
		private bool DoCancel = false;
		/// <summary>
		/// Cache collection scanned by AddToCacheMap; it is assigned in SetDialog, so that call
		/// must come before any save.
		/// </summary>
		private SDS.Caches Cs;
		/// <summary>
		/// Cache map whose indexes AddToCacheMap removes and updates.
		/// </summary>
		private SDS.CacheMap CM;
		/// <summary>
		/// Location being edited; null means the dialog creates a new one on close. The Closing
		/// handler compares it with any same-named entry, so keeping the current name is not
		/// reported as a duplicate.
		/// </summary>
		private SDS.LocationX EditLoc = null;
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem mnuCancel;
		private System.Windows.Forms.TextBox txtLocationName;
        /// <summary>
        /// Set to the pushpin file path when the square fields are filled from a map's corner
        /// pushpins.
        /// </summary>
        private string STLoc = null;
        /// <summary>
        /// Soft input panel, enabled while certain text boxes have focus and disabled when they
        /// lose it.
        /// </summary>
        private Microsoft.WindowsCE.Forms.InputPanel IP;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
		private System.Windows.Forms.MenuItem mnuCut;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.MenuItem mnuPaste;
		private System.Windows.Forms.MenuItem mnuCopyLL;
		private System.Windows.Forms.MenuItem mnuPasteLL;
		private System.Windows.Forms.MenuItem mnuClear;
		private System.Windows.Forms.MenuItem mnuSelectAll;
        private System.Windows.Forms.RadioButton radFromSquare;
        private System.Windows.Forms.RadioButton radFromDistance;
        private System.Windows.Forms.TextBox txtSouthLat;
        private System.Windows.Forms.Label lblSouthLat;
        private System.Windows.Forms.TextBox txtEastLong;
        private System.Windows.Forms.Label lblEastLong;
        private System.Windows.Forms.TextBox txtWestLong;
        private System.Windows.Forms.Label lblWestLong;
        private System.Windows.Forms.TextBox txtNorthLat;
        private System.Windows.Forms.Label lblNorthLat;
        private System.Windows.Forms.Panel pnlFromSquare;
        private System.Windows.Forms.Panel pnlFromDistance;
        private System.Windows.Forms.TextBox txtLat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtLong;
        private System.Windows.Forms.Label lblLongitude;
        private System.Windows.Forms.ComboBox cmbUnits;
        private System.Windows.Forms.TextBox txtDistance;
        private System.Windows.Forms.Label label3;

		public frmMap()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtLocationName = new System.Windows.Forms.TextBox();
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.IP = new Microsoft.WindowsCE.Forms.InputPanel();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.mnuCut = new System.Windows.Forms.MenuItem();
            this.mnuCopy = new System.Windows.Forms.MenuItem();
            this.mnuPaste = new System.Windows.Forms.MenuItem();
            this.mnuCopyLL = new System.Windows.Forms.MenuItem();
            this.mnuPasteLL = new System.Windows.Forms.MenuItem();
            this.mnuClear = new System.Windows.Forms.MenuItem();
            this.mnuSelectAll = new System.Windows.Forms.MenuItem();
            this.radFromSquare = new System.Windows.Forms.RadioButton();
            this.radFromDistance = new System.Windows.Forms.RadioButton();
            this.pnlFromSquare = new System.Windows.Forms.Panel();
            this.txtSouthLat = new System.Windows.Forms.TextBox();
            this.lblSouthLat = new System.Windows.Forms.Label();
            this.txtEastLong = new System.Windows.Forms.TextBox();
            this.lblEastLong = new System.Windows.Forms.Label();
            this.txtWestLong = new System.Windows.Forms.TextBox();
            this.lblWestLong = new System.Windows.Forms.Label();
            this.txtNorthLat = new System.Windows.Forms.TextBox();
            this.lblNorthLat = new System.Windows.Forms.Label();
            this.pnlFromDistance = new System.Windows.Forms.Panel();
            this.cmbUnits = new System.Windows.Forms.ComboBox();
            this.txtDistance = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtLat = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtLong = new System.Windows.Forms.TextBox();
            this.lblLongitude = new System.Windows.Forms.Label();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Size = new System.Drawing.Size(84, 16);
            this.label1.Text = "Location Name:";
            // 
            // txtLocationName
            // 
            this.txtLocationName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtLocationName.Location = new System.Drawing.Point(92, 8);
            this.txtLocationName.Size = new System.Drawing.Size(140, 21);
            this.txtLocationName.Text = "New Location";
            this.txtLocationName.LostFocus += new System.EventHandler(this.TLF);
            this.txtLocationName.GotFocus += new System.EventHandler(this.TGF);
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuCancel);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_click);
            // 
            // mnuCut
            // 
            this.mnuCut.Text = "Cut";
            // 
            // mnuCopy
            // 
            this.mnuCopy.Text = "Copy";
            // 
            // mnuPaste
            // 
            this.mnuPaste.Text = "Paste";
            // 
            // mnuCopyLL
            // 
            this.mnuCopyLL.Text = "Copy Lat/Long";
            this.mnuCopyLL.Click += new System.EventHandler(this.mnuCopyLL_Click);
            // 
            // mnuPasteLL
            // 
            this.mnuPasteLL.Text = "Paste Lat/Long";
            this.mnuPasteLL.Click += new System.EventHandler(this.mnuPasteLL_Click);
            // 
            // mnuClear
            // 
            this.mnuClear.Text = "Clear";
            // 
            // mnuSelectAll
            // 
            this.mnuSelectAll.Text = "Select All";
            // 
            // radFromSquare
            // 
            this.radFromSquare.Checked = true;
            this.radFromSquare.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.radFromSquare.Location = new System.Drawing.Point(120, 36);
            this.radFromSquare.Size = new System.Drawing.Size(88, 16);
            this.radFromSquare.Text = "From Square";
            // 
            // radFromDistance
            // 
            this.radFromDistance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.radFromDistance.Location = new System.Drawing.Point(8, 36);
            this.radFromDistance.Size = new System.Drawing.Size(96, 16);
            this.radFromDistance.Text = "From Distance";
            this.radFromDistance.CheckedChanged += new System.EventHandler(this.radFromDistance_CheckedChanged);
            // 
            // pnlFromSquare
            // 
            this.pnlFromSquare.Controls.Add(this.txtSouthLat);
            this.pnlFromSquare.Controls.Add(this.lblSouthLat);
            this.pnlFromSquare.Controls.Add(this.txtEastLong);
            this.pnlFromSquare.Controls.Add(this.lblEastLong);
            this.pnlFromSquare.Controls.Add(this.txtWestLong);
            this.pnlFromSquare.Controls.Add(this.lblWestLong);
            this.pnlFromSquare.Controls.Add(this.txtNorthLat);
            this.pnlFromSquare.Controls.Add(this.lblNorthLat);
            this.pnlFromSquare.Location = new System.Drawing.Point(0, 56);
            this.pnlFromSquare.Size = new System.Drawing.Size(240, 124);
            // 
            // txtSouthLat
            // 
            this.txtSouthLat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtSouthLat.Location = new System.Drawing.Point(72, 100);
            this.txtSouthLat.MaxLength = 31313;
            this.txtSouthLat.Text = "0.00";
            // 
            // lblSouthLat
            // 
            this.lblSouthLat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblSouthLat.Location = new System.Drawing.Point(72, 84);
            this.lblSouthLat.Size = new System.Drawing.Size(100, 16);
            this.lblSouthLat.Text = "South Latitude";
            this.lblSouthLat.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtEastLong
            // 
            this.txtEastLong.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtEastLong.Location = new System.Drawing.Point(132, 60);
            this.txtEastLong.MaxLength = 31313;
            this.txtEastLong.Text = "0.00";
            // 
            // lblEastLong
            // 
            this.lblEastLong.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblEastLong.Location = new System.Drawing.Point(132, 44);
            this.lblEastLong.Size = new System.Drawing.Size(100, 16);
            this.lblEastLong.Text = "East Longitude";
            this.lblEastLong.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtWestLong
            // 
            this.txtWestLong.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWestLong.Location = new System.Drawing.Point(12, 60);
            this.txtWestLong.MaxLength = 31313;
            this.txtWestLong.Text = "0.00";
            // 
            // lblWestLong
            // 
            this.lblWestLong.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblWestLong.Location = new System.Drawing.Point(12, 44);
            this.lblWestLong.Size = new System.Drawing.Size(100, 16);
            this.lblWestLong.Text = "West Longitude";
            this.lblWestLong.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtNorthLat
            // 
            this.txtNorthLat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtNorthLat.Location = new System.Drawing.Point(72, 20);
            this.txtNorthLat.MaxLength = 31313;
            this.txtNorthLat.Text = "0.00";
            // 
            // lblNorthLat
            // 
            this.lblNorthLat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblNorthLat.Location = new System.Drawing.Point(72, 4);
            this.lblNorthLat.Size = new System.Drawing.Size(100, 16);
            this.lblNorthLat.Text = "North Latitude";
            this.lblNorthLat.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlFromDistance
            // 
            this.pnlFromDistance.Controls.Add(this.cmbUnits);
            this.pnlFromDistance.Controls.Add(this.txtDistance);
            this.pnlFromDistance.Controls.Add(this.label3);
            this.pnlFromDistance.Controls.Add(this.txtLat);
            this.pnlFromDistance.Controls.Add(this.label2);
            this.pnlFromDistance.Controls.Add(this.txtLong);
            this.pnlFromDistance.Controls.Add(this.lblLongitude);
            this.pnlFromDistance.Location = new System.Drawing.Point(0, 56);
            this.pnlFromDistance.Size = new System.Drawing.Size(240, 124);
            // 
            // cmbUnits
            // 
            this.cmbUnits.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbUnits.Items.Add("Feet");
            this.cmbUnits.Items.Add("Yards");
            this.cmbUnits.Items.Add("Miles");
            this.cmbUnits.Items.Add("Meters");
            this.cmbUnits.Items.Add("Kilometers");
            this.cmbUnits.Location = new System.Drawing.Point(124, 64);
            // 
            // txtDistance
            // 
            this.txtDistance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtDistance.Location = new System.Drawing.Point(8, 64);
            this.txtDistance.Text = "0.00";
            this.txtDistance.LostFocus += new System.EventHandler(this.TLF);
            this.txtDistance.GotFocus += new System.EventHandler(this.TGF);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(8, 48);
            this.label3.Size = new System.Drawing.Size(100, 16);
            this.label3.Text = "Distance:";
            // 
            // txtLat
            // 
            this.txtLat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtLat.Location = new System.Drawing.Point(8, 20);
            this.txtLat.MaxLength = 31313;
            this.txtLat.Text = "0.00";
            this.txtLat.LostFocus += new System.EventHandler(this.TLF);
            this.txtLat.GotFocus += new System.EventHandler(this.TGF);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(8, 4);
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.Text = "Latitude:";
            // 
            // txtLong
            // 
            this.txtLong.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtLong.Location = new System.Drawing.Point(124, 20);
            this.txtLong.MaxLength = 31313;
            this.txtLong.Text = "0.00";
            this.txtLong.LostFocus += new System.EventHandler(this.TLF);
            this.txtLong.GotFocus += new System.EventHandler(this.TGF);
            // 
            // lblLongitude
            // 
            this.lblLongitude.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblLongitude.Location = new System.Drawing.Point(124, 4);
            this.lblLongitude.Size = new System.Drawing.Size(100, 16);
            this.lblLongitude.Text = "Longitude";
            // 
            // frmMap
            // 
            this.Controls.Add(this.pnlFromSquare);
            this.Controls.Add(this.pnlFromDistance);
            this.Controls.Add(this.radFromDistance);
            this.Controls.Add(this.radFromSquare);
            this.Controls.Add(this.txtLocationName);
            this.Controls.Add(this.label1);
            this.Menu = this.mnuMain;
            this.Text = "Smache";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMap_Closing);

        }
		#endregion

		/// <summary>
		/// Prepares the dialog for one location, or for a new one when TheLoc is null. Errors are
		/// reported through MapController.ShowError rather than thrown, so the form may still open
		/// with its fields partly filled.
		/// </summary>
		public void SetDialog(SDS.LocationX TheLoc, SDS.Caches TheCaches, SDS.CacheMap TheCacheMap)
		{
			try
			{
				Cs = TheCaches;
				CM = TheCacheMap;
                int ScreenWidth = Screen.PrimaryScreen.WorkingArea.Width;
                this.StartPosition = FormStartPosition.Manual;
                this.Bounds = Screen.PrimaryScreen.WorkingArea;
                this.pnlFromDistance.Width = ScreenWidth;
                this.pnlFromSquare.Width = ScreenWidth;
                // Each call attaches the shared clipboard handlers again, so calling SetDialog
                // twice on one form would run each clipboard action twice per click.
                SetCBContextMenus();

                // Widths follow the working area: on a 240-pixel screen the name box becomes 240 -
                // 92 - 8 = 140 wide, the same as its designer size.
                txtLocationName.Width = ScreenWidth - txtLocationName.Left - 8;
                // Centers the north box, and the south box with it, horizontally, and pins the
                // east box 8 pixels from the right edge; the west box keeps its designer position.
                this.txtNorthLat.Left = ScreenWidth/2 - this.txtNorthLat.Width/2;
                this.lblNorthLat.Left = this.txtNorthLat.Left;
                this.txtSouthLat.Left = this.txtNorthLat.Left;
                this.lblSouthLat.Left = this.txtSouthLat.Left;
                this.txtEastLong.Left = ScreenWidth - (this.txtEastLong.Width + 8);
                this.lblEastLong.Left = this.txtEastLong.Left;
                
                
                // Splits the width between the two center fields: on a 240-pixel screen each is
                // (240 - 16)/2 - 4 = 108 wide and txtLong starts at 8 + 108 + 8 = 124, matching
                // the designer values.
                this.txtLat.Width = (ScreenWidth - 16)/2 - 4;
                this.txtLong.Left = this.txtLat.Left + this.txtLat.Width + 8;
                this.txtLong.Width = this.txtLat.Width;
                this.lblLongitude.Left = this.txtLong.Left;

                this.txtDistance.Width = txtLat.Width;
                this.cmbUnits.Left = txtLong.Left;
                this.cmbUnits.Width = txtLong.Width;

                // An existing square location opens in square mode; every other location opens in
                // distance mode.
                bool OpenSquare = (TheLoc != null && TheLoc.Type == SDS.Locations.Types.FromRect);
                radFromDistance.Checked = !OpenSquare;
                radFromSquare.Checked = OpenSquare;
                this.pnlFromSquare.Visible = OpenSquare;
                this.pnlFromDistance.Visible = !OpenSquare;

                if (TheLoc == null)
				{
                    //New location
                    this.txtLocationName.Text = "New Location";
                    // These zero defaults fail the square-mode check MinY >= MaxY on close, so a
                    // new square location must have its bounds edited before it can be saved.
                    this.txtNorthLat.Text = "0.0";
                    this.txtSouthLat.Text = "0.0";
                    this.txtWestLong.Text = "0.0";
                    this.txtEastLong.Text = "0.0";
                    this.txtLat.Text = "0.0";
                    this.txtLong.Text = "0.0";
                    // A zero distance is also refused on close, so distance mode needs a positive
                    // value entered.
                    this.txtDistance.Text = "0";
                    this.cmbUnits.SelectedItem = "Miles";
					this.txtLocationName.ReadOnly = false;
                    this.txtNorthLat.ReadOnly = false;
                    this.txtSouthLat.ReadOnly = false;
                    this.txtWestLong.ReadOnly = false;
                    this.txtEastLong.ReadOnly = false;
                } 
                else
                {
                    //Existing location
                    EditLoc = TheLoc;
                    double cLat, cLon, dLat, dLon, dKm;
                    // The center is the midpoint of the stored bounds; dLat and dLon are the box's
                    // north-south and east-west extents in feet, each measured through that
                    // center.
                    cLat = (TheLoc.MaxY + TheLoc.MinY)/2;
                    cLon = (TheLoc.MaxX + TheLoc.MinX)/2;
                    dLat = STool.stool.LatLongDist(TheLoc.MinY, cLon, TheLoc.MaxY, cLon, STool.stool.DistanceUnits.Feet);
                    dLon = STool.stool.LatLongDist(cLat, TheLoc.MinX, cLat, TheLoc.MaxX, STool.stool.DistanceUnits.Feet);
                    // Half of the shorter side becomes the displayed distance, still in feet
                    // despite the variable name; sides of 10560 and 12000 feet give 5280.
                    dKm = Math.Min(dLat, dLon)/2;
					this.txtLocationName.Text = TheLoc.Name;
                    // Coordinates are written in the user's chosen format, DM with 4 decimal
                    // places and DMS with 2; any other format value leaves the designer text in
                    // place.
                    switch (MapController.Setts.LatLongFormat)
                    {
                        case STool.Settings.LatLongFormats.DD:
                            this.txtNorthLat.Text = TheLoc.MaxY.ToString();
                            this.txtSouthLat.Text = TheLoc.MinY.ToString();
                            this.txtEastLong.Text = TheLoc.MaxX.ToString();
                            this.txtWestLong.Text = TheLoc.MinX.ToString();
                            this.txtLat.Text = cLat.ToString();
                            this.txtLong.Text = cLon.ToString();
                            break;
                        case STool.Settings.LatLongFormats.DM:
                            this.txtNorthLat.Text = STool.stool.DDtoDM(TheLoc.MaxY, 4, true);
                            this.txtSouthLat.Text = STool.stool.DDtoDM(TheLoc.MinY, 4, true);
                            this.txtEastLong.Text = STool.stool.DDtoDM(TheLoc.MaxX, 4, true);
                            this.txtWestLong.Text = STool.stool.DDtoDM(TheLoc.MinX, 4, true);
                            this.txtLat.Text = STool.stool.DDtoDM(cLat, 4, true);
                            this.txtLong.Text = STool.stool.DDtoDM(cLon, 4, true);
                            break;
                        case STool.Settings.LatLongFormats.DMS:
                            this.txtNorthLat.Text = STool.stool.DDtoDMS(TheLoc.MaxY, 2, true);
                            this.txtSouthLat.Text = STool.stool.DDtoDMS(TheLoc.MinY, 2, true);
                            this.txtEastLong.Text = STool.stool.DDtoDMS(TheLoc.MaxX, 2, true);
                            this.txtWestLong.Text = STool.stool.DDtoDMS(TheLoc.MinX, 2, true);
                            this.txtLat.Text = STool.stool.DDtoDMS(cLat, 2, true);
                            this.txtLong.Text = STool.stool.DDtoDMS(cLon, 2, true);
                            break;
                    }
                    // Picks a readable unit: in mode 0, 5280 feet or more shows as miles to 3
                    // decimals, so 7920 feet gives 1.5 Miles, and anything less shows as whole
                    // feet. Any other MetricMapUnits value leaves the distance box and unit list
                    // untouched.
                    switch (MapController.Setts.MetricMapUnits)
                    {
                        case 0:
                            if (dKm >= 5280)
                            {
                                this.txtDistance.Text = Math.Round(dKm/5280, 3).ToString();
                                this.cmbUnits.SelectedItem = "Miles";
                            }
                            else
                            {
                                this.txtDistance.Text = Math.Round(dKm, 0).ToString();
                                this.cmbUnits.SelectedItem = "Feet";
                            }
                            break;
                        case 1:
                            // Mode 1 converts with FeetToMeters first, then shows kilometers to 3
                            // decimals once the result reaches 1000, otherwise whole meters.
                            dKm = STool.stool.FeetToMeters(dKm);
                            if (dKm >= 1000)
                            {
                                this.txtDistance.Text = Math.Round(dKm/1000, 3).ToString();
                                this.cmbUnits.SelectedItem = "Kilometers";
                            }
                            else
                            {
                                this.txtDistance.Text = Math.Round(dKm, 0).ToString();
                                this.cmbUnits.SelectedItem = "Meters";
                            }
                            break;
                    }
				} 
			} 
			catch (Exception e) 
			{
				MapController.ShowError(e, "Error setting location edit dialog.");
			}
		}

        /// <summary>
        /// Rebuilds the cache indexes for Loc by testing every cache position against
        /// Loc.ContainsPoint. With Remove set, the location's old indexes are first taken off the
        /// cache map. Exceptions reach the caller after the progress dialog has been closed.
        /// </summary>
        private void AddToCacheMap(SDS.LocationX Loc, bool Remove)
        {
            ArrayList AddIndexes;
            Hashtable RemIndexes;
            // The progress maximum is two steps per cache, plus a third step per cache when
            // removing; the scan loop adds one per cache, and the rest is passed to UpdateIndexes
            // together with a jump ratio.
            STool.Stat Status = null;

            try
            {
                //Create status dialog
                Status = new STool.Stat("Adding caches to location...", (Remove==true ? Cs.Count*3 : Cs.Count*2));

                //Remove Location's 'not found' indexes
                if (Remove == true)
                {
                    // RemoveLocation hands back the location's old indexes, and their values are
                    // passed on so the map can update them.
                    RemIndexes = CM.RemoveLocation(Loc.ID);
                    // The jump is removed indexes per cache, for example 50 removed out of 200
                    // caches gives 0.25. With no caches, this double division yields NaN or
                    // infinity rather than throwing.
                    double FSIJump = (double) RemIndexes.Count / (double) Cs.Count;
                    CM.UpdateIndexes(new ArrayList(RemIndexes.Values), Status, FSIJump);
                }

                //Calculate 'not found' indexes and add them to the Location's list
                AddIndexes = new ArrayList();
                foreach(SDS.CacheX TheCache in Cs)
                {
                    // Position.Y is passed as latitude and Position.X as longitude, matching the
                    // MinY/MaxY latitude bounds.
                    if (Loc.ContainsPoint(TheCache.Position.Y, TheCache.Position.X))
                    {
                        //add cache id
                        AddIndexes.Add(Loc.AddCache(TheCache.ID));
                    }
                    Status.Increment(1);
                }
                // The same ratio for added indexes, rounded to 4 places: 37 matches among 120
                // caches give 0.3083.
                double FSJump = Math.Round((double) AddIndexes.Count / (double) Cs.Count, 4);
                CM.UpdateIndexes(AddIndexes, Status, FSJump);
            } 
            finally
            {
                // Close is guarded so that a failure while closing, or a Status that was never
                // created because its constructor threw, cannot replace the exception from the try
                // block.
                try
                {
                    Status.Close();
                } 
                catch
                {}
            }
        }

        /// <summary>
        /// Saves the dialog as the form closes. Every failed check shows a message and sets
        /// e.Cancel, keeping the form open for correction. Checks run in order (cancel flag,
        /// reserved name, coordinates of the visible panel, then duplicate name), so only the first
        /// failure is reported.
        /// </summary>
        private void frmMap_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double MinY, MaxY, MinX, MaxX;
            SDS.LocationX OEL = null;
            double cLat, cLon, rLat, rLon, dL;
            bool Added = false;

            try
            {
                if (DoCancel == true) 
                {
                    this.DialogResult = DialogResult.Cancel;
                    return;
                } 
                else
                {
                    // "Total Caches" is refused as a name, with the same message as a real
                    // duplicate. The comparison is exact, so a different letter case passes.
                    if (this.txtLocationName.Text == "Total Caches")
                    {
                        MessageBox.Show("A location with this name already exists.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        e.Cancel = true;
                        return;
                    }

                    if (pnlFromSquare.Visible == true)
                    {
                        // In square mode, north is MaxY and east is MaxX. Each pair must be in
                        // range and strictly ordered, so a box with zero height or width, or with
                        // west greater than east, is rejected.
                        MaxY = STool.stool.TextToDegree(txtNorthLat.Text);
                        MinY = STool.stool.TextToDegree(txtSouthLat.Text);                        
                        if ((MaxY > 90) || (MinY > 90) || (MaxY < -90) || (MinY < -90) || (MinY >= MaxY))
                        {
                            MessageBox.Show("Latitudes are not valid.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            e.Cancel = true;
                            return;
                        }
                        MaxX = STool.stool.TextToDegree(txtEastLong.Text);
                        MinX = STool.stool.TextToDegree(txtWestLong.Text);
                        if ((MaxX > 180) || (MinX > 180) || (MaxX < -180) || (MinX < -180) || (MinX >= MaxX))
                        {
                            MessageBox.Show("Longitudes are not valid.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            e.Cancel = true;
                            return;
                        }
                    } 
                    else
                    {
                        // In distance mode, only the center and the distance are checked; the
                        // bounds are computed from them below.
                        cLat = STool.stool.TextToDegree(txtLat.Text);
                        cLon = STool.stool.TextToDegree(txtLong.Text);
                        if ((cLat > 90) || (cLat < -90))
                        {
                            MessageBox.Show("Latitude is not valid.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            e.Cancel = true;
                            return;
                        }
                        MaxX = STool.stool.TextToDegree(txtEastLong.Text);
                        MinX = STool.stool.TextToDegree(txtWestLong.Text);
                        if ((cLon > 180) || (cLon < -180))
                        {
                            MessageBox.Show("Longitude is not valid.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            e.Cancel = true;
                            return;
                        }
                        if (STool.stool.IsNumeric(txtDistance.Text) == false)
                        {
                            MessageBox.Show("Distance is not valid.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            e.Cancel = true;
                            return;
                        }
                        // After the IsNumeric test, zero and negative distances are refused here.
                        if (double.Parse(txtDistance.Text) <= 0)
                        {
                            MessageBox.Show("Distance is not valid.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            e.Cancel = true;
                            return;
                        }
                        if (cmbUnits.SelectedItem == null)
                        {
                            MessageBox.Show("Distance unit is not valid.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            e.Cancel = true;
                            return;
                        }
                        dL = double.Parse(txtDistance.Text);
                        // Converts the distance to feet; "Feet" needs no case because the value is
                        // already in feet. For example, 2 Miles gives 10560 and 500 Meters gives
                        // 1640.42.
                        switch (cmbUnits.SelectedItem.ToString())
                        {
                            case "Yards":
                                dL = dL * 3;
                                break;
                            case "Miles":
                                dL = dL * 5280;
                                break;
                            case "Meters":
                                dL = dL * 3.280839895;
                                break;
                            case "Kilometers":
                                dL = dL * 3280.839895;
                                break;
                        }
                        // Divides the distance by the length of one degree at the center to get a
                        // span in degrees. If LatLongDist gave 364000 feet per degree of latitude,
                        // 10560 feet would become about 0.029 degrees. The results are clamped, so
                        // a center at 89.99 with that span gets a MaxY of 90.
                        rLat = STool.stool.LatLongDist(cLat, cLon, cLat + 1, cLon, STool.stool.DistanceUnits.Feet);
                        rLat = dL/rLat;
                        MinY = Math.Max(cLat - rLat, -90);
                        MaxY = Math.Min(cLat + rLat, 90);
                        // One degree of longitude is measured along the center's latitude, and the
                        // resulting bounds are clamped to ±180 without wrapping.
                        rLon = STool.stool.LatLongDist(cLat, cLon, cLat, cLon + 1, STool.stool.DistanceUnits.Feet);
                        rLon = dL/rLon;
                        MinX = Math.Max(cLon - rLon, -180);
                        MaxX = Math.Min(cLon + rLon, 180);
                    }

                    // A name already held by a different location is refused; finding EditLoc
                    // itself is allowed, so an unchanged name can be saved.
                    OEL = MapController.sLocations[this.txtLocationName.Text];
                    if (OEL != null)
                    {
                        if (OEL != EditLoc)
                        {
                            MessageBox.Show("A location with this name already exists.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            e.Cancel = true;
                            return;
                        }
                    }

                    //Add/update in index file
                    if (EditLoc == null) 
                    {
                        //Add new location
                        EditLoc = new SDS.LocationX(MapController.RecentFile, MapController.sCaches, MapController.sCacheMap);
                        // A new location gets the next ID and is added to sLocations and marked
                        // Added before its type is set and the index file written, so the catch
                        // block can take it out again if a later step throws.
                        EditLoc.SetID(MapController.sLocations.NextID());
                        EditLoc.Name = this.txtLocationName.Text;
                        EditLoc.MinY = MinY;
                        EditLoc.MaxY = MaxY;
                        EditLoc.MinX = MinX;
                        EditLoc.MaxX = MaxX;
                        MapController.sLocations.Add(EditLoc);
                        Added = true;
                        // The type records which panel was used; SetDialog reads it to reopen a
                        // FromRect location in square mode.
                        if (pnlFromSquare.Visible == true)
                            EditLoc.Type = SDS.Locations.Types.FromRect;
                        else
                            EditLoc.Type = SDS.Locations.Types.FromPoint;
                        EditLoc.UpdateRecentList();
                        // The index file is written before the caches are scanned; AddToCacheMap
                        // then runs with Remove false because a new location has no old indexes.
                        MapController.sLocations.WriteIndexFile();

                        //Add caches to map
                        AddToCacheMap(EditLoc, false);
                    } 
                    else 
                    {
                        //Update existing location
                        if (EditLoc.Name != this.txtLocationName.Text)
                        {
                            // A rename removes the entry and adds it back, so sLocations holds it
                            // under the new name.
                            MapController.sLocations.Remove(EditLoc);
                            EditLoc.Name = this.txtLocationName.Text;
                            MapController.sLocations.Add(EditLoc);
                        }
                        // Caches are rescanned only when a bound actually changed; a rename alone
                        // just rewrites the index file.
                        if ((EditLoc.MaxY != MaxY) || (EditLoc.MinY != MinY) || (EditLoc.MaxX != MaxX) || (EditLoc.MinX != MinX))
                        {
                            EditLoc.MaxY = MaxY;
                            EditLoc.MinY = MinY;
                            EditLoc.MaxX = MaxX;
                            EditLoc.MinX = MinX;

                            AddToCacheMap(EditLoc, true);
                        }
                        MapController.sLocations.WriteIndexFile();
                    }
                    this.DialogResult = DialogResult.OK;
                }
                
            } 
            catch (Exception Ex) 
            {
                // On any failure the error is shown and the result is set to Cancel. e.Cancel
                // stays false, so the form still closes. A location added during this call is
                // removed again by name, and any error from that removal is ignored.
                MapController.ShowError(Ex, "Error editing location.");
                if (Added)
                {
                    try
                    {
                        MapController.sLocations.Remove(this.txtLocationName.Text);
                    }
                    catch
                    {}
                }
                this.DialogResult = DialogResult.Cancel;
            }
        }

		/// <summary>
		/// Fills the square fields from a pocket map: after confirmation it takes a .mps file,
		/// reads the .psp file with the same base name in the same folder, and uses the pushpins
		/// titled topleft and bottomright, compared in lower case, as the corners.
		/// </summary>
		private void btnStreetsTrips_Click(object sender, System.EventArgs e)
		{	
			try
			{
				string STF, CityName;
				ArrayList Points = null;
				SExport.Pushpin TopLeft = null, BottomRight = null;
				
				DialogResult result = MessageBox.Show("Before creating a Smache location from a MS Streets & Trips map " +
					"you must first open the map and place a pushpin called 'topleft' in the upper left corner and another " +
                    "called 'bottomright' in the lower right corner.  After the coordinates are extracted by Smache, you " +
                    "can delete those pushpins.\n\nAre you ready to continue?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				
				if (result == DialogResult.No)
					return;

				dlgOpen.Filter = "MS Pocket Streets Maps|*.mps";
				result = dlgOpen.ShowDialog();

				if (result == DialogResult.OK)
				{
					CityName = System.IO.Path.GetFileName(dlgOpen.FileName);
					// The extension test is case-sensitive: "Town.mps" gives "Town", but
					// "Town.MPS" keeps its extension.
					if (CityName.EndsWith(".mps") == true)
						CityName = CityName.Substring(0, CityName.Length - 4);
					// Only an exception from the name lookup lets the method continue; if the
					// lookup returns, the duplicate message is shown and the method ends.
					try
					{
						SDS.LocationX OEL = MapController.sLocations[CityName];
						result = MessageBox.Show("A location with this name already exists in Smache.  You must either delete the old one or rename the new one before adding it.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						return;
					}
					catch
					{}
					STF = System.IO.Path.GetDirectoryName(dlgOpen.FileName) + "\\" + CityName + ".psp";
					
					if (System.IO.File.Exists(STF) == true)
					{
						Points = SExport.Pushpin.ReadPSPFile(STF);
						TopLeft = null; BottomRight = null;
						// If several pins share a corner title, the last one read is used.
						foreach (SExport.Pushpin P in Points)
						{
							if (P.Title.ToLower() == "topleft")
								TopLeft = P;
							if (P.Title.ToLower() == "bottomright")
								BottomRight = P;
						}
						if ((TopLeft == null) || (BottomRight == null))
						{
							MessageBox.Show("Corner point pushpins could not be found in this map.  " +
								"Be sure they are appropriately named (topleft, bottomright).", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							return;
						}
						STLoc = STF;
                        this.txtLocationName.Text = CityName;
                        // Top-left supplies the north latitude and west longitude, bottom-right
                        // the south latitude and east longitude, in the user's coordinate format.
                        switch (MapController.Setts.LatLongFormat)
                        {
                            case STool.Settings.LatLongFormats.DD:
                                this.txtNorthLat.Text = TopLeft.Lat.ToString();
                                this.txtWestLong.Text = TopLeft.Lon.ToString();
                                this.txtSouthLat.Text = BottomRight.Lat.ToString();
                                this.txtEastLong.Text = BottomRight.Lon.ToString();
                                break;
                            case STool.Settings.LatLongFormats.DM:
                                this.txtNorthLat.Text = STool.stool.DDtoDM(TopLeft.Lat, 4, true);
                                this.txtWestLong.Text = STool.stool.DDtoDM(TopLeft.Lon, 4, true);
                                this.txtSouthLat.Text = STool.stool.DDtoDM(BottomRight.Lat, 4, true);
                                this.txtEastLong.Text = STool.stool.DDtoDM(BottomRight.Lon, 4, true);
                                break;
                            case STool.Settings.LatLongFormats.DMS:
                                this.txtNorthLat.Text = STool.stool.DDtoDMS(TopLeft.Lat, 2, true);
                                this.txtWestLong.Text = STool.stool.DDtoDMS(TopLeft.Lon, 2, true);
                                this.txtSouthLat.Text = STool.stool.DDtoDMS(BottomRight.Lat, 2, true);
                                this.txtEastLong.Text = STool.stool.DDtoDMS(BottomRight.Lon, 2, true);
                                break;
                        }
                        // The name and bounds become read-only so the values read from the
                        // pushpins are kept; only a later SetDialog call with a null location
                        // makes these boxes writable again.
                        this.txtLocationName.ReadOnly = true;
                        this.txtNorthLat.ReadOnly = true;
                        this.txtSouthLat.ReadOnly = true;
                        this.txtWestLong.ReadOnly = true;
                        this.txtEastLong.ReadOnly = true;
					}
					else
					{
						MessageBox.Show("No pushpin file could be found for this map.  Cannot calculate bounds.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					}
				}
			}
			catch (Exception Ex)
			{
				MapController.ShowError(Ex, "Error on new location settings.");
			}
		}

		/// <summary>
		/// Enables the soft input panel when a box gains focus, ignoring any error. It is wired
		/// only to the name, center and distance boxes, not to the four square-mode boxes.
		/// </summary>
		private void TGF(object sender, System.EventArgs e)
		{
			try
			{
				IP.Enabled = true;
			}
			catch{}
		}

		/// <summary>
		/// Disables the soft input panel when one of those boxes loses focus, ignoring any error.
		/// </summary>
		private void TLF(object sender, System.EventArgs e)
		{
			try
			{
				IP.Enabled = false;
			}
			catch{}
		}

		/// <summary>
		/// Marks the close as a cancel before closing, so the Closing handler sets
		/// DialogResult.Cancel and saves nothing.
		/// </summary>
		private void mnuCancel_click(object sender, System.EventArgs e)
		{
			DoCancel = true;
			this.Close();
		}

        /// <summary>
        /// Only this radio's change is handled. Both radios share the form as their container, so
        /// checking either one flips this one and switches the panels.
        /// </summary>
        private void radFromDistance_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlFromSquare.Visible = !radFromDistance.Checked;
            this.pnlFromDistance.Visible = radFromDistance.Checked;
        }

        #region Clipboard
        
        /// <summary>
        /// Each text box has its own empty ContextMenu, but the seven clipboard items exist only
        /// once. On every popup they are detached from whichever menu last held them and added to
        /// the menu now opening. Failures while detaching are ignored, so the items are still
        /// added.
        /// </summary>
        private void ClipboardPopup(object sender, EventArgs e)
        {
            // The box that owns the opening menu is stored as MapController.ActiveTextBox, which
            // the lat/long handlers below read to decide which pair to use.
            MapController.ActiveTextBox = ContextControl(sender);
            ContextMenu TM = (ContextMenu)sender;
            try
            {
                mnuCopy.Parent.MenuItems.Remove(mnuCopy);
                mnuCut.Parent.MenuItems.Remove(mnuCut);
                mnuPaste.Parent.MenuItems.Remove(mnuPaste);
                mnuCopyLL.Parent.MenuItems.Remove(mnuCopyLL);
                mnuPasteLL.Parent.MenuItems.Remove(mnuPasteLL);
                mnuClear.Parent.MenuItems.Remove(mnuClear);
                mnuSelectAll.Parent.MenuItems.Remove(mnuSelectAll);
            }
            catch{}
            try
            {
                TM.MenuItems.Add(mnuCopy);
                TM.MenuItems.Add(mnuCut);
                TM.MenuItems.Add(mnuPaste);
                TM.MenuItems.Add(mnuCopyLL);
                TM.MenuItems.Add(mnuPasteLL);
                TM.MenuItems.Add(mnuClear);
                TM.MenuItems.Add(mnuSelectAll);
                // The designer marks the coordinate boxes with MaxLength 31313, and only those
                // boxes get the lat/long items enabled. If ContextControl returned null, this line
                // throws and the error is shown.
                if (MapController.ActiveTextBox.MaxLength == 31313)
                {
                    mnuCopyLL.Enabled = true;
                    mnuPasteLL.Enabled = true;
                }
                else
                {
                    mnuCopyLL.Enabled = false;
                    mnuPasteLL.Enabled = false;
                }
            }
            catch (Exception Ex)
            {
                MapController.ShowError(Ex, "Error showing clipboard menu.");   
            }
        }

        /// <summary>
        /// Wires the five plain clipboard items to MapController's shared handlers, since the
        /// designer wires only the lat/long items. Each of the eight text boxes then gets a fresh
        /// ContextMenu that ClipboardPopup fills when it opens.
        /// </summary>
        private void SetCBContextMenus()
        {
            try
            {
                this.mnuCut.Click += new System.EventHandler(MapController.mnuCut_Click);
                this.mnuCopy.Click += new System.EventHandler(MapController.mnuCopy_Click);
                this.mnuPaste.Click += new System.EventHandler(MapController.mnuPaste_Click);
                this.mnuClear.Click += new System.EventHandler(MapController.mnuClear_Click);
                this.mnuSelectAll.Click += new System.EventHandler(MapController.mnuSelectAll_Click);

                ContextMenu CMenu;
                ArrayList TBs = new ArrayList();
                TBs.Add(txtLocationName);
                TBs.Add(txtNorthLat);
                TBs.Add(txtSouthLat);
                TBs.Add(txtEastLong);
                TBs.Add(txtWestLong);
                TBs.Add(txtLat);
                TBs.Add(txtLong);
                TBs.Add(txtDistance);
                foreach(TextBox TB in TBs)
                {
                    CMenu = new ContextMenu();
                    CMenu.Popup += new EventHandler(this.ClipboardPopup);
                    TB.ContextMenu = CMenu;
                }
            }
            catch (Exception Ex)
            {
                MapController.ShowError(Ex, "Error creating context menu.");
            }
        }

        /// <summary>
        /// Maps a popping ContextMenu back to its text box by reference. It returns null for a menu
        /// not assigned by SetCBContextMenus, or when the sender is not a ContextMenu and the cast
        /// throws.
        /// </summary>
        private TextBox ContextControl(object sender)
        {
            try
            {
                ContextMenu TM = (ContextMenu)sender;
                if (txtLocationName.ContextMenu == TM)
                    return txtLocationName;
                if (txtNorthLat.ContextMenu == TM)
                    return txtNorthLat;
                if (txtSouthLat.ContextMenu == TM)
                    return txtSouthLat;
                if (txtEastLong.ContextMenu == TM)
                    return txtEastLong;
                if (txtWestLong.ContextMenu == TM)
                    return txtWestLong;
                if (txtLat.ContextMenu == TM)
                    return txtLat;
                if (txtLong.ContextMenu == TM)
                    return txtLong;
                if (txtDistance.ContextMenu == TM)
                    return txtDistance;
            }
            catch{}
            return null;
        }

        /// <summary>
        /// Copies the coordinate pair that belongs with the active box: north with west, south with
        /// east, or the center pair, whichever box of the pair was clicked. The pair is kept in
        /// LatLongCB and also put on the system clipboard as "Y, X", such as "45.5, -122.6". For a
        /// box in no pair, the previously stored pair is copied again.
        /// </summary>
        private void mnuCopyLL_Click(object sender, System.EventArgs e)
        {
            try
            {
                TextBox TB = MapController.ActiveTextBox;
                if (TB == txtNorthLat || TB == txtWestLong)
                {
                    MapController.LatLongCB.Y = txtNorthLat.Text;
                    MapController.LatLongCB.X =  txtWestLong.Text;
                }
                else if (TB == txtSouthLat || TB == txtEastLong)
                {
                    MapController.LatLongCB.Y = txtSouthLat.Text;
                    MapController.LatLongCB.X = txtEastLong.Text;
                }
                else if (TB == txtLat || TB == txtLong)
                {
                    MapController.LatLongCB.Y = txtLat.Text;
                    MapController.LatLongCB.X = txtLong.Text;
                }
                OpenNETCF.Windows.Forms.Clipboard.SetClipboardText(MapController.LatLongCB.Y + ", " + MapController.LatLongCB.X);
            }
            catch (Exception Ex)
            {
                MapController.ShowError(Ex, "Error copying lat/long.");   
            }
        }

        /// <summary>
        /// Pastes the stored pair into the pair that owns the active box, so a copied corner pasted
        /// on a center field moves the center there. Nothing happens until both parts have been
        /// set, and the text goes in as stored, without conversion to the current coordinate
        /// format.
        /// </summary>
        private void mnuPasteLL_Click(object sender, System.EventArgs e)
        {
            try
            {
                TextBox TB = MapController.ActiveTextBox;
                if (MapController.LatLongCB.X == null || MapController.LatLongCB.Y == null)
                    return;
                if (TB == txtNorthLat || TB == txtWestLong)
                {
                    txtNorthLat.Text = MapController.LatLongCB.Y;
                    txtWestLong.Text = MapController.LatLongCB.X;
                }
                else if (TB == txtSouthLat || TB == txtEastLong)
                {
                    txtSouthLat.Text = MapController.LatLongCB.Y;
                    txtEastLong.Text = MapController.LatLongCB.X;
                }
                else if (TB == txtLat || TB == txtLong)
                {
                    txtLat.Text = MapController.LatLongCB.Y;
                    txtLong.Text = MapController.LatLongCB.X;
                }
            }
            catch (Exception Ex)
            {
                MapController.ShowError(Ex, "Error pasting lat/long.");   
            }
        }

        #endregion
	}
}
