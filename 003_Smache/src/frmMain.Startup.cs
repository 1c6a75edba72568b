/*
 * Starts the application and brings the main form from its splash screen to a usable state in two
 * stages. Initialize reads settings and builds controls, images, button events, panels and lists,
 * leaving database-dependent commands disabled; if the settings were valid it enables tmrStartup.
 * That timer's tick closes the splash, calls LoadDB to build and index every database collection
 * held in static MapController fields, refreshes the location and waypoint lists, and turns the
 * commands back on through DBOpenStatus. Button images and enabled states go through two
 * EnableButton overloads, which pick among the image variants that MapController.Imgs supplies.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using STool;

namespace Smache
{
    /// <summary>
    /// Summary description for frmMain.
    /// </summary>
    public partial class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Entry point. Application.Run shows the form and pumps messages until that form closes,
        /// so the process ends when the main form does.
        /// </summary>
        static void Main() 
        {
            Application.Run(new frmMain());
        }
        
        /* Methods:
         * 
         * Initialize()         Initialize the GUI and databases after splash screen is shown.
         * 
         * ValidFramework()     Ensure correct version of .NET Compact Framework.
         * 
         * ExpireBeta()         Checks expire date on beta.
         * 
         * DBOpenStatus()       Changes GUI based on if database files are loaded.
         * 
         * SetPBEvents()        Attaches mouse events to imagebuttons.
         * 
         * PlaceImages()        Place imagebuttons.
         */
        
        /// <summary>
        /// main initialization
        /// </summary>
        private void Initialize()
        {
            // All startup steps share one try, so an exception in any step skips every step after
            // it and jumps to the catch below.
            try
            {
                UpdateSplash("Reading settings..");
                // The result is only acted on at the end: it decides whether tmrStartup loads the
                // database or the user is told to open one.
                bool Valid = MapController.Setts.ReadSettings();

                //create controls
                UpdateSplash("Organizing controls..");
                ControlSetup();

                //load images
                UpdateSplash("Loading images..");
                // SetImages has to run before SetPBEvents and PlaceImages, because PlaceImages and
                // later EnableButton calls read their pictures from MapController.Imgs.
                MapController.SetImages();
                SetPBEvents();
                PlaceImages();

                //setup the map
                UpdateSplash("Initializing map..");
                UpdateNavigation();

                //dock panels
                UpdateSplash("Arranging panels..");
                SetGPSPanel(GPSTabs.Status);
                SetToolsPanel(frmMain.ToolTabs.Distance);
                SetPanel(0);

                //create the world map and the lists
                UpdateSplash("Initializing list containers..");
                // CreateWorldMap runs here before any database collection exists, and LoadDB calls
                // it again once the collections are created.
                CreateWorldMap();
                SetupCacheList();
                SetupWaypointList();
                SetCBContextMenus();

                //disable open caches button
                DBOpenStatus(false);

                //create the cache loader
                MapController.CacheLoader = new SDS.CacheLoad();

                // When false, tmrStartup stays off, so LoadDB never runs at startup and the
                // commands disabled above stay disabled.
                if (Valid)
                {
                    //this timer finishes loading the databases later so that the GUI shows up first.
                    tmrStartup.Enabled = true;
                }
                else
                {
                    // This branch and the catch both stop the splash themselves, because on these
                    // paths the timer tick that normally stops it never runs.
                    StopSplash();
                    MessageBox.Show("A database file could not be found.\r\n\r\nBefore using Smache you must open or create a database by clicking on 'Menu' --> 'Database' --> 'New Database/Open Database'.\r\n\r\nCreating the database in Main Memory is not recommended.  A storage-card is preferred.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                
            }
            catch (Exception ex)
            {
                // Controls created before the failing step stay in place, but the database
                // commands are forced off so nothing can use a half-built state.
                StopSplash();
                MapController.ShowError(ex, "Error initializing Smache.");
                DBOpenStatus(false);
            }
        }

        /// <summary>
        /// Check if the correct version of the .NET Compact Framework is installed
        /// </summary>
        /// <returns></returns>
        private bool ValidFramework()
        {
            // tKey starts as null so the finally block can refer to it. The empty catch around
            // Close keeps a failure while closing from replacing whatever the try produced.
            OpenNETCF.Win32.RegistryKey tKey = null;

            try
            {
                tKey = OpenNETCF.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETCompactFramework");

                string[] tNames = tKey.GetValueNames();
                foreach (string tVer in tNames)
                {
                    // Each registry value name is split on dots. "2.0.5238.0" passes on its first
                    // part (2 > 1). "1.0.4292.0" passes on its third part (4292 >= 4292).
                    // "1.0.3316.0" fails both tests, so the loop moves on to the next name.
                    string[] tSplit = tVer.Split(new char[] { '.' });

                    // Names with fewer than three parts are skipped. A name whose first or third
                    // part is not numeric makes int.Parse throw, and that exception leaves the
                    // method after the finally block runs.
                    if (tSplit.Length >= 3)
                    {
                        if (int.Parse(tSplit[0]) > 1)
                        {
                            return true;
                        }
                        else if (int.Parse(tSplit[2]) >= 4292)
                        {
                            return true;
                        }

                    }

                }
            }
            finally
            {
                try
                {
                    tKey.Close();
                }
                catch { }
            }

            // Reached only when no value name passes either test.
            return false; //default
        }

        private void tmrKill_Tick(object sender, System.EventArgs e)
        {
            // Disabling the timer before Close keeps a later tick from calling Close again while
            // the form shuts down.
            tmrKill.Enabled = false;
            this.Close();
        }

        private void tmrStartup_Tick(object sender, System.EventArgs e)
        {
            // Disabled first so the deferred load runs once, even if loading takes longer than the
            // timer interval.
            tmrStartup.Enabled = false; 

            try
            {
                StopSplash();

                Cursor.Current = Cursors.Default;

                //load caches, Setts.ReadSettings() already determined if the files exist or not.
                LoadDB(true);

                // The wait cursor covers the relisting and filter steps that follow; the line
                // after the try resets it on every path.
                Cursor.Current = Cursors.WaitCursor;

                //set locations
                RelistLocations();

                //set waypoints
                RelistWaypoints();

                //enter filter mode
                pbWPFilter_MouseUp(null, null);

                //enable gui
                DBOpenStatus(true);
            }
            catch (ProgressException)
            {
                // A ProgressException only disables the database commands and shows no message,
                // unlike the general catch below.
                DBOpenStatus(false);
            }
            catch (Exception ex)
            {
                // Any other failure is reported, and the GUI is left in the same disabled state as
                // when no database was found.
                MapController.ShowError(ex, "Error loading database.");
                DBOpenStatus(false);
            }

            // Both catches handle their exceptions, so this reset runs after success and after
            // failure alike.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Loads the database
        /// </summary>
        /// <param name="ThrowOnFileNotFound">Throws an exception if a file isnt found</param>
        private void LoadDB(bool ThrowOnFileNotFound)
        {
            //init
            MapController.CacheLoader = new SDS.CacheLoad();
            // Each collection is replaced with a new object bound to the file paths stored on
            // MapController, so calling LoadDB again discards the previously loaded objects.
            MapController.sLocations = new SDS.Locations(MapController.LocationFile, MapController.RecentFile);
            MapController.sLogs = new SDS.Logs(MapController.LogRecordFile, MapController.LogIndexFile);
            MapController.sBugs = new SDS.Bugs(MapController.BugRecordFile, MapController.BugIndexFile);
            MapController.sVisits = new SDS.Visits(MapController.VisitRecordFile, MapController.VisitIndexFile);
            MapController.sCacheWaypoints = new SDS.CacheWaypoints(MapController.CacheWaypointRecordFile, MapController.CacheWaypointIndexFile);
            // sCaches receives the logs, bugs, visits and cache-waypoint collections, so those
            // four must be constructed before this line.
            MapController.sCaches = new SDS.Caches(MapController.CacheRecordFile, MapController.DetailFile, MapController.CacheIndexFile, MapController.sLogs, MapController.sBugs, MapController.sVisits, MapController.sCacheWaypoints);
            MapController.sCacheMap = new SDS.CacheMap(MapController.CacheMapFile);
            // Total Caches follows the collections of the database being loaded.
            CreateWorldMap();

            // The waypoint and bookmark collections are built after CreateWorldMap and take no
            // other collection, so their position here has no dependency on the world map.
            MapController.sWaypoints = new SDS.Waypoints(MapController.WaypointRecordFile, MapController.WaypointTrackFile, MapController.WaypointIndexFile);
            MapController.sBookmarks = new SDS.Bookmarks(MapController.BookmarkFile);

            //read indexes
            MapController.sCaches.ReadIndexFile(ThrowOnFileNotFound);
            MapController.sCacheMap.ReadIndexFile(ThrowOnFileNotFound);
            // Locations read their index after the caches and the cache map have read theirs,
            // because this call is handed both objects.
            MapController.sLocations.ReadIndexFile(MapController.sCaches, MapController.sCacheMap, ThrowOnFileNotFound);
            MapController.sLogs.ReadIndexFile(ThrowOnFileNotFound);
            MapController.sBugs.ReadIndexFile(ThrowOnFileNotFound);
            MapController.sVisits.ReadIndexFile(ThrowOnFileNotFound);
            MapController.sBookmarks.ReadIndexFile(ThrowOnFileNotFound);
            MapController.sCacheWaypoints.ReadIndexFile(ThrowOnFileNotFound);
        
            // Every ReadIndexFile call receives the same flag. The startup timer passes true, so a
            // missing file throws into the tick's error handling.
            MapController.sWaypoints.ReadIndexFile(ThrowOnFileNotFound);
            // After the waypoint index is read, GetWaypoints fills sWaypoints.List. The loop below
            // then walks the collection.
            MapController.sWaypoints.GetWaypoints(MapController.sWaypoints.List, true);

            // Only waypoints whose type is Track are reduced; every other type is left as loaded.
            foreach (SDS.WaypointX obj in MapController.sWaypoints)
            {
                if (obj.Waypoint.Type == SDS.Waypoints.WaypointTypes.Track)
                {
                    obj.Waypoint.Reduce();
                }
            }

        }

        /// <summary>
        /// Returns true only once the later of the two hard-coded thresholds is reached, after
        /// showing an expiry message. Between the two thresholds it shows a warning and returns
        /// false, and before both it returns false silently. The later threshold is tested first,
        /// because any time past it is also past the earlier one.
        /// </summary>
        private bool ExpireBeta()
        {
            if (DateTime.Now >= new DateTime(2007, 1, 1))
            {
                System.Windows.Forms.MessageBox.Show("This beta has expired.  Please visit www.mapsoftware.example to download the most recent version of Smache.", "Smache");
                return true;
            }
            else if (DateTime.Now >= new DateTime(2006, 12, 15))
            {
                System.Windows.Forms.MessageBox.Show("This beta will expire on January 1, 2007.  Please visit www.mapsoftware.example to download the most recent version of Smache.", "Smache");
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// One flag drives four menu items and two image buttons. The buttons go through
        /// EnableButton so their picture and Enabled state always agree.
        /// </summary>
        private void DBOpenStatus(bool Valid)
        {
            mnuImport.Enabled = Valid;
            mnuExportWaypoints.Enabled = Valid;
            mnuCloseCaches.Enabled = Valid;
            mnuCacheViews.Enabled = Valid;
            EnableButton(pbNewFromXY, MapController.Imgs.NewFromXY, Valid);
            EnableButton(pbNewLocation, MapController.Imgs.NewLocation, Valid);
        }

        /// <summary>
        /// Each += appends a handler, so calling this twice would make every handler fire twice per
        /// click; Initialize calls it once. Most buttons get a MouseDown/MouseUp pair, while
        /// pbShowBugs, pbShowLogs, pbShowVisits, pbShowWaypoints, pbSignal, pbPosition, pbWPList,
        /// pbNewWaypoint, pbNewTrack, pbNavigation, pbFollowPos, pbAutoZoom, pbLabel and the four
        /// view buttons get only MouseUp.
        /// </summary>
        private void SetPBEvents()
        {
            //new location
            pbNewLocation.MouseDown += new MouseEventHandler(pbNewLocation_MouseDown);
            pbNewLocation.MouseUp += new MouseEventHandler(pbNewLocation_MouseUp);

            //filter panel
            pbFilter.MouseDown += new MouseEventHandler(pbFilter_MouseDown);
            pbFilter.MouseUp += new MouseEventHandler(pbFilter_MouseUp);
            pbClearFilter.MouseDown += new MouseEventHandler(pbClearFilter_MouseDown);
            pbClearFilter.MouseUp += new MouseEventHandler(pbClearFilter_MouseUp);

            pbCheckAll.MouseDown += new MouseEventHandler(pbCheckAll_MouseDown);
            pbCheckAll.MouseUp += new MouseEventHandler(pbCheckAll_MouseUp);
            pbClearAll.MouseDown += new MouseEventHandler(pbClearAll_MouseDown);
            pbClearAll.MouseUp += new MouseEventHandler(pbClearAll_MouseUp);
            pbCheckDropdown.MouseDown += new MouseEventHandler(pbCheckDropdown_MouseDown);
            pbCheckDropdown.MouseUp += new MouseEventHandler(pbCheckDropdown_MouseUp);
            pbClearDropdown.MouseDown += new MouseEventHandler(pbClearDropdown_MouseDown);
            pbClearDropdown.MouseUp += new MouseEventHandler(pbClearDropdown_MouseUp);
            pbAddToMap.MouseDown += new MouseEventHandler(pbAddToMap_MouseDown);
            pbAddToMap.MouseUp += new MouseEventHandler(pbAddToMap_MouseUp);
            pbExport.MouseDown += new MouseEventHandler(pbExport_MouseDown);
            pbExport.MouseUp += new MouseEventHandler(pbExport_MouseUp);

            //details
            pbShowBugs.MouseUp += new MouseEventHandler(pbShowBugs_MouseUp);
            pbShowLogs.MouseUp += new MouseEventHandler(pbShowLogs_MouseUp);
            pbShowVisits.MouseUp += new MouseEventHandler(pbShowVisits_MouseUp);
            pbShowWaypoints.MouseUp += new MouseEventHandler(pbShowWaypoints_MouseUp);
            pbCopyLatLong.MouseDown += new MouseEventHandler(pbCopyLatLong_MouseDown);
            pbCopyLatLong.MouseUp += new MouseEventHandler(pbCopyLatLong_MouseUp);
            pbHint.MouseDown += new MouseEventHandler(pbHint_MouseDown);
            pbHint.MouseUp += new MouseEventHandler(pbHint_MouseUp);
            pbEditVisits.MouseDown += new MouseEventHandler(pbEditVisits_MouseDown);
            pbEditVisits.MouseUp += new MouseEventHandler(pbEditVisits_MouseUp);
            pbAddToMapDet.MouseDown += new MouseEventHandler(pbAddToMapDet_MouseDown);
            pbAddToMapDet.MouseUp += new MouseEventHandler(pbAddToMapDet_MouseUp);
            pbOpenWebPage.MouseDown += new MouseEventHandler(pbOpenWebPage_MouseDown);
            pbOpenWebPage.MouseUp += new MouseEventHandler(pbOpenWebPage_MouseUp);

            //gps
            pbGPS.MouseUp += new MouseEventHandler(pbGPS_MouseUp);
            pbGPS.MouseDown += new MouseEventHandler(pbGPS_MouseDown);
            pbSignal.MouseUp += new MouseEventHandler(pbSignal_MouseUp);
            pbPosition.MouseUp += new MouseEventHandler(pbPosition_MouseUp);
            pbWPList.MouseUp += new MouseEventHandler(pbWPList_MouseUp);
            pbNewWaypoint.MouseUp += new MouseEventHandler(pbNewWaypoint_MouseUp);
            pbNewTrack.MouseUp += new MouseEventHandler(pbNewTrack_MouseUp);

            //nav
            pbNavigation.MouseUp += new MouseEventHandler(pbNavigation_MouseUp);
            pbCopyLL.MouseDown += new MouseEventHandler(pbCopyLL_MouseDown);
            pbCopyLL.MouseUp += new MouseEventHandler(pbCopyLL_MouseUp);
            pbPan.MouseDown += new MouseEventHandler(pbPan_MouseDown);
            pbPan.MouseUp += new MouseEventHandler(pbPan_MouseUp);
            pbZoomIn.MouseDown += new MouseEventHandler(pbZoomIn_MouseDown);
            pbZoomOut.MouseUp += new MouseEventHandler(pbZoomOut_MouseUp);
            pbZoomIn.MouseUp += new MouseEventHandler(pbZoomIn_MouseUp);
            pbZoomOut.MouseDown += new MouseEventHandler(pbZoomOut_MouseDown);
            pbNewMark.MouseDown += new MouseEventHandler(pbNewMark_MouseDown);
            pbNewMark.MouseUp += new MouseEventHandler(pbNewMark_MouseUp);
            pbFollowPos.MouseUp += new MouseEventHandler(pbFollowPos_MouseUp);
            pbAutoZoom.MouseUp += new MouseEventHandler(pbAutoZoom_MouseUp);
            pbLabel.MouseUp += new MouseEventHandler(pbLabel_MouseUp);

            //tools
            pbCalculate.MouseDown += new MouseEventHandler(pbCalculate_MouseDown);
            pbCalculate.MouseUp += new MouseEventHandler(pbCalculate_MouseUp);
            pbNewFromXY.MouseDown += new MouseEventHandler(pbNewFromXY_MouseDown);
            pbNewFromXY.MouseUp += new MouseEventHandler(pbNewFromXY_MouseUp);       
            pbNewSampleWaypoint.MouseDown += new MouseEventHandler(pbNewSampleWaypoint_MouseDown);
            pbNewSampleWaypoint.MouseUp += new MouseEventHandler(pbNewSampleWaypoint_MouseUp);
            pbStartTrack.MouseDown += new MouseEventHandler(pbStartTrack_MouseDown);
            pbStartTrack.MouseUp += new MouseEventHandler(pbStartTrack_MouseUp);
            pbPauseTrack.MouseDown += new MouseEventHandler(pbPauseTrack_MouseDown);
            pbPauseTrack.MouseUp += new MouseEventHandler(pbPauseTrack_MouseUp);

            //views
            pbDistance.MouseUp += new MouseEventHandler(pbDistance_MouseUp);
            pbConversion.MouseUp += new MouseEventHandler(pbConversion_MouseUp);
            pbEncrypt.MouseUp += new MouseEventHandler(pbEncrypt_MouseUp);
            pbNotes.MouseUp += new MouseEventHandler(pbNotes_MouseUp);

            //waypoint filter panel
            pbWPFilter.MouseDown += new MouseEventHandler(pbWPFilter_MouseDown);
            pbWPFilter.MouseUp += new MouseEventHandler(pbWPFilter_MouseUp);
            pbWPClear.MouseDown += new MouseEventHandler(pbWPClear_MouseDown);
            pbWPClear.MouseUp += new MouseEventHandler(pbWPClear_MouseUp);
            pbWPCheckAll.MouseDown += new MouseEventHandler(pbWPCheckAll_MouseDown);
            pbWPCheckAll.MouseUp += new MouseEventHandler(pbWPCheckAll_MouseUp);
            pbWPClearAll.MouseDown += new MouseEventHandler(pbWPClearAll_MouseDown);
            pbWPClearAll.MouseUp += new MouseEventHandler(pbWPClearAll_MouseUp);
            pbWPCheckDropdown.MouseDown += new MouseEventHandler(pbWPCheckDropdown_MouseDown);
            pbWPCheckDropdown.MouseUp += new MouseEventHandler(pbWPCheckDropdown_MouseUp);
            pbWPClearDropdown.MouseDown += new MouseEventHandler(pbWPClearDropdown_MouseDown);
            pbWPClearDropdown.MouseUp += new MouseEventHandler(pbWPClearDropdown_MouseUp);
            pbWPAddToMap.MouseDown += new MouseEventHandler(pbWPAddToMap_MouseDown);
            pbWPAddToMap.MouseUp += new MouseEventHandler(pbWPAddToMap_MouseUp);
            pbWPExport.MouseDown += new MouseEventHandler(pbWPExport_MouseDown);
            pbWPExport.MouseUp += new MouseEventHandler(pbWPExport_MouseUp);
        }

        /// <summary>
        /// Sets each button's starting picture. pbNewLocation, pbFilter, pbClearFilter, pbStatus
        /// and pbPan get an image directly, without changing Enabled. pbNewLocation and pbNewFromXY
        /// are set again by the DBOpenStatus(false) call in Initialize, which switches them to
        /// their disabled images.
        /// </summary>
        private void PlaceImages()
        {
            //filter
            pbNewLocation.Image = MapController.Imgs.NewLocation.Reg;
            pbFilter.Image = MapController.Imgs.Filter.Reg;
            pbClearFilter.Image = MapController.Imgs.ClearFilter.Reg;
            EnableButton(pbAddToMap, MapController.Imgs.AddToMap, true);
            EnableButton(pbExport, MapController.Imgs.Export, true);

            //details
            EnableButton(pbShowBugs, MapController.Imgs.ShowBugs, false, false);
            EnableButton(pbShowLogs, MapController.Imgs.ShowLogs, false, false);
            EnableButton(pbShowVisits, MapController.Imgs.ShowVisits, false, false);
            EnableButton(pbShowWaypoints, MapController.Imgs.ShowWaypoints, false, false);
            EnableButton(pbCopyLatLong, MapController.Imgs.CopyLatLong, false);
            EnableButton(pbHint, MapController.Imgs.Hint, false);
            EnableButton(pbEditVisits, MapController.Imgs.EditVisits, false);
            EnableButton(pbAddToMapDet, MapController.Imgs.AddToMap, false);
            EnableButton(pbOpenWebPage, MapController.Imgs.OpenWebPage, false);

            //gps
            pbStatus.Image = MapController.Imgs.LockStat.Off;
            EnableButton(pbGPS, MapController.Imgs.StartGPS, true);
            
            //nav
            pbPan.Image = MapController.Imgs.Pan.Norm;
            EnableButton(pbZoomIn, MapController.Imgs.ZoomIn, true);
            EnableButton(pbZoomOut, MapController.Imgs.ZoomOut, true);
            EnableButton(pbNewMark, MapController.Imgs.NewMark, false);
            // Follow-position and auto-zoom start enabled and on, while labels start enabled but
            // off, so pbLabel shows the ShowLabels Off image.
            EnableButton(pbFollowPos, MapController.Imgs.FollowPos, true, true);
            EnableButton(pbAutoZoom, MapController.Imgs.AutoZoom, true, true);
            EnableButton(pbLabel, MapController.Imgs.ShowLabels, true, false);

            //pages
            EnableButton(pbCalculate, MapController.Imgs.Calculate, true);
            EnableButton(pbNewFromXY, MapController.Imgs.NewFromXY, true);
            EnableButton(pbNewSampleWaypoint, MapController.Imgs.NewSampleWaypoint, false);
            EnableButton(pbStartTrack, MapController.Imgs.NewSampleTrack, false);
            EnableButton(pbPauseTrack, MapController.Imgs.PauseSampleTrack, false);
        }

        /// <summary>
        /// Changes the state of the pushbutton
        /// </summary>
        /// <param name="PB">The little pushbutton box</param>
        /// <param name="Push">What image to set it to</param>
        /// <param name="Enabled">Enable it or not</param>
        private void EnableButton(PictureBox PB, MapController.PushButton Push, bool Enabled)
        {
            // Push buttons have two pictures: Reg when enabled and Dis when disabled.
            if(Enabled)
            {
                PB.Image = Push.Reg;
            }
            else
            {
                PB.Image = Push.Dis;
            }
            
            // Enabled is set after the image, so the button looks disabled by the time it stops
            // taking clicks.
            PB.Enabled = Enabled;
        }

        /// <summary>
        /// Changes the state of the togglebutton
        /// </summary>
        /// <param name="PB">The little toggle box</param>
        /// <param name="Toggle">What image to set it to</param>
        /// <param name="Enabled">Enable it or not</param>
        private void EnableButton(PictureBox PB, MapController.ToggleButton Toggle, bool Enabled, bool IsOn)
        {
            // Toggle buttons have three pictures. For example, EnableButton(pbFollowPos,
            // FollowPos, true, true) shows On, passing false for IsOn shows Off, and passing false
            // for Enabled shows Dis whatever IsOn is.
            if(Enabled)
            {
                //enabled

                if (IsOn) 
                {
                    PB.Image = Toggle.On;
                }
                else
                {
                    PB.Image = Toggle.Off;
                }

            }
            else
            {
                //disabled
                PB.Image = Toggle.Dis;
            }

            // Setting Enabled last mirrors the push-button overload, so both overloads leave the
            // PictureBox in the same state for the same flag.
            PB.Enabled = Enabled;
        }
    }

}
