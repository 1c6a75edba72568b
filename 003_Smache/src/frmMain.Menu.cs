/*
 * Menu handlers for the main form: importing GPX, LOC and visit files, exporting visits and
 * pushpin files, opening, creating and cleaning the database, pointing the cache list at a
 * location or a filtered view, and showing the settings, about and register dialogs. The handlers
 * work through the shared MapController state: the cache, waypoint, location and visit
 * collections, the current location and cache, the cache loader and the settings. They then
 * rebuild the form's lists through RelistLocations, RelistWaypoints, RelistCaches and the filter
 * handlers. Actions that replace or rewrite data first call mnuCloseCaches_Click, which reduces
 * the open cache set and clears the current location and cache. Multi-file GPX import orders the
 * files with GetFilesInOrder and adds each file's counts into one summary.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using SDS;
using SExport;

namespace Smache
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lets the user pick a GPX file. If its folder holds more than one .gpx file, the user is
        /// asked whether to import them all. Each import returns an ImportCounts. Multi-file runs
        /// stop at the first result with HadError and show its error text; files imported before it
        /// stay imported and are counted. The summary dialog is shown after both success and error.
        /// The lists are rebuilt after the finally block.
        /// </summary>
        private void mnuGPXImport_Click(object sender, System.EventArgs e)
        {
            DialogResult DRes;
            string FolderPath;
            string[] Files;
            string[] FilesArray;
            System.Collections.ArrayList FilesList;
            // Every path that reaches the summary sets StartTime first. MinValue is only the value
            // before a branch is chosen.
            DateTime StartTime = DateTime.MinValue;
            TimeSpan ElapsedTime;
            // IC holds the counts of the file just imported. TotalIC holds the sum shown in the
            // summary.
            SExport.ImportCounts IC = new ImportCounts();
            SExport.ImportCounts TotalIC = new ImportCounts();

            try
            {
                dlgOpen.Filter = "GPX Files|*.gpx";
                DRes = dlgOpen.ShowDialog();
                if (DRes == DialogResult.OK)
                {
                    // Closing the open cache set reduces its caches and clears the current
                    // location and cache before the shared collections are passed to the importer.
                    mnuCloseCaches_Click(null, null);
                    // Lets the form repaint after the file dialog closes and before the long
                    // import starts.
                    System.Windows.Forms.Application.DoEvents();
                    // This is paired with EnableForImport(true) in the finally block, so the form
                    // is re-enabled on every exit, including cancel and error.
                    EnableForImport(false);
                    TotalIC.Reset();
                    IC.Reset();
                    int Cnt = 0;
                    // Sibling GPX files are searched for in the folder of the chosen file.
                    FolderPath = System.IO.Path.GetDirectoryName(dlgOpen.FileName);

                    // The listing includes the chosen file itself. A length above 1 therefore
                    // means at least one other GPX file sits beside it.
                    Files = System.IO.Directory.GetFiles(FolderPath, "*.gpx");
                    if (Files.Length > 1)
                    {
                        DRes = MessageBox.Show("This directory contains multiple GPX files.  Would you like to import them all?",
                            "Smache", System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                            System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        // The clock starts after the user answers the prompt, so time spent on the
                        // question is not counted as import time.
                        StartTime = System.DateTime.Now;
                        if (DRes == DialogResult.Cancel)
                        {
                            return;
                        }
                        else if (DRes == DialogResult.No) // user only selected one import file
                        {
                            // The last argument is true only when the FastImp setting equals 1.
                            // The label "1 of 1" is the progress text for this single file.
                            IC = Importer.ImportGPSRecords(dlgOpen.FileName, "1 of 1",
                                MapController.sCaches, MapController.sBugs, MapController.sLogs, MapController.sLocations, MapController.sCacheMap, MapController.Setts.LogCnt,
                                MapController.sWaypoints, MapController.sCacheWaypoints, MapController.Setts.FastImp == 1);
                            // The file counter is bumped here, on the importer's result, so the
                            // summary's file count includes this file.
                            IC.Files = IC.Files + 1;
                            if (!IC.HadError)
                            {
                                // The source file is deleted only after a successful import and
                                // only when the DelGPX setting equals 1.
                                if (MapController.Setts.DelGPX == 1) File.Delete(dlgOpen.FileName);
                                Cnt = 1;
                                // With only one file, TotalIC simply becomes this result. On error
                                // TotalIC keeps its reset values, so the summary shows zero
                                // counts.
                                TotalIC = IC;
                            }
                            else
                            {
                                MapController.ShowError(new Exception(IC.ErrorText), "There were errors encountered during the import.");
                            }
                        }
                        else    // import multiple files
                        {
                            // With deletion on, each imported file is removed and the folder is
                            // listed again. The loop ends once no .gpx file remains.
                            if (MapController.Setts.DelGPX == 1)
                            {
                                while (Files.Length > 0)
                                {
                                    // The remaining files are sorted again on every pass and the
                                    // oldest is imported. Example with three files: the first pass
                                    // has Cnt 0 and Files.Length 3, giving "1 of 3". After one
                                    // file is deleted, Cnt is 1 and Length is 2, giving "2 of 3".
                                    FilesArray = GetFilesInOrder(Files);
                                    IC = Importer.ImportGPSRecords(FilesArray[0],
                                        (Cnt + 1).ToString() + " of " + (Cnt + Files.Length).ToString(),
                                        MapController.sCaches, MapController.sBugs, MapController.sLogs, MapController.sLocations, MapController.sCacheMap, MapController.Setts.LogCnt,
                                        MapController.sWaypoints, MapController.sCacheWaypoints, MapController.Setts.FastImp == 1);
                                    IC.Files = IC.Files + 1;
                                    // The loop breaks before the delete, so a failing file stays
                                    // on disk and is not added to the totals. IC keeps its error
                                    // text for the message below.
                                    if (IC.HadError) break;
                                    System.IO.File.Delete(FilesArray[0]);
                                    TotalIC.Add(IC);
                                    Cnt++;
                                    // Listing the folder again also takes in any .gpx file that
                                    // appeared there during the import.
                                    Files = System.IO.Directory.GetFiles(FolderPath, "*.gpx");
                                }
                                if (IC.HadError)
                                {
                                    MapController.ShowError(new Exception(IC.ErrorText), "There were errors encountered during the import.");
                                }
                            }
                            else
                            {
                                // Without deletion, the files are sorted once and the list is
                                // reversed so the oldest file sits at the end. Each pass then
                                // removes from the end of the ArrayList.
                                FilesArray = GetFilesInOrder(Files);
                                FilesList = new ArrayList(FilesArray);
                                FilesList.Reverse();

                                // Example: sorted [A, B, C] becomes [C, B, A]. A is imported as "1
                                // of 3" (Cnt 0 + Count 3) and removed. Then B becomes "2 of 3"
                                // (Cnt 1 + Count 2).
                                while (FilesList.Count > 0)
                                {
                                    IC = Importer.ImportGPSRecords(FilesList[FilesList.Count - 1].ToString(),
                                        (Cnt + 1).ToString() + " of " + (FilesList.Count + Cnt).ToString(),
                                        MapController.sCaches, MapController.sBugs, MapController.sLogs, MapController.sLocations, MapController.sCacheMap, MapController.Setts.LogCnt,
                                        MapController.sWaypoints, MapController.sCacheWaypoints, MapController.Setts.FastImp == 1);
                                    IC.Files = IC.Files + 1;
                                    // A failing file is neither counted nor removed. The totals
                                    // hold only the files imported before it.
                                    if (IC.HadError) break;
                                    TotalIC.Add(IC);
                                    Cnt++;
                                    FilesList.RemoveAt(FilesList.Count-1);
                                }
                                if (IC.HadError)
                                {
                                    MapController.ShowError(new Exception(IC.ErrorText), "There were errors encountered during the import.");
                                }
                            }
                        }
                    }
                    else
                    {
                        StartTime = System.DateTime.Now;
                        IC = Importer.ImportGPSRecords(dlgOpen.FileName, "1 of 1", MapController.sCaches, MapController.sBugs, MapController.sLogs, MapController.sLocations, MapController.sCacheMap, MapController.Setts.LogCnt,
                            MapController.sWaypoints, MapController.sCacheWaypoints, MapController.Setts.FastImp == 1);
                        IC.Files = IC.Files + 1;
                        if (!IC.HadError)
                        {
                            if (MapController.Setts.DelGPX == 1) System.IO.File.Delete(dlgOpen.FileName);
                            Cnt = 1;
                            TotalIC = IC;
                        }
                        else
                        {
                            MapController.ShowError(new Exception(IC.ErrorText), "There were errors encountered during the import.");
                        }
                    }

                    // StartTime was set on each path that gets here, so this is the time from the
                    // start of importing to now.
                    ElapsedTime = System.DateTime.Now.Subtract(StartTime);
                    // Show summary
                    frmImportResults IR = new frmImportResults();
                    // TotalIC is shown even after an error, so the user sees what was imported
                    // before the failing file.
                    IR.Setup(TotalIC, ElapsedTime);
                    IR.ShowDialog();
                    // A wait cursor is shown while the location is updated. The finally block
                    // resets it.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    if (!(MapController.CurLoc==null)) _ = MapController.CurLoc.Changed;
                    // mnuCloseCaches_Click cleared CurLoc at the start of the import, so this
                    // prompt appears only if CurLoc was set again during the import.
                    if (!(MapController.CurLoc == null))
                    {
                        DRes = MessageBox.Show("Update " + MapController.CurLoc.Name + " location?", "Smache", 
                            System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        if (DRes == DialogResult.Yes)
                        {
                            // mnuActivate_Click acts on SelMapName, so the name is set before the
                            // call that rebuilds the cache list for that location.
                            SelMapName = MapController.CurLoc.Name;
                            mnuActivate_Click(null, null);
                        }
                    }
                }
            }
            catch (STool.ProgressException)
            {
                // A ProgressException is reported as a cancelled import rather than an error. It
                // must be caught before the general Exception handler, which would otherwise take
                // it.
                MessageBox.Show("Import cancelled.", "Smache", System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error geting import file."); }
            finally
            {
                EnableForImport(true);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            // This code follows the finally block. It runs after completion, cancel and error, but
            // not after the Cancel return, so the location list reflects whatever was imported.
            RelistLocations();
            // The waypoint list and its filter are rebuilt only when the combined counts include
            // waypoints. A failed single-file import leaves TotalIC reset, so this is skipped.
            if (TotalIC.TotalWaypoints > 0)
            {
                RelistWaypoints();
                pbWPFilter_MouseUp(null, null);
            }
        }

        /// <summary>
        /// Returns file names sorted by the first &lt;time&gt; value found near the top of each
        /// file, oldest first. A file is read only until its first &lt;time&gt; line or its first
        /// &lt;wpt&gt; line. A file that reaches &lt;wpt&gt; first, or has no &lt;time&gt; at all,
        /// counts as the oldest.
        /// </summary>
        private string[] GetFilesInOrder(string[] InFiles)
        {
            // Callers pass a non-empty array: one from inside a loop that runs while Files.Length
            // is above 0, and one after a check that Length is above 1. For an empty input, Split
            // would return one empty string.
            System.IO.FileStream FS = null;
            System.IO.StreamReader SR;
            string Res = "";
            string TStr;
            DateTime TimeDate;
            Hashtable Hash = new Hashtable();

            foreach(string FName in InFiles)
            {
                // FileMode.Open requires the file to exist. The names come from a directory
                // listing just taken.
                FS = new System.IO.FileStream(FName, System.IO.FileMode.Open);
                SR = new System.IO.StreamReader(FS);
                TimeDate = DateTime.MinValue;
                // Peek returns -1 at end of stream, so a file with neither tag is read to the end
                // and keeps MinValue.
                while (SR.Peek()>=0)
                {
                    TStr = SR.ReadLine();
                    // Lines are trimmed so that indented tags still match the StartsWith checks.
                    TStr = TStr.Trim();
                    if (TStr.StartsWith("<time>"))
                    {
                        // The tags are stripped from the line and the remaining text goes to
                        // DateTime.Parse. Text that does not parse throws, and the exception
                        // reaches the caller's catch.
                        TStr = TStr.Replace("<time>", "").Replace("</time>", "");
                        TimeDate = System.DateTime.Parse(TStr);
                        break;
                    }
                    else if (TStr.StartsWith("<wpt"))
                    {
                        break;
                    }
                }
                // Keys come from one directory listing, so file names are unique and Hash.Add
                // does not hit a duplicate key. A file with no time keeps MinValue and goes first.
                Hash.Add(FName, TimeDate);
                FS.Close();
            }
            // This is a selection sort: each pass scans all remaining entries for the earliest
            // time, appends that name and removes it. n files take n passes.
            while (Hash.Count > 0)
            {
                // The scan starts from MaxValue so that any stored time compares as earlier and is
                // picked.
                TimeDate = DateTime.MaxValue;
                TStr = "";
                foreach (string strFName in Hash.Keys )
                {
                    // The comparison is strict, so among equal times the first key met in
                    // Hashtable enumeration order wins. That order is not defined.
                    if (TimeDate > (System.DateTime)(Hash[strFName]))
                    {
                        TimeDate = (System.DateTime)(Hash[strFName]);
                        TStr = strFName;
                    }
                }
                // Names are joined with '|', with no separator after the last one. Example: two
                // files give "a.gpx|b.gpx". Windows file names cannot contain '|', so the Split
                // below recovers each name.
                Res = Res + TStr + (Hash.Count == 1 ? "" : "|");
                Hash.Remove(TStr);
            }
            return Res.Split(new char[] {'|'});
                
        }

        /// <summary>
        /// Imports waypoints from a LOC file into the shared waypoint collection. The open cache
        /// set is not closed for this. On success it reports the waypoint count and refreshes the
        /// filtered waypoint list. A result with HadError shows no message.
        /// </summary>
        private void mnuImportLOC_Click(object sender, System.EventArgs e)
        {
            try
            {
                dlgOpen.Filter = "LOC files|*.loc";
                DialogResult DRes = dlgOpen.ShowDialog();
                if (DRes == DialogResult.OK)
                {
                    SExport.ImportCounts IC = Importer.ImportLOC(dlgOpen.FileName, MapController.sWaypoints);
                    if (!IC.HadError)
                    {
                        MessageBox.Show("Imported " + IC.TotalWaypoints +  " waypoints.", "Smache", 
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information,
                            System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        RelistWaypoints();
                        pbWPFilter_MouseUp(null, null);
                    }
                }
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error getting LOC file."); }
        }

        /// <summary>
        /// Imports a visit file into the shared visit collection. If a location is active, the user
        /// must first agree to close the cache set; answering No leaves everything unchanged.
        /// </summary>
        private void mnuImportVisits_Click(object sender, System.EventArgs e)
        {
            try
            {
                dlgOpen.Filter = "Visit files|*.vis";
                DialogResult DRes = dlgOpen.ShowDialog();
                if (DRes == DialogResult.OK)
                {
                    if (!(MapController.CurLoc == null))
                    {
                        DRes = MessageBox.Show("Cache set will be closed.  Would you like to continue?", "Smache", 
                            System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question,
                            System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        if (DRes== DialogResult.No)
                        {
                            return;
                        }
                        else
                        {
                            mnuCloseCaches_Click(null, null);
                        }
                    }

                    Importer.ImportVisits(dlgOpen.FileName, MapController.sVisits);
                    MessageBox.Show("Import finished.", "Smache", System.Windows.Forms.MessageBoxButtons.OK, 
                        System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error importing visits."); }
        }

        /// <summary>
        /// Writes every visit in memory to a .vis file. Afterwards, visits that do not belong to
        /// the current cache's details are reduced.
        /// </summary>
        private void mnuExportVisits_Click(object sender, System.EventArgs e)
        {
            try
            {
                dlgSave.Filter = "Visit files|*.vis";
                dlgSave.FileName = "GeocacheVisits.vis";
                ArrayList VisitList;
                Hashtable CoVis;
                DialogResult DRes = dlgSave.ShowDialog();
                if (DRes == DialogResult.OK)
                {
                    VisitList = new ArrayList();
                    // The visit collection is copied into an ArrayList because GetVisits takes a
                    // list and returns the Hashtable that the exporter writes.
                    foreach (VisitX Vis in MapController.sVisits)
                    {
                        VisitList.Add(Vis);
                    }
                    CoVis = MapController.sVisits.GetVisits(VisitList);
                    ExportService.ExportVisits(CoVis, dlgSave.FileName);
                    // clean out unused visits from memory
                    if (!(MapController.CurCache == null))
                    {
                        foreach(VisitX Vis in CoVis.Values)
                        {
                            if (!MapController.CurCache.Cache.Detail.Visits.Contains(Vis))
                            {
                                Vis.Reduce();
                            }
                        }
                    }
                }
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error exporting visits."); }     
        }

        /// <summary>
        /// Opens an existing database. The chosen .smdb file names a database directory of the same
        /// name beside it. That directory path is stored in the registry and in the settings, and
        /// then loaded.
        /// </summary>
        private void mnuOpenDB_Click(object sender, System.EventArgs e)
        {
            dlgOpen.InitialDirectory = MapController.Setts.DBPath;
            dlgOpen.FileName = System.IO.Path.GetFileName(MapController.Setts.DBPath);
            dlgOpen.Filter = "Smache Database|*.smdb";
            OpenNETCF.Win32.RegistryKey Key;
            // The dialog runs outside the try block, so only the loading steps below are caught.
            DialogResult DRes = dlgOpen.ShowDialog();
            if (DRes == DialogResult.OK)
            {
                try
                {
                    // The extension is dropped to get the database directory. Example:
                    // "\Storage\GCDB.smdb" becomes "\Storage\GCDB".
                    string DBPath = System.IO.Path.GetDirectoryName(dlgOpen.FileName) + "\\" +
                        System.IO.Path.GetFileNameWithoutExtension(dlgOpen.FileName);
                    // The open caches are closed and the collections nulled before LoadDB, so no
                    // list still refers to the old database.
                    mnuCloseCaches_Click(null, null);
                    MapController.sWaypoints = null;
                    MapController.sLocations = null;
                    MapController.sCacheWaypoints = null;
                    lvLocations.Items.Clear();
                    MapController.MapWaypoints.Clear();
                    // Writing DBPath to the registry lets the path be read again on the next
                    // start.
                    Key = OpenNETCF.Win32.Registry.CurrentUser.CreateSubKey(STool.Settings.KEYPATH);
                    Key.SetValue("DBPath", DBPath);
                    MapController.Setts.DBPath = DBPath;
                    // Open Database
                    LoadDB(true);
                    RelistWaypoints();
                    pbWPFilter_MouseUp(null, null);
                    ListDistanceComboItems();
                    RelistLocations();
                    DBOpenStatus(true);
                    // ValidDB is set only on success. On failure only DBOpenStatus(false) is
                    // called.
                    MapController.Setts.ValidDB = true;
                }
                catch (Exception Exp) 
                { 
                    MapController.ShowError(Exp, "Error opening database."); 
                    DBOpenStatus(false);
                }
            }
        }

        /// <summary>
        /// Creates a new database as a directory plus an .smdb file of the same name beside it,
        /// then switches the form to it. Example: "\My Documents\GCDB.smdb" creates the directory
        /// "\My Documents\GCDB" and that file.
        /// </summary>
        private void mnuNewDB_Click(object sender, System.EventArgs e)
        {
            dlgSave.FileName = "GCDB";
            dlgSave.Filter = "Smache Database|*.smdb";
            DialogResult DRes = dlgSave.ShowDialog();
            if (DRes == DialogResult.OK)
            {
                try
                {
                    OpenNETCF.Win32.RegistryKey Key;
                    string Path = System.IO.Path.GetDirectoryName(dlgSave.FileName);
                    string FDir;
                    string FileTitle = System.IO.Path.GetFileNameWithoutExtension(dlgSave.FileName);
                    
                    FDir = Path + "\\" + FileTitle;
                    // An existing directory with that name is refused. This return happens before
                    // the wait cursor is set.
                    if (System.IO.Directory.Exists(FDir))
                    {
                        MessageBox.Show("Database name already exists as a directory.\r\nPlease choose another location or name.");
                        return;
                    }

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    System.IO.Directory.CreateDirectory(FDir);
                    // The .smdb file is only created here; nothing is written to it in this
                    // method. Opening later maps it back to the directory.
                    System.IO.File.Create(Path + "\\" + FileTitle + ".smdb");

                    // close any open caches
                    mnuCloseCaches_Click(null, null);
                    MapController.sWaypoints = null;
                    MapController.sLocations = null;
                    MapController.sCacheWaypoints = null;
                    lvLocations.Items.Clear();
                    MapController.MapWaypoints.Clear();
                    // Record name 
                    Key = OpenNETCF.Win32.Registry.CurrentUser.CreateSubKey(STool.Settings.KEYPATH);
                    Key.SetValue("DBPath", FDir);
                    MapController.Setts.DBPath = FDir;
                    // Load as new because we know this is a new database
                    LoadDB(false);
                    RelistLocations();
                    RelistWaypoints();
                    pbWPFilter_MouseUp(null, null);
                    ListDistanceComboItems();
                    DBOpenStatus(true);
                    MapController.Setts.ValidDB = true;
                }
                catch (Exception Exp) 
                { 
                    MapController.ShowError(Exp, "Error creating new database."); 
                    DBOpenStatus(false);
                }
                // This sits outside the try block, so the cursor is reset after both success and
                // failure.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void mnuCurrentDB_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show(MapController.Setts.DBPath, "Smache", System.Windows.Forms.MessageBoxButtons.OK, 
                System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Cleans the database through MapController.Clean, then reloads it and rebuilds every
        /// list. It requires a database that was opened or created successfully.
        /// </summary>
        private void mnuCompact_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!MapController.Setts.ValidDB)
                {
                    MessageBox.Show("You must choose a database using 'Open Database' before cleaning.", "Smache");
                    return;
                }
                DialogResult DRes;
                frmClean FCl = new frmClean();
                DRes = FCl.ShowDialog();
                // Cleaning runs only when the dialog returns OK and DoClean is set. DoDelete is
                // passed on to Clean.
                if (DRes == DialogResult.OK && FCl.DoClean)
                {
                    mnuCloseCaches_Click(null, null);
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    MapController.Clean(FCl.DoDelete);
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    // The database is reloaded after cleaning, so the lists below show the cleaned
                    // data.
                    LoadDB(false);
                    lvLocations.Items.Clear();
                    MapController.MapWaypoints.Clear();
                    RelistLocations();
                    RelistWaypoints();
                    pbWPFilter_MouseUp(null, null);
                    ListDistanceComboItems();
                    DBOpenStatus(true);
                    MapController.Setts.ValidDB = true;
                }
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error cleaning database."); }
        }

        /// <summary>
        /// Closes the active cache set: it saves and reduces the current location, reduces the
        /// loaded caches, and resets the cache list, the detail view and the count label.
        /// </summary>
        private void mnuCloseCaches_Click(object sender, System.EventArgs e)
        {
            if (!(MapController.CurLoc == null))
            {
                // The pseudo-location named "Total Caches" has no recent list to save, so only
                // named locations update it. This pairs with ReadRecentList in mnuActivate_Click.
                if (MapController.CurLoc.Name != "Total Caches") MapController.CurLoc.UpdateRecentList();
                MapController.CurLoc.Reduce();
            }
            lvCaches.Items.Clear();
            ResetDetailText();
            lblLocationName.Text = "";
            // ReduceCaches reads MapController.CacheLoader, so it must run before the loader is
            // replaced with an empty one below.
            if (!(MapController.sCaches == null)) ReduceCaches();
            MapController.CurCache = null;
            MapController.CurLoc = null;
            // A fresh CacheLoader has a count of 0, so a later ReduceCaches call reduces nothing
            // until a location is loaded again.
            MapController.CacheLoader = new CacheLoad();
            lblCacheCount.Text = "0/0";
        }

        /// <summary>
        /// Reduces only the caches listed by the current loader. When the loader is empty, nothing
        /// is reduced.
        /// </summary>
        private void ReduceCaches()
        {
            try
            {
                if (MapController.CacheLoader.Count > 0)
                {
                    MapController.sCaches.Reduce(MapController.CacheLoader.FullList());
                }
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error reducing open caches."); }
        }

        /// <summary>
        /// Shows the version of the executable and of each helper library. The version of each
        /// library is read from the assembly of one of its types, which is created here for that
        /// purpose.
        /// </summary>
        private void mnuAbout_Click(object sender, System.EventArgs e)
        {
            try
            {
                AssemblyName Name = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                System.Type TypeSEx = new ExportService().GetType();
                AssemblyName NameSEx = TypeSEx.Assembly.GetName();
                System.Type TypeSds = new SDS.sds().GetType();
                AssemblyName NameSds = TypeSds.Assembly.GetName();
                System.Type TypeStool = new STool.stool().GetType();
                AssemblyName NameStool = TypeStool.Assembly.GetName();

                MessageBox.Show("Smache version "
                    + Name.Version.ToString()
                    + "\r\nReleased December 2006"
                    + "\r\n\r\nSExport DLL version " + NameSEx.Version.ToString()
                    + "\r\nSDS DLL version " + NameSds.Version.ToString()
                    + "\r\nSTool DLL version " + NameStool.Version.ToString()
                    + "\r\n\r\nwww.renvolin.example"
                    + "\r\n" + "©Copyright RenvoLin 2006.  All Rights Reserved.", "About Smache", 
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error getting version information."); }
        }

        private void mnuHelp_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("Smache documentation can be found online at http://www.renvolin.example/software/smache/help", "Smache");
        }

        /// <summary>
        /// Registered is updated only when the dialog returns OK, and then from the code the dialog
        /// validated. The dialog receives UseTimer wrapped in a CheckCode delegate.
        /// </summary>
        private void mnuRegister_Click(object sender, System.EventArgs e)
        {
            DialogResult DRes;
            frmRegister FReg = new frmRegister(new CheckCode(UseTimer), regLoc);
            DRes = FReg.ShowDialog();
            if (DRes == DialogResult.OK) Registered = FReg.ValidCode;
        }

        /// <summary>
        /// Checks for the file in the directory of the executing assembly, taken from its CodeBase.
        /// </summary>
        private bool CheckForFile(string FName)
        {
            string Path = System.IO.Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            return System.IO.File.Exists(System.IO.Path.Combine(Path, FName));
        }

        /// <summary>
        /// Copies a file from the executable's directory into \Windows, overwriting any existing
        /// copy.
        /// </summary>
        private void CopyFile(string FName)
        {
            string Path = System.IO.Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            System.IO.File.Copy(System.IO.Path.Combine(Path, FName), "\\Windows\\" + FName, true);
        }

        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Shows the settings dialog. After OK, it applies the new settings to the GPS home point,
        /// the recent list, the list columns and unit labels, and each loaded cache and waypoint
        /// row.
        /// </summary>
        private void mnuSettings_Click(object sender, System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                frmSettings FSett = new frmSettings();
                // The cursor goes back to default once the form is built, so it is not a wait
                // cursor while the dialog is open.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                FSett.SetDialog();
                DialogResult DRes = FSett.ShowDialog();
                if (DRes == DialogResult.OK)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    // Home.Y is passed first and Home.X second.
                    MapController.GpsListener.SetHome(MapController.Setts.Home.Y, MapController.Setts.Home.X);
                    if (!(MapController.CurLoc == null) && MapController.CurLoc.Name != "Total Caches")
                    {
                        // The recent list is trimmed to the new RecentCnt and saved. The "Total
                        // Caches" pseudo-location is skipped, as in mnuCloseCaches_Click.
                        MapController.CurLoc.Recent.Shrink(MapController.Setts.RecentCnt);
                        MapController.CurLoc.UpdateRecentList();
                    }
                    SetupCacheList();
                    // A MetricMapUnits value of 0 means miles; any other value means kilometers.
                    if (MapController.Setts.MetricMapUnits == 0)
                    {
                        clmCachesDistance.Text = "Miles";
                        clmWaypointsLength.Text = "Miles";
                    }
                    else
                    {
                        clmCachesDistance.Text = "Kilometers";
                        clmWaypointsLength.Text = "Kilometers";
                    }
                    // Only the caches in the current loader are rebuilt, since those are the rows
                    // the cache list can show. The filter is then applied again.
                    System.Collections.ArrayList AList = MapController.CacheLoader.FullList();
                    foreach (CacheX CX in AList)
                    {
                        // Each row is rebuilt for the new column set, then filled using the age
                        // limits, the home point and the unit choice.
                        CX.Cache.InitializeLVI(MapController.Setts.CacheColumns);
                        CX.Cache.UpdateLVI(MapController.Setts.CacheColumns, MapController.Setts.DaysNew, MapController.Setts.DaysStale,
                            MapController.Setts.Home, MapController.Setts.MetricMapUnits == 1);
                    }
                    pbFilter_MouseUp(null, null);
                    if (!(MapController.CurCache == null)) Display(MapController.CurCache.Cache, false, false, false, false, null);
                    SetupWaypointList();
                    if (!(MapController.sWaypoints == null))
                    {
                        foreach (WaypointX WX in MapController.sWaypoints)
                        {
                            WX.Waypoint.InitializeLVI(MapController.Setts.WaypointColumns);
                            WX.Waypoint.UpdateLVI(MapController.Setts.WaypointColumns, MapController.Setts.MetricMapUnits, MapController.Setts.Home);
                        }
                        pbWPFilter_MouseUp(null, null);
                    }
                }
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error updating settings."); }
            // This runs after the catch, so the cursor is reset whether the settings applied or
            // failed.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Shows the bookmarked caches. CurLoc is cleared because the list no longer belongs to a
        /// location.
        /// </summary>
        private void mnuViewBookmarked_Click(object sender, System.EventArgs e)
        {
            try
            {
                MapController.CurLoc = null;
                lblLocationName.Text = "Bookmarked Caches";
                MapController.CacheLoader = MapController.sCaches.GetCaches(MapController.sBookmarks.List);
                RelistCaches();
                ResetDetailText();
                MapController.CurCache = null;
                SetPanel(1);
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error importing bookmarked caches."); }
        }

        /// <summary>
        /// Shows the caches whose owner matches the configured user name. Both sides are
        /// lowercased, so the match ignores case.
        /// </summary>
        private void mnuViewMy_Click(object sender, System.EventArgs e)
        {
            try
            {
                MapController.CurLoc = null;
                lblLocationName.Text = "My Caches";
                System.Collections.ArrayList AList = new System.Collections.ArrayList();
                foreach (CacheX CX in MapController.sCaches)
                {
                    if (CX.Owner.ToLower() == MapController.Setts.UserName.ToLower())
                    {
                        AList.Add(CX);
                    }
                }
                MapController.CacheLoader = MapController.sCaches.GetCaches(AList);
                RelistCaches();
                ResetDetailText();
                MapController.CurCache = null;
                SetPanel(1);
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error importing my caches."); }
        }

        /// <summary>
        /// Shows each cache that has at least one visit with Logged false. Each cache ID is listed
        /// once, because IDs already in the list are skipped. Example: two unlogged visits to one
        /// cache add that ID once.
        /// </summary>
        private void mnuViewUnlogged_Click(object sender, System.EventArgs e)
        {
            try
            {
                MapController.CurLoc = null;
                lblLocationName.Text = "Unlogged Caches";
                System.Collections.ArrayList AList = new System.Collections.ArrayList();
                foreach (VisitX V in MapController.sVisits)
                {
                    if (!AList.Contains(V.CacheID) && !V.Logged)
                    {
                        AList.Add(V.CacheID);
                    }
                }
                MapController.CacheLoader = MapController.sCaches.GetCaches(AList);
                RelistCaches();
                ResetDetailText();
                MapController.CurCache = null;
                SetPanel(1);
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error importing visited caches."); }
        }

        /// <summary>
        /// Shows each cache that has any visit, logged or not. Each cache ID is listed once.
        /// </summary>
        private void ViewVisited_Click(object sender, System.EventArgs e)
        {
            try
            {
                MapController.CurLoc = null;
                lblLocationName.Text = "Visited Caches";
                System.Collections.ArrayList AList = new System.Collections.ArrayList();
                foreach (VisitX V in MapController.sVisits)
                {
                    if (!AList.Contains(V.CacheID))
                    {
                        AList.Add(V.CacheID);
                    }
                }
                MapController.CacheLoader = MapController.sCaches.GetCaches(AList);
                RelistCaches();
                ResetDetailText();
                MapController.CurCache = null;
                SetPanel(1);
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error importing visited caches."); }
        }

        /// <summary>
        /// Pads minutes and seconds to two digits and puts a colon after each part. Example: 1 h 5
        /// min 7 s gives "1:05:07:".
        /// </summary>
        private string ElapsedTimeString(TimeSpan ETime)
        {
            string FinalTime = ETime.Hours + ":";
            FinalTime += new string('0',2-ETime.Minutes.ToString().Length) + ETime.Minutes + ":";
            FinalTime += new string('0',2-ETime.Seconds.ToString().Length) + ETime.Seconds + ":";
            return FinalTime;
        }

        /// <summary>
        /// Rebuilds the location list. The first row is a "Total Caches" row with text "-1" and the
        /// size of the whole cache collection. Each location's own row follows, refreshed first.
        /// </summary>
        private void RelistLocations()
        {
            System.Windows.Forms.ListViewItem LVI = new ListViewItem();
            try
            {
                lvLocations.Items.Clear();
                LVI.Text = "-1";
                LVI.SubItems.Add("Total Caches");
                LVI.SubItems.Add(MapController.sCaches.Count.ToString());
                lvLocations.Items.Add(LVI);
                foreach (LocationX L in MapController.sLocations)
                {
                    L.UpdateLVI();
                    lvLocations.Items.Add(L.LVI);
                }
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error listing locations."); }
        }

        /// <summary>
        /// Rebuilds the location context menu on every popup. The export items are always enabled;
        /// what else is enabled depends on SelMapName. With nothing selected, all items are off.
        /// For "Total Caches", only activate and export are on. For a named location, all items are
        /// on.
        /// </summary>
        private void cmnuLocation_Popup(object sender, System.EventArgs e)
        {
            try
            {
                cmnuLocations.MenuItems.Clear();
                cmnuLocations.MenuItems.Add(mnuActivate);
                cmnuLocations.MenuItems.Add(mnuEditLocation);
                cmnuLocations.MenuItems.Add(mnuDeleteLocation);
                cmnuLocations.MenuItems.Add(mnuExport);
                mnuExportLOC.Enabled = true;
                mnuExportText.Enabled = true;
                mnuExportComma.Enabled = true;
                mnuExportShapefile.Enabled = true;
                mnuExportSTPushpinFile.Enabled = true;
                mnuExportMapopolis.Enabled = true;

                if (SelMapName == null)
                {
                    mnuActivate.Enabled = false;
                    mnuDeleteLocation.Enabled = false;
                    mnuEditLocation.Enabled = false;
                    mnuExport.Enabled = false;
                }
                else if (SelMapName == "Total Caches")
                {
                    mnuActivate.Enabled = true;
                    mnuDeleteLocation.Enabled = false;
                    mnuEditLocation.Enabled = false;
                    mnuExport.Enabled = true;
                }
                else
                {
                    mnuActivate.Enabled = true;
                    mnuDeleteLocation.Enabled = true;
                    mnuEditLocation.Enabled = true;
                    mnuExport.Enabled = true;
                }
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error setting popup menu."); }
        }

        /// <summary>
        /// Asks before activating the selected location. Choosing the location that is already
        /// active counts as No, so it is not loaded again.
        /// </summary>
        private void lvLocations_ItemActivate(object sender, System.EventArgs e)
        {
            try
            {
                DialogResult Res;
                if (MapController.CurLoc==null)
                {
                    Res = MessageBox.Show("Activate " + SelMapName + "?", "Smache", 
                        System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                else if (SelMapName != MapController.CurLoc.Name)
                {
                    Res = MessageBox.Show("Close " + MapController.CurLoc.Name +  " and activate "
                       + SelMapName + "?" , "Smache", System.Windows.Forms.MessageBoxButtons.YesNo, 
                       System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                else
                {
                    Res = DialogResult.No;
                }
                if (Res == DialogResult.Yes) mnuActivate_Click(null, null);

            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error querying activate location."); }
        }

        /// <summary>
        /// Makes the selected entry the current location. "Total Caches" loads every cache ID
        /// through MapController.World. A named location is looked up by name, and its caches and
        /// recent list are loaded.
        /// </summary>
        private void mnuActivate_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!(SelMapName == null))
                {
                    if (SelMapName=="Total Caches")
                    {
                        MapController.CurLoc = MapController.World;
                        lblLocationName.Text = MapController.CurLoc.Name;
                        MapController.CacheLoader = MapController.sCaches.GetCaches(MapController.sCaches.CacheIDList);
                    }
                    else
                    {
                        MapController.CurLoc = MapController.sLocations[SelMapName];
                        lblLocationName.Text = MapController.CurLoc.Name;
                        MapController.CacheLoader = MapController.CurLoc.GetAllCaches(false);
                        // The recent list is read here and written back by UpdateRecentList when
                        // the set is closed.
                        MapController.CurLoc.ReadRecentList();
                    }
                    RelistCaches();
                    ResetDetailText();
                    MapController.CurCache = null;
                    SetPanel(1);
                }
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error activating location."); }
        }

        /// <summary>
        /// Exports caches to a pushpin file named after the selected location. The NOMAP name maps
        /// to MapController.World; any other name is looked up in the location collection. The
        /// current loader and current cache are passed along.
        /// </summary>
        private void mnuCreatePushpinFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                dlgSave.FileName = SelMapName + ".psp";
                dlgSave.Filter = "MS S&T Pushpin File|*.psp";
                DialogResult DRes = dlgSave.ShowDialog();
                if (DRes == DialogResult.OK)
                {
                    string FName = dlgSave.FileName;
                    LocationX L = SelMapName == STool.stool.NOMAP ? MapController.World : MapController.sLocations[SelMapName];
                    ExportService.ExportToPushpins(L, FName, MapController.CacheLoader, MapController.CurCache, MapController.Setts);
                }
            }
            catch (Exception Exp) { MapController.ShowError(Exp, "Error writing caches to pushpins."); }
        }
    }
}
