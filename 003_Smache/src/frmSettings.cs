/*
 * Sizes and lays out a Windows CE settings form so that it fills the primary screen's working area
 * at any resolution. The constructor runs InitializeComponent first. It then works out a usable
 * width and height from the working area and stretches each page panel, list view and input
 * control so that its right edge sits a fixed margin inside the screen. On short screens it splits
 * the MPL and PSP export pages in two by moving their lower controls onto companion "More" panels
 * and showing the More buttons. Two helpers do the per-control work: SetWidth handles the width
 * arithmetic and MoveToPanel handles the reparenting.
 */
using System.Windows.Forms;
using System.Collections;

namespace Smache
{
	public partial class frmSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem mnuCancel;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnPrevious;
		/// <summary>
		/// Page selector at the top of the form; the constructor sizes it and then places the
		/// Previous and Next buttons to its right.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbPage;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel pnlGeneral;
		private System.Windows.Forms.Panel pnlCaches;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown nudDaysNew;
		private System.Windows.Forms.NumericUpDown nudRecentCnt;
		private System.Windows.Forms.CheckBox chkShowUnavailable;
		private System.Windows.Forms.ListView lvCaches;
		private Microsoft.WindowsCE.Forms.InputPanel IP;
		private System.Windows.Forms.ColumnHeader clmCaches;
		private System.Windows.Forms.PictureBox picCachesUp;
		private System.Windows.Forms.PictureBox picCachesDown;
		private System.Windows.Forms.Panel pnlDetails;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ListView lvDetails;
		private System.Windows.Forms.CheckBox chkShowHint;
		private System.Windows.Forms.ColumnHeader clmDetails;
		private System.Windows.Forms.Panel pnlWaypoints;
		private System.Windows.Forms.PictureBox picWaypointsDown;
		private System.Windows.Forms.PictureBox picWaypointsUp;
		private System.Windows.Forms.ListView lvWaypoints;
		private System.Windows.Forms.CheckBox chkLabelLength;
		private System.Windows.Forms.NumericUpDown nudTrackCnt;
		private System.Windows.Forms.NumericUpDown nudWptCnt;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ColumnHeader clmWaypoints;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.ComboBox cmbWaypointNames;
		private System.Windows.Forms.Panel pnlMapping;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.ComboBox cmbBaudRate;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.ComboBox cmbPortName;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Panel pnlGPS;
		private System.Windows.Forms.MenuItem mnuCut;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.MenuItem mnuPaste;
		private System.Windows.Forms.MenuItem mnuCopyLL;
		private System.Windows.Forms.MenuItem mnuPasteLL;
		private System.Windows.Forms.MenuItem mnuClear;
		private System.Windows.Forms.MenuItem mnuSelectAll;
		private System.Windows.Forms.TextBox txtHomeLong;
		private System.Windows.Forms.TextBox txtHomeLat;
		private System.Windows.Forms.ComboBox cmbDistanceUnits;
		private System.Windows.Forms.ComboBox cmbLatLongFormat;
		private System.Windows.Forms.ComboBox cmbMapScale;
		private System.Windows.Forms.CheckBox chkDelGPX;
		private System.Windows.Forms.Panel pnlExport;
		private System.Windows.Forms.RadioButton radExisting;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.TextBox txtPortName;
		private System.Windows.Forms.NumericUpDown nudDaysStale;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.NumericUpDown nudLogCnt;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cmbFormat;
		private System.Windows.Forms.Panel pnlCacheLOC;
		private System.Windows.Forms.Panel pnlCacheText;
		private System.Windows.Forms.Panel pnlCacheMPL;
		private System.Windows.Forms.Panel pnlCachePSP;
		private System.Windows.Forms.Panel pnlWptLOC;
		private System.Windows.Forms.Panel pnlWptText;
		private System.Windows.Forms.Panel pnlWptMPL;
		private System.Windows.Forms.Panel pnlWptPSP;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Panel pnlWptSHP;
		private System.Windows.Forms.Panel pnlCacheSHP;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.Label label40;			
		private bool DoCancel = false;
		private System.Windows.Forms.ColumnHeader clmName;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label44;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.Label label45;
		private System.Windows.Forms.Label label46;
		private System.Windows.Forms.Label label47;
		private System.Windows.Forms.Label label49;
		private System.Windows.Forms.NumericUpDown nudWPSPSymbol;
		private System.Windows.Forms.TextBox txtWPSPNote;
		private System.Windows.Forms.TextBox txtWPSPTitle;
		private System.Windows.Forms.RadioButton radWPSPMerge;
		private System.Windows.Forms.RadioButton radWPSPOverwrite;
		private System.Windows.Forms.CheckBox chkWPSPShow;
		private System.Windows.Forms.ComboBox cmbCPSPSymbol;
		private System.Windows.Forms.NumericUpDown nudCPSPSymbol;
		private System.Windows.Forms.TextBox txtCPSPNote;
		private System.Windows.Forms.TextBox txtCPSPTitle;
		private System.Windows.Forms.RadioButton radCPSPMerge;
		private System.Windows.Forms.RadioButton radCPSPOverwrite;
		private System.Windows.Forms.CheckBox chkCPSPShow;
		private System.Windows.Forms.TextBox txtWLOCText;
		private System.Windows.Forms.TextBox txtWLOCType;
		private System.Windows.Forms.TextBox txtWLOCName;
		private System.Windows.Forms.TextBox txtCLOCText;
		private System.Windows.Forms.TextBox txtCLOCName;
		private System.Windows.Forms.TextBox txtCLOCType;
		private System.Windows.Forms.TextBox txtWMPLNote3;
		private System.Windows.Forms.TextBox txtWMPLNote2;
		private System.Windows.Forms.TextBox txtWMPLNote1;
		private System.Windows.Forms.NumericUpDown nudWMPLSymbol;
		private System.Windows.Forms.TextBox txtWMPLCategory;
		private System.Windows.Forms.TextBox txtWMPLTitle;
		private System.Windows.Forms.CheckBox chkWMPLShow;
		private System.Windows.Forms.ComboBox cmbCMPLSymbol;
		private System.Windows.Forms.TextBox txtCMPLNote3;
		private System.Windows.Forms.TextBox txtCMPLNote2;
		private System.Windows.Forms.TextBox txtCMPLNote1;
		private System.Windows.Forms.NumericUpDown nudCMPLSymbol;
		private System.Windows.Forms.TextBox txtCMPLCategory;
		private System.Windows.Forms.TextBox txtCMPLTitle;
		private System.Windows.Forms.CheckBox chkCMPLShow;
		private System.Windows.Forms.ListView lvWTXTFields;
		private System.Windows.Forms.ListView lvWSHPFields;
		private System.Windows.Forms.ListView lvCSHPFields;
		private System.Windows.Forms.ListView lvCTXTFields;
		/// <summary>
		/// Both tables are created empty in the constructor, right after InitializeComponent.
		/// </summary>
		private System.Collections.Hashtable htCPSP;
		private System.Collections.Hashtable htCMPL;
		private System.Windows.Forms.TextBox txtWLOCLink;
		private System.Windows.Forms.Label label48;
		private System.Windows.Forms.TextBox txtCLOCLink;
		private System.Windows.Forms.Label label50;
		private System.Windows.Forms.Panel pnlCacheGPX;
		private System.Windows.Forms.Label label52;
		private System.Windows.Forms.Label label53;
		private System.Windows.Forms.Label label55;
		private System.Windows.Forms.Label label56;
		private System.Windows.Forms.Panel pnlWptGPX;
		private System.Windows.Forms.Label label58;
		private System.Windows.Forms.Label label59;
		private System.Windows.Forms.Label label61;
		private System.Windows.Forms.Label label62;
		private System.Windows.Forms.TextBox txtCGPXDesc;
		private System.Windows.Forms.TextBox txtCGPXCmt;
		private System.Windows.Forms.TextBox txtCGPXType;
		private System.Windows.Forms.TextBox txtCGPXName;
		private System.Windows.Forms.TextBox txtWGPXDesc;
		private System.Windows.Forms.TextBox txtWGPXCmt;
		private System.Windows.Forms.TextBox txtWGPXType;
		private System.Windows.Forms.TextBox txtWGPXName;
		private System.Windows.Forms.CheckBox chkFastImp;
		private System.Windows.Forms.Panel pnlSound;
		private System.Windows.Forms.CheckBox chkTrackSample;
		private System.Windows.Forms.CheckBox chkWaypointSample;
		private System.Windows.Forms.CheckBox chkGPSSignal;
		private System.Windows.Forms.CheckBox chkFixLost;
		private System.Windows.Forms.CheckBox chkFixFound;
		private System.Windows.Forms.Label label18;
		/// <summary>
		/// Field initializers run before the constructor body, so these two menu items exist before
		/// InitializeComponent is called.
		/// </summary>
		private System.Windows.Forms.MenuItem CacheFieldMenu = new MenuItem();
		private System.Windows.Forms.MenuItem WptFieldMenu = new MenuItem();
		private System.Windows.Forms.Button btnCachePSPMore;
		private System.Windows.Forms.Button btnWptMPLMore;
		private System.Windows.Forms.Button btnWptPSPMore;
		/// <summary>
		/// Companion panels for the MPL and PSP export pages. On short screens the constructor
		/// moves the lower controls of each base panel here and right-aligns the Less buttons
		/// inside them.
		/// </summary>
		private System.Windows.Forms.Panel pnlCacheMPLMore;
		private System.Windows.Forms.Button btnCacheMPLLess;
		private System.Windows.Forms.Panel pnlCachePSPMore;
		private System.Windows.Forms.Button btnCachePSPLess;
		private System.Windows.Forms.Panel pnlWptMPLMore;
		private System.Windows.Forms.Button btnWptMPLLess;
		private System.Windows.Forms.Panel pnlWptPSPMore;
		private System.Windows.Forms.Button btnWptPSPLess;
		private System.Windows.Forms.Button btnCacheMPLMore;
		/// <summary>
		/// These labels are moved together with the fields they caption when the MPL pages are
		/// split.
		/// </summary>
		private System.Windows.Forms.Label lblCMPLNote3;
		private System.Windows.Forms.Label lblCMPLSymbol;
		private System.Windows.Forms.Label lblWMPLNote3;
		private System.Windows.Forms.Label lblWMPLSymbol;
		/// <summary>
		/// InitializeComponent must run first because it creates every control referenced below.
		/// All later geometry comes from W and H, computed once here. Order matters wherever one
		/// control's width is copied from another's, or a size is read from a panel whose height or
		/// width was set earlier.
		/// </summary>
		public frmSettings()
		{
			int W, H;
			bool SmallScreen = false;
			InitializeComponent();
			// W is the full working-area width and H is 26 pixels less than the working-area
			// height. All panel heights and the small-screen test use H. For example, a 240x294
			// working area gives W = 240 and H = 268.
			W = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
			H = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 26;
			// Manual start position means the form is placed from the Bounds assigned next, so it
			// covers the working area exactly.
			this.StartPosition = FormStartPosition.Manual;
			this.Bounds = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
			htCPSP = new Hashtable();
			htCMPL = new Hashtable();
			// The page combo takes all but 144 pixels, and Previous and Next follow it with
			// 4-pixel gaps. With W = 240 the combo is 96 pixels wide.
			cmbPage.Width = W - 144;
			btnPrevious.Left = cmbPage.Left + cmbPage.Width + 4;
			btnNext.Left = btnPrevious.Left + btnPrevious.Width + 4;
			pnlGeneral.Width = W;
			pnlCaches.Width = W;
			pnlDetails.Width = W;
			pnlGPS.Width = W;
			pnlWaypoints.Width = W;
			pnlMapping.Width = W;
			pnlSound.Width = W;
			pnlExport.Width = W;
			// Every page panel except Export takes its height from pnlGeneral.Top, so each reaches
			// H only if it shares that top. Export uses its own Top.
			pnlGeneral.Height = H - pnlGeneral.Top;
			pnlCaches.Height = H - pnlGeneral.Top;
			pnlDetails.Height = H - pnlGeneral.Top;
			pnlGPS.Height = H - pnlGeneral.Top;
			pnlWaypoints.Height = H - pnlGeneral.Top;
			pnlMapping.Height = H - pnlGeneral.Top;
			pnlSound.Height = H - pnlGeneral.Top;
			pnlExport.Height = H - pnlExport.Top;
			txtUserName.Width = W - 16;
			// Latitude and longitude share one row. With W = 240, (240 - 16) / 2 - 4 = 108, so
			// latitude is 108 wide and longitude starts 8 pixels after it with the same width.
			txtHomeLat.Width = (W - 16) / 2 - 4;
			txtHomeLong.Left = txtHomeLat.Left + txtHomeLat.Width + 8;
			txtHomeLong.Width = txtHomeLat.Width;
			// Each numeric box is stretched to 8 pixels inside the right edge. nudRecentCnt then
			// copies nudDaysNew's width instead of computing its own from its Left.
			SetWidth(nudLogCnt, W, 8);
			SetWidth(nudDaysNew, W, 8);
			SetWidth(nudDaysStale, W, 8);
			nudRecentCnt.Width = nudDaysNew.Width;
			// The down arrow sits 24 pixels in from the right edge and the up arrow 16 pixels to
			// its left.
			picCachesDown.Left = W - 24;
			picCachesUp.Left = picCachesDown.Left - 16;
			lvCaches.Width = W - 16;
			// List height depends on pnlCaches.Height, set above. The list ends 8 pixels above the
			// panel bottom, and its width leaves 16 pixels of margin.
			lvCaches.Height = pnlCaches.Height - (lvCaches.Top + 8);
			lvDetails.Width = W - 16;
			lvDetails.Height = pnlDetails.Height - (lvDetails.Top + 8);
			SetWidth(nudWptCnt, W, 8);
			nudTrackCnt.Width = nudWptCnt.Width;
			SetWidth(cmbWaypointNames, W, 8);
			picWaypointsDown.Left = W - 24;
			picWaypointsUp.Left = picWaypointsDown.Left - 16;
			lvWaypoints.Width = W - 16;
			lvWaypoints.Height = pnlWaypoints.Height - (lvWaypoints.Top + 8);
			// Only the map scale combo is computed from its own Left; the lat/long format and
			// distance units combos copy its width.
			SetWidth(cmbMapScale, W, 8);
			cmbLatLongFormat.Width = cmbMapScale.Width;
			cmbDistanceUnits.Width = cmbMapScale.Width;
			// Port and baud combos stretch to 8 pixels inside the right edge, each measured from
			// its own Left.
			cmbPortName.Width = W - (cmbPortName.Left + 8);
			cmbBaudRate.Width = W - (cmbBaudRate.Left + 8);
			// With H = 268 the layout stays single-page. A 240-pixel working area gives H = 214,
			// which is below 260 and triggers the split layout.
			SmallScreen = H < 260;
			cmbFormat.Width = W - (cmbFormat.Left + 8);
			// Export sub-panels are W - 8 wide and 32 pixels shorter than pnlExport, whose height
			// is set earlier. They must be sized before the small-screen block and the SetWidth
			// calls below, because both read these widths.
			pnlCacheLOC.Width = W - 8;
			pnlCacheMPL.Width = W - 8;
			pnlCachePSP.Width = W - 8;
			pnlCacheMPLMore.Width = W - 8;
			pnlCachePSPMore.Width = W - 8;
			pnlCacheSHP.Width = W - 8;
			pnlCacheText.Width = W - 8;
			pnlCacheGPX.Width = W - 8;
			pnlWptLOC.Width = W - 8;
			pnlWptMPL.Width = W - 8;
			pnlWptPSP.Width = W - 8;
			pnlWptMPLMore.Width = W - 8;
			pnlWptPSPMore.Width = W - 8;
			pnlWptSHP.Width = W - 8;
			pnlWptText.Width = W - 8;
			pnlWptGPX.Width = W - 8;
			pnlCacheLOC.Height = pnlExport.Height - 32;
			pnlCacheMPL.Height = pnlExport.Height - 32;
			pnlCachePSP.Height = pnlExport.Height - 32;
			pnlCacheMPLMore.Height = pnlExport.Height - 32;
			pnlCachePSPMore.Height = pnlExport.Height - 32;
			pnlCacheSHP.Height = pnlExport.Height - 32;
			pnlCacheText.Height = pnlExport.Height - 32;
			pnlCacheGPX.Height = pnlExport.Height - 32;
			pnlWptLOC.Height = pnlExport.Height - 32;
			pnlWptMPL.Height = pnlExport.Height - 32;
			pnlWptPSP.Height = pnlExport.Height - 32;
			pnlWptMPLMore.Height = pnlExport.Height - 32;
			pnlWptPSPMore.Height = pnlExport.Height - 32;
			pnlWptSHP.Height = pnlExport.Height - 32;
			pnlWptText.Height = pnlExport.Height - 32;
			pnlWptGPX.Height = pnlExport.Height - 32;
			// Shows the More buttons and right-aligns every More and Less button 4 pixels inside
			// its panel.
			if (SmallScreen)
			{
				btnCacheMPLMore.Visible = true;
				btnCachePSPMore.Visible = true;
				btnWptMPLMore.Visible = true;
				btnWptPSPMore.Visible = true;
				btnCacheMPLMore.Left = pnlCacheMPL.Width - (btnCacheMPLMore.Width + 4);
				btnCachePSPMore.Left = pnlCachePSP.Width - (btnCachePSPMore.Width + 4);
				btnWptMPLMore.Left = pnlWptMPL.Width - (btnWptMPLMore.Width + 4);
				btnWptPSPMore.Left = pnlWptPSP.Width - (btnWptPSPMore.Width + 4);
				btnCacheMPLLess.Left = pnlCacheMPLMore.Width - (btnCacheMPLLess.Width + 4);
				btnCachePSPLess.Left = pnlCachePSPMore.Width - (btnCachePSPLess.Width + 4);
				btnWptMPLLess.Left = pnlWptMPLMore.Width - (btnWptMPLLess.Width + 4);
				btnWptPSPLess.Left = pnlWptPSPMore.Width - (btnWptPSPLess.Width + 4);
				// Controls move up 96 pixels on MPL pages and 104 on PSP pages. For example, a
				// control at Top 120 on pnlCacheMPL lands at Top 24 on pnlCacheMPLMore.
				MoveToPanel(txtCMPLNote3, pnlCacheMPL, pnlCacheMPLMore, 96);
				MoveToPanel(lblCMPLNote3, pnlCacheMPL, pnlCacheMPLMore, 96);
				MoveToPanel(cmbCMPLSymbol, pnlCacheMPL, pnlCacheMPLMore, 96);
				MoveToPanel(lblCMPLSymbol, pnlCacheMPL, pnlCacheMPLMore, 96);
				MoveToPanel(nudCMPLSymbol, pnlCacheMPL, pnlCacheMPLMore, 96);
				MoveToPanel(chkCMPLShow, pnlCacheMPL, pnlCacheMPLMore, 96);

				MoveToPanel(radCPSPMerge, pnlCachePSP, pnlCachePSPMore, 104);
				MoveToPanel(radCPSPOverwrite, pnlCachePSP, pnlCachePSPMore, 104);

				MoveToPanel(txtWMPLNote3, pnlWptMPL, pnlWptMPLMore, 96);
				MoveToPanel(lblWMPLNote3, pnlWptMPL, pnlWptMPLMore, 96);
				MoveToPanel(lblWMPLSymbol, pnlWptMPL, pnlWptMPLMore, 96);
				MoveToPanel(nudWMPLSymbol, pnlWptMPL, pnlWptMPLMore, 96);
				MoveToPanel(chkWMPLShow, pnlWptMPL, pnlWptMPLMore, 96);

				MoveToPanel(radWPSPMerge, pnlWptPSP, pnlWptPSPMore, 104);
				MoveToPanel(radWPSPOverwrite, pnlWptPSP, pnlWptPSPMore, 104);
			}
			else 
			{
				// On taller screens the More buttons stay hidden and every field remains on its
				// base panel.
				btnCacheMPLMore.Visible = false;
				btnCachePSPMore.Visible = false;
				btnWptMPLMore.Visible = false;
				btnWptPSPMore.Visible = false;
			}
			
			// Export text fields end 4 pixels inside their panel. Moved Note3 boxes are sized
			// against their base MPL panel, which has the same W - 8 width as the More panel now
			// holding them.
			SetWidth(txtCLOCName, pnlCacheLOC.Width, 4);
			SetWidth(txtCLOCType, pnlCacheLOC.Width, 4);
			SetWidth(txtCLOCText, pnlCacheLOC.Width, 4);
			SetWidth(txtCLOCLink, pnlCacheLOC.Width, 4);
			SetWidth(txtWLOCName, pnlWptLOC.Width, 4);
			SetWidth(txtWLOCType, pnlWptLOC.Width, 4);
			SetWidth(txtWLOCText, pnlWptLOC.Width, 4);
			SetWidth(txtWLOCLink, pnlWptLOC.Width, 4);
			
			SetWidth(txtCPSPTitle, pnlCachePSP.Width, 4);
			SetWidth(txtCPSPNote, pnlCachePSP.Width, 4);
			SetWidth(nudCPSPSymbol, pnlCachePSP.Width, 4);

			SetWidth(txtWPSPTitle, pnlWptPSP.Width, 4);
			SetWidth(txtWPSPNote, pnlWptPSP.Width, 4);
			SetWidth(nudWPSPSymbol, pnlWptPSP.Width, 4);

			SetWidth(txtCMPLTitle, pnlCacheMPL.Width, 4);
			SetWidth(txtCMPLCategory, pnlCacheMPL.Width, 4);
			SetWidth(txtCMPLNote1, pnlCacheMPL.Width, 4);
			SetWidth(txtCMPLNote2, pnlCacheMPL.Width, 4);
			SetWidth(txtCMPLNote3, pnlCacheMPL.Width, 4);
			SetWidth(nudCMPLSymbol, pnlCacheMPL.Width, 4);

			SetWidth(txtWMPLTitle, pnlWptMPL.Width, 4);
			SetWidth(txtWMPLCategory, pnlWptMPL.Width, 4);
			SetWidth(txtWMPLNote1, pnlWptMPL.Width, 4);
			SetWidth(txtWMPLNote2, pnlWptMPL.Width, 4);
			SetWidth(txtWMPLNote3, pnlWptMPL.Width, 4);
			SetWidth(nudWMPLSymbol, pnlWptMPL.Width, 4);

			SetWidth(lvCSHPFields, pnlCacheSHP.Width, 4);
			// Each field list's single column is made 16 pixels narrower than the list, and the
			// list fills its sub-panel down to 8 pixels above the bottom. This relies on column 0
			// having been created in InitializeComponent.
			lvCSHPFields.Columns[0].Width = lvCSHPFields.Width - 16;
			lvCSHPFields.Height = pnlCacheSHP.Height - (lvCSHPFields.Top + 8);
			SetWidth(lvWSHPFields, pnlWptSHP.Width, 4);
			lvWSHPFields.Columns[0].Width = lvWSHPFields.Width - 16;
			lvWSHPFields.Height = pnlWptSHP.Height - (lvWSHPFields.Top + 8);

			SetWidth(lvCTXTFields, pnlCacheText.Width, 4);
			lvCTXTFields.Columns[0].Width = lvCTXTFields.Width - 16;
			lvCTXTFields.Height = pnlCacheText.Height - (lvCTXTFields.Top + 8);
			SetWidth(lvWTXTFields, pnlWptText.Width, 4);
			lvWTXTFields.Columns[0].Width = lvWTXTFields.Width - 16;
			lvWTXTFields.Height = pnlWptText.Height - (lvWTXTFields.Top + 8);

			SetWidth(txtCGPXName, pnlCacheGPX.Width, 4);
			SetWidth(txtCGPXType, pnlCacheGPX.Width, 4);
			SetWidth(txtCGPXCmt, pnlCacheGPX.Width, 4);
			SetWidth(txtCGPXDesc, pnlCacheGPX.Width, 4);
			
			SetWidth(txtWGPXName, pnlWptGPX.Width, 4);
			SetWidth(txtWGPXType, pnlWptGPX.Width, 4);
			SetWidth(txtWGPXCmt, pnlWptGPX.Width, 4);
			SetWidth(txtWGPXDesc, pnlWptGPX.Width, 4);
		}
		/// <summary>
		/// Moves a control from pnlFrom to pnlTo, keeping its Left and raising its Top by
		/// LessHeight. Position is relative to the parent panel, so the control keeps the same
		/// horizontal place and shifts upward. Top and Left are saved before Remove and written
		/// back after Add, so the final position does not depend on what reparenting does to them.
		/// </summary>
		private void MoveToPanel(System.Windows.Forms.Control ctrl, System.Windows.Forms.Panel pnlFrom, System.Windows.Forms.Panel pnlTo, int LessHeight)
		{
			int T = ctrl.Top;
			int L = ctrl.Left;
			pnlFrom.Controls.Remove(ctrl);
			pnlTo.Controls.Add(ctrl);
			ctrl.Top = T - LessHeight;
			ctrl.Left = L;
		}
		/// <summary>
		/// Places C's right edge RightGap pixels inside width W, based on C's current Left, so Left
		/// must already be final. For example, W = 232, Left = 4 and RightGap = 4 give a width of
		/// 224.
		/// </summary>
		private void SetWidth(System.Windows.Forms.Control C, int W, int RightGap)
		{
			C.Width = W - (C.Left + RightGap);
		}
		/// <summary>
		/// Forwards to the base Form with the same flag; no additional resources are released here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
	}
}
