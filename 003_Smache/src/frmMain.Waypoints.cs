/*
 * Drives the GPS info page, the waypoint and track collection buttons, the waypoint list with its
 * context menu, and the waypoint filter on the main form. Picture-box buttons share one pattern:
 * MouseDown swaps in the pressed (Inv) image, and MouseUp restores the regular (Reg) image and
 * performs the action. Toggle buttons work out their state by comparing the current Image
 * reference with images held in MapController.Imgs. State is shared through MapController (Setts,
 * sWaypoints, MapWaypoints, GpsListener) and through SelWPID, which list selection sets and the
 * menu handlers read. Several handlers call pbWPFilter_MouseUp(null, null) to rebuild the list
 * quietly after data changes.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using OpenNETCF.Windows.Forms;
using OpenNETCF.Win32;
using SDS;
using STool;

//*
// Smache's main form contains most of the logic for updating, reporting, and 
// navigating with GPS, lists, the map, and operating caches.
//*

namespace Smache
{
	public partial class frmMain : Form
	{
		#region GPS Updates

		/// <summary>
		/// This procedure updates the GPS Info page of the form with new eata
		/// from GPSInterface.
		/// </summary>
		/// <param name="Lat">Current Latitude</param>
		/// <param name="Lon">Current Longitude</param>
		/// <param name="Speed">Current (Last Known) Speed</param>
		/// <param name="Direction">Current (Last Known) Direction</param>
		/// <param name="Altitude">Current (Last Known) Altitude</param>
		private void UpdatePosition(double Lat, double Lon, double Speed, double Direction, double Altitude)
		{
			// Any failure while formatting is reported through ShowError rather than passed back
			// to the caller.
			try
			{
				string sVH;

				//* The first item to update is position (latitude/longitude) since
				// this has the highest opportunity to change.
				switch (MapController.Setts.LatLongFormat)
				{
					// Uses the default double ToString, so the digit count and decimal separator
					// follow the current culture.
					case STool.Settings.LatLongFormats.DD:
            //* Option: we can update position as decimal degrees.
						this.lblLatitude.Text = Lat.ToString();
						this.lblLongitude.Text = Lon.ToString();

						break;

					case STool.Settings.LatLongFormats.DM:
            //* Option: we can update position as a function of degrees and 
            // minutes to four decimal places.
            this.lblLatitude.Text = stool.DDtoDM(Lat, 4, true);
						this.lblLongitude.Text = stool.DDtoDM(Lon, 4, true);

						break;

					case STool.Settings.LatLongFormats.DMS:
            //* Option: we can update position as degrees, minutes, and seconds
            // to two decimal places.
            this.lblLatitude.Text = stool.DDtoDMS(Lat, 2, true);
						this.lblLongitude.Text = stool.DDtoDMS(Lon, 2, true);
						break;
				}

				//* The next thing is the speed.
				if (MapController.Setts.MetricMapUnits == 0)
					this.lblSpeed.Text = Math.Round(Speed, 0) + " mph";
				else
					this.lblSpeed.Text = Math.Round(Speed * 1.609344, 0) + " kph";

				// Splits the compass into 16 sectors of 22.5°, each centred on its point plus or
				// minus 11.25°, and north wraps across 0. For example, 100° fails every test up to
				// 78.75 and matches 101.25, giving "E". Negative values fall into "N" through the
				// <= 11.25 test, and NaN fails every comparison and yields an empty string.
				sVH = (Direction > 348.75 || Direction <= 11.25 ? "N" :
						Direction <= 33.75 ? "NNE" :
						Direction <= 56.25 ? "NE" :
						Direction <= 78.75 ? "ENE" :
						Direction <= 101.25 ? "E" :
						Direction <= 123.75 ? "ESE" :
						Direction <= 146.25 ? "SE" :
						Direction <= 168.75 ? "SSE" :
						Direction <= 191.25 ? "S" :
						Direction <= 213.75 ? "SSW" :
						Direction <= 236.25 ? "SW" :
						Direction <= 258.75 ? "WSW" :
						Direction <= 281.25 ? "W" :
						Direction <= 303.75 ? "WNW" :
						Direction <= 326.25 ? "NW" :
						Direction <= 348.75 ? "NNW" : "");

				// Produces text such as "100° (E)".
				this.lblDirection.Text =
						Math.Round(Direction, 0) + "° (" + sVH + ")";

				// Altitude arrives in feet; 1000 ft times 0.3048 is 304.8, which displays as "305
				// m".
				if (MapController.Setts.MetricMapUnits == 0)
					this.lblAltitude.Text = Math.Round(Altitude, 0) + " ft";
				else
					this.lblAltitude.Text = Math.Round(Altitude * 0.3048, 0) + " m";

			}
			catch (Exception e)
			{
				MapController.ShowError(e, "Error updating position form.");
			}
		}

		/// <summary>
		/// Copies Lat/Lon from label boxes to clipboard as comma-delimited items.
		/// </summary>
		private void pbCopyLL_MouseDown(object sender, MouseEventArgs e)
		{
			// Pressed image only; the copy happens on MouseUp.
			this.pbCopyLL.Image = MapController.Imgs.CopyLatLong.Inv;
		}
		private void pbCopyLL_MouseUp(object sender, MouseEventArgs e)
		{
			this.pbCopyLL.Image = MapController.Imgs.CopyLatLong.Reg;
			// The label text is already formatted by UpdatePosition, so the clipboard gets the
			// same format as the screen. It is copied latitude first, as Y then X, into the shared
			// LatLongCB.
			MapController.LatLongCB.Y = this.lblLatitude.Text;
			MapController.LatLongCB.X = this.lblLongitude.Text;

			OpenNETCF.Windows.Forms.Clipboard.SetClipboardText(MapController.LatLongCB.Y + ", " + MapController.LatLongCB.X);
		}

		#endregion

		#region Waypoint and Track Collection Methods

		private void pbNewFromXY_MouseDown(object sender, MouseEventArgs e)
		{
			this.pbNewFromXY.Image = MapController.Imgs.NewFromXY.Inv;
		}
		private void pbNewFromXY_MouseUp(object sender, MouseEventArgs e)
		{
			this.pbNewFromXY.Image = MapController.Imgs.NewFromXY.Reg;

			try
			{
				// Passes null where mnuWPEdit_Click passes an existing waypoint.
				frmWaypoint f = new frmWaypoint();
				f.SetDialog(this, null);

				f.ShowDialog();
				// After the dialog closes, the count is shown as "listed/total", with the total
				// falling back to 0 when sWaypoints is null.
				this.lblWPCount.Text = this.lvWaypoints.Items.Count.ToString() + "/" + (MapController.sWaypoints == null ? "0" : MapController.sWaypoints.Count.ToString());
			}
			catch (Exception exc)
			{
				MapController.ShowError(exc, "Error creating new waypoint.");
			}
		}
		private void pbNewSampleWaypoint_MouseDown(object sender, MouseEventArgs e)
		{
			// Reference comparison with the stored Reg image tells idle from collecting; MouseUp
			// then reads which Inv image was set here.
			if ((Image)this.pbNewSampleWaypoint.Image == MapController.Imgs.NewSampleWaypoint.Reg)
			{
				this.pbNewSampleWaypoint.Image = MapController.Imgs.NewSampleWaypoint.Inv;
			}
			else
			{
				this.pbNewSampleWaypoint.Image = MapController.Imgs.StopSampleWaypoint.Inv;
			}
		}
		private void pbNewSampleWaypoint_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				// The NewSampleWaypoint Inv image means the button was idle, so this press starts
				// collection.
				if ((Image)this.pbNewSampleWaypoint.Image == MapController.Imgs.NewSampleWaypoint.Inv)
				{
					this.pbNewSampleWaypoint.Image = MapController.Imgs.StopSampleWaypoint.Reg;
					this.lblWaypointCnt.Text = "0";
					// The count spinner stays locked while collecting. It is unlocked again here
					// on cancel, or by UpdateWaypoints once gathering ends.
					this.nudWaypointCnt.Enabled = false;

					// The cast from decimal to int truncates any fractional spinner value.
					MapController.GpsListener.StartWP((int)this.nudWaypointCnt.Value);
				}
				else
				{
					this.pbNewSampleWaypoint.Image = MapController.Imgs.NewSampleWaypoint.Reg;
					this.nudWaypointCnt.Enabled = true;
					MapController.GpsListener.CancelWP();
					this.lblWaypointCnt.Text = "0";
				}
			}
			catch (Exception exc)
			{
				MapController.ShowError(exc, "Error starting/stopping waypoint collection.");
			}
		}
		private void pbStartTrack_MouseDown(object sender, MouseEventArgs e)
		{
			if ((Image)this.pbStartTrack.Image == MapController.Imgs.NewSampleTrack.Reg)
			{
				this.pbStartTrack.Image = MapController.Imgs.NewSampleTrack.Inv;
			}
			else
			{
				this.pbStartTrack.Image = MapController.Imgs.StopSampleTrack.Inv;
			}
		}
		private void pbStartTrack_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				// Same toggle scheme as the waypoint button: the NewSampleTrack Inv image means
				// this press starts a track.
				if ((Image)this.pbStartTrack.Image == MapController.Imgs.NewSampleTrack.Inv)
				{
					this.pbStartTrack.Image = MapController.Imgs.StopSampleTrack.Reg;
					// Pause is usable only while a track is running; stopping disables it again.
					this.EnableButton(this.pbPauseTrack, MapController.Imgs.PauseSampleTrack, true);
					this.lblTrackCnt.Text = "1";

					MapController.GpsListener.StartTrack(this.txtTrackName.Text, this.txtTrackNote.Text, (int)this.nudTrackInterval.Value);
				}
				else
				{
					this.pbStartTrack.Image = MapController.Imgs.NewSampleTrack.Reg;
					this.EnableButton(this.pbPauseTrack, MapController.Imgs.PauseSampleTrack, false);

					// Passes the current name, note and add-to-map flag at stop time. The filter
					// is then re-run with a null sender so the new track can appear without
					// prompts, and the distance combo is refreshed.
					MapController.GpsListener.StopTrack(this.txtTrackName.Text, this.txtTrackNote.Text, this.chkTrackAddToMap.Checked);
					this.pbWPFilter_MouseUp(null, null);

					this.ListDistanceComboItems();
				}
			}
			catch (Exception ex)
			{
				MapController.ShowError(ex, "Error setting track.");
			}
		}
		private void pbPauseTrack_MouseDown(object sender, MouseEventArgs e)
		{
			if ((Image)this.pbPauseTrack.Image == MapController.Imgs.PauseSampleTrack.Reg)
				this.pbPauseTrack.Image = MapController.Imgs.PauseSampleTrack.Inv;
			else
				this.pbPauseTrack.Image = MapController.Imgs.ResumeSampleTrack.Inv;
		}
		private void pbPauseTrack_MouseUp(object sender, MouseEventArgs e)
		{
			// A true result shows the Resume image and a false one shows Pause, so the button
			// reflects what PauseTrack reports.
			if (MapController.GpsListener.PauseTrack())
				this.pbPauseTrack.Image = MapController.Imgs.ResumeSampleTrack.Reg;
			else
				this.pbPauseTrack.Image = MapController.Imgs.PauseSampleTrack.Reg;
		}
		#endregion

		#region Thread-Dependent Updates and Journaling

		/// <summary>
		/// Resets the button and spinner only when gathering has ended and the button still shows
		/// Stop. If the user already cancelled, the image is already NewSampleWaypoint Reg and
		/// nothing changes.
		/// </summary>
		private void UpdateWaypoints(int WaypointCount, bool IsGathering)
		{
			try
			{
				this.lblWaypointCnt.Text = WaypointCount.ToString();

				if (!IsGathering && (Image)this.pbNewSampleWaypoint.Image == MapController.Imgs.StopSampleWaypoint.Reg)
				{
					this.nudWaypointCnt.Enabled = true;
					this.pbNewSampleWaypoint.Image = MapController.Imgs.NewSampleWaypoint.Reg;
				}
			}
			catch (Exception e)
			{
				MapController.ShowError(e, "Error updating waypoint status.");
			}
		}
		/// <summary>
		/// Only the count label changes; failures go to ShowError.
		/// </summary>
		private void UpdateTracks(int TrackCount)
		{
			try
			{
				this.lblTrackCnt.Text = TrackCount.ToString();
			}
			catch (Exception e)
			{
				MapController.ShowError(e, "Error updating track status.");
			}
		}
		/// <summary>
		/// A zero or negative count from GpsListener leaves the label as it was.
		/// </summary>
		private void AddToTrack()
		{
			int iCnt = MapController.GpsListener.AddToTrack();

			if (iCnt > 0)
				this.lblTrackCnt.Text = iCnt.ToString();

		}
		#endregion

		#region GPS Update - Waypoints List

		/// <summary>
		/// Rebuilds columns from settings and also clears all items, so the list has to be refilled
		/// (for example, by the filter) afterwards. The ID column always comes first.
		/// </summary>
		private void SetupWaypointList()
		{
			try
			{
				this.lvWaypoints.Items.Clear();
				this.lvWaypoints.Columns.Clear();

				this.lvWaypoints.Columns.Add(this.clmWaypointsID);

				// Each byte in WaypointColumns is cast to a heading in stored order; values
				// matching no case add no column.
				foreach (byte b in MapController.Setts.WaypointColumns)
				{
					Settings.WaypointColumnHeadings h = (STool.Settings.WaypointColumnHeadings)b;
					switch (h)
					{
						case STool.Settings.WaypointColumnHeadings.Name:
							this.lvWaypoints.Columns.Add(this.clmWaypointsName); break;
						case STool.Settings.WaypointColumnHeadings.Type:
							this.lvWaypoints.Columns.Add(this.clmWaypointsType); break;
						case STool.Settings.WaypointColumnHeadings.Length:
							this.lvWaypoints.Columns.Add(this.clmWaypointsLength);
							// The Length header follows the unit setting, so it must be rebuilt
							// when units change.
							if (MapController.Setts.MetricMapUnits == 0)
								this.clmWaypointsLength.Text = "Miles";
							else
								this.clmWaypointsLength.Text = "Kilometers";

							break;
						case STool.Settings.WaypointColumnHeadings.Note:
							this.lvWaypoints.Columns.Add(this.clmWaypointsNote); break;
					}
				}
			}
			catch (Exception e)
			{
				MapController.ShowError(e, "Error setting waypoint list columns.");
			}
		}

		/// <summary>
		/// The first item's text is the waypoint ID. With no selection, SelectedIndices[0] throws,
		/// and a text that does not parse throws too. Both cases set SelWPID to 0, which
		/// cmnuWP_Popup treats as nothing selected.
		/// </summary>
		private void lvWaypoints_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				int i = this.lvWaypoints.SelectedIndices[0];

				this.SelWPID = int.Parse(this.lvWaypoints.Items[i].Text);
			}
			catch
			{
				this.SelWPID = 0;
			}
		}

		/// <summary>
		/// The sort flag field is passed by ref so SortLV can update it between clicks.
		/// </summary>
		private void lvWaypoints_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				SortLV(e.Column, this.lvWaypoints, ref this.WaypointsAsc);
			}
			catch (Exception exc)
			{
				MapController.ShowError(exc, "Error sorting waypoints.");
			}

			// Outside the try, so the cursor is restored even after a sort error.
			Cursor.Current = Cursors.Default;
		}

		private void chkTrackAddToMap_CheckStateChanged(object sender, EventArgs e)
		{
			// Pushed to GpsListener at once; StopTrack also receives the checkbox value.
			MapController.GpsListener.AddTrackToMap = this.chkTrackAddToMap.Checked;
		}

		#endregion

		#region Function Buttons

		/// <summary>
		/// Menu items are enabled only for a positive SelWPID. The Add/Remove caption reflects
		/// whether MapWaypoints, keyed by the ID as a string, holds the waypoint. The lookup runs
		/// under the same lock used wherever MapWaypoints is changed here.
		/// </summary>
		private void cmnuWP_Popup(object sender, EventArgs e)
		{
			if (this.SelWPID > 0)
			{
				WaypointX w;

				lock (MapController.MapWaypoints)
				{
					w = (WaypointX)MapController.MapWaypoints[this.SelWPID.ToString()];

					if (w == null)
						this.mnuWaypointAddToMap.Text = "Add to Map";
					else
						this.mnuWaypointAddToMap.Text = "Remove from Map";
				}

				this.mnuWaypointView.Enabled = true;
				this.mnuWaypointAddToMap.Enabled = true;
				this.mnuWaypointEdit.Enabled = true;
				this.mnuWaypointDelete.Enabled = true;
				this.mnuWaypointCopy.Enabled = true;
				this.mnuWaypointCenter.Enabled = true;
			}
			else
			{
				this.mnuWaypointView.Enabled = false;
				this.mnuWaypointAddToMap.Enabled = false;
				this.mnuWaypointEdit.Enabled = false;
				this.mnuWaypointDelete.Enabled = false;
				this.mnuWaypointCopy.Enabled = false;
				this.mnuWaypointCenter.Enabled = false;
			}
		}

		private void mnuWPAdd_Click(object sender, EventArgs e)
		{
			// sWaypoints is indexed by integer ID here, while MapWaypoints uses the ID string.
			WaypointX w = (WaypointX)MapController.sWaypoints[this.SelWPID];

			if (w == null)
			{
				MapController.ShowError(new Exception("Waypoint ID does not exist in the list."), "Error adding waypoint to map.");
				return;
			}

			try
			{
				// The branch depends on the caption set by cmnuWP_Popup, so both places must use
				// the exact same strings.
				if (this.mnuWaypointAddToMap.Text == "Add to Map")
				{
					lock (MapController.MapWaypoints)
					{
						if (!MapController.MapWaypoints.ContainsKey(w.ID.ToString()))
						{
							// Track waypoints go through GetWaypoint with true before being drawn,
							// and on removal they are passed to Reduce. The two steps pair up
							// across add and remove.
							if (w.Waypoint.Type == SDS.Waypoints.WaypointTypes.Track)
								MapController.sWaypoints.GetWaypoint(w.ID, true);

							w.Waypoint.DrawType = SDS.Waypoints.DrawTypes.Waypoint;
							MapController.MapWaypoints.Add(w.ID.ToString(), w);
						}
					}
				}
				else
				{
					lock (MapController.MapWaypoints)
					{
						if (MapController.MapWaypoints.ContainsKey(w.ID.ToString()))
						{
							if (w.Waypoint.Type == SDS.Waypoints.WaypointTypes.Track)
								w.Waypoint.Reduce();

							MapController.MapWaypoints.Remove(w.ID.ToString());
						}
					}
				}

				// Either change alters the set of map waypoints, so the distance combo and
				// navigation are refreshed.
				this.ListDistanceComboItems();
				this.UpdateNavigation();
			}
			catch (Exception exc)
			{
				MapController.ShowError(exc, "Error adding waypoint to map.");
			}
		}

		private void mnuWPEdit_Click(object sender, EventArgs e)
		{
			frmWaypoint f = new frmWaypoint();
			try
			{
				WaypointX w = (WaypointX)MapController.sWaypoints[this.SelWPID];

				f.SetDialog(this, w);
				f.ShowDialog();
			}
			catch (Exception exc)
			{
				MapController.ShowError(exc, "Error modifying waypoint.");
			}
		}

		private void lvWaypoints_ItemActivate(object sender, EventArgs e)
		{
			// Activating an item (for example, by double-tap) shows the same details as the View
			// menu.
			mnuWPView_Click(null, null);
		}

		private void mnuWPView_Click(object sender, EventArgs e)
		{
			try
			{
				// An unknown SelWPID gives a null w; the NullReferenceException on the next line
				// is caught and shown.
				WaypointX w = (WaypointX)MapController.sWaypoints[this.SelWPID];
				string s;

				s = "Name: " + w.Waypoint.Name + "\n" +
					"Type: " + (w.Waypoint.Type == Waypoints.WaypointTypes.Track ? "Track" : "Waypoint") + "\n" +
					"Note: " + w.Waypoint.Note + "\n\n";

				// Tracks show length rather than position. TrackLength(1) is in km and is
				// multiplied by 1000 for metres; TrackLength(0) is in miles and is multiplied by
				// 5280 for feet. For example, 1.5 mi gives 7920 ft. A unit setting other than 0 or
				// 1 adds no length line.
				if (w.Waypoint.Type == Waypoints.WaypointTypes.Track)
				{
					switch (MapController.Setts.MetricMapUnits)
					{
						case 1:
							s = s +
								"Length: " + w.Waypoint.TrackLength(1) + " km (" + Math.Round(w.Waypoint.TrackLength(1) * 1000, 0) + " m)";
							break;

						case 0:
							s = s +
								"Length: " + w.Waypoint.TrackLength(0) + " mi (" + Math.Round(w.Waypoint.TrackLength(0) * 5280, 0) + " ft)";
							break;
					}
				}
				else
				{
					// Point waypoints use the same lat/long format and precision as the GPS page,
					// with Y as latitude.
					switch (MapController.Setts.LatLongFormat)
					{
						case STool.Settings.LatLongFormats.DD:
							s = s + "Lat: " + w.Waypoint.Position.Y + "\nLong: " + w.Waypoint.Position.X;
							break;

						case STool.Settings.LatLongFormats.DM:
							s = s + "Lat: " + stool.DDtoDM(w.Waypoint.Position.Y, 4, true) + "\nLong: " + stool.DDtoDM(w.Waypoint.Position.X, 4, true);
							break;

						case STool.Settings.LatLongFormats.DMS:
							s = s + "Lat: " + stool.DDtoDMS(w.Waypoint.Position.Y, 2, true) + "\nLong: " + stool.DDtoDMS(w.Waypoint.Position.X, 2, true);
							break;
					}

				}

				MessageBox.Show(s, "Smache", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
			}
			catch (Exception exc)
			{
				MapController.ShowError(exc, "Error displaying waypoint information.");
			}
		}

		/// <summary>
		/// Deletes the checked items in the list, not the selected one. Hidden items are not in
		/// lvWaypoints.Items, so they are never deleted here.
		/// </summary>
		private void mnuWPDelete_Click(object sender, EventArgs e)
		{
			DialogResult dr;
			ArrayList wl = new ArrayList();

			try
			{
				#region Get Waypoints to Delete
				foreach (ListViewItem lvi in this.lvWaypoints.Items)
				{
					if (lvi.Checked)
						wl.Add(MapController.sWaypoints[int.Parse(lvi.Text)]);
				}

				if (wl.Count == 0)
				{
					MessageBox.Show("No waypoints have been checked.  This function removes checked waypoints only.", "Smache");
					return;
				}
				#endregion

				#region Verify and Remove Waypoints
				dr = MessageBox.Show("Permanently delete " + wl.Count + " waypoints?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

				if (dr == DialogResult.Yes && wl.Count > 0)
				{
					Cursor.Current = Cursors.WaitCursor;

					foreach (WaypointX w in wl)
					{
						// Each waypoint is removed from sWaypoints, from the map (errors there are
						// ignored, since it may not be on the map) and from the list through its
						// own LVI. The stored records are then updated once for the whole batch.
						MapController.sWaypoints.Remove(w);

						try
						{
							lock (MapController.MapWaypoints)
							{
								MapController.MapWaypoints.Remove(w.ID.ToString());
							}
						}
						catch
						{ }

						this.lvWaypoints.Items.Remove(w.Waypoint.LVI);
					}

					MapController.sWaypoints.UpdateWaypointRecords(wl, false);
					this.ListDistanceComboItems();
					this.UpdateNavigation();
				}
				#endregion
			}
			catch (Exception exc)
			{
				MapController.ShowError(exc, "Error removing waypoint.");
			}

			// Runs after Yes, No or an error. The early return for nothing checked skips it, but
			// that return comes before the cursor changes.
			Cursor.Current = Cursors.Default;
			this.lblWPCount.Text = this.lvWaypoints.Items.Count.ToString() + "/" + (MapController.sWaypoints == null ? "0" : MapController.sWaypoints.Count.ToString());
		}

		private void mnuWPCopyLL_Click(object sender, EventArgs e)
		{
			try
			{
				// Copies in the current display format, latitude first, matching pbCopyLL_MouseUp.
				WaypointX w = (WaypointX)MapController.sWaypoints[this.SelWPID];

				switch (MapController.Setts.LatLongFormat)
				{
					case STool.Settings.LatLongFormats.DD:
						MapController.LatLongCB.X = w.Waypoint.Position.X.ToString();
						MapController.LatLongCB.Y = w.Waypoint.Position.Y.ToString();
						break;

					case STool.Settings.LatLongFormats.DM:
						MapController.LatLongCB.X = stool.DDtoDM(w.Waypoint.Position.X, 4, true);
						MapController.LatLongCB.Y = stool.DDtoDM(w.Waypoint.Position.Y, 4, true);
						break;

					case STool.Settings.LatLongFormats.DMS:
						MapController.LatLongCB.X = stool.DDtoDMS(w.Waypoint.Position.X, 2, true);
						MapController.LatLongCB.Y = stool.DDtoDMS(w.Waypoint.Position.Y, 2, true);
						break;
				}

				OpenNETCF.Windows.Forms.Clipboard.SetClipboardText((string)(MapController.LatLongCB.Y + ", " + MapController.LatLongCB.X));

			}
			catch (Exception exc)
			{
				MapController.ShowError(exc, "Error copying lat/long from waypoint.");
			}
		}

		private void mnuWaypointCenter_Click(object sender, EventArgs e)
		{
			try
			{
				// Makes the waypoint the new Home, sends it to GpsListener as lat (Y) and long
				// (X), and saves the settings. Every cache and waypoint LVI is then recomputed
				// against the new Home, and each list's filter is re-run only after its LVIs are
				// updated, so the filters use the new values.
				WaypointX w = (WaypointX)MapController.sWaypoints[this.SelWPID];
				MapController.Setts.Home = w.Waypoint.Position;
				MapController.GpsListener.SetHome(MapController.Setts.Home.Y, MapController.Setts.Home.X);
				MapController.Setts.WriteSettings();

				ArrayList cl = MapController.CacheLoader.FullList();
				foreach (CacheX c in cl)
					c.Cache.UpdateLVI(MapController.Setts.CacheColumns, MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home, (MapController.Setts.MetricMapUnits == 1));

				this.pbFilter_MouseUp(null, null);

				foreach (WaypointX ww in MapController.sWaypoints)
					ww.Waypoint.UpdateLVI(MapController.Setts.WaypointColumns, MapController.Setts.MetricMapUnits, MapController.Setts.Home);

				this.pbWPFilter_MouseUp(null, null);
			}
			catch (Exception exc)
			{
				MapController.ShowError(exc, "Error setting center to waypoint.");
			}
		}

		#endregion

		#region Waypoint Filter
		/// <summary>
		/// Re-enables the filter button and empties the list before a filter branch refills it.
		/// </summary>
		private void StandardWPClear()
		{
			this.EnableButton(this.pbWPFilter, MapController.Imgs.Filter, true);
			this.lvWaypoints.Items.Clear();
		}
		/// <summary>
		/// This procedure updates the LVIs of all waypoints with whatever is 
		/// currently defined for the listview.
		/// </summary>
		public void RelistWaypoints()
		{
			foreach (WaypointX w in MapController.sWaypoints)
			{
				w.Waypoint.UpdateLVI(MapController.Setts.WaypointColumns, MapController.Setts.MetricMapUnits, MapController.Setts.Home);
			}
		}
		private void pbWPFilter_MouseDown(object sender, MouseEventArgs e)
		{
			this.pbWPFilter.Image = MapController.Imgs.Filter.Inv;
		}
		/// <summary>
		/// A null sender means an internal call. There, incomplete criteria silently clear the
		/// filter. On a real click, a missing field just returns and a missing combo value shows a
		/// warning. An empty text value is allowed and matches every name or note, because
		/// IndexOf("") returns 0.
		/// </summary>
		internal void pbWPFilter_MouseUp(object sender, MouseEventArgs e)
		{
			this.pbWPFilter.Image = MapController.Imgs.Filter.Reg;

			try
			{
				#region Check Values
				// Paired with EndUpdate in finally. Returns inside the try still pass through
				// finally, so the list never stays frozen.
				this.lvWaypoints.BeginUpdate();

				if (sender == null)
				{
					if (this.cmbWPField.SelectedItem == null || this.cmbWPField.Text == ""
						|| ((this.cmbWPValue.Visible && this.cmbWPValue.SelectedItem == null)
						|| (!this.cmbWPValue.Visible && this.txtWPValue.Text == "")))
					{
						this.pbWPClear_MouseUp(null, null);
						return;
					}
				}
				else
				{
					if (this.cmbWPField.SelectedItem == null || this.cmbWPField.Text == "")
						return;

					if (this.cmbWPValue.Visible && this.cmbWPValue.SelectedItem == null)
					{
						MessageBox.Show("Please specify a search value.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						return;
					}
				}
				#endregion

				string val;
				double dist;

				#region Main Search Switch

				// Each branch rebuilds the list from matching LVIs and unchecks non-matching ones.
				// Because LVI objects persist across filters, this stops a hidden checked item
				// from coming back checked and being deleted later. The loop stops once 200 items
				// are listed, so later waypoints are neither shown nor visited.
				switch (this.cmbWPField.SelectedItem.ToString())
				{
					#region Name
					case "Name":
						this.StandardWPClear();

						foreach (WaypointX w in MapController.sWaypoints)
						{
							// Case-insensitive substring match, done by lowering both sides.
							val = w.Waypoint.Name.ToLower();
							if (val.IndexOf(this.txtWPValue.Text.ToLower()) >= 0)
								this.lvWaypoints.Items.Add(w.Waypoint.LVI);
							else
								w.Waypoint.LVI.Checked = false;

							if (this.lvWaypoints.Items.Count >= 200)
								break;
						}
						break;
					#endregion

					#region Note
					case "Note":
						this.StandardWPClear();

						foreach (WaypointX w in MapController.sWaypoints)
						{
							val = w.Waypoint.Note.ToLower();
							if (val.IndexOf(this.txtWPValue.Text.ToLower()) >= 0)
								this.lvWaypoints.Items.Add(w.Waypoint.LVI);
							else
								w.Waypoint.LVI.Checked = false;

							if (this.lvWaypoints.Items.Count >= 200)
								break;
						}
						break;
					#endregion

					#region Waypoint Type
					case "Type":
						this.StandardWPClear();

						foreach (WaypointX w in MapController.sWaypoints)
						{
							// Compares the combo text with the enum's name string.
							if (this.cmbWPValue.SelectedItem.ToString() == w.Waypoint.Type.ToString())
								this.lvWaypoints.Items.Add(w.Waypoint.LVI);
							else
								w.Waypoint.LVI.Checked = false;

							if (this.lvWaypoints.Items.Count >= 200)
								break;
						}
						break;
					#endregion

					#region Distance
					case "Distance":
						// The numeric check comes before StandardWPClear, so bad input leaves the
						// current list in place.
						if (!stool.IsNumeric(this.txtWPValue.Text))
						{
							MessageBox.Show("You must give a numeric distance filter value.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							return;
						}

						this.StandardWPClear();

						// The input is converted to metres before comparison. For example, a
						// metric entry of 2 gives 2000; imperial entries go through MilesToMeters.
						if (MapController.Setts.MetricMapUnits == 1)
							dist = double.Parse(this.txtWPValue.Text) * 1000;
						else
							dist = stool.MilesToMeters(double.Parse(this.txtWPValue.Text));

						// The same loop is repeated for each operator, comparing distance from
						// Home with dist.
						switch (this.cmbWPOperator.SelectedItem.ToString())
						{
							case "<":
								foreach (WaypointX w in MapController.sWaypoints)
								{
									if (w.Waypoint.Distance(MapController.Setts.Home) < dist)
										this.lvWaypoints.Items.Add(w.Waypoint.LVI);
									else
										w.Waypoint.LVI.Checked = false;

									if (this.lvWaypoints.Items.Count >= 200)
										break;
								}
								break;

							case "<=":
								foreach (WaypointX w in MapController.sWaypoints)
								{
									if (w.Waypoint.Distance(MapController.Setts.Home) <= dist)
										this.lvWaypoints.Items.Add(w.Waypoint.LVI);
									else
										w.Waypoint.LVI.Checked = false;

									if (this.lvWaypoints.Items.Count >= 200)
										break;
								}
								break;

							case "=":
								foreach (WaypointX w in MapController.sWaypoints)
								{
									if (w.Waypoint.Distance(MapController.Setts.Home) == dist)
										this.lvWaypoints.Items.Add(w.Waypoint.LVI);
									else
										w.Waypoint.LVI.Checked = false;

									if (this.lvWaypoints.Items.Count >= 200)
										break;
								}
								break;

							case ">=":
								foreach (WaypointX w in MapController.sWaypoints)
								{
									if (w.Waypoint.Distance(MapController.Setts.Home) >= dist)
										this.lvWaypoints.Items.Add(w.Waypoint.LVI);
									else
										w.Waypoint.LVI.Checked = false;

									if (this.lvWaypoints.Items.Count >= 200)
										break;
								}
								break;

							case ">":
								foreach (WaypointX w in MapController.sWaypoints)
								{
									if (w.Waypoint.Distance(MapController.Setts.Home) > dist)
										this.lvWaypoints.Items.Add(w.Waypoint.LVI);
									else
										w.Waypoint.LVI.Checked = false;

									if (this.lvWaypoints.Items.Count >= 200)
										break;
								}
								break;
						}
						break;
					#endregion

					// An unrecognised field clears the filter.
					default:
						this.pbWPClear_MouseUp(null, null);
						break;
				}
				#endregion
			}
			catch (Exception exc)
			{
				MapController.ShowError(exc, "Error filtering waypoints.");
			}
			finally
			{
				// Always updates the "listed/total" count and re-enables the button, whichever
				// path ran.
				this.lblWPCount.Text = this.lvWaypoints.Items.Count.ToString() + "/" + (MapController.sWaypoints == null ? "0" : MapController.sWaypoints.Count.ToString());
				this.EnableButton(this.pbWPFilter, MapController.Imgs.Filter, true);
				this.lvWaypoints.EndUpdate();
			}
		}

		private void pbWPClear_MouseDown(object sender, MouseEventArgs e)
		{
			// Pressed image only for the clear button.
			this.pbWPClear.Image = MapController.Imgs.ClearFilter.Inv;
		}

		#endregion
	}
}
