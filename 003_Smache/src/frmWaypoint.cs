/*
 * A form that adds a new waypoint or edits an existing one. SetDialog must run before the form is
 * shown: it keeps the main form, wires the clipboard menus, sizes the form to the screen and fills
 * the fields. Saving happens in the Closing handler rather than on a button, so any close except
 * Cancel tries to save. Coordinates out of range keep the form open. The text boxes share one set
 * of clipboard menu items, and the lat/long copy and paste go through MapController.LatLongCB
 * instead of the system clipboard.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using SDS;
using STool;

namespace Smache
{
	public class frmWaypoint : System.Windows.Forms.Form
	{
		private MainMenu mnuMain;
		private MenuItem mnuCancel;
		private Label lblCaption;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private TextBox txtName;
		private TextBox txtNotes;
		private TextBox txtLatitude;
		private TextBox txtLongitude;
		private MenuItem mnuCut;
		private MenuItem mnuCopy;
		private MenuItem mnuPaste;
		private MenuItem mnuCopyLL;
		private MenuItem mnuPasteLL;
		private MenuItem mnuClear;
		private MenuItem mnuSelectAll;
		private InputPanel IP;

		/// <summary>
		/// Set by SetDialog and used after a save to refresh the main form's waypoint list and
		/// distance combo.
		/// </summary>
		private frmMain Frm = null;
		/// <summary>
		/// Null means the form is adding a waypoint; otherwise this waypoint is changed in place.
		/// </summary>
		private WaypointX EditWpt = null;
		/// <summary>
		/// Set only by the Cancel menu, so that the Closing handler skips validation and saving.
		/// </summary>
		private bool DoCancel = false;

		public frmWaypoint()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuCancel = new System.Windows.Forms.MenuItem();
			this.lblCaption = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtNotes = new System.Windows.Forms.TextBox();
			this.txtLatitude = new System.Windows.Forms.TextBox();
			this.txtLongitude = new System.Windows.Forms.TextBox();
			this.mnuCut = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuPaste = new System.Windows.Forms.MenuItem();
			this.mnuCopyLL = new System.Windows.Forms.MenuItem();
			this.mnuPasteLL = new System.Windows.Forms.MenuItem();
			this.mnuClear = new System.Windows.Forms.MenuItem();
			this.mnuSelectAll = new System.Windows.Forms.MenuItem();
			this.IP = new Microsoft.WindowsCE.Forms.InputPanel();
			//
			// mnuMain
			//
			this.mnuMain.MenuItems.Add(this.mnuCancel);
			//
			// mnuCancel
			//
			this.mnuCancel.Text = "Cancel";
			this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
			//
			// lblCaption
			//
			this.lblCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblCaption.Location = new System.Drawing.Point(8, 8);
			this.lblCaption.Size = new System.Drawing.Size(184, 16);
			this.lblCaption.Text = "Add Waypoint...";
			//
			// label1
			//
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(8, 36);
			this.label1.Size = new System.Drawing.Size(60, 16);
			this.label1.Text = "Name:";
			//
			// label2
			//
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(8, 148);
			this.label2.Size = new System.Drawing.Size(58, 16);
			this.label2.Text = "Longitude:";
			//
			// label3
			//
			this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label3.Location = new System.Drawing.Point(8, 60);
			this.label3.Size = new System.Drawing.Size(60, 16);
			this.label3.Text = "Notes:";
			//
			// label4
			//
			this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label4.Location = new System.Drawing.Point(8, 124);
			this.label4.Size = new System.Drawing.Size(60, 16);
			this.label4.Text = "Latitude:";
			//
			// txtName
			//
			this.txtName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtName.Location = new System.Drawing.Point(68, 32);
			this.txtName.Size = new System.Drawing.Size(164, 21);
			this.txtName.Text = "";
			this.txtName.LostFocus += new System.EventHandler(TLF);
			this.txtName.GotFocus += new System.EventHandler(TGF);
			//
			// txtNotes
			//
			this.txtNotes.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtNotes.Location = new System.Drawing.Point(68, 56);
			this.txtNotes.Multiline = true;
			this.txtNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNotes.Size = new System.Drawing.Size(164, 60);
			this.txtNotes.Text = "";
			this.txtNotes.LostFocus += new System.EventHandler(TLF);
			this.txtNotes.GotFocus += new System.EventHandler(TGF);
			//
			// txtLatitude
			//
			this.txtLatitude.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtLatitude.Location = new System.Drawing.Point(68, 120);
			this.txtLatitude.MaxLength = 31313;
			this.txtLatitude.Size = new System.Drawing.Size(164, 21);
			this.txtLatitude.Text = "";
			this.txtLatitude.LostFocus += new System.EventHandler(TLF);
			this.txtLatitude.GotFocus += new System.EventHandler(TGF);
			//
			// txtLongitude
			//
			this.txtLongitude.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtLongitude.Location = new System.Drawing.Point(68, 144);
			this.txtLongitude.MaxLength = 31313;
			this.txtLongitude.Size = new System.Drawing.Size(164, 21);
			this.txtLongitude.Text = "";
			this.txtLongitude.LostFocus += new System.EventHandler(TLF);
			this.txtLongitude.GotFocus += new System.EventHandler(TGF);
			//
			// clipboard menu items
			//
			mnuCut.Text = "Cut";
			mnuCopy.Text = "Copy";
			mnuPaste.Text = "Paste";
			mnuCopyLL.Text = "Copy Lat/Long";
			mnuCopyLL.Click += new System.EventHandler(mnuCopyLL_Click);
			mnuPasteLL.Text = "Paste Lat/Long";
			mnuPasteLL.Click += new System.EventHandler(mnuPasteLL_Click);
			mnuClear.Text = "Clear";
			mnuSelectAll.Text = "Select All";
			// 
			// frmWaypoint
			//
			this.Controls.Add(this.txtLongitude);
			this.Controls.Add(this.txtLatitude);
			this.Controls.Add(this.txtNotes);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblCaption);
			this.Menu = this.mnuMain;
			this.Text = "Smache";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmWaypoint_Closing);
		}
		#endregion Windows Form Designer generated code

		public void SetDialog(frmMain TheForm, SDS.WaypointX Wpt)
		{
			try
			{
				Frm = TheForm;

				// clipboard:
				SetCBContextMenus();

				this.StartPosition = FormStartPosition.Manual;
				this.Bounds = Screen.PrimaryScreen.WorkingArea;
				// Stretches the fields to the screen with an 8-pixel right margin, e.g. a 240-wide
				// working area and Left 68 give a width of 164.
				txtName.Width = Screen.PrimaryScreen.WorkingArea.Width - (txtName.Left + 8);
				txtNotes.Width = txtName.Width;
				txtLatitude.Width = txtName.Width;
				txtLongitude.Width = txtName.Width;

				if (Wpt == null)
				{
					txtName.Text = "New Waypoint";
					txtNotes.Text = "";
					txtLatitude.Text = "0.00";
					txtLongitude.Text = "0.00";
				}
				else
				{
					EditWpt = Wpt;
					txtName.Text = Wpt.Waypoint.Name;
					txtNotes.Text = Wpt.Waypoint.Note;

					// Only plain waypoints have editable coordinates; other types show 0.0 in
					// disabled boxes, and the save path leaves their position unchanged.
					if (Wpt.Waypoint.Type == Waypoints.WaypointTypes.Waypoint)
					{
						switch (MapController.Setts.LatLongFormat)
						{
							case STool.Settings.LatLongFormats.DD:
								txtLatitude.Text = Wpt.Waypoint.Position.Y.ToString();
								txtLongitude.Text = Wpt.Waypoint.Position.X.ToString();
								break;
							case STool.Settings.LatLongFormats.DM:
								txtLatitude.Text = STool.stool.DDtoDM(Wpt.Waypoint.Position.Y, 4, true);
								txtLongitude.Text = STool.stool.DDtoDM(Wpt.Waypoint.Position.X, 4, true);
								break;
							case STool.Settings.LatLongFormats.DMS:
								txtLatitude.Text = STool.stool.DDtoDMS(Wpt.Waypoint.Position.Y, 2, true);
								txtLongitude.Text = STool.stool.DDtoDMS(Wpt.Waypoint.Position.X, 2, true);
								break;
						} //switch
						txtLatitude.Enabled = true;
						txtLongitude.Enabled = true;
					}
					else
					{
						txtLatitude.Text = "0.0";
						txtLongitude.Text = "0.0";
						txtLatitude.Enabled = false;
						txtLongitude.Enabled = false;
					}
				} //if no wpt
			}
			catch (Exception ex)
			{
				MapController.ShowError(ex, "Error initializing form.");
			}
		}

		/// <summary>
		/// Shows the soft input panel while a text box has focus; TLF hides it again on focus loss,
		/// and errors from the panel are ignored.
		/// </summary>
		private void TGF(object sender, System.EventArgs e)
		{
			try
			{
				IP.Enabled = true;
			}
			catch
			{
			} //trycatch
		}

		private void TLF(object sender, System.EventArgs e)
		{
			try
			{
				IP.Enabled = false;
			}
			catch
			{
			} //trycatch
		}

		private void mnuCancel_Click(object sender, System.EventArgs e)
		{
			// Must be set before Close, because Close raises Closing synchronously and that
			// handler checks this flag.
			DoCancel = true;
			this.Close();
		}

		/// <summary>
		/// Closing from any source other than Cancel lands here and saves; setting e.Cancel keeps
		/// the form open for correction.
		/// </summary>
		private void frmWaypoint_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DoCancel)
				return;

			Cursor.Current = Cursors.WaitCursor;
			try
			{
				double Lat = STool.stool.TextToDegree(txtLatitude.Text);
				double Lon =  STool.stool.TextToDegree(txtLongitude.Text); 

				// validate:
				if ((Lat < -90) || (Lat > 90) || (Lon < -180) || (Lon > 180))
				{
					MessageBox.Show("Invalid coordinate.", "Smache", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					e.Cancel = true;
					Cursor.Current = Cursors.Default;
					return;
				} //if invalid lat/long
				
				WaypointX NewWpt;
				STool.stool.DoublePoint Pos;

				if (EditWpt == null)
				{
					NewWpt = new WaypointX();
					// A fresh ID comes from the waypoint collection before the waypoint is added,
					// then the record is written and its list item rebuilt.
					NewWpt.SetID(MapController.sWaypoints.NextID());
					
					NewWpt.Waypoint = new Waypoint_(NewWpt, Waypoints.WaypointTypes.Waypoint);
					NewWpt.Waypoint.Name = txtName.Text;
					NewWpt.Waypoint.Note = txtNotes.Text;
					Pos = new stool.DoublePoint();
					// Positions store longitude as X and latitude as Y, matching how SetDialog
					// reads them back.
					Pos.X = Lon;
					Pos.Y = Lat;
					NewWpt.Waypoint.Position = Pos;
			
					MapController.sWaypoints.Add(NewWpt);
					MapController.sWaypoints.UpdateWaypointRecord(NewWpt, false);

					NewWpt.Waypoint.UpdateLVI(MapController.Setts.WaypointColumns, MapController.Setts.MetricMapUnits, MapController.Setts.Home);
					// Re-runs the main form's waypoint filter and refills its distance combo so
					// the new or edited waypoint shows up there.
					Frm.pbWPFilter_MouseUp(null, null);
                    Frm.ListDistanceComboItems();
				}
				else
				{
					EditWpt.Waypoint.Name = txtName.Text;
					EditWpt.Waypoint.Note = txtNotes.Text;
					if (EditWpt.Waypoint.Type == Waypoints.WaypointTypes.Waypoint)
					{
						Pos = new stool.DoublePoint();
						Pos.X = Lon;
						Pos.Y = Lat;
						EditWpt.Waypoint.Position = Pos;
					}

					MapController.sWaypoints.UpdateWaypointRecord(EditWpt, false);

					EditWpt.Waypoint.UpdateLVI(MapController.Setts.WaypointColumns, MapController.Setts.MetricMapUnits, MapController.Setts.Home);
					Frm.pbWPFilter_MouseUp(null, null);
                    Frm.ListDistanceComboItems();
				}
			}
			catch (Exception ex)
			{
				MapController.ShowError(ex, "Error adding waypoint.");
			}

			Cursor.Current = Cursors.Default;
		}

		#region clipboard

		/// <summary>
		/// One set of seven menu items serves all four text boxes. Before they are added to the
		/// menu that is popping up, each item is removed from its previous parent. On the first
		/// popup the items have no parent, so the removal throws and the catch ignores it.
		/// </summary>
		private void ClipboardPopup(object sender, EventArgs e)
		{
			// Records which text box owns the menu; the clipboard handlers and the lat/long copy
			// and paste read it.
			MapController.ActiveTextBox = ContextControl(sender);
			ContextMenu m = ((ContextMenu)sender);

			try
			{
				mnuCopy.Parent.MenuItems.Remove(mnuCopy);
				mnuCut.Parent.MenuItems.Remove(mnuCut);
				mnuPaste.Parent.MenuItems.Remove(mnuPaste);
				mnuCopyLL.Parent.MenuItems.Remove(mnuCopyLL);
				mnuPasteLL.Parent.MenuItems.Remove(mnuPasteLL);
				mnuClear.Parent.MenuItems.Remove(mnuClear);
				mnuSelectAll.Parent.MenuItems.Remove(mnuSelectAll);
			}
			catch
			{
			} //trycatch

			try
			{
				m.MenuItems.Add(mnuCopy);
				m.MenuItems.Add(mnuCut);
				m.MenuItems.Add(mnuPaste);
				m.MenuItems.Add(mnuCopyLL);
				m.MenuItems.Add(mnuPasteLL);
				m.MenuItems.Add(mnuClear);
				m.MenuItems.Add(mnuSelectAll);

				// The lat/long boxes carry this MaxLength as a marker set in InitializeComponent,
				// so the lat/long items are enabled only for those two boxes.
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
			catch (Exception ex)
			{
				MapController.ShowError(ex, "Error showing clipboard menu.");
			}
		}

		private void SetCBContextMenus()
		{
			try
			{
				this.mnuCut.Click += new System.EventHandler(MapController.mnuCut_Click);
				this.mnuCopy.Click += new System.EventHandler(MapController.mnuCopy_Click);
				this.mnuPaste.Click += new System.EventHandler(MapController.mnuPaste_Click);
				this.mnuClear.Click += new System.EventHandler(MapController.mnuClear_Click);
				this.mnuSelectAll.Click += new System.EventHandler(MapController.mnuSelectAll_Click);

				ContextMenu C;
				ArrayList CBCtrls = new ArrayList();
				CBCtrls.Add(txtName);
				CBCtrls.Add(txtNotes);
				CBCtrls.Add(txtLatitude);
				CBCtrls.Add(txtLongitude);

				// Each box gets its own ContextMenu instance so ContextControl can find the owning
				// box by reference comparison.
				foreach (TextBox TB in CBCtrls)
				{
					C = new ContextMenu();
					C.Popup += new EventHandler(this.ClipboardPopup);
					TB.ContextMenu = C;
				}
			}
			catch (Exception ex)
			{
				MapController.ShowError(ex, "Error creating context menu.");
			}
		}

		/// <summary>
		/// Maps a popping-up context menu back to its text box, or returns null if none of the four
		/// boxes owns it.
		/// </summary>
		private TextBox ContextControl(object sender)
		{
			try
			{
				ContextMenu M = ((ContextMenu)sender);

				if (txtName.ContextMenu == M)
					return txtName;
				if (txtNotes.ContextMenu == M)
					return txtNotes;
				if (txtLongitude.ContextMenu == M)
					return txtLongitude;
				if (txtLatitude.ContextMenu == M)
					return txtLatitude;
			}
			catch
			{
			} //trycatch
			return null;
		}

		private void mnuCopyLL_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox TB = MapController.ActiveTextBox;
				// Only when invoked from a coordinate box are both boxes captured together into
				// the shared buffer. From other boxes, whatever the buffer already holds is copied
				// instead.
				if ((TB == txtLatitude) || (TB == txtLongitude))
				{
					MapController.LatLongCB.Y = txtLatitude.Text;
					MapController.LatLongCB.X = txtLongitude.Text;
				}

				// The system clipboard gets the pair as "latitude, longitude".
				OpenNETCF.Windows.Forms.Clipboard.SetClipboardText(MapController.LatLongCB.Y + ", " + MapController.LatLongCB.X);
			}
			catch (Exception ex)
			{
				MapController.ShowError(ex, "Error copying lat/long.");
			}
		}

		private void mnuPasteLL_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox TB = MapController.ActiveTextBox;

				// Nothing is pasted until both halves of the shared buffer have been filled by a
				// lat/long copy.
				if (MapController.LatLongCB.X == null || MapController.LatLongCB.Y == null)
					return;

				if ((TB == txtLatitude) || (TB == txtLongitude))
				{
					// Both boxes are filled at once, whichever of the two coordinate boxes the
					// menu came from.
					txtLatitude.Text = MapController.LatLongCB.Y;
					txtLongitude.Text = MapController.LatLongCB.X;
				}
			}
			catch (Exception ex)
			{
				MapController.ShowError(ex, "Error pasting lat/long.");
			}
		}
		#endregion clipboard
	} //class frmWaypoint
} //namespace
