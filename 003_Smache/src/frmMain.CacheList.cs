/*
 * Drives the cache list on the main form. It toggles the available or ignored status of checked
 * caches, bookmarks the selected cache, sorts the list and builds the filter choices for each
 * field. It also adds checked caches and their waypoints to the map, checks or clears ranges of
 * rows, and clears the filter. Status changes move a cache between the loader's Loaded,
 * Unavailable and Ignored tables, which are keyed by the cache ID as a string. The changed records
 * are then written with UpdateCacheRecords, and pbFilter_MouseUp is called to rebuild the visible
 * list. SelCacheID, set when the selection changes, is the state the bookmark menu relies on.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.WindowsCE.Forms;
using SDS;
using OpenNETCF.Windows.Forms;
using STool;

namespace Smache
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Flips Available on every checked cache in three passes: count and confirm, toggle and
		/// re-file, then hide and persist. For example, a cache that becomes unavailable leaves
		/// Loaded and joins Unavailable, unless it is ignored, in which case it joins neither
		/// table.
		/// </summary>
		private void mnuUnavailable_Click(object sender, System.EventArgs e)
		{
			try
			{
				CacheX cx;
				// Counting first lets the prompt state how many caches will change before anything
				// is modified.
				int CheckedCount = 0;
				DialogResult d;
				ArrayList cWrite;
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
						CheckedCount++;
				}
				if(CheckedCount == 0)
				{
					MessageBox.Show("No caches have been checked.  This function modifies checked caches only.", "Smache");
					return;
				}
				d = MessageBox.Show("Do you want to change the 'available' status of " + CheckedCount.ToString() + " caches?\n\nThis will not prevent the 'available' status from changing the next time a cache is in an import set.", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (d != DialogResult.Yes)
					return;
				
				cWrite = new ArrayList();
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
					{
						// The loader is indexed by the list item's text, which holds the numeric
						// ID shown in the first column.
						cx = MapController.CacheLoader[lvi.Text];
						cx.Cache.Available = !cx.Cache.Available;
						cWrite.Add(cx);

						// Redraws the row's columns so the new status shows at once; distances use
						// metric units only when MetricMapUnits is 1.
						cx.Cache.UpdateLVI(MapController.Setts.CacheColumns, MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home, (MapController.Setts.MetricMapUnits == 1));
						// Ignored caches are kept out of Unavailable so that they stay filed only
						// in the Ignored table.
						if(!cx.Cache.Available)
						{
							if(MapController.CacheLoader.Loaded.ContainsKey(cx.ID.ToString()))
								MapController.CacheLoader.Loaded.Remove(cx.ID.ToString());
							if(!cx.Cache.Ignored)
								if(!MapController.CacheLoader.Unavailable.ContainsKey(cx.ID.ToString()))
									MapController.CacheLoader.Unavailable.Add(cx.ID.ToString(), cx);
						}
						else if(cx.Cache.Available)
						{
							if(MapController.CacheLoader.Unavailable.ContainsKey(cx.ID.ToString()))
								MapController.CacheLoader.Unavailable.Remove(cx.ID.ToString());
							// Re-enabling a cache returns it to Loaded only when it is not
							// ignored.
							if(!cx.Cache.Ignored)
								if(!MapController.CacheLoader.Loaded.ContainsKey(cx.ID.ToString()))
									MapController.CacheLoader.Loaded.Add(cx.ID.ToString(), cx);
						}
					}
				}
				// Rows are removed after the main loop, not during it, because that loop
				// enumerates lvCaches.Items and removing items would change the collection
				// mid-enumeration.
				foreach(CacheX cx2 in cWrite)
				{
					// Hides the row only when the list is not showing the unavailable/ignored view
					// and the settings hide unavailable caches (ShowUnavailable is 0).
					if(!UnavailIgnoreFilter && !cx2.Cache.Available && MapController.Setts.ShowUnavailable == 0)
					{
						lvCaches.Items.Remove(cx2.Cache.LVI);
						// Unchecking the hidden row means it comes back unchecked if it is listed
						// again later.
						cx2.Cache.LVI.Checked = false;
					}
				}
				// All toggled records are written in a single call after every in-memory change is
				// done.
				MapController.sCaches.UpdateCacheRecords(cWrite, false, null);
                // Calling the filter handler with null arguments re-applies the current filter to
                // the refreshed data.
                pbFilter_MouseUp(null, null);
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error updating available status.");
			}
		}

		/// <summary>
		/// Flips Ignored on every checked cache. Newly ignored caches leave Loaded (or Unavailable
		/// if they were not in Loaded) and join Ignored. Un-ignored caches leave Ignored and go
		/// back to Unavailable or Loaded.
		/// </summary>
		private void mnuIgnored_Click(object sender, System.EventArgs e)
		{
			try
			{
				CacheX cx;
				int CheckedCount = 0;
				DialogResult d;
				ArrayList cWrite;
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
						CheckedCount++;
				}
				if(CheckedCount == 0)
				{
					MessageBox.Show("No caches have been checked.  This function modifies checked caches only.", "Smache");
					return;
				}
				d = MessageBox.Show("Do you want to change the 'available' status of " + CheckedCount.ToString() + " caches?\n\nThis will not prevent the 'available' status from changing the next time a cache is in an import set.", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (d != DialogResult.Yes)
					return;
				
				cWrite = new ArrayList();
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
					{
						cx = MapController.CacheLoader[lvi.Text];
						cx.Cache.Ignored = !cx.Cache.Ignored;
						cWrite.Add(cx);
						if(cx.Cache.Ignored)
						{
							// The else-if checks Unavailable only when the cache was not found in
							// Loaded.
							if(MapController.CacheLoader.Loaded.ContainsKey(cx.ID.ToString()))
								MapController.CacheLoader.Loaded.Remove(cx.ID.ToString());
							else if(MapController.CacheLoader.Unavailable.ContainsKey(cx.ID.ToString()))
								MapController.CacheLoader.Unavailable.Remove(cx.ID.ToString());

							if(!MapController.CacheLoader.Ignored.ContainsKey(cx.ID.ToString()))
								MapController.CacheLoader.Ignored.Add(cx.ID.ToString(), cx);
						}
						else
						{
							if(MapController.CacheLoader.Ignored.ContainsKey(cx.ID.ToString()))
								MapController.CacheLoader.Ignored.Remove(cx.ID.ToString());
							// When ShowUnavailable is 1, an unavailable cache goes back into
							// Loaded instead of Unavailable.
							if(!cx.Cache.Available && MapController.Setts.ShowUnavailable == 0)
							{
								if(!MapController.CacheLoader.Unavailable.ContainsKey(cx.ID.ToString()))
									MapController.CacheLoader.Unavailable.Add(cx.ID.ToString(), cx);
							}
							else 
								if(!MapController.CacheLoader.Loaded.ContainsKey(cx.ID.ToString()))
								MapController.CacheLoader.Loaded.Add(cx.ID.ToString(), cx);
						}
					}
				}
				// Unlike the availability toggle, rows are not removed here; the filter refresh
				// that follows rebuilds the list.
				MapController.sCaches.UpdateCacheRecords(cWrite, false, null);
                pbFilter_MouseUp(null, null);
			}
			catch(Exception ex)
			{
                MapController.ShowError(ex, "Error updating ignored status.");
            }
		}

		/// <summary>
		/// Toggles SelCacheID in the bookmark set and rewrites the bookmark index file after each
		/// change. Only removal refreshes the list, since a newly added bookmark needs no rows
		/// hidden.
		/// </summary>
		private void mnuBookmark_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(MapController.sBookmarks.Contains(SelCacheID))
				{
					// While the bookmark list itself is displayed, the cache is also removed from
					// the loader table holding it, so the refresh drops its row.
					if(lblLocationName.Text == "Bookmarked Caches")
					{
						// GetList returns whichever loader table contains the ID, or null when
						// none does.
						Hashtable h = MapController.CacheLoader.GetList(SelCacheID);
						if(h != null)
							h.Remove(SelCacheID.ToString());
					}
					MapController.sBookmarks.Remove(SelCacheID);
					MapController.sBookmarks.WriteIndexFile();
					pbFilter_MouseUp(null, null);
				}
				else
				{
					MapController.sBookmarks.Add(SelCacheID);
					MapController.sBookmarks.WriteIndexFile();
				}
			}
			catch(Exception ex)
			{
                MapController.ShowError(ex, "Error writing bookmarks.");
            }
		}

		/// <summary>
		/// Records a cache in the current location's recent list, with RecentCnt passed along to
		/// Recent.Add. The "Total Caches" location and a missing location are skipped.
		/// </summary>
		private void SetInRecent(Cache_ Ca)
		{
			try
			{
				if(MapController.CurLoc != null)
				{
					if(MapController.CurLoc.Name != "Total Caches")
					{
						MapController.CurLoc.Recent.Add(Ca, MapController.Setts.RecentCnt);
						MapController.CurLoc.UpdateRecentList();
						// The location index file is rewritten only when the recent list holds at
						// most one entry after the add.
						if(MapController.CurLoc.Recent.Count <= 1)
							MapController.sLocations.WriteIndexFile();
					}
				}
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error adding recent record.");
			}
		}

		/// <summary>
		/// Keeps SelCacheID equal to the ID of the first selected row, or 0 when nothing is
		/// selected or the row text is not an integer.
		/// </summary>
		private void lvCaches_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(lvCaches.SelectedIndices.Count > 0)
				{
					int Pos = lvCaches.SelectedIndices[0];
					SelCacheID = int.Parse(lvCaches.Items[Pos].Text);
				}
				else
					SelCacheID = 0; //if they click back on the border, don't store the last index.
			}
			catch
			{
				SelCacheID = 0;
			}
		}
		
		
		/// <summary>
		/// CachesAsc is passed by reference so SortLV can update the sort direction it keeps
		/// between clicks. The default cursor is restored outside the try block, so it is reset
		/// even when sorting fails.
		/// </summary>
		private void lvCaches_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				SortLV(e.Column, lvCaches, ref CachesAsc);
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error sorting caches.");
			}
			Cursor.Current = Cursors.Default;
		}


		private void cmbField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The field-to-index table is built once, on first use, and then shared through
			// LookupTables.
			if(LookupTables.CacheFilterFields == null)
			{
				Hashtable Fields = new Hashtable(28, 0.5f);

				Fields.Add("Recent IDs", 0);
				Fields.Add("Recent Names", 1);
				Fields.Add("Special", 2);
				Fields.Add("Available", 3);
				Fields.Add("Type", 4);
				Fields.Add("Size", 5);
				Fields.Add("Difficulty", 6);
				Fields.Add("Terrain", 7);
				Fields.Add("Visit Type", 8);
				Fields.Add("Visit Date", 9);
				Fields.Add("Distance", 10);
				Fields.Add("Travelbugs", 11);
				Fields.Add("Stale", 12);
				LookupTables.CacheFilterFields = Fields;
			}
			// With no field selected, the filter falls back to plain text entry with no operators
			// or value list.
			if(cmbField.SelectedItem == null)
			{
				SetFilters(FilterTypes.TextNormal, null, null, null);
				return;
			}

			string t = cmbField.SelectedItem.ToString();
			string[] Filters;
			int i;

			// A field name missing from the table makes the indexer return null, which fails the
			// int test and gives -1. For example, "Name" lands in the default text filter.
			switch(LookupTables.CacheFilterFields[t] is int ? (int)LookupTables.CacheFilterFields[t] : -1)
			{
				case (0): //Recent GC IDs
					// With no current location, the recent lists are empty.
					Filters = new string[MapController.CurLoc == null ? 0 : MapController.CurLoc.Recent.Count];
					for(i=0;i<Filters.Length;i++)
						Filters[i] = MapController.CurLoc.Recent[i].GCID;
                    // "=".Split('|') gives a one-element operator list, so only equality is
                    // offered, with "=" preselected.
                    SetFilters(FilterTypes.ComboNormal, "=".Split('|'), "=", Filters);
					break;
				case (1): //Recent Names
					Filters = new string[MapController.CurLoc == null ? 0 : MapController.CurLoc.Recent.Count];
					for(i=0;i<Filters.Length;i++)
						Filters[i] = MapController.CurLoc.Recent[i].Name;
                    SetFilters(FilterTypes.ComboNormal, "=".Split('|'), "=", Filters);
					break;
				case (2): //Special
                    SetFilters(FilterTypes.ComboNormal, "=".Split('|'), "=", "Bookmarked|Ignored Caches|My Caches|New Caches".Split('|'));
					break;
				case (3): //Availability
                    SetFilters(FilterTypes.ComboNormal, "=".Split('|'), "=", "Available|Unavailable".Split('|'));
					break;
				case (4): //Type
                    SetFilters(FilterTypes.ComboNormal, "=".Split('|'), "=", "CITO|Earth|Event|Letterbox|Locationless|Multi|Traditional|Virtual|Webcam|Unknown".Split('|'));
					break;
				case (5): //Size
                    // Size, difficulty and terrain allow ordered comparisons, and their value
                    // lists are given in ascending order.
                    SetFilters(FilterTypes.ComboNormal, "<|<=|=|>=|>".Split('|'), "=", "Unknown|Micro|Small|Regular|Large".Split('|'));
					break;
				case (6): //Diff
                    SetFilters(FilterTypes.ComboNormal, "<|<=|=|>=|>".Split('|'), "=", "1|1.5|2|2.5|3|3.5|4|4.5|5".Split('|'));
					break;
				case (7): //Terr
                    SetFilters(FilterTypes.ComboNormal, "<|<=|=|>=|>".Split('|'), "=", "1|1.5|2|2.5|3|3.5|4|4.5|5".Split('|'));
					break;
				case (8): //Visit Type
                    SetFilters(FilterTypes.ComboNormal, "=".Split('|'), "=", "Visited|Not Visited|Attended|Did Not Find|Write Note|First to Find|Found (w/FTF)|Unknown".Split('|'));
					break;
				case (9): //Visit Date
                    // Visit Date uses the same free-text-with-operators entry as Distance.
                    SetFilters(FilterTypes.TextDistance, "<|<=|=|>=|>".Split('|'), "=", null);
					break;
				case (10): //Distance
                    SetFilters(FilterTypes.TextDistance, "<|<=|=|>=|>".Split('|'), "=", null);
					break;
				case (11): //Travelbugs
                    SetFilters(FilterTypes.ComboNormal, "=".Split('|'), "=", "Travelbugs|None".Split('|'));
					break;
				case (12): //Stale
                    SetFilters(FilterTypes.ComboNormal, "=".Split('|'), "=", "Stale|Active".Split('|'));
					break;
				default: //EMPTY, ID, Name, Contains, etc.
					SetFilters(FilterTypes.TextNormal, null, null, null);
					break;
			}
		}


		/// <summary>
		/// Resets filter state without repopulating the list: it undoes a visit filter, re-enables
		/// the filter button and empties the list if it was showing the unavailable/ignored view.
		/// </summary>
		private void StandardClear()
		{
			if(VisitFilter)
				ResetLastVisit();
			EnableButton(pbFilter, MapController.Imgs.Filter, true);
			if(UnavailIgnoreFilter)
			{
				lvCaches.Items.Clear();
				UnavailIgnoreFilter = false;
			}
		}


		//Change Image
		public void pbAddToMap_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Shows the inverted image while the button is pressed; the matching MouseUp restores
			// the normal image.
			pbAddToMap.Image = MapController.Imgs.AddToMap.Inv;
		}

		/// <summary>
		/// Adds each checked cache to the map, then adds the waypoints of every cache that was
		/// accepted. The waypoints are collected first, passed through GetCacheWaypoints, added
		/// with their owning cache's ID, and then handed to ReduceCacheWaypoints.
		/// </summary>
		public void pbAddToMap_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbAddToMap.Image = MapController.Imgs.AddToMap.Reg;
			try
			{
				CacheX cx;
				DialogResult d;
				int CheckedCount = 0;
				Hashtable h;
				ArrayList ReduceWpts;

				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
						CheckedCount++;
				}
				if(CheckedCount == 0)
				{
					MessageBox.Show("No caches have been checked.  This function adds checked caches only.", "Smache");
					return;
				}
				d = MessageBox.Show("Add " + CheckedCount.ToString() + " caches to the map?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(d != DialogResult.Yes)
					return;
				
				ReduceWpts = new ArrayList();
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
					{
						cx = MapController.CacheLoader[lvi.Text];
						// Only caches that AddToMap reports as added have their waypoints
						// collected.
						if(MapController.AddToMap(cx))
						{
							if(MapController.sCacheWaypoints.Contains(cx.Cache.CacheID))
							{
								h = MapController.sCacheWaypoints[cx.Cache.CacheID];
								foreach(CacheWaypointX cwx in h.Values)
									cwx.CacheInteger = cx.ID; //Set ID for use in AddToMap below
								ReduceWpts.AddRange(h.Values);
							}
						}
					}
				}
				// The waypoint pass is skipped entirely when none of the added caches have
				// waypoints.
				if(ReduceWpts.Count > 0)
				{
					h = MapController.sCacheWaypoints.GetCacheWaypoints(ReduceWpts);
					foreach(CacheWaypointX cwx in h.Values)
						MapController.AddToMap(cwx, cwx.CacheInteger);
					MapController.sCacheWaypoints.ReduceCacheWaypoints(new ArrayList(h.Values));
				}

				// The distance choices and navigation are refreshed because the set of map points
				// has changed.
				ListDistanceComboItems();
				UpdateNavigation();
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error adding waypoints.");
			}
		}

		public void pbExport_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbExport.Image = MapController.Imgs.Export.Inv;
		}

		public void pbExport_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbExport.Image = MapController.Imgs.Export.Reg;
			// Opens the export menu just below the button, in pnlCaches coordinates.
			cmnuCacheExport.Show(pnlCaches, new Point(pbExport.Left, pbExport.Top + pbExport.Height));
		}

		private void pbCheckAll_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbCheckAll.Image = MapController.Imgs.CCheckAll.Inv;
		}

		private void pbCheckAll_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbCheckAll.Image = MapController.Imgs.CCheckAll.Reg;
			foreach(ListViewItem lvi in lvCaches.Items)
				lvi.Checked = true;
		}

		private void pbClearAll_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbClearAll.Image = MapController.Imgs.CClearAll.Inv;
		}

		private void pbClearAll_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbClearAll.Image = MapController.Imgs.CClearAll.Reg;
			foreach(ListViewItem lvi in lvCaches.Items)
				lvi.Checked = false;
		}

		private void pbCheckDropdown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbCheckDropdown.Image = MapController.Imgs.CCheckDropdown.Inv;
		}

		private void pbCheckDropdown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbCheckDropdown.Image = MapController.Imgs.CCheckDropdown.Reg;
			cmnuCheckAll.Show(pnlCaches, new Point(pbCheckDropdown.Left, pbCheckDropdown.Top + pbCheckDropdown.Height));
		}

		private void pbClearDropdown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbClearDropdown.Image = MapController.Imgs.CClearDropdown.Inv;
		}

		private void pbClearDropdown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbClearDropdown.Image = MapController.Imgs.CClearDropdown.Reg;
			cmnuClearAll.Show(pnlCaches, new Point(pbClearDropdown.Left, pbClearDropdown.Top + pbClearDropdown.Height));
		}

		/// <summary>
		/// Works on the cache list when the Caches toolbar button is pushed, otherwise on the
		/// waypoint list. The selected row is included; for example, with row 3 selected, rows 3,
		/// 2, 1 and 0 are unchecked.
		/// </summary>
		private void mnuClearAbove_Click(object sender, System.EventArgs e)
		{
			ListView lv;
			if(tbbCaches.Pushed)
				lv = lvCaches;
			else
				lv = lvWaypoints;
			if(lv.SelectedIndices.Count > 0)
			{
				for(int i=lv.SelectedIndices[0];i>=0;i--)
					lv.Items[i].Checked = false;
			}
		}

		/// <summary>
		/// With row 3 selected in a list of 10 rows, this unchecks rows 3 through 9.
		/// </summary>
		private void mnuClearBelow_Click(object sender, System.EventArgs e)
		{
			ListView lv;
			if(tbbCaches.Pushed)
				lv = lvCaches;
			else
				lv = lvWaypoints;
			if(lv.SelectedIndices.Count > 0)
			{
				for(int i=lv.SelectedIndices[0];i<lv.Items.Count;i++)
					lv.Items[i].Checked = false;
			}
		}

		/// <summary>
		/// Same target choice as Clear Above, but it checks the selected row and every row above
		/// it.
		/// </summary>
		private void mnuCheckAbove_Click(object sender, System.EventArgs e)
		{
			ListView lv;
			if(tbbCaches.Pushed)
				lv = lvCaches;
			else
				lv = lvWaypoints;
			if(lv.SelectedIndices.Count > 0)
			{
				for(int i=lv.SelectedIndices[0];i>=0;i--)
					lv.Items[i].Checked = true;
			}
		}

		/// <summary>
		/// Checks the selected row and every row below it to the end of the list; nothing happens
		/// when no row is selected.
		/// </summary>
		private void mnuCheckBelow_Click(object sender, System.EventArgs e)
		{
			ListView lv;
			if(tbbCaches.Pushed)
				lv = lvCaches;
			else
				lv = lvWaypoints;
			if(lv.SelectedIndices.Count > 0)
			{
				for(int i=lv.SelectedIndices[0];i<lv.Items.Count;i++)
					lv.Items[i].Checked = true;
			}
		}

		//Filters
		public void pbClearFilter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbClearFilter.Image = MapController.Imgs.ClearFilter.Inv;
		}

		/// <summary>
		/// Removes the filter and relists every cache from the loader. The filter button stays
		/// disabled while the list is rebuilt and is re-enabled at the end.
		/// </summary>
		public void pbClearFilter_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbClearFilter.Image = MapController.Imgs.ClearFilter.Reg;
			EnableButton(pbFilter, MapController.Imgs.Filter, false);
			Cursor.Current = Cursors.WaitCursor;
			if(UnavailIgnoreFilter)
			{
				lvCaches.Items.Clear();
				UnavailIgnoreFilter = false;
			}
			if(VisitFilter)
			{
				lvCaches.Items.Clear();
				ResetLastVisit();
			}
			ArrayList caches;
			// With ShowUnavailable set to 1, the source is every non-ignored cache; otherwise it
			// is only the Loaded table.
			if(MapController.Setts.ShowUnavailable == 1)
				caches = MapController.CacheLoader.NonIgnoredList();
			else
				caches = new ArrayList(MapController.CacheLoader.Loaded.Values);

			// BeginUpdate and EndUpdate suspend redrawing while many rows are added.
			lvCaches.BeginUpdate();
			foreach(CacheX cx in caches)
			{

				// A failure on one cache is swallowed so the remaining caches are still listed.
				try
				{
					if(!lvCaches.Items.Contains(cx.Cache.LVI))
						lvCaches.Items.Add(cx.Cache.LVI);
				}
				catch{}
			}
			lvCaches.EndUpdate();

			// Clearing the field selection and empty operator/value lists leave the filter
			// controls blank for the next filter.
			cmbField.SelectedItem = null;
			cmbOperator.Items.Clear();
			cmbFilter.Items.Clear();
			txtFilter.Text = "";
			// The count label shows listed rows over source caches, for example "120/120" when
			// every cache was listed.
			lblCacheCount.Text = lvCaches.Items.Count.ToString() + "/" + caches.Count.ToString();
			EnableButton(pbFilter, MapController.Imgs.Filter, true);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Shows or hides one cache's row according to DoAdd, with no duplicate rows added. A
		/// hidden row is unchecked so it reappears unchecked if it is listed again.
		/// </summary>
		private void ListCache(CacheX cx, bool DoAdd)
		{
			if(DoAdd)
			{
				if(!lvCaches.Items.Contains(cx.Cache.LVI))
					lvCaches.Items.Add(cx.Cache.LVI);
			}
			else
			{
				if(lvCaches.Items.Contains(cx.Cache.LVI))
					lvCaches.Items.Remove(cx.Cache.LVI);
				cx.Cache.LVI.Checked = false;
			}
		}

		public void pbFilter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbFilter.Image = MapController.Imgs.Filter.Inv;
		}
	}
}
