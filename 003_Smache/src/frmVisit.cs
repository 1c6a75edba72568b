/*
 * Edits the visits recorded for the cache held in MapController.CurCache on a Windows CE form.
 * SetDialog sizes the controls to the screen, fills the type list and the visit list, then loads
 * the first visit into the fields. Changing the selected visit, pressing New or closing the form
 * saves pending edits through MapController.sVisits after asking or checking the input. Shared
 * state ties these handlers together: CurVisit and VisitSelection track the entry shown in the
 * fields, DoUpdate records that something was saved, and DoCancel tells Closing to skip saving.
 * Date and notes boxes get their own clipboard context menus and show the input panel while
 * focused.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using SDS;

namespace Smache
{
	/// <summary>
	/// Editor for Visit
	/// </summary>
	public class frmVisit : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu	mnuMain;
		private System.Windows.Forms.MenuItem	mnuCancel;
		private System.Windows.Forms.Label		label1;
		private System.Windows.Forms.Label		label2;
		private System.Windows.Forms.Label		label3;
		private System.Windows.Forms.Label		label6;
		private System.Windows.Forms.ComboBox	cmbVisit;
		private System.Windows.Forms.TextBox	txtDate;
		private System.Windows.Forms.ComboBox	cmbType;
		private System.Windows.Forms.TextBox	txtNotes;
		private System.Windows.Forms.CheckBox	chkLogged;
		private System.Windows.Forms.Button		btnNew;
		private System.Windows.Forms.Button		btnRemove;
		private Microsoft.WindowsCE.Forms.InputPanel IP;
        private System.Windows.Forms.MenuItem mnuCut;
        private System.Windows.Forms.MenuItem mnuCopy;
        private System.Windows.Forms.MenuItem mnuPaste;
        private System.Windows.Forms.MenuItem mnuClear;
        private System.Windows.Forms.MenuItem mnuSelectAll;

		/// <summary>
		/// The visit whose data fills the edit fields; null while a "New Visit" entry is being
		/// edited or when no visit is loaded.
		/// </summary>
		SDS.VisitX		CurVisit = null;
		frmMain			Frm = null;
		/// <summary>
		/// Set after any visit is saved or removed, so that closing or cancelling refreshes the
		/// main cache list entry once.
		/// </summary>
		bool			DoUpdate = false;
		/// <summary>
		/// Set by the Cancel menu so that Closing returns without validating or saving the fields.
		/// </summary>
		bool			DoCancel = false;
		/// <summary>
		/// Display text of the visit list entry whose data is in the fields, in the form "date;
		/// type", or "New Visit" for an unsaved visit. The selection handler reads it to know what
		/// the previous entry was.
		/// </summary>
		string			VisitSelection = "";
		/// <summary>
		/// Set by the selection handler when the user answers Cancel to the save prompt, so
		/// btnNewVisit_Click can undo its own selection change.
		/// </summary>
		bool			SelectionCancelled = false;

		/// <summary>
		/// Constructor for dialog.
		/// </summary>
		public frmVisit()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Needed override.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer generated code.
		/// </summary>
		private void InitializeComponent()
		{
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuCancel = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cmbVisit = new System.Windows.Forms.ComboBox();
			this.txtDate = new System.Windows.Forms.TextBox();
			this.cmbType = new System.Windows.Forms.ComboBox();
			this.txtNotes = new System.Windows.Forms.TextBox();
			this.chkLogged = new System.Windows.Forms.CheckBox();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.IP = new Microsoft.WindowsCE.Forms.InputPanel();
			this.mnuCut = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuPaste = new System.Windows.Forms.MenuItem();
			this.mnuClear = new System.Windows.Forms.MenuItem();
			this.mnuSelectAll = new System.Windows.Forms.MenuItem();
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
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Size = new System.Drawing.Size(36, 16);
			this.label1.Text = "Visit:";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(8, 64);
			this.label2.Size = new System.Drawing.Size(36, 16);
			this.label2.Text = "Date:";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label3.Location = new System.Drawing.Point(8, 88);
			this.label3.Size = new System.Drawing.Size(36, 16);
			this.label3.Text = "Type:";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label6.Location = new System.Drawing.Point(8, 112);
			this.label6.Size = new System.Drawing.Size(42, 16);
			this.label6.Text = "Notes:";
			// 
			// cmbVisit
			// 
			this.cmbVisit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cmbVisit.Location = new System.Drawing.Point(48, 8);
			this.cmbVisit.Size = new System.Drawing.Size(184, 21);
			this.cmbVisit.SelectedIndexChanged += new System.EventHandler(this.cmbVisitList_SelectedIndexChanged);
			// 
			// txtDate
			// 
			this.txtDate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtDate.Location = new System.Drawing.Point(48, 60);
			this.txtDate.Size = new System.Drawing.Size(184, 21);
			this.txtDate.Text = "";
			this.txtDate.LostFocus += new System.EventHandler(this.TLF);
			this.txtDate.GotFocus += new System.EventHandler(this.TGF);
			// 
			// cmbType
			// 
			this.cmbType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.cmbType.Location = new System.Drawing.Point(48, 84);
			this.cmbType.Size = new System.Drawing.Size(184, 21);
			// 
			// txtNotes
			// 
			this.txtNotes.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtNotes.Location = new System.Drawing.Point(48, 108);
			this.txtNotes.Multiline = true;
			this.txtNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNotes.Size = new System.Drawing.Size(184, 156);
			this.txtNotes.Text = "";
			this.txtNotes.LostFocus += new System.EventHandler(this.TLF);
			this.txtNotes.GotFocus += new System.EventHandler(this.TGF);
			// 
			// chkLogged
			// 
			this.chkLogged.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.chkLogged.Location = new System.Drawing.Point(48, 40);
			this.chkLogged.Size = new System.Drawing.Size(60, 16);
			this.chkLogged.Text = "Logged";
			// 
			// btnNew
			// 
			this.btnNew.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnNew.Location = new System.Drawing.Point(116, 36);
			this.btnNew.Size = new System.Drawing.Size(56, 20);
			this.btnNew.Text = "New";
			this.btnNew.Click += new System.EventHandler(this.btnNewVisit_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnRemove.Location = new System.Drawing.Point(176, 36);
			this.btnRemove.Size = new System.Drawing.Size(56, 20);
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// IP
			// 
			this.IP.EnabledChanged += new System.EventHandler(this.IP_EnabledChanged);
			// 
			// mnuCut
			// 
			this.mnuCut.Text = "Cut";
			// 
			// mnuCopy
			// 
			this.mnuCopy.Text = "Copy";
			// 
			// mnuPaste
			// 
			this.mnuPaste.Text = "Paste";
			// 
			// mnuClear
			// 
			this.mnuClear.Text = "Clear";
			// 
			// mnuSelectAll
			// 
			this.mnuSelectAll.Text = "Select All";
			// 
			// frmVisit
			// 
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.chkLogged);
			this.Controls.Add(this.txtNotes);
			this.Controls.Add(this.cmbType);
			this.Controls.Add(this.txtDate);
			this.Controls.Add(this.cmbVisit);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Menu = this.mnuMain;
			this.Text = "Smache";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmVisit_Closing);
		}
		#endregion
		#region Form Methods
		/// <summary>
		/// Initialize dialog
		/// </summary>
		/// <param name="MainForm">Main form</param>
		public void SetDialog(frmMain MainForm)
		{
			int		width = Screen.PrimaryScreen.WorkingArea.Width;

			try
			{
				Frm = MainForm;
				this.StartPosition = FormStartPosition.Manual;
				this.Bounds = Screen.PrimaryScreen.WorkingArea;
				SetCBContextMenus();

				// Stretches the fields to the screen with an 8 pixel right margin; on a 240 pixel
				// wide screen, 240 - (48 + 8) = 184, the designer width.
				txtDate.Width = width - (txtDate.Left + 8);
				txtNotes.Width = txtDate.Width;
				cmbVisit.Width = txtDate.Width;
				cmbType.Width = txtDate.Width;

				// Right-aligns the buttons: with width 240, Remove goes to 240 - (56 + 8) = 176
				// and New to 176 - (56 + 4) = 116, 4 pixels to its left.
				btnRemove.Left = width - (btnRemove.Width + 8);
				btnNew.Left = btnRemove.Left - (btnNew.Width + 4);

				// Notes end 4 pixels above whichever is smaller, the area left visible by the
				// input panel or the client area.
				txtNotes.Height = Math.Min(IP.VisibleDesktop.Height - (txtNotes.Top + 4), ClientSize.Height - (txtNotes.Top + 4));

				// These display texts are the values that TypeFromText converts back and that
				// TypeText is compared against when matching visits.
				cmbType.Items.Add(Visits.TypeToText(Visits.VisitTypes.FirstToFind));
				cmbType.Items.Add(Visits.TypeToText(Visits.VisitTypes.Found));
				cmbType.Items.Add(Visits.TypeToText(Visits.VisitTypes.DidNotFind));
				cmbType.Items.Add(Visits.TypeToText(Visits.VisitTypes.WriteNote));
				cmbType.Items.Add(Visits.TypeToText(Visits.VisitTypes.Maintenance));
				cmbType.Items.Add(Visits.TypeToText(Visits.VisitTypes.Unknown));

				txtDate.Text = "";
				txtNotes.Text = "";
				chkLogged.Checked = false;
				cmbVisit.Items.Clear();

				// List entries are built as "date; type" and are later split on ';' to find the
				// matching visit again, so this format must stay in step with the parsing in the
				// selection handler.
				foreach(SDS.VisitX Visit in MapController.CurCache.Cache.Detail.Visits)
				{
					cmbVisit.Items.Add(Visit.Visit.VisitDate.ToString(STool.stool.DATEFORMAT) + "; " + Visit.Visit.TypeText);
				}
				if (cmbVisit.Items.Count > 0)
				{
					cmbVisit.SelectedIndex = 0;

				}
				// VisitSelection is set to the entry about to be loaded before the handler runs;
				// with CurVisit still null, HasChanges returns false and no save prompt appears.
				VisitSelection = cmbVisit.SelectedItem == null ? "" : cmbVisit.SelectedItem.ToString();
				// Called directly to load the selected visit into the fields, or to disable them
				// when the list is empty.
				cmbVisitList_SelectedIndexChanged(null, null);
			}	
			catch (Exception e)
			{
				MapController.ShowError(e, "Error setting visit dialog.");
			}
		}
		/// <summary>
		/// Do visit have changes?
		/// </summary>
		/// <returns>True if changed</returns>
		private bool HasChanges()
		{
			// Compares field values with CurVisit one property at a time and stops at the first
			// difference.
			if (CurVisit == null) return false;
			try
			{
				if (CurVisit.Visit.Notes != txtNotes.Text) return true;
				if (CurVisit.Logged != chkLogged.Checked) return true;
				// Dates are compared only to the day in M/d/yy form, so a change of time of day
				// alone does not count.
				if (CurVisit.Visit.VisitDate.ToString("M/d/yy") != DateTime.Parse(txtDate.Text).ToString("M/d/yy")) return true;
				string	type = cmbType.SelectedItem.ToString();
				if (CurVisit.Visit.TypeText != type) return true;
			}
			catch
			{
			}
			return false;
		}
		#endregion
		#region IP Events
		/// <summary>
		/// IP used
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event data</param>
		private void TGF(object sender, System.EventArgs e)
		{
			try
			{
				// Shows the input panel while the date or notes box has focus; TLF hides it again
				// on losing focus.
				IP.Enabled = true;
			}
			catch
			{
			}		
		}
		/// <summary>
		/// IP not used
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event data</param>
		private void TLF(object sender, System.EventArgs e)
		{
			try
			{
				IP.Enabled = false;
			}
			catch
			{
			}		
		}
		/// <summary>
		/// Resize control area if IP enabled
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event data</param>
		private void IP_EnabledChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Recomputes the notes height the same way SetDialog does, so the box fits above
				// the input panel when it opens and regrows when it closes.
				txtNotes.Height = Math.Min(IP.VisibleDesktop.Height - (txtNotes.Top + 4), ClientSize.Height - (txtNotes.Top + 4));
			}
			catch
			{
			}		
		}
		#endregion
		#region Visit Events
		/// <summary>
		/// Visit to edit has changed
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event data</param>
		private void cmbVisitList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cmbVisit.SelectedItem != null)
			{
				try
				{
					// Before loading the newly selected entry, pending edits of the previously
					// shown entry are offered for saving; VisitSelection is empty only when
					// nothing was loaded yet.
					if (VisitSelection.Length > 0)
					{
						if (VisitSelection != "New Visit")
						{
							if (HasChanges())
							{
								DialogResult	res = MessageBox.Show("An existing visit has been modified.  Would you like to save those changes?"
									, "Smache", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
								if (res == DialogResult.Cancel)
								{
									// Lets btnNewVisit_Click see that the user cancelled, so it
									// can remove its placeholder entry.
									SelectionCancelled = true;
									return;
								}
								else if (res == DialogResult.Yes)
								{
									if (cmbType.SelectedItem == null)
									{
										MessageBox.Show("Invalid visit type.", "Smache");
										// Invalid input puts the selection back on the entry being
										// edited, so its fields stay shown.
										cmbVisit.SelectedItem = VisitSelection;
										return;
									}
									Visits.VisitTypes		type = Visits.TypeFromText(cmbType.SelectedItem.ToString());
									DateTime				date;
									try
									{
										date = DateTime.Parse(txtDate.Text);
									}
									catch
									{
										MessageBox.Show("Invalid visit date.", "Smache");
										cmbVisit.SelectedItem = VisitSelection;
										return;
									}
									try
									{
										// The list text is derived from date and type, so the old
										// text is removed before those change and the new text
										// added afterwards.
										cmbVisit.Items.Remove(CurVisit.Visit.VisitDate.ToString(STool.stool.DATEFORMAT) + "; " + CurVisit.Visit.TypeText);
										CurVisit.Logged = chkLogged.Checked;
										CurVisit.Visit.Notes = txtNotes.Text;
										CurVisit.Visit.Type = type;
										CurVisit.Visit.VisitDate = date;
										MapController.sVisits.UpdateVisitRecord(CurVisit);
										DoUpdate = true;
										cmbVisit.Items.Add(CurVisit.Visit.VisitDate.ToString(STool.stool.DATEFORMAT) + "; " + CurVisit.Visit.TypeText);
									}
									catch (Exception ex)
									{
										MapController.ShowError(ex, "Unable to save changes.");
									}
								}
							}
						}
						else
						{
							// A "New Visit" placeholder is always offered for saving, because it
							// has no stored visit to compare with.
							DialogResult	res = MessageBox.Show("Save the changes to the new visit?"
								, "Smache", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
							if (res == DialogResult.Cancel)
							{
								return;
							}
							else if (res == DialogResult.Yes)
							{
								if (cmbType.SelectedItem == null)
								{
									MessageBox.Show("Invalid visit type.", "Smache");
									cmbVisit.SelectedItem = VisitSelection;
									return;
								}
								Visits.VisitTypes		type = Visits.TypeFromText(cmbType.SelectedItem.ToString());
								DateTime				date;
								try
								{
									date = DateTime.Parse(txtDate.Text);
								}
								catch
								{
									MessageBox.Show("Invalid visit date.", "Smache");
									cmbVisit.SelectedItem = VisitSelection;
									return;
								}
								try
								{
									// A new visit gets the next ID from sVisits, a Visit_ linked
									// back to itself and the current cache's ID, then is added
									// both to sVisits and to the cache's own visit list before its
									// record is written.
									SDS.VisitX		visit = new SDS.VisitX();
									visit.SetID(MapController.sVisits.NextID());
									visit.Visit = new Visit_(visit);
									visit.CacheID = MapController.CurCache.ID;
									visit.Logged = chkLogged.Checked;
									visit.Visit.Notes = txtNotes.Text;
									visit.Visit.Type = type;
									visit.Visit.VisitDate = date;
									MapController.sVisits.Add(visit);
									MapController.CurCache.Cache.Detail.Visits.Add(visit);
									MapController.sVisits.UpdateVisitRecord(visit);
									DoUpdate = true;
									cmbVisit.Items.Add(visit.Visit.VisitDate.ToString(STool.stool.DATEFORMAT) + "; " + visit.Visit.TypeText);
									// Once saved, the visit has its own "date; type" entry, so the
									// placeholder is taken out of the list.
									cmbVisit.Items.Remove("New Visit");
								}
								catch (Exception ex)
								{
									MapController.ShowError(ex, "Unable to save changes.");
								}
							}
						}
					}

					// For an entry "date; Found" the split gives the date text and " Found", which
					// is trimmed before comparison; "New Visit" gives one part and ends in the
					// catch, which disables the fields.
					string[] parts = cmbVisit.SelectedItem.ToString().Split(';');
					if (parts.Length < 2)
					{
						throw new Exception("");
					}
					SDS.VisitX	CurVis = null;
					for (int i = 0; i < MapController.CurCache.Cache.Detail.Visits.Count; i++)
					{
						CurVis = (SDS.VisitX)MapController.CurCache.Cache.Detail.Visits[i];
						// A visit matches when both its date, in DATEFORMAT, and its type text
						// equal the entry's parts; the first match is loaded.
						if (DateTime.Parse(parts[0]).ToString(STool.stool.DATEFORMAT) == CurVis.Visit.VisitDate.ToString(STool.stool.DATEFORMAT)
							&& parts[1].Trim() == CurVis.Visit.TypeText)
						{

							CurVisit = CurVis;
							txtDate.Text = CurVis.Visit.VisitDate.ToString(STool.stool.DATEFORMAT);
							cmbType.SelectedItem = CurVis.Visit.TypeText;
							txtNotes.Text = CurVis.Visit.Notes;
							chkLogged.Checked = CurVis.Logged;
							VisitSelection = cmbVisit.SelectedItem.ToString();
							break;
						}
					}
					// CurVis is still null here when the cache has no visits.
					if (CurVis == null)
					{
						throw new Exception("New visit not intitialized.");
					}
					txtDate.Enabled = true;
					cmbType.Enabled = true;
					txtNotes.Enabled = true;
					chkLogged.Enabled = true;
				}
				catch
				{
					txtDate.Enabled = false;
					cmbType.Enabled = false;
					txtNotes.Enabled = false;
					chkLogged.Enabled = false;
				}
			}
			else
			{
				txtDate.Enabled = false;
				cmbType.Enabled = false;
				txtNotes.Enabled = false;
				chkLogged.Enabled = false;
			}
		}
		#endregion
		#region Control Events
		/// <summary>
		/// Closing used to ensure current edits saved
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event data</param>
		private void frmVisit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// After Cancel the dialog closes with a Cancel result and nothing in the fields is
			// saved.
			if (DoCancel)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			try
			{
				if (cmbVisit.SelectedItem != null)
				{
					if (cmbType.SelectedItem == null)
					{
						MessageBox.Show("Invalid visit type.", "Smache");
						// Invalid type or date keeps the form open so the user can correct it.
						e.Cancel = true;
						return;
					}
					Visits.VisitTypes	type = Visits.TypeFromText(cmbType.SelectedItem.ToString());
					DateTime			date;
					try
					{
						date = DateTime.Parse(txtDate.Text);
					}
					catch
					{
						MessageBox.Show("Invalid visit date.", "Smache");
						e.Cancel = true;
						return;
					}
					// The placeholder entry is saved as a new visit the same way as in the
					// selection handler; an existing visit is written only if HasChanges finds a
					// difference.
					if (cmbVisit.SelectedItem.ToString() == "New Visit")
					{
						SDS.VisitX		visit = new SDS.VisitX();
						visit.SetID(MapController.sVisits.NextID());
						visit.Visit = new Visit_(visit);
						visit.CacheID = MapController.CurCache.ID;
						visit.Logged = chkLogged.Checked;
						visit.Visit.Notes = txtNotes.Text;
						visit.Visit.Type = type;
						visit.Visit.VisitDate = date;
						MapController.sVisits.Add(visit);
						MapController.CurCache.Cache.Detail.Visits.Add(visit);
						MapController.sVisits.UpdateVisitRecord(visit);
						DoUpdate = true;
					}
					else if (HasChanges())
					{
						CurVisit.Logged = chkLogged.Checked;
						CurVisit.Visit.Notes = txtNotes.Text;
						CurVisit.Visit.Type = type;
						CurVisit.Visit.VisitDate = date;
						MapController.sVisits.UpdateVisitRecord(CurVisit);
						DoUpdate = true;
					}
				}
				if (DoUpdate)
				{
					UpdateCacheList();
				}
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Unable to save changes.");
			}
			// The result is OK even when saving raised an error that was shown to the user.
			DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Update cache display
		/// </summary>
		private void UpdateCacheList()
		{
			try
			{
				// Rebuilds the current cache's visit summary and list item with the current
				// column, age, home and unit settings, then calls the main form's filter handler
				// with null arguments.
				MapController.CurCache.Cache.UpdateAbrevVisits();
				MapController.CurCache.Cache.UpdateLVI(MapController.Setts.CacheColumns, MapController.Setts.DaysNew, MapController.Setts.DaysStale, MapController.Setts.Home, (MapController.Setts.MetricMapUnits == 1));
				Frm.pbFilter_MouseUp(null, null);
			}
			catch(Exception e)
			{
				MapController.ShowError(e, "Error updating list entry.");
			}
		}
		/// <summary>
		/// Add new visit
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event data</param>
		private void btnNewVisit_Click(object sender, System.EventArgs e)
		{
			SelectionCancelled = false;
			// Selecting the placeholder fires the selection handler, which may prompt to save the
			// previous entry.
			int		newIndex = cmbVisit.Items.Add("New Visit");
			cmbVisit.SelectedItem = "New Visit";
			if (SelectionCancelled)
			{
				// The handler is detached while the previous selection is restored and the
				// placeholder removed, so neither change prompts again.
				cmbVisit.SelectedIndexChanged -= new System.EventHandler(this.cmbVisitList_SelectedIndexChanged);
				cmbVisit.SelectedItem = VisitSelection;
				cmbVisit.Items.RemoveAt(newIndex);
				cmbVisit.SelectedIndexChanged += new System.EventHandler(this.cmbVisitList_SelectedIndexChanged);
				return;
			}
			VisitSelection = cmbVisit.SelectedItem == null ? "" : cmbVisit.SelectedItem.ToString();
			CurVisit = null;
			// The selection handler disables the fields for "New Visit", so they are filled with
			// today's date, type "Unknown" and empty notes and re-enabled here.
			txtDate.Text = DateTime.Now.ToString(STool.stool.DATEFORMAT);
			cmbType.SelectedItem = "Unknown";
			txtNotes.Text = "";
			chkLogged.Checked = false;
			txtDate.Enabled = true;
			cmbType.Enabled = true;
			txtNotes.Enabled = true;
			chkLogged.Enabled = true;
		}
		
		/// <summary>
		/// Remove visit
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event data</param>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (CurVisit == null) return;
				DialogResult res = MessageBox.Show("Do you want to permanently delete this visit?"
					, "Smache", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (res == DialogResult.Yes)
				{
					// The visit is removed from the cache's list and from sVisits before its
					// record is updated.
					MapController.CurCache.Cache.Detail.Visits.Remove(CurVisit);
					MapController.sVisits.Remove(CurVisit);
					MapController.sVisits.UpdateVisitRecord(CurVisit);
					DoUpdate = true;
					// The list is rebuilt from the cache's remaining visits and the first one, if
					// any, is loaded, with VisitSelection set first so no save prompt appears.
					cmbVisit.Items.Clear();
					foreach(SDS.VisitX Visit in MapController.CurCache.Cache.Detail.Visits)
					{
						cmbVisit.Items.Add(Visit.Visit.VisitDate.ToString(STool.stool.DATEFORMAT) + "; " + Visit.Visit.TypeText);
					}
					if (cmbVisit.Items.Count > 0)
					{
						cmbVisit.SelectedIndex = 0;

					}
					VisitSelection = cmbVisit.SelectedItem == null ? "" : cmbVisit.SelectedItem.ToString();
					cmbVisitList_SelectedIndexChanged(null, null);
				}
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error removing visit.");
			}
		}
		/// <summary>
		/// Cancel button handler
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event data</param>
		private void mnuCancel_Click(object sender, System.EventArgs e)
		{
			// Closing skips UpdateCacheList when DoCancel is set, so visits already saved during
			// this dialog are refreshed here.
			if (DoUpdate)
			{
				UpdateCacheList();
			}
			DoCancel = true;
			Close();
		}
		#endregion
		#region Clipboard Functions
		/// <summary>
		/// Fill the clipboard context menu
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event data</param>
		private void ClipboardPopup(object sender, System.EventArgs e)
		{
			// Records which text box opened the menu so the shared clipboard handlers in
			// MapController know their target.
			MapController.ActiveTextBox = ContextControl(sender);
			ContextMenu		menu = (ContextMenu)sender;
			try
			{
				// The five items are single instances shared by both context menus, so they are
				// detached from the menu they were last in before being added to the one now
				// opening; failures, such as an item not yet in any menu, are ignored.
				mnuCopy.Parent.MenuItems.Remove(mnuCopy);
				mnuCut.Parent.MenuItems.Remove(mnuCut);
				mnuPaste.Parent.MenuItems.Remove(mnuPaste);
				mnuClear.Parent.MenuItems.Remove(mnuClear);
				mnuSelectAll.Parent.MenuItems.Remove(mnuSelectAll);
			}
			catch
			{
			}

			try
			{
				menu.MenuItems.Add(mnuCopy);
				menu.MenuItems.Add(mnuCut);
				menu.MenuItems.Add(mnuPaste);
				menu.MenuItems.Add(mnuClear);
				menu.MenuItems.Add(mnuSelectAll);
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error showing clipboard menu.");
			}
		}
		/// <summary>
		/// Setup the context menus of text controls
		/// </summary>
		private void SetCBContextMenus()
		{
			try
			{
				// Attaches the clipboard handlers on each call, so this runs once per SetDialog
				// call.
				mnuCut.Click += new EventHandler(MapController.mnuCut_Click);
				mnuCopy.Click += new EventHandler(MapController.mnuCopy_Click);
				mnuPaste.Click += new EventHandler(MapController.mnuPaste_Click);
                mnuClear.Click += new EventHandler(MapController.mnuClear_Click);
                mnuSelectAll.Click += new EventHandler(MapController.mnuSelectAll_Click);

				ArrayList	list = new ArrayList();
				list.Add(txtDate);
				list.Add(txtNotes);
				ContextMenu		menu;
				foreach(TextBox cb in list)
				{
					// Each text box gets its own ContextMenu instance, which lets ContextControl
					// tell them apart by reference.
					menu = new ContextMenu();
					menu.Popup += new EventHandler(this.ClipboardPopup);
					cb.ContextMenu = menu;
				}
			}
			catch(Exception e)
			{
				MapController.ShowError(e, "Error creating context menu.");
			}
		}
		/// <summary>
		/// Find the control.
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <returns>Text control that opened the menu</returns>
		private TextBox ContextControl(object sender)
		{
			try
			{
				ContextMenu		menu = (ContextMenu)sender;
				if (this.txtDate.ContextMenu == menu)
				{
					return txtDate;
				}
				else if (this.txtNotes.ContextMenu == menu)
				{
					return txtNotes;
				}
			}
			catch
			{
			}
			// Returned when the sender is neither text box's menu or is not a ContextMenu.
			return null;
		}
        #endregion
    }
}
