/*
 * Declares the main form's controls and the state its other parts share, and builds the form. The
 * constructor starts a background thread for the splash screen and polls until that splash reports
 * Ready or its thread ends. Only then does it create the controls with InitializeComponent and go
 * on to Initialize. MapSettings prepares the pens, brushes, fonts and marker sizes of the map held
 * by MapController.Map.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Smache
{
	/// <summary>
	/// The constructor and the fields of the main form: the controls InitializeComponent creates and
	/// the state the other parts share.
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
		#region Controls

		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem mnuMenu;
		private System.Windows.Forms.MenuItem mnuImport;
		private System.Windows.Forms.MenuItem mnuImportGPX;
		private System.Windows.Forms.MenuItem mnuImportLOC;
		private System.Windows.Forms.MenuItem mnuImportVisits;
		private System.Windows.Forms.MenuItem mnuExportWaypoints;
		private System.Windows.Forms.MenuItem mnuExportVisits;
		private System.Windows.Forms.MenuItem mnuCloseCaches;
		/// <summary>
		/// Views that fill the cache list with a fixed set instead of a location; in the tests
		/// Visited lists every cache given a visit, Unlogged only the one whose visit was saved
		/// with Logged unchecked, and Unlogged also titles lblLocationName "Unlogged Caches".
		/// </summary>
		private System.Windows.Forms.MenuItem mnuCacheViews;
		private System.Windows.Forms.MenuItem mnuViewBookmarked;
		private System.Windows.Forms.MenuItem mnuViewMy;
		private System.Windows.Forms.MenuItem mnuViewVisited;
		private System.Windows.Forms.MenuItem mnuViewUnlogged;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem mnuNewDB;
		/// <summary>
		/// Opens the database whose GCDB.smdb file is picked in a file dialog; the tests reopen
		/// this way to read back what was stored.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuOpenDB;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem mnuCurrentDB;
		private System.Windows.Forms.MenuItem mnuCompactDB;
		private System.Windows.Forms.MenuItem mnuSettings;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuRegister;
		private System.Windows.Forms.MenuItem mnuLastBreak;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.ToolBar tbMain;
		private System.Windows.Forms.ToolBarButton tbbLocations;
		private System.Windows.Forms.ToolBarButton tbbCaches;
		private System.Windows.Forms.ToolBarButton tbbDetails;
		private System.Windows.Forms.ToolBarButton tbbGPS;
		private System.Windows.Forms.ToolBarButton tbbTools;
		/// <summary>
		/// Locations panel: pbNewLocation opens frmMap to define a location, and lvLocations lists
		/// the saved ones next to the Total Caches entry, whose name a new location may not take.
		/// </summary>
		private System.Windows.Forms.Panel pnlLocations;
		private System.Windows.Forms.PictureBox pbNewLocation;
		private System.Windows.Forms.Label lblLocationName;
		private System.Windows.Forms.ListView lvLocations;
		private System.Windows.Forms.ColumnHeader clmLocationID;
		private System.Windows.Forms.ColumnHeader clmLocationName;
		private System.Windows.Forms.ColumnHeader clmLocationCount;
		/// <summary>
		/// Context menu of the Locations list; each item acts on the location named in SelMapName.
		/// Edit reopens frmMap and may rename, which drops the old name; Delete first asks "Delete
		/// the &lt;name&gt; location?".
		/// </summary>
		private System.Windows.Forms.ContextMenu cmnuLocations;
		private System.Windows.Forms.MenuItem mnuActivate;
		private System.Windows.Forms.MenuItem mnuEditLocation;
		private System.Windows.Forms.MenuItem mnuDeleteLocation;
		/// <summary>
		/// Export submenu with one item per export format; cmnuCacheExport and cmnuWptExport offer
		/// the same formats for the cache and waypoint lists.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuExport;
		private System.Windows.Forms.MenuItem mnuExportLOC;
		private System.Windows.Forms.MenuItem mnuExportGPX;
		private System.Windows.Forms.MenuItem mnuExportText;
		private System.Windows.Forms.MenuItem mnuExportComma;
		private System.Windows.Forms.MenuItem mnuExportSTPushpinFile;
		private System.Windows.Forms.MenuItem mnuExportMapopolis;
		private System.Windows.Forms.MenuItem mnuExportShapefile;
		private System.Windows.Forms.Panel pnlCaches;
		private System.Windows.Forms.PictureBox pbClearDropdown;
		private System.Windows.Forms.PictureBox pbCheckDropdown;
		private System.Windows.Forms.PictureBox pbClearAll;
		private System.Windows.Forms.PictureBox pbCheckAll;
		private System.Windows.Forms.PictureBox pbExport;
		private System.Windows.Forms.PictureBox pbAddToMap;
		private System.Windows.Forms.PictureBox pbClearFilter;
		private System.Windows.Forms.PictureBox pbFilter;
		/// <summary>
		/// Caches of the active location or view; the first column holds the numeric cache ID (1001
		/// for GC1001), which the tests read back. Tapping a header sorts by that column and
		/// tapping it again reverses: by name GC1001 Bay Walk comes before GC1002 Old Fort, then
		/// after it.
		/// </summary>
		private System.Windows.Forms.ListView lvCaches;
		private System.Windows.Forms.ColumnHeader clmCachesID;
		private System.Windows.Forms.ColumnHeader clmCachesCacheID;
		private System.Windows.Forms.ColumnHeader clmCachesName;
		private System.Windows.Forms.ColumnHeader clmCachesOwner;
		private System.Windows.Forms.ColumnHeader clmCachesAvailable;
		private System.Windows.Forms.ColumnHeader clmCachesType;
		private System.Windows.Forms.ColumnHeader clmCachesSize;
		private System.Windows.Forms.ColumnHeader clmCachesDifficulty;
		private System.Windows.Forms.ColumnHeader clmCachesTerrain;
		private System.Windows.Forms.ColumnHeader clmCachesVisitType;
		private System.Windows.Forms.ColumnHeader clmCachesDistance;
		private System.Windows.Forms.ColumnHeader clmCachesBugCount;
		private System.Windows.Forms.ColumnHeader clmCachesStale;
		private System.Windows.Forms.ColumnHeader clmCachesVisitDate;
		/// <summary>
		/// Context menu of the cache list: View, Visits, Bookmark and Centre act on SelCacheID,
		/// while in the tests Mark As Unavailable and Ignored act on the checked rows after a Yes
		/// at their prompt and are kept in the database. Centre stores the cache's position as the
		/// home point in the settings.
		/// </summary>
		private System.Windows.Forms.ContextMenu cmnuCaches;
		private System.Windows.Forms.MenuItem mnuView;
		private System.Windows.Forms.MenuItem mnuVisits;
		private System.Windows.Forms.MenuItem mnuBookmark;
		private System.Windows.Forms.MenuItem mnuCacheCenter;
		private System.Windows.Forms.MenuItem mnuMarkAs;
		private System.Windows.Forms.MenuItem mnuUnavailable;
		private System.Windows.Forms.MenuItem mnuIgnored;
		private System.Windows.Forms.Label lblCacheCount;
		/// <summary>
		/// Filter row: cmbField picks the field and cmbOperator the comparison, and the value comes
		/// from cmbFilter when that combo is visible, else from txtFilter. Name matches part of a
		/// name regardless of case (FORT finds Old Fort), Distance compares with the distance from
		/// the home point, and Recent IDs and Recent Names offer caches viewed in the active
		/// location, with nothing offered while a view other than a location is shown.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbOperator;
		private System.Windows.Forms.ComboBox cmbFilter;
		private System.Windows.Forms.TextBox txtFilter;
		private System.Windows.Forms.ComboBox cmbField;
		/// <summary>
		/// Details panel for SelCacheID: txtDetail shows the description with the hint (encoded
		/// while ShowHint is 0), the pbShow buttons swap in its logs, travel bugs, visits or
		/// waypoints, and pbHint shows the hint as a message.
		/// </summary>
		private System.Windows.Forms.Panel pnlDetails;
		private System.Windows.Forms.PictureBox pbShowWaypoints;
		/// <summary>
		/// Looks up the http open command under ClassesRoot to open a page; without that key it
		/// reports "Could not get browser information."
		/// </summary>
		private System.Windows.Forms.PictureBox pbOpenWebPage;
		private System.Windows.Forms.PictureBox pbAddToMapDet;
		private System.Windows.Forms.PictureBox pbEditVisits;
		private System.Windows.Forms.PictureBox pbHint;
		/// <summary>
		/// Copies the cache's coordinates in the LatLongFormat setting; in DD, GC1001 gives "27.5,
		/// -82.5".
		/// </summary>
		private System.Windows.Forms.PictureBox pbCopyLatLong;
		private System.Windows.Forms.PictureBox pbShowVisits;
		private System.Windows.Forms.PictureBox pbShowLogs;
		private System.Windows.Forms.PictureBox pbShowBugs;
		private System.Windows.Forms.TextBox txtDetail;
		private System.Windows.Forms.ContextMenu cmnuDetails;
		private System.Windows.Forms.MenuItem mnuCopySelectedText;
		private System.Windows.Forms.TextBox txtDetailHeader;
		/// <summary>
		/// Six GPS sub-panels are declared from here on: new track, new waypoint, waypoint list,
		/// navigation, position and signal.
		/// </summary>
		private System.Windows.Forms.Panel pnlGPS;
		private System.Windows.Forms.Panel pnlGPSNewTrack;
		private System.Windows.Forms.PictureBox pbPauseTrack;
		private System.Windows.Forms.PictureBox pbStartTrack;
		private System.Windows.Forms.Label lblTrackCnt;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.NumericUpDown nudTrackInterval;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.TextBox txtTrackNote;
		private System.Windows.Forms.TextBox txtTrackName;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.CheckBox chkTrackAddToMap;
		private System.Windows.Forms.Panel pnlGPSNewWaypoint;
		private System.Windows.Forms.PictureBox pbNewFromXY;
		private System.Windows.Forms.PictureBox pbNewSampleWaypoint;
		private System.Windows.Forms.TextBox txtWaypointNote;
		private System.Windows.Forms.TextBox txtWaypointName;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label lblWaypointCnt;
		private System.Windows.Forms.NumericUpDown nudWaypointCnt;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.CheckBox chkWaypointAddToMap;
		private System.Windows.Forms.PictureBox picWaypointDivider;
		private System.Windows.Forms.Panel pnlGPSWPList;
		private System.Windows.Forms.PictureBox pbWPClearDropdown;
		private System.Windows.Forms.PictureBox pbWPCheckDropdown;
		private System.Windows.Forms.PictureBox pbWPClearAll;
		private System.Windows.Forms.PictureBox pbWPCheckAll;
		private System.Windows.Forms.PictureBox pbWPExport;
		private System.Windows.Forms.PictureBox pbWPAddToMap;
		private System.Windows.Forms.PictureBox pbWPClear;
		private System.Windows.Forms.PictureBox pbWPFilter;
		private System.Windows.Forms.Label lblWPCount;
		private System.Windows.Forms.ComboBox cmbWPOperator;
		private System.Windows.Forms.ComboBox cmbWPValue;
		private System.Windows.Forms.TextBox txtWPValue;
		private System.Windows.Forms.ComboBox cmbWPField;
		/// <summary>
		/// Waypoint list, with a filter row and check buttons laid out like those of the cache
		/// list.
		/// </summary>
		private System.Windows.Forms.ListView lvWaypoints;
		private System.Windows.Forms.ColumnHeader clmWaypointsID;
		private System.Windows.Forms.ColumnHeader clmWaypointsName;
		private System.Windows.Forms.ColumnHeader clmWaypointsType;
		private System.Windows.Forms.ColumnHeader clmWaypointsLength;
		private System.Windows.Forms.ColumnHeader clmWaypointsNote;
		private System.Windows.Forms.ContextMenu cmnuWaypoints;
		private System.Windows.Forms.MenuItem mnuWaypointView;
		private System.Windows.Forms.MenuItem mnuWaypointCopy;
		private System.Windows.Forms.MenuItem mnuWaypointAddToMap;
		private System.Windows.Forms.MenuItem mnuWaypointCenter;
		private System.Windows.Forms.MenuItem mnuWaypointEdit;
		private System.Windows.Forms.MenuItem mnuWaypointDelete;
		private System.Windows.Forms.Panel pnlGPSNavigation;
		private System.Windows.Forms.PictureBox pbAutoZoom;
		private System.Windows.Forms.PictureBox pbMap;
		private System.Windows.Forms.ContextMenu cmnuMap;
		private System.Windows.Forms.MenuItem mnuConvertToWpt;
		private System.Windows.Forms.MenuItem mnuLocate;
		private System.Windows.Forms.MenuItem mnuDetails;
		private System.Windows.Forms.MenuItem mnuRemove;
		private System.Windows.Forms.MenuItem mnuRemoveAll;
		private System.Windows.Forms.PictureBox pbDirectional;
		private System.Windows.Forms.PictureBox pbLabel;
		private System.Windows.Forms.PictureBox pbFollowPos;
		private System.Windows.Forms.PictureBox pbNewMark;
		private System.Windows.Forms.PictureBox pbZoomOut;
		private System.Windows.Forms.PictureBox pbZoomIn;
		private System.Windows.Forms.PictureBox pbPan;
		private System.Windows.Forms.ComboBox cmbDistanceTo;
		private System.Windows.Forms.Label lblDistanceTo;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Panel pnlGPSPosition;
		private System.Windows.Forms.PictureBox pbCopyLL;
		private System.Windows.Forms.Label lblDirection;
		private System.Windows.Forms.Label lblSpeed;
		private System.Windows.Forms.Label lblAltitude;
		private System.Windows.Forms.Label lblLongitude;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label lblLatitude;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Panel pnlGPSSignal;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label lblVDOPMin;
		private System.Windows.Forms.Label lblHDOPMin;
		private System.Windows.Forms.Label lblPDOPMin;
		private System.Windows.Forms.Label lblVDOP;
		private System.Windows.Forms.Label lblHDOP;
		private System.Windows.Forms.Label lblPDOP;
		private System.Windows.Forms.Label lblSVCntMax;
		private System.Windows.Forms.Label lblSVCnt;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label lblTimeConnected;
		private System.Windows.Forms.Label lblSampleCnt;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.PictureBox pbStatus;
		private System.Windows.Forms.PictureBox pbSignal;
		private System.Windows.Forms.PictureBox pbGPS;
		private System.Windows.Forms.PictureBox pbNewWaypoint;
		private System.Windows.Forms.PictureBox pbNewTrack;
		private System.Windows.Forms.PictureBox pbNavigation;
		private System.Windows.Forms.PictureBox pbPosition;
		private System.Windows.Forms.PictureBox pbWPList;
		/// <summary>
		/// Tools panel with sub-panels for the distance between two points, conversion between DD,
		/// DM and DMS coordinates, text encryption and notes.
		/// </summary>
		private System.Windows.Forms.Panel pnlTools;
		private System.Windows.Forms.Panel pnlTDistance;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.PictureBox pbCalculate;
		private System.Windows.Forms.TextBox txtLong2;
		private System.Windows.Forms.TextBox txtLat2;
		private System.Windows.Forms.Label lblLatLongDistance;
		private System.Windows.Forms.ComboBox cmbUnits;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.TextBox txtLong1;
		private System.Windows.Forms.TextBox txtLat1;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Panel pnlTConversion;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtDMSLong;
		private System.Windows.Forms.TextBox txtDMSLat;
		private System.Windows.Forms.Label label48;
		private System.Windows.Forms.TextBox txtDMLong;
		private System.Windows.Forms.TextBox txtDMLat;
		private System.Windows.Forms.Label label45;
		private System.Windows.Forms.TextBox txtDDLong;
		private System.Windows.Forms.TextBox txtDDLat;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.Panel pnlTEncrypt;
		private System.Windows.Forms.TextBox txtDecrypted;
		private System.Windows.Forms.TextBox txtEncrypted;
		private System.Windows.Forms.Label lblEncrypted;
		private System.Windows.Forms.Label lblDecrypted;
		private System.Windows.Forms.Panel pnlTNotes;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.PictureBox pbNotes;
		private System.Windows.Forms.PictureBox pbEncrypt;
		private System.Windows.Forms.PictureBox pbConversion;
		private System.Windows.Forms.PictureBox pbDistance;
		/// <summary>
		/// Soft keyboard; setting Enabled to a new value raises EnabledChanged, and VisibleDesktop
		/// gives the working area of the screen.
		/// </summary>
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
		private System.Windows.Forms.OpenFileDialog dlgOpen;
		private System.Windows.Forms.SaveFileDialog dlgSave;
		private System.Windows.Forms.MenuItem mnuCut;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.MenuItem mnuPaste;
		private System.Windows.Forms.MenuItem mnuCopyLL;
		private System.Windows.Forms.MenuItem mnuPasteLL;
		private System.Windows.Forms.MenuItem mnuClear;
		private System.Windows.Forms.MenuItem mnuSelectAll;
		private System.Windows.Forms.Timer tmrGPS;
		private System.Windows.Forms.Timer tmrStartup;
		/// <summary>
		/// Dropdowns of the Check All and Clear All buttons; the selected row is part of the range:
		/// with row 0 of two selected, Check Above checks row 0, and with row 1 selected, Clear
		/// Below clears row 1.
		/// </summary>
		private System.Windows.Forms.ContextMenu cmnuCheckAll;
		private System.Windows.Forms.MenuItem mnuCheckAbove;
		private System.Windows.Forms.MenuItem mnuCheckBelow;
		private System.Windows.Forms.ContextMenu cmnuClearAll;
		private System.Windows.Forms.MenuItem mnuClearAbove;
		private System.Windows.Forms.MenuItem mnuClearBelow;
		private System.Windows.Forms.Timer tmrKill;
		private System.Windows.Forms.ContextMenu cmnuCacheExport;
		private System.Windows.Forms.MenuItem mnuCacheExpLOC;
		private System.Windows.Forms.MenuItem mnuCacheExpGPX;
		private System.Windows.Forms.MenuItem mnuCacheExpTXT;
		private System.Windows.Forms.MenuItem mnuCacheExpComma;
		private System.Windows.Forms.MenuItem mnuCacheExpMPL;
		private System.Windows.Forms.MenuItem mnuCacheExpPSP;
		private System.Windows.Forms.MenuItem mnuCacheExpSHP;
		private System.Windows.Forms.ContextMenu cmnuWptExport;
		private System.Windows.Forms.MenuItem mnuExportWptLOCFile;
		private System.Windows.Forms.MenuItem mnuExportWptGPXFile;
		private System.Windows.Forms.MenuItem mnuExportWptText;
		private System.Windows.Forms.MenuItem mnuExportWptCSVFile;
		private System.Windows.Forms.MenuItem mnuExportWptMPLFile;
		private System.Windows.Forms.MenuItem mnuExportWptPushpin;
		private System.Windows.Forms.MenuItem mnuExportWptShapefile;

		#endregion

		#region State

		// Name of the location whose caches are listed; null until one is activated.
		private string SelMapName;
		// ID of the selected cache and waypoint; 0 means none.
		private int SelCacheID;
		private int SelWPID;
		/// <summary>
		/// The constructor polls this field and its Ready flag while StartSplash runs on the splash
		/// thread.
		/// </summary>
		private frmSplash SplashForm;
		// Lets the main form paint while the splash is still up.
		private bool ForceDraw;
		private bool Registered;
		// False while an import runs, so the toolbar cannot switch panels.
		private bool ImportEnabled = true;
		// The first tap on a column header sorts it ascending; SortLV flips these after each sort.
		private bool LocationsAsc = true;
		private bool CachesAsc = true;
		private bool WaypointsAsc = true;
		private bool UnavailIgnoreFilter;
		private bool VisitFilter;
		// Raised while the destination list is being refilled.
		private bool Listing;
		private GPSTabs gpsTab;
		// The coordinate text box the conversion tool reads from.
		private TextBox CurLatLongTxt;
		private string LastConvValue;
		// Destination waypoint IDs keyed by name.
		private Hashtable DestIndex = new Hashtable();
		// Registry value under Software\RenvoLin\Smache that frmRegister writes the code to.
		private string regLoc = "RegCode";
		private string rKey = "";

		#endregion

		public frmMain()
		{
			// The splash runs its own message loop on a second thread, so it stays drawn while
			// the main form is built and the settings and images are loaded.
			Thread splash = new Thread(new ThreadStart(StartSplash));
			// A background thread does not keep the process alive, so the splash thread cannot
			// hold the program open on exit.
			splash.IsBackground = true;
			splash.Start();
			// Waits in 50 ms steps until the splash exists and is Ready; the IsAlive test ends the
			// wait if the splash thread stops first, so the form is built even then.
			while (splash.IsAlive && (SplashForm == null || !SplashForm.Ready))
				Thread.Sleep(50);

			// The controls exist before Initialize runs.
			InitializeComponent();
			Initialize();
		}

		/// <summary>
		/// Pens, brushes and fonts the map and its popups are drawn with. The position dots fade
		/// from brush 0 (the newest point) to brush 9 (the oldest kept).
		/// </summary>
		private void MapSettings()
		{
			MapController.Map.Initialize();
			// Brush i gets blue 60 + 20i with red and green 0: brush 0 is blue 60 and brush 9 blue
			// 240. Math.Min takes effect from i = 10 (260) and keeps FromArgb within 0 to 255
			// however long BrPos is.
			for (int i = 0; i < MapController.Map.BrPos.Length; i++)
				MapController.Map.BrPos[i] = new SolidBrush(Color.FromArgb(0, 0, Math.Min(255, 60 + i * 20)));
			// Red marks the current position and blue the track; scale, popup outline and text are
			// black, drawn on a white map with light yellow popups.
			MapController.Map.PnCurPos = new Pen(Color.Red);
			MapController.Map.PnTrack = new Pen(Color.Blue);
			MapController.Map.PnScale = new Pen(Color.Black);
			MapController.Map.PnPopup = new Pen(Color.Black);
			MapController.Map.BrMapBack = new SolidBrush(Color.White);
			MapController.Map.BrText = new SolidBrush(Color.Black);
			MapController.Map.BrScale = new SolidBrush(Color.Black);
			MapController.Map.BrPopup = new SolidBrush(Color.LightYellow);
			MapController.Map.BrPopupText = new SolidBrush(Color.Black);
			// Labels are drawn at 7 points and the scale at 6.
			MapController.Map.Fnt = new Font("Tahoma", 7, FontStyle.Regular);
			MapController.Map.ScaleFnt = new Font("Tahoma", 6, FontStyle.Regular);
			// Only sizes are set here: each kept position is 5 by 5 and the current position 9 by
			// 9, both placed at 0,0.
			MapController.Map.Pos = new Rectangle(0, 0, 5, 5);
			MapController.Map.CurPos = new Rectangle(0, 0, 9, 9);
		}
	}
}
