/*
 * Builds the cache detail text shown on the form and runs the GPS panel: opening a serial port,
 * polling a shared listener on a timer and refreshing whichever GPS sub-panel is selected. Display
 * assembles detail sections in a fixed order, keeping only headings enabled in settings and
 * cleaning HTML descriptions through CleanText and CutTags. GPSConnect opens the port, waits for
 * data containing '$', then starts the GPS thread, the listener and tmrGPS. Each tick reads flags
 * from MapController.GpsListener and dispatches on gpsTab, which SetGPSPanel sets. GPSClose undoes
 * the connection and also runs from the tick when the listener sets DoClose.
 */
using System;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using OpenNETCF.Windows.Forms;
using OpenNETCF.IO.Serial;

namespace Smache
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// PosType names the expanded section to scroll to ("Bugs", "Waypoints", "Logs" or
		/// "Visits"); any other value, or a section that is not expanded, leaves the view at the
		/// start. Any exception goes to ShowError, and txtDetailHeader may already hold the new
		/// cache.
		/// </summary>
		private void Display(SDS.Cache_ Ca, bool ShowLogs, bool ShowBugs, bool ShowVisits, bool ShowWaypoints, string PosType)
		{
			string TheText;
			// Character offset in the final text where the chosen section begins; it stays 0
			// unless that section is expanded and matches PosType.
			int PosPos = 0;
			try
			{
				txtDetailHeader.Text = Ca.CacheID + "\r\n" + Ca.Name + "\r\nby " + Ca.Owner;

				TheText = "";
				// A heading appears only if InArray finds it in Setts.Details. The order of these
				// lines, not the order of the Details array, sets the display order.
				if (InArray(STool.Settings.DetailHeadings.Available)) TheText += "AVAILABLE:\t" + YesNo(Ca.Available) + "\r\n";
				if (InArray(STool.Settings.DetailHeadings.DatePlaced)) TheText += "DATE PLACED:\t" + Ca.Placed.ToString(STool.stool.DATEFORMAT) + "\r\n";
				if (InArray(STool.Settings.DetailHeadings.LastUpdate)) TheText += "LAST UPDATE:\t" + Ca.LastUpdate.ToString(STool.stool.DATEFORMAT) + (Ca.IsStale(MapController.Setts.DaysStale) ? " (STALE)" : "") + "\r\n";
				if (InArray(STool.Settings.DetailHeadings.LastLog)) TheText += "LAST LOG:\t" + Ca.Detail.LastLog + "\r\n";
				// A visit date equal to DateTime(1,1,1) counts as no date, so the " on ..." part
				// is left out.
				if (InArray(STool.Settings.DetailHeadings.VisitStatus)) TheText += "VISIT STATUS:\t" + Ca.LastVisitType + (Ca.LastVisitDate > new DateTime(1,1,1) ? " on " + Ca.LastVisitDate.ToString(STool.stool.DATEFORMAT) : "") + "\r\n";
				TheText += "\r\n";
				if (InArray(STool.Settings.DetailHeadings.Type)) TheText += "TYPE:\t\t" + Ca.Type + "\r\n";
				if (InArray(STool.Settings.DetailHeadings.Size)) TheText += "SIZE:\t\t" + Ca.Size + "\r\n";
				if (InArray(STool.Settings.DetailHeadings.Difficulty)) TheText += "DIFFICULTY:\t" + Ca.Difficulty + "\r\n";
				if (InArray(STool.Settings.DetailHeadings.Terrain)) TheText += "TERRAIN:\t" + Ca.Terrain + "\r\n";
				TheText += "\r\n";
				// Position.Y is printed as latitude and Position.X as longitude. A format value
				// not listed here writes neither line.
				switch(MapController.Setts.LatLongFormat)
				{
					case STool.Settings.LatLongFormats.DD:
						if (InArray(STool.Settings.DetailHeadings.Latitude)) TheText += "LATITUDE:\t" + Ca.Position.Y + "\r\n";
						if (InArray(STool.Settings.DetailHeadings.Longitude)) TheText += "LONGITUDE:\t" + Ca.Position.X + "\r\n";
						break;
					case STool.Settings.LatLongFormats.DM:
						if (InArray(STool.Settings.DetailHeadings.Latitude)) TheText += "LATITUDE:\t" + STool.stool.DDtoDM(Ca.Position.Y, 4, true) + "\r\n";
						if (InArray(STool.Settings.DetailHeadings.Longitude)) TheText += "LONGITUDE:\t" + STool.stool.DDtoDM(Ca.Position.X, 4, true) + "\r\n";
						break;
					case STool.Settings.LatLongFormats.DMS:
						if (InArray(STool.Settings.DetailHeadings.Latitude)) TheText += "LATITUDE:\t" + STool.stool.DDtoDMS(Ca.Position.Y, 2, true) + "\r\n";
						if (InArray(STool.Settings.DetailHeadings.Longitude)) TheText += "LONGITUDE:\t" + STool.stool.DDtoDMS(Ca.Position.X, 2, true) + "\r\n";
						break;
				}
				if (InArray(STool.Settings.DetailHeadings.State)) TheText += "STATE:\t\t" + Ca.Detail.State + "\r\n";
				if (InArray(STool.Settings.DetailHeadings.Country)) TheText += "COUNTRY:\t" + Ca.Detail.Country + "\r\n";
				TheText += "\r\n";
				if (InArray(STool.Settings.DetailHeadings.ShortDescription)) TheText += "SHORT DESCRIPTION:\r\n" + CleanText(Ca.Detail.ShortDesc) + "\r\n";
				if (InArray(STool.Settings.DetailHeadings.LongDescription)) TheText += "LONG DESCRIPTION:\r\n" + CleanText(Ca.Detail.LongDesc) + "\r\n";
				// An empty hint is skipped even when its heading is enabled. ShowHint equal to 1
				// prints it as stored; any other value prints the HintEncrypt result.
				if (InArray(STool.Settings.DetailHeadings.Hint) && Ca.Detail.Hint != "")
				{
					if (MapController.Setts.ShowHint == 1) TheText += "HINT:\r\n" + Ca.Detail.Hint + "\r\n";
					else TheText += "ENCODED HINT:\r\n" + STool.stool.HintEncrypt(Ca.Detail.Hint) + "\r\n";
				}
				if (InArray(STool.Settings.DetailHeadings.Link)) TheText += "\r\nLINK:\t" + Ca.Detail.Link + "\r\n";

				// Each list section follows the same rule: it is expanded when its flag is true
				// and the list is not empty, reduced to a count line when the flag is false, and
				// omitted when the list is empty. PosPos is taken before the leading blank lines
				// of the heading.
				if (ShowBugs == true && Ca.Detail.Bugs.Count > 0)
				{
					if (PosType == "Bugs") PosPos = TheText.Length;
					TheText += "\r\n\r\nTRAVELBUGS:\r\n\r\n";
					foreach(SDS.BugX TheBug in Ca.Detail.Bugs)
					{
						TheText += "  ID:\t" + TheBug.Bug.TBID + "\r\n  NAME:\t" + TheBug.Bug.Name + "\r\n\r\n";
					}
				}
				else if (Ca.Detail.Bugs.Count > 0) TheText += "\r\nTRAVELBUGS (" + Ca.Detail.Bugs.Count + ")\r\n";

				if (ShowWaypoints == true && Ca.Detail.CacheWaypoints.Count > 0)
				{
					if (PosType == "Waypoints") PosPos = TheText.Length;
					TheText += "\r\n\r\nWAYPOINTS:\r\n\r\n";
					foreach(SDS.CacheWaypointX TheWaypoint in Ca.Detail.CacheWaypoints)
					{
						TheText += "  " + TheWaypoint.Code + ":\t\t" + TheWaypoint.CacheWaypoint.Type;
						switch(MapController.Setts.LatLongFormat)
						{
							case STool.Settings.LatLongFormats.DD:
								TheText += "\r\n  POSITION:\t" + TheWaypoint.CacheWaypoint.Position.Y + ", " + TheWaypoint.CacheWaypoint.Position.X;
								break;
							case STool.Settings.LatLongFormats.DM:
								TheText += "\r\n  POSITION:\t" + STool.stool.DDtoDM(TheWaypoint.CacheWaypoint.Position.Y, 4, true) + ", " + STool.stool.DDtoDM(TheWaypoint.CacheWaypoint.Position.X, 4, true);
								break;
							case STool.Settings.LatLongFormats.DMS:
								TheText += "\r\n  POSITION:\t" + STool.stool.DDtoDMS(TheWaypoint.CacheWaypoint.Position.Y, 2, true) + ", " + STool.stool.DDtoDMS(TheWaypoint.CacheWaypoint.Position.X, 2, true);
								break;
						}
						TheText += "\r\n  DESCRIPTION:\t" + TheWaypoint.CacheWaypoint.Description + "\r\n  COMMENT:\t" + TheWaypoint.CacheWaypoint.Comment + "\r\n\r\n";
					}
				}
				else  if (Ca.Detail.CacheWaypoints.Count > 0) TheText += "\r\nWAYPOINTS (" + Ca.Detail.CacheWaypoints.Count + ")\r\n";

				if (ShowLogs == true && Ca.Detail.Logs.Count > 0)
				{
					// Sort reorders Ca.Detail.Logs in place, so the cache keeps the sorted order
					// after it is displayed.
					Ca.Detail.Logs.Sort(new LogSortComparer());
					if (PosType == "Logs") PosPos = TheText.Length;
					TheText += "\r\n\r\nLOGS:\r\n\r\n";
					foreach(SDS.LogX TheLog in Ca.Detail.Logs)
					{
						TheText += "  TYPE:\t" + TheLog.Log.Type + "\r\n  DATE:\t" + TheLog.LogDate.ToString(STool.stool.DATEFORMAT) + "\r\n  FINDER:\t" + TheLog.Log.Finder + "\r\n  TEXT:\t" + TheLog.Log.Text + "\r\n\r\n";
					}
				}
				else if (Ca.Detail.Logs.Count > 0) TheText += "\r\nLOGS (" + Ca.Detail.Logs.Count + ")\r\n";

				if (ShowVisits == true && Ca.Detail.Visits.Count > 0)
				{
					if (PosType == "Visits") PosPos = TheText.Length;
					TheText += "\r\n\r\nVISITS:\r\n\r\n";
					foreach(SDS.VisitX TheVisit in Ca.Detail.Visits)
					{
						TheText += "  TYPE:\t" + TheVisit.Visit.TypeText + "\r\n  DATE:\t" + TheVisit.Visit.VisitDate.ToString(STool.stool.DATEFORMAT) + "\r\n  NOTES:\t" + TheVisit.Visit.Notes + "\r\n  LOGGED:\t" + STool.stool.YesOrNo(TheVisit.Visit.Logged) + "\r\n\r\n";
					}
				}
				else if (Ca.Detail.Visits.Count > 0) TheText += "\r\nVISITS (" + Ca.Detail.Visits.Count + ")\r\n";

				txtDetail.Text = TheText;
				// The caret goes to the end first, then back to PosPos. The second ScrollToCaret
				// therefore scrolls upward onto the chosen section instead of leaving it at the
				// bottom edge. TheText always holds at least the fixed line breaks, so Length - 1
				// is not negative.
				txtDetail.SelectionStart = TheText.Length - 1;
				txtDetail.ScrollToCaret();
				txtDetail.SelectionStart = PosPos;
				txtDetail.ScrollToCaret();
			}
			catch(Exception e)
			{
				MapController.ShowError(e, "Error display cache information.");
			}
		}

		/// <summary>
		/// Does a linear search of Setts.Details for the heading, compared as its byte value.
		/// </summary>
		private bool InArray(STool.Settings.DetailHeadings Heading)
		{
			if(System.Array.IndexOf(MapController.Setts.Details, (byte)Heading, 0, MapController.Setts.Details.Length)>= 0) return true;
			return false;
		}

		/// <summary>
		/// Puts back the placeholder header and body text and turns the detail controls off through
		/// EnableDetails(false, null).
		/// </summary>
		private void ResetDetailText()
		{
			txtDetail.Text = "Cache Information";
			txtDetailHeader.Text = "Cache ID\r\nCache Name\r\nby Cache Owner";
			EnableDetails(false, null);
		}

		/// <summary>
		/// Trims the text, decodes four entities, strips tags only when a '&lt;' remains, then
		/// removes spaces after line breaks and collapses blank lines. A null argument throws at
		/// Trim, and Display's catch reports it. The loops repeat because one Replace pass leaves
		/// leftovers: "\r\n\r\n\r\n" becomes "\r\n\r\n" after the first pass and "\r\n" after the
		/// second.
		/// </summary>
		private string CleanText(string TheText)
		{
			StringBuilder ReturnText = new StringBuilder(TheText.Trim());
			ReturnText.Replace("&nbsp;", " ");
			ReturnText.Replace("&lt;", "<");
			ReturnText.Replace("&gt;", ">");
			ReturnText.Replace("&amp;", "&");
			// Entities are decoded before tags are cut, so an encoded "&lt;" turns into a '<' and
			// is then treated as a tag start.
			if (ReturnText.ToString().IndexOf("<") >= 0) ReturnText = new StringBuilder(CutTags(ReturnText.ToString()));
			while(ReturnText.ToString().IndexOf("\r\n ")>= 0) ReturnText.Replace("\r\n ", "\r\n");
			while(ReturnText.ToString().IndexOf("\r\n\r\n")>= 0) ReturnText.Replace("\r\n\r\n", "\r\n");

			return ReturnText.ToString();
		}

		/// <summary>
		/// Turns "&lt;br&gt;" into CRLF, wraps the string in "&lt;&gt;", splits on '&gt;' and keeps
		/// from each piece the text before its first '&lt;'. For example, "a&lt;b&gt;c" becomes
		/// "&lt;&gt;a&lt;b&gt;c&lt;&gt;" and splits into "&lt;", "a&lt;b", "c&lt;" and "". The
		/// first and last pieces add nothing, leaving "ac". The trailing "&lt;&gt;" gives the last
		/// run of text a '&lt;' so it is kept.
		/// </summary>
		private string CutTags(string TaggedString)
		{
			string[] TagParts;
			StringBuilder ReturnString = new StringBuilder("");
			TaggedString = "<>" + TaggedString.Replace("<br>","\r\n") + "<>";
			TagParts = TaggedString.Trim().Split(new Char[1] {'>'});
			foreach (string Part in TagParts)
			{
				if (Part.Length > 0 && Part.IndexOf("<") > 0) ReturnString.Append(Part.Substring(0, Part.IndexOf("<")));
			}
			return ReturnString.ToString();
		}


		/// <summary>
		/// lock(this) serialises changes to pbStatus.Image. The current image object itself holds
		/// the animation state.
		/// </summary>
		private void SetStatusImage(GPSData.GPSStatusTypes Type)
		{
			lock(this)
			{
				switch(Type)
				{
					case GPSData.GPSStatusTypes.NoFix:
						// Each NoFix call moves the searching animation one frame, wrapping from
						// Searching8 back to Searching1. Coming from Off or either fix image, it
						// starts at Searching1.
						if (pbStatus.Image == MapController.Imgs.LockStat.Off || pbStatus.Image == MapController.Imgs.LockStat.Fixed2D || pbStatus.Image == MapController.Imgs.LockStat.Fixed3D) pbStatus.Image = MapController.Imgs.LockStat.Searching1;
						else if (pbStatus.Image == MapController.Imgs.LockStat.Searching1) pbStatus.Image = MapController.Imgs.LockStat.Searching2;
						else if (pbStatus.Image == MapController.Imgs.LockStat.Searching2) pbStatus.Image = MapController.Imgs.LockStat.Searching3;
						else if (pbStatus.Image == MapController.Imgs.LockStat.Searching3) pbStatus.Image = MapController.Imgs.LockStat.Searching4;
						else if (pbStatus.Image == MapController.Imgs.LockStat.Searching4) pbStatus.Image = MapController.Imgs.LockStat.Searching5;
						else if (pbStatus.Image == MapController.Imgs.LockStat.Searching5) pbStatus.Image = MapController.Imgs.LockStat.Searching6;
						else if (pbStatus.Image == MapController.Imgs.LockStat.Searching6) pbStatus.Image = MapController.Imgs.LockStat.Searching7;
						else if (pbStatus.Image == MapController.Imgs.LockStat.Searching7) pbStatus.Image = MapController.Imgs.LockStat.Searching8;
						else if (pbStatus.Image == MapController.Imgs.LockStat.Searching8) pbStatus.Image = MapController.Imgs.LockStat.Searching1;
						break;
					case GPSData.GPSStatusTypes.TwoDFix:
						pbStatus.Image = MapController.Imgs.LockStat.Fixed2D;
						break;
					case GPSData.GPSStatusTypes.ThreeDFix:
						pbStatus.Image = MapController.Imgs.LockStat.Fixed3D;
						break;
					// Closing, Off and any other status show the Off image, so GPSClose's Closing
					// call displays Off as well.
					default:
						pbStatus.Image = MapController.Imgs.LockStat.Off;
						break;
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread. The DoClose check comes first and returns at once after GPSClose.
		/// The outer empty catch swallows every exception, so a failed tick does not stop later
		/// ticks.
		/// </summary>
		private void tmrGPS_Tick(object sender, EventArgs e)
		{
			try
			{
				if (MapController.GpsListener.DoClose)
				{
					GPSClose();
					return;
				}

				if (MapController.GpsListener.HasNewUpdate())
				{
					// Status and panel fields are refreshed only when the listener reports a new
					// update. The List tab has nothing to refresh here.
					SetStatusImage(MapController.GpsListener.Status);
					
					switch (gpsTab)
					{
						case GPSTabs.List:
							break;
						case GPSTabs.Position:
							UpdatePosition(MapController.GpsListener.Lat, MapController.GpsListener.Lon, MapController.GpsListener.Speed, MapController.GpsListener.Direction, MapController.GpsListener.Altitude);
							break;
						case GPSTabs.Status:
							UpdateStatus(MapController.GpsListener.StartTime, MapController.GpsListener.SampleCnt, MapController.GpsListener.SVCnt, MapController.GpsListener.MaxSVs, MapController.GpsListener.PDOP, MapController.GpsListener.MinPDOP, MapController.GpsListener.HDOP, MapController.GpsListener.MinHDOP, MapController.GpsListener.VDOP, MapController.GpsListener.MinVDOP);
							break;
						case GPSTabs.Waypoints:
							UpdateWaypoints(MapController.GpsListener.WPCurrentCount, MapController.GpsListener.WPGatherPoint);
							break;
						case GPSTabs.Tracks:
							UpdateTracks(MapController.GpsListener.WPTrackPointCnt);
							break;
					}
				}

				if (MapController.GpsListener.HasNewWaypoint)
				{
					try
					{
						SDS.WaypointX TheWaypoint = MapController.GpsListener.NewWaypoint;

						// The name and note come from the text boxes as they stand when the
						// listener delivers the waypoint.
						TheWaypoint.Waypoint.Name = txtWaypointName.Text;
						TheWaypoint.Waypoint.Note = txtWaypointNote.Text;
						// The waypoint is added to the collection and its record written before
						// DrawType is set and before it is optionally placed on the map.
						MapController.sWaypoints.Add(TheWaypoint);
						MapController.sWaypoints.UpdateWaypointRecord(TheWaypoint, false);
						TheWaypoint.Waypoint.DrawType = SDS.Waypoints.DrawTypes.Waypoint;
						if (chkWaypointAddToMap.Checked) MapController.AddToMap(TheWaypoint);
						TheWaypoint.Waypoint.UpdateLVI(MapController.Setts.WaypointColumns, MapController.Setts.MetricMapUnits, MapController.Setts.Home);

						// Calls the waypoint-filter button handler directly, passing null sender
						// and null arguments.
						pbWPFilter_MouseUp(null,null);
						ListDistanceComboItems();

						// Puts the sample-waypoint button back to its regular image and re-enables
						// the count selector.
						pbNewSampleWaypoint.Image = MapController.Imgs.NewSampleWaypoint.Reg;
						nudWaypointCnt.Enabled = true;
					}
					catch(Exception WaypointError)
					{
						MapController.ShowError(WaypointError, "Error adding waypoint to list.");
					}
				}

				// Only the Navigation tab sets DrawMap, so a new map is drawn only while that
				// panel is visible.
				if (MapController.GpsListener.HasNewMap && gpsTab == GPSTabs.Navigation) UpdateNavigation();
			}
			catch
			{
			}
		}
	
		/// <summary>
		/// Deselects all six buttons and hides all six panels, then selects one pair. DrawMap is
		/// cleared first and set again only for Navigation. gpsTab is stored last; tmrGPS_Tick
		/// reads it. GPSTabs.Status maps to the pbSignal and pnlGPSSignal controls.
		/// </summary>
		private void SetGPSPanel(GPSTabs Tab)
		{
			EnableButton(pbSignal, MapController.Imgs.Signal, true, false);
			EnableButton(pbPosition, MapController.Imgs.Position, true, false);
			EnableButton(pbWPList, MapController.Imgs.WPList, true, false);
			EnableButton(pbNewWaypoint, MapController.Imgs.NewWaypoint, true, false);
			EnableButton(pbNewTrack, MapController.Imgs.NewTrack, true, false);
			EnableButton(pbNavigation, MapController.Imgs.Navigation, true, false);
			
			pnlGPSSignal.Visible = false;
			pnlGPSPosition.Visible = false;
			pnlGPSWPList.Visible = false;
			pnlGPSNewWaypoint.Visible = false;
			pnlGPSNewTrack.Visible = false;
			pnlGPSNavigation.Visible = false;

			MapController.GpsListener.DrawMap = false;
			switch(Tab)
			{
				case GPSTabs.Status:
					EnableButton(pbSignal, MapController.Imgs.Signal, true, true);
					pnlGPSSignal.Visible = true;
					break;
				case GPSTabs.Position:
					EnableButton(pbPosition, MapController.Imgs.Position, true, true);
					pnlGPSPosition.Visible = true;
					break;
				case GPSTabs.List:
					EnableButton(pbWPList, MapController.Imgs.WPList, true, true);
					pnlGPSWPList.Visible = true;
					break;
				case GPSTabs.Waypoints:
					EnableButton(pbNewWaypoint, MapController.Imgs.NewWaypoint, true, true);
					pnlGPSNewWaypoint.Visible = true;
					break;
				case GPSTabs.Tracks:
					EnableButton(pbNewTrack, MapController.Imgs.NewTrack, true, true);
					pnlGPSNewTrack.Visible = true;
					break;
				case GPSTabs.Navigation:
					EnableButton(pbNavigation, MapController.Imgs.Navigation, true, true);
					pnlGPSNavigation.Visible = true;
					MapController.GpsListener.DrawMap = true;
					break;
			}
			gpsTab = Tab;
		}

		private void pbGPS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The image in pbGPS stores the connect state. MouseUp acts only on the "Inv" image
			// that MouseDown set, so a release without a matching press does nothing.
			if (pbGPS.Image == MapController.Imgs.StopGPS.Inv) 
			{
				pbGPS.Image = MapController.Imgs.StartGPS.Reg;
				GPSClose();
			}
			else if (pbGPS.Image == MapController.Imgs.StartGPS.Inv)
			{
				pbGPS.Image = MapController.Imgs.StopGPS.Reg;
				GPSConnect();
			}
		}

		private void pbGPS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Pressing swaps the regular image for its pressed version. MouseUp reads that to
			// choose between connecting and closing.
			if (pbGPS.Image == MapController.Imgs.StartGPS.Reg) pbGPS.Image = MapController.Imgs.StartGPS.Inv;		// Start GPS
			else if (pbGPS.Image == MapController.Imgs.StopGPS.Reg) pbGPS.Image = MapController.Imgs.StopGPS.Inv;		// Stop GPS
		}

		private void pbSignal_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetGPSPanel(GPSTabs.Status);
		}

		private void pbPosition_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetGPSPanel(GPSTabs.Position);
		}

		private void pbWPList_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetGPSPanel(GPSTabs.List);
		}

		private void pbNewWaypoint_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetGPSPanel(GPSTabs.Waypoints);
		}

		private void pbNewTrack_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetGPSPanel(GPSTabs.Tracks);
		}

		private void pbNavigation_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetGPSPanel(GPSTabs.Navigation);
		}

		
		
		private void GPSConnect()
		{
			int PortTry;
			byte[] InData;
			string ReadIn = "";

			try 
			{
				// DoEvents lets the searching image paint before the blocking port setup and
				// waits.
				SetStatusImage(GPSData.GPSStatusTypes.NoFix);
				Application.DoEvents();
				
				DetailedPortSettings PortSettings = new DetailedPortSettings();
				MapController.SerialPort = new Port(MapController.Setts.GPSPortName, PortSettings);
				// The stored baud setting is cast straight to the BaudRates enum.
				MapController.SerialPort.Settings.BaudRate = (OpenNETCF.IO.Serial.BaudRates)MapController.Setts.GPSBaudRate;

				MapController.GpsListener.Reset();
				MapController.GPSOn = true;

				// The buttons are enabled before the port opens; on failure, the GPSClose call in
				// the catch disables them again.
				EnableButton(pbNewSampleWaypoint, MapController.Imgs.NewSampleWaypoint, MapController.Setts.ValidDB);
				EnableButton(pbStartTrack, MapController.Imgs.NewSampleTrack, MapController.Setts.ValidDB);
				EnableButton(pbNewMark, MapController.Imgs.NewMark, true);

				MapController.SerialPort.Open();

				PortTry = 0;
				// Tries up to five times, one second apart, each time reading at most 512 buffered
				// bytes as ASCII. It stops early once the data contains '$'.
				while (MapController.SerialPort != null && PortTry < 5)
				{
					PortTry++;
					Thread.Sleep(1000);
					MapController.SerialPort.RThreshold = 16;
					MapController.SerialPort.InputLen = Math.Min(MapController.SerialPort.InBufferCount, 512);
					InData = MapController.SerialPort.Input;
					ReadIn = Encoding.ASCII.GetString(InData, 0, InData.Length);
					if (ReadIn.IndexOf("$") >= 0) break;
				}
				// When no try saw '$', ReadIn stays empty or without '$'. The exception message is
				// matched by prefix in the catch to choose the user message.
				if (ReadIn.IndexOf("$") < 0) throw new Exception("Invalid Signal");

				// Resets the connection labels. The minimum DOP labels start at 50 until
				// UpdateStatus writes the listener's values.
				lblWaypointCnt.Text = "0";
				lblTimeConnected.Text = "0:00:00";
				lblPDOPMin.Text = "50";
				lblHDOPMin.Text = "50";
				lblVDOPMin.Text = "50";

				// The GPS thread and listener start before the timer, so the first tick finds the
				// listener already running.
				MapController.StartGPSThread();
				MapController.GpsListener.StartGPS();
				tmrGPS.Enabled = true;
			} 
			catch(Exception GPSError)
			{
				// An error message starting with "CreateFile Failed" is shown as the port being
				// unavailable. "Invalid Signal" is shown as a port with no GPS data. Anything else
				// goes to ShowError.
				if (GPSError.Message.StartsWith("CreateFile Failed"))
					MessageBox.Show("The port " + MapController.Setts.GPSPortName + " is not available.\n\nMake sure that your GPS is powered on and properly connected.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				else if (GPSError.Message.StartsWith("Invalid Signal"))
					MessageBox.Show("The port " + MapController.Setts.GPSPortName + " is valid but no GPS data is available.  Check your port and baud rate, and be sure no other application is currently accessing the GPS.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				else MapController.ShowError(GPSError, "GPS Error");

				tmrGPS.Enabled = false;
				try 
				{
					// Closes the port repeatedly, sleeping a second each time, until IsOpen is
					// false. Any exception, including one from a null port, is ignored. GPSClose
					// runs afterwards either way.
					while (MapController.SerialPort.IsOpen)
					{
						MapController.SerialPort.Close();
						Thread.Sleep(1000);
					}
				}
				catch
				{
				}
				GPSClose();
			}
		}

		/// <summary>
		/// Marks GPS off and stops the timer before stopping the listener and thread, so no tick
		/// runs during teardown. Then it resets the buttons, closes the port with the same retry
		/// loop, and shows the Off image. The one-second sleeps block the UI thread while the port
		/// is closing.
		/// </summary>
		private void GPSClose()
		{
			try 
			{
				MapController.GPSOn = false;
				tmrGPS.Enabled = false;
				MapController.GpsListener.BailGPS();
				MapController.StopGPSThread();
				MapController.GpsListener.Reset();

				EnableButton(pbGPS, MapController.Imgs.StartGPS, true);
				EnableButton(pbNewSampleWaypoint, MapController.Imgs.NewSampleWaypoint, false);
				EnableButton(pbStartTrack, MapController.Imgs.NewSampleTrack, false);
				EnableButton(pbNewMark, MapController.Imgs.NewMark, false);

				SetStatusImage(GPSData.GPSStatusTypes.Closing);
				
				try
				{
					while (MapController.SerialPort.IsOpen)
					{
						MapController.SerialPort.Close();
						Thread.Sleep(1000);
					}
				}
				catch
				{
				}

				SetStatusImage(GPSData.GPSStatusTypes.Off);
			} 
			catch(Exception GPSError)
			{
				MapController.ShowError(GPSError, "Error closing GPS port.");
			}
		}

		/// <summary>
		/// Builds the connected time from TimeSpan.Hours, Minutes and Seconds. Hours is 0 to 23, so
		/// days are dropped: 25 h 3 min 4 s shows as "1:03:04".
		/// </summary>
		private void UpdateStatus(DateTime StartTime, int SampleCnt, int SVCnt, int MaxSVs, double PDOP, double MinPDOP, double HDOP, double MinHDOP, double VDOP, double MinVDOP)
		{
			try 
			{
				TimeSpan ConnectedSpan;
				DateTime CurrentTime = DateTime.Now;
				ConnectedSpan = CurrentTime.Subtract(StartTime);

				lblTimeConnected.Text = ConnectedSpan.Hours + ":" + ConnectedSpan.Minutes.ToString("00") + ":" + ConnectedSpan.Seconds.ToString("00");
				lblSVCnt.Text = SVCnt.ToString();
				lblSVCntMax.Text = MaxSVs.ToString();
				lblPDOP.Text = PDOP.ToString();
				lblHDOP.Text = HDOP.ToString();
				lblVDOP.Text = VDOP.ToString();
				lblPDOPMin.Text = MinPDOP.ToString();
				lblHDOPMin.Text = MinHDOP.ToString();
				lblVDOPMin.Text = MinVDOP.ToString();
				lblSampleCnt.Text = SampleCnt.ToString();
			} 
			catch(Exception SignalError)
			{
				MapController.ShowError(SignalError, "Error updating signal form.");
			}
		}
	}
}
