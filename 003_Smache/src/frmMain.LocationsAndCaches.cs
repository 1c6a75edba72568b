/*
 * Handles the main form's menu and list events for saved locations and caches. Location exports
 * write every cache of the selected location, or of the whole world when the selection equals the
 * no-map name. Cache exports write only the rows ticked in the cache list. Cache commands act on
 * the selected cache id, where 0 means nothing is selected. The shared dlgSave dialog, SelMapName,
 * SelCacheID and MapController's collections and settings are state shared by all handlers, and
 * every export reads the name chosen in the location list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace Smache
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		#region Locations

		/// <summary>
		/// Exports the selected location's caches as a LOC file. dlgSave is shared by every export
		/// handler, so its FileName and Filter are reset on each call; otherwise the previous
		/// format's filter would remain. Any failure, including a lookup of a name missing from
		/// sLocations, is caught and shown through ShowError.
		/// </summary>
		private void mnuExportLOC_Click(object sender, System.EventArgs e)
		{
			try
			{
				dlgSave.FileName=SelMapName+".loc";
				dlgSave.Filter="Location Files|*.loc";
				DialogResult dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					String FileName=dlgSave.FileName;
					// The NOMAP name maps to MapController.World, not to an entry in sLocations;
					// any other name must be a key of sLocations.
					SDS.LocationX Loc=SelMapName==STool.stool.NOMAP ? MapController.World : MapController.sLocations[SelMapName];
					SExport.ExportService.ExportToLOC(Loc,FileName,MapController.CacheLoader,MapController.CurCache,MapController.Setts);
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to LOC file.");
			}
		}

		/// <summary>
		/// Same flow as the LOC export, but ExportToGPX writes the file.
		/// </summary>
		private void mnuExportGPX_Click(object sender, System.EventArgs e)
		{
			try
			{
				dlgSave.FileName=SelMapName+".gpx";
				dlgSave.Filter="GPX Files|*.gpx";
				DialogResult dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					String FileName=dlgSave.FileName;
					SDS.LocationX Loc=SelMapName==STool.stool.NOMAP ? MapController.World : MapController.sLocations[SelMapName];
					SExport.ExportService.ExportToGPX(Loc,FileName,MapController.CacheLoader,MapController.CurCache,MapController.Setts);
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to GPX file.");
			}
		}
		/// <summary>
		/// Tab-separated export. It differs from the comma export only in the separator and the
		/// last argument: an empty string here, a double quote there.
		/// </summary>
		private void mnuExportText_Click(object sender, System.EventArgs e)
		{
			try
			{
				dlgSave.FileName=SelMapName+".txt";
				dlgSave.Filter="Text Files|*.txt";
				DialogResult dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					String FileName=dlgSave.FileName;
					SDS.LocationX Loc=SelMapName==STool.stool.NOMAP ? MapController.World : MapController.sLocations[SelMapName];
					SExport.ExportService.ExportToText(Loc,FileName,MapController.CacheLoader,MapController.CurCache,"\t",MapController.Setts,"");
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to tab text file.");
			}
		}
		/// <summary>
		/// Comma-separated export. It calls the same ExportToText as the tab export, with "," as
		/// the separator and a double quote as the last argument.
		/// </summary>
		private void mnuExportComma_Click(object sender, System.EventArgs e)
		{
			try
			{
				dlgSave.FileName=SelMapName+".csv";
				dlgSave.Filter="Text Files|*.csv";
				DialogResult dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					String FileName=dlgSave.FileName;
					SDS.LocationX Loc=SelMapName==STool.stool.NOMAP ? MapController.World : MapController.sLocations[SelMapName];
					SExport.ExportService.ExportToText(Loc,FileName,MapController.CacheLoader,MapController.CurCache,",",MapController.Setts,"\"");
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to comma text file.");
			}
		}
		/// <summary>
		/// Same flow as the other location exports, but writes a landmark (.mlp) file through
		/// ExportToMapopolis.
		/// </summary>
		private void mnuExportMapopolis_Click(object sender, System.EventArgs e)
		{
			try
			{
				dlgSave.FileName=SelMapName+".mlp";
				dlgSave.Filter="Landmark Files|*.mlp";
				DialogResult dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					String FileName=dlgSave.FileName;
					SDS.LocationX Loc=SelMapName==STool.stool.NOMAP ? MapController.World : MapController.sLocations[SelMapName];
					SExport.ExportService.ExportToMapopolis(Loc,FileName,MapController.CacheLoader,MapController.CurCache,MapController.Setts);
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to Landmark file.");
			}
		}
		/// <summary>
		/// Same flow as the other location exports, but writes a Shapefile through
		/// ExportToShapefile.
		/// </summary>
		private void mnuExportShapefile_Click(object sender, System.EventArgs e)
		{
			try
			{
				dlgSave.FileName=SelMapName+".shp";
				dlgSave.Filter="Shapefiles|*.shp";
				DialogResult dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					String FileName=dlgSave.FileName;
					SDS.LocationX Loc=SelMapName==STool.stool.NOMAP ? MapController.World : MapController.sLocations[SelMapName];
					SExport.ExportService.ExportToShapefile(Loc,FileName,MapController.CacheLoader,MapController.CurCache,MapController.Setts);
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to Shapefile file.");
			}
		}
		/// <summary>
		/// Deletes the selected location after a Yes/No prompt. Yes is the default button, so
		/// pressing Enter confirms.
		/// </summary>
		private void mnuDeleteLocation_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Loc is fetched before removal, so its Name and ID stay usable for the following
				// steps after it leaves sLocations.
				SDS.LocationX Loc=MapController.sLocations[SelMapName];
				DialogResult dlgResult=MessageBox.Show("Delete the "+Loc.Name+" location?","Smache",
					MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				if(dlgResult==DialogResult.Yes)
				{
					// Order matters. The location is removed by name, its cache mapping is removed
					// by ID, and the index is rebuilt from the caches that were mapped to it. Only
					// then is the index file written and the list refreshed, so the list shows
					// what was saved.
					MapController.sLocations.Remove(Loc.Name);
					Hashtable loc_caches=MapController.sCacheMap.RemoveLocation(Loc.ID);
					// The caches returned by RemoveLocation are passed with a null Stat and 0, and
					// UpdateIndexes recomputes indexes for them.
					MapController.sCacheMap.UpdateIndexes(new ArrayList(loc_caches.Values),(STool.Stat)null,0);
					MapController.sLocations.WriteIndexFile();
					RelistLocations();
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error removing location.");
			}

		}
		/// <summary>
		/// Opens the location editor on the selected location and refreshes the list only when the
		/// dialog returns OK. The form is created outside the try, so only the lookup and dialog
		/// steps are covered by the error handler.
		/// </summary>
		private void mnuEditLocation_Click(object sender, System.EventArgs e)
		{
			frmMap frm=new frmMap();
			try
			{
				SDS.LocationX Loc=MapController.sLocations[SelMapName];
				frm.SetDialog(Loc,MapController.sCaches,MapController.sCacheMap);
				DialogResult dlgResult=frm.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					RelistLocations();
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error editing location.");
			}
		}

		/// <summary>
		/// Keeps SelMapName in step with the location list. The name is read from the second column
		/// (SubItems[1]) of the first selected row. No selection, or any exception while reading
		/// it, leaves SelMapName null.
		/// </summary>
		private void lvLocations_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(lvLocations.SelectedIndices.Count>0)
				{
					int index=lvLocations.SelectedIndices[0];
					SelMapName=lvLocations.Items[index].SubItems[1].Text;
				}
				else
				{
					SelMapName=null;
				}
			}
			catch
			{
				SelMapName=null;
			}
		}

		/// <summary>
		/// Sorts the location list by the clicked column. LocationsAsc is passed by ref, so SortLV
		/// can change the stored direction between clicks. The cursor is reset after the catch, so
		/// it returns to normal even when sorting fails.
		/// </summary>
		private void lvLocations_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
				System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
				SortLV(e.Column,lvLocations,ref LocationsAsc);
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error sorting locations.");
			}
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Shows the pressed image while the mouse is held; MouseUp puts back the normal image.
		/// </summary>
		private void pbNewLocation_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbNewLocation.Image=MapController.Imgs.NewLocation.Inv;
		}

		/// <summary>
		/// Restores the normal image, then opens the location editor with a null location to create
		/// a new one. Unlike the edit handler there is no try/catch here, so errors reach the event
		/// caller.
		/// </summary>
		private void pbNewLocation_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbNewLocation.Image=MapController.Imgs.NewLocation.Reg;
			frmMap frm=new frmMap();
			frm.SetDialog(null,MapController.sCaches,MapController.sCacheMap);
			DialogResult dlgResult=frm.ShowDialog();
			if(dlgResult==DialogResult.OK)
			{
				RelistLocations();
			}
		}

		#endregion

		#region Caches
		/// <summary>
		/// Recomputes the list item of every loaded cache from the current column, age, home and
		/// unit settings. It then empties lvCaches and calls the clear-filter handler. That handler
		/// is invoked with null sender and args, so it must not depend on them.
		/// </summary>
		private void RelistCaches()
		{
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
			ArrayList All=MapController.CacheLoader.FullList();
			foreach(SDS.CacheX c in All)
			{
				// MetricMapUnits is turned into a bool by comparing with 1, so any other value
				// gives non-metric output.
				c.Cache.UpdateLVI(MapController.Setts.CacheColumns,MapController.Setts.DaysNew,MapController.Setts.DaysStale,MapController.Setts.Home,MapController.Setts.MetricMapUnits==1);
			}
			lvCaches.Items.Clear();
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
			pbClearFilter_MouseUp(null,null);
		}
		/// <summary>
		/// Rebuilds the cache list columns. The ID column is always added first, and the rest
		/// follow in the order of the bytes in Setts.CacheColumns. A byte that matches no case in
		/// the switch adds no column. Items are cleared before columns so no rows stay behind with
		/// the old layout.
		/// </summary>
		private void SetupCacheList()
		{
			try
			{
				lvCaches.Items.Clear();
				lvCaches.Columns.Clear();
				lvCaches.Columns.Add(clmCachesID);
				foreach(byte b in MapController.Setts.CacheColumns)
				{
					// Each stored byte is cast straight to the enum. For example, a byte equal to
					// the Name member's value adds clmCachesName at that position.
					STool.Settings.CacheColumnHeadings cch=(STool.Settings.CacheColumnHeadings)b;
					switch(cch)
					{
						case STool.Settings.CacheColumnHeadings.Available:
							lvCaches.Columns.Add(clmCachesAvailable);
							break;
						case STool.Settings.CacheColumnHeadings.CacheID:
							lvCaches.Columns.Add(clmCachesCacheID);
							break;
						case STool.Settings.CacheColumnHeadings.Difficulty:
							lvCaches.Columns.Add(clmCachesDifficulty);
							break;
						case STool.Settings.CacheColumnHeadings.VisitType:
							lvCaches.Columns.Add(clmCachesVisitType);
							break;
						case STool.Settings.CacheColumnHeadings.VisitDate:
							lvCaches.Columns.Add(clmCachesVisitDate);
							break;
						case STool.Settings.CacheColumnHeadings.Name:
							lvCaches.Columns.Add(clmCachesName);
							break;
						case STool.Settings.CacheColumnHeadings.Owner:
							lvCaches.Columns.Add(clmCachesOwner);
							break;
						case STool.Settings.CacheColumnHeadings.Size:
							lvCaches.Columns.Add(clmCachesSize);
							break;
						case STool.Settings.CacheColumnHeadings.Terrain:
							lvCaches.Columns.Add(clmCachesTerrain);
							break;
						case STool.Settings.CacheColumnHeadings.Type:
							lvCaches.Columns.Add(clmCachesType);
							break;
						case STool.Settings.CacheColumnHeadings.Distance:
							lvCaches.Columns.Add(clmCachesDistance);
							break;
						case STool.Settings.CacheColumnHeadings.BugCount:
							lvCaches.Columns.Add(clmCachesBugCount);
							break;
						case STool.Settings.CacheColumnHeadings.Stale:
							lvCaches.Columns.Add(clmCachesStale);
							break;
					}
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error setting cache list columns.");
			}
		}
		/// <summary>
		/// Exports only checked cache rows to a LOC file. It collects the checked rows, stops with
		/// a message when none are checked, asks for confirmation with the count, then asks for a
		/// file name. The early returns come before the wait cursor is set, so skipping the final
		/// cursor reset there leaves nothing to undo.
		/// </summary>
		private void mnuCacheExpLOC_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList checked_caches=new ArrayList();
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
					{
						// lvi.Text is the first column, which SetupCacheList always makes the ID
						// column, and it is the key used to look the cache up in CacheLoader.
						checked_caches.Add(MapController.CacheLoader[lvi.Text]);
					}
				}
				if(checked_caches.Count==0)
				{
					MessageBox.Show("No caches have been checked.  This function exports checked caches only.","Smache");
					return;
				}
				DialogResult dlgResult=MessageBox.Show("Export "+checked_caches.Count+" caches to LOC file?","Smache",
					MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				if(dlgResult!=DialogResult.Yes) return;
				// The default file name is based on the selected location name. When SelMapName is
				// null, string concatenation yields just ".loc".
				dlgSave.FileName=SelMapName+".loc";
				dlgSave.Filter="Location Files|*.loc";
				dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
					String FileName=dlgSave.FileName;
					if(checked_caches.Count>0)
					{
						SDS.CacheLoad cl;
						// The checked caches go to GetCaches, and the list to export is replaced
						// by the values of its Loaded result. What gets written is therefore what
						// GetCaches loaded, not the raw lookup results.
						cl=MapController.sCaches.GetCaches(checked_caches,true);
						checked_caches=new ArrayList(cl.Loaded.Values);
						SExport.ExportService.ExportToLOC(checked_caches,FileName,MapController.CacheLoader,MapController.CurCache,MapController.Setts);
					}
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to LOC file.");
			}
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Same flow as the checked-cache LOC export, but writes GPX.
		/// </summary>
		private void mnuCacheExpGPX_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList checked_caches=new ArrayList();
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
					{
						checked_caches.Add(MapController.CacheLoader[lvi.Text]);
					}
				}
				if(checked_caches.Count==0)
				{
					MessageBox.Show("No caches have been checked.  This function exports checked caches only.","Smache");
					return;
				}
				DialogResult dlgResult=MessageBox.Show("Export "+checked_caches.Count+" caches to GPX file?","Smache",
					MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				if(dlgResult!=DialogResult.Yes) return;
				dlgSave.FileName=SelMapName+".gpx";
				dlgSave.Filter="GPX Files|*.gpx";
				dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
					String FileName=dlgSave.FileName;
					if(checked_caches.Count>0)
					{
						SDS.CacheLoad cl;
						cl=MapController.sCaches.GetCaches(checked_caches,true);
						checked_caches=new ArrayList(cl.Loaded.Values);
						SExport.ExportService.ExportToGPX(checked_caches,FileName,MapController.CacheLoader,MapController.CurCache,MapController.Setts);
					}
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to GPX file.");
			}
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Checked-cache export to a tab-separated text file, with an empty last argument to
		/// ExportToText, as in the location tab export.
		/// </summary>
		private void mnuCacheExpTXT_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList checked_caches=new ArrayList();
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
					{
						checked_caches.Add(MapController.CacheLoader[lvi.Text]);
					}
				}
				if(checked_caches.Count==0)
				{
					MessageBox.Show("No caches have been checked.  This function exports checked caches only.","Smache");
					return;
				}
				DialogResult dlgResult=MessageBox.Show("Export "+checked_caches.Count+" caches to text file?","Smache",
					MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				if(dlgResult!=DialogResult.Yes) return;
				dlgSave.FileName=SelMapName+".txt";
				dlgSave.Filter="Text Files|*.txt";
				dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
					String FileName=dlgSave.FileName;
					if(checked_caches.Count>0)
					{
						SDS.CacheLoad cl;
						cl=MapController.sCaches.GetCaches(checked_caches,true);
						checked_caches=new ArrayList(cl.Loaded.Values);
						SExport.ExportService.ExportToText(checked_caches,FileName,MapController.CacheLoader,MapController.CurCache,"\t",MapController.Setts,"");
					}
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to tab text file.");
			}
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Checked-cache export to a comma-separated file, passing "," and a double quote to
		/// ExportToText, as in the location comma export.
		/// </summary>
		private void mnuCacheExpComma_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList checked_caches=new ArrayList();
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
					{
						checked_caches.Add(MapController.CacheLoader[lvi.Text]);
					}
				}
				if(checked_caches.Count==0)
				{
					MessageBox.Show("No caches have been checked.  This function exports checked caches only.","Smache");
					return;
				}
				DialogResult dlgResult=MessageBox.Show("Export "+checked_caches.Count+" caches to text file?","Smache",
					MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				if(dlgResult!=DialogResult.Yes) return;
				dlgSave.FileName=SelMapName+".csv";
				dlgSave.Filter="Text Files|*.csv";
				dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
					String FileName=dlgSave.FileName;
					if(checked_caches.Count>0)
					{
						SDS.CacheLoad cl;
						cl=MapController.sCaches.GetCaches(checked_caches,true);
						checked_caches=new ArrayList(cl.Loaded.Values);
						SExport.ExportService.ExportToText(checked_caches,FileName,MapController.CacheLoader,MapController.CurCache,",",MapController.Setts,"\"");
					}
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to comma text file.");
			}
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Checked-cache export to a landmark (.mlp) file through ExportToMapopolis; the flow is
		/// the same as the other checked-cache exports.
		/// </summary>
		private void mnuCacheExpMPL_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList checked_caches=new ArrayList();
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
					{
						checked_caches.Add(MapController.CacheLoader[lvi.Text]);
					}
				}
				if(checked_caches.Count==0)
				{
					MessageBox.Show("No caches have been checked.  This function exports checked caches only.","Smache");
					return;
				}
				DialogResult dlgResult=MessageBox.Show("Export "+checked_caches.Count+" caches to landmark file?","Smache",
					MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				if(dlgResult!=DialogResult.Yes) return;
				dlgSave.FileName=SelMapName+".mlp";
				dlgSave.Filter="Landmark Files|*.mlp";
				dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
					String FileName=dlgSave.FileName;
					if(checked_caches.Count>0)
					{
						SDS.CacheLoad cl;
						cl=MapController.sCaches.GetCaches(checked_caches,true);
						checked_caches=new ArrayList(cl.Loaded.Values);
						SExport.ExportService.ExportToMapopolis(checked_caches,FileName,MapController.CacheLoader,MapController.CurCache,MapController.Setts);
					}
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to Landmark file.");
			}
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Checked-cache export to a pushpin (.psp) file through ExportToPushpins. This format is
		/// offered only for checked caches, not for a whole location.
		/// </summary>
		private void mnuCacheExpPSP_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList checked_caches=new ArrayList();
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
					{
						checked_caches.Add(MapController.CacheLoader[lvi.Text]);
					}
				}
				if(checked_caches.Count==0)
				{
					MessageBox.Show("No caches have been checked.  This function exports checked caches only.","Smache");
					return;
				}
				DialogResult dlgResult=MessageBox.Show("Export "+checked_caches.Count+" caches to pushpin file?","Smache",
					MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				if(dlgResult!=DialogResult.Yes) return;
				dlgSave.FileName=SelMapName+".psp";
				dlgSave.Filter="MS S&T Pushpin File|*.psp";
				dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
					String FileName=dlgSave.FileName;
					if(checked_caches.Count>0)
					{
						SDS.CacheLoad cl;
						cl=MapController.sCaches.GetCaches(checked_caches,true);
						checked_caches=new ArrayList(cl.Loaded.Values);
						SExport.ExportService.ExportToPushpins(checked_caches,FileName,MapController.CacheLoader,MapController.CurCache,MapController.Setts);
					}
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to pushpins.");
			}
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Checked-cache export to a Shapefile; the flow is the same as the other checked-cache
		/// exports.
		/// </summary>
		private void mnuCacheExpSHP_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList checked_caches=new ArrayList();
				foreach(ListViewItem lvi in lvCaches.Items)
				{
					if(lvi.Checked)
					{
						checked_caches.Add(MapController.CacheLoader[lvi.Text]);
					}
				}
				if(checked_caches.Count==0)
				{
					MessageBox.Show("No caches have been checked.  This function exports checked caches only.","Smache");
					return;
				}
				DialogResult dlgResult=MessageBox.Show("Export "+checked_caches.Count+" caches to Shapefile?","Smache",
					MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				if(dlgResult!=DialogResult.Yes) return;
				dlgSave.FileName=SelMapName+".shp";
				dlgSave.Filter="Shapefiles|*.shp";
				dlgResult=dlgSave.ShowDialog();
				if(dlgResult==DialogResult.OK)
				{
					System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
					String FileName=dlgSave.FileName;
					if(checked_caches.Count>0)
					{
						SDS.CacheLoad cl;
						cl=MapController.sCaches.GetCaches(checked_caches,true);
						checked_caches=new ArrayList(cl.Loaded.Values);
						SExport.ExportService.ExportToShapefile(checked_caches,FileName,MapController.CacheLoader,MapController.CurCache,MapController.Setts);
					}
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error writing caches to Shapefile file.");
			}
			System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Sets up the cache context menu each time it opens. mnuMarkAs is detached from whatever
		/// menu currently holds it and added to cmnuCaches, so the single item can be shown in this
		/// menu.
		/// </summary>
		private void cmnuCacheList_Popup(object sender, System.EventArgs e)
		{
			mnuMarkAs.Parent.MenuItems.Remove(mnuMarkAs);
			cmnuCaches.MenuItems.Add(mnuMarkAs);
			// SelCacheID 0 means no cache is selected, so every command that needs a cache is
			// disabled.
			if(SelCacheID==0)
			{
				mnuView.Enabled=false;
				mnuBookmark.Enabled=false;
				mnuMarkAs.Enabled=false;
				mnuCacheCenter.Enabled=false;
				mnuVisits.Enabled=false;
			}
			else
			{
				mnuView.Enabled=true;
				mnuBookmark.Enabled=true;
				mnuMarkAs.Enabled=true;
				mnuCacheCenter.Enabled=true;
				mnuVisits.Enabled=true;
				// If the cache lookup fails, both check marks are cleared instead of showing stale
				// state from an earlier popup.
				try
				{
					SDS.CacheX Cache=MapController.CacheLoader[SelCacheID];
					mnuUnavailable.Checked=!Cache.Cache.Available;
					mnuIgnored.Checked=Cache.Cache.Ignored;
				}
				catch
				{
					mnuUnavailable.Checked=false;
					mnuIgnored.Checked=false;
				}
				// The bookmark item's caption toggles on whether sBookmarks already holds the
				// selected id, so one item serves both to add and to remove.
				if(MapController.sBookmarks.Contains(SelCacheID))
					mnuBookmark.Text="Remove Bookmark";
				else
					mnuBookmark.Text="Add Bookmark";
			}
		}

		/// <summary>
		/// Activating a row, for example by double-clicking, does the same as the View command.
		/// </summary>
		private void lvCaches_ItemActivate(object sender, System.EventArgs e)
		{
			mnuView_Click(null,null);
		}
		/// <summary>
		/// Opens the details panel for the selected cache. PrepareForDetails must run first because
		/// InitiateDetails reads MapController.CurCache, which it sets. A selection of 0 does
		/// nothing.
		/// </summary>
		private void mnuView_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(SelCacheID!=0)
				{
					PrepareForDetails(SelCacheID);
					InitiateDetails();
				}
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error retrieving cache.");
			}
		}
		/// <summary>
		/// Looks the cache up by id, loads it through sCaches.GetCache into CurCache, and selects
		/// its list item. Exceptions are not caught here and go to the caller's handler.
		/// </summary>
		private void PrepareForDetails(int SelID)
		{
			SDS.CacheX Cache=MapController.CacheLoader[SelID];
			MapController.CurCache=MapController.sCaches.GetCache(Cache.ID,true);
			MapController.CurCache.Cache.LVI.Selected=true;
		}
		/// <summary>
		/// Opens the details and then simulates a press and release of the edit-visits button.
		/// DoEvents with short sleeps (200 ms, then 100 ms) lets the form process pending messages
		/// and repaint between steps, so the pressed image can show before the release handler
		/// runs.
		/// </summary>
		private void mnuVisits_Click(object sender, System.EventArgs e)
		{
			mnuView_Click(null,null);
			System.Windows.Forms.Application.DoEvents();
			System.Threading.Thread.Sleep(200);
			pbEditVisits_MouseDown(null,null);
			System.Windows.Forms.Application.DoEvents();
			System.Threading.Thread.Sleep(100);
			pbEditVisits_MouseUp(null,null);
		}

		/// <summary>
		/// Makes the selected cache's position the home point and saves the settings. Distances in
		/// the cache and waypoint lists depend on home, so every item is rebuilt and both filters
		/// are reapplied. The cache is looked up here with the id as a string key.
		/// </summary>
		private void mnuCacheCenter_Click(object sender, System.EventArgs e)
		{
			try
			{
				SDS.CacheX Cache=MapController.CacheLoader[SelCacheID.ToString()];
				MapController.Setts.Home=Cache.Position;
				// SetHome takes Y before X, so the position's Y coordinate is passed first.
				MapController.GpsListener.SetHome(MapController.Setts.Home.Y,MapController.Setts.Home.X);
				MapController.Setts.WriteSettings();
				ArrayList All=MapController.CacheLoader.FullList();
				foreach(SDS.CacheX c in All)
				{
					c.Cache.UpdateLVI(MapController.Setts.CacheColumns,MapController.Setts.DaysNew,MapController.Setts.DaysStale,MapController.Setts.Home,MapController.Setts.MetricMapUnits==1);
				}
				pbFilter_MouseUp(null,null);
				foreach(SDS.WaypointX w in MapController.sWaypoints)
				{
					// Waypoint items receive MetricMapUnits as a raw value, while cache items
					// receive it as a bool from comparing with 1.
					w.Waypoint.UpdateLVI(MapController.Setts.WaypointColumns,MapController.Setts.MetricMapUnits,MapController.Setts.Home);
				}
				pbWPFilter_MouseUp(null,null);
			}
			catch(Exception eX)
			{
				MapController.ShowError(eX,"Error setting center to waypoint.");
			}
		}

		/// <summary>
		/// Shorthand for opening details without jumping to the waypoints view.
		/// </summary>
		private void InitiateDetails()
		{
			InitiateDetails(false);
		}
		/// <summary>
		/// Shows CurCache in the details panel and switches to panel 2. When GotoWaypoints is true,
		/// Display gets "Waypoints" as its last argument; otherwise it gets null. The cache is also
		/// passed to SetInRecent. Nothing happens when CurCache is null.
		/// </summary>
		private void InitiateDetails(bool GotoWaypoints)
		{
			if(MapController.CurCache!=null)
			{
				EnableDetails(true,MapController.CurCache.Cache.Detail);
				Display(MapController.CurCache.Cache,false,false,false,GotoWaypoints,GotoWaypoints ? "Waypoints" : null);
				SetPanel(2);
				SetInRecent(MapController.CurCache.Cache);
			}
		}
		/// <summary>
		/// Enables each details button only when Enable is true and, for content buttons, the
		/// detail has something to show, such as at least one log for the logs button. When Enable
		/// is false the ternaries never read D, so D may then be null. The hint button needs Hint
		/// to differ from the empty string. The show buttons pass an extra false argument that the
		/// other buttons omit.
		/// </summary>
		private void EnableDetails(bool Enable, SDS.Detail_ D)
		{
			EnableButton(pbShowLogs,MapController.Imgs.ShowLogs,Enable ? D.Logs.Count>0 : false,false);
			EnableButton(pbShowBugs,MapController.Imgs.ShowBugs,Enable ? D.Bugs.Count>0 : false,false);
			EnableButton(pbShowVisits,MapController.Imgs.ShowVisits,Enable ? D.Visits.Count>0 : false,false);
			EnableButton(pbShowWaypoints,MapController.Imgs.ShowWaypoints,Enable ? D.CacheWaypoints.Count>0 : false,false);
			EnableButton(pbEditVisits,MapController.Imgs.EditVisits,Enable);
			EnableButton(pbCopyLatLong,MapController.Imgs.CopyLatLong,Enable);
			EnableButton(pbHint,MapController.Imgs.Hint,Enable ? D.Hint!="" : false);
			EnableButton(pbAddToMapDet,MapController.Imgs.AddToMap,Enable);
			EnableButton(pbOpenWebPage,MapController.Imgs.OpenWebPage,Enable);
		}
		#endregion
	}
}
