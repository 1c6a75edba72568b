/*
 * Runs the waypoint list page and the map page of the main form. The list page rebuilds, filters,
 * checks and exports the rows of lvWaypoints, whose item text holds the waypoint ID used to look
 * entries up in MapController.sWaypoints. Checked waypoints can be copied into
 * MapController.MapWaypoints, a string-keyed table shared with the map that every access here
 * locks first. Each change to that table is followed by ListDistanceComboItems, which rebuilds the
 * distance target combo, and UpdateNavigation, which shows fresh bitmaps from GpsListener. Image
 * buttons show their inverted image on mouse down, then restore it and run their action on mouse
 * up.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using OpenNETCF;
using OpenNETCF.Windows.Forms;

namespace Smache
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Clears any active filter and refills the list from the full waypoint collection. The
		/// filter button is disabled while the list is rebuilt and enabled again at the end.
		/// </summary>
		private void pbWPClear_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPClear.Image = MapController.Imgs.ClearFilter.Reg; 
			
			EnableButton(pbWPFilter, MapController.Imgs.Filter, false);

			// Clearing before BeginUpdate empties the list at once; the refill is then drawn in
			// one pass at EndUpdate.
			lvWaypoints.Items.Clear();
			lvWaypoints.BeginUpdate();
			foreach (SDS.WaypointX waypoint in MapController.sWaypoints)
			{
				// A row that cannot be added is skipped silently, so the list may hold fewer rows
				// than the cap even when more waypoints exist.
				try
				{
					lvWaypoints.Items.Add(waypoint.Waypoint.LVI as ListViewItem);
				}
				catch {}
				// Caps the list at 200 rows; with 500 waypoints the loop stops after the 200th
				// successful add.
				if (lvWaypoints.Items.Count >= 200)
				{
					break;
				}
			}
			lvWaypoints.EndUpdate();
			// Clearing the field selection fires cmbWPField_SelectedIndexChanged with a null item,
			// which switches the filter controls back to the plain text layout.
			cmbWPField.SelectedItem = null;
			cmbWPOperator.Items.Clear();
			cmbWPValue.Items.Clear();
			txtWPValue.Text = "";
			// Shows "shown/total", for example "200/500" when the cap was hit.
			this.lblWPCount.Text = lvWaypoints.Items.Count.ToString() + "/" + MapController.sWaypoints.Count.ToString();

			EnableButton(pbWPFilter, MapController.Imgs.Filter, true);
		}

		private void pbWPCheckAll_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPCheckAll.Image = MapController.Imgs.CCheckAll.Inv;
		}

		private void pbWPCheckAll_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPCheckAll.Image = MapController.Imgs.CCheckAll.Reg;
			// Affects only the rows currently listed, so a filtered or capped list leaves the
			// other waypoints untouched.
			foreach (ListViewItem item in lvWaypoints.Items)
			{
				item.Checked = true;
			}
		}

		private void pbWPClearAll_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPClearAll.Image = MapController.Imgs.CClearAll.Inv;
		}

		private void pbWPClearAll_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPClearAll.Image = MapController.Imgs.CClearAll.Reg;
			foreach (ListViewItem item in lvWaypoints.Items)
			{
				item.Checked = false;
			}
		}

		private void pbWPCheckDropdown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPCheckDropdown.Image = MapController.Imgs.CCheckDropdown.Inv;
		}

		private void pbWPCheckDropdown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPCheckDropdown.Image = MapController.Imgs.CCheckDropdown.Reg;
			// The point is in pnlGPSWPList coordinates, so the menu opens directly under the
			// dropdown button.
			cmnuCheckAll.Show(pnlGPSWPList, new System.Drawing.Point(pbWPCheckDropdown.Left, pbWPCheckDropdown.Top + pbWPCheckDropdown.Height));
		}

		private void pbWPClearDropdown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPClearDropdown.Image = MapController.Imgs.CClearDropdown.Inv;
		}

		private void pbWPClearDropdown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPClearDropdown.Image = MapController.Imgs.CClearDropdown.Reg;
			cmnuClearAll.Show(pnlGPSWPList, new System.Drawing.Point(pbWPClearDropdown.Left, pbWPClearDropdown.Top + pbWPClearDropdown.Height));
		}

		private void pbWPAddToMap_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPAddToMap.Image = MapController.Imgs.AddToMap.Inv;
		}

		/// <summary>
		/// Copies every checked row's waypoint into MapController.MapWaypoints after asking the
		/// user to confirm, then refreshes the distance combo and the map.
		/// </summary>
		private void pbWPAddToMap_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPAddToMap.Image = MapController.Imgs.AddToMap.Reg;
			try
			{
				// First pass only counts checked rows, so the prompt can state the number and stop
				// early when none are checked.
				int i = 0;
				foreach (ListViewItem item1 in lvWaypoints.Items)
				{
					if (item1.Checked)
					{
						i++;
					}
				}
				if(i==0)
				{
					MessageBox.Show("No waypoints have been checked.  This function adds checked waypoints only.", "Smache");
					return;
				}
				DialogResult res = MessageBox.Show("Add " + i + " waypoints to the map?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(res != DialogResult.Yes)
				{
					return;
				}
				foreach (ListViewItem item in lvWaypoints.Items)
				{
					if (item.Checked)
					{
						// The row text must parse as an integer ID; non-numeric text throws, the
						// outer catch reports it, and rows after it are not processed.
						SDS.WaypointX waypoint = MapController.sWaypoints[int.Parse(item.Text)];
						// A null lookup is reported through ShowError and that row is skipped,
						// while the loop goes on with the remaining rows.
						if (waypoint == null)
						{
							MapController.ShowError(new Exception("Waypoint ID does not exist in the list."), "Error adding waypoint to map.");
						}
						else
						{
							lock (MapController.MapWaypoints)
							{
								// Keys are the waypoint ID as a string, the same form
								// pbMap_MouseUp and cmbDistWPt_SelectedIndexChanged use, so a
								// waypoint already on the map is not added twice.
								if (MapController.MapWaypoints.ContainsKey(waypoint.ID.ToString()) == false)
								{
									// Track entries pass through sWaypoints.GetWaypoint with the
									// flag set before they are drawn on the map.
									if (waypoint.Waypoint.Type == SDS.Waypoints.WaypointTypes.Track)
									{
										MapController.sWaypoints.GetWaypoint(waypoint.ID, true);
									}
									waypoint.Waypoint.DrawType = SDS.Waypoints.DrawTypes.Waypoint;
									MapController.MapWaypoints.Add(waypoint.ID.ToString(), waypoint);
								}
							}
						}
					}
				}
				// Rebuilding the combo after the loop makes the new waypoints selectable as
				// distance targets.
				ListDistanceComboItems();
				UpdateNavigation();
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error adding waypoint to map.");
			}
		}

		private void pbWPExport_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPExport.Image = MapController.Imgs.Export.Inv;
		}

		private void pbWPExport_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbWPExport.Image = MapController.Imgs.Export.Reg;
			cmnuWptExport.Show(pnlGPSWPList, new System.Drawing.Point(pbWPExport.Left, pbWPExport.Top + pbWPExport.Height));
		}

		/// <summary>
		/// Every export handler follows the same steps: collect the checked rows' waypoints, stop
		/// if there are none, confirm, ask for a file name, then call one ExportService method. Any
		/// failure, including a row text that does not parse, ends in a single ShowError.
		/// </summary>
		private void mnuExportWPtText_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList wpt = new ArrayList();
				foreach (ListViewItem item in lvWaypoints.Items)
				{
					if (item.Checked)
					{
						wpt.Add(MapController.sWaypoints[int.Parse(item.Text)]);
					}
				}
				if(wpt.Count==0)
				{
					MessageBox.Show("No waypoints have been checked.  This function exports checked waypoints only.", "Smache");
					return;
				}
				DialogResult res = MessageBox.Show("Export " + wpt.Count + " waypoints to text file?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(res != DialogResult.Yes)
				{
					return;
				}
				dlgSave.FileName = "SmacheWpts.txt";
				dlgSave.Filter = "Text Files|*.txt";
				res = dlgSave.ShowDialog();
				if (res == DialogResult.OK)
				{
					// Only this handler sets the wait cursor; every handler resets the cursor
					// after its try block.
					Cursor.Current = Cursors.WaitCursor;
					string strFilename = dlgSave.FileName;
					if (wpt.Count > 0)
					{
						// Tab-separated, with an empty string as the fourth text argument; the CSV
						// handler calls the same method with a comma and a double quote.
						SExport.ExportService.ExportToText(wpt, strFilename, "\t", MapController.Setts, "");
					}
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error writing waypoints to text file.");
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Same flow as the text export, writing through ExportToPushpins to a .psp file.
		/// </summary>
		private void mnuExportWPtPushpin_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList wpt = new ArrayList();
				foreach (ListViewItem item in lvWaypoints.Items)
				{
					if (item.Checked)
					{
						wpt.Add(MapController.sWaypoints[int.Parse(item.Text)]);
					}
				}
				if(wpt.Count==0)
				{
					MessageBox.Show("No waypoints have been checked.  This function exports checked waypoints only.", "Smache");
					return;
				}
				DialogResult res = MessageBox.Show("Export " + wpt.Count + " waypoints to pushpin file?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(res != DialogResult.Yes)
				{
					return;
				}
				dlgSave.FileName = "SmacheWpts.psp";
				dlgSave.Filter = "MS S&T Pushpin File|*.psp";
				res = dlgSave.ShowDialog();
				if (res == DialogResult.OK)
				{
					string strFilename = dlgSave.FileName;
					SExport.ExportService.ExportToPushpins(wpt, strFilename, MapController.Setts);
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error writing waypoints to pushpin file.");
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Same flow as the text export; ExportToShapefile also gets the whole sWaypoints
		/// collection, not just the checked ones.
		/// </summary>
		private void mnuExportWPtShapefile_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList wpt = new ArrayList();
				foreach (ListViewItem item in lvWaypoints.Items)
				{
					if (item.Checked)
					{
						wpt.Add(MapController.sWaypoints[int.Parse(item.Text)]);
					}
				}
				if(wpt.Count==0)
				{
					MessageBox.Show("No waypoints have been checked.  This function exports checked waypoints only.", "Smache");
					return;
				}
				DialogResult res = MessageBox.Show("Export " + wpt.Count + " waypoints to Shapefile?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(res != DialogResult.Yes)
				{
					return;
				}
				dlgSave.FileName = "SmacheWpts.shp";
				dlgSave.Filter = "Shapefile|*.shp";
				res = dlgSave.ShowDialog();
				if (res == DialogResult.OK)
				{
					string strFilename = dlgSave.FileName;
					SExport.ExportService.ExportToShapefile(wpt, strFilename, MapController.sWaypoints, MapController.Setts);
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error writing waypoints to shapefile.");
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Same flow as the text export, writing through ExportToLOC.
		/// </summary>
		private void mnuExportWPtLOCFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList wpt = new ArrayList();
				foreach (ListViewItem item in lvWaypoints.Items)
				{
					if (item.Checked)
					{
						wpt.Add(MapController.sWaypoints[int.Parse(item.Text)]);
					}
				}
				if(wpt.Count==0)
				{
					MessageBox.Show("No waypoints have been checked.  This function exports checked waypoints only.", "Smache");
					return;
				}
				DialogResult res = MessageBox.Show("Export " + wpt.Count + " waypoints to LOC file?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(res != DialogResult.Yes)
				{
					return;
				}
				dlgSave.FileName = "SmacheWpts.loc";
				dlgSave.Filter = "LOC File|*.loc";
				res = dlgSave.ShowDialog();
				if (res == DialogResult.OK)
				{
					string strFilename = dlgSave.FileName;
					SExport.ExportService.ExportToLOC(wpt, strFilename, MapController.Setts);
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error writing waypoints to LOC File.");
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Same flow as the text export, writing through ExportToGPX.
		/// </summary>
		private void mnuExportWPtGPXFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList wpt = new ArrayList();
				foreach (ListViewItem item in lvWaypoints.Items)
				{
					if (item.Checked)
					{
						wpt.Add(MapController.sWaypoints[int.Parse(item.Text)]);
					}
				}
				if(wpt.Count==0)
				{
					MessageBox.Show("No waypoints have been checked.  This function exports checked waypoints only.", "Smache");
					return;
				}
				DialogResult res = MessageBox.Show("Export " + wpt.Count + " waypoints to GPX file?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(res != DialogResult.Yes)
				{
					return;
				}
				dlgSave.FileName = "SmacheWpts.gpx";
				dlgSave.Filter = "GPX File|*.gpx";
				res = dlgSave.ShowDialog();
				if (res == DialogResult.OK)
				{
					string strFilename = dlgSave.FileName;
					SExport.ExportService.ExportToGPX(wpt, strFilename, MapController.Setts);
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error writing waypoints to GPX File.");
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Same flow as the text export, writing a landmark file through ExportToMapopolis.
		/// </summary>
		private void mnuExportWPtMPLFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList wpt = new ArrayList();
				foreach (ListViewItem item in lvWaypoints.Items)
				{
					if (item.Checked)
					{
						wpt.Add(MapController.sWaypoints[int.Parse(item.Text)]);
					}
				}
				if(wpt.Count==0)
				{
					MessageBox.Show("No waypoints have been checked.  This function exports checked waypoints only.", "Smache");
					return;
				}
				DialogResult res = MessageBox.Show("Export " + wpt.Count + " waypoints to landmark file?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(res != DialogResult.Yes)
				{
					return;
				}
				dlgSave.FileName = "SmacheWpts.mlp";
				dlgSave.Filter = "Mapopolis Landmark File|*.mlp";
				res = dlgSave.ShowDialog();
				if (res == DialogResult.OK)
				{
					string strFilename = dlgSave.FileName;
					SExport.ExportService.ExportToMapopolis(wpt, strFilename, MapController.Setts);
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error writing waypoints to Landmark file.");
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Same flow as the text export, but the text is comma-separated and uses a double quote as
		/// the last argument to ExportToText.
		/// </summary>
		private void mnuExportWPtCSVFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList wpt = new ArrayList();
				foreach (ListViewItem item in lvWaypoints.Items)
				{
					if (item.Checked)
					{
						wpt.Add(MapController.sWaypoints[int.Parse(item.Text)]);
					}
				}
				if(wpt.Count==0)
				{
					MessageBox.Show("No waypoints have been checked.  This function exports checked waypoints only.", "Smache");
					return;
				}
				DialogResult res = MessageBox.Show("Export " + wpt.Count + " waypoints to text file?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(res != DialogResult.Yes)
				{
					return;
				}
				dlgSave.FileName = "SmacheWpts.csv";
				dlgSave.Filter = "Text Files|*.csv";
				res = dlgSave.ShowDialog();
				if (res == DialogResult.OK)
				{
					string strFilename = dlgSave.FileName;
					SExport.ExportService.ExportToText(wpt, strFilename, ",", MapController.Setts, "\"");
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error writing waypoints to text file.");
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Arranges the filter value controls for the chosen layout. TextNormal reads neither
		/// array, TextDistance reads only Operators, and ComboNormal reads both, so callers may
		/// pass null for whatever the layout ignores. A value not in the switch leaves the controls
		/// unchanged.
		/// </summary>
		private void SetWPFilters(FilterTypes Type, string[] Operators, string DefaultOp, string[] Items)
		{
			try
			{
				switch(Type)
				{
					case FilterTypes.TextNormal:
						cmbWPOperator.Visible = false;
						cmbWPValue.Visible = false;
						txtWPValue.Visible = true;
						// With no operator combo, the text box moves into its slot and stretches
						// to 8 pixels short of the screen's working-area width.
						txtWPValue.Left = cmbWPOperator.Left;
						txtWPValue.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 8 - txtWPValue.Left;
						break;
					case FilterTypes.TextDistance:
						cmbWPOperator.Visible = true;
						cmbWPValue.Visible = false;
						txtWPValue.Visible = true;
						// The text box takes the value combo's place and width, sitting to the
						// right of the visible operator combo.
						txtWPValue.Left = cmbWPValue.Left;
						txtWPValue.Width = cmbWPValue.Width;
						cmbWPOperator.Items.Clear();
						foreach (string strOp in Operators)
						{
							cmbWPOperator.Items.Add(strOp);
						}
						// Selecting a string that matches an added operator preselects it; "=" is
						// one of the operators for both fields that use this.
						cmbWPOperator.SelectedItem = DefaultOp;
						break;
					case FilterTypes.ComboNormal:
						cmbWPOperator.Visible = true;
						cmbWPValue.Visible = true;
						txtWPValue.Visible = false;
						cmbWPOperator.Items.Clear();
						foreach (string strOp in Operators)
						{
							cmbWPOperator.Items.Add(strOp);
						}
						cmbWPOperator.SelectedItem = DefaultOp;
						cmbWPValue.Items.Clear();
						foreach (string strItem in Items)
						{
							cmbWPValue.Items.Add(strItem);
						}
						break;
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error setting waypoint filter options.");
			}
		}

		private void cmbWPField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A null selection, as set by pbWPClear_MouseUp, falls back to the plain text layout.
			if (cmbWPField.SelectedItem == null)
			{
				SetWPFilters(FilterTypes.TextNormal, null, null, null);
				return;
			}
			switch (cmbWPField.SelectedItem.ToString())
			{
				case "Type":
					// Type is filtered with a single "=" operator against the fixed values
					// Waypoint and Track.
					SetWPFilters(FilterTypes.ComboNormal, "=".Split('|'), "=", "Waypoint|Track".Split('|'));
					break;
				case "Distance":
					// Distance offers five comparison operators, defaults to "=", and takes its
					// value from free text.
					SetWPFilters(FilterTypes.TextDistance, "<|<=|=|>=|>".Split('|'), "=", null);
					break;
				default:
					SetWPFilters(FilterTypes.TextNormal, null, null, null);
					break;
			}
		}

		/// <summary>
		/// Rebuilds cmbDistanceTo from the waypoints now on the map, sorted by WptSortComparer, and
		/// tries to keep the current choice. DestIndex is rebuilt alongside it and maps each listed
		/// name to its waypoint ID for cmbDistWPt_SelectedIndexChanged.
		/// </summary>
		public void ListDistanceComboItems()
		{
			string strSelectedItem = "";
			try
			{
				// While Listing is true, cmbDistWPt_SelectedIndexChanged returns at once, so
				// clearing and refilling the combo does not retarget or recenter the map. It is
				// reset after the catch, so an error cannot leave it set.
				Listing = true;
				if (cmbDistanceTo.SelectedItem == null)
				{
					strSelectedItem = "None";
				}
				else
				{
					strSelectedItem = cmbDistanceTo.SelectedItem.ToString();
				}
				if (strSelectedItem == "")
				{
					strSelectedItem = "None";
				}
				cmbDistanceTo.Items.Clear();
				DestIndex.Clear();
				// "None" is always the first entry and is the fallback selection.
				cmbDistanceTo.Items.Add("None");
				ArrayList strWpts;
				lock(MapController.MapWaypoints)
				{
					// The values are copied into a new list under the lock, so the sort does not
					// reorder the shared table itself.
					strWpts = new ArrayList(MapController.MapWaypoints.Values);
					strWpts.Sort(new WptSortComparer());
					foreach (SDS.WaypointX waypoint in strWpts)
					{
						cmbDistanceTo.Items.Add(waypoint.Waypoint.Name);
						DestIndex[waypoint.Waypoint.Name] = waypoint.ID;
					}
				}
				// Restores the previous choice by name; if that name is gone, for example because
				// the waypoint left the map, the selection is null and "None" is chosen.
				cmbDistanceTo.SelectedItem = strSelectedItem;
				if (cmbDistanceTo.SelectedItem == null)
				{
					cmbDistanceTo.SelectedItem = "None";
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error listing distance waypoints.");
			}
			Listing = false;
		}

		/// <summary>
		/// Picks the pressed arrow by splitting the control along both diagonals. Points with X
		/// &gt; Y lie above the main diagonal, and points with X + Y past the size lie below the
		/// other one. On a 60x60 control, (50,20) gives sum 70 &gt; 60, so Right, while (30,5)
		/// gives sum 35, so Up.
		/// </summary>
		private void pbPan_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.X > e.Y)
			{
				if (e.X + e.Y > pbPan.Width)
				{
					pbPan.Image = MapController.Imgs.Pan.Right;
				}
				else
				{
					pbPan.Image = MapController.Imgs.Pan.Up;
				}
			}
			else
			{
				if (e.X + e.Y > pbPan.Height)
				{
					pbPan.Image = MapController.Imgs.Pan.Down;
				}
				else
				{
					pbPan.Image = MapController.Imgs.Pan.Left;
				}
			}
		}

		/// <summary>
		/// Uses the same diagonal test as pbPan_MouseDown, so the direction panned always matches
		/// the arrow that was shown. Every pan first calls FollowOff and then redraws through
		/// UpdateNavigation.
		/// </summary>
		private void pbPan_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbPan.Image = MapController.Imgs.Pan.Norm;
			try
			{
				if (e.X > e.Y)
				{
					if (e.X + e.Y > pbPan.Width)
					{
						FollowOff();
						MapController.GpsListener.Pan(GPSInfo.Directions.East);
						UpdateNavigation();
					}
					else
					{
						FollowOff();
						MapController.GpsListener.Pan(GPSInfo.Directions.North);
						UpdateNavigation();
					}
				}
				else
				{
					if (e.X + e.Y > pbPan.Height)
					{
						FollowOff();
						MapController.GpsListener.Pan(GPSInfo.Directions.South);
						UpdateNavigation();
					}
					else
					{
						FollowOff();
						MapController.GpsListener.Pan(GPSInfo.Directions.West);
						UpdateNavigation();
					}
				}
		
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error panning map.");
			}
		}

		/// <summary>
		/// A tap on the map first closes any open popup and does nothing more. Otherwise it asks
		/// GpsListener which feature lies under the point and builds a popup bitmap with the
		/// waypoint's name and note.
		/// </summary>
		private void pbMap_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (MapController.GpsListener.HasPopup)
			{
				MapController.GpsListener.KillPopup();
				UpdateNavigation();
				return;
			}
			int X1 = e.X;
			int Y1 = e.Y;
			// A result of 0 means no feature was hit, and the tap is ignored.
			int WptID = MapController.GpsListener.GetFeature(X1, Y1);
			if (WptID != 0)
			{
				SDS.WaypointX Wpt;
				string strWptName;
				string strNote;
				STool.stool.DoublePoint dpPosition;
				SDS.Waypoints.DrawTypes enDrawType;
				// Only the needed fields are copied under the lock, and the lock is released
				// before the slower text measuring and drawing.
				lock (MapController.MapWaypoints)
				{
					Wpt = (SDS.WaypointX)MapController.MapWaypoints[WptID.ToString()];
					if (Wpt == null)
					{
						return;
					}
					enDrawType = Wpt.Waypoint.DrawType;
					strWptName = Wpt.Waypoint.Name;
					strNote = Wpt.Waypoint.Note;
					dpPosition = Wpt.Waypoint.Position;
					Wpt = null;
				}
				// A 1x1 bitmap gives a Graphics object used only for measuring; X1 and Y1 now hold
				// the text size, not the tap point.
				Graphics gr = Graphics.FromImage(new Bitmap(1, 1));
				SizeF size = gr.MeasureString(strWptName, MapController.Map.Fnt);
				X1 = (int)size.Width;
				Y1 = (int)size.Height;
				if (strNote.Length > 0)
				{
					size = gr.MeasureString(strNote, MapController.Map.Fnt);
					// Notes wider than both the name and 60 pixels are word-wrapped. The wrap
					// width is the largest of the name width, 60, and the widest single word, so
					// no word is ever split.
					if ((int)size.Width > Math.Max(60, X1))
					{
						X1 = Math.Max(X1, 60);
						string strTemp = "";
						string[] strParts = strNote.Split(' ');
						foreach (string strPart in strParts)
						{
							size = gr.MeasureString(strPart, MapController.Map.Fnt);
							X1 = Math.Max(X1, (int)size.Width);
						}
						// Greedy wrapping: words collect in strTemp until adding the next one
						// would pass X1, and then the collected line is appended under the name.
						// With X1 = 60 and words 25, 25 and 25 pixels wide, the first two fit on
						// one line and the third starts a new line.
						for (int i = 0; i < strParts.Length; i++)
						{
							size = gr.MeasureString(strTemp + (strTemp.Length > 0 ? " " : "") + strParts[i], MapController.Map.Fnt);
							if ((int)size.Width > X1)
							{
								strWptName = strWptName + "\r\n" + strTemp;
								strTemp = "";
							}
							strTemp = strTemp + (strTemp.Length > 0 ? " " : "") + strParts[i];
						}
						if (strTemp.Length > 0)
						{
							strWptName = strWptName + "\r\n" + strTemp;
						}
					}
					else
					{
						X1 = Math.Max(X1, (int)size.Width);
						strWptName = strWptName + "\r\n" + strNote;
					}
					// The combined text is measured again to get the height of all its lines.
					size = gr.MeasureString(strWptName, MapController.Map.Fnt);
					Y1 = (int)size.Height;
				}
				gr.Dispose();
				// Adds a 2-pixel margin on each side; the border rectangle is one pixel smaller
				// because it is drawn around the outline, so it ends on the bitmap's last pixel
				// row and column.
				Bitmap bmpPopup = new Bitmap(X1 + 4, Y1 + 4);
				gr = Graphics.FromImage(bmpPopup);
				gr.FillRectangle(MapController.Map.BrPopup, new Rectangle(0, 0, X1 + 4, Y1 + 4));
				gr.DrawRectangle(MapController.Map.PnPopup, new Rectangle(0, 0, X1 + 3, Y1 + 3));
				gr.DrawString(strWptName, MapController.Map.Fnt, MapController.Map.BrPopupText, 2, 2);
				gr.Dispose();
				// GpsListener receives the bitmap together with the waypoint's position, ID and
				// draw type.
				MapController.GpsListener.SetPopup(bmpPopup, dpPosition, WptID, enDrawType);
				UpdateNavigation();
			}
		}

		/// <summary>
		/// Without GPS updates the map is redrawn on request here. If GpsListener reports no new
		/// map, nothing on screen changes.
		/// </summary>
		private void UpdateNavigation()
		{
			if (MapController.GPSOn == false)
			{
				MapController.GpsListener.UpdateMap();
			}
			if (MapController.GpsListener.HasNewMap == false)
			{
				return;
			}
			UpdateNavigation(MapController.GpsListener.MapBMP, MapController.GpsListener.NABMP, MapController.GpsListener.WptDistance);
		}

		/// <summary>
		/// Null bitmaps keep the images already shown, while the distance text is always replaced.
		/// </summary>
		private void UpdateNavigation(Bitmap MapBMP, Bitmap NABMP, string WptDistance)
		{
			try
			{
				lock (this)
				{
					if (MapBMP != null)
					{
						pbMap.Image = MapBMP;
					}
					if (NABMP != null)
					{
						pbDirectional.Image = NABMP;
					}
					this.lblDistanceTo.Text = WptDistance;
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error updating navigation page.");
			}
		}

		/// <summary>
		/// Sets the chosen waypoint as the distance target, stops following, and recenters the map
		/// on it. Selecting "None", an empty item or nothing sets WptDistanceID to -1 and leaves
		/// the map where it is.
		/// </summary>
		private void cmbDistWPt_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (Listing) return;
			try
			{
				int WptID;
				SDS.WaypointX Wpt;
				if (cmbDistanceTo.SelectedItem != null)
				{
					if (cmbDistanceTo.SelectedItem.ToString() != "" && cmbDistanceTo.SelectedItem.ToString() != "None")
					{
						string strName = cmbDistanceTo.SelectedItem.ToString();
						// The name is turned into an ID through DestIndex, which
						// ListDistanceComboItems filled with the same names.
						WptID = (int)this.DestIndex[strName];
						MapController.GpsListener.WptDistanceID = WptID;
						FollowOff();
						lock (MapController.MapWaypoints)
						{
							// If the ID is no longer in MapWaypoints, Wpt is null and the next
							// line throws; the catch reports it through ShowError.
							Wpt = (SDS.WaypointX)MapController.MapWaypoints[WptID.ToString()];
							if (Wpt.Waypoint.Type == SDS.Waypoints.WaypointTypes.Waypoint)
							{
								// Latitude comes from the position's Y and longitude from its X.
								MapController.GpsListener.LatCenter = Wpt.Waypoint.Position.Y;
								MapController.GpsListener.LongCenter = Wpt.Waypoint.Position.X;
							}
							else
							{
								// Tracks center on their first point, or on 0,0 when the track has
								// no points.
								MapController.GpsListener.LatCenter = Wpt.Waypoint.Track.Count > 0 ? Wpt.Waypoint.Track[0].Y : 0;
								MapController.GpsListener.LongCenter = Wpt.Waypoint.Track.Count > 0 ? Wpt.Waypoint.Track[0].X : 0;
							}
						}
						UpdateNavigation();
					}
					else
					{
						MapController.GpsListener.WptDistanceID = -1;
					}
				}
				else
				{
					MapController.GpsListener.WptDistanceID = -1;
				}
			}
			catch (Exception caught)
			{
				MapController.ShowError(caught, "Error setting new distance item.");
			}
		}
	}
}
