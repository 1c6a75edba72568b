/*
 * Provides the settings form's clipboard context menus, its value-insertion and lat/long
 * copy-paste handlers, and the switching between export-format panels. SetCBContextMenus gives
 * each listed text box its own ContextMenu, and they all share ClipboardPopup, which uses
 * ContextControl to find the owning box, records it in MapController.ActiveTextBox and moves the
 * single set of shared menu items into the menu being opened. The later click handlers act on
 * MapController.ActiveTextBox, so they depend on a popup having set it first. SwitchPanel maps a
 * format name to one of sixteen panels through a table cached in LookupTables.ExportPanelNames,
 * and the combo box and the Less/More buttons both go through it.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Smache
{
	/// <summary>
	/// This is the form for user settings.  This is where the user configures
	/// the program to meet their needs and/or preferences.
	/// </summary>
	public partial class frmSettings : System.Windows.Forms.Form
	{
		#region Setup Context menus

		/// <summary>
		/// Builds the context menus for the clipboard functions.
		/// </summary>
		void ClipboardPopup(object sender, System.EventArgs e)
		{
			// The box must be recorded before the menu is rebuilt, because the click handlers
			// later read MapController.ActiveTextBox rather than the sender.
			MapController.ActiveTextBox = ContextControl(sender);
			ContextMenu cm = (ContextMenu)sender;
			try
			{
				// One set of menu items is shared by every text box's menu, so each item is
				// detached from whichever menu last showed it before it is added to this one.
				mnuCopy.Parent.MenuItems.Remove(mnuCopy);
				mnuCut.Parent.MenuItems.Remove(mnuCut);
				mnuPaste.Parent.MenuItems.Remove(mnuPaste);
				mnuCopyLL.Parent.MenuItems.Remove(mnuCopyLL);
				mnuPasteLL.Parent.MenuItems.Remove(mnuPasteLL);
				mnuClear.Parent.MenuItems.Remove(mnuClear);
				mnuSelectAll.Parent.MenuItems.Remove(mnuSelectAll);
				try 
				{
					// The field menus get their own try blocks because only boxes with the
					// matching MaxLength marker ever receive them, so their Parent is often null
					// and Remove would throw.
					CacheFieldMenu.Parent.MenuItems.Remove(CacheFieldMenu);
				}
				catch {}
				try 
				{
					WptFieldMenu.Parent.MenuItems.Remove(WptFieldMenu);
				}
				catch {}

			}
			catch {}
			try
			{
				cm.MenuItems.Add(mnuCopy);
				cm.MenuItems.Add(mnuCut);
				cm.MenuItems.Add(mnuPaste);
				cm.MenuItems.Add(mnuCopyLL);
				cm.MenuItems.Add(mnuPasteLL);
				cm.MenuItems.Add(mnuClear);
				cm.MenuItems.Add(mnuSelectAll);
				// MaxLength doubles as a marker here: 30001 adds CacheFieldMenu, 30002 adds
				// WptFieldMenu, and any other value adds neither.
				if (MapController.ActiveTextBox.MaxLength == 30001)
				{
					cm.MenuItems.Add(CacheFieldMenu);
				}
				else if (MapController.ActiveTextBox.MaxLength == 30002)
				{
					cm.MenuItems.Add(WptFieldMenu);
				}
				// Only a box whose MaxLength is exactly 31313 gets the lat/long items enabled. The
				// items are still added for every box, just greyed out.
				if (MapController.ActiveTextBox.MaxLength == 31313)
				{
					mnuCopyLL.Enabled = true;
					mnuPasteLL.Enabled = true;
				}
				else
				{
					mnuCopyLL.Enabled = false;
					mnuPasteLL.Enabled = false;
				}
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error showing clipboard menu.");
			}
		}

		/// <summary>
		/// Adds the context menus to all the form controls that are text boxes.
		/// This allows the user to interact with the system clipboard.
		/// </summary>
		private void SetCBContextMenus()
		{
			try
			{
				// The generic clipboard items are wired to MapController handlers once here, so
				// calling this method a second time would attach each handler twice.
				mnuCut.Click += new EventHandler(MapController.mnuCut_Click);
				mnuCopy.Click += new EventHandler(MapController.mnuCopy_Click);
				mnuPaste.Click += new EventHandler(MapController.mnuPaste_Click);
				mnuClear.Click += new EventHandler(MapController.mnuClear_Click);
				mnuSelectAll.Click += new EventHandler(MapController.mnuSelectAll_Click);
				ContextMenu cm;
			
				// This list must match the chain in ContextControl; a box listed here but not
				// there gets a menu whose popup finds no owner and returns null.
				System.Collections.ArrayList al = new System.Collections.ArrayList(30);
				al.Add(txtUserName);
				al.Add(txtHomeLat);
				al.Add(txtHomeLong);
				al.Add(txtCLOCName);
				al.Add(txtCLOCType);
				al.Add(txtCLOCText);
				al.Add(txtCLOCLink);
				al.Add(txtWLOCName);
				al.Add(txtWLOCType);
				al.Add(txtWLOCText);
				al.Add(txtWLOCLink);
				al.Add(txtCPSPTitle);
				al.Add(txtCPSPNote);
				al.Add(txtWPSPTitle);
				al.Add(txtWPSPNote);
				al.Add(txtCMPLTitle);
				al.Add(txtCMPLCategory);
				al.Add(txtCMPLNote1);
				al.Add(txtCMPLNote2);
				al.Add(txtCMPLNote3);
				al.Add(txtWMPLTitle);
				al.Add(txtWMPLCategory);
				al.Add(txtWMPLNote1);
				al.Add(txtWMPLNote2);
				al.Add(txtWMPLNote3);
				al.Add(txtCGPXName);
				al.Add(txtCGPXType);
				al.Add(txtCGPXCmt);
				al.Add(txtCGPXDesc);
				al.Add(txtWGPXName);
				al.Add(txtWGPXType);
				al.Add(txtWGPXCmt);
				al.Add(txtWGPXDesc);
				foreach (TextBox t in al)
				{
					// Each box gets its own ContextMenu instance so ContextControl can tell the
					// boxes apart by comparing menu references.
					cm = new ContextMenu();
					cm.Popup += new EventHandler(ClipboardPopup);
					t.ContextMenu = cm;
				}
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error creating context menu.");
			}
		}

		/// <summary>
		/// This finds the right form control based on the context menu.
		/// </summary>
		/// <param name="sender">Context menu</param>
		private TextBox ContextControl(object sender)
		{
			try
			{
				// Finds the owner by comparing the menu reference against each box's ContextMenu
				// in turn. If the sender isn't a ContextMenu or matches no box, it falls through
				// to return null.
				ContextMenu c = (ContextMenu)sender;
				if (txtUserName.ContextMenu == c)
				{
					return txtUserName;
				}
				else if (txtHomeLat.ContextMenu == c)
				{
					return txtHomeLat;
				}
				else if (txtHomeLong.ContextMenu == c)
				{
					return txtHomeLong;
				}
				else if (txtCLOCName.ContextMenu == c)
				{
					return txtCLOCName;
				}
				else if (txtCLOCType.ContextMenu == c)
				{
					return txtCLOCType;
				}
				else if (txtCLOCText.ContextMenu == c)
				{
					return txtCLOCText;
				}
				else if (txtCLOCLink.ContextMenu == c)
				{
					return txtCLOCLink;
				}
				else if (txtWLOCName.ContextMenu == c)
				{
					return txtWLOCName;
				}
				else if (txtWLOCType.ContextMenu == c)
				{
					return txtWLOCType;
				}
				else if (txtWLOCText.ContextMenu == c)
				{
					return txtWLOCText;
				}
				else if (txtWLOCLink.ContextMenu == c)
				{
					return txtWLOCLink;
				}
				else if (txtCPSPTitle.ContextMenu == c)
				{
					return txtCPSPTitle;
				}
				else if (txtCPSPNote.ContextMenu == c)
				{
					return txtCPSPNote;
				}
				else if (txtWPSPTitle.ContextMenu == c)
				{
					return txtWPSPTitle;
				}
				else if (txtWPSPNote.ContextMenu == c)
				{
					return txtWPSPNote;
				}
				else if (txtCMPLTitle.ContextMenu == c)
				{
					return txtCMPLTitle;
				}
				else if (txtCMPLCategory.ContextMenu == c)
				{
					return txtCMPLCategory;
				}
				else if (txtCMPLNote1.ContextMenu == c)
				{
					return txtCMPLNote1;
				}
				else if (txtCMPLNote2.ContextMenu == c)
				{
					return txtCMPLNote2;
				}
				else if (txtCMPLNote3.ContextMenu == c)
				{
					return txtCMPLNote3;
				}
				else if (txtWMPLTitle.ContextMenu == c)
				{
					return txtWMPLTitle;
				}
				else if (txtWMPLCategory.ContextMenu == c)
				{
					return txtWMPLCategory;
				}
				else if (txtWMPLNote1.ContextMenu == c)
				{
					return txtWMPLNote1;
				}
				else if (txtWMPLNote2.ContextMenu == c)
				{
					return txtWMPLNote2;
				}
				else if (txtWMPLNote3.ContextMenu == c)
				{
					return txtWMPLNote3;
				}
				else if (txtCGPXName.ContextMenu == c)
				{
					return txtCGPXName;
				}
				else if (txtCGPXType.ContextMenu == c)
				{
					return txtCGPXType;
				}
				else if (txtCGPXCmt.ContextMenu == c)
				{
					return txtCGPXCmt;
				}
				else if (txtCGPXDesc.ContextMenu == c)
				{
					return txtCGPXDesc;
				}
				else if (txtWGPXName.ContextMenu == c)
				{
					return txtWGPXName;
				}
				else if (txtWGPXType.ContextMenu == c)
				{
					return txtWGPXType;
				}
				else if (txtWGPXCmt.ContextMenu == c)
				{
					return txtWGPXCmt;
				}
				else if (txtWGPXDesc.ContextMenu == c)
				{
					return txtWGPXDesc;
				}
			}
			catch {}
			return null;
		}

		#endregion

		#region Custom handling for special text boxes

		private void mnuCopyLL_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox ctrl = MapController.ActiveTextBox;
				// When the active box is a home coordinate field, both fields are captured
				// together (latitude into Y, longitude into X). Otherwise the pair stored by an
				// earlier copy is reused.
				if (ctrl == txtHomeLat || ctrl == txtHomeLong)
				{
					MapController.LatLongCB.Y = txtHomeLat.Text;
					MapController.LatLongCB.X = txtHomeLong.Text;
				}
				// Writes latitude first, then longitude: Y "47.6" and X "-122.3" put "47.6,
				// -122.3" on the system clipboard.
				OpenNETCF.Windows.Forms.Clipboard.SetClipboardText(MapController.LatLongCB.Y + ", " + MapController.LatLongCB.X);
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error copying lat/long.");
			}
		}

		private void mnuPasteLL_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox ctrl = MapController.ActiveTextBox;
				// Pasting reads the internally stored pair, not the system clipboard, and does
				// nothing until both halves have been set.
				if (!(MapController.LatLongCB.X != null && MapController.LatLongCB.Y != null))
				{
					return;
				}
				if (ctrl == txtHomeLat || ctrl == txtHomeLong)
				{
					txtHomeLat.Text = MapController.LatLongCB.Y;
					txtHomeLong.Text = MapController.LatLongCB.X;
				}
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error pasting lat/long.");
			}
		}

		private void mnuInsertValue_Click(object sender, System.EventArgs e)
		{
			try 
			{
				TextBox ctrl = MapController.ActiveTextBox;
				// The inserted value is the caption of the menu item that was clicked.
				string Value = ((MenuItem)sender).Text;
				int cp = ctrl.SelectionStart;
				if (ctrl.SelectionLength > 0)
				{
					// Replaces the selection: text "abcdef" with SelectionStart 2, SelectionLength
					// 2 and value "XY" becomes "ab" + "XY" + "ef" = "abXYef".
					ctrl.Text = ctrl.Text.Substring(0, cp) + Value + ctrl.Text.Substring(cp + ctrl.SelectionLength);
				}
				else
				{
					ctrl.Text = ctrl.Text.Insert(cp, Value);
				}
				// Puts the caret just after the inserted value (4 in the example above), clamped
				// so it never points past the end of the text.
				ctrl.SelectionStart = Math.Min(cp + Value.Length, ctrl.Text.Length);
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error pasting value.");
			}
		}

		#endregion

		#region GUI section handling

		private void cmbFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string keyValue = cmbFormat.SelectedItem.ToString();
			SwitchPanel(keyValue);
		}

		/// <summary>
		/// Hides all sixteen panels and then shows the one mapped to the given name. A null or
		/// unknown name leaves every panel hidden.
		/// </summary>
		private void SwitchPanel(string s)
		{
			if (LookupTables.ExportPanelNames == null)
			{
				// The lookup table is built once and shared through LookupTables.ExportPanelNames. The
				// keys must match the combo box items and the Less/More strings exactly, or no
				// panel is shown.
				Hashtable hm = new Hashtable(32, 0.50F);
				hm.Add("Cache: LOC", 0);
				hm.Add("Cache: GPX", 1);
				hm.Add("Cache: Streets & Trips", 2);
				hm.Add("Cache: Mapopolis", 3);
				hm.Add("Cache: Streets & Trips MORE", 4);
				hm.Add("Cache: Mapopolis MORE", 5);
				hm.Add("Cache: Shapefile", 6);
				hm.Add("Cache: Text", 7);
				hm.Add("Waypoint: LOC", 8);
				hm.Add("Waypoint: GPX", 9);
				hm.Add("Waypoint: Streets & Trips", 10);
				hm.Add("Waypoint: Mapopolis", 11);
				hm.Add("Waypoint: Streets & Trips MORE", 12);
				hm.Add("Waypoint: Mapopolis MORE", 13);
				hm.Add("Waypoint: Shapefile", 14);
				hm.Add("Waypoint: Text", 15);
				LookupTables.ExportPanelNames = hm;
			}
			pnlCacheLOC.Visible = false;
			pnlCacheGPX.Visible = false;
			pnlCachePSP.Visible = false;
			pnlCacheMPL.Visible = false;
			pnlCachePSPMore.Visible = false;
			pnlCacheMPLMore.Visible = false;
			pnlCacheSHP.Visible = false;
			pnlCacheText.Visible = false;
			pnlWptLOC.Visible = false;
			pnlWptGPX.Visible = false;
			pnlWptPSP.Visible = false;
			pnlWptMPL.Visible = false;
			pnlWptPSPMore.Visible = false;
			pnlWptMPLMore.Visible = false;
			pnlWptSHP.Visible = false;
			pnlWptText.Visible = false;
			// A Hashtable indexer returns null for a missing key, which is why the index is
			// checked before it is unboxed.
			object index = (s == null) ? null : LookupTables.ExportPanelNames[s];
			if (index != null)
			{
				// Each number here must equal the value stored for the panel's name in the table
				// above.
				switch ((int)index)
				{
					case 0:
						pnlCacheLOC.Visible = true;
						break;
					case 1:
						pnlCacheGPX.Visible = true;
						break;
					case 2:
						pnlCachePSP.Visible = true;
						break;
					case 3:
						pnlCacheMPL.Visible = true;
						break;
					case 4:
						pnlCachePSPMore.Visible = true;
						break;
					case 5:
						pnlCacheMPLMore.Visible = true;
						break;
					case 6:
						pnlCacheSHP.Visible = true;
						break;
					case 7:
						pnlCacheText.Visible = true;
						break;
					case 8:
						pnlWptLOC.Visible = true;
						break;
					case 9:
						pnlWptGPX.Visible = true;
						break;
					case 10:
						pnlWptPSP.Visible = true;
						break;
					case 11:
						pnlWptMPL.Visible = true;
						break;
					case 12:
						pnlWptPSPMore.Visible = true;
						break;
					case 13:
						pnlWptMPLMore.Visible = true;
						break;
					case 14:
						pnlWptSHP.Visible = true;
						break;
					case 15:
						pnlWptText.Visible = true;
						break;
				}
			}
		}

		#endregion

		#region Symbol specific handling

		private void cmbCMPLSymbol_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Shows the number stored for the chosen symbol name. Every combo item must be a key
			// in htCMPL, because a missing key gives null, which can't be unboxed to int.
			nudCMPLSymbol.Value = (int)htCMPL[cmbCMPLSymbol.SelectedItem.ToString()];
		}

		private void cmbCPSPSymbol_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			nudCPSPSymbol.Value = (int)htCPSP[cmbCPSPSymbol.SelectedItem.ToString()];
		}

		/// <summary>
		/// Writes an edited number back into the table under the currently selected name. Setting
		/// the value from the combo handler also triggers this, which just stores the same value
		/// again.
		/// </summary>
		private void nudCPSPSymbol_ValueChanged(object sender, System.EventArgs e)
		{
			if (cmbCPSPSymbol.SelectedItem != null)
			{
				htCPSP[cmbCPSPSymbol.SelectedItem.ToString()] = (int)nudCPSPSymbol.Value;
			}
		}

		private void nudCMPLSymbol_ValueChanged(object sender, System.EventArgs e)
		{
			if (cmbCMPLSymbol.SelectedItem != null)
			{
				htCMPL[cmbCMPLSymbol.SelectedItem.ToString()] = (int)nudCMPLSymbol.Value;
			}
		}

		#endregion

		#region Less/More Buttons

		/// <summary>
		/// Each Less button returns from a MORE panel to its base panel. The names passed here must
		/// equal the lookup table's keys exactly.
		/// </summary>
		private void btnLess_Click(object sender, System.EventArgs e)
		{
			if (sender == btnCacheMPLLess)
			{
				SwitchPanel("Cache: Mapopolis");
			}
			else if (sender == btnCachePSPLess)
			{
				SwitchPanel("Cache: Streets & Trips");
			}
			else if (sender == btnWptMPLLess)
			{
				SwitchPanel("Waypoint: Mapopolis");
			}
			else if (sender == btnWptPSPLess)
			{
				SwitchPanel("Waypoint: Streets & Trips");
			}
		}

		/// <summary>
		/// Each More button opens the MORE panel for the same format and item kind.
		/// </summary>
		private void btnMore_Click(object sender, System.EventArgs e)
		{
			if (sender == btnCacheMPLMore)
			{
				SwitchPanel("Cache: Mapopolis MORE");
			}
			else if (sender == btnCachePSPMore)
			{
				SwitchPanel("Cache: Streets & Trips MORE");
			}
			else if (sender == btnWptMPLMore)
			{
				SwitchPanel("Waypoint: Mapopolis MORE");
			}
			else if (sender == btnWptPSPMore)
			{
				SwitchPanel("Waypoint: Streets & Trips MORE");
			}
		}

		#endregion
	}
}
