/*
 * Loads the shared settings object from MapController.Setts into the settings form's controls, and
 * converts between stored values and what the controls show. SetDialog goes through every settings
 * page in turn, using helpers for the harder fields. Pipe-delimited strings become checked list
 * items (SetFieldList) or symbol hashtables (SetSymbols), and GetFieldList and GetSymbols rebuild
 * those strings. The map scale is stored as a number and shown as text through ScaleToText and
 * TextToScale. SetScaleList rebuilds the scale choices for metric or imperial units. If any step
 * in SetDialog throws, the rest is skipped and the error goes to MapController.ShowError.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using OpenNETCF.Win32;
using STool;


namespace Smache
{
	public partial class frmSettings : System.Windows.Forms.Form
	{
		#region Interface Declarations

		#region Public Functions and procedures

		public void SetDialog()
		{
			Settings s=MapController.Setts;
			try
			{
				// The wait cursor is reset after the try/catch, so it goes back to default whether
				// loading succeeds or fails.
				Cursor.Current=Cursors.WaitCursor;
				lvCaches.Font=txtUserName.Font;
				lvWaypoints.Font=txtUserName.Font;
				lvDetails.Font=txtUserName.Font;
				lvCSHPFields.Font=txtUserName.Font;
				lvWSHPFields.Font=txtUserName.Font;
				lvCTXTFields.Font=txtUserName.Font;
				lvWTXTFields.Font=txtUserName.Font;
				picCachesUp.MouseDown+=new MouseEventHandler(picArrow_MouseDown);
				picCachesUp.MouseUp+=new MouseEventHandler(picArrow_MouseUp);
				picCachesDown.MouseDown+=new MouseEventHandler(picArrow_MouseDown);
				picCachesDown.MouseUp+=new MouseEventHandler(picArrow_MouseUp);
				
				picWaypointsUp.MouseDown+=new MouseEventHandler(picArrow_MouseDown);
				picWaypointsUp.MouseUp+=new MouseEventHandler(picArrow_MouseUp);
				picWaypointsDown.MouseDown+=new MouseEventHandler(picArrow_MouseDown);
				picWaypointsDown.MouseUp+=new MouseEventHandler(picArrow_MouseUp);

				// The port list must be filled first, because the branch on cmbPortName.Items
				// below decides between the detected-port combo and the free-text port name.
				GetGPSPorts();

				txtUserName.Text=s.UserName;
				// Home is kept in decimal degrees, with Y as latitude and X as longitude, and is
				// shown in the format the user has chosen.
				switch(MapController.Setts.LatLongFormat)
				{
					case Settings.LatLongFormats.DD:
						txtHomeLat.Text=s.Home.Y.ToString();
						txtHomeLong.Text=s.Home.X.ToString();
						break;
					case Settings.LatLongFormats.DM:
						txtHomeLat.Text=stool.DDtoDM(s.Home.Y,4,true);
						txtHomeLong.Text=stool.DDtoDM(s.Home.X,4,true);
						break;
					case Settings.LatLongFormats.DMS:
						txtHomeLat.Text=stool.DDtoDMS(s.Home.Y,2,true);
						txtHomeLong.Text=stool.DDtoDMS(s.Home.X,2,true);
						break;
				}
				// Flags are stored as integers. Only 1 checks the box; any other value leaves it
				// unchecked.
				chkDelGPX.Checked=s.DelGPX==1;
				chkFastImp.Checked=s.FastImp==1;
				// Setting a NumericUpDown Value outside its Minimum/Maximum throws, which stops
				// the rest of the loading and goes to the catch below.
				nudLogCnt.Value=s.LogCnt;
				nudDaysNew.Value=s.DaysNew;
				nudDaysStale.Value=s.DaysStale;
				nudRecentCnt.Value=s.RecentCnt;
				chkShowUnavailable.Checked=s.ShowUnavailable==1;
				PutCacheList();
				chkShowHint.Checked=s.ShowHint==1;
				PutDetailsList();
				nudWptCnt.Value=s.WPtCnt;
				nudTrackCnt.Value=s.TrackInterval;
				// A label value that matches none of these cases leaves the combo's selection as
				// it was.
				switch(s.WptLabel)
				{
					case Settings.Labels.ID:
						cmbWaypointNames.SelectedItem="Cache ID";
						break;
					case Settings.Labels.IDName:
						cmbWaypointNames.SelectedItem="ID - Name";
						break;
					case Settings.Labels.Name:
						cmbWaypointNames.SelectedItem="Cache Name";
						break;
					case Settings.Labels.NameID:
						cmbWaypointNames.SelectedItem="Name - ID";
						break;
				}
				chkLabelLength.Checked=s.TrackLen==1;
				PutWaypointList();

				switch(s.LatLongFormat)
				{
					case Settings.LatLongFormats.DD:
						cmbLatLongFormat.SelectedItem="Decimal Degrees";
						break;
					case Settings.LatLongFormats.DM:
						cmbLatLongFormat.SelectedItem="Decimal Minutes";
						break;
					case Settings.LatLongFormats.DMS:
						cmbLatLongFormat.SelectedItem="Degrees Minutes Seconds";
						break;
				}
				// The unit combo must be set before SetScaleList runs, because SetScaleList reads
				// cmbDistanceUnits.SelectedItem to choose which list to build. A value other than
				// 0 or 1 skips both.
				switch(s.MetricMapUnits)
				{
					case 1:
						cmbDistanceUnits.SelectedItem="Metric";
						SetScaleList(ScaleToText(s.MapScale,true));
						break;
					case 0:
						cmbDistanceUnits.SelectedItem="Imperial";
						SetScaleList(ScaleToText(s.MapScale,false));
						break;
				}

				// A saved port that is among the detected ports is picked from the combo.
				// Otherwise it is shown in the free-text box with the combo disabled.
				if (cmbPortName.Items.Contains(s.GPSPortName))
				{
					radExisting.Checked=true;
					cmbPortName.Enabled=true;
					txtPortName.Enabled=false;
					cmbPortName.SelectedItem=s.GPSPortName;
				}
				else
				{
					radExisting.Checked=false;
					cmbPortName.Enabled=false;
					txtPortName.Enabled=true;
					txtPortName.Text=s.GPSPortName;
				}
				cmbBaudRate.SelectedItem=s.GPSBaudRate.ToString();
				chkFixFound.Checked=s.BeepFixOn==1;
				chkFixLost.Checked=s.BeepFixOff==1;
				chkGPSSignal.Checked=s.DoBeep==1;
				chkTrackSample.Checked=s.BeepTrack==1;
				chkWaypointSample.Checked=s.BeepWpt==1;

				txtCLOCName.Text=s.CacheLOC.Name;
				txtCLOCType.Text=s.CacheLOC.Type;
				txtCLOCText.Text=s.CacheLOC.LinkText;
				txtCLOCLink.Text=s.CacheLOC.Link;
				txtWLOCName.Text=s.WptLOC.Name;
				txtWLOCType.Text=s.WptLOC.Type;
				txtWLOCText.Text=s.WptLOC.LinkText;
				txtWLOCLink.Text=s.WptLOC.Link;

				txtCPSPTitle.Text=s.CachePSP.Title;
				txtCPSPNote.Text=s.CachePSP.Note;
				chkCPSPShow.Checked=s.CachePSP.Show==1;
				// Overwrite is checked first and Merge is set afterwards, so Overwrite stays
				// selected when Merge is stored as 0.
				radCPSPOverwrite.Checked=true;
				radCPSPMerge.Checked=s.CachePSP.Merge==1;
				// Cache symbols are five pipe-separated numbers. The waypoint symbol below is a
				// single number, and int.Parse throws if it is not numeric.
				SetSymbols(s.CachePSP.Symbols,htCPSP);
				
				txtWPSPTitle.Text=s.WptPSP.Title;
				txtWPSPNote.Text=s.WptPSP.Note;
				chkWPSPShow.Checked=s.WptPSP.Show==1;
				radWPSPOverwrite.Checked=true;
				radWPSPMerge.Checked=s.WptPSP.Merge==1;
				nudWPSPSymbol.Value=int.Parse(s.WptPSP.Symbols);
				
				txtCMPLTitle.Text=s.CacheMPL.Title;
				txtCMPLCategory.Text=s.CacheMPL.Category;
				txtCMPLNote1.Text=s.CacheMPL.Info1;
				txtCMPLNote2.Text=s.CacheMPL.Info2;
				txtCMPLNote3.Text=s.CacheMPL.Info3;
				chkCMPLShow.Checked=s.CacheMPL.Show==1;
				SetSymbols(s.CacheMPL.Symbols,htCMPL);
				
				txtWMPLTitle.Text=s.WptMPL.Title;
				txtWMPLCategory.Text=s.WptMPL.Category;
				txtWMPLNote1.Text=s.WptMPL.Info1;
				txtWMPLNote2.Text=s.WptMPL.Info2;
				txtWMPLNote3.Text=s.WptMPL.Info3;
				chkWMPLShow.Checked=s.WptMPL.Show==1;
				nudWMPLSymbol.Value=int.Parse(s.WptMPL.Symbols);
				
				SetFieldList(lvCSHPFields,CacheFieldNames.GetList(),s.CacheSHP.Fields);
				SetFieldList(lvWSHPFields,WaypointFieldNames.GetList(),s.WptSHP.Fields);
				SetFieldList(lvCTXTFields,CacheFieldNames.GetList(),s.CacheTXT.Fields);
				SetFieldList(lvWTXTFields,WaypointFieldNames.GetList(),s.WptTXT.Fields);
				
				txtCGPXName.Text=s.CacheGPX.Name;
				txtCGPXType.Text=s.CacheGPX.Type;
				txtCGPXCmt.Text=s.CacheGPX.Cmt;
				txtCGPXDesc.Text=s.CacheGPX.Desc;
				txtWGPXName.Text=s.WptGPX.Name;
				txtWGPXType.Text=s.WptGPX.Type;
				txtWGPXCmt.Text=s.WptGPX.Cmt;
				txtWGPXDesc.Text=s.WptGPX.Desc;
				
				// The Insert Value menus are rebuilt from the field-name lists each time the
				// dialog is loaded.
				SetCacheFieldMenu();
				SetWptFieldMenu();

				cmbCPSPSymbol.SelectedItem="Normal";
				cmbCMPLSymbol.SelectedItem="Normal";
				cmbFormat.SelectedItem="Cache: LOC";
				cmbPage.SelectedItem="General";

				SetCBContextMenus();
			}
			catch(Exception Ex)
			{
				MapController.ShowError(Ex,"Error setting settings dialog.");
			}
			Cursor.Current=Cursors.Default;
		}
		
		/// <summary>
		/// Builds an "Insert Value" menu with one child per cache field name. Every child shares
		/// mnuInsertValue_Click, so that handler has only the sender to tell which field was
		/// picked.
		/// </summary>
		private void SetCacheFieldMenu()
		{
			ArrayList list=CacheFieldNames.GetList();
			CacheFieldMenu=new MenuItem();
			CacheFieldMenu.Text="Insert Value";
			MenuItem mnu;
			foreach(string st in list)
			{
				mnu=new MenuItem();
				mnu.Text=st;
				mnu.Click+=new EventHandler(mnuInsertValue_Click);
				CacheFieldMenu.MenuItems.Add(mnu);
			}
		}

		/// <summary>
		/// Same as the cache menu but for waypoint field names. WptFieldMenu is replaced with a new
		/// MenuItem on each call.
		/// </summary>
		private void SetWptFieldMenu()
		{
			ArrayList list=WaypointFieldNames.GetList();
			WptFieldMenu=new MenuItem();
			WptFieldMenu.Text="Insert Value";
			MenuItem mnu;
			foreach(string st in list)
			{
				mnu=new MenuItem();
				mnu.Text=st;
				mnu.Click+=new EventHandler(mnuInsertValue_Click);
				WptFieldMenu.MenuItems.Add(mnu);
			}
		}

		/// <summary>
		/// Expects exactly five integers, in the order Normal, Found, DNF, Unavailable, Travelbugs.
		/// For example, "1|2|3|4|5" sets Normal=1 up to Travelbugs=5. A wrong count throws, a
		/// non-numeric part throws FormatException, and existing keys are overwritten.
		/// </summary>
		private void SetSymbols(string s, Hashtable ht)
		{
			string[] arr=s.Split('|');
			if (arr.Length!=5)
				throw new Exception("Invalid export symbol set length");
			ht["Normal"]=int.Parse(arr[0]);
			ht["Found"]=int.Parse(arr[1]);
			ht["DNF"]=int.Parse(arr[2]);
			ht["Unavailable"]=int.Parse(arr[3]);
			ht["Travelbugs"]=int.Parse(arr[4]);
		}

		/// <summary>
		/// Builds the inverse of SetSymbols, in the same key order. All five keys must already be
		/// in the table, since a missing key gives null and ToString then throws.
		/// </summary>
		private string GetSymbols(Hashtable ht)
		{
			return ht["Normal"].ToString()+"|"+ht["Found"].ToString()+"|"+ht["DNF"].ToString()+
				"|"+ht["Unavailable"].ToString()+"|"+ht["Travelbugs"].ToString();
		}				

		/// <summary>
		/// Adds one item per name, in the order of list, and checks it when the name appears
		/// exactly among the pipe-separated parts of s. For example, names A,B,C with s "C|A" check
		/// A and C. Names in s that are not in list are ignored. An empty s checks nothing unless a
		/// name is empty.
		/// </summary>
		private void SetFieldList(ListView lv, ArrayList list, string s)
		{
			string[] arr=s.Split('|');
			ArrayList check=new ArrayList(arr);
			ListViewItem item;
			foreach(string st in list)
			{
				item=new ListViewItem(st);
				item.Checked=check.Contains(st);
				lv.Items.Add(item);
			}
		}

		/// <summary>
		/// Joins the texts of checked items in list order and drops the trailing pipe. For example,
		/// A and C checked gives "A|C|" and then "A|C". With nothing checked the result is "".
		/// </summary>
		private string GetFieldList(ListView lv)
		{
			string st="";
			foreach(ListViewItem item in lv.Items)
			{
				if (item.Checked)
					st+=item.Text+"|";
			}
			if (st.EndsWith("|"))
				st=st.Substring(0,st.Length-1);
			return st;
		}
		
		/// <summary>
		/// The text to select comes from Scale if given, otherwise from the current selection,
		/// otherwise "25 feet". The item list is then rebuilt for the current units, and text in
		/// the other unit system is translated through the tables below.
		/// </summary>
		private void SetScaleList(string Scale)
		{
			string sl;
			if (Scale==null && cmbMapScale.SelectedItem!=null)
				sl=cmbMapScale.SelectedItem.ToString();
			else if (Scale!=null)
				sl=Scale;
			else
				sl="25 feet";
			if (cmbDistanceUnits.SelectedItem.ToString()=="Metric")
			{
				cmbMapScale.Items.Clear();
				cmbMapScale.Items.Add("10 meters");
				cmbMapScale.Items.Add("20 meters");
				cmbMapScale.Items.Add("50 meters");
				cmbMapScale.Items.Add("100 meters");
				cmbMapScale.Items.Add("200 meters");
				cmbMapScale.Items.Add("500 meters");
				cmbMapScale.Items.Add("1 kilometer");
				cmbMapScale.Items.Add("2 kilometers");
				cmbMapScale.Items.Add("5 kilometers");
				cmbMapScale.Items.Add("10 kilometers");
				cmbMapScale.Items.Add("20 kilometers");
				cmbMapScale.Items.Add("50 kilometers");
				// "kilometer" also contains "meter", so every metric label is selected directly.
				// Both 25 feet and 50 feet map to 10 meters, so 25 feet → 10 meters → 50 feet does
				// not come back to where it started.
				if (sl.IndexOf("meter")>=0)
				{
					cmbMapScale.SelectedItem=sl;
				}
				else
				{
					// Text matching no case leaves no entry picked from the new list.
					switch(sl)
					{
						case "25 feet":
							cmbMapScale.SelectedItem="10 meters";
							break;
						case "50 feet":
							cmbMapScale.SelectedItem="10 meters";
							break;
						case "100 feet":
							cmbMapScale.SelectedItem="20 meters";
							break;
						case "200 feet":
							cmbMapScale.SelectedItem="50 meters";
							break;
						case "500 feet":
							cmbMapScale.SelectedItem="100 meters";
							break;
						case "1000 feet":
							cmbMapScale.SelectedItem="200 meters";
							break;
						case "1/4 mile":
							cmbMapScale.SelectedItem="500 meters";
							break;
						case "1/2 mile":
							cmbMapScale.SelectedItem="1 kilometer";
							break;
						case "1 mile":
							cmbMapScale.SelectedItem="2 kilometers";
							break;
						case "2 miles":
							cmbMapScale.SelectedItem="5 kilometers";
							break;
						case "5 miles":
							cmbMapScale.SelectedItem="10 kilometers";
							break;
						case "10 miles":
							cmbMapScale.SelectedItem="20 kilometers";
							break;
						case "20 miles":
							cmbMapScale.SelectedItem="50 kilometers";
							break;
					}
				}
			}
			else
			{
				cmbMapScale.Items.Clear();
				cmbMapScale.Items.Add("25 feet");
				cmbMapScale.Items.Add("50 feet");
				cmbMapScale.Items.Add("100 feet");
				cmbMapScale.Items.Add("200 feet");
				cmbMapScale.Items.Add("500 feet");
				cmbMapScale.Items.Add("1000 feet");
				cmbMapScale.Items.Add("1/4 mile");
				cmbMapScale.Items.Add("1/2 mile");
				cmbMapScale.Items.Add("1 mile");
				cmbMapScale.Items.Add("2 miles");
				cmbMapScale.Items.Add("5 miles");
				cmbMapScale.Items.Add("10 miles");
				cmbMapScale.Items.Add("20 miles");
				// Here too a "meter" match covers kilometer labels, and each metric label maps to
				// one imperial label.
				if (sl.IndexOf("meter")>=0)
				{
					switch(sl)
					{
						case "10 meters":
							cmbMapScale.SelectedItem="50 feet";
							break;
						case "20 meters":
							cmbMapScale.SelectedItem="100 feet";
							break;
						case "50 meters":
							cmbMapScale.SelectedItem="200 feet";
							break;
						case "100 meters":
							cmbMapScale.SelectedItem="500 feet";
							break;
						case "200 meters":
							cmbMapScale.SelectedItem="1000 feet";
							break;
						case "500 meters":
							cmbMapScale.SelectedItem="1/4 mile";
							break;
						case "1 kilometer":
							cmbMapScale.SelectedItem="1/2 mile";
							break;
						case "2 kilometers":
							cmbMapScale.SelectedItem="1 mile";
							break;
						case "5 kilometers":
							cmbMapScale.SelectedItem="2 miles";
							break;
						case "10 kilometers":
							cmbMapScale.SelectedItem="5 miles";
							break;
						case "20 kilometers":
							cmbMapScale.SelectedItem="10 miles";
							break;
						case "50 kilometers":
							cmbMapScale.SelectedItem="20 miles";
							break;
					}
				}
				else
					cmbMapScale.SelectedItem=sl;
			}
		}

		/// <summary>
		/// Returns the same numbers ScaleToText uses as upper bounds, so text → number → text comes
		/// back to the same label within one unit system. Unknown text returns 20.0, which
		/// ScaleToText turns into "1000 feet" in imperial or "500 meters" in metric (20 is above
		/// 13.12 and at most 32.81).
		/// </summary>
		private double TextToScale(string Txt)
		{
			switch(Txt)
			{
				case "10 meters":
					return 0.66;
				case "20 meters":
					return 1.31;
				case "50 meters":
					return 3.28;
				case "100 meters":
					return 6.56;
				case "200 meters":
					return 13.12;
				case "500 meters":
					return 32.81;
				case "1 kilometer":
					return 65.62;
				case "2 kilometers":
					return 131.23;
				case "5 kilometers":
					return 328.08;
				case "10 kilometers":
					return 656.17;
				case "20 kilometers":
					return 1312.34;
				case "50 kilometers":
					return 3208.84;
				case "25 feet":
					return 0.50;
				case "50 feet":
					return 1.0;
				case "100 feet":
					return 2.0;
				case "200 feet":
					return 5;
				case "500 feet":
					return 10;
				case "1000 feet":
					return 20;
				case "1/4 mile":
					return 26.4;
				case "1/2 mile":
					return 52.8;
				case "1 mile":
					return 105.6;
				case "2 miles":
					return 211.2;
				case "5 miles":
					return 528.0;
				case "10 miles":
					return 1056.0;
				case "20 miles":
					return 2112.0;
			}
			return 20.0;
		}

		/// <summary>
		/// Returns the first label whose bound is at least Scale. For example, 4.0 in metric is
		/// above 3.28 and at most 6.56, giving "100 meters". In imperial it is above 2 and at most
		/// 5, giving "200 feet". Anything above the last bound gets the largest label.
		/// </summary>
		private string ScaleToText(double Scale, bool AsMetric)
		{
			if (AsMetric)
			{
				if (Scale<=0.66)
					return "10 meters";
				if (Scale<=1.31)
					return "20 meters";
				if (Scale<=3.28)
					return "50 meters";
				if (Scale<=6.56)
					return "100 meters";
				if (Scale<=13.12)
					return "200 meters";
				if (Scale<=32.81)
					return "500 meters";
				if (Scale<=65.62)
					return "1 kilometer";
				if (Scale<=131.23)
					return "2 kilometers";
				if (Scale<=328.08)
					return "5 kilometers";
				if (Scale<=656.17)
					return "10 kilometers";
				if (Scale<=1312.34)
					return "20 kilometers";
				else
					return "50 kilometers";
			}
			else
			{
				if (Scale<=0.5)
					return "25 feet";
				if (Scale<=1)
					return "50 feet";
				if (Scale<=2)
					return "100 feet";
				if (Scale<=5)
					return "200 feet";
				if (Scale<=10)
					return "500 feet";
				if (Scale<=20)
					return "1000 feet";
				if (Scale<=26.4)
					return "1/4 mile";
				if (Scale<=52.8)
					return "1/2 mile";
				if (Scale<=105.6)
					return "1 mile";
				if (Scale<=211.2)
					return "2 miles";
				if (Scale<=528)
					return "5 miles";
				if (Scale<=1056)
					return "10 miles";
				else
					return "20 miles";
			}
		}

		/// <summary>
		/// Lists the subkeys of LocalMachine\Drivers\Active and adds each Name value that starts
		/// with "com", ignoring case. Any exception is reported through MapController.ShowError
		/// instead of being thrown to SetDialog.
		/// </summary>
		private void GetGPSPorts()
		{
			try
			{
				RegistryKey baseKey = Registry.LocalMachine.OpenSubKey("Drivers\\Active");
				RegistryKey gps;
				string name;
				string[] autoDevices = baseKey.GetSubKeyNames();
				cmbPortName.Items.Clear();

				foreach(string str in autoDevices)
				{
					gps = baseKey.OpenSubKey(str);
					try
					{
						// Entries with no Name value throw here, and the empty catch skips them,
						// so one bad entry does not stop the scan.
						name =  gps.GetValue("Name").ToString();
						if (name.ToLower().StartsWith("com"))
							cmbPortName.Items.Add(name);
					}
					catch{}
					gps.Close();
				}
				// If no COM port was found, index 0 does not exist and this throws, so the outer
				// handler shows the error. The empty list then sends SetDialog to the free-text
				// port branch.
				cmbPortName.SelectedIndex=0;
				baseKey.Close();
			}
			catch (Exception Ex)
			{
				MapController.ShowError(Ex,"Error reading ports.");
			}
		}
		
		#endregion

		#endregion
	}
}
