/*
 * Runs the map toolbar, the map popup menu and the tools panels of the main form. Image buttons
 * show their inverted picture on MouseDown and their regular one on MouseUp, and the action runs
 * on MouseUp. Zoom, follow and label toggles change state on MapController.GpsListener and then
 * call UpdateNavigation. Popup menu actions read the open popup's ID and draw type, edit
 * MapController.MapWaypoints while holding a lock on it, and then refresh the distance combo and
 * navigation. The tools side converts coordinates between three formats, measures the distance
 * between two points and encodes hint text, and every listed text box gets a context menu that
 * shares one set of clipboard items.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using OpenNETCF.Windows.Forms;

namespace Smache
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Only swaps in the pressed image; the zoom itself runs in pbZoomIn_MouseUp, so the action
		/// happens on release.
		/// </summary>
		private void pbZoomIn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbZoomIn.Image = MapController.Imgs.ZoomIn.Inv;
		}

		private void pbZoomOut_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbZoomOut.Image = MapController.Imgs.ZoomOut.Reg;

			// A manual zoom turns auto zoom off first, so the listener does not override the level
			// the user chose.
			AutoZoomOff();

			// The flag passed is true only when MetricMapUnits is 1, so zoom steps follow the unit
			// system in the settings.
			MapController.GpsListener.ZoomOut( MapController.Setts.MetricMapUnits == 1 );

			UpdateNavigation();
		}

		private void pbZoomIn_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbZoomIn.Image = MapController.Imgs.ZoomIn.Reg;

			AutoZoomOff();

			MapController.GpsListener.ZoomIn( MapController.Setts.MetricMapUnits == 1 );

			UpdateNavigation();
		}

		private void pbZoomOut_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbZoomOut.Image = MapController.Imgs.ZoomOut.Inv;
		}

		/// <summary>
		/// The pressed image shows until MouseUp, which places the mark.
		/// </summary>
		private void pbNewMark_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbNewMark.Image = MapController.Imgs.NewMark.Inv;
		}

		private void pbNewMark_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbNewMark.Image = MapController.Imgs.NewMark.Reg;

			try
			{
				// Drops a mark at the current GPS position; any failure, including one from
				// reading Position, is shown as an error rather than thrown.
				MapController.AddToMap( MapController.GpsListener.Position );
			}
			catch ( Exception x )
			{
				MapController.ShowError( x, "Error creating mark" );
			}
		}

		private void pbFollowPos_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Flips the flag, then redraws the button from the new value so the image always
			// matches the listener's state.
			MapController.GpsListener.FollowPosition = !MapController.GpsListener.FollowPosition;

			EnableButton( pbFollowPos, MapController.Imgs.FollowPos, true, MapController.GpsListener.FollowPosition );
		}

		/// <summary>
		/// Forces follow mode off and shows the button as off, whatever its current state.
		/// </summary>
		private void FollowOff()
		{
			MapController.GpsListener.FollowPosition = false;
			
			EnableButton( pbFollowPos, MapController.Imgs.FollowPos, true, false );
		}

		private void pbAutoZoom_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MapController.GpsListener.AutoZoom = !MapController.GpsListener.AutoZoom;

			EnableButton( pbAutoZoom, MapController.Imgs.AutoZoom, true, MapController.GpsListener.AutoZoom );
		}

		/// <summary>
		/// Forces auto zoom off and shows the button as off; the zoom buttons call this before
		/// changing the zoom.
		/// </summary>
		private void AutoZoomOff()
		{
			MapController.GpsListener.AutoZoom = false;

			EnableButton( pbAutoZoom, MapController.Imgs.AutoZoom, true, false );
		}

		private void pbLabel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MapController.GpsListener.ShowLabels = !MapController.GpsListener.ShowLabels;

			EnableButton( pbLabel, MapController.Imgs.ShowLabels, true, MapController.GpsListener.ShowLabels );

			// Labels change what is drawn, so navigation is refreshed after the toggle.
			UpdateNavigation();
		}

		/// <summary>
		/// Sets which map menu items are enabled from the draw type of the open popup. If no popup
		/// is open, the else branch throws so that both that case and any real failure end in the
		/// catch, which disables every item except Remove All.
		/// </summary>
		private void cmnuMap_Popup(object sender, System.EventArgs e)
		{
			try
			{
				if ( MapController.GpsListener.HasPopup )
				{
					// Convert is offered for anything that is not already a Waypoint, Details only
					// for a Cache, and Locate for everything except a Mark.
					mnuConvertToWpt.Enabled = (MapController.GpsListener.PopupDrawType != SDS.Waypoints.DrawTypes.Waypoint);
					mnuDetails.Enabled = (MapController.GpsListener.PopupDrawType == SDS.Waypoints.DrawTypes.Cache);
					mnuRemove.Enabled = true;
					mnuLocate.Enabled = (MapController.GpsListener.PopupDrawType != SDS.Waypoints.DrawTypes.Mark);
					mnuRemoveAll.Enabled = true;
				}
				else
				{
					throw new Exception();
				}
			}
			catch
			{
				mnuConvertToWpt.Enabled = false;
				mnuRemove.Enabled = false;
				mnuLocate.Enabled = false;
				mnuDetails.Enabled = false;
				mnuRemoveAll.Enabled = true;
			}
		}

		/// <summary>
		/// Removes the popup's entry from MapWaypoints; when that entry is a Cache, it also removes
		/// every entry whose RelatedCache equals the negated popup ID. For example, popup ID 42 on
		/// a cache also removes waypoints with RelatedCache -42.
		/// </summary>
		private void mnuRemove_Click(object sender, System.EventArgs e)
		{
			lock ( MapController.MapWaypoints )
			{
				// The ID is read before KillPopup, so the rest of the method uses the popup that
				// was open when the item was clicked.
				int Popup_ID = MapController.GpsListener.PopupID;

				MapController.GpsListener.KillPopup();

				// Keys are gathered first and removed after the loop, so MapWaypoints is not
				// changed while its Values are being enumerated.
				ArrayList KeysToRemove = new ArrayList();

				KeysToRemove.Add( Popup_ID );

				SDS.WaypointX ptrWpt = ((SDS.WaypointX)(MapController.MapWaypoints[ Popup_ID.ToString() ]));

				if ( ptrWpt != null && ptrWpt.Waypoint.DrawType == SDS.Waypoints.DrawTypes.Cache )
				{
					foreach ( SDS.WaypointX wpt in MapController.MapWaypoints.Values )
					{
						if ( wpt.Waypoint.RelatedCache == ( Popup_ID * -1 ) )
						{
							KeysToRemove.Add( wpt.ID );
						}
					}
				}

				foreach ( int key in KeysToRemove )
				{
					// MapWaypoints is keyed by the ID as a string, so each int key is converted
					// back to a string here.
					MapController.MapWaypoints.Remove( key.ToString() );
				}
			}

			// Both refreshes run after the lock is released.
			ListDistanceComboItems();

			UpdateNavigation();
		}

		private void mnuRemoveAll_Click(object sender, System.EventArgs e)
		{
			// Nothing happens unless the user answers Yes.
			DialogResult dRes = MessageBox.Show( "Remove all waypoints?", "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 );

			if ( dRes == DialogResult.Yes )
			{
				MapController.GpsListener.KillPopup();

				lock ( MapController.MapWaypoints )
				{
					MapController.MapWaypoints.Clear();
				}

				ListDistanceComboItems();

				UpdateNavigation();
			}
		}

		/// <summary>
		/// Shows the popup's item in its list. A positive ID is handled by draw type: a Waypoint is
		/// looked up in lvWaypoints, a CacheWaypoint opens details for its RelatedCache, and any
		/// other type does nothing. A zero or negative ID is negated and looked up in lvCaches. For
		/// example, -17 selects the row whose text is "17".
		/// </summary>
		private void mnuLocate_Click(object sender, System.EventArgs e)
		{
			int Popup_ID = MapController.GpsListener.PopupID;

			System.Windows.Forms.ListViewItem item;

			if ( Popup_ID > 0 )
			{
				if ( MapController.GpsListener.PopupDrawType == SDS.Waypoints.DrawTypes.Waypoint )
				{
					for ( int i = 0; i < lvWaypoints.Items.Count; i++ )
					{
						item = lvWaypoints.Items[ i ];

						// Rows are matched on the item's Text, which must equal the ID as a
						// string; rows removed by a filter cannot be found.
						if ( item.Text == Popup_ID.ToString() )
						{
							item.Focused = true;
							item.Selected = true;

							lvWaypoints.EnsureVisible( i );

							SetGPSPanel( GPSTabs.List );

							return;
						}
					}

					MessageBox.Show( "Waypoint could not be found in the list.\r\nBe sure the waypoint has not been filtered out of the list.", "Smache" );

					return;
				}
				else if ( MapController.GpsListener.PopupDrawType == SDS.Waypoints.DrawTypes.CacheWaypoint )
				{
					lock ( MapController.MapWaypoints )
					{
						SDS.WaypointX popup_Wpt = ((SDS.WaypointX)(MapController.MapWaypoints[ Popup_ID.ToString() ]));

						if ( popup_Wpt != null )
						{
							// The lookup switches to the cache ID stored on the cache waypoint,
							// and details open only if CacheLoader still holds that cache.
							Popup_ID = popup_Wpt.Waypoint.RelatedCache;

							if ( MapController.CacheLoader.Contains( Popup_ID ) )
							{
								PrepareForDetails( Popup_ID );

								InitiateDetails( true );

								return;
							}
						}
					}

					// Reached when the waypoint is missing from MapWaypoints or its cache is not
					// loaded.
					MessageBox.Show( "Cache waypoint could not be found.", "Smache" );

					return;
				}
				else
				{
					return;
				}
			}
			else
			{
				Popup_ID *= -1;
			}

			for ( int i = 0; i < lvCaches.Items.Count; i++ )
			{
				item = lvCaches.Items[ i ];

				if ( item.Text == Popup_ID.ToString() )
				{
					item.Focused = true;
					item.Selected = true;

					lvCaches.EnsureVisible( i );

					SetPanel( 1 );

					return;
				}
			}

			MessageBox.Show( "Cache could not be found in the list.\r\nBe sure the cache has not been filtered out of the list.", "Smache" );
		}

		/// <summary>
		/// Cache popups carry the negated cache ID, so multiplying by -1 recovers the ID given to
		/// CacheLoader, PrepareForDetails and InitiateDetails.
		/// </summary>
		private void mnuDetails_Click(object sender, System.EventArgs e)
		{
			try
			{
				int CacheID = -1 * MapController.GpsListener.PopupID;

				if ( MapController.CacheLoader.Contains( CacheID ) )
				{
					PrepareForDetails( CacheID );

					InitiateDetails();
				}
				else
				{
					MessageBox.Show( "The cache associated with the selected waypoint is no longer in the active cache list.", "Smache" );
				}
			}
			catch ( Exception x )
			{
				MapController.ShowError( x, "Error getting cache associated with waypoint." );
			}
		}

		/// <summary>
		/// Turns the popup's entry into a stored waypoint. A Mark or CacheWaypoint is changed in
		/// place to the Waypoint draw type and added to sWaypoints. A Cache stays as it is, and a
		/// new waypoint with the next free ID copies its name, note and position. Any other draw
		/// type returns before the counts and combo are refreshed.
		/// </summary>
		private void mnuConvertToWpt_Click(object sender, System.EventArgs e)
		{
			lock ( MapController.MapWaypoints )
			{
				int Popup_ID = MapController.GpsListener.PopupID;

				MapController.GpsListener.KillPopup();

				SDS.WaypointX Popup_Wpt = ((SDS.WaypointX)(MapController.MapWaypoints[ Popup_ID.ToString() ]));

				if ( Popup_Wpt != null )
				{
					if ( Popup_Wpt.Waypoint.DrawType == SDS.Waypoints.DrawTypes.Mark || Popup_Wpt.Waypoint.DrawType == SDS.Waypoints.DrawTypes.CacheWaypoint )
					{
						Popup_Wpt.Waypoint.DrawType = SDS.Waypoints.DrawTypes.Waypoint;

						MapController.sWaypoints.Add( Popup_Wpt );

						MapController.sWaypoints.UpdateWaypointRecord( Popup_Wpt, false );

						Popup_Wpt.Waypoint.UpdateLVI( MapController.Setts.WaypointColumns, MapController.Setts.MetricMapUnits, MapController.Setts.Home );

						lvWaypoints.Items.Add( Popup_Wpt.Waypoint.LVI );
					}
					else if ( Popup_Wpt.Waypoint.DrawType == SDS.Waypoints.DrawTypes.Cache )
					{
						// A fresh WaypointX is built so the cache entry in MapWaypoints is left
						// untouched.
						SDS.WaypointX NewWpt = new SDS.WaypointX();

						NewWpt.SetID( MapController.sWaypoints.NextID() );

						NewWpt.Waypoint = new SDS.Waypoint_( NewWpt, 0 );
						NewWpt.Waypoint.Name = Popup_Wpt.Waypoint.Name;
						NewWpt.Waypoint.Note = Popup_Wpt.Waypoint.Note;
						NewWpt.Waypoint.Position = Popup_Wpt.Waypoint.Position;

						MapController.sWaypoints.Add( NewWpt );

						MapController.sWaypoints.UpdateWaypointRecord( NewWpt, false );

						NewWpt.Waypoint.UpdateLVI( MapController.Setts.WaypointColumns, MapController.Setts.MetricMapUnits, MapController.Setts.Home );

						lvWaypoints.Items.Add( NewWpt.Waypoint.LVI );
					}
					else
					{
						return;
					}
				}
			}/* SyncLock */

			// The label reads "shown/total": rows in lvWaypoints, then the count in sWaypoints, or
			// 0 when it is null.
			lblWPCount.Text = lvWaypoints.Items.Count.ToString() + "/" + ( ( MapController.sWaypoints == null ) ? "0" : MapController.sWaypoints.Count.ToString() );

			ListDistanceComboItems();

			UpdateNavigation();
		}

		/// <summary>
		/// Resets all four tool buttons to off and hides all four panels, then turns on only the
		/// one matching Tab. A value matching no case leaves every panel hidden.
		/// </summary>
		private void SetToolsPanel(ToolTabs Tab)
		{
			EnableButton( pbDistance, MapController.Imgs.Distance, true, false );
			EnableButton( pbConversion, MapController.Imgs.Conversion, true, false );
			EnableButton( pbEncrypt, MapController.Imgs.Encrypt, true, false );
			EnableButton( pbNotes, MapController.Imgs.Notes, true, false );

			pnlTDistance.Visible = false;
			pnlTConversion.Visible = false;
			pnlTEncrypt.Visible = false;
			pnlTNotes.Visible = false;

			switch ( Tab )
			{
				case ToolTabs.Distance:

					EnableButton( pbDistance, MapController.Imgs.Distance, true, true );

					pnlTDistance.Visible = true;

					break;

				case ToolTabs.Conversion:

					EnableButton( pbConversion, MapController.Imgs.Conversion, true, true );

					pnlTConversion.Visible = true;

					break;

				case ToolTabs.Encrypt:

					EnableButton( pbEncrypt, MapController.Imgs.Encrypt, true, true );

					pnlTEncrypt.Visible = true;

					break;

				case ToolTabs.Notes:

					EnableButton( pbNotes, MapController.Imgs.Notes, true, true );

					pnlTNotes.Visible = true;

					break;
			}
		}

		private void pbDistance_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetToolsPanel( ToolTabs.Distance );
		}

		private void pbConversion_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetToolsPanel( ToolTabs.Conversion );
		}

		private void pbEncrypt_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetToolsPanel( ToolTabs.Encrypt );
		}

		private void pbNotes_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetToolsPanel( ToolTabs.Notes );
		}

		/// <summary>
		/// Converts the edited coordinate box into the other two formats of the same axis: decimal
		/// degrees, degrees-minutes and degrees-minutes-seconds. AsLatitude picks the latitude or
		/// longitude trio, and HasCurrent says the caller has already set CurLatLongTxt.
		/// </summary>
		private void RecalcLatLong(bool AsLatitude, bool HasCurrent)
		{
			try
			{
				// When no box has focus, CurLatLongTxt keeps its previous value.
				if ( !HasCurrent )
				{
					if ( txtDDLat.Focused )
					{
						CurLatLongTxt = txtDDLat;
					}
					else if ( txtDDLong.Focused )
					{
						CurLatLongTxt = txtDDLong;
					}
					else if ( txtDMLat.Focused )
					{
						CurLatLongTxt = txtDMLat;
					}
					else if ( txtDMLong.Focused )
					{
						CurLatLongTxt = txtDMLong;
					}
					else if ( txtDMSLat.Focused )
					{
						CurLatLongTxt = txtDMSLat;
					}
					else if ( txtDMSLong.Focused )
					{
						CurLatLongTxt = txtDMSLong;
					}
				}

				System.Windows.Forms.TextBox txtD;
				System.Windows.Forms.TextBox txtM;
				System.Windows.Forms.TextBox txtS;

				if ( AsLatitude )
				{
					txtD = txtDDLat;
					txtM = txtDMLat;
					txtS = txtDMSLat;
				}
				else
				{
					txtD = txtDDLong;
					txtM = txtDMLong;
					txtS = txtDMSLong;
				}

				// LastConvValue holds the last text converted. If writing the other boxes raises
				// this method again while focus stays on the edited box, that box's text still
				// matches, so the call returns instead of converting again.
				if ( CurLatLongTxt == null || CurLatLongTxt.Text == LastConvValue )
				{
					return;
				}
				else
				{
					LastConvValue = CurLatLongTxt.Text;
				}

				// Only the branch whose box is CurLatLongTxt runs, so if the current box belongs
				// to the other axis nothing is written.
				if ( CurLatLongTxt == null )
				{
					return;
				}
				else if ( CurLatLongTxt == txtD )
				{
					try
					{
						// From decimal degrees, DM is written with 4 decimals and DMS with 2; a
						// parse or conversion failure writes "NaN" to both outputs.
						txtM.Text = STool.stool.DDtoDM( Double.Parse( txtD.Text ), 4, true );
						txtS.Text = STool.stool.DDtoDMS( Double.Parse( txtD.Text ), 2, true );
					}
					catch
					{
						txtM.Text = "NaN";
						txtS.Text = "NaN";
					}
				}
				else if ( CurLatLongTxt == txtM )
				{
					try
					{
						// DD output uses 5 decimals when converting from DM or DMS.
						txtD.Text = STool.stool.DMtoDD( txtM.Text, 5, true );
						txtS.Text = STool.stool.DMtoDMS( txtM.Text, 2, true );
					}
					catch
					{
						txtD.Text = "NaN";
						txtS.Text = "NaN";
					}
				}
				else if ( CurLatLongTxt == txtS )
				{
					try
					{
						txtD.Text = STool.stool.DMStoDD( txtS.Text, 5, true );
						txtM.Text = STool.stool.DMStoDM( txtS.Text, 2, true );
					}
					catch
					{
						txtD.Text = "NaN";
						txtM.Text = "NaN";
					}
				}
			}
			catch ( Exception x )
			{
				MapController.ShowError( x, "Error calculating lat/long." );
			}
		}

		private void ConversionTextChanged(object sender, System.EventArgs e)
		{
			// The sender's axis decides the trio; which box is converted still comes from focus,
			// because HasCurrent is false.
			RecalcLatLong( ( sender == txtDDLat || sender == txtDMLat || sender == txtDMSLat ), false );
		}

		public void pbCalculate_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbCalculate.Image = MapController.Imgs.Calculate.Inv;
		}

		/// <summary>
		/// Measures the distance between the two typed coordinates in the unit chosen in cmbUnits.
		/// Any unreadable coordinate, any unknown unit or any other failure shows "NaN" in the
		/// result label.
		/// </summary>
		public void pbCalculate_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pbCalculate.Image = MapController.Imgs.Calculate.Reg;

			Double lat1;
			Double long1;
			Double lat2;
			Double long2;

			Double LLDist;

			String strReq1;
			String strReq2;
			String strReq3;
			String strReq4;

			int Decs = 0;

			// An empty unit box is rejected with a warning before any parsing.
			if ( cmbUnits.Text == "" )
			{
				MessageBox.Show( "Please specify an output unit.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1 );

				return;
			}

			strReq1 = txtLat1.Text;
			strReq2 = txtLong1.Text;
			strReq3 = txtLat2.Text;
			strReq4 = txtLong2.Text;

			try
			{
				lat1 = STool.stool.TextToDegree( strReq1 );
				long1 = STool.stool.TextToDegree( strReq2 );
				lat2 = STool.stool.TextToDegree( strReq3 );
				long2 = STool.stool.TextToDegree( strReq4 );

				// A coordinate equal to -181 is treated as unreadable and sent to the catch.
				if ( lat1 == -181 || long1 == -181 || lat2 == -181 || long2 == -181 )
				{
					throw new Exception( "Bad Coordinate" );
				}

				switch ( cmbUnits.Text )
				{
					case "Feet":
						LLDist = STool.stool.LatLongDist( lat1, long1, lat2, long2, STool.stool.DistanceUnits.Feet );
						// Decs sets how many optional decimals are shown: 1 for feet and yards, 2
						// for meters, 5 for miles and kilometers.
						Decs = 1;
						break;
					case "Yards":
						LLDist = STool.stool.LatLongDist( lat1, long1, lat2, long2, STool.stool.DistanceUnits.Yards );
						Decs = 1;
						break;
					case "Miles":
						LLDist = STool.stool.LatLongDist( lat1, long1, lat2, long2, STool.stool.DistanceUnits.Miles );
						Decs = 5;
						break;
					case "Meters":
						LLDist = STool.stool.LatLongDist( lat1, long1, lat2, long2, STool.stool.DistanceUnits.Meters );
						Decs = 2;
						break;
					case "Kilometers":
						LLDist = STool.stool.LatLongDist( lat1, long1, lat2, long2, STool.stool.DistanceUnits.Kilometers );
						Decs = 5;
						break;
					default:
						throw new Exception( "Unable to determine output units." );
				}

				// Builds the format "#,###." followed by Decs '#' marks. With meters (Decs 2),
				// 1234.567 gives "#,###.##" and shows "1,234.57"; trailing zeros are dropped.
				lblLatLongDistance.Text = LLDist.ToString( "#,###." + "".PadRight( Decs, "#"[ 0 ] ) );
			}
			catch
			{
				lblLatLongDistance.Text = "NaN";
			}
		}

		/// <summary>
		/// The same HintEncrypt call is used in both directions: editing the plain box rewrites the
		/// encoded box, and editing any other sender rewrites the plain box.
		/// </summary>
		private void DecryptionTextChanged(object sender, System.EventArgs e)
		{
			if ( sender == txtDecrypted )
			{
				txtEncrypted.Text = STool.stool.HintEncrypt( txtDecrypted.Text );
			}
			else
			{
				txtDecrypted.Text = STool.stool.HintEncrypt( txtEncrypted.Text );
			}
		}

		/// <summary>
		/// Shows the shared clipboard items in whichever text box menu is opening. It first records
		/// the owning text box as MapController.ActiveTextBox, then moves every item out of its
		/// previous menu and into this one.
		/// </summary>
		private void ClipboardPopup(object sender, System.EventArgs e)
		{
			MapController.ActiveTextBox = ContextControl( sender );

			ContextMenu senderMenu = (ContextMenu)sender;

			try
			{
				// An item with no parent menu yet makes these Remove calls fail. The empty catch
				// then skips the rest, which only matters before the items are first attached,
				// since they always move together.
				mnuCopy.Parent.MenuItems.Remove( mnuCopy );
				mnuCut.Parent.MenuItems.Remove( mnuCut );
				mnuPaste.Parent.MenuItems.Remove( mnuPaste );
				mnuCopyLL.Parent.MenuItems.Remove( mnuCopyLL );
				mnuPasteLL.Parent.MenuItems.Remove( mnuPasteLL );
				mnuClear.Parent.MenuItems.Remove( mnuClear );
				mnuSelectAll.Parent.MenuItems.Remove( mnuSelectAll );
			}//Try
			catch
			{}

			try
			{
				senderMenu.MenuItems.Add( mnuCopy );
				senderMenu.MenuItems.Add( mnuCut );
				senderMenu.MenuItems.Add( mnuPaste );
				senderMenu.MenuItems.Add( mnuCopyLL );
				senderMenu.MenuItems.Add( mnuPasteLL );
				senderMenu.MenuItems.Add( mnuClear );
				senderMenu.MenuItems.Add( mnuSelectAll );

				// The lat/long items are enabled only for text boxes whose MaxLength is exactly
				// 31313. If ContextControl found no box, ActiveTextBox is null and the error is
				// reported by the catch.
				if ( MapController.ActiveTextBox.MaxLength == 31313 )
				{
					mnuCopyLL.Enabled = true;
					mnuPasteLL.Enabled = true;
				}
				else
				{
					mnuCopyLL.Enabled = false;
					mnuPasteLL.Enabled = false;
				}
			}//Try
			catch( Exception x )
			{
				MapController.ShowError( x, "Error showing clipboard menu." );
			}
		}

		/// <summary>
		/// Wires the cut, copy, paste, clear and select-all items to MapController handlers, then
		/// gives each listed text box its own empty ContextMenu whose Popup event runs
		/// ClipboardPopup. A text box left off this list gets no clipboard menu, and ContextControl
		/// must list the same boxes to find its owner.
		/// </summary>
		private void SetCBContextMenus()
		{
			try
			{
				mnuCut.Click += new EventHandler( MapController.mnuCut_Click );
				mnuCopy.Click += new EventHandler( MapController.mnuCopy_Click );
				mnuPaste.Click += new EventHandler( MapController.mnuPaste_Click );
				mnuClear.Click += new EventHandler( MapController.mnuClear_Click );
				mnuSelectAll.Click += new EventHandler( MapController.mnuSelectAll_Click );

				ArrayList AllTextBoxes = new ArrayList();

				AllTextBoxes.Add( txtLat1 );
				AllTextBoxes.Add( txtLat2 );
				AllTextBoxes.Add( txtLong1 );
				AllTextBoxes.Add( txtLong2 );

				AllTextBoxes.Add( txtDDLat );
				AllTextBoxes.Add( txtDDLong );
				AllTextBoxes.Add( txtDMLat );
				AllTextBoxes.Add( txtDMLong );
				AllTextBoxes.Add( txtDMSLat );
				AllTextBoxes.Add( txtDMSLong );

				AllTextBoxes.Add( txtDecrypted );
				AllTextBoxes.Add( txtEncrypted );

				AllTextBoxes.Add( txtFilter );

				AllTextBoxes.Add( txtTrackName );
				AllTextBoxes.Add( txtTrackNote );

				AllTextBoxes.Add( txtWaypointName );
				AllTextBoxes.Add( txtWaypointNote );

				AllTextBoxes.Add( txtNote );

				AllTextBoxes.Add( txtWPValue );

				ContextMenu newMnu;

				foreach ( System.Windows.Forms.TextBox txtBox in AllTextBoxes )
				{
					// Each box needs a distinct menu instance, because ContextControl finds the
					// owning box by comparing menu references.
					newMnu = new ContextMenu();

					newMnu.Popup += new EventHandler( ClipboardPopup );

					txtBox.ContextMenu = newMnu;
				}
			}//Try
			catch( Exception x )
			{
				MapController.ShowError( x, "Error creating context menu." );
			}
		}

		/// <summary>
		/// Maps an opening context menu back to the text box that owns it by reference comparison.
		/// It returns null when no listed box owns the menu or when sender is not a ContextMenu,
		/// because the failed cast is swallowed.
		/// </summary>
		private TextBox ContextControl(object sender)
		{
			try
			{
				ContextMenu c = (ContextMenu)sender;

				if ( txtLat1.ContextMenu == c )
				{
					return txtLat1;
				}
				else if ( txtLat2.ContextMenu == c )
				{
					return txtLat2;
				}
				else if ( txtLong1.ContextMenu == c )
				{
					return txtLong1;
				}
				else if ( txtLong2.ContextMenu == c )
				{
					return txtLong2;
				}
				else if ( txtDDLat.ContextMenu == c )
				{
					return txtDDLat;
				}
				else if ( txtDDLong.ContextMenu == c )
				{
					return txtDDLong;
				}
				else if ( txtDMLat.ContextMenu == c )
				{
					return txtDMLat;
				}
				else if ( txtDMLong.ContextMenu == c )
				{
					return txtDMLong;
				}
				else if ( txtDMSLat.ContextMenu == c )
				{
					return txtDMSLat;
				}
				else if ( txtDMSLong.ContextMenu == c )
				{
					return txtDMSLong;
				}
				else if ( txtDecrypted.ContextMenu == c )
				{
					return txtDecrypted;
				}
				else if ( txtEncrypted.ContextMenu == c )
				{
					return txtEncrypted;
				}
				else if ( txtFilter.ContextMenu == c )
				{
					return txtFilter;
				}
				else if ( txtTrackName.ContextMenu == c )
				{
					return txtTrackName;
				}
				else if ( txtTrackNote.ContextMenu == c )
				{
					return txtTrackNote;
				}
				else if ( txtWaypointName.ContextMenu == c )
				{
					return txtWaypointName;
				}
				else if ( txtWaypointNote.ContextMenu == c )
				{
					return txtWaypointNote;
				}
				else if ( txtNote.ContextMenu == c )
				{
					return txtNote;
				}
				else if ( txtWPValue.ContextMenu == c )
				{
					return txtWPValue;
				}
			}
			catch{}

			return null;
		}

		/// <summary>
		/// Copies the coordinate pair that contains the active box into MapController.LatLongCB,
		/// with latitude in Y and longitude in X, and puts "Y, X" on the system clipboard. For
		/// example, 47.5 and -122.3 give "47.5, -122.3". If the active box belongs to no pair, the
		/// previous LatLongCB values are copied again.
		/// </summary>
		private void mnuCopyLL_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox txt = MapController.ActiveTextBox;
			
				if ( txt == txtLat1 || txt == txtLong1 )
				{
					MapController.LatLongCB.Y = txtLat1.Text;
					MapController.LatLongCB.X = txtLong1.Text;
				}
				else if ( txt == txtLat2 || txt == txtLong2 )
				{
					MapController.LatLongCB.Y = txtLat2.Text;
					MapController.LatLongCB.X = txtLong2.Text;
				}
				else if ( txt == txtDDLat || txt == txtDDLong )
				{
					MapController.LatLongCB.Y = txtDDLat.Text;
					MapController.LatLongCB.X = txtDDLong.Text;
				}
				else if ( txt ==  txtDMLat || txt ==  txtDMLong )
				{
					MapController.LatLongCB.Y = txtDMLat.Text;
					MapController.LatLongCB.X = txtDMLong.Text;
				}
				else if ( txt == txtDMSLat || txt == txtDMSLong )
				{
					MapController.LatLongCB.Y = txtDMSLat.Text;
					MapController.LatLongCB.X = txtDMSLong.Text;
				}

				OpenNETCF.Windows.Forms.Clipboard.SetClipboardText( MapController.LatLongCB.Y + ", " + MapController.LatLongCB.X );
			}
			catch( Exception x )
			{
				MapController.ShowError( x, "Error copying lat/long." );
			}
		}

		private void mnuPasteLL_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox txt = MapController.ActiveTextBox;

				// Nothing is pasted until both halves of LatLongCB have been set by a copy.
				if ( MapController.LatLongCB.X == null || MapController.LatLongCB.Y == null )
				{
					return;
				}
			
				if ( txt == txtLat1 || txt == txtLong1 )
				{
					txtLat1.Text = MapController.LatLongCB.Y;
					txtLong1.Text = MapController.LatLongCB.X;
				}
				else if ( txt == txtLat2 || txt == txtLong2 )
				{
					txtLat2.Text = MapController.LatLongCB.Y;
					txtLong2.Text = MapController.LatLongCB.X;
				}
				else if ( txt == txtDDLat || txt == txtDDLong )
				{
					// Focus moves first so a change handler that picks the current box by focus
					// sees this box. The explicit RecalcLatLong call then converts with
					// CurLatLongTxt set directly, and it returns early if the text was already
					// converted.
					txtDDLat.Focus();

					txtDDLat.Text = MapController.LatLongCB.Y;
					CurLatLongTxt = txtDDLat;
					RecalcLatLong( true, true );

					txtDDLong.Focus();

					txtDDLong.Text = MapController.LatLongCB.X;
					CurLatLongTxt = txtDDLong;
					RecalcLatLong( false, true );
				}
				else if ( txt ==  txtDMLat || txt ==  txtDMLong )
				{
					txtDMLat.Focus();

					txtDMLat.Text = MapController.LatLongCB.Y;
					CurLatLongTxt = txtDMLat;
					RecalcLatLong( true, true );

					txtDMLong.Focus();

					txtDMLong.Text = MapController.LatLongCB.X;
					CurLatLongTxt = txtDMLong;
					RecalcLatLong( false, true );
				}
				else if ( txt == txtDMSLat || txt == txtDMSLong )
				{
					txtDMSLat.Focus();

					txtDMSLat.Text = MapController.LatLongCB.Y;
					CurLatLongTxt = txtDMSLat;
					RecalcLatLong( true, true );

					txtDMSLong.Focus();

					txtDMSLong.Text = MapController.LatLongCB.X;
					CurLatLongTxt = txtDMSLong;
					RecalcLatLong( false, true );
				}
			}
			catch( Exception x )
			{
				MapController.ShowError( x, "Error pasting lat/long." );
			}
		}

		public partial class SortWrapper
		{
			/// <summary>
			/// Pairs a list view row with the column whose subitem text the Text property returns.
			/// </summary>
			internal ListViewItem LVI;
			internal int Col;

			public SortWrapper( ListViewItem Item, int iColumn )
			{
				LVI = Item;
				Col = iColumn;
			}

			public String Text
			{
				get
				{
					return this.LVI.SubItems[ Col ].Text;
				}
			}

			public partial class SortComparer : IComparer
			{
				/// <summary>
				/// SortType is 1 for left-aligned columns, 2 for right-aligned and 3 for any other
				/// alignment; Asc holds the requested direction.
				/// </summary>
				bool Asc;
				int SortType;

				public SortComparer( bool asc, HorizontalAlignment align )
				{
					Asc = asc;

					SortType = ( align == HorizontalAlignment.Left ) ? 1 : ( align == HorizontalAlignment.Right ) ? 2 : 3;
				}
			}
		}

		private void mnuTest_Click(object sender, System.EventArgs e)
		{
		}
	}
}
