/*
 * Builds the main form's menus, toolbar, panels and controls, and attaches their event handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using STool;
using SDS;
using SExport;


namespace Smache
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Top-level panels are given no Location, so they all overlap at the form's origin.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuMenu = new System.Windows.Forms.MenuItem();
			this.mnuImport = new System.Windows.Forms.MenuItem();
			this.mnuImportGPX = new System.Windows.Forms.MenuItem();
			this.mnuImportLOC = new System.Windows.Forms.MenuItem();
			this.mnuImportVisits = new System.Windows.Forms.MenuItem();
			this.mnuExportWaypoints = new System.Windows.Forms.MenuItem();
			this.mnuExportVisits = new System.Windows.Forms.MenuItem();
			this.mnuCloseCaches = new System.Windows.Forms.MenuItem();
			this.mnuCacheViews = new System.Windows.Forms.MenuItem();
			this.mnuViewBookmarked = new System.Windows.Forms.MenuItem();
			this.mnuViewMy = new System.Windows.Forms.MenuItem();
			this.mnuViewVisited = new System.Windows.Forms.MenuItem();
			this.mnuViewUnlogged = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuNewDB = new System.Windows.Forms.MenuItem();
			this.mnuOpenDB = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.mnuCurrentDB = new System.Windows.Forms.MenuItem();
			this.mnuCompactDB = new System.Windows.Forms.MenuItem();
			this.mnuSettings = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuRegister = new System.Windows.Forms.MenuItem();
			this.mnuLastBreak = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.tbMain = new System.Windows.Forms.ToolBar();
			this.tbbLocations = new System.Windows.Forms.ToolBarButton();
			this.tbbCaches = new System.Windows.Forms.ToolBarButton();
			this.tbbDetails = new System.Windows.Forms.ToolBarButton();
			this.tbbGPS = new System.Windows.Forms.ToolBarButton();
			this.tbbTools = new System.Windows.Forms.ToolBarButton();
			this.pnlLocations = new System.Windows.Forms.Panel();
			this.pbNewLocation = new System.Windows.Forms.PictureBox();
			this.lblLocationName = new System.Windows.Forms.Label();
			this.lvLocations = new System.Windows.Forms.ListView();
			this.clmLocationID = new System.Windows.Forms.ColumnHeader();
			this.clmLocationName = new System.Windows.Forms.ColumnHeader();
			this.clmLocationCount = new System.Windows.Forms.ColumnHeader();
			this.cmnuLocations = new System.Windows.Forms.ContextMenu();
			this.mnuActivate = new System.Windows.Forms.MenuItem();
			this.mnuEditLocation = new System.Windows.Forms.MenuItem();
			this.mnuDeleteLocation = new System.Windows.Forms.MenuItem();
			this.mnuExport = new System.Windows.Forms.MenuItem();
			this.mnuExportLOC = new System.Windows.Forms.MenuItem();
			this.mnuExportGPX = new System.Windows.Forms.MenuItem();
			this.mnuExportText = new System.Windows.Forms.MenuItem();
			this.mnuExportComma = new System.Windows.Forms.MenuItem();
			this.mnuExportSTPushpinFile = new System.Windows.Forms.MenuItem();
			this.mnuExportMapopolis = new System.Windows.Forms.MenuItem();
			this.mnuExportShapefile = new System.Windows.Forms.MenuItem();
			this.pnlCaches = new System.Windows.Forms.Panel();
			this.pbClearDropdown = new System.Windows.Forms.PictureBox();
			this.pbCheckDropdown = new System.Windows.Forms.PictureBox();
			this.pbClearAll = new System.Windows.Forms.PictureBox();
			this.pbCheckAll = new System.Windows.Forms.PictureBox();
			this.pbExport = new System.Windows.Forms.PictureBox();
			this.pbAddToMap = new System.Windows.Forms.PictureBox();
			this.pbClearFilter = new System.Windows.Forms.PictureBox();
			this.pbFilter = new System.Windows.Forms.PictureBox();
			this.lvCaches = new System.Windows.Forms.ListView();
			this.clmCachesID = new System.Windows.Forms.ColumnHeader();
			this.clmCachesCacheID = new System.Windows.Forms.ColumnHeader();
			this.clmCachesName = new System.Windows.Forms.ColumnHeader();
			this.clmCachesOwner = new System.Windows.Forms.ColumnHeader();
			this.clmCachesAvailable = new System.Windows.Forms.ColumnHeader();
			this.clmCachesType = new System.Windows.Forms.ColumnHeader();
			this.clmCachesSize = new System.Windows.Forms.ColumnHeader();
			this.clmCachesDifficulty = new System.Windows.Forms.ColumnHeader();
			this.clmCachesTerrain = new System.Windows.Forms.ColumnHeader();
			this.clmCachesVisitType = new System.Windows.Forms.ColumnHeader();
			this.clmCachesDistance = new System.Windows.Forms.ColumnHeader();
			this.clmCachesBugCount = new System.Windows.Forms.ColumnHeader();
			this.clmCachesStale = new System.Windows.Forms.ColumnHeader();
			this.clmCachesVisitDate = new System.Windows.Forms.ColumnHeader();
			this.cmnuCaches = new System.Windows.Forms.ContextMenu();
			this.mnuView = new System.Windows.Forms.MenuItem();
			this.mnuVisits = new System.Windows.Forms.MenuItem();
			this.mnuBookmark = new System.Windows.Forms.MenuItem();
			this.mnuCacheCenter = new System.Windows.Forms.MenuItem();
			this.mnuMarkAs = new System.Windows.Forms.MenuItem();
			this.mnuUnavailable = new System.Windows.Forms.MenuItem();
			this.mnuIgnored = new System.Windows.Forms.MenuItem();
			this.lblCacheCount = new System.Windows.Forms.Label();
			this.cmbOperator = new System.Windows.Forms.ComboBox();
			this.cmbFilter = new System.Windows.Forms.ComboBox();
			this.txtFilter = new System.Windows.Forms.TextBox();
			this.cmbField = new System.Windows.Forms.ComboBox();
			this.pnlDetails = new System.Windows.Forms.Panel();
			this.pbShowWaypoints = new System.Windows.Forms.PictureBox();
			this.pbOpenWebPage = new System.Windows.Forms.PictureBox();
			this.pbAddToMapDet = new System.Windows.Forms.PictureBox();
			this.pbEditVisits = new System.Windows.Forms.PictureBox();
			this.pbHint = new System.Windows.Forms.PictureBox();
			this.pbCopyLatLong = new System.Windows.Forms.PictureBox();
			this.pbShowVisits = new System.Windows.Forms.PictureBox();
			this.pbShowLogs = new System.Windows.Forms.PictureBox();
			this.pbShowBugs = new System.Windows.Forms.PictureBox();
			this.txtDetail = new System.Windows.Forms.TextBox();
			this.cmnuDetails = new System.Windows.Forms.ContextMenu();
			this.mnuCopySelectedText = new System.Windows.Forms.MenuItem();
			this.txtDetailHeader = new System.Windows.Forms.TextBox();
			this.pnlGPS = new System.Windows.Forms.Panel();
			this.pnlGPSNewTrack = new System.Windows.Forms.Panel();
			this.pbPauseTrack = new System.Windows.Forms.PictureBox();
			this.pbStartTrack = new System.Windows.Forms.PictureBox();
			this.lblTrackCnt = new System.Windows.Forms.Label();
			this.label34 = new System.Windows.Forms.Label();
			this.label32 = new System.Windows.Forms.Label();
			this.nudTrackInterval = new System.Windows.Forms.NumericUpDown();
			this.label33 = new System.Windows.Forms.Label();
			this.txtTrackNote = new System.Windows.Forms.TextBox();
			this.txtTrackName = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.label31 = new System.Windows.Forms.Label();
			this.chkTrackAddToMap = new System.Windows.Forms.CheckBox();
			this.pnlGPSNewWaypoint = new System.Windows.Forms.Panel();
			this.pbNewFromXY = new System.Windows.Forms.PictureBox();
			this.pbNewSampleWaypoint = new System.Windows.Forms.PictureBox();
			this.txtWaypointNote = new System.Windows.Forms.TextBox();
			this.txtWaypointName = new System.Windows.Forms.TextBox();
			this.label30 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.lblWaypointCnt = new System.Windows.Forms.Label();
			this.nudWaypointCnt = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.chkWaypointAddToMap = new System.Windows.Forms.CheckBox();
			this.picWaypointDivider = new System.Windows.Forms.PictureBox();
			this.pnlGPSWPList = new System.Windows.Forms.Panel();
			this.pbWPClearDropdown = new System.Windows.Forms.PictureBox();
			this.pbWPCheckDropdown = new System.Windows.Forms.PictureBox();
			this.pbWPClearAll = new System.Windows.Forms.PictureBox();
			this.pbWPCheckAll = new System.Windows.Forms.PictureBox();
			this.pbWPExport = new System.Windows.Forms.PictureBox();
			this.pbWPAddToMap = new System.Windows.Forms.PictureBox();
			this.pbWPClear = new System.Windows.Forms.PictureBox();
			this.pbWPFilter = new System.Windows.Forms.PictureBox();
			this.lblWPCount = new System.Windows.Forms.Label();
			this.cmbWPOperator = new System.Windows.Forms.ComboBox();
			this.cmbWPValue = new System.Windows.Forms.ComboBox();
			this.txtWPValue = new System.Windows.Forms.TextBox();
			this.cmbWPField = new System.Windows.Forms.ComboBox();
			this.lvWaypoints = new System.Windows.Forms.ListView();
			this.clmWaypointsID = new System.Windows.Forms.ColumnHeader();
			this.clmWaypointsName = new System.Windows.Forms.ColumnHeader();
			this.clmWaypointsType = new System.Windows.Forms.ColumnHeader();
			this.clmWaypointsLength = new System.Windows.Forms.ColumnHeader();
			this.clmWaypointsNote = new System.Windows.Forms.ColumnHeader();
			this.cmnuWaypoints = new System.Windows.Forms.ContextMenu();
			this.mnuWaypointView = new System.Windows.Forms.MenuItem();
			this.mnuWaypointCopy = new System.Windows.Forms.MenuItem();
			this.mnuWaypointAddToMap = new System.Windows.Forms.MenuItem();
			this.mnuWaypointCenter = new System.Windows.Forms.MenuItem();
			this.mnuWaypointEdit = new System.Windows.Forms.MenuItem();
			this.mnuWaypointDelete = new System.Windows.Forms.MenuItem();
			this.pnlGPSNavigation = new System.Windows.Forms.Panel();
			this.pbAutoZoom = new System.Windows.Forms.PictureBox();
			this.pbMap = new System.Windows.Forms.PictureBox();
			this.cmnuMap = new System.Windows.Forms.ContextMenu();
			this.mnuConvertToWpt = new System.Windows.Forms.MenuItem();
			this.mnuLocate = new System.Windows.Forms.MenuItem();
			this.mnuDetails = new System.Windows.Forms.MenuItem();
			this.mnuRemove = new System.Windows.Forms.MenuItem();
			this.mnuRemoveAll = new System.Windows.Forms.MenuItem();
			this.pbDirectional = new System.Windows.Forms.PictureBox();
			this.pbLabel = new System.Windows.Forms.PictureBox();
			this.pbFollowPos = new System.Windows.Forms.PictureBox();
			this.pbNewMark = new System.Windows.Forms.PictureBox();
			this.pbZoomOut = new System.Windows.Forms.PictureBox();
			this.pbZoomIn = new System.Windows.Forms.PictureBox();
			this.pbPan = new System.Windows.Forms.PictureBox();
			this.cmbDistanceTo = new System.Windows.Forms.ComboBox();
			this.lblDistanceTo = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.pnlGPSPosition = new System.Windows.Forms.Panel();
			this.pbCopyLL = new System.Windows.Forms.PictureBox();
			this.lblDirection = new System.Windows.Forms.Label();
			this.lblSpeed = new System.Windows.Forms.Label();
			this.lblAltitude = new System.Windows.Forms.Label();
			this.lblLongitude = new System.Windows.Forms.Label();
			this.label29 = new System.Windows.Forms.Label();
			this.label28 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.label26 = new System.Windows.Forms.Label();
			this.lblLatitude = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.pnlGPSSignal = new System.Windows.Forms.Panel();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.lblVDOPMin = new System.Windows.Forms.Label();
			this.lblHDOPMin = new System.Windows.Forms.Label();
			this.lblPDOPMin = new System.Windows.Forms.Label();
			this.lblVDOP = new System.Windows.Forms.Label();
			this.lblHDOP = new System.Windows.Forms.Label();
			this.lblPDOP = new System.Windows.Forms.Label();
			this.lblSVCntMax = new System.Windows.Forms.Label();
			this.lblSVCnt = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.lblTimeConnected = new System.Windows.Forms.Label();
			this.lblSampleCnt = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.pbStatus = new System.Windows.Forms.PictureBox();
			this.pbSignal = new System.Windows.Forms.PictureBox();
			this.pbGPS = new System.Windows.Forms.PictureBox();
			this.pbNewWaypoint = new System.Windows.Forms.PictureBox();
			this.pbNewTrack = new System.Windows.Forms.PictureBox();
			this.pbNavigation = new System.Windows.Forms.PictureBox();
			this.pbPosition = new System.Windows.Forms.PictureBox();
			this.pbWPList = new System.Windows.Forms.PictureBox();
			this.pnlTools = new System.Windows.Forms.Panel();
			this.pnlTDistance = new System.Windows.Forms.Panel();
			this.label16 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.pbCalculate = new System.Windows.Forms.PictureBox();
			this.txtLong2 = new System.Windows.Forms.TextBox();
			this.txtLat2 = new System.Windows.Forms.TextBox();
			this.lblLatLongDistance = new System.Windows.Forms.Label();
			this.cmbUnits = new System.Windows.Forms.ComboBox();
			this.label38 = new System.Windows.Forms.Label();
			this.txtLong1 = new System.Windows.Forms.TextBox();
			this.txtLat1 = new System.Windows.Forms.TextBox();
			this.label23 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.pnlTConversion = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtDMSLong = new System.Windows.Forms.TextBox();
			this.txtDMSLat = new System.Windows.Forms.TextBox();
			this.label48 = new System.Windows.Forms.Label();
			this.txtDMLong = new System.Windows.Forms.TextBox();
			this.txtDMLat = new System.Windows.Forms.TextBox();
			this.label45 = new System.Windows.Forms.Label();
			this.txtDDLong = new System.Windows.Forms.TextBox();
			this.txtDDLat = new System.Windows.Forms.TextBox();
			this.label41 = new System.Windows.Forms.Label();
			this.label42 = new System.Windows.Forms.Label();
			this.pnlTEncrypt = new System.Windows.Forms.Panel();
			this.txtDecrypted = new System.Windows.Forms.TextBox();
			this.txtEncrypted = new System.Windows.Forms.TextBox();
			this.lblEncrypted = new System.Windows.Forms.Label();
			this.lblDecrypted = new System.Windows.Forms.Label();
			this.pnlTNotes = new System.Windows.Forms.Panel();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.pbNotes = new System.Windows.Forms.PictureBox();
			this.pbEncrypt = new System.Windows.Forms.PictureBox();
			this.pbConversion = new System.Windows.Forms.PictureBox();
			this.pbDistance = new System.Windows.Forms.PictureBox();
			this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
			this.dlgSave = new System.Windows.Forms.SaveFileDialog();
			this.mnuCut = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuPaste = new System.Windows.Forms.MenuItem();
			this.mnuCopyLL = new System.Windows.Forms.MenuItem();
			this.mnuPasteLL = new System.Windows.Forms.MenuItem();
			this.mnuClear = new System.Windows.Forms.MenuItem();
			this.mnuSelectAll = new System.Windows.Forms.MenuItem();
			this.tmrGPS = new System.Windows.Forms.Timer();
			this.tmrStartup = new System.Windows.Forms.Timer();
			this.cmnuCheckAll = new System.Windows.Forms.ContextMenu();
			this.mnuCheckAbove = new System.Windows.Forms.MenuItem();
			this.mnuCheckBelow = new System.Windows.Forms.MenuItem();
			this.cmnuClearAll = new System.Windows.Forms.ContextMenu();
			this.mnuClearAbove = new System.Windows.Forms.MenuItem();
			this.mnuClearBelow = new System.Windows.Forms.MenuItem();
			this.tmrKill = new System.Windows.Forms.Timer();
			this.cmnuCacheExport = new System.Windows.Forms.ContextMenu();
			this.mnuCacheExpLOC = new System.Windows.Forms.MenuItem();
			this.mnuCacheExpGPX = new System.Windows.Forms.MenuItem();
			this.mnuCacheExpTXT = new System.Windows.Forms.MenuItem();
			this.mnuCacheExpComma = new System.Windows.Forms.MenuItem();
			this.mnuCacheExpMPL = new System.Windows.Forms.MenuItem();
			this.mnuCacheExpPSP = new System.Windows.Forms.MenuItem();
			this.mnuCacheExpSHP = new System.Windows.Forms.MenuItem();
			this.cmnuWptExport = new System.Windows.Forms.ContextMenu();
			this.mnuExportWptLOCFile = new System.Windows.Forms.MenuItem();
			this.mnuExportWptGPXFile = new System.Windows.Forms.MenuItem();
			this.mnuExportWptText = new System.Windows.Forms.MenuItem();
			this.mnuExportWptCSVFile = new System.Windows.Forms.MenuItem();
			this.mnuExportWptMPLFile = new System.Windows.Forms.MenuItem();
			this.mnuExportWptPushpin = new System.Windows.Forms.MenuItem();
			this.mnuExportWptShapefile = new System.Windows.Forms.MenuItem();
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.Add(this.mnuMenu);
			// 
			// mnuMenu
			// 
			this.mnuMenu.MenuItems.Add(this.mnuImport);
			this.mnuMenu.MenuItems.Add(this.mnuExportWaypoints);
			this.mnuMenu.MenuItems.Add(this.mnuCloseCaches);
			this.mnuMenu.MenuItems.Add(this.mnuCacheViews);
			this.mnuMenu.MenuItems.Add(this.menuItem9);
			this.mnuMenu.MenuItems.Add(this.menuItem10);
			this.mnuMenu.MenuItems.Add(this.mnuSettings);
			this.mnuMenu.MenuItems.Add(this.menuItem18);
			this.mnuMenu.MenuItems.Add(this.mnuAbout);
			this.mnuMenu.MenuItems.Add(this.mnuHelp);
			this.mnuMenu.MenuItems.Add(this.mnuRegister);
			this.mnuMenu.MenuItems.Add(this.mnuLastBreak);
			this.mnuMenu.MenuItems.Add(this.mnuExit);
			this.mnuMenu.Text = "Menu";
			this.mnuMenu.Popup += new System.EventHandler(this.mnuMenu_Popup);
			// 
			// mnuImport
			// 
			this.mnuImport.MenuItems.Add(this.mnuImportGPX);
			this.mnuImport.MenuItems.Add(this.mnuImportLOC);
			this.mnuImport.MenuItems.Add(this.mnuImportVisits);
			this.mnuImport.Text = "Import";
			// 
			// mnuImportGPX
			// 
			this.mnuImportGPX.Text = "GPX File";
			this.mnuImportGPX.Click += new System.EventHandler(this.mnuGPXImport_Click);
			// 
			// mnuImportLOC
			// 
			this.mnuImportLOC.Text = "LOC File";
			this.mnuImportLOC.Click += new System.EventHandler(this.mnuImportLOC_Click);
			// 
			// mnuImportVisits
			// 
			this.mnuImportVisits.Text = "Visits File";
			this.mnuImportVisits.Click += new System.EventHandler(this.mnuImportVisits_Click);
			// 
			// mnuExportWaypoints
			// 
			this.mnuExportWaypoints.MenuItems.Add(this.mnuExportVisits);
			this.mnuExportWaypoints.Text = "Export";

			// 
			// mnuExportVisits
			// 
			this.mnuExportVisits.Text = "Visits to File";
			this.mnuExportVisits.Click += new System.EventHandler(this.mnuExportVisits_Click);
			// 
			// mnuCloseCaches
			// 
			this.mnuCloseCaches.Text = "Close Caches";
			this.mnuCloseCaches.Click += new System.EventHandler(this.mnuCloseCaches_Click);
			// 
			// mnuCacheViews
			// 
			this.mnuCacheViews.MenuItems.Add(this.mnuViewBookmarked);
			this.mnuCacheViews.MenuItems.Add(this.mnuViewMy);
			this.mnuCacheViews.MenuItems.Add(this.mnuViewVisited);
			this.mnuCacheViews.MenuItems.Add(this.mnuViewUnlogged);
			this.mnuCacheViews.Text = "Cache Views";
			// 
			// mnuViewBookmarked
			// 
			this.mnuViewBookmarked.Text = "Bookmarked Caches";
			this.mnuViewBookmarked.Click += new System.EventHandler(this.mnuViewBookmarked_Click);
			// 
			// mnuViewMy
			// 
			this.mnuViewMy.Text = "My Caches";
			this.mnuViewMy.Click += new System.EventHandler(this.mnuViewMy_Click);
			// 
			// mnuViewVisited
			// 
			this.mnuViewVisited.Text = "Visited Caches";
			this.mnuViewVisited.Click += new System.EventHandler(this.ViewVisited_Click);
			// 
			// mnuViewUnlogged
			// 
			this.mnuViewUnlogged.Text = "Unlogged Caches";
			this.mnuViewUnlogged.Click += new System.EventHandler(this.mnuViewUnlogged_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Text = "-";
			// 
			// menuItem10
			// 
			this.menuItem10.MenuItems.Add(this.mnuNewDB);
			this.menuItem10.MenuItems.Add(this.mnuOpenDB);
			this.menuItem10.MenuItems.Add(this.menuItem13);
			this.menuItem10.MenuItems.Add(this.mnuCurrentDB);
			this.menuItem10.MenuItems.Add(this.mnuCompactDB);
			this.menuItem10.Text = "Database";
			// 
			// mnuNewDB
			// 
			this.mnuNewDB.Text = "New Database...";
			this.mnuNewDB.Click += new System.EventHandler(this.mnuNewDB_Click);
			// 
			// mnuOpenDB
			// 
			this.mnuOpenDB.Text = "Open Database...";
			this.mnuOpenDB.Click += new System.EventHandler(this.mnuOpenDB_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Text = "-";
			// 
			// mnuCurrentDB
			// 
			this.mnuCurrentDB.Text = "Current Location";
			this.mnuCurrentDB.Click += new System.EventHandler(this.mnuCurrentDB_Click);
			// 
			// mnuCompactDB
			// 
			this.mnuCompactDB.Text = "Clean Database...";
			this.mnuCompactDB.Click += new System.EventHandler(this.mnuCompact_Click);
			// 
			// mnuSettings
			// 
			this.mnuSettings.Text = "Settings...";
			this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
			// 
			// menuItem18
			// 
			this.menuItem18.Text = "-";
			// 
			// mnuAbout
			// 
			this.mnuAbout.Text = "About";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Text = "Help";
			this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
			// 
			// mnuRegister
			// 
			this.mnuRegister.Text = "Register";
			this.mnuRegister.Click += new System.EventHandler(this.mnuRegister_Click);
			// 
			// mnuLastBreak
			// 
			this.mnuLastBreak.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// tbMain
			// 
			this.tbMain.Buttons.Add(this.tbbLocations);
			this.tbMain.Buttons.Add(this.tbbCaches);
			this.tbMain.Buttons.Add(this.tbbDetails);
			this.tbMain.Buttons.Add(this.tbbGPS);
			this.tbMain.Buttons.Add(this.tbbTools);
			this.tbMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbMain_ButtonClick);
			// 
			// tbbLocations
			// 
			this.tbbLocations.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// tbbCaches
			// 
			this.tbbCaches.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// tbbDetails
			// 
			this.tbbDetails.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// tbbGPS
			// 
			this.tbbGPS.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// tbbTools
			// 
			this.tbbTools.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// pnlLocations
			// 
			this.pnlLocations.Controls.Add(this.pbNewLocation);
			this.pnlLocations.Controls.Add(this.lblLocationName);
			this.pnlLocations.Controls.Add(this.lvLocations);
			this.pnlLocations.Size = new System.Drawing.Size(240, 272);
			// 
			// pbNewLocation
			// 
			this.pbNewLocation.Image = ((System.Drawing.Image)(resources.GetObject("pbNewLocation.Image")));
			this.pbNewLocation.Location = new System.Drawing.Point(8, 8);
			this.pbNewLocation.Size = new System.Drawing.Size(20, 20);
			// 
			// lblLocationName
			// 
			this.lblLocationName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblLocationName.Location = new System.Drawing.Point(32, 12);
			this.lblLocationName.Size = new System.Drawing.Size(200, 16);
			this.lblLocationName.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lvLocations
			// 
			this.lvLocations.Columns.Add(this.clmLocationID);
			this.lvLocations.Columns.Add(this.clmLocationName);
			this.lvLocations.Columns.Add(this.clmLocationCount);
			this.lvLocations.ContextMenu = this.cmnuLocations;
			this.lvLocations.FullRowSelect = true;
			this.lvLocations.Location = new System.Drawing.Point(8, 32);
			this.lvLocations.Size = new System.Drawing.Size(224, 232);
			this.lvLocations.View = System.Windows.Forms.View.Details;
			this.lvLocations.ItemActivate += new System.EventHandler(this.lvLocations_ItemActivate);
			this.lvLocations.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvLocations_ColumnClick);
			this.lvLocations.SelectedIndexChanged += new System.EventHandler(this.lvLocations_SelectedIndexChanged);
			// 
			// clmLocationID
			// 
			this.clmLocationID.Text = "MAPID";
			this.clmLocationID.Width = 0;
			// 
			// clmLocationName
			// 
			this.clmLocationName.Text = "Location Name";
			this.clmLocationName.Width = 124;
			// 
			// clmLocationCount
			// 
			this.clmLocationCount.Text = "Cache Count";
			this.clmLocationCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.clmLocationCount.Width = 80;
			// 
			// cmnuLocations
			// 
			this.cmnuLocations.MenuItems.Add(this.mnuActivate);
			this.cmnuLocations.MenuItems.Add(this.mnuEditLocation);
			this.cmnuLocations.MenuItems.Add(this.mnuDeleteLocation);
			this.cmnuLocations.MenuItems.Add(this.mnuExport);
			this.cmnuLocations.Popup += new System.EventHandler(this.cmnuLocation_Popup);
			// 
			// mnuActivate
			// 
			this.mnuActivate.Text = "Activate";
			this.mnuActivate.Click += new System.EventHandler(this.mnuActivate_Click);
			// 
			// mnuEditLocation
			// 
			this.mnuEditLocation.Text = "Edit Location...";
			this.mnuEditLocation.Click += new System.EventHandler(this.mnuEditLocation_Click);
			// 
			// mnuDeleteLocation
			// 
			this.mnuDeleteLocation.Text = "Delete Location";
			this.mnuDeleteLocation.Click += new System.EventHandler(this.mnuDeleteLocation_Click);
			// 
			// mnuExport
			// 
			this.mnuExport.MenuItems.Add(this.mnuExportLOC);
			this.mnuExport.MenuItems.Add(this.mnuExportGPX);
			this.mnuExport.MenuItems.Add(this.mnuExportText);
			this.mnuExport.MenuItems.Add(this.mnuExportComma);
			this.mnuExport.MenuItems.Add(this.mnuExportSTPushpinFile);
			this.mnuExport.MenuItems.Add(this.mnuExportMapopolis);
			this.mnuExport.MenuItems.Add(this.mnuExportShapefile);
			this.mnuExport.Text = "Export";
			// 
			// mnuExportLOC
			// 
			this.mnuExportLOC.Text = "LOC File";
			this.mnuExportLOC.Click += new System.EventHandler(this.mnuExportLOC_Click);
			// 
			// mnuExportGPX
			// 
			this.mnuExportGPX.Text = "GPX File";
			this.mnuExportGPX.Click += new System.EventHandler(this.mnuExportGPX_Click);
			// 
			// mnuExportText
			// 
			this.mnuExportText.Text = "Tab-Delimited Text File";
			this.mnuExportText.Click += new System.EventHandler(this.mnuExportText_Click);
			// 
			// mnuExportComma
			// 
			this.mnuExportComma.Text = "Comma-Delimited Text File";
			this.mnuExportComma.Click += new System.EventHandler(this.mnuExportComma_Click);
			// 
			// mnuExportSTPushpinFile
			// 
			this.mnuExportSTPushpinFile.Text = "MS S&&T Pushpin File";
			this.mnuExportSTPushpinFile.Click += new System.EventHandler(this.mnuCreatePushpinFile_Click);
			// 
			// mnuExportMapopolis
			// 
			this.mnuExportMapopolis.Text = "Mapopolis Landmark File";
			this.mnuExportMapopolis.Click += new System.EventHandler(this.mnuExportMapopolis_Click);
			// 
			// mnuExportShapefile
			// 
			this.mnuExportShapefile.Text = "Shapefile";
			this.mnuExportShapefile.Click += new System.EventHandler(this.mnuExportShapefile_Click);
			// 
			// pnlCaches
			// 
			this.pnlCaches.Controls.Add(this.pbClearDropdown);
			this.pnlCaches.Controls.Add(this.pbCheckDropdown);
			this.pnlCaches.Controls.Add(this.pbClearAll);
			this.pnlCaches.Controls.Add(this.pbCheckAll);
			this.pnlCaches.Controls.Add(this.pbExport);
			this.pnlCaches.Controls.Add(this.pbAddToMap);
			this.pnlCaches.Controls.Add(this.pbClearFilter);
			this.pnlCaches.Controls.Add(this.pbFilter);
			this.pnlCaches.Controls.Add(this.lvCaches);
			this.pnlCaches.Controls.Add(this.lblCacheCount);
			this.pnlCaches.Controls.Add(this.cmbOperator);
			this.pnlCaches.Controls.Add(this.cmbFilter);
			this.pnlCaches.Controls.Add(this.txtFilter);
			this.pnlCaches.Controls.Add(this.cmbField);
			this.pnlCaches.Size = new System.Drawing.Size(240, 272);
			// 
			// pbClearDropdown
			// 
			this.pbClearDropdown.Image = ((System.Drawing.Image)(resources.GetObject("pbClearDropdown.Image")));
			this.pbClearDropdown.Location = new System.Drawing.Point(104, 32);
			this.pbClearDropdown.Size = new System.Drawing.Size(10, 20);
			// 
			// pbCheckDropdown
			// 
			this.pbCheckDropdown.Image = ((System.Drawing.Image)(resources.GetObject("pbCheckDropdown.Image")));
			this.pbCheckDropdown.Location = new System.Drawing.Point(72, 32);
			this.pbCheckDropdown.Size = new System.Drawing.Size(10, 20);
			// 
			// pbClearAll
			// 
			this.pbClearAll.Image = ((System.Drawing.Image)(resources.GetObject("pbClearAll.Image")));
			this.pbClearAll.Location = new System.Drawing.Point(84, 32);
			this.pbClearAll.Size = new System.Drawing.Size(20, 20);
			// 
			// pbCheckAll
			// 
			this.pbCheckAll.Image = ((System.Drawing.Image)(resources.GetObject("pbCheckAll.Image")));
			this.pbCheckAll.Location = new System.Drawing.Point(52, 32);
			this.pbCheckAll.Size = new System.Drawing.Size(20, 20);
			// 
			// pbExport
			// 
			this.pbExport.Image = ((System.Drawing.Image)(resources.GetObject("pbExport.Image")));
			this.pbExport.Location = new System.Drawing.Point(138, 32);
			this.pbExport.Size = new System.Drawing.Size(20, 20);
			// 
			// pbAddToMap
			// 
			this.pbAddToMap.Image = ((System.Drawing.Image)(resources.GetObject("pbAddToMap.Image")));
			this.pbAddToMap.Location = new System.Drawing.Point(116, 32);
			this.pbAddToMap.Size = new System.Drawing.Size(20, 20);
			// 
			// pbClearFilter
			// 
			this.pbClearFilter.Image = ((System.Drawing.Image)(resources.GetObject("pbClearFilter.Image")));
			this.pbClearFilter.Location = new System.Drawing.Point(30, 32);
			this.pbClearFilter.Size = new System.Drawing.Size(20, 20);
			// 
			// pbFilter
			// 
			this.pbFilter.Image = ((System.Drawing.Image)(resources.GetObject("pbFilter.Image")));
			this.pbFilter.Location = new System.Drawing.Point(8, 32);
			this.pbFilter.Size = new System.Drawing.Size(20, 20);
			// 
			// lvCaches
			// 
			this.lvCaches.CheckBoxes = true;
			this.lvCaches.Columns.Add(this.clmCachesID);
			this.lvCaches.Columns.Add(this.clmCachesCacheID);
			this.lvCaches.Columns.Add(this.clmCachesName);
			this.lvCaches.Columns.Add(this.clmCachesOwner);
			this.lvCaches.Columns.Add(this.clmCachesAvailable);
			this.lvCaches.Columns.Add(this.clmCachesType);
			this.lvCaches.Columns.Add(this.clmCachesSize);
			this.lvCaches.Columns.Add(this.clmCachesDifficulty);
			this.lvCaches.Columns.Add(this.clmCachesTerrain);
			this.lvCaches.Columns.Add(this.clmCachesVisitType);
			this.lvCaches.Columns.Add(this.clmCachesDistance);
			this.lvCaches.Columns.Add(this.clmCachesBugCount);
			this.lvCaches.Columns.Add(this.clmCachesStale);
			this.lvCaches.Columns.Add(this.clmCachesVisitDate);
			this.lvCaches.ContextMenu = this.cmnuCaches;
			this.lvCaches.FullRowSelect = true;
			this.lvCaches.Location = new System.Drawing.Point(8, 56);
			this.lvCaches.Size = new System.Drawing.Size(224, 208);
			this.lvCaches.View = System.Windows.Forms.View.Details;
			this.lvCaches.ItemActivate += new System.EventHandler(this.lvCaches_ItemActivate);
			this.lvCaches.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvCaches_ColumnClick);
			this.lvCaches.SelectedIndexChanged += new System.EventHandler(this.lvCaches_SelectedIndexChanged);
			// 
			// clmCachesID
			// 
			this.clmCachesID.Text = "";
			this.clmCachesID.Width = 20;
			// 
			// clmCachesCacheID
			// 
			this.clmCachesCacheID.Text = "Cache ID";
			this.clmCachesCacheID.Width = 60;
			// 
			// clmCachesName
			// 
			this.clmCachesName.Text = "Name";
			this.clmCachesName.Width = 100;
			// 
			// clmCachesOwner
			// 
			this.clmCachesOwner.Text = "Owner";
			this.clmCachesOwner.Width = 80;
			// 
			// clmCachesAvailable
			// 
			this.clmCachesAvailable.Text = "Available";
			this.clmCachesAvailable.Width = 60;
			// 
			// clmCachesType
			// 
			this.clmCachesType.Text = "Type";
			this.clmCachesType.Width = 60;
			// 
			// clmCachesSize
			// 
			this.clmCachesSize.Text = "Size";
			this.clmCachesSize.Width = 60;
			// 
			// clmCachesDifficulty
			// 
			this.clmCachesDifficulty.Text = "Difficulty";
			this.clmCachesDifficulty.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.clmCachesDifficulty.Width = 60;
			// 
			// clmCachesTerrain
			// 
			this.clmCachesTerrain.Text = "Terrain";
			this.clmCachesTerrain.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.clmCachesTerrain.Width = 60;
			// 
			// clmCachesVisitType
			// 
			this.clmCachesVisitType.Text = "Visit Type";
			this.clmCachesVisitType.Width = 60;
			// 
			// clmCachesDistance
			// 
			this.clmCachesDistance.Text = "Distance";
			this.clmCachesDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.clmCachesDistance.Width = 60;
			// 
			// clmCachesBugCount
			// 
			this.clmCachesBugCount.Text = "TBs";
			this.clmCachesBugCount.Width = 30;
			// 
			// clmCachesStale
			// 
			this.clmCachesStale.Text = "Stale";
			this.clmCachesStale.Width = 40;
			// 
			// clmCachesVisitDate
			// 
			this.clmCachesVisitDate.Text = "Visit Date";
			this.clmCachesVisitDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.clmCachesVisitDate.Width = 60;
			// 
			// cmnuCaches
			// 
			this.cmnuCaches.MenuItems.Add(this.mnuView);
			this.cmnuCaches.MenuItems.Add(this.mnuVisits);
			this.cmnuCaches.MenuItems.Add(this.mnuBookmark);
			this.cmnuCaches.MenuItems.Add(this.mnuCacheCenter);
			this.cmnuCaches.MenuItems.Add(this.mnuMarkAs);
			this.cmnuCaches.Popup += new System.EventHandler(this.cmnuCacheList_Popup);
			// 
			// mnuView
			// 
			this.mnuView.Text = "View";
			this.mnuView.Click += new System.EventHandler(this.mnuView_Click);
			// 
			// mnuVisits
			// 
			this.mnuVisits.Text = "Open Visits";
			this.mnuVisits.Click += new System.EventHandler(this.mnuVisits_Click);
			// 
			// mnuBookmark
			// 
			this.mnuBookmark.Text = "Add Bookmark";
			this.mnuBookmark.Click += new System.EventHandler(this.mnuBookmark_Click);
			// 
			// mnuCacheCenter
			// 
			this.mnuCacheCenter.Text = "Set as Center";
			this.mnuCacheCenter.Click += new System.EventHandler(this.mnuCacheCenter_Click);
			// 
			// mnuMarkAs
			// 
			this.mnuMarkAs.MenuItems.Add(this.mnuUnavailable);
			this.mnuMarkAs.MenuItems.Add(this.mnuIgnored);
			this.mnuMarkAs.Text = "Mark Checked As";
			// 
			// mnuUnavailable
			// 
			this.mnuUnavailable.Text = "Unavailable";
			this.mnuUnavailable.Click += new System.EventHandler(this.mnuUnavailable_Click);
			// 
			// mnuIgnored
			// 
			this.mnuIgnored.Text = "Ignored";
			this.mnuIgnored.Click += new System.EventHandler(this.mnuIgnored_Click);
			// 
			// lblCacheCount
			// 
			this.lblCacheCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblCacheCount.Location = new System.Drawing.Point(172, 36);
			this.lblCacheCount.Size = new System.Drawing.Size(60, 16);
			this.lblCacheCount.Text = "0/0";
			this.lblCacheCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cmbOperator
			// 
			this.cmbOperator.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cmbOperator.Location = new System.Drawing.Point(92, 8);
			this.cmbOperator.Size = new System.Drawing.Size(38, 21);
			// 
			// cmbFilter
			// 
			this.cmbFilter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cmbFilter.Location = new System.Drawing.Point(128, 8);
			this.cmbFilter.Size = new System.Drawing.Size(104, 21);
			// 
			// txtFilter
			// 
			this.txtFilter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtFilter.Location = new System.Drawing.Point(92, 8);
			this.txtFilter.Size = new System.Drawing.Size(140, 21);
			this.txtFilter.Text = "";
			this.txtFilter.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtFilter.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// cmbField
			// 
			this.cmbField.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cmbField.Items.Add("Recent IDs");
			this.cmbField.Items.Add("Recent Names");
			this.cmbField.Items.Add("Special");
			this.cmbField.Items.Add("Available");
			this.cmbField.Items.Add("Cache ID");
			this.cmbField.Items.Add("Difficulty");
			this.cmbField.Items.Add("Distance");
			this.cmbField.Items.Add("Name");
			this.cmbField.Items.Add("Owner");
			this.cmbField.Items.Add("Size");
			this.cmbField.Items.Add("Stale");
			this.cmbField.Items.Add("Terrain");
			this.cmbField.Items.Add("Travelbugs");
			this.cmbField.Items.Add("Type");
			this.cmbField.Items.Add("Visit Type");
			this.cmbField.Items.Add("Visit Date");
			this.cmbField.Location = new System.Drawing.Point(8, 8);
			this.cmbField.Size = new System.Drawing.Size(80, 21);
			this.cmbField.SelectedIndexChanged += new System.EventHandler(this.cmbField_SelectedIndexChanged);
			// 
			// pnlDetails
			// 
			this.pnlDetails.Controls.Add(this.pbShowWaypoints);
			this.pnlDetails.Controls.Add(this.pbOpenWebPage);
			this.pnlDetails.Controls.Add(this.pbAddToMapDet);
			this.pnlDetails.Controls.Add(this.pbEditVisits);
			this.pnlDetails.Controls.Add(this.pbHint);
			this.pnlDetails.Controls.Add(this.pbCopyLatLong);
			this.pnlDetails.Controls.Add(this.pbShowVisits);
			this.pnlDetails.Controls.Add(this.pbShowLogs);
			this.pnlDetails.Controls.Add(this.pbShowBugs);
			this.pnlDetails.Controls.Add(this.txtDetail);
			this.pnlDetails.Controls.Add(this.txtDetailHeader);
			this.pnlDetails.Size = new System.Drawing.Size(240, 272);
			// 
			// pbShowWaypoints
			// 
			this.pbShowWaypoints.Image = ((System.Drawing.Image)(resources.GetObject("pbShowWaypoints.Image")));
			this.pbShowWaypoints.Location = new System.Drawing.Point(70, 50);
			this.pbShowWaypoints.Size = new System.Drawing.Size(20, 20);
			// 
			// pbOpenWebPage
			// 
			this.pbOpenWebPage.Image = ((System.Drawing.Image)(resources.GetObject("pbOpenWebPage.Image")));
			this.pbOpenWebPage.Location = new System.Drawing.Point(196, 50);
			this.pbOpenWebPage.Size = new System.Drawing.Size(20, 20);
			// 
			// pbAddToMapDet
			// 
			this.pbAddToMapDet.Image = ((System.Drawing.Image)(resources.GetObject("pbAddToMapDet.Image")));
			this.pbAddToMapDet.Location = new System.Drawing.Point(174, 50);
			this.pbAddToMapDet.Size = new System.Drawing.Size(20, 20);
			// 
			// pbEditVisits
			// 
			this.pbEditVisits.Image = ((System.Drawing.Image)(resources.GetObject("pbEditVisits.Image")));
			this.pbEditVisits.Location = new System.Drawing.Point(100, 50);
			this.pbEditVisits.Size = new System.Drawing.Size(20, 20);
			// 
			// pbHint
			// 
			this.pbHint.Image = ((System.Drawing.Image)(resources.GetObject("pbHint.Image")));
			this.pbHint.Location = new System.Drawing.Point(152, 50);
			this.pbHint.Size = new System.Drawing.Size(20, 20);
			// 
			// pbCopyLatLong
			// 
			this.pbCopyLatLong.Image = ((System.Drawing.Image)(resources.GetObject("pbCopyLatLong.Image")));
			this.pbCopyLatLong.Location = new System.Drawing.Point(130, 50);
			this.pbCopyLatLong.Size = new System.Drawing.Size(20, 20);
			// 
			// pbShowVisits
			// 
			this.pbShowVisits.Image = ((System.Drawing.Image)(resources.GetObject("pbShowVisits.Image")));
			this.pbShowVisits.Location = new System.Drawing.Point(48, 50);
			this.pbShowVisits.Size = new System.Drawing.Size(20, 20);
			// 
			// pbShowLogs
			// 
			this.pbShowLogs.Image = ((System.Drawing.Image)(resources.GetObject("pbShowLogs.Image")));
			this.pbShowLogs.Location = new System.Drawing.Point(26, 50);
			this.pbShowLogs.Size = new System.Drawing.Size(20, 20);
			// 
			// pbShowBugs
			// 
			this.pbShowBugs.Image = ((System.Drawing.Image)(resources.GetObject("pbShowBugs.Image")));
			this.pbShowBugs.Location = new System.Drawing.Point(4, 50);
			this.pbShowBugs.Size = new System.Drawing.Size(20, 20);
			// 
			// txtDetail
			// 
			this.txtDetail.AcceptsReturn = true;
			this.txtDetail.AcceptsTab = true;
			this.txtDetail.ContextMenu = this.cmnuDetails;
			this.txtDetail.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtDetail.Location = new System.Drawing.Point(0, 72);
			this.txtDetail.Multiline = true;
			this.txtDetail.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDetail.Size = new System.Drawing.Size(240, 200);
			this.txtDetail.Text = "textBox1";
			// 
			// cmnuDetails
			// 
			this.cmnuDetails.MenuItems.Add(this.mnuCopySelectedText);
			// 
			// mnuCopySelectedText
			// 
			this.mnuCopySelectedText.Text = "Copy Selected Text";
			this.mnuCopySelectedText.Click += new System.EventHandler(this.mnuDetailCopy_Click);
			// 
			// txtDetailHeader
			// 
			this.txtDetailHeader.AcceptsReturn = true;
			this.txtDetailHeader.AcceptsTab = true;
			this.txtDetailHeader.ContextMenu = this.cmnuDetails;
			this.txtDetailHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.txtDetailHeader.Multiline = true;
			this.txtDetailHeader.Size = new System.Drawing.Size(240, 48);
			this.txtDetailHeader.Text = "textBox1";
			// 
			// pnlGPS
			// 
			this.pnlGPS.Controls.Add(this.pnlGPSWPList);
			this.pnlGPS.Controls.Add(this.pnlGPSNewTrack);
			this.pnlGPS.Controls.Add(this.pnlGPSNewWaypoint);
			this.pnlGPS.Controls.Add(this.pnlGPSNavigation);
			this.pnlGPS.Controls.Add(this.pnlGPSPosition);
			this.pnlGPS.Controls.Add(this.pnlGPSSignal);
			this.pnlGPS.Controls.Add(this.pbStatus);
			this.pnlGPS.Controls.Add(this.pbSignal);
			this.pnlGPS.Controls.Add(this.pbGPS);
			this.pnlGPS.Controls.Add(this.pbNewWaypoint);
			this.pnlGPS.Controls.Add(this.pbNewTrack);
			this.pnlGPS.Controls.Add(this.pbNavigation);
			this.pnlGPS.Controls.Add(this.pbPosition);
			this.pnlGPS.Controls.Add(this.pbWPList);
			this.pnlGPS.Size = new System.Drawing.Size(244, 272);
			// 
			// pnlGPSNewTrack
			// 
			this.pnlGPSNewTrack.Controls.Add(this.pbPauseTrack);
			this.pnlGPSNewTrack.Controls.Add(this.pbStartTrack);
			this.pnlGPSNewTrack.Controls.Add(this.lblTrackCnt);
			this.pnlGPSNewTrack.Controls.Add(this.label34);
			this.pnlGPSNewTrack.Controls.Add(this.label32);
			this.pnlGPSNewTrack.Controls.Add(this.nudTrackInterval);
			this.pnlGPSNewTrack.Controls.Add(this.label33);
			this.pnlGPSNewTrack.Controls.Add(this.txtTrackNote);
			this.pnlGPSNewTrack.Controls.Add(this.txtTrackName);
			this.pnlGPSNewTrack.Controls.Add(this.label17);
			this.pnlGPSNewTrack.Controls.Add(this.label31);
			this.pnlGPSNewTrack.Controls.Add(this.chkTrackAddToMap);
			this.pnlGPSNewTrack.Size = new System.Drawing.Size(244, 240);

			// 
			// pbPauseTrack
			// 
			this.pbPauseTrack.Image = ((System.Drawing.Image)(resources.GetObject("pbPauseTrack.Image")));
			this.pbPauseTrack.Location = new System.Drawing.Point(52, 8);
			this.pbPauseTrack.Size = new System.Drawing.Size(40, 20);
			// 
			// pbStartTrack
			// 
			this.pbStartTrack.Image = ((System.Drawing.Image)(resources.GetObject("pbStartTrack.Image")));
			this.pbStartTrack.Location = new System.Drawing.Point(8, 8);
			this.pbStartTrack.Size = new System.Drawing.Size(40, 20);
			// 
			// lblTrackCnt
			// 
			this.lblTrackCnt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblTrackCnt.Location = new System.Drawing.Point(80, 32);
			this.lblTrackCnt.Size = new System.Drawing.Size(48, 16);
			this.lblTrackCnt.Text = "0";
			// 
			// label34
			// 
			this.label34.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label34.Location = new System.Drawing.Point(8, 32);
			this.label34.Size = new System.Drawing.Size(72, 16);
			this.label34.Text = "Points Taken:";
			// 
			// label32
			// 
			this.label32.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label32.Location = new System.Drawing.Point(198, 12);
			this.label32.Size = new System.Drawing.Size(40, 16);
			this.label32.Text = "Secs.";
			// 
			// nudTrackInterval
			// 
			this.nudTrackInterval.Location = new System.Drawing.Point(142, 8);
			this.nudTrackInterval.Size = new System.Drawing.Size(52, 20);
			// 
			// label33
			// 
			this.label33.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label33.Location = new System.Drawing.Point(94, 12);
			this.label33.Size = new System.Drawing.Size(60, 16);
			this.label33.Text = "Interval:";
			// 
			// txtTrackNote
			// 
			this.txtTrackNote.AcceptsReturn = true;
			this.txtTrackNote.AcceptsTab = true;
			this.txtTrackNote.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtTrackNote.Location = new System.Drawing.Point(52, 76);
			this.txtTrackNote.Multiline = true;
			this.txtTrackNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtTrackNote.Size = new System.Drawing.Size(168, 76);
			this.txtTrackNote.Text = "";
			this.txtTrackNote.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtTrackNote.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// txtTrackName
			// 
			this.txtTrackName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtTrackName.Location = new System.Drawing.Point(52, 52);
			this.txtTrackName.Size = new System.Drawing.Size(168, 21);
			this.txtTrackName.Text = "New Track";
			this.txtTrackName.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtTrackName.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// label17
			// 
			this.label17.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label17.Location = new System.Drawing.Point(8, 80);
			this.label17.Size = new System.Drawing.Size(44, 16);
			this.label17.Text = "Note:";
			// 
			// label31
			// 
			this.label31.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label31.Location = new System.Drawing.Point(8, 56);
			this.label31.Size = new System.Drawing.Size(44, 16);
			this.label31.Text = "Name:";
			// 
			// chkTrackAddToMap
			// 
			this.chkTrackAddToMap.Checked = true;
			this.chkTrackAddToMap.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkTrackAddToMap.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.chkTrackAddToMap.Location = new System.Drawing.Point(144, 28);
			this.chkTrackAddToMap.Size = new System.Drawing.Size(80, 20);
			this.chkTrackAddToMap.Text = "Add To Map";
			this.chkTrackAddToMap.CheckStateChanged += new System.EventHandler(this.chkTrackAddToMap_CheckStateChanged);
			// 
			// pnlGPSNewWaypoint
			// 
			this.pnlGPSNewWaypoint.Controls.Add(this.pbNewFromXY);
			this.pnlGPSNewWaypoint.Controls.Add(this.pbNewSampleWaypoint);
			this.pnlGPSNewWaypoint.Controls.Add(this.txtWaypointNote);
			this.pnlGPSNewWaypoint.Controls.Add(this.txtWaypointName);
			this.pnlGPSNewWaypoint.Controls.Add(this.label30);
			this.pnlGPSNewWaypoint.Controls.Add(this.label19);
			this.pnlGPSNewWaypoint.Controls.Add(this.lblWaypointCnt);
			this.pnlGPSNewWaypoint.Controls.Add(this.nudWaypointCnt);
			this.pnlGPSNewWaypoint.Controls.Add(this.label10);
			this.pnlGPSNewWaypoint.Controls.Add(this.chkWaypointAddToMap);
			this.pnlGPSNewWaypoint.Controls.Add(this.picWaypointDivider);
			this.pnlGPSNewWaypoint.Size = new System.Drawing.Size(244, 240);
			// 
			// pbNewFromXY
			// 
			this.pbNewFromXY.Image = ((System.Drawing.Image)(resources.GetObject("pbNewFromXY.Image")));
			this.pbNewFromXY.Location = new System.Drawing.Point(88, 8);
			this.pbNewFromXY.Size = new System.Drawing.Size(60, 20);
			// 
			// pbNewSampleWaypoint
			// 
			this.pbNewSampleWaypoint.Image = ((System.Drawing.Image)(resources.GetObject("pbNewSampleWaypoint.Image")));
			this.pbNewSampleWaypoint.Location = new System.Drawing.Point(12, 44);
			this.pbNewSampleWaypoint.Size = new System.Drawing.Size(40, 20);
			// 
			// txtWaypointNote
			// 
			this.txtWaypointNote.AcceptsReturn = true;
			this.txtWaypointNote.AcceptsTab = true;
			this.txtWaypointNote.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtWaypointNote.Location = new System.Drawing.Point(56, 120);
			this.txtWaypointNote.Multiline = true;
			this.txtWaypointNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtWaypointNote.Size = new System.Drawing.Size(168, 60);
			this.txtWaypointNote.Text = "";
			this.txtWaypointNote.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtWaypointNote.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// txtWaypointName
			// 
			this.txtWaypointName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtWaypointName.Location = new System.Drawing.Point(56, 96);
			this.txtWaypointName.Size = new System.Drawing.Size(168, 21);
			this.txtWaypointName.Text = "New Waypoint";
			this.txtWaypointName.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtWaypointName.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// label30
			// 
			this.label30.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label30.Location = new System.Drawing.Point(12, 124);
			this.label30.Size = new System.Drawing.Size(44, 16);
			this.label30.Text = "Note:";
			// 
			// label19
			// 
			this.label19.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label19.Location = new System.Drawing.Point(12, 100);
			this.label19.Size = new System.Drawing.Size(44, 16);
			this.label19.Text = "Name:";
			// 
			// lblWaypointCnt
			// 
			this.lblWaypointCnt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblWaypointCnt.Location = new System.Drawing.Point(160, 72);
			this.lblWaypointCnt.Size = new System.Drawing.Size(56, 16);
			this.lblWaypointCnt.Text = "0";
			// 
			// nudWaypointCnt
			// 
			this.nudWaypointCnt.Location = new System.Drawing.Point(92, 68);
			this.nudWaypointCnt.Maximum = new decimal(new int[] {
                                                            999,
                                                            0,
                                                            0,
                                                            0});
			this.nudWaypointCnt.Size = new System.Drawing.Size(60, 20);
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label10.Location = new System.Drawing.Point(12, 72);
			this.label10.Size = new System.Drawing.Size(80, 16);
			this.label10.Text = "Sample Count:";
			// 
			// chkWaypointAddToMap
			// 
			this.chkWaypointAddToMap.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.chkWaypointAddToMap.Location = new System.Drawing.Point(60, 44);
			this.chkWaypointAddToMap.Size = new System.Drawing.Size(108, 20);
			this.chkWaypointAddToMap.Text = "Add Point to Map";
			// 
			// picWaypointDivider
			// 
			this.picWaypointDivider.Location = new System.Drawing.Point(4, 36);
			this.picWaypointDivider.Size = new System.Drawing.Size(216, 2);
			// 
			// pnlGPSWPList
			// 
			this.pnlGPSWPList.Controls.Add(this.pbWPClearDropdown);
			this.pnlGPSWPList.Controls.Add(this.pbWPCheckDropdown);
			this.pnlGPSWPList.Controls.Add(this.pbWPClearAll);
			this.pnlGPSWPList.Controls.Add(this.pbWPCheckAll);
			this.pnlGPSWPList.Controls.Add(this.pbWPExport);
			this.pnlGPSWPList.Controls.Add(this.pbWPAddToMap);
			this.pnlGPSWPList.Controls.Add(this.pbWPClear);
			this.pnlGPSWPList.Controls.Add(this.pbWPFilter);
			this.pnlGPSWPList.Controls.Add(this.lblWPCount);
			this.pnlGPSWPList.Controls.Add(this.cmbWPOperator);
			this.pnlGPSWPList.Controls.Add(this.cmbWPValue);
			this.pnlGPSWPList.Controls.Add(this.txtWPValue);
			this.pnlGPSWPList.Controls.Add(this.cmbWPField);
			this.pnlGPSWPList.Controls.Add(this.lvWaypoints);
			this.pnlGPSWPList.Size = new System.Drawing.Size(244, 240);
			// 
			// pbWPClearDropdown
			// 
			this.pbWPClearDropdown.Image = ((System.Drawing.Image)(resources.GetObject("pbWPClearDropdown.Image")));
			this.pbWPClearDropdown.Location = new System.Drawing.Point(104, 32);
			this.pbWPClearDropdown.Size = new System.Drawing.Size(10, 20);
			// 
			// pbWPCheckDropdown
			// 
			this.pbWPCheckDropdown.Image = ((System.Drawing.Image)(resources.GetObject("pbWPCheckDropdown.Image")));
			this.pbWPCheckDropdown.Location = new System.Drawing.Point(72, 32);
			this.pbWPCheckDropdown.Size = new System.Drawing.Size(10, 20);
			// 
			// pbWPClearAll
			// 
			this.pbWPClearAll.Image = ((System.Drawing.Image)(resources.GetObject("pbWPClearAll.Image")));
			this.pbWPClearAll.Location = new System.Drawing.Point(84, 32);
			this.pbWPClearAll.Size = new System.Drawing.Size(20, 20);
			// 
			// pbWPCheckAll
			// 
			this.pbWPCheckAll.Image = ((System.Drawing.Image)(resources.GetObject("pbWPCheckAll.Image")));
			this.pbWPCheckAll.Location = new System.Drawing.Point(52, 32);
			this.pbWPCheckAll.Size = new System.Drawing.Size(20, 20);
			// 
			// pbWPExport
			// 
			this.pbWPExport.Image = ((System.Drawing.Image)(resources.GetObject("pbWPExport.Image")));
			this.pbWPExport.Location = new System.Drawing.Point(138, 32);
			this.pbWPExport.Size = new System.Drawing.Size(20, 20);
			// 
			// pbWPAddToMap
			// 
			this.pbWPAddToMap.Image = ((System.Drawing.Image)(resources.GetObject("pbWPAddToMap.Image")));
			this.pbWPAddToMap.Location = new System.Drawing.Point(116, 32);
			this.pbWPAddToMap.Size = new System.Drawing.Size(20, 20);
			// 
			// pbWPClear
			// 
			this.pbWPClear.Image = ((System.Drawing.Image)(resources.GetObject("pbWPClear.Image")));
			this.pbWPClear.Location = new System.Drawing.Point(30, 32);
			this.pbWPClear.Size = new System.Drawing.Size(20, 20);
			// 
			// pbWPFilter
			// 
			this.pbWPFilter.Image = ((System.Drawing.Image)(resources.GetObject("pbWPFilter.Image")));
			this.pbWPFilter.Location = new System.Drawing.Point(8, 32);
			this.pbWPFilter.Size = new System.Drawing.Size(20, 20);
			// 
			// lblWPCount
			// 
			this.lblWPCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblWPCount.Location = new System.Drawing.Point(172, 36);
			this.lblWPCount.Size = new System.Drawing.Size(60, 16);
			this.lblWPCount.Text = "0/0";
			this.lblWPCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cmbWPOperator
			// 
			this.cmbWPOperator.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cmbWPOperator.Location = new System.Drawing.Point(92, 8);
			this.cmbWPOperator.Size = new System.Drawing.Size(38, 21);
			this.cmbWPOperator.Visible = false;
			// 
			// cmbWPValue
			// 
			this.cmbWPValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cmbWPValue.Location = new System.Drawing.Point(128, 8);
			this.cmbWPValue.Size = new System.Drawing.Size(104, 21);
			this.cmbWPValue.Visible = false;
			// 
			// txtWPValue
			// 
			this.txtWPValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtWPValue.Location = new System.Drawing.Point(92, 8);
			this.txtWPValue.Size = new System.Drawing.Size(140, 21);
			this.txtWPValue.Text = "";
			this.txtWPValue.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtWPValue.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// cmbWPField
			// 
			this.cmbWPField.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cmbWPField.Items.Add("Name");
			this.cmbWPField.Items.Add("Type");
			this.cmbWPField.Items.Add("Distance");
			this.cmbWPField.Items.Add("Note");
			this.cmbWPField.Location = new System.Drawing.Point(8, 8);
			this.cmbWPField.Size = new System.Drawing.Size(80, 21);
			this.cmbWPField.SelectedIndexChanged += new System.EventHandler(this.cmbWPField_SelectedIndexChanged);
			// 
			// lvWaypoints
			// 
			this.lvWaypoints.CheckBoxes = true;
			this.lvWaypoints.Columns.Add(this.clmWaypointsID);
			this.lvWaypoints.Columns.Add(this.clmWaypointsName);
			this.lvWaypoints.Columns.Add(this.clmWaypointsType);
			this.lvWaypoints.Columns.Add(this.clmWaypointsLength);
			this.lvWaypoints.Columns.Add(this.clmWaypointsNote);
			this.lvWaypoints.ContextMenu = this.cmnuWaypoints;
			this.lvWaypoints.FullRowSelect = true;
			this.lvWaypoints.Location = new System.Drawing.Point(8, 56);
			this.lvWaypoints.Size = new System.Drawing.Size(220, 176);
			this.lvWaypoints.View = System.Windows.Forms.View.Details;
			this.lvWaypoints.ItemActivate += new System.EventHandler(this.lvWaypoints_ItemActivate);
			this.lvWaypoints.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvWaypoints_ColumnClick);
			this.lvWaypoints.SelectedIndexChanged += new System.EventHandler(this.lvWaypoints_SelectedIndexChanged);
			// 
			// clmWaypointsID
			// 
			this.clmWaypointsID.Text = "";
			this.clmWaypointsID.Width = 20;
			// 
			// clmWaypointsName
			// 
			this.clmWaypointsName.Text = "Name";
			this.clmWaypointsName.Width = 100;
			// 
			// clmWaypointsType
			// 
			this.clmWaypointsType.Text = "Type";
			this.clmWaypointsType.Width = 60;
			// 
			// clmWaypointsLength
			// 
			this.clmWaypointsLength.Text = "Distance";
			this.clmWaypointsLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.clmWaypointsLength.Width = 60;
			// 
			// clmWaypointsNote
			// 
			this.clmWaypointsNote.Text = "Note";
			this.clmWaypointsNote.Width = 60;
			// 
			// cmnuWaypoints
			// 
			this.cmnuWaypoints.MenuItems.Add(this.mnuWaypointView);
			this.cmnuWaypoints.MenuItems.Add(this.mnuWaypointCopy);
			this.cmnuWaypoints.MenuItems.Add(this.mnuWaypointAddToMap);
			this.cmnuWaypoints.MenuItems.Add(this.mnuWaypointCenter);
			this.cmnuWaypoints.MenuItems.Add(this.mnuWaypointEdit);
			this.cmnuWaypoints.MenuItems.Add(this.mnuWaypointDelete);
			this.cmnuWaypoints.Popup += new System.EventHandler(this.cmnuWP_Popup);
			// 
			// mnuWaypointView
			// 
			this.mnuWaypointView.Text = "View";
			this.mnuWaypointView.Click += new System.EventHandler(this.mnuWPView_Click);
			// 
			// mnuWaypointCopy
			// 
			this.mnuWaypointCopy.Text = "Copy Lat/Long";
			this.mnuWaypointCopy.Click += new System.EventHandler(this.mnuWPCopyLL_Click);
			// 
			// mnuWaypointAddToMap
			// 
			this.mnuWaypointAddToMap.Text = "Add to Map";
			this.mnuWaypointAddToMap.Click += new System.EventHandler(this.mnuWPAdd_Click);
			// 
			// mnuWaypointCenter
			// 
			this.mnuWaypointCenter.Text = "Set as Center";
			this.mnuWaypointCenter.Click += new System.EventHandler(this.mnuWaypointCenter_Click);
			// 
			// mnuWaypointEdit
			// 
			this.mnuWaypointEdit.Text = "Edit...";
			this.mnuWaypointEdit.Click += new System.EventHandler(this.mnuWPEdit_Click);
			// 
			// mnuWaypointDelete
			// 
			this.mnuWaypointDelete.Text = "Delete Checked";
			this.mnuWaypointDelete.Click += new System.EventHandler(this.mnuWPDelete_Click);
			// 
			// pnlGPSNavigation
			// 
			this.pnlGPSNavigation.Controls.Add(this.pbAutoZoom);
			this.pnlGPSNavigation.Controls.Add(this.pbMap);
			this.pnlGPSNavigation.Controls.Add(this.pbDirectional);
			this.pnlGPSNavigation.Controls.Add(this.pbLabel);
			this.pnlGPSNavigation.Controls.Add(this.pbFollowPos);
			this.pnlGPSNavigation.Controls.Add(this.pbNewMark);
			this.pnlGPSNavigation.Controls.Add(this.pbZoomOut);
			this.pnlGPSNavigation.Controls.Add(this.pbZoomIn);
			this.pnlGPSNavigation.Controls.Add(this.pbPan);
			this.pnlGPSNavigation.Controls.Add(this.cmbDistanceTo);
			this.pnlGPSNavigation.Controls.Add(this.lblDistanceTo);
			this.pnlGPSNavigation.Controls.Add(this.label15);
			this.pnlGPSNavigation.Size = new System.Drawing.Size(244, 240);
			// 
			// pbAutoZoom
			// 
			this.pbAutoZoom.Image = ((System.Drawing.Image)(resources.GetObject("pbAutoZoom.Image")));
			this.pbAutoZoom.Location = new System.Drawing.Point(100, 52);
			this.pbAutoZoom.Size = new System.Drawing.Size(20, 20);
			// 
			// pbMap
			// 
			this.pbMap.ContextMenu = this.cmnuMap;
			this.pbMap.Image = ((System.Drawing.Image)(resources.GetObject("pbMap.Image")));
			this.pbMap.Location = new System.Drawing.Point(0, 76);
			this.pbMap.Size = new System.Drawing.Size(240, 160);
			// 
			// cmnuMap
			// 
			this.cmnuMap.MenuItems.Add(this.mnuConvertToWpt);
			this.cmnuMap.MenuItems.Add(this.mnuLocate);
			this.cmnuMap.MenuItems.Add(this.mnuDetails);
			this.cmnuMap.MenuItems.Add(this.mnuRemove);
			this.cmnuMap.MenuItems.Add(this.mnuRemoveAll);
			this.cmnuMap.Popup += new System.EventHandler(this.cmnuMap_Popup);
			// 
			// mnuConvertToWpt
			// 
			this.mnuConvertToWpt.Text = "Convert to Waypoint";
			this.mnuConvertToWpt.Click += new System.EventHandler(this.mnuConvertToWpt_Click);
			// 
			// mnuLocate
			// 
			this.mnuLocate.Text = "Locate";
			this.mnuLocate.Click += new System.EventHandler(this.mnuLocate_Click);
			// 
			// mnuDetails
			// 
			this.mnuDetails.Text = "Details...";
			this.mnuDetails.Click += new System.EventHandler(this.mnuDetails_Click);
			// 
			// mnuRemove
			// 
			this.mnuRemove.Text = "Remove";
			this.mnuRemove.Click += new System.EventHandler(this.mnuRemove_Click);

			// 
			// mnuRemoveAll
			// 
			this.mnuRemoveAll.Text = "Remove All";
			this.mnuRemoveAll.Click += new System.EventHandler(this.mnuRemoveAll_Click);
			// 
			// pbDirectional
			// 
			this.pbDirectional.Image = ((System.Drawing.Image)(resources.GetObject("pbDirectional.Image")));
			this.pbDirectional.Location = new System.Drawing.Point(168, 4);
			this.pbDirectional.Size = new System.Drawing.Size(68, 68);
			// 
			// pbLabel
			// 
			this.pbLabel.Image = ((System.Drawing.Image)(resources.GetObject("pbLabel.Image")));
			this.pbLabel.Location = new System.Drawing.Point(122, 52);
			this.pbLabel.Size = new System.Drawing.Size(20, 20);
			// 
			// pbFollowPos
			// 
			this.pbFollowPos.Image = ((System.Drawing.Image)(resources.GetObject("pbFollowPos.Image")));
			this.pbFollowPos.Location = new System.Drawing.Point(144, 52);
			this.pbFollowPos.Size = new System.Drawing.Size(20, 20);
			// 
			// pbNewMark
			// 
			this.pbNewMark.Image = ((System.Drawing.Image)(resources.GetObject("pbNewMark.Image")));
			this.pbNewMark.Location = new System.Drawing.Point(48, 52);
			this.pbNewMark.Size = new System.Drawing.Size(20, 20);
			// 
			// pbZoomOut
			// 
			this.pbZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("pbZoomOut.Image")));
			this.pbZoomOut.Location = new System.Drawing.Point(26, 52);
			this.pbZoomOut.Size = new System.Drawing.Size(20, 20);
			// 
			// pbZoomIn
			// 
			this.pbZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("pbZoomIn.Image")));
			this.pbZoomIn.Location = new System.Drawing.Point(4, 52);
			this.pbZoomIn.Size = new System.Drawing.Size(20, 20);
			// 
			// pbPan
			// 
			this.pbPan.Image = ((System.Drawing.Image)(resources.GetObject("pbPan.Image")));
			this.pbPan.Location = new System.Drawing.Point(4, 4);
			this.pbPan.Size = new System.Drawing.Size(44, 44);
			// 
			// cmbDistanceTo
			// 
			this.cmbDistanceTo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cmbDistanceTo.Location = new System.Drawing.Point(52, 28);
			this.cmbDistanceTo.Size = new System.Drawing.Size(112, 21);
			this.cmbDistanceTo.SelectedIndexChanged += new System.EventHandler(this.cmbDistWPt_SelectedIndexChanged);
			// 
			// lblDistanceTo
			// 
			this.lblDistanceTo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblDistanceTo.Location = new System.Drawing.Point(112, 8);
			this.lblDistanceTo.Size = new System.Drawing.Size(52, 16);
			this.lblDistanceTo.Text = "5280 mi";
			this.lblDistanceTo.TextAlign = System.Drawing.ContentAlignment.TopRight;

			// 
			// label15
			// 
			this.label15.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label15.Location = new System.Drawing.Point(52, 8);
			this.label15.Size = new System.Drawing.Size(64, 16);
			this.label15.Text = "Destination:";
			// 
			// pnlGPSPosition
			// 
			this.pnlGPSPosition.Controls.Add(this.pbCopyLL);
			this.pnlGPSPosition.Controls.Add(this.lblDirection);
			this.pnlGPSPosition.Controls.Add(this.lblSpeed);
			this.pnlGPSPosition.Controls.Add(this.lblAltitude);
			this.pnlGPSPosition.Controls.Add(this.lblLongitude);
			this.pnlGPSPosition.Controls.Add(this.label29);
			this.pnlGPSPosition.Controls.Add(this.label28);
			this.pnlGPSPosition.Controls.Add(this.label27);
			this.pnlGPSPosition.Controls.Add(this.label26);
			this.pnlGPSPosition.Controls.Add(this.lblLatitude);
			this.pnlGPSPosition.Controls.Add(this.label25);
			this.pnlGPSPosition.Size = new System.Drawing.Size(244, 240);
			// 
			// pbCopyLL
			// 
			this.pbCopyLL.Image = ((System.Drawing.Image)(resources.GetObject("pbCopyLL.Image")));
			this.pbCopyLL.Location = new System.Drawing.Point(204, 20);
			this.pbCopyLL.Size = new System.Drawing.Size(20, 20);
			this.pbCopyLL.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// lblDirection
			// 
			this.lblDirection.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblDirection.Location = new System.Drawing.Point(68, 108);
			this.lblDirection.Size = new System.Drawing.Size(152, 16);
			this.lblDirection.Text = "0";
			// 
			// lblSpeed
			// 
			this.lblSpeed.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblSpeed.Location = new System.Drawing.Point(68, 88);
			this.lblSpeed.Size = new System.Drawing.Size(152, 16);
			this.lblSpeed.Text = "0";
			// 
			// lblAltitude
			// 
			this.lblAltitude.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblAltitude.Location = new System.Drawing.Point(68, 68);
			this.lblAltitude.Size = new System.Drawing.Size(152, 16);
			this.lblAltitude.Text = "0";
			// 
			// lblLongitude
			// 
			this.lblLongitude.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblLongitude.Location = new System.Drawing.Point(68, 32);
			this.lblLongitude.Size = new System.Drawing.Size(132, 16);
			this.lblLongitude.Text = "0.00";
			// 
			// label29
			// 
			this.label29.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label29.Location = new System.Drawing.Point(8, 108);
			this.label29.Size = new System.Drawing.Size(56, 16);
			this.label29.Text = "Direction:";
			// 
			// label28
			// 
			this.label28.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label28.Location = new System.Drawing.Point(8, 88);
			this.label28.Size = new System.Drawing.Size(56, 16);
			this.label28.Text = "Speed:";
			// 
			// label27
			// 
			this.label27.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label27.Location = new System.Drawing.Point(8, 68);
			this.label27.Size = new System.Drawing.Size(56, 16);
			this.label27.Text = "Altitude:";
			// 
			// label26
			// 
			this.label26.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label26.Location = new System.Drawing.Point(8, 32);
			this.label26.Size = new System.Drawing.Size(60, 16);
			this.label26.Text = "Longitude:";
			// 
			// lblLatitude
			// 
			this.lblLatitude.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblLatitude.Location = new System.Drawing.Point(68, 12);
			this.lblLatitude.Size = new System.Drawing.Size(132, 16);
			this.lblLatitude.Text = "0.00";
			// 
			// label25
			// 
			this.label25.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label25.Location = new System.Drawing.Point(8, 12);
			this.label25.Size = new System.Drawing.Size(56, 16);
			this.label25.Text = "Latitude:";
			// 
			// pnlGPSSignal
			// 
			this.pnlGPSSignal.Controls.Add(this.label14);
			this.pnlGPSSignal.Controls.Add(this.label13);
			this.pnlGPSSignal.Controls.Add(this.lblVDOPMin);
			this.pnlGPSSignal.Controls.Add(this.lblHDOPMin);
			this.pnlGPSSignal.Controls.Add(this.lblPDOPMin);
			this.pnlGPSSignal.Controls.Add(this.lblVDOP);
			this.pnlGPSSignal.Controls.Add(this.lblHDOP);
			this.pnlGPSSignal.Controls.Add(this.lblPDOP);
			this.pnlGPSSignal.Controls.Add(this.lblSVCntMax);
			this.pnlGPSSignal.Controls.Add(this.lblSVCnt);
			this.pnlGPSSignal.Controls.Add(this.label12);
			this.pnlGPSSignal.Controls.Add(this.lblTimeConnected);
			this.pnlGPSSignal.Controls.Add(this.lblSampleCnt);
			this.pnlGPSSignal.Controls.Add(this.label9);
			this.pnlGPSSignal.Controls.Add(this.label8);
			this.pnlGPSSignal.Controls.Add(this.label7);
			this.pnlGPSSignal.Controls.Add(this.label6);
			this.pnlGPSSignal.Controls.Add(this.label5);
			this.pnlGPSSignal.Controls.Add(this.label4);
			this.pnlGPSSignal.Controls.Add(this.label3);
			this.pnlGPSSignal.Size = new System.Drawing.Size(244, 240);
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label14.Location = new System.Drawing.Point(124, 128);
			this.label14.Size = new System.Drawing.Size(68, 16);
			this.label14.Text = "Session Min:";
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label13.Location = new System.Drawing.Point(124, 108);
			this.label13.Size = new System.Drawing.Size(68, 16);
			this.label13.Text = "Session Min:";
			// 
			// lblVDOPMin
			// 
			this.lblVDOPMin.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblVDOPMin.Location = new System.Drawing.Point(192, 128);
			this.lblVDOPMin.Size = new System.Drawing.Size(36, 16);
			this.lblVDOPMin.Text = "50";
			// 
			// lblHDOPMin
			// 
			this.lblHDOPMin.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblHDOPMin.Location = new System.Drawing.Point(192, 108);
			this.lblHDOPMin.Size = new System.Drawing.Size(36, 16);
			this.lblHDOPMin.Text = "50";
			// 
			// lblPDOPMin
			// 
			this.lblPDOPMin.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblPDOPMin.Location = new System.Drawing.Point(192, 88);
			this.lblPDOPMin.Size = new System.Drawing.Size(36, 16);
			this.lblPDOPMin.Text = "50";
			// 
			// lblVDOP
			// 
			this.lblVDOP.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblVDOP.Location = new System.Drawing.Point(52, 128);
			this.lblVDOP.Size = new System.Drawing.Size(36, 16);
			this.lblVDOP.Text = "50";
			// 
			// lblHDOP
			// 
			this.lblHDOP.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblHDOP.Location = new System.Drawing.Point(52, 108);
			this.lblHDOP.Size = new System.Drawing.Size(36, 16);
			this.lblHDOP.Text = "50";
			// 
			// lblPDOP
			// 
			this.lblPDOP.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblPDOP.Location = new System.Drawing.Point(52, 88);
			this.lblPDOP.Size = new System.Drawing.Size(36, 16);
			this.lblPDOP.Text = "50";
			// 
			// lblSVCntMax
			// 
			this.lblSVCntMax.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblSVCntMax.Location = new System.Drawing.Point(196, 12);
			this.lblSVCntMax.Size = new System.Drawing.Size(24, 16);
			this.lblSVCntMax.Text = "0";
			// 
			// lblSVCnt
			// 
			this.lblSVCnt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblSVCnt.Location = new System.Drawing.Point(92, 12);
			this.lblSVCnt.Size = new System.Drawing.Size(24, 16);
			this.lblSVCnt.Text = "0";
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label12.Location = new System.Drawing.Point(124, 88);
			this.label12.Size = new System.Drawing.Size(68, 16);
			this.label12.Text = "Session Min:";
			// 
			// lblTimeConnected
			// 
			this.lblTimeConnected.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblTimeConnected.Location = new System.Drawing.Point(124, 60);
			this.lblTimeConnected.Size = new System.Drawing.Size(72, 16);
			this.lblTimeConnected.Text = "0:00:00";
			// 
			// lblSampleCnt
			// 
			this.lblSampleCnt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblSampleCnt.Location = new System.Drawing.Point(124, 40);
			this.lblSampleCnt.Size = new System.Drawing.Size(72, 16);
			this.lblSampleCnt.Text = "0";
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label9.Location = new System.Drawing.Point(124, 12);
			this.label9.Size = new System.Drawing.Size(72, 16);
			this.label9.Text = "Session Max:";
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label8.Location = new System.Drawing.Point(8, 128);
			this.label8.Size = new System.Drawing.Size(48, 16);
			this.label8.Text = "VDOP:";
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label7.Location = new System.Drawing.Point(8, 108);
			this.label7.Size = new System.Drawing.Size(48, 16);
			this.label7.Text = "HDOP:";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label6.Location = new System.Drawing.Point(8, 88);
			this.label6.Size = new System.Drawing.Size(48, 16);
			this.label6.Text = "PDOP:";
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label5.Location = new System.Drawing.Point(8, 60);
			this.label5.Size = new System.Drawing.Size(92, 16);
			this.label5.Text = "Time Connected:";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label4.Location = new System.Drawing.Point(8, 40);
			this.label4.Size = new System.Drawing.Size(84, 16);
			this.label4.Text = "Samples Taken:";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label3.Location = new System.Drawing.Point(8, 12);
			this.label3.Size = new System.Drawing.Size(84, 16);
			this.label3.Text = "Satellite Count:";
			// 
			// pbStatus
			// 
			this.pbStatus.Image = ((System.Drawing.Image)(resources.GetObject("pbStatus.Image")));
			this.pbStatus.Location = new System.Drawing.Point(8, 250);
			this.pbStatus.Size = new System.Drawing.Size(24, 20);
			// 
			// pbSignal
			// 
			this.pbSignal.Image = ((System.Drawing.Image)(resources.GetObject("pbSignal.Image")));
			this.pbSignal.Location = new System.Drawing.Point(72, 250);
			this.pbSignal.Size = new System.Drawing.Size(20, 20);
			// 
			// pbGPS
			// 
			this.pbGPS.Image = ((System.Drawing.Image)(resources.GetObject("pbGPS.Image")));
			this.pbGPS.Location = new System.Drawing.Point(40, 250);
			this.pbGPS.Size = new System.Drawing.Size(20, 20);
			// 
			// pbNewWaypoint
			// 
			this.pbNewWaypoint.Image = ((System.Drawing.Image)(resources.GetObject("pbNewWaypoint.Image")));
			this.pbNewWaypoint.Location = new System.Drawing.Point(138, 250);
			this.pbNewWaypoint.Size = new System.Drawing.Size(20, 20);
			// 
			// pbNewTrack
			// 
			this.pbNewTrack.Image = ((System.Drawing.Image)(resources.GetObject("pbNewTrack.Image")));
			this.pbNewTrack.Location = new System.Drawing.Point(160, 250);
			this.pbNewTrack.Size = new System.Drawing.Size(20, 20);
			// 
			// pbNavigation
			// 
			this.pbNavigation.Image = ((System.Drawing.Image)(resources.GetObject("pbNavigation.Image")));
			this.pbNavigation.Location = new System.Drawing.Point(182, 250);
			this.pbNavigation.Size = new System.Drawing.Size(20, 20);
			// 
			// pbPosition
			// 
			this.pbPosition.Image = ((System.Drawing.Image)(resources.GetObject("pbPosition.Image")));
			this.pbPosition.Location = new System.Drawing.Point(94, 250);
			this.pbPosition.Size = new System.Drawing.Size(20, 20);
			// 
			// pbWPList
			// 
			this.pbWPList.Image = ((System.Drawing.Image)(resources.GetObject("pbWPList.Image")));
			this.pbWPList.Location = new System.Drawing.Point(116, 250);
			this.pbWPList.Size = new System.Drawing.Size(20, 20);
			// 
			// pnlTools
			// 
			this.pnlTools.Controls.Add(this.pnlTDistance);
			this.pnlTools.Controls.Add(this.pnlTConversion);
			this.pnlTools.Controls.Add(this.pnlTEncrypt);
			this.pnlTools.Controls.Add(this.pnlTNotes);
			this.pnlTools.Controls.Add(this.pbNotes);
			this.pnlTools.Controls.Add(this.pbEncrypt);
			this.pnlTools.Controls.Add(this.pbConversion);
			this.pnlTools.Controls.Add(this.pbDistance);
			this.pnlTools.Size = new System.Drawing.Size(240, 272);
			// 
			// pnlTDistance
			// 
			this.pnlTDistance.Controls.Add(this.label16);
			this.pnlTDistance.Controls.Add(this.label11);
			this.pnlTDistance.Controls.Add(this.pbCalculate);
			this.pnlTDistance.Controls.Add(this.txtLong2);
			this.pnlTDistance.Controls.Add(this.txtLat2);
			this.pnlTDistance.Controls.Add(this.lblLatLongDistance);
			this.pnlTDistance.Controls.Add(this.cmbUnits);
			this.pnlTDistance.Controls.Add(this.label38);
			this.pnlTDistance.Controls.Add(this.txtLong1);
			this.pnlTDistance.Controls.Add(this.txtLat1);
			this.pnlTDistance.Controls.Add(this.label23);
			this.pnlTDistance.Controls.Add(this.label21);
			this.pnlTDistance.Size = new System.Drawing.Size(240, 244);
			// 
			// label16
			// 
			this.label16.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label16.Location = new System.Drawing.Point(76, 52);
			this.label16.Size = new System.Drawing.Size(116, 16);
			this.label16.Text = "(Latitude/Longitude)";
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label11.Location = new System.Drawing.Point(76, 8);
			this.label11.Size = new System.Drawing.Size(116, 16);
			this.label11.Text = "(Latitude/Longitude)";
			// 
			// pbCalculate
			// 
			this.pbCalculate.Image = ((System.Drawing.Image)(resources.GetObject("pbCalculate.Image")));
			this.pbCalculate.Location = new System.Drawing.Point(208, 96);
			this.pbCalculate.Size = new System.Drawing.Size(20, 20);
			// 
			// txtLong2
			// 
			this.txtLong2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtLong2.Location = new System.Drawing.Point(120, 68);
			this.txtLong2.MaxLength = 31313;
			this.txtLong2.Size = new System.Drawing.Size(108, 21);
			this.txtLong2.Text = "0.00";
			this.txtLong2.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtLong2.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// txtLat2
			// 
			this.txtLat2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtLat2.Location = new System.Drawing.Point(8, 68);
			this.txtLat2.MaxLength = 31313;
			this.txtLat2.Size = new System.Drawing.Size(108, 21);
			this.txtLat2.Text = "0.00";
			this.txtLat2.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtLat2.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// lblLatLongDistance
			// 
			this.lblLatLongDistance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblLatLongDistance.Location = new System.Drawing.Point(8, 124);
			this.lblLatLongDistance.Size = new System.Drawing.Size(212, 16);
			this.lblLatLongDistance.Text = "0.000";
			// 
			// cmbUnits
			// 
			this.cmbUnits.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cmbUnits.Items.Add("Feet");
			this.cmbUnits.Items.Add("Yards");
			this.cmbUnits.Items.Add("Miles");
			this.cmbUnits.Items.Add("Meters");
			this.cmbUnits.Items.Add("Kilometers");
			this.cmbUnits.Location = new System.Drawing.Point(76, 96);
			this.cmbUnits.Size = new System.Drawing.Size(128, 21);
			// 
			// label38
			// 
			this.label38.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label38.Location = new System.Drawing.Point(8, 100);
			this.label38.Size = new System.Drawing.Size(72, 16);
			this.label38.Text = "Output Units:";
			// 
			// txtLong1
			// 
			this.txtLong1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtLong1.Location = new System.Drawing.Point(120, 24);
			this.txtLong1.MaxLength = 31313;
			this.txtLong1.Size = new System.Drawing.Size(108, 21);
			this.txtLong1.Text = "0.00";
			this.txtLong1.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtLong1.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// txtLat1
			// 
			this.txtLat1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtLat1.Location = new System.Drawing.Point(8, 24);
			this.txtLat1.MaxLength = 31313;
			this.txtLat1.Size = new System.Drawing.Size(108, 21);
			this.txtLat1.Text = "0.00";
			this.txtLat1.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtLat1.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// label23
			// 
			this.label23.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.label23.Location = new System.Drawing.Point(8, 52);
			this.label23.Size = new System.Drawing.Size(88, 16);
			this.label23.Text = "Location 2:";
			// 
			// label21
			// 
			this.label21.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.label21.Location = new System.Drawing.Point(8, 8);
			this.label21.Size = new System.Drawing.Size(88, 16);
			this.label21.Text = "Location 1:";
			// 
			// pnlTConversion
			// 
			this.pnlTConversion.Controls.Add(this.label2);
			this.pnlTConversion.Controls.Add(this.label1);
			this.pnlTConversion.Controls.Add(this.txtDMSLong);
			this.pnlTConversion.Controls.Add(this.txtDMSLat);
			this.pnlTConversion.Controls.Add(this.label48);
			this.pnlTConversion.Controls.Add(this.txtDMLong);
			this.pnlTConversion.Controls.Add(this.txtDMLat);
			this.pnlTConversion.Controls.Add(this.label45);
			this.pnlTConversion.Controls.Add(this.txtDDLong);
			this.pnlTConversion.Controls.Add(this.txtDDLat);
			this.pnlTConversion.Controls.Add(this.label41);
			this.pnlTConversion.Controls.Add(this.label42);
			this.pnlTConversion.Size = new System.Drawing.Size(240, 244);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(164, 96);
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.Text = "(Lat/Long)";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(112, 52);
			this.label1.Size = new System.Drawing.Size(116, 16);
			this.label1.Text = "(Latitude/Longitude)";
			// 
			// txtDMSLong
			// 
			this.txtDMSLong.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtDMSLong.Location = new System.Drawing.Point(120, 112);
			this.txtDMSLong.MaxLength = 31313;
			this.txtDMSLong.Size = new System.Drawing.Size(108, 21);
			this.txtDMSLong.Text = "0.00";
			this.txtDMSLong.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtDMSLong.GotFocus += new System.EventHandler(this.EnableInputPanel);
			this.txtDMSLong.TextChanged += new System.EventHandler(this.ConversionTextChanged);
			// 
			// txtDMSLat
			// 
			this.txtDMSLat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtDMSLat.Location = new System.Drawing.Point(8, 112);
			this.txtDMSLat.MaxLength = 31313;
			this.txtDMSLat.Size = new System.Drawing.Size(108, 21);
			this.txtDMSLat.Text = "0.00";
			this.txtDMSLat.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtDMSLat.GotFocus += new System.EventHandler(this.EnableInputPanel);
			this.txtDMSLat.TextChanged += new System.EventHandler(this.ConversionTextChanged);
			// 
			// label48
			// 
			this.label48.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.label48.Location = new System.Drawing.Point(8, 96);
			this.label48.Size = new System.Drawing.Size(160, 16);
			this.label48.Text = "Degrees Minutes Seconds:";
			// 
			// txtDMLong
			// 
			this.txtDMLong.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtDMLong.Location = new System.Drawing.Point(120, 68);
			this.txtDMLong.MaxLength = 31313;
			this.txtDMLong.Size = new System.Drawing.Size(108, 21);
			this.txtDMLong.Text = "0.00";
			this.txtDMLong.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtDMLong.GotFocus += new System.EventHandler(this.EnableInputPanel);
			this.txtDMLong.TextChanged += new System.EventHandler(this.ConversionTextChanged);
			// 
			// txtDMLat
			// 
			this.txtDMLat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtDMLat.Location = new System.Drawing.Point(8, 68);
			this.txtDMLat.MaxLength = 31313;
			this.txtDMLat.Size = new System.Drawing.Size(108, 21);
			this.txtDMLat.Text = "0.00";
			this.txtDMLat.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtDMLat.GotFocus += new System.EventHandler(this.EnableInputPanel);
			this.txtDMLat.TextChanged += new System.EventHandler(this.ConversionTextChanged);
			// 
			// label45
			// 
			this.label45.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.label45.Location = new System.Drawing.Point(8, 52);
			this.label45.Size = new System.Drawing.Size(104, 16);
			this.label45.Text = "Decimal Minutes:";
			// 
			// txtDDLong
			// 
			this.txtDDLong.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtDDLong.Location = new System.Drawing.Point(120, 24);
			this.txtDDLong.MaxLength = 31313;
			this.txtDDLong.Size = new System.Drawing.Size(108, 21);
			this.txtDDLong.Text = "0.00";
			this.txtDDLong.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtDDLong.GotFocus += new System.EventHandler(this.EnableInputPanel);
			this.txtDDLong.TextChanged += new System.EventHandler(this.ConversionTextChanged);
			// 
			// txtDDLat
			// 
			this.txtDDLat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtDDLat.Location = new System.Drawing.Point(8, 24);
			this.txtDDLat.MaxLength = 31313;
			this.txtDDLat.Size = new System.Drawing.Size(108, 21);
			this.txtDDLat.Text = "0.00";
			this.txtDDLat.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtDDLat.GotFocus += new System.EventHandler(this.EnableInputPanel);
			this.txtDDLat.TextChanged += new System.EventHandler(this.ConversionTextChanged);
			// 
			// label41
			// 
			this.label41.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label41.Location = new System.Drawing.Point(112, 8);
			this.label41.Size = new System.Drawing.Size(116, 16);
			this.label41.Text = "(Latitude/Longitude)";
			// 
			// label42
			// 
			this.label42.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.label42.Location = new System.Drawing.Point(8, 8);
			this.label42.Size = new System.Drawing.Size(104, 16);
			this.label42.Text = "Decimal Degrees:";
			// 
			// pnlTEncrypt
			// 
			this.pnlTEncrypt.Controls.Add(this.txtDecrypted);
			this.pnlTEncrypt.Controls.Add(this.txtEncrypted);
			this.pnlTEncrypt.Controls.Add(this.lblEncrypted);
			this.pnlTEncrypt.Controls.Add(this.lblDecrypted);
			this.pnlTEncrypt.Size = new System.Drawing.Size(240, 244);
			// 
			// txtDecrypted
			// 
			this.txtDecrypted.AcceptsReturn = true;
			this.txtDecrypted.AcceptsTab = true;
			this.txtDecrypted.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtDecrypted.Location = new System.Drawing.Point(10, 24);
			this.txtDecrypted.Multiline = true;
			this.txtDecrypted.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDecrypted.Size = new System.Drawing.Size(220, 72);
			this.txtDecrypted.Text = "";
			this.txtDecrypted.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtDecrypted.GotFocus += new System.EventHandler(this.EnableInputPanel);
			this.txtDecrypted.TextChanged += new System.EventHandler(this.DecryptionTextChanged);
			// 
			// txtEncrypted
			// 
			this.txtEncrypted.AcceptsReturn = true;
			this.txtEncrypted.AcceptsTab = true;
			this.txtEncrypted.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtEncrypted.Location = new System.Drawing.Point(10, 116);
			this.txtEncrypted.Multiline = true;
			this.txtEncrypted.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtEncrypted.Size = new System.Drawing.Size(220, 72);
			this.txtEncrypted.Text = "";
			this.txtEncrypted.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtEncrypted.GotFocus += new System.EventHandler(this.EnableInputPanel);
			this.txtEncrypted.TextChanged += new System.EventHandler(this.DecryptionTextChanged);
			// 
			// lblEncrypted
			// 
			this.lblEncrypted.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblEncrypted.Location = new System.Drawing.Point(10, 100);
			this.lblEncrypted.Size = new System.Drawing.Size(128, 16);
			this.lblEncrypted.Text = "Encrypted (Unreadable):";
			// 
			// lblDecrypted
			// 
			this.lblDecrypted.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblDecrypted.Location = new System.Drawing.Point(10, 8);
			this.lblDecrypted.Size = new System.Drawing.Size(120, 16);
			this.lblDecrypted.Text = "Decrypted (Readable):";
			// 
			// pnlTNotes
			// 
			this.pnlTNotes.Controls.Add(this.txtNote);
			this.pnlTNotes.Size = new System.Drawing.Size(240, 244);
			// 
			// txtNote
			// 
			this.txtNote.AcceptsReturn = true;
			this.txtNote.AcceptsTab = true;
			this.txtNote.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtNote.Multiline = true;
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(220, 228);
			this.txtNote.Text = "";
			this.txtNote.LostFocus += new System.EventHandler(this.DisableInputPanel);
			this.txtNote.GotFocus += new System.EventHandler(this.EnableInputPanel);
			// 
			// pbNotes
			// 
			this.pbNotes.Image = ((System.Drawing.Image)(resources.GetObject("pbNotes.Image")));
			this.pbNotes.Location = new System.Drawing.Point(74, 248);
			this.pbNotes.Size = new System.Drawing.Size(20, 20);
			// 
			// pbEncrypt
			// 
			this.pbEncrypt.Image = ((System.Drawing.Image)(resources.GetObject("pbEncrypt.Image")));
			this.pbEncrypt.Location = new System.Drawing.Point(52, 248);
			this.pbEncrypt.Size = new System.Drawing.Size(20, 20);
			// 
			// pbConversion
			// 
			this.pbConversion.Image = ((System.Drawing.Image)(resources.GetObject("pbConversion.Image")));
			this.pbConversion.Location = new System.Drawing.Point(30, 248);
			this.pbConversion.Size = new System.Drawing.Size(20, 20);
			// 
			// pbDistance
			// 
			this.pbDistance.Image = ((System.Drawing.Image)(resources.GetObject("pbDistance.Image")));
			this.pbDistance.Location = new System.Drawing.Point(8, 248);
			this.pbDistance.Size = new System.Drawing.Size(20, 20);
			// 
			// inputPanel
			// 
			this.inputPanel.EnabledChanged += new System.EventHandler(this.IP_EnabledChanged);
			// 
			// dlgSave
			// 
			this.dlgSave.FileName = "doc1";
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
			// tmrGPS
			// 
			this.tmrGPS.Tick += new System.EventHandler(this.tmrGPS_Tick);
			// 
			// tmrStartup
			// 
			this.tmrStartup.Tick += new System.EventHandler(this.tmrStartup_Tick);
			// 
			// cmnuCheckAll
			// 
			this.cmnuCheckAll.MenuItems.Add(this.mnuCheckAbove);
			this.cmnuCheckAll.MenuItems.Add(this.mnuCheckBelow);
			// 
			// mnuCheckAbove
			// 
			this.mnuCheckAbove.Text = "Check All Above Selected";
			this.mnuCheckAbove.Click += new System.EventHandler(this.mnuCheckAbove_Click);
			// 
			// mnuCheckBelow
			// 
			this.mnuCheckBelow.Text = "Check All Below Selected";
			this.mnuCheckBelow.Click += new System.EventHandler(this.mnuCheckBelow_Click);
			// 
			// cmnuClearAll
			// 
			this.cmnuClearAll.MenuItems.Add(this.mnuClearAbove);
			this.cmnuClearAll.MenuItems.Add(this.mnuClearBelow);
			// 
			// mnuClearAbove
			// 
			this.mnuClearAbove.Text = "Clear All Above Selected";
			this.mnuClearAbove.Click += new System.EventHandler(this.mnuClearAbove_Click);
			// 
			// mnuClearBelow
			// 
			this.mnuClearBelow.Text = "Clear All Below Selected";
			this.mnuClearBelow.Click += new System.EventHandler(this.mnuClearBelow_Click);
			// 
			// tmrKill
			// 
			this.tmrKill.Tick += new System.EventHandler(this.tmrKill_Tick);
			// 
			// cmnuCacheExport
			// 
			this.cmnuCacheExport.MenuItems.Add(this.mnuCacheExpLOC);
			this.cmnuCacheExport.MenuItems.Add(this.mnuCacheExpGPX);
			this.cmnuCacheExport.MenuItems.Add(this.mnuCacheExpTXT);
			this.cmnuCacheExport.MenuItems.Add(this.mnuCacheExpComma);
			this.cmnuCacheExport.MenuItems.Add(this.mnuCacheExpMPL);
			this.cmnuCacheExport.MenuItems.Add(this.mnuCacheExpPSP);
			this.cmnuCacheExport.MenuItems.Add(this.mnuCacheExpSHP);
			// 
			// mnuCacheExpLOC
			// 
			this.mnuCacheExpLOC.Text = "Export to LOC File";
			this.mnuCacheExpLOC.Click += new System.EventHandler(this.mnuCacheExpLOC_Click);
			// 
			// mnuCacheExpGPX
			// 
			this.mnuCacheExpGPX.Text = "Export to GPX File";
			this.mnuCacheExpGPX.Click += new System.EventHandler(this.mnuCacheExpGPX_Click);
			// 
			// mnuCacheExpTXT
			// 
			this.mnuCacheExpTXT.Text = "Export to Tab-Delimited Text File";
			this.mnuCacheExpTXT.Click += new System.EventHandler(this.mnuCacheExpTXT_Click);
			// 
			// mnuCacheExpComma
			// 
			this.mnuCacheExpComma.Text = "Export to Comma-Delimited Text File";
			this.mnuCacheExpComma.Click += new System.EventHandler(this.mnuCacheExpComma_Click);
			// 
			// mnuCacheExpMPL
			// 
			this.mnuCacheExpMPL.Text = "Export to Mapopolis Landmark File";
			this.mnuCacheExpMPL.Click += new System.EventHandler(this.mnuCacheExpMPL_Click);
			// 
			// mnuCacheExpPSP
			// 
			this.mnuCacheExpPSP.Text = "Export to MS S&&T Pushpin File";
			this.mnuCacheExpPSP.Click += new System.EventHandler(this.mnuCacheExpPSP_Click);
			// 
			// mnuCacheExpSHP
			// 
			this.mnuCacheExpSHP.Text = "Export to Shapefile";
			this.mnuCacheExpSHP.Click += new System.EventHandler(this.mnuCacheExpSHP_Click);
			// 
			// cmnuWptExport
			// 
			this.cmnuWptExport.MenuItems.Add(this.mnuExportWptLOCFile);
			this.cmnuWptExport.MenuItems.Add(this.mnuExportWptGPXFile);
			this.cmnuWptExport.MenuItems.Add(this.mnuExportWptText);
			this.cmnuWptExport.MenuItems.Add(this.mnuExportWptCSVFile);
			this.cmnuWptExport.MenuItems.Add(this.mnuExportWptMPLFile);
			this.cmnuWptExport.MenuItems.Add(this.mnuExportWptPushpin);
			this.cmnuWptExport.MenuItems.Add(this.mnuExportWptShapefile);
			// 
			// mnuExportWptLOCFile
			// 
			this.mnuExportWptLOCFile.Text = "Export to LOC File";
			this.mnuExportWptLOCFile.Click += new System.EventHandler(this.mnuExportWPtLOCFile_Click);
			// 
			// mnuExportWptGPXFile
			// 
			this.mnuExportWptGPXFile.Text = "Export to GPX File";
			this.mnuExportWptGPXFile.Click += new System.EventHandler(this.mnuExportWPtGPXFile_Click);
			// 
			// mnuExportWptText
			// 
			this.mnuExportWptText.Text = "Export to Tab-delimited Text File";
			this.mnuExportWptText.Click += new System.EventHandler(this.mnuExportWPtText_Click);
			// 
			// mnuExportWptCSVFile
			// 
			this.mnuExportWptCSVFile.Text = "Export to Comma-delimited Text File";
			this.mnuExportWptCSVFile.Click += new System.EventHandler(this.mnuExportWPtCSVFile_Click);
			// 
			// mnuExportWptMPLFile
			// 
			this.mnuExportWptMPLFile.Text = "Export to Mapopolis Landmark File";
			this.mnuExportWptMPLFile.Click += new System.EventHandler(this.mnuExportWPtMPLFile_Click);
			// 
			// mnuExportWptPushpin
			// 
			this.mnuExportWptPushpin.Text = "Export to MS S&&T Pushpin File";
			this.mnuExportWptPushpin.Click += new System.EventHandler(this.mnuExportWPtPushpin_Click);
			// 
			// mnuExportWptShapefile
			// 
			this.mnuExportWptShapefile.Text = "Export to Shapefile";
			this.mnuExportWptShapefile.Click += new System.EventHandler(this.mnuExportWPtShapefile_Click);
			// 
			// frmMain
			// 
			this.ClientSize = new System.Drawing.Size(242, 270);
			this.Controls.Add(this.pnlGPS);
			this.Controls.Add(this.pnlTools);
			this.Controls.Add(this.pnlLocations);
			this.Controls.Add(this.pnlDetails);
			this.Controls.Add(this.pnlCaches);
			this.Controls.Add(this.tbMain);
			this.Menu = this.mnuMain;
			this.Text = "Smache";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
		}
	}
}
