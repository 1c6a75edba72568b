/*
 * Copies the settings dialog's controls into the shared MapController.Setts object and writes them
 * out when the form closes, unless the cancel menu set DoCancel first. The cache, waypoint and
 * detail column choices are kept in the settings as byte arrays of enum values. The Put methods
 * turn those arrays into checked ListView items. The Get methods rebuild the arrays from the
 * checked items, in their current list order. Page navigation shows one panel at a time, driven by
 * the text selected in cmbPage, and the arrow picture boxes move the selected list item up or
 * down, which sets the order that the Get methods save.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Smache
{
	public partial class frmSettings : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs as the form closes. A cancelled close returns at once, before any setting is
		/// touched. Otherwise any exception, such as a combo box with no selection or a baud rate
		/// that can't be parsed, sets e.Cancel so the dialog stays open after the error is shown.
		/// WriteSettings and the OK result are reached only when every step before them succeeds.
		/// </summary>
		private void frmSettings_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try{

			// Most values are set through S, while GetCacheList, GetDetailsList and
			// GetWaypointList write their arrays through MapController.Setts directly.
			STool.Settings	S = MapController.Setts;


			// mnuCancel_Click sets DoCancel before calling Close, so this branch skips all reading
			// and writing and reports Cancel to the caller.
			if(DoCancel) {DialogResult = DialogResult.Cancel; return;}

			// With radExisting checked the port comes from the combo box, otherwise from the free
			// text box; SelectedItem must be set in the first case or ToString throws, before any
			// setting changes, and the catch below reports the error and keeps the dialog open.
			string portName = (radExisting.Checked?cmbPortName.SelectedItem.ToString():txtPortName.Text);


			S.UserName = txtUserName.Text;
			// Latitude text is stored in Home.Y and longitude text in Home.X.
			S.Home.Y   = STool.stool.TextToDegree(txtHomeLat.Text);
			S.Home.X   = STool.stool.TextToDegree(txtHomeLong.Text);

			// Checkbox states are stored as ints through BoolToInt rather than as bools.
			S.DelGPX    = STool.stool.BoolToInt(chkDelGPX.Checked);
			S.FastImp   = STool.stool.BoolToInt(chkFastImp.Checked);
			S.LogCnt    = (int)nudLogCnt.Value;
			S.DaysNew   = (int)nudDaysNew.Value;
			S.DaysStale = (int)nudDaysStale.Value;
S.RecentCnt=(int)nudRecentCnt.Value;
S.ShowUnavailable=STool.stool.BoolToInt(chkShowUnavailable.Checked);

			// GetCacheList rebuilds the cache column array from the checked items of lvCaches, in
			// display order. It catches and reports its own errors, so a failure there doesn't
			// stop the rest of the save.
			GetCacheList();
			S.ShowHint    = STool.stool.BoolToInt(chkShowHint.Checked);
			GetDetailsList();
S.WPtCnt=(int)nudWptCnt.Value;
S.TrackInterval=(int)nudTrackCnt.Value;
S.TrackLen=STool.stool.BoolToInt(chkLabelLength.Checked);

			// Each switch matches the combo box's displayed text exactly. Text that matches no
			// case leaves the earlier setting unchanged.
			switch(cmbWaypointNames.SelectedItem.ToString())
			{
				case "Cache ID"		: S.WptLabel=STool.Settings.Labels.ID;	 	break;
				case "Cache Name"	: S.WptLabel=STool.Settings.Labels.Name; 	break;
				case "ID - Name"	: S.WptLabel=STool.Settings.Labels.IDName; 		break;
				case "Name - ID"	: S.WptLabel=STool.Settings.Labels.NameID; 		break;
			}

			GetWaypointList();
			// The scale text is converted by TextToScale. The choices in cmbMapScale depend on the
			// selected distance units, as rebuilt in cmbDistanceUnits_SelectedIndexChanged.
			S.MapScale = TextToScale(cmbMapScale.SelectedItem.ToString());

			switch(cmbLatLongFormat.SelectedItem.ToString())
			{
				case "Decimal Degrees"			: S.LatLongFormat=STool.Settings.LatLongFormats.DD;	 	break;
				case "Decimal Minutes"			: S.LatLongFormat=STool.Settings.LatLongFormats.DM; 	break;
				case "Degrees Minutes Seconds"	: S.LatLongFormat=STool.Settings.LatLongFormats.DMS;	break;
			}

			switch(cmbDistanceUnits.SelectedItem.ToString())
			{
				case "Metric"	: S.MetricMapUnits=1; break;
				case "Imperial"	: S.MetricMapUnits=0; break;
			}

			S.GPSPortName   = portName;
			// The selected baud-rate text is parsed to an int, so "9600" becomes 9600. Non-numeric
			// text throws and keeps the dialog open.
			S.GPSBaudRate   = int.Parse(cmbBaudRate.SelectedItem.ToString());
			S.DoBeep        = STool.stool.BoolToInt(chkGPSSignal.Checked);
			S.BeepFixOff    = STool.stool.BoolToInt(chkFixLost.Checked);
			S.BeepFixOn     = STool.stool.BoolToInt(chkFixFound.Checked);
			S.BeepTrack     = STool.stool.BoolToInt(chkTrackSample.Checked);
			S.BeepWpt       = STool.stool.BoolToInt(chkWaypointSample.Checked);

			S.CacheLOC.Name     = txtCLOCName.Text;
			S.CacheLOC.Type     = txtCLOCType.Text;
			S.CacheLOC.LinkText = txtCLOCText.Text;
			S.CacheLOC.Link     = txtCLOCLink.Text;

			S.WptLOC.Name       = txtWLOCName.Text;
			S.WptLOC.Type       = txtWLOCType.Text;
			S.WptLOC.LinkText   = txtWLOCText.Text;
			S.WptLOC.Link       = txtWLOCLink.Text;

			S.CachePSP.Title    = txtCPSPTitle.Text;
			S.CachePSP.Note     = txtCPSPNote.Text;
			S.CachePSP.Show     = chkCPSPShow.Checked?1:0;
			S.CachePSP.Merge    = radCPSPMerge.Checked?1:0;
			// Cache symbols come from GetSymbols over htCPSP. Waypoint symbols come from a single
			// numeric up-down, whose decimal value is stored as its string, so 18 becomes "18".
			S.CachePSP.Symbols  = GetSymbols(htCPSP);

			S.WptPSP.Title      = txtWPSPTitle.Text;
			S.WptPSP.Note       = txtWPSPNote.Text;
			S.WptPSP.Show       = chkWPSPShow.Checked?1:0;
			S.WptPSP.Merge      = radWPSPMerge.Checked?1:0;
			S.WptPSP.Symbols    = nudWPSPSymbol.Value.ToString();

			S.CacheMPL.Title    = txtCMPLTitle.Text;
			S.CacheMPL.Category = txtCMPLCategory.Text;
			S.CacheMPL.Info1    = txtCMPLNote1.Text;
			S.CacheMPL.Info2    = txtCMPLNote2.Text;
			S.CacheMPL.Info3    = txtCMPLNote3.Text;
			S.CacheMPL.Show     = chkCMPLShow.Checked?1:0;
			S.CacheMPL.Symbols  = GetSymbols(htCMPL);

			S.WptMPL.Title      = txtWMPLTitle.Text;
			S.WptMPL.Category   = txtWMPLCategory.Text;
			S.WptMPL.Info1      = txtWMPLNote1.Text;
			S.WptMPL.Info2      = txtWMPLNote2.Text;
			S.WptMPL.Info3      = txtWMPLNote3.Text;
			S.WptMPL.Show       = chkWMPLShow.Checked?1:0;
			S.WptMPL.Symbols    = nudWMPLSymbol.Value.ToString();

			// Each export format's field selection is read from its own ListView through
			// GetFieldList.
			S.CacheSHP.Fields   = GetFieldList(lvCSHPFields);
			S.CacheTXT.Fields   = GetFieldList(lvCTXTFields);
			S.WptSHP.Fields     = GetFieldList(lvWSHPFields);
			S.WptTXT.Fields     = GetFieldList(lvWTXTFields);

			S.CacheGPX.Name    = txtCGPXName.Text;
			S.CacheGPX.Type    = txtCGPXType.Text;
			S.CacheGPX.Cmt     = txtCGPXCmt.Text;
			S.CacheGPX.Desc    = txtCGPXDesc.Text;

			S.WptGPX.Name      = txtWGPXName.Text;
			S.WptGPX.Type      = txtWGPXType.Text;
			S.WptGPX.Cmt       = txtWGPXCmt.Text;
			S.WptGPX.Desc      = txtWGPXDesc.Text;

			// Writing happens once, after every value has been assigned, and the OK result tells
			// the caller that new settings were saved.
			S.WriteSettings();
			DialogResult = DialogResult.OK;
			}catch(Exception XX){e.Cancel = true; MapController.ShowError(XX,"Error reading new settings.");}
		}

		/// <summary>
		/// Enables the IP control while focus is on the sender. Any exception is swallowed so the
		/// focus change goes on.
		/// </summary>
		private void EnableIpOnEnter(object sender, System.EventArgs e)
		{
try{			IP.Enabled = true; 	}catch{}
		}

		/// <summary>
		/// Disables the IP control again when focus leaves; any exception is swallowed here too.
		/// </summary>
		private void DisableIpOnLeave(object sender, System.EventArgs e)
		{
try{			IP.Enabled = false;	}catch{}
		}

		/// <summary>
		/// DoCancel has to be set before Close, because frmSettings_Closing checks it first to skip
		/// saving.
		/// </summary>
		private void mnuCancel_Click(object sender, System.EventArgs e)
		{
			DoCancel = true;
			Close();
		}

		/// <summary>
		/// Runs whenever the distance units change so the scale list is rebuilt for them. Errors
		/// are reported rather than thrown.
		/// </summary>
		private void cmbDistanceUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try{

			SetScaleList(null);

			}catch(Exception XX){MapController.ShowError(XX,"Error switching scale unit list.");}
		}

		/// <summary>
		/// Only one of the two port inputs is enabled at a time, matching the one that
		/// frmSettings_Closing reads.
		/// </summary>
		private void radExisting_CheckedChanged(object sender, System.EventArgs e)
		{
			cmbPortName.Enabled = radExisting.Checked;
			txtPortName.Enabled = !radExisting.Checked;
		}
		/// <summary>
		/// Hides all eight panels and then shows the one whose name matches the selected text. Text
		/// matching none of the names leaves every panel hidden.
		/// </summary>
		private void cmbPage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			pnlGeneral.Visible = false;
			pnlGPS.Visible = false;
			pnlSound.Visible = false;
			pnlMapping.Visible = false;
			pnlWaypoints.Visible = false;
			pnlExport.Visible = false;
			pnlDetails.Visible = false;
			pnlCaches.Visible = false;

			switch(cmbPage.SelectedItem.ToString())
			{
				case "General"		: pnlGeneral.Visible = true; break;
				case "Caches"		: pnlCaches.Visible = true; break;
				case "Details"		: pnlDetails.Visible = true; break;
				case "Waypoints"	: pnlWaypoints.Visible = true; break;
				case "Export"		: pnlExport.Visible = true; break;
				case "Mapping"		: pnlMapping.Visible = true; break;
				case "Sounds"		: pnlSound.Visible = true; break;
				case "GPS"		: pnlGPS.Visible = true; break;
			}
		}

		/// <summary>
		/// Steps back through the page order General, Caches, Details, Waypoints, Export, Mapping,
		/// Sounds, GPS, wrapping from General to GPS. Setting SelectedItem raises
		/// cmbPage_SelectedIndexChanged, which swaps the panels. The else-if chain acts on the
		/// first visible panel it finds.
		/// </summary>
		private void btnPrevious_Click(object sender, System.EventArgs e)
		{
if(pnlGeneral.Visible)		cmbPage.SelectedItem="GPS";			else			
if(pnlGPS.Visible)		cmbPage.SelectedItem="Sounds";		else			
if(pnlSound.Visible)		cmbPage.SelectedItem="Mapping";		else			
if(pnlMapping.Visible)		cmbPage.SelectedItem="Export";		else			
if(pnlExport.Visible)		cmbPage.SelectedItem="Waypoints";	else			
if(pnlWaypoints.Visible)	cmbPage.SelectedItem="Details";		else			
if(pnlDetails.Visible)		cmbPage.SelectedItem="Caches";		else			
if(pnlCaches.Visible)		cmbPage.SelectedItem="General";				

		}

		/// <summary>
		/// Steps forward through the same page order, wrapping from GPS back to General.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
if(pnlGeneral.Visible)		cmbPage.SelectedItem="Caches";		else			
if(pnlGPS.Visible)		cmbPage.SelectedItem="General";		else			
if(pnlSound.Visible)		cmbPage.SelectedItem="GPS";			else			
if(pnlMapping.Visible)		cmbPage.SelectedItem="Sounds";		else			
if(pnlExport.Visible)		cmbPage.SelectedItem="Mapping";		else			
if(pnlWaypoints.Visible)	cmbPage.SelectedItem="Export";		else			
if(pnlDetails.Visible)		cmbPage.SelectedItem="Waypoints";	else			
if(pnlCaches.Visible)		cmbPage.SelectedItem="Details";						
		}




		/// <summary>
		/// Fills lvCaches with the saved columns first, checked and in saved order, then adds each
		/// of the 13 headings not yet placed, unchecked and in enum value order. For example, a
		/// saved array of Name then Cache ID yields those two checked at the top, followed by the
		/// other eleven unchecked.
		/// </summary>
		private void PutCacheList()
		{
			bool[]			b = new bool[13];
			STool.Settings.CacheColumnHeadings	ch;
			ListViewItem	lv=null;

			try{
			lvCaches.Items.Clear();
			foreach(byte i in MapController.Setts.CacheColumns)
			{ 
				ch = (STool.Settings.CacheColumnHeadings)i;
				switch(ch)
				{
					case STool.Settings.CacheColumnHeadings.Available	: lv = new ListViewItem("Available");	break;
					case STool.Settings.CacheColumnHeadings.CacheID   	: lv = new ListViewItem("Cache ID");    break;
					case STool.Settings.CacheColumnHeadings.Difficulty   	: lv = new ListViewItem("Difficulty");  break;
					case STool.Settings.CacheColumnHeadings.VisitType   	: lv = new ListViewItem("Visit Type");  break;
					case STool.Settings.CacheColumnHeadings.VisitDate  	: lv = new ListViewItem("Visit Date");  break;
					case STool.Settings.CacheColumnHeadings.Name   	: lv = new ListViewItem("Name");        break;
					case STool.Settings.CacheColumnHeadings.Owner 	: lv = new ListViewItem("Owner");       break;
					case STool.Settings.CacheColumnHeadings.Size  	: lv = new ListViewItem("Size");        break;
					case STool.Settings.CacheColumnHeadings.Terrain  	: lv = new ListViewItem("Terrain");     break;
					case STool.Settings.CacheColumnHeadings.Type   	: lv = new ListViewItem("Type");        break;
					case STool.Settings.CacheColumnHeadings.Distance  	: lv = new ListViewItem("Distance");    break;
					case STool.Settings.CacheColumnHeadings.BugCount  	: lv = new ListViewItem("Travelbugs");  break;
					case STool.Settings.CacheColumnHeadings.Stale   	: lv = new ListViewItem("Stale");       break;
				}
				lv.Checked=true;
				lvCaches.Items.Add(lv);
				// The saved byte values are used as indexes into b, so each must lie between 0 and
				// 12.
				b[i]=true;
			}
			for(int n=0;n<13;n++)
				if(!(b[n]))
				{
					ch = (STool.Settings.CacheColumnHeadings)n;
					switch(ch)
					{
						case STool.Settings.CacheColumnHeadings.Available	: lv = new ListViewItem("Available");	break;
						case STool.Settings.CacheColumnHeadings.CacheID   	: lv = new ListViewItem("Cache ID");    break;
						case STool.Settings.CacheColumnHeadings.Difficulty   	: lv = new ListViewItem("Difficulty");  break;
						case STool.Settings.CacheColumnHeadings.VisitType   	: lv = new ListViewItem("Visit Type");  break;
						case STool.Settings.CacheColumnHeadings.VisitDate  	: lv = new ListViewItem("Visit Date");  break;
						case STool.Settings.CacheColumnHeadings.Name   	: lv = new ListViewItem("Name");        break;
						case STool.Settings.CacheColumnHeadings.Owner 	: lv = new ListViewItem("Owner");       break;
						case STool.Settings.CacheColumnHeadings.Size  	: lv = new ListViewItem("Size");        break;
						case STool.Settings.CacheColumnHeadings.Terrain  	: lv = new ListViewItem("Terrain");     break;
						case STool.Settings.CacheColumnHeadings.Type   	: lv = new ListViewItem("Type");        break;
						case STool.Settings.CacheColumnHeadings.Distance  	: lv = new ListViewItem("Distance");    break;
						case STool.Settings.CacheColumnHeadings.BugCount  	: lv = new ListViewItem("Travelbugs");  break;
						case STool.Settings.CacheColumnHeadings.Stale   	: lv = new ListViewItem("Stale");       break;
					}
					lv.Checked=false;
					lvCaches.Items.Add(lv);	
				}
			}catch(Exception XX){MapController.ShowError(XX,"Error setting cache column heading list.");}
		}

		/// <summary>
		/// Builds the name-to-number table in LookupTables once, on the first call, and reuses it
		/// after that. A first pass counts the checked items so the array is sized exactly. A
		/// second pass fills it in list order, so the order the arrows set becomes the saved column
		/// order.
		/// </summary>
		private void GetCacheList()
		{
			int		cnt=0;
			if(LookupTables.CacheColumnNames==null) 
			{
				Hashtable H = new Hashtable(26,0.5f);
				H.Add("Available",0);
				H.Add("Cache ID",1);
				H.Add("Difficulty",2);
				H.Add("Visit Type",3);
				H.Add("Visit Date",4);
				H.Add("Name",5);
				H.Add("Owner",6);
				H.Add("Size",7);
				H.Add("Terrain",8);
				H.Add("Type",9);
				H.Add("Distance",10);
				H.Add("Travelbugs",11);
				H.Add("Stale",12);
				LookupTables.CacheColumnNames=H;
			}

			try{

			foreach(ListViewItem lvi in lvCaches.Items) if(lvi.Checked)cnt++;
			MapController.Setts.CacheColumns = new byte[cnt];
			// cnt starts at -1 and is incremented before each write, so the first checked item
			// lands at index 0.
			cnt=-1;
			foreach(ListViewItem lvi in lvCaches.Items) 
				if(lvi.Checked) 
				{ 
					cnt++;
					// The Hashtable indexer returns null for an unknown key, so it is checked
					// before the unboxing cast, which would throw on null. A checked item with
					// unknown text leaves its slot at the default byte value of 0.
					if(LookupTables.CacheColumnNames[lvi.Text]!=null)
					switch((int)LookupTables.CacheColumnNames[lvi.Text])
					{
						case 0 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.Available; break;
						case 1 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.CacheID; break;
						case 2 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.Difficulty; break;
						case 3 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.VisitType; break;
						case 4 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.VisitDate; break;
						case 5 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.Name; break;
						case 6 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.Owner; break;
						case 7 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.Size; break;
						case 8 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.Terrain; break;
						case 9 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.Type; break;
						case 10 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.Distance; break;
						case 11 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.BugCount; break;
						case 12 : MapController.Setts.CacheColumns[cnt]=(byte)STool.Settings.CacheColumnHeadings.Stale; break;
					}
				}

			}catch(Exception XX){MapController.ShowError(XX,"Error setting cache column array.");}
		}

		/// <summary>
		/// Follows the same pattern as PutCacheList for the four waypoint headings, with the Length
		/// heading shown as "Distance".
		/// </summary>
		private void PutWaypointList()
		{
			bool[]			b = new bool[4];
			STool.Settings.WaypointColumnHeadings	ch;
			ListViewItem	lv=null;

			try{
			lvWaypoints.Items.Clear();
			foreach(byte i in MapController.Setts.WaypointColumns)
			{ 
				ch = (STool.Settings.WaypointColumnHeadings)i;
				switch(ch)
				{
					case STool.Settings.WaypointColumnHeadings.Name : lv = new ListViewItem("Name");	break;
					case STool.Settings.WaypointColumnHeadings.Note : lv = new ListViewItem("Note");    break;
					case STool.Settings.WaypointColumnHeadings.Type  : lv = new ListViewItem("Type");    break;
					case STool.Settings.WaypointColumnHeadings.Length : lv = new ListViewItem("Distance");    break;
				}
				lv.Checked=true;
				lvWaypoints.Items.Add(lv);
				b[i]=true;
			}
			for(int n=0;n<4;n++)
				if(!(b[n]))
				{
					ch = (STool.Settings.WaypointColumnHeadings)n;
					switch(ch)
					{
						case STool.Settings.WaypointColumnHeadings.Name : lv = new ListViewItem("Name");	break;
						case STool.Settings.WaypointColumnHeadings.Note : lv = new ListViewItem("Note");    break;
						case STool.Settings.WaypointColumnHeadings.Type  : lv = new ListViewItem("Type");    break;
						case STool.Settings.WaypointColumnHeadings.Length : lv = new ListViewItem("Distance");    break;
					}
					lv.Checked=false;
					lvWaypoints.Items.Add(lv);	
				}
			}catch(Exception XX){MapController.ShowError(XX,"Error setting waypoint column heading list.");}
		}

		/// <summary>
		/// Uses the same count-then-fill passes as GetCacheList, but matches the item text directly
		/// with no lookup table. "Distance" maps back to the Length heading.
		/// </summary>
		private void GetWaypointList()
		{
			int		cnt=0;
			try{
			foreach(ListViewItem lvi in lvWaypoints.Items) if(lvi.Checked)cnt++;
			MapController.Setts.WaypointColumns = new byte[cnt];
			cnt=-1;
			foreach(ListViewItem lvi in lvWaypoints.Items) 
				if(lvi.Checked) 
				{ 
					cnt++;
					switch(lvi.Text)
					{
						case "Name"	: MapController.Setts.WaypointColumns[cnt]=(byte)STool.Settings.WaypointColumnHeadings.Name; break;
						case "Note" : MapController.Setts.WaypointColumns[cnt]=(byte)STool.Settings.WaypointColumnHeadings.Note; break;
						case "Type" : MapController.Setts.WaypointColumns[cnt]=(byte)STool.Settings.WaypointColumnHeadings.Type; break;
						case "Distance": MapController.Setts.WaypointColumns[cnt]=(byte)STool.Settings.WaypointColumnHeadings.Length; break;
					}
				}

			}catch(Exception XX){MapController.ShowError(XX,"Error setting waypoint column array.");}
		}

		/// <summary>
		/// Unlike the column lists, detail items keep their fixed order and only their check state
		/// changes. All items are cleared first, then the item whose text matches each saved
		/// heading is checked.
		/// </summary>
		private void PutDetailsList()
		{
			STool.Settings.DetailHeadings	dh;
			string					s="";

			try{
			foreach(ListViewItem lv in lvDetails.Items) lv.Checked=false;

			foreach(byte i in MapController.Setts.Details)
			{ 
				dh = (STool.Settings.DetailHeadings)i;
				switch(dh)
				{
					case STool.Settings.DetailHeadings.Available	: s = "Available";	break;
					case STool.Settings.DetailHeadings.Country   	: s = "Country"; 	break;
					case STool.Settings.DetailHeadings.DatePlaced   	: s = "Date Placed";	break;
					case STool.Settings.DetailHeadings.Difficulty   	: s = "Difficulty";  	break;
					case STool.Settings.DetailHeadings.Hint  	: s = "Hint";  		break;
					case STool.Settings.DetailHeadings.LastLog   	: s = "Last Log";  	break;
					case STool.Settings.DetailHeadings.LastUpdate  	: s = "Last Update";  	break;
					case STool.Settings.DetailHeadings.Latitude   	: s = "Latitude";        break;
					case STool.Settings.DetailHeadings.Link 	: s = "Link";       	break;
					case STool.Settings.DetailHeadings.LongDescription  	: s = "Long Description";  break;
					case STool.Settings.DetailHeadings.Longitude   	: s = "Longitude";       break;
					case STool.Settings.DetailHeadings.ShortDescription    : s = "Short Description";       break;
					case STool.Settings.DetailHeadings.Size   	: s = "Size";        break;
					case STool.Settings.DetailHeadings.State 	: s = "State";     	break;
					case STool.Settings.DetailHeadings.Terrain   	: s = "Terrain";     break;
					case STool.Settings.DetailHeadings.Type   	: s = "Type";        break;
					case STool.Settings.DetailHeadings.VisitStatus      : s = "Visit Status";   break;
				}
				foreach(ListViewItem lv in lvDetails.Items) if(lv.Text==s){lv.Checked=true;break;}
			}
			}catch(Exception XX){MapController.ShowError(XX,"Error setting detail heading list.");}
		}
		/// <summary>
		/// Uses the same lazily built table and two passes as GetCacheList, for the 17 detail
		/// names. The array follows the item order of lvDetails.
		/// </summary>
		private void GetDetailsList()
		{
			if(LookupTables.DetailNames==null)
			{
				Hashtable H = new Hashtable(34,0.5f);
				H.Add("Available",0);
				H.Add("Country",1);
				H.Add("Date Placed",2);
				H.Add("Difficulty",3);
				H.Add("Hint",4);
				H.Add("Last Log",5);
				H.Add("Last Update",6);
				H.Add("Latitude",7);
				H.Add("Link",8);
				H.Add("Long Description",9);
				H.Add("Longitude",10);
				H.Add("Short Description",11);
				H.Add("Size",12);
				H.Add("State",13);
				H.Add("Terrain",14);
				H.Add("Type",15);
				H.Add("Visit Status",16);
				LookupTables.DetailNames=H;
			}


			int		cnt=0;
			try{
			foreach(ListViewItem lvi in lvDetails.Items) if(lvi.Checked)cnt++;
			MapController.Setts.Details = new byte[cnt];
			cnt=-1;
			foreach(ListViewItem lvi in lvDetails.Items) 
				if(lvi.Checked) 
				{ 
					cnt++;
					if(LookupTables.DetailNames[lvi.Text]!=null)
					switch((int)LookupTables.DetailNames[lvi.Text])
					{
						case 0 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.Available; break;
						case 1 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.Country; break;
						case 2 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.DatePlaced; break;
						case 3 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.Difficulty; break;
						case 4 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.Hint; break;
						case 5 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.LastLog; break;
						case 6 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.LastUpdate; break;
						case 7 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.Latitude; break;
						case 8 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.Link; break;
						case 9 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.LongDescription; break;
						case 10 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.Longitude; break;
						case 11 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.ShortDescription; break;
						case 12 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.Size; break;
						case 13 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.State; break;
						case 14 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.Terrain; break;
						case 15 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.Type; break;
						case 16 : MapController.Setts.Details[cnt]=(byte)STool.Settings.DetailHeadings.VisitStatus; break;
					}
				}

			}catch(Exception XX){MapController.ShowError(XX,"Error setting detail heading array.");}

		}

		/// <summary>
		/// Shows the pressed (Inv) image while the mouse button is down. Only picCachesUp and
		/// picWaypointsUp count as up arrows, and every other sender gets the down-arrow image.
		/// </summary>
		private void picArrow_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox	pb = (PictureBox)sender;
			if(pb==picCachesUp||pb==picWaypointsUp) 
				pb.Image=(Image)MapController.Imgs.UpArrow.Inv;
			else
				pb.Image=(Image)MapController.Imgs.DownArrow.Inv;
		}

		/// <summary>
		/// Restores the normal image, then moves the first selected item one place. The cache
		/// arrows act on lvCaches and any other sender acts on lvWaypoints.
		/// </summary>
		private void picArrow_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try{
			ListViewItem	lvi;
			ListView		lv;
			PictureBox	pb = (PictureBox)sender;

			if(pb==picCachesUp||pb==picWaypointsUp) 
				pb.Image=(Image)MapController.Imgs.UpArrow.Reg;
			else
				pb.Image=(Image)MapController.Imgs.DownArrow.Reg;

			int n;
			bool b,u;

			if(pb==picCachesUp||pb==picCachesDown)
			{
				lv = lvCaches;
				u  = pb==picCachesUp;

			}else{
				lv = lvWaypoints;
				u  = pb==picWaypointsUp;
			}

			// Returns with no change when nothing is selected or the item is already at the end it
			// would move past. With five items, Down on index 4 returns, while Up on index 2 moves
			// the item to index 1.
			if(lv.SelectedIndices.Count==0) return;
			n = lv.SelectedIndices[0];
			if(n==lv.Items.Count-1&&!u) return;
			if(n==0)if(u) return;
			lvi=lv.Items[n];
			// The checked state is read before Remove and set again after Insert, so the item
			// keeps its checked state through the move.
			b  = lvi.Checked;
			lv.Items.Remove(lvi);

			// After Remove, the items past n shift down by one, so inserting at n+1 puts the item
			// after its old neighbour. For example, A,B,C with B moving down becomes A,C and then
			// A,C,B.
			lv.Items.Insert(u?n-1:n+1,lvi);

			// Scrolls to the new position and reselects the item so it stays SelectedIndices[0],
			// which lets repeated clicks keep moving it.
			lv.EnsureVisible(lvi.Index);
			lvi.Selected=true;
			lvi.Checked=b;
			}catch(Exception XX){MapController.ShowError(XX,"Error rearranging items.");}
		}

	}
}
