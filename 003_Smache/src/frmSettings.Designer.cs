using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Smache
{
	public partial class frmSettings : System.Windows.Forms.Form
	{
        /// <summary>
        /// Builds every settings page; panels share one spot, and the Export panel starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSettings));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Available");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Date Placed");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Last Update");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Last Log");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Visit Status");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Type");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Size");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Difficulty");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("Terrain");
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("Latitude");
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("Longitude");
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("State");
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem("Country");
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("Short Description");
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem("Long Description");
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem("Hint");
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem("Link");
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem("Name");
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem("Type");
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem("Distance");
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem("Note");
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.cmbPage = new System.Windows.Forms.ComboBox();
            this.pnlGeneral = new System.Windows.Forms.Panel();
            this.chkFastImp = new System.Windows.Forms.CheckBox();
            this.nudLogCnt = new System.Windows.Forms.NumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.chkDelGPX = new System.Windows.Forms.CheckBox();
            this.txtHomeLong = new System.Windows.Forms.TextBox();
            this.txtHomeLat = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlCaches = new System.Windows.Forms.Panel();
            this.nudDaysStale = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.picCachesDown = new System.Windows.Forms.PictureBox();
            this.picCachesUp = new System.Windows.Forms.PictureBox();
            this.lvCaches = new System.Windows.Forms.ListView();
            this.clmCaches = new System.Windows.Forms.ColumnHeader();
            this.chkShowUnavailable = new System.Windows.Forms.CheckBox();
            this.nudRecentCnt = new System.Windows.Forms.NumericUpDown();
            this.nudDaysNew = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.IP = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlDetails = new System.Windows.Forms.Panel();
            this.lvDetails = new System.Windows.Forms.ListView();
            this.clmDetails = new System.Windows.Forms.ColumnHeader();
            this.chkShowHint = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlWaypoints = new System.Windows.Forms.Panel();
            this.cmbWaypointNames = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.picWaypointsDown = new System.Windows.Forms.PictureBox();
            this.picWaypointsUp = new System.Windows.Forms.PictureBox();
            this.lvWaypoints = new System.Windows.Forms.ListView();
            this.clmWaypoints = new System.Windows.Forms.ColumnHeader();
            this.chkLabelLength = new System.Windows.Forms.CheckBox();
            this.nudTrackCnt = new System.Windows.Forms.NumericUpDown();
            this.nudWptCnt = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.pnlMapping = new System.Windows.Forms.Panel();
            this.cmbDistanceUnits = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.cmbLatLongFormat = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.cmbMapScale = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.pnlGPS = new System.Windows.Forms.Panel();
            this.txtPortName = new System.Windows.Forms.TextBox();
            this.cmbPortName = new System.Windows.Forms.ComboBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radExisting = new System.Windows.Forms.RadioButton();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.mnuCut = new System.Windows.Forms.MenuItem();
            this.mnuCopy = new System.Windows.Forms.MenuItem();
            this.mnuPaste = new System.Windows.Forms.MenuItem();
            this.mnuCopyLL = new System.Windows.Forms.MenuItem();
            this.mnuPasteLL = new System.Windows.Forms.MenuItem();
            this.mnuClear = new System.Windows.Forms.MenuItem();
            this.mnuSelectAll = new System.Windows.Forms.MenuItem();
            this.pnlExport = new System.Windows.Forms.Panel();
            this.pnlWptPSPMore = new System.Windows.Forms.Panel();
            this.btnWptPSPLess = new System.Windows.Forms.Button();
            this.pnlWptPSP = new System.Windows.Forms.Panel();
            this.btnWptPSPMore = new System.Windows.Forms.Button();
            this.nudWPSPSymbol = new System.Windows.Forms.NumericUpDown();
            this.txtWPSPNote = new System.Windows.Forms.TextBox();
            this.txtWPSPTitle = new System.Windows.Forms.TextBox();
            this.radWPSPMerge = new System.Windows.Forms.RadioButton();
            this.radWPSPOverwrite = new System.Windows.Forms.RadioButton();
            this.chkWPSPShow = new System.Windows.Forms.CheckBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.pnlWptMPLMore = new System.Windows.Forms.Panel();
            this.btnWptMPLLess = new System.Windows.Forms.Button();
            this.pnlWptMPL = new System.Windows.Forms.Panel();
            this.btnWptMPLMore = new System.Windows.Forms.Button();
            this.txtWMPLNote3 = new System.Windows.Forms.TextBox();
            this.lblWMPLNote3 = new System.Windows.Forms.Label();
            this.txtWMPLNote2 = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.txtWMPLNote1 = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.nudWMPLSymbol = new System.Windows.Forms.NumericUpDown();
            this.txtWMPLCategory = new System.Windows.Forms.TextBox();
            this.txtWMPLTitle = new System.Windows.Forms.TextBox();
            this.chkWMPLShow = new System.Windows.Forms.CheckBox();
            this.lblWMPLSymbol = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.pnlCachePSPMore = new System.Windows.Forms.Panel();
            this.btnCachePSPLess = new System.Windows.Forms.Button();
            this.pnlCachePSP = new System.Windows.Forms.Panel();
            this.btnCachePSPMore = new System.Windows.Forms.Button();
            this.cmbCPSPSymbol = new System.Windows.Forms.ComboBox();
            this.nudCPSPSymbol = new System.Windows.Forms.NumericUpDown();
            this.txtCPSPNote = new System.Windows.Forms.TextBox();
            this.txtCPSPTitle = new System.Windows.Forms.TextBox();
            this.radCPSPMerge = new System.Windows.Forms.RadioButton();
            this.radCPSPOverwrite = new System.Windows.Forms.RadioButton();
            this.chkCPSPShow = new System.Windows.Forms.CheckBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.pnlCacheMPLMore = new System.Windows.Forms.Panel();
            this.btnCacheMPLLess = new System.Windows.Forms.Button();
            this.pnlCacheMPL = new System.Windows.Forms.Panel();
            this.btnCacheMPLMore = new System.Windows.Forms.Button();
            this.cmbCMPLSymbol = new System.Windows.Forms.ComboBox();
            this.txtCMPLNote3 = new System.Windows.Forms.TextBox();
            this.lblCMPLNote3 = new System.Windows.Forms.Label();
            this.txtCMPLNote2 = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.txtCMPLNote1 = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.nudCMPLSymbol = new System.Windows.Forms.NumericUpDown();
            this.txtCMPLCategory = new System.Windows.Forms.TextBox();
            this.txtCMPLTitle = new System.Windows.Forms.TextBox();
            this.chkCMPLShow = new System.Windows.Forms.CheckBox();
            this.lblCMPLSymbol = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.pnlWptGPX = new System.Windows.Forms.Panel();
            this.txtWGPXDesc = new System.Windows.Forms.TextBox();
            this.label58 = new System.Windows.Forms.Label();
            this.txtWGPXCmt = new System.Windows.Forms.TextBox();
            this.label59 = new System.Windows.Forms.Label();
            this.txtWGPXType = new System.Windows.Forms.TextBox();
            this.txtWGPXName = new System.Windows.Forms.TextBox();
            this.label61 = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.pnlCacheGPX = new System.Windows.Forms.Panel();
            this.txtCGPXDesc = new System.Windows.Forms.TextBox();
            this.label52 = new System.Windows.Forms.Label();
            this.txtCGPXCmt = new System.Windows.Forms.TextBox();
            this.label53 = new System.Windows.Forms.Label();
            this.txtCGPXType = new System.Windows.Forms.TextBox();
            this.txtCGPXName = new System.Windows.Forms.TextBox();
            this.label55 = new System.Windows.Forms.Label();
            this.label56 = new System.Windows.Forms.Label();
            this.pnlWptLOC = new System.Windows.Forms.Panel();
            this.txtWLOCLink = new System.Windows.Forms.TextBox();
            this.label48 = new System.Windows.Forms.Label();
            this.txtWLOCText = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.txtWLOCType = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.txtWLOCName = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.pnlCacheLOC = new System.Windows.Forms.Panel();
            this.txtCLOCLink = new System.Windows.Forms.TextBox();
            this.label50 = new System.Windows.Forms.Label();
            this.txtCLOCText = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.txtCLOCName = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.txtCLOCType = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.pnlWptSHP = new System.Windows.Forms.Panel();
            this.label43 = new System.Windows.Forms.Label();
            this.lvWSHPFields = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.pnlCacheSHP = new System.Windows.Forms.Panel();
            this.label42 = new System.Windows.Forms.Label();
            this.lvCSHPFields = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.pnlCacheText = new System.Windows.Forms.Panel();
            this.label41 = new System.Windows.Forms.Label();
            this.lvCTXTFields = new System.Windows.Forms.ListView();
            this.clmName = new System.Windows.Forms.ColumnHeader();
            this.pnlWptText = new System.Windows.Forms.Panel();
            this.label44 = new System.Windows.Forms.Label();
            this.lvWTXTFields = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.cmbFormat = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlSound = new System.Windows.Forms.Panel();
            this.chkTrackSample = new System.Windows.Forms.CheckBox();
            this.chkWaypointSample = new System.Windows.Forms.CheckBox();
            this.chkGPSSignal = new System.Windows.Forms.CheckBox();
            this.chkFixLost = new System.Windows.Forms.CheckBox();
            this.chkFixFound = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuCancel);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            // 
            // btnNext
            // 
            this.btnNext.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnNext.Location = new System.Drawing.Point(172, 8);
            this.btnNext.Size = new System.Drawing.Size(60, 20);
            this.btnNext.Text = "Next";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnPrevious.Location = new System.Drawing.Point(108, 8);
            this.btnPrevious.Size = new System.Drawing.Size(60, 20);
            this.btnPrevious.Text = "Previous";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // cmbPage
            // 
            this.cmbPage.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbPage.Items.Add("General");
            this.cmbPage.Items.Add("Caches");
            this.cmbPage.Items.Add("Details");
            this.cmbPage.Items.Add("Waypoints");
            this.cmbPage.Items.Add("Export");
            this.cmbPage.Items.Add("Mapping");
            this.cmbPage.Items.Add("Sounds");
            this.cmbPage.Items.Add("GPS");
            this.cmbPage.Location = new System.Drawing.Point(8, 8);
            this.cmbPage.Size = new System.Drawing.Size(96, 21);
            this.cmbPage.SelectedIndexChanged += new System.EventHandler(this.cmbPage_SelectedIndexChanged);
            // 
            // pnlGeneral
            // 
            this.pnlGeneral.Controls.Add(this.chkFastImp);
            this.pnlGeneral.Controls.Add(this.nudLogCnt);
            this.pnlGeneral.Controls.Add(this.label27);
            this.pnlGeneral.Controls.Add(this.chkDelGPX);
            this.pnlGeneral.Controls.Add(this.txtHomeLong);
            this.pnlGeneral.Controls.Add(this.txtHomeLat);
            this.pnlGeneral.Controls.Add(this.label2);
            this.pnlGeneral.Controls.Add(this.txtUserName);
            this.pnlGeneral.Controls.Add(this.label1);
            this.pnlGeneral.Location = new System.Drawing.Point(0, 32);
            this.pnlGeneral.Size = new System.Drawing.Size(240, 236);
            // 
            // chkFastImp
            // 
            this.chkFastImp.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkFastImp.Location = new System.Drawing.Point(8, 116);
            this.chkFastImp.Size = new System.Drawing.Size(228, 20);
            this.chkFastImp.Text = "Accelerated Import (More Memory)";
            // 
            // nudLogCnt
            // 
            this.nudLogCnt.Location = new System.Drawing.Point(176, 136);
            this.nudLogCnt.Maximum = new decimal(new int[] {
                            99,
                            0,
                            0,
                            0});
            this.nudLogCnt.Size = new System.Drawing.Size(56, 20);
            this.nudLogCnt.Value = new decimal(new int[] {
                            14,
                            0,
                            0,
                            0});
            // 
            // label27
            // 
            this.label27.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label27.Location = new System.Drawing.Point(8, 140);
            this.label27.Size = new System.Drawing.Size(176, 16);
            this.label27.Text = "Max. # of Logs Kept per Cache:";
            // 
            // chkDelGPX
            // 
            this.chkDelGPX.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkDelGPX.Location = new System.Drawing.Point(8, 96);
            this.chkDelGPX.Size = new System.Drawing.Size(228, 20);
            this.chkDelGPX.Text = "Delete GPX Files After Successful Import";
            // 
            // txtHomeLong
            // 
            this.txtHomeLong.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtHomeLong.Location = new System.Drawing.Point(124, 68);
            this.txtHomeLong.MaxLength = 31313;
            this.txtHomeLong.Size = new System.Drawing.Size(108, 21);
            this.txtHomeLong.Text = "0.00";
            this.txtHomeLong.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtHomeLong.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // txtHomeLat
            // 
            this.txtHomeLat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtHomeLat.Location = new System.Drawing.Point(8, 68);
            this.txtHomeLat.MaxLength = 31313;
            this.txtHomeLat.Size = new System.Drawing.Size(108, 21);
            this.txtHomeLat.Text = "0.00";
            this.txtHomeLat.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtHomeLat.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(8, 52);
            this.label2.Size = new System.Drawing.Size(208, 16);
            this.label2.Text = "Home Coordinates: (Latitude/Longitude)";
            // 
            // txtUserName
            // 
            this.txtUserName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtUserName.Location = new System.Drawing.Point(8, 24);
            this.txtUserName.Size = new System.Drawing.Size(224, 21);
            this.txtUserName.Text = "sample_user";
            this.txtUserName.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtUserName.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Size = new System.Drawing.Size(176, 16);
            this.label1.Text = "Caching User Name:";
            // 
            // pnlCaches
            // 
            this.pnlCaches.Controls.Add(this.nudDaysStale);
            this.pnlCaches.Controls.Add(this.label26);
            this.pnlCaches.Controls.Add(this.picCachesDown);
            this.pnlCaches.Controls.Add(this.picCachesUp);
            this.pnlCaches.Controls.Add(this.lvCaches);
            this.pnlCaches.Controls.Add(this.chkShowUnavailable);
            this.pnlCaches.Controls.Add(this.nudRecentCnt);
            this.pnlCaches.Controls.Add(this.nudDaysNew);
            this.pnlCaches.Controls.Add(this.label6);
            this.pnlCaches.Controls.Add(this.label7);
            this.pnlCaches.Controls.Add(this.label8);
            this.pnlCaches.Location = new System.Drawing.Point(0, 32);
            this.pnlCaches.Size = new System.Drawing.Size(232, 236);
            // 
            // nudDaysStale
            // 
            this.nudDaysStale.Location = new System.Drawing.Point(176, 28);
            this.nudDaysStale.Maximum = new decimal(new int[] {
                            999,
                            0,
                            0,
                            0});
            this.nudDaysStale.Minimum = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            this.nudDaysStale.Size = new System.Drawing.Size(56, 20);
            this.nudDaysStale.Value = new decimal(new int[] {
                            12,
                            0,
                            0,
                            0});
            // 
            // label26
            // 
            this.label26.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label26.Location = new System.Drawing.Point(8, 32);
            this.label26.Size = new System.Drawing.Size(176, 16);
            this.label26.Text = "Days Before a Cache is Stale:";
            // 
            // picCachesDown
            // 
            this.picCachesDown.Image = ((System.Drawing.Image)(resources.GetObject("picCachesDown.Image")));
            this.picCachesDown.Location = new System.Drawing.Point(188, 96);
            this.picCachesDown.Size = new System.Drawing.Size(16, 16);
            // 
            // picCachesUp
            // 
            this.picCachesUp.Image = ((System.Drawing.Image)(resources.GetObject("picCachesUp.Image")));
            this.picCachesUp.Location = new System.Drawing.Point(172, 96);
            this.picCachesUp.Size = new System.Drawing.Size(16, 16);
            // 
            // lvCaches
            // 
            this.lvCaches.CheckBoxes = true;
            this.lvCaches.Columns.Add(this.clmCaches);
            this.lvCaches.FullRowSelect = true;
            this.lvCaches.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvCaches.Location = new System.Drawing.Point(8, 112);
            this.lvCaches.Size = new System.Drawing.Size(200, 120);
            this.lvCaches.View = System.Windows.Forms.View.Details;
            // 
            // clmCaches
            // 
            this.clmCaches.Text = "clmCaches";
            this.clmCaches.Width = 182;
            // 
            // chkShowUnavailable
            // 
            this.chkShowUnavailable.Checked = true;
            this.chkShowUnavailable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowUnavailable.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkShowUnavailable.Location = new System.Drawing.Point(8, 76);
            this.chkShowUnavailable.Size = new System.Drawing.Size(224, 16);
            this.chkShowUnavailable.Text = "Include Unavailable Caches in Cache List";
            // 
            // nudRecentCnt
            // 
            this.nudRecentCnt.Location = new System.Drawing.Point(176, 52);
            this.nudRecentCnt.Maximum = new decimal(new int[] {
                            12,
                            0,
                            0,
                            0});
            this.nudRecentCnt.Minimum = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            this.nudRecentCnt.Size = new System.Drawing.Size(56, 20);
            this.nudRecentCnt.Value = new decimal(new int[] {
                            12,
                            0,
                            0,
                            0});
            // 
            // nudDaysNew
            // 
            this.nudDaysNew.Location = new System.Drawing.Point(176, 4);
            this.nudDaysNew.Maximum = new decimal(new int[] {
                            31,
                            0,
                            0,
                            0});
            this.nudDaysNew.Minimum = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            this.nudDaysNew.Size = new System.Drawing.Size(56, 20);
            this.nudDaysNew.Value = new decimal(new int[] {
                            14,
                            0,
                            0,
                            0});
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(8, 96);
            this.label6.Size = new System.Drawing.Size(152, 16);
            this.label6.Text = "Items Shown in Caches List:";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(8, 56);
            this.label7.Size = new System.Drawing.Size(176, 16);
            this.label7.Text = "Max. # of Caches in Recent List:";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label8.Location = new System.Drawing.Point(8, 8);
            this.label8.Size = new System.Drawing.Size(176, 16);
            this.label8.Text = "Days a Cache is Considered New:";
            // 
            // pnlDetails
            // 
            this.pnlDetails.Controls.Add(this.lvDetails);
            this.pnlDetails.Controls.Add(this.chkShowHint);
            this.pnlDetails.Controls.Add(this.label5);
            this.pnlDetails.Location = new System.Drawing.Point(0, 32);
            this.pnlDetails.Size = new System.Drawing.Size(232, 236);
            // 
            // lvDetails
            // 
            this.lvDetails.CheckBoxes = true;
            this.lvDetails.Columns.Add(this.clmDetails);
            this.lvDetails.FullRowSelect = true;
            this.lvDetails.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            listViewItem1.Text = "Available";
            listViewItem2.Text = "Date Placed";
            listViewItem3.Text = "Last Update";
            listViewItem4.Text = "Last Log";
            listViewItem5.Text = "Visit Status";
            listViewItem6.Text = "Type";
            listViewItem7.Text = "Size";
            listViewItem8.Text = "Difficulty";
            listViewItem9.Text = "Terrain";
            listViewItem10.Text = "Latitude";
            listViewItem11.Text = "Longitude";
            listViewItem12.Text = "State";
            listViewItem13.Text = "Country";
            listViewItem14.Text = "Short Description";
            listViewItem15.Text = "Long Description";
            listViewItem16.Text = "Hint";
            listViewItem17.Text = "Link";
            this.lvDetails.Items.Add(listViewItem1);
            this.lvDetails.Items.Add(listViewItem2);
            this.lvDetails.Items.Add(listViewItem3);
            this.lvDetails.Items.Add(listViewItem4);
            this.lvDetails.Items.Add(listViewItem5);
            this.lvDetails.Items.Add(listViewItem6);
            this.lvDetails.Items.Add(listViewItem7);
            this.lvDetails.Items.Add(listViewItem8);
            this.lvDetails.Items.Add(listViewItem9);
            this.lvDetails.Items.Add(listViewItem10);
            this.lvDetails.Items.Add(listViewItem11);
            this.lvDetails.Items.Add(listViewItem12);
            this.lvDetails.Items.Add(listViewItem13);
            this.lvDetails.Items.Add(listViewItem14);
            this.lvDetails.Items.Add(listViewItem15);
            this.lvDetails.Items.Add(listViewItem16);
            this.lvDetails.Items.Add(listViewItem17);
            this.lvDetails.Location = new System.Drawing.Point(8, 44);
            this.lvDetails.Size = new System.Drawing.Size(224, 188);
            this.lvDetails.View = System.Windows.Forms.View.Details;
            // 
            // clmDetails
            // 
            this.clmDetails.Text = "clmDetails";
            this.clmDetails.Width = 204;
            // 
            // chkShowHint
            // 
            this.chkShowHint.Checked = true;
            this.chkShowHint.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowHint.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkShowHint.Location = new System.Drawing.Point(8, 8);
            this.chkShowHint.Size = new System.Drawing.Size(216, 16);
            this.chkShowHint.Text = "Show Hint Decoded in Details";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(8, 28);
            this.label5.Size = new System.Drawing.Size(164, 16);
            this.label5.Text = "Items Shown on Details Page:";
            // 
            // pnlWaypoints
            // 
            this.pnlWaypoints.Controls.Add(this.cmbWaypointNames);
            this.pnlWaypoints.Controls.Add(this.label14);
            this.pnlWaypoints.Controls.Add(this.picWaypointsDown);
            this.pnlWaypoints.Controls.Add(this.picWaypointsUp);
            this.pnlWaypoints.Controls.Add(this.lvWaypoints);
            this.pnlWaypoints.Controls.Add(this.chkLabelLength);
            this.pnlWaypoints.Controls.Add(this.nudTrackCnt);
            this.pnlWaypoints.Controls.Add(this.nudWptCnt);
            this.pnlWaypoints.Controls.Add(this.label11);
            this.pnlWaypoints.Controls.Add(this.label12);
            this.pnlWaypoints.Controls.Add(this.label13);
            this.pnlWaypoints.Location = new System.Drawing.Point(0, 32);
            this.pnlWaypoints.Size = new System.Drawing.Size(232, 236);
            // 
            // cmbWaypointNames
            // 
            this.cmbWaypointNames.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbWaypointNames.Items.Add("Cache ID");
            this.cmbWaypointNames.Items.Add("Cache Name");
            this.cmbWaypointNames.Items.Add("ID - Name");
            this.cmbWaypointNames.Items.Add("Name - ID");
            this.cmbWaypointNames.Location = new System.Drawing.Point(140, 52);
            this.cmbWaypointNames.Size = new System.Drawing.Size(92, 21);
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label14.Location = new System.Drawing.Point(8, 56);
            this.label14.Size = new System.Drawing.Size(128, 16);
            this.label14.Text = "Cache Waypoint Names:";
            // 
            // picWaypointsDown
            // 
            this.picWaypointsDown.Image = ((System.Drawing.Image)(resources.GetObject("picWaypointsDown.Image")));
            this.picWaypointsDown.Location = new System.Drawing.Point(204, 96);
            this.picWaypointsDown.Size = new System.Drawing.Size(16, 16);
            // 
            // picWaypointsUp
            // 
            this.picWaypointsUp.Image = ((System.Drawing.Image)(resources.GetObject("picWaypointsUp.Image")));
            this.picWaypointsUp.Location = new System.Drawing.Point(188, 96);
            this.picWaypointsUp.Size = new System.Drawing.Size(16, 16);
            // 
            // lvWaypoints
            // 
            this.lvWaypoints.CheckBoxes = true;
            this.lvWaypoints.Columns.Add(this.clmWaypoints);
            this.lvWaypoints.FullRowSelect = true;
            this.lvWaypoints.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            listViewItem18.Text = "Name";
            listViewItem19.Text = "Type";
            listViewItem20.Text = "Distance";
            listViewItem21.Text = "Note";
            this.lvWaypoints.Items.Add(listViewItem18);
            this.lvWaypoints.Items.Add(listViewItem19);
            this.lvWaypoints.Items.Add(listViewItem20);
            this.lvWaypoints.Items.Add(listViewItem21);
            this.lvWaypoints.Location = new System.Drawing.Point(8, 112);
            this.lvWaypoints.Size = new System.Drawing.Size(200, 120);
            this.lvWaypoints.View = System.Windows.Forms.View.Details;
            // 
            // clmWaypoints
            // 
            this.clmWaypoints.Text = "clmWaypoints";
            this.clmWaypoints.Width = 182;
            // 
            // chkLabelLength
            // 
            this.chkLabelLength.Checked = true;
            this.chkLabelLength.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLabelLength.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkLabelLength.Location = new System.Drawing.Point(8, 76);
            this.chkLabelLength.Size = new System.Drawing.Size(224, 16);
            this.chkLabelLength.Text = "Show Length in Track Labels";
            // 
            // nudTrackCnt
            // 
            this.nudTrackCnt.Location = new System.Drawing.Point(176, 28);
            this.nudTrackCnt.Maximum = new decimal(new int[] {
                            59,
                            0,
                            0,
                            0});
            this.nudTrackCnt.Minimum = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            this.nudTrackCnt.Size = new System.Drawing.Size(56, 20);
            this.nudTrackCnt.Value = new decimal(new int[] {
                            3,
                            0,
                            0,
                            0});
            // 
            // nudWptCnt
            // 
            this.nudWptCnt.Location = new System.Drawing.Point(176, 4);
            this.nudWptCnt.Minimum = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            this.nudWptCnt.Size = new System.Drawing.Size(56, 20);
            this.nudWptCnt.Value = new decimal(new int[] {
                            10,
                            0,
                            0,
                            0});
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label11.Location = new System.Drawing.Point(8, 96);
            this.label11.Size = new System.Drawing.Size(192, 16);
            this.label11.Text = "Items Shown in Waypoint/Track List:";
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label12.Location = new System.Drawing.Point(8, 32);
            this.label12.Size = new System.Drawing.Size(176, 16);
            this.label12.Text = "Default Track Sample Interval:";
            // 
            // label13
            // 
            this.label13.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label13.Location = new System.Drawing.Point(8, 8);
            this.label13.Size = new System.Drawing.Size(176, 16);
            this.label13.Text = "Default Waypoint Sample Count:";
            // 
            // pnlMapping
            // 
            this.pnlMapping.Controls.Add(this.cmbDistanceUnits);
            this.pnlMapping.Controls.Add(this.label17);
            this.pnlMapping.Controls.Add(this.cmbLatLongFormat);
            this.pnlMapping.Controls.Add(this.label16);
            this.pnlMapping.Controls.Add(this.cmbMapScale);
            this.pnlMapping.Controls.Add(this.label15);
            this.pnlMapping.Location = new System.Drawing.Point(0, 32);
            this.pnlMapping.Size = new System.Drawing.Size(232, 236);
            // 
            // cmbDistanceUnits
            // 
            this.cmbDistanceUnits.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbDistanceUnits.Items.Add("Imperial");
            this.cmbDistanceUnits.Items.Add("Metric");
            this.cmbDistanceUnits.Location = new System.Drawing.Point(112, 64);
            this.cmbDistanceUnits.Size = new System.Drawing.Size(120, 21);
            this.cmbDistanceUnits.SelectedIndexChanged += new System.EventHandler(this.cmbDistanceUnits_SelectedIndexChanged);
            // 
            // label17
            // 
            this.label17.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label17.Location = new System.Drawing.Point(8, 68);
            this.label17.Size = new System.Drawing.Size(104, 16);
            this.label17.Text = "Map Distance Units:";
            // 
            // cmbLatLongFormat
            // 
            this.cmbLatLongFormat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbLatLongFormat.Items.Add("Decimal Degrees");
            this.cmbLatLongFormat.Items.Add("Decimal Minutes");
            this.cmbLatLongFormat.Items.Add("Degrees Minutes Seconds");
            this.cmbLatLongFormat.Location = new System.Drawing.Point(112, 36);
            this.cmbLatLongFormat.Size = new System.Drawing.Size(120, 21);
            // 
            // label16
            // 
            this.label16.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label16.Location = new System.Drawing.Point(8, 40);
            this.label16.Size = new System.Drawing.Size(104, 16);
            this.label16.Text = "Lat/Long Format:";
            // 
            // cmbMapScale
            // 
            this.cmbMapScale.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbMapScale.Location = new System.Drawing.Point(112, 8);
            this.cmbMapScale.Size = new System.Drawing.Size(120, 21);
            // 
            // label15
            // 
            this.label15.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label15.Location = new System.Drawing.Point(8, 12);
            this.label15.Size = new System.Drawing.Size(104, 16);
            this.label15.Text = "Default Map Scale:";
            // 
            // pnlGPS
            // 
            this.pnlGPS.Controls.Add(this.txtPortName);
            this.pnlGPS.Controls.Add(this.cmbPortName);
            this.pnlGPS.Controls.Add(this.radioButton2);
            this.pnlGPS.Controls.Add(this.radExisting);
            this.pnlGPS.Controls.Add(this.cmbBaudRate);
            this.pnlGPS.Controls.Add(this.label19);
            this.pnlGPS.Controls.Add(this.label20);
            this.pnlGPS.Location = new System.Drawing.Point(0, 32);
            this.pnlGPS.Size = new System.Drawing.Size(232, 236);
            // 
            // txtPortName
            // 
            this.txtPortName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtPortName.Location = new System.Drawing.Point(132, 56);
            this.txtPortName.Text = "";
            this.txtPortName.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtPortName.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // cmbPortName
            // 
            this.cmbPortName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbPortName.Location = new System.Drawing.Point(132, 32);
            // 
            // radioButton2
            // 
            this.radioButton2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.radioButton2.Location = new System.Drawing.Point(20, 56);
            this.radioButton2.Size = new System.Drawing.Size(116, 20);
            this.radioButton2.Text = "Other:";
            // 
            // radExisting
            // 
            this.radExisting.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.radExisting.Location = new System.Drawing.Point(20, 32);
            this.radExisting.Size = new System.Drawing.Size(116, 20);
            this.radExisting.Text = "Existing COM Port:";
            this.radExisting.CheckedChanged += new System.EventHandler(this.radExisting_CheckedChanged);
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbBaudRate.Items.Add("110");
            this.cmbBaudRate.Items.Add("300");
            this.cmbBaudRate.Items.Add("600");
            this.cmbBaudRate.Items.Add("1200");
            this.cmbBaudRate.Items.Add("2400");
            this.cmbBaudRate.Items.Add("4800");
            this.cmbBaudRate.Items.Add("9600");
            this.cmbBaudRate.Items.Add("12800");
            this.cmbBaudRate.Items.Add("14400");
            this.cmbBaudRate.Items.Add("19200");
            this.cmbBaudRate.Items.Add("38400");
            this.cmbBaudRate.Items.Add("56000");
            this.cmbBaudRate.Items.Add("57600");
            this.cmbBaudRate.Items.Add("115200");
            this.cmbBaudRate.Items.Add("230400");
            this.cmbBaudRate.Items.Add("256000");
            this.cmbBaudRate.Items.Add("460800");
            this.cmbBaudRate.Items.Add("921600");
            this.cmbBaudRate.Location = new System.Drawing.Point(112, 84);
            this.cmbBaudRate.Size = new System.Drawing.Size(120, 21);
            // 
            // label19
            // 
            this.label19.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label19.Location = new System.Drawing.Point(8, 88);
            this.label19.Size = new System.Drawing.Size(104, 16);
            this.label19.Text = "GPS Baud Rate:";
            // 
            // label20
            // 
            this.label20.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label20.Location = new System.Drawing.Point(8, 12);
            this.label20.Size = new System.Drawing.Size(104, 16);
            this.label20.Text = "GPS Port Name:";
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
            // pnlExport
            // 
            this.pnlExport.Controls.Add(this.pnlWptPSPMore);
            this.pnlExport.Controls.Add(this.pnlWptPSP);
            this.pnlExport.Controls.Add(this.pnlWptMPLMore);
            this.pnlExport.Controls.Add(this.pnlWptMPL);
            this.pnlExport.Controls.Add(this.pnlCachePSPMore);
            this.pnlExport.Controls.Add(this.pnlCachePSP);
            this.pnlExport.Controls.Add(this.pnlCacheMPLMore);
            this.pnlExport.Controls.Add(this.pnlCacheMPL);
            this.pnlExport.Controls.Add(this.pnlWptGPX);
            this.pnlExport.Controls.Add(this.pnlCacheGPX);
            this.pnlExport.Controls.Add(this.pnlWptLOC);
            this.pnlExport.Controls.Add(this.pnlCacheLOC);
            this.pnlExport.Controls.Add(this.pnlWptSHP);
            this.pnlExport.Controls.Add(this.pnlCacheSHP);
            this.pnlExport.Controls.Add(this.pnlCacheText);
            this.pnlExport.Controls.Add(this.pnlWptText);
            this.pnlExport.Controls.Add(this.cmbFormat);
            this.pnlExport.Controls.Add(this.label4);
            this.pnlExport.Location = new System.Drawing.Point(0, 32);
            this.pnlExport.Size = new System.Drawing.Size(240, 236);
            this.pnlExport.Visible = false;
            // 
            // pnlWptPSPMore
            // 
            this.pnlWptPSPMore.Controls.Add(this.btnWptPSPLess);
            this.pnlWptPSPMore.Location = new System.Drawing.Point(4, 28);
            this.pnlWptPSPMore.Size = new System.Drawing.Size(232, 204);
            // 
            // btnWptPSPLess
            // 
            this.btnWptPSPLess.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnWptPSPLess.Location = new System.Drawing.Point(168, 4);
            this.btnWptPSPLess.Size = new System.Drawing.Size(60, 20);
            this.btnWptPSPLess.Text = "More...";
            this.btnWptPSPLess.Click += new System.EventHandler(this.btnLess_Click);
            // 
            // pnlWptPSP
            // 
            this.pnlWptPSP.Controls.Add(this.btnWptPSPMore);
            this.pnlWptPSP.Controls.Add(this.nudWPSPSymbol);
            this.pnlWptPSP.Controls.Add(this.txtWPSPNote);
            this.pnlWptPSP.Controls.Add(this.txtWPSPTitle);
            this.pnlWptPSP.Controls.Add(this.radWPSPMerge);
            this.pnlWptPSP.Controls.Add(this.radWPSPOverwrite);
            this.pnlWptPSP.Controls.Add(this.chkWPSPShow);
            this.pnlWptPSP.Controls.Add(this.label24);
            this.pnlWptPSP.Controls.Add(this.label28);
            this.pnlWptPSP.Controls.Add(this.label29);
            this.pnlWptPSP.Location = new System.Drawing.Point(4, 28);
            this.pnlWptPSP.Size = new System.Drawing.Size(232, 204);
            // 
            // btnWptPSPMore
            // 
            this.btnWptPSPMore.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnWptPSPMore.Location = new System.Drawing.Point(168, 76);
            this.btnWptPSPMore.Size = new System.Drawing.Size(60, 20);
            this.btnWptPSPMore.Text = "More...";
            this.btnWptPSPMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // nudWPSPSymbol
            // 
            this.nudWPSPSymbol.Location = new System.Drawing.Point(168, 52);
            this.nudWPSPSymbol.Maximum = new decimal(new int[] {
                            99,
                            0,
                            0,
                            0});
            this.nudWPSPSymbol.Minimum = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            this.nudWPSPSymbol.Size = new System.Drawing.Size(60, 20);
            this.nudWPSPSymbol.Value = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            // 
            // txtWPSPNote
            // 
            this.txtWPSPNote.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWPSPNote.Location = new System.Drawing.Point(60, 28);
            this.txtWPSPNote.MaxLength = 30002;
            this.txtWPSPNote.Size = new System.Drawing.Size(168, 21);
            this.txtWPSPNote.Text = "textBox3";
            this.txtWPSPNote.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWPSPNote.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // txtWPSPTitle
            // 
            this.txtWPSPTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWPSPTitle.Location = new System.Drawing.Point(60, 4);
            this.txtWPSPTitle.MaxLength = 30002;
            this.txtWPSPTitle.Size = new System.Drawing.Size(168, 21);
            this.txtWPSPTitle.Text = "textBox4";
            this.txtWPSPTitle.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWPSPTitle.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // radWPSPMerge
            // 
            this.radWPSPMerge.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.radWPSPMerge.Location = new System.Drawing.Point(4, 108);
            this.radWPSPMerge.Size = new System.Drawing.Size(144, 20);
            this.radWPSPMerge.Text = "Merge with Existing File";
            // 
            // radWPSPOverwrite
            // 
            this.radWPSPOverwrite.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.radWPSPOverwrite.Location = new System.Drawing.Point(4, 128);
            this.radWPSPOverwrite.Size = new System.Drawing.Size(144, 20);
            this.radWPSPOverwrite.Text = "Overwrite Existing File";
            // 
            // chkWPSPShow
            // 
            this.chkWPSPShow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkWPSPShow.Location = new System.Drawing.Point(4, 80);
            this.chkWPSPShow.Size = new System.Drawing.Size(124, 20);
            this.chkWPSPShow.Text = "Show Note in Label";
            // 
            // label24
            // 
            this.label24.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label24.Location = new System.Drawing.Point(4, 56);
            this.label24.Size = new System.Drawing.Size(72, 16);
            this.label24.Text = "Symbol:";
            // 
            // label28
            // 
            this.label28.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label28.Location = new System.Drawing.Point(4, 32);
            this.label28.Size = new System.Drawing.Size(72, 16);
            this.label28.Text = "Note:";
            // 
            // label29
            // 
            this.label29.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label29.Location = new System.Drawing.Point(4, 8);
            this.label29.Size = new System.Drawing.Size(72, 16);
            this.label29.Text = "Title:";
            // 
            // pnlWptMPLMore
            // 
            this.pnlWptMPLMore.Controls.Add(this.btnWptMPLLess);
            this.pnlWptMPLMore.Location = new System.Drawing.Point(4, 28);
            this.pnlWptMPLMore.Size = new System.Drawing.Size(232, 204);
            // 
            // btnWptMPLLess
            // 
            this.btnWptMPLLess.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnWptMPLLess.Location = new System.Drawing.Point(168, 52);
            this.btnWptMPLLess.Size = new System.Drawing.Size(60, 20);
            this.btnWptMPLLess.Text = "More...";
            this.btnWptMPLLess.Click += new System.EventHandler(this.btnLess_Click);
            // 
            // pnlWptMPL
            // 
            this.pnlWptMPL.Controls.Add(this.btnWptMPLMore);
            this.pnlWptMPL.Controls.Add(this.txtWMPLNote3);
            this.pnlWptMPL.Controls.Add(this.lblWMPLNote3);
            this.pnlWptMPL.Controls.Add(this.txtWMPLNote2);
            this.pnlWptMPL.Controls.Add(this.label36);
            this.pnlWptMPL.Controls.Add(this.txtWMPLNote1);
            this.pnlWptMPL.Controls.Add(this.label37);
            this.pnlWptMPL.Controls.Add(this.nudWMPLSymbol);
            this.pnlWptMPL.Controls.Add(this.txtWMPLCategory);
            this.pnlWptMPL.Controls.Add(this.txtWMPLTitle);
            this.pnlWptMPL.Controls.Add(this.chkWMPLShow);
            this.pnlWptMPL.Controls.Add(this.lblWMPLSymbol);
            this.pnlWptMPL.Controls.Add(this.label39);
            this.pnlWptMPL.Controls.Add(this.label40);
            this.pnlWptMPL.Location = new System.Drawing.Point(4, 28);
            this.pnlWptMPL.Size = new System.Drawing.Size(232, 204);
            // 
            // btnWptMPLMore
            // 
            this.btnWptMPLMore.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnWptMPLMore.Location = new System.Drawing.Point(168, 100);
            this.btnWptMPLMore.Size = new System.Drawing.Size(60, 20);
            this.btnWptMPLMore.Text = "More...";
            this.btnWptMPLMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // txtWMPLNote3
            // 
            this.txtWMPLNote3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWMPLNote3.Location = new System.Drawing.Point(68, 100);
            this.txtWMPLNote3.MaxLength = 30002;
            this.txtWMPLNote3.Size = new System.Drawing.Size(160, 21);
            this.txtWMPLNote3.Text = "textBox10";
            this.txtWMPLNote3.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWMPLNote3.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // lblWMPLNote3
            // 
            this.lblWMPLNote3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblWMPLNote3.Location = new System.Drawing.Point(4, 104);
            this.lblWMPLNote3.Size = new System.Drawing.Size(72, 16);
            this.lblWMPLNote3.Text = "Note Line 3:";
            // 
            // txtWMPLNote2
            // 
            this.txtWMPLNote2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWMPLNote2.Location = new System.Drawing.Point(68, 76);
            this.txtWMPLNote2.MaxLength = 30002;
            this.txtWMPLNote2.Size = new System.Drawing.Size(160, 21);
            this.txtWMPLNote2.Text = "textBox11";
            this.txtWMPLNote2.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWMPLNote2.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label36
            // 
            this.label36.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label36.Location = new System.Drawing.Point(4, 80);
            this.label36.Size = new System.Drawing.Size(72, 16);
            this.label36.Text = "Note Line 2:";
            // 
            // txtWMPLNote1
            // 
            this.txtWMPLNote1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWMPLNote1.Location = new System.Drawing.Point(68, 52);
            this.txtWMPLNote1.MaxLength = 30002;
            this.txtWMPLNote1.Size = new System.Drawing.Size(160, 21);
            this.txtWMPLNote1.Text = "textBox12";
            this.txtWMPLNote1.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWMPLNote1.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label37
            // 
            this.label37.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label37.Location = new System.Drawing.Point(4, 56);
            this.label37.Size = new System.Drawing.Size(72, 16);
            this.label37.Text = "Note Line 1:";
            // 
            // nudWMPLSymbol
            // 
            this.nudWMPLSymbol.Location = new System.Drawing.Point(176, 124);
            this.nudWMPLSymbol.Maximum = new decimal(new int[] {
                            99,
                            0,
                            0,
                            0});
            this.nudWMPLSymbol.Minimum = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            this.nudWMPLSymbol.Size = new System.Drawing.Size(52, 20);
            this.nudWMPLSymbol.Value = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            // 
            // txtWMPLCategory
            // 
            this.txtWMPLCategory.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWMPLCategory.Location = new System.Drawing.Point(68, 28);
            this.txtWMPLCategory.MaxLength = 30002;
            this.txtWMPLCategory.Size = new System.Drawing.Size(160, 21);
            this.txtWMPLCategory.Text = "textBox13";
            this.txtWMPLCategory.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWMPLCategory.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // txtWMPLTitle
            // 
            this.txtWMPLTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWMPLTitle.Location = new System.Drawing.Point(68, 4);
            this.txtWMPLTitle.MaxLength = 30002;
            this.txtWMPLTitle.Size = new System.Drawing.Size(160, 21);
            this.txtWMPLTitle.Text = "textBox14";
            this.txtWMPLTitle.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWMPLTitle.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // chkWMPLShow
            // 
            this.chkWMPLShow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkWMPLShow.Location = new System.Drawing.Point(4, 152);
            this.chkWMPLShow.Size = new System.Drawing.Size(124, 20);
            this.chkWMPLShow.Text = "Always Show";
            // 
            // lblWMPLSymbol
            // 
            this.lblWMPLSymbol.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblWMPLSymbol.Location = new System.Drawing.Point(4, 128);
            this.lblWMPLSymbol.Size = new System.Drawing.Size(72, 16);
            this.lblWMPLSymbol.Text = "Symbol:";
            // 
            // label39
            // 
            this.label39.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label39.Location = new System.Drawing.Point(4, 32);
            this.label39.Size = new System.Drawing.Size(72, 16);
            this.label39.Text = "Category:";
            // 
            // label40
            // 
            this.label40.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label40.Location = new System.Drawing.Point(4, 8);
            this.label40.Size = new System.Drawing.Size(72, 16);
            this.label40.Text = "Title:";
            // 
            // pnlCachePSPMore
            // 
            this.pnlCachePSPMore.Controls.Add(this.btnCachePSPLess);
            this.pnlCachePSPMore.Location = new System.Drawing.Point(4, 28);
            this.pnlCachePSPMore.Size = new System.Drawing.Size(232, 204);
            // 
            // btnCachePSPLess
            // 
            this.btnCachePSPLess.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnCachePSPLess.Location = new System.Drawing.Point(168, 4);
            this.btnCachePSPLess.Size = new System.Drawing.Size(60, 20);
            this.btnCachePSPLess.Text = "More...";
            this.btnCachePSPLess.Click += new System.EventHandler(this.btnLess_Click);
            // 
            // pnlCachePSP
            // 
            this.pnlCachePSP.Controls.Add(this.btnCachePSPMore);
            this.pnlCachePSP.Controls.Add(this.cmbCPSPSymbol);
            this.pnlCachePSP.Controls.Add(this.nudCPSPSymbol);
            this.pnlCachePSP.Controls.Add(this.txtCPSPNote);
            this.pnlCachePSP.Controls.Add(this.txtCPSPTitle);
            this.pnlCachePSP.Controls.Add(this.radCPSPMerge);
            this.pnlCachePSP.Controls.Add(this.radCPSPOverwrite);
            this.pnlCachePSP.Controls.Add(this.chkCPSPShow);
            this.pnlCachePSP.Controls.Add(this.label23);
            this.pnlCachePSP.Controls.Add(this.label22);
            this.pnlCachePSP.Controls.Add(this.label21);
            this.pnlCachePSP.Location = new System.Drawing.Point(4, 28);
            this.pnlCachePSP.Size = new System.Drawing.Size(232, 204);
            // 
            // btnCachePSPMore
            // 
            this.btnCachePSPMore.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnCachePSPMore.Location = new System.Drawing.Point(168, 80);
            this.btnCachePSPMore.Size = new System.Drawing.Size(60, 20);
            this.btnCachePSPMore.Text = "More...";
            this.btnCachePSPMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // cmbCPSPSymbol
            // 
            this.cmbCPSPSymbol.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbCPSPSymbol.Items.Add("Normal");
            this.cmbCPSPSymbol.Items.Add("Found");
            this.cmbCPSPSymbol.Items.Add("DNF");
            this.cmbCPSPSymbol.Items.Add("Unavailable");
            this.cmbCPSPSymbol.Items.Add("Travelbugs");
            this.cmbCPSPSymbol.Location = new System.Drawing.Point(60, 52);
            this.cmbCPSPSymbol.Size = new System.Drawing.Size(104, 21);
            this.cmbCPSPSymbol.SelectedIndexChanged += new System.EventHandler(this.cmbCPSPSymbol_SelectedIndexChanged);
            // 
            // nudCPSPSymbol
            // 
            this.nudCPSPSymbol.Location = new System.Drawing.Point(168, 52);
            this.nudCPSPSymbol.Maximum = new decimal(new int[] {
                            99,
                            0,
                            0,
                            0});
            this.nudCPSPSymbol.Minimum = new decimal(new int[] {
                            1,
                            0,
                            0,
                            -2147483648});
            this.nudCPSPSymbol.Size = new System.Drawing.Size(60, 20);
            this.nudCPSPSymbol.Value = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            this.nudCPSPSymbol.ValueChanged += new System.EventHandler(this.nudCPSPSymbol_ValueChanged);
            // 
            // txtCPSPNote
            // 
            this.txtCPSPNote.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCPSPNote.Location = new System.Drawing.Point(60, 28);
            this.txtCPSPNote.MaxLength = 30001;
            this.txtCPSPNote.Size = new System.Drawing.Size(168, 21);
            this.txtCPSPNote.Text = "textBox2";
            this.txtCPSPNote.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCPSPNote.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // txtCPSPTitle
            // 
            this.txtCPSPTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCPSPTitle.Location = new System.Drawing.Point(60, 4);
            this.txtCPSPTitle.MaxLength = 30001;
            this.txtCPSPTitle.Size = new System.Drawing.Size(168, 21);
            this.txtCPSPTitle.Text = "textBox1";
            this.txtCPSPTitle.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCPSPTitle.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // radCPSPMerge
            // 
            this.radCPSPMerge.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.radCPSPMerge.Location = new System.Drawing.Point(4, 108);
            this.radCPSPMerge.Size = new System.Drawing.Size(144, 20);
            this.radCPSPMerge.Text = "Merge with Existing File";
            // 
            // radCPSPOverwrite
            // 
            this.radCPSPOverwrite.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.radCPSPOverwrite.Location = new System.Drawing.Point(4, 128);
            this.radCPSPOverwrite.Size = new System.Drawing.Size(144, 20);
            this.radCPSPOverwrite.Text = "Overwrite Existing File";
            // 
            // chkCPSPShow
            // 
            this.chkCPSPShow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkCPSPShow.Location = new System.Drawing.Point(4, 80);
            this.chkCPSPShow.Size = new System.Drawing.Size(124, 20);
            this.chkCPSPShow.Text = "Show Note in Label";
            // 
            // label23
            // 
            this.label23.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label23.Location = new System.Drawing.Point(4, 56);
            this.label23.Size = new System.Drawing.Size(72, 16);
            this.label23.Text = "Symbol:";
            // 
            // label22
            // 
            this.label22.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label22.Location = new System.Drawing.Point(4, 32);
            this.label22.Size = new System.Drawing.Size(72, 16);
            this.label22.Text = "Note:";
            // 
            // label21
            // 
            this.label21.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label21.Location = new System.Drawing.Point(4, 8);
            this.label21.Size = new System.Drawing.Size(72, 16);
            this.label21.Text = "Title:";
            // 
            // pnlCacheMPLMore
            // 
            this.pnlCacheMPLMore.Controls.Add(this.btnCacheMPLLess);
            this.pnlCacheMPLMore.Location = new System.Drawing.Point(4, 28);
            this.pnlCacheMPLMore.Size = new System.Drawing.Size(232, 204);
            // 
            // btnCacheMPLLess
            // 
            this.btnCacheMPLLess.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnCacheMPLLess.Location = new System.Drawing.Point(168, 52);
            this.btnCacheMPLLess.Size = new System.Drawing.Size(60, 20);
            this.btnCacheMPLLess.Text = "More...";
            this.btnCacheMPLLess.Click += new System.EventHandler(this.btnLess_Click);
            // 
            // pnlCacheMPL
            // 
            this.pnlCacheMPL.Controls.Add(this.btnCacheMPLMore);
            this.pnlCacheMPL.Controls.Add(this.cmbCMPLSymbol);
            this.pnlCacheMPL.Controls.Add(this.txtCMPLNote3);
            this.pnlCacheMPL.Controls.Add(this.lblCMPLNote3);
            this.pnlCacheMPL.Controls.Add(this.txtCMPLNote2);
            this.pnlCacheMPL.Controls.Add(this.label34);
            this.pnlCacheMPL.Controls.Add(this.txtCMPLNote1);
            this.pnlCacheMPL.Controls.Add(this.label25);
            this.pnlCacheMPL.Controls.Add(this.nudCMPLSymbol);
            this.pnlCacheMPL.Controls.Add(this.txtCMPLCategory);
            this.pnlCacheMPL.Controls.Add(this.txtCMPLTitle);
            this.pnlCacheMPL.Controls.Add(this.chkCMPLShow);
            this.pnlCacheMPL.Controls.Add(this.lblCMPLSymbol);
            this.pnlCacheMPL.Controls.Add(this.label31);
            this.pnlCacheMPL.Controls.Add(this.label32);
            this.pnlCacheMPL.Location = new System.Drawing.Point(4, 28);
            this.pnlCacheMPL.Size = new System.Drawing.Size(232, 204);
            // 
            // btnCacheMPLMore
            // 
            this.btnCacheMPLMore.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnCacheMPLMore.Location = new System.Drawing.Point(168, 100);
            this.btnCacheMPLMore.Size = new System.Drawing.Size(60, 20);
            this.btnCacheMPLMore.Text = "More...";
            this.btnCacheMPLMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // cmbCMPLSymbol
            // 
            this.cmbCMPLSymbol.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbCMPLSymbol.Items.Add("Normal");
            this.cmbCMPLSymbol.Items.Add("Found");
            this.cmbCMPLSymbol.Items.Add("DNF");
            this.cmbCMPLSymbol.Items.Add("Unavailable");
            this.cmbCMPLSymbol.Items.Add("Travelbugs");
            this.cmbCMPLSymbol.Location = new System.Drawing.Point(68, 124);
            this.cmbCMPLSymbol.Size = new System.Drawing.Size(104, 21);
            this.cmbCMPLSymbol.SelectedIndexChanged += new System.EventHandler(this.cmbCMPLSymbol_SelectedIndexChanged);
            // 
            // txtCMPLNote3
            // 
            this.txtCMPLNote3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCMPLNote3.Location = new System.Drawing.Point(68, 100);
            this.txtCMPLNote3.MaxLength = 30001;
            this.txtCMPLNote3.Size = new System.Drawing.Size(160, 21);
            this.txtCMPLNote3.Text = "textBox8";
            this.txtCMPLNote3.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCMPLNote3.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // lblCMPLNote3
            // 
            this.lblCMPLNote3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblCMPLNote3.Location = new System.Drawing.Point(4, 104);
            this.lblCMPLNote3.Size = new System.Drawing.Size(72, 16);
            this.lblCMPLNote3.Text = "Note Line 3:";
            // 
            // txtCMPLNote2
            // 
            this.txtCMPLNote2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCMPLNote2.Location = new System.Drawing.Point(68, 76);
            this.txtCMPLNote2.MaxLength = 30001;
            this.txtCMPLNote2.Size = new System.Drawing.Size(160, 21);
            this.txtCMPLNote2.Text = "textBox9";
            this.txtCMPLNote2.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCMPLNote2.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label34
            // 
            this.label34.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label34.Location = new System.Drawing.Point(4, 80);
            this.label34.Size = new System.Drawing.Size(72, 16);
            this.label34.Text = "Note Line 2:";
            // 
            // txtCMPLNote1
            // 
            this.txtCMPLNote1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCMPLNote1.Location = new System.Drawing.Point(68, 52);
            this.txtCMPLNote1.MaxLength = 30001;
            this.txtCMPLNote1.Size = new System.Drawing.Size(160, 21);
            this.txtCMPLNote1.Text = "textBox7";
            this.txtCMPLNote1.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCMPLNote1.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label25
            // 
            this.label25.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label25.Location = new System.Drawing.Point(4, 56);
            this.label25.Size = new System.Drawing.Size(72, 16);
            this.label25.Text = "Note Line 1:";
            // 
            // nudCMPLSymbol
            // 
            this.nudCMPLSymbol.Location = new System.Drawing.Point(176, 124);
            this.nudCMPLSymbol.Maximum = new decimal(new int[] {
                            99,
                            0,
                            0,
                            0});
            this.nudCMPLSymbol.Minimum = new decimal(new int[] {
                            1,
                            0,
                            0,
                            -2147483648});
            this.nudCMPLSymbol.Size = new System.Drawing.Size(52, 20);
            this.nudCMPLSymbol.Value = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            this.nudCMPLSymbol.ValueChanged += new System.EventHandler(this.nudCMPLSymbol_ValueChanged);
            // 
            // txtCMPLCategory
            // 
            this.txtCMPLCategory.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCMPLCategory.Location = new System.Drawing.Point(68, 28);
            this.txtCMPLCategory.MaxLength = 30001;
            this.txtCMPLCategory.Size = new System.Drawing.Size(160, 21);
            this.txtCMPLCategory.Text = "textBox5";
            this.txtCMPLCategory.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCMPLCategory.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // txtCMPLTitle
            // 
            this.txtCMPLTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCMPLTitle.Location = new System.Drawing.Point(68, 4);
            this.txtCMPLTitle.MaxLength = 30001;
            this.txtCMPLTitle.Size = new System.Drawing.Size(160, 21);
            this.txtCMPLTitle.Text = "textBox6";
            this.txtCMPLTitle.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCMPLTitle.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // chkCMPLShow
            // 
            this.chkCMPLShow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkCMPLShow.Location = new System.Drawing.Point(4, 152);
            this.chkCMPLShow.Size = new System.Drawing.Size(124, 20);
            this.chkCMPLShow.Text = "Always Show";
            // 
            // lblCMPLSymbol
            // 
            this.lblCMPLSymbol.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.lblCMPLSymbol.Location = new System.Drawing.Point(4, 128);
            this.lblCMPLSymbol.Size = new System.Drawing.Size(72, 16);
            this.lblCMPLSymbol.Text = "Symbol:";
            // 
            // label31
            // 
            this.label31.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label31.Location = new System.Drawing.Point(4, 32);
            this.label31.Size = new System.Drawing.Size(72, 16);
            this.label31.Text = "Category:";
            // 
            // label32
            // 
            this.label32.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label32.Location = new System.Drawing.Point(4, 8);
            this.label32.Size = new System.Drawing.Size(72, 16);
            this.label32.Text = "Title:";
            // 
            // pnlWptGPX
            // 
            this.pnlWptGPX.Controls.Add(this.txtWGPXDesc);
            this.pnlWptGPX.Controls.Add(this.label58);
            this.pnlWptGPX.Controls.Add(this.txtWGPXCmt);
            this.pnlWptGPX.Controls.Add(this.label59);
            this.pnlWptGPX.Controls.Add(this.txtWGPXType);
            this.pnlWptGPX.Controls.Add(this.txtWGPXName);
            this.pnlWptGPX.Controls.Add(this.label61);
            this.pnlWptGPX.Controls.Add(this.label62);
            this.pnlWptGPX.Location = new System.Drawing.Point(4, 28);
            this.pnlWptGPX.Size = new System.Drawing.Size(232, 204);
            // 
            // txtWGPXDesc
            // 
            this.txtWGPXDesc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWGPXDesc.Location = new System.Drawing.Point(68, 76);
            this.txtWGPXDesc.MaxLength = 30002;
            this.txtWGPXDesc.Size = new System.Drawing.Size(160, 21);
            this.txtWGPXDesc.Text = "textBox11";
            // 
            // label58
            // 
            this.label58.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label58.Location = new System.Drawing.Point(4, 80);
            this.label58.Size = new System.Drawing.Size(72, 16);
            this.label58.Text = "Description:";
            // 
            // txtWGPXCmt
            // 
            this.txtWGPXCmt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWGPXCmt.Location = new System.Drawing.Point(68, 52);
            this.txtWGPXCmt.MaxLength = 30002;
            this.txtWGPXCmt.Size = new System.Drawing.Size(160, 21);
            this.txtWGPXCmt.Text = "textBox12";
            // 
            // label59
            // 
            this.label59.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label59.Location = new System.Drawing.Point(4, 56);
            this.label59.Size = new System.Drawing.Size(72, 16);
            this.label59.Text = "Comment:";
            // 
            // txtWGPXType
            // 
            this.txtWGPXType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWGPXType.Location = new System.Drawing.Point(68, 28);
            this.txtWGPXType.MaxLength = 30002;
            this.txtWGPXType.Size = new System.Drawing.Size(160, 21);
            this.txtWGPXType.Text = "textBox13";
            // 
            // txtWGPXName
            // 
            this.txtWGPXName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWGPXName.Location = new System.Drawing.Point(68, 4);
            this.txtWGPXName.MaxLength = 30002;
            this.txtWGPXName.Size = new System.Drawing.Size(160, 21);
            this.txtWGPXName.Text = "textBox14";
            // 
            // label61
            // 
            this.label61.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label61.Location = new System.Drawing.Point(4, 32);
            this.label61.Size = new System.Drawing.Size(72, 16);
            this.label61.Text = "Type:";
            // 
            // label62
            // 
            this.label62.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label62.Location = new System.Drawing.Point(4, 8);
            this.label62.Size = new System.Drawing.Size(72, 16);
            this.label62.Text = "Name:";
            // 
            // pnlCacheGPX
            // 
            this.pnlCacheGPX.Controls.Add(this.txtCGPXDesc);
            this.pnlCacheGPX.Controls.Add(this.label52);
            this.pnlCacheGPX.Controls.Add(this.txtCGPXCmt);
            this.pnlCacheGPX.Controls.Add(this.label53);
            this.pnlCacheGPX.Controls.Add(this.txtCGPXType);
            this.pnlCacheGPX.Controls.Add(this.txtCGPXName);
            this.pnlCacheGPX.Controls.Add(this.label55);
            this.pnlCacheGPX.Controls.Add(this.label56);
            this.pnlCacheGPX.Location = new System.Drawing.Point(4, 28);
            this.pnlCacheGPX.Size = new System.Drawing.Size(232, 204);
            // 
            // txtCGPXDesc
            // 
            this.txtCGPXDesc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCGPXDesc.Location = new System.Drawing.Point(68, 76);
            this.txtCGPXDesc.MaxLength = 30002;
            this.txtCGPXDesc.Size = new System.Drawing.Size(160, 21);
            this.txtCGPXDesc.Text = "textBox11";
            // 
            // label52
            // 
            this.label52.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label52.Location = new System.Drawing.Point(4, 80);
            this.label52.Size = new System.Drawing.Size(72, 16);
            this.label52.Text = "Description:";
            // 
            // txtCGPXCmt
            // 
            this.txtCGPXCmt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCGPXCmt.Location = new System.Drawing.Point(68, 52);
            this.txtCGPXCmt.MaxLength = 30002;
            this.txtCGPXCmt.Size = new System.Drawing.Size(160, 21);
            this.txtCGPXCmt.Text = "textBox12";
            // 
            // label53
            // 
            this.label53.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label53.Location = new System.Drawing.Point(4, 56);
            this.label53.Size = new System.Drawing.Size(72, 16);
            this.label53.Text = "Comment:";
            // 
            // txtCGPXType
            // 
            this.txtCGPXType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCGPXType.Location = new System.Drawing.Point(68, 28);
            this.txtCGPXType.MaxLength = 30002;
            this.txtCGPXType.Size = new System.Drawing.Size(160, 21);
            this.txtCGPXType.Text = "textBox13";
            // 
            // txtCGPXName
            // 
            this.txtCGPXName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCGPXName.Location = new System.Drawing.Point(68, 4);
            this.txtCGPXName.MaxLength = 30002;
            this.txtCGPXName.Size = new System.Drawing.Size(160, 21);
            this.txtCGPXName.Text = "textBox14";
            // 
            // label55
            // 
            this.label55.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label55.Location = new System.Drawing.Point(4, 32);
            this.label55.Size = new System.Drawing.Size(72, 16);
            this.label55.Text = "Type:";
            // 
            // label56
            // 
            this.label56.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label56.Location = new System.Drawing.Point(4, 8);
            this.label56.Size = new System.Drawing.Size(72, 16);
            this.label56.Text = "Name:";
            // 
            // pnlWptLOC
            // 
            this.pnlWptLOC.Controls.Add(this.txtWLOCLink);
            this.pnlWptLOC.Controls.Add(this.label48);
            this.pnlWptLOC.Controls.Add(this.txtWLOCText);
            this.pnlWptLOC.Controls.Add(this.label46);
            this.pnlWptLOC.Controls.Add(this.txtWLOCType);
            this.pnlWptLOC.Controls.Add(this.label45);
            this.pnlWptLOC.Controls.Add(this.txtWLOCName);
            this.pnlWptLOC.Controls.Add(this.label9);
            this.pnlWptLOC.Location = new System.Drawing.Point(4, 28);
            this.pnlWptLOC.Size = new System.Drawing.Size(232, 204);
            // 
            // txtWLOCLink
            // 
            this.txtWLOCLink.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWLOCLink.Location = new System.Drawing.Point(64, 76);
            this.txtWLOCLink.MaxLength = 30002;
            this.txtWLOCLink.Size = new System.Drawing.Size(164, 21);
            this.txtWLOCLink.Text = "Waypoint";
            this.txtWLOCLink.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWLOCLink.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label48
            // 
            this.label48.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label48.Location = new System.Drawing.Point(4, 80);
            this.label48.Size = new System.Drawing.Size(92, 16);
            this.label48.Text = "Link:";
            // 
            // txtWLOCText
            // 
            this.txtWLOCText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWLOCText.Location = new System.Drawing.Point(64, 52);
            this.txtWLOCText.MaxLength = 30002;
            this.txtWLOCText.Size = new System.Drawing.Size(164, 21);
            this.txtWLOCText.Text = "Waypoint";
            this.txtWLOCText.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWLOCText.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label46
            // 
            this.label46.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label46.Location = new System.Drawing.Point(4, 56);
            this.label46.Size = new System.Drawing.Size(92, 16);
            this.label46.Text = "Link Text:";
            // 
            // txtWLOCType
            // 
            this.txtWLOCType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWLOCType.Location = new System.Drawing.Point(64, 28);
            this.txtWLOCType.MaxLength = 30002;
            this.txtWLOCType.Size = new System.Drawing.Size(164, 21);
            this.txtWLOCType.Text = "Waypoint";
            this.txtWLOCType.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWLOCType.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label45
            // 
            this.label45.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label45.Location = new System.Drawing.Point(4, 32);
            this.label45.Size = new System.Drawing.Size(92, 16);
            this.label45.Text = "Type:";
            // 
            // txtWLOCName
            // 
            this.txtWLOCName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtWLOCName.Location = new System.Drawing.Point(64, 4);
            this.txtWLOCName.MaxLength = 30002;
            this.txtWLOCName.Size = new System.Drawing.Size(164, 21);
            this.txtWLOCName.Text = "Waypoint";
            this.txtWLOCName.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtWLOCName.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label9.Location = new System.Drawing.Point(4, 8);
            this.label9.Size = new System.Drawing.Size(92, 16);
            this.label9.Text = "Name:";
            // 
            // pnlCacheLOC
            // 
            this.pnlCacheLOC.Controls.Add(this.txtCLOCLink);
            this.pnlCacheLOC.Controls.Add(this.label50);
            this.pnlCacheLOC.Controls.Add(this.txtCLOCText);
            this.pnlCacheLOC.Controls.Add(this.label47);
            this.pnlCacheLOC.Controls.Add(this.txtCLOCName);
            this.pnlCacheLOC.Controls.Add(this.label49);
            this.pnlCacheLOC.Controls.Add(this.txtCLOCType);
            this.pnlCacheLOC.Controls.Add(this.label10);
            this.pnlCacheLOC.Location = new System.Drawing.Point(4, 28);
            this.pnlCacheLOC.Size = new System.Drawing.Size(232, 204);
            // 
            // txtCLOCLink
            // 
            this.txtCLOCLink.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCLOCLink.Location = new System.Drawing.Point(64, 76);
            this.txtCLOCLink.MaxLength = 30001;
            this.txtCLOCLink.Size = new System.Drawing.Size(164, 21);
            this.txtCLOCLink.Text = "Waypoint";
            this.txtCLOCLink.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCLOCLink.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label50
            // 
            this.label50.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label50.Location = new System.Drawing.Point(4, 80);
            this.label50.Size = new System.Drawing.Size(92, 16);
            this.label50.Text = "Link:";
            // 
            // txtCLOCText
            // 
            this.txtCLOCText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCLOCText.Location = new System.Drawing.Point(64, 52);
            this.txtCLOCText.MaxLength = 30001;
            this.txtCLOCText.Size = new System.Drawing.Size(164, 21);
            this.txtCLOCText.Text = "Waypoint";
            this.txtCLOCText.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCLOCText.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label47
            // 
            this.label47.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label47.Location = new System.Drawing.Point(4, 56);
            this.label47.Size = new System.Drawing.Size(92, 16);
            this.label47.Text = "Link Text:";
            // 
            // txtCLOCName
            // 
            this.txtCLOCName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCLOCName.Location = new System.Drawing.Point(64, 4);
            this.txtCLOCName.MaxLength = 30001;
            this.txtCLOCName.Size = new System.Drawing.Size(164, 21);
            this.txtCLOCName.Text = "Waypoint";
            this.txtCLOCName.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCLOCName.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label49
            // 
            this.label49.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label49.Location = new System.Drawing.Point(4, 8);
            this.label49.Size = new System.Drawing.Size(92, 16);
            this.label49.Text = "Name:";
            // 
            // txtCLOCType
            // 
            this.txtCLOCType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCLOCType.Location = new System.Drawing.Point(64, 28);
            this.txtCLOCType.MaxLength = 30001;
            this.txtCLOCType.Size = new System.Drawing.Size(164, 21);
            this.txtCLOCType.Text = "Geocache ([TYPE])";
            this.txtCLOCType.LostFocus += new System.EventHandler(this.DisableIpOnLeave);
            this.txtCLOCType.GotFocus += new System.EventHandler(this.EnableIpOnEnter);
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label10.Location = new System.Drawing.Point(4, 32);
            this.label10.Size = new System.Drawing.Size(92, 16);
            this.label10.Text = "Type:";
            // 
            // pnlWptSHP
            // 
            this.pnlWptSHP.Controls.Add(this.label43);
            this.pnlWptSHP.Controls.Add(this.lvWSHPFields);
            this.pnlWptSHP.Location = new System.Drawing.Point(4, 28);
            this.pnlWptSHP.Size = new System.Drawing.Size(232, 204);
            // 
            // label43
            // 
            this.label43.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label43.Location = new System.Drawing.Point(4, 4);
            this.label43.Size = new System.Drawing.Size(220, 16);
            this.label43.Text = "Items included in the output:";
            // 
            // lvWSHPFields
            // 
            this.lvWSHPFields.CheckBoxes = true;
            this.lvWSHPFields.Columns.Add(this.columnHeader2);
            this.lvWSHPFields.FullRowSelect = true;
            this.lvWSHPFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvWSHPFields.Location = new System.Drawing.Point(4, 20);
            this.lvWSHPFields.Size = new System.Drawing.Size(224, 180);
            this.lvWSHPFields.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Name";
            this.columnHeader2.Width = 220;
            // 
            // pnlCacheSHP
            // 
            this.pnlCacheSHP.Controls.Add(this.label42);
            this.pnlCacheSHP.Controls.Add(this.lvCSHPFields);
            this.pnlCacheSHP.Location = new System.Drawing.Point(4, 28);
            this.pnlCacheSHP.Size = new System.Drawing.Size(232, 204);
            // 
            // label42
            // 
            this.label42.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label42.Location = new System.Drawing.Point(4, 4);
            this.label42.Size = new System.Drawing.Size(220, 16);
            this.label42.Text = "Items included in the output:";
            // 
            // lvCSHPFields
            // 
            this.lvCSHPFields.CheckBoxes = true;
            this.lvCSHPFields.Columns.Add(this.columnHeader1);
            this.lvCSHPFields.FullRowSelect = true;
            this.lvCSHPFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvCSHPFields.Location = new System.Drawing.Point(4, 20);
            this.lvCSHPFields.Size = new System.Drawing.Size(224, 180);
            this.lvCSHPFields.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 220;
            // 
            // pnlCacheText
            // 
            this.pnlCacheText.Controls.Add(this.label41);
            this.pnlCacheText.Controls.Add(this.lvCTXTFields);
            this.pnlCacheText.Location = new System.Drawing.Point(4, 28);
            this.pnlCacheText.Size = new System.Drawing.Size(232, 204);
            // 
            // label41
            // 
            this.label41.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label41.Location = new System.Drawing.Point(4, 4);
            this.label41.Size = new System.Drawing.Size(220, 16);
            this.label41.Text = "Items included in the output:";
            // 
            // lvCTXTFields
            // 
            this.lvCTXTFields.CheckBoxes = true;
            this.lvCTXTFields.Columns.Add(this.clmName);
            this.lvCTXTFields.FullRowSelect = true;
            this.lvCTXTFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvCTXTFields.Location = new System.Drawing.Point(4, 20);
            this.lvCTXTFields.Size = new System.Drawing.Size(224, 180);
            this.lvCTXTFields.View = System.Windows.Forms.View.Details;
            // 
            // clmName
            // 
            this.clmName.Text = "Name";
            this.clmName.Width = 220;
            // 
            // pnlWptText
            // 
            this.pnlWptText.Controls.Add(this.label44);
            this.pnlWptText.Controls.Add(this.lvWTXTFields);
            this.pnlWptText.Location = new System.Drawing.Point(4, 28);
            this.pnlWptText.Size = new System.Drawing.Size(232, 204);
            // 
            // label44
            // 
            this.label44.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label44.Location = new System.Drawing.Point(4, 4);
            this.label44.Size = new System.Drawing.Size(220, 16);
            this.label44.Text = "Items included in the output:";
            // 
            // lvWTXTFields
            // 
            this.lvWTXTFields.CheckBoxes = true;
            this.lvWTXTFields.Columns.Add(this.columnHeader3);
            this.lvWTXTFields.FullRowSelect = true;
            this.lvWTXTFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvWTXTFields.Location = new System.Drawing.Point(4, 20);
            this.lvWTXTFields.Size = new System.Drawing.Size(224, 180);
            this.lvWTXTFields.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Name";
            this.columnHeader3.Width = 220;
            // 
            // cmbFormat
            // 
            this.cmbFormat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.cmbFormat.Items.Add("Cache: LOC");
            this.cmbFormat.Items.Add("Cache: GPX");
            this.cmbFormat.Items.Add("Cache: Streets & Trips");
            this.cmbFormat.Items.Add("Cache: Mapopolis");
            this.cmbFormat.Items.Add("Cache: Text");
            this.cmbFormat.Items.Add("Cache: Shapefile");
            this.cmbFormat.Items.Add("Waypoint: LOC");
            this.cmbFormat.Items.Add("Waypoint: GPX");
            this.cmbFormat.Items.Add("Waypoint: Streets & Trips");
            this.cmbFormat.Items.Add("Waypoint: Mapopolis");
            this.cmbFormat.Items.Add("Waypoint: Text");
            this.cmbFormat.Items.Add("Waypoint: Shapefile");
            this.cmbFormat.Location = new System.Drawing.Point(92, 4);
            this.cmbFormat.Size = new System.Drawing.Size(140, 21);
            this.cmbFormat.SelectedIndexChanged += new System.EventHandler(this.cmbFormat_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(8, 8);
            this.label4.Size = new System.Drawing.Size(108, 16);
            this.label4.Text = "Export Format:";
            // 
            // pnlSound
            // 
            this.pnlSound.Controls.Add(this.chkTrackSample);
            this.pnlSound.Controls.Add(this.chkWaypointSample);
            this.pnlSound.Controls.Add(this.chkGPSSignal);
            this.pnlSound.Controls.Add(this.chkFixLost);
            this.pnlSound.Controls.Add(this.chkFixFound);
            this.pnlSound.Controls.Add(this.label18);
            this.pnlSound.Location = new System.Drawing.Point(0, 32);
            this.pnlSound.Size = new System.Drawing.Size(232, 236);
            // 
            // chkTrackSample
            // 
            this.chkTrackSample.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkTrackSample.Location = new System.Drawing.Point(112, 48);
            this.chkTrackSample.Size = new System.Drawing.Size(120, 16);
            this.chkTrackSample.Text = "Track Sample";
            // 
            // chkWaypointSample
            // 
            this.chkWaypointSample.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkWaypointSample.Location = new System.Drawing.Point(112, 28);
            this.chkWaypointSample.Size = new System.Drawing.Size(120, 16);
            this.chkWaypointSample.Text = "Waypoint Sample";
            // 
            // chkGPSSignal
            // 
            this.chkGPSSignal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkGPSSignal.Location = new System.Drawing.Point(8, 68);
            this.chkGPSSignal.Size = new System.Drawing.Size(120, 16);
            this.chkGPSSignal.Text = "GPS Signal";
            // 
            // chkFixLost
            // 
            this.chkFixLost.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkFixLost.Location = new System.Drawing.Point(8, 48);
            this.chkFixLost.Size = new System.Drawing.Size(120, 16);
            this.chkFixLost.Text = "Fix Lost";
            // 
            // chkFixFound
            // 
            this.chkFixFound.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.chkFixFound.Location = new System.Drawing.Point(8, 28);
            this.chkFixFound.Size = new System.Drawing.Size(120, 16);
            this.chkFixFound.Text = "Fix Found";
            // 
            // label18
            // 
            this.label18.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.label18.Location = new System.Drawing.Point(8, 8);
            this.label18.Size = new System.Drawing.Size(104, 16);
            this.label18.Text = "Sound Notifications:";
            // 
            // frmSettings
            // 
            this.Controls.Add(this.pnlWaypoints);
            this.Controls.Add(this.pnlDetails);
            this.Controls.Add(this.pnlCaches);
            this.Controls.Add(this.pnlGeneral);
            this.Controls.Add(this.pnlExport);
            this.Controls.Add(this.pnlSound);
            this.Controls.Add(this.pnlGPS);
            this.Controls.Add(this.pnlMapping);
            this.Controls.Add(this.cmbPage);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.btnNext);
            this.Menu = this.mnuMain;
            this.Text = "Smache";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSettings_Closing);
        }
	}
}
