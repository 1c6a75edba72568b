/*
 * Partial piece of the main form that fits its panels and controls to the screen's working area
 * and does the startup setup of the toolbar, GPS listener, filters and unit labels. Toolbar clicks
 * go through SetPanel, which brings one panel to the front and sets gpsTab and the listener's
 * DrawMap flag to match. While SplashForm is alive, the main form skips painting until StopSplash
 * clears it. The rest handles resizing for the on-screen input panel, list view sorting, a digit
 * checksum routine and a small counter file that counts calendar days of use. ControlSetup has to
 * run ControlSizes before it copies pbMap's size into the GPS listener.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.IO;

namespace Smache
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Sizes the form from the working area, then lays every control out from the client size.
		/// Panels fill W by H, GPS and Tools subpanels are H-24 tall, and their tab buttons sit at
		/// H-22. For example, a client height of 294 gives H = 268, buttons at 246 and subpanels
		/// 244 tall.
		/// </summary>
		private void ControlSizes()
		{
			try{
				int W = Screen.PrimaryScreen.WorkingArea.Width;
				// 26 pixels are held back from the working-area height for the window.
				int H = Screen.PrimaryScreen.WorkingArea.Height - 26;
				this.Width = W;
				this.Height = H;
				this.StartPosition = FormStartPosition.Manual;
				this.Location = Screen.PrimaryScreen.WorkingArea.Location;
				// On a desktop the menu bar and borders take part of the window, and the toolbar
				// docks below the panels inside it.
				W = this.ClientSize.Width;
				// H becomes the height above the bottom-docked toolbar, and every later height or
				// top is derived from it.
				H = this.ClientSize.Height - 26;
				tbMain.Dock = DockStyle.Bottom;
				this.pnlLocations.Width = W;
				this.pnlLocations.Height = H;
				this.pnlCaches.Width = W;
				this.pnlCaches.Height = H;
				this.pnlDetails.Width = W;
				this.pnlDetails.Height = H;
				this.pnlGPS.Width = W;
				this.pnlGPS.Height = H;
				this.pnlTools.Width = W;
				this.pnlTools.Height = H;
				// List views keep an 8-pixel margin on each side and end 8 pixels above the panel
				// bottom, whatever their designer Top is.
				this.lvLocations.Width = W - 16;
				this.lvLocations.Height = H - (lvLocations.Top + 8);
				this.lblLocationName.Width = W - (lblLocationName.Left + 8);
				this.lvCaches.Width = W - 16;
				this.lvCaches.Height = H - (lvCaches.Top + 8);
				this.cmbFilter.Width = W - (cmbFilter.Left + 8);
				this.txtFilter.Width = W - (txtFilter.Left + 8);
				this.lblCacheCount.Left = W - (lblCacheCount.Width + 8);
                this.txtDetailHeader.Width = W;
                this.txtDetail.Width = W;
                this.txtDetail.Height = H - txtDetail.Top;
                // The row of tab buttons sits 22 pixels from the bottom. Subpanels sized H-24 stop
                // just above that row.
                pbStatus.Top = H - 22;
                pbGPS.Top = H - 22;
                pbSignal.Top = H - 22;
                pbPosition.Top = H - 22;
                pbWPList.Top = H - 22;
                pbNewWaypoint.Top = H - 22;
                pbNewTrack.Top = H - 22;
                pbNavigation.Top = H - 22;
                pnlGPSSignal.Height = H - 24;
                pnlGPSSignal.Width = W;
                pnlGPSPosition.Height = H - 24;
                pnlGPSPosition.Width = W;
                pbCopyLL.Left = W - 28;
                pnlGPSWPList.Height = H - 24;
                pnlGPSWPList.Width = W;
                lvWaypoints.Width = W - 16;
                lvWaypoints.Height = pnlGPSWPList.Height - (lvWaypoints.Top + 8);
                cmbWPValue.Width = W - (cmbWPValue.Left + 8);
                txtWPValue.Width = W - (txtWPValue.Left + 8);
                lblWPCount.Width = W - (lblWPCount.Left + 8);
                pnlGPSNewWaypoint.Height = H - 24;
                pnlGPSNewWaypoint.Width = W;
                pbNewFromXY.Left = (W / 2) - 30;
                picWaypointDivider.Width = W - 8;
                txtWaypointName.Width = W - (txtWaypointName.Left + 8);
                txtWaypointNote.Width = txtWaypointName.Width;
                // The note box takes the smaller of two heights: what fits above the input panel's
                // visible area, and what fits in its own panel. This keeps the keyboard from
                // covering the text. IP_EnabledChanged repeats these formulas.
                txtWaypointNote.Height = Math.Min(inputPanel.VisibleDesktop.Height - (txtWaypointNote.Top + 4), pnlGPSNewWaypoint.Height - (txtWaypointNote.Top + 8));
                pnlGPSNewTrack.Height = H - 24;
                pnlGPSNewTrack.Width = W;
                txtTrackName.Width = W - (txtTrackName.Left + 8);
                txtTrackNote.Width = txtTrackName.Width;
                txtTrackNote.Height = Math.Min(inputPanel.VisibleDesktop.Height - (txtTrackNote.Top + 4), pnlGPSNewTrack.Height - (txtTrackNote.Top + 8));
                pnlGPSNavigation.Height = H - 24;
                pnlGPSNavigation.Width = W;
                pbDirectional.Left = W - 72;
                lblDistanceTo.Width = W - (lblDistanceTo.Left + 76);
                cmbDistanceTo.Width = W - (cmbDistanceTo.Left + 76);
                // These three buttons are placed leftward in a chain from pbDirectional, so moving
                // pbDirectional shifts all of them.
                pbLabel.Left = pbDirectional.Left - 24;
                pbFollowPos.Left = pbLabel.Left - 22;
                pbAutoZoom.Left = pbFollowPos.Left - 22;
                pbMap.Height = pnlGPSNavigation.Height - pbMap.Top;
                pbMap.Width = pnlGPSNavigation.Width;
                pbDistance.Top = H - 22;
                pbConversion.Top = H - 22;
                pbEncrypt.Top = H - 22;
                pbNotes.Top = H - 22;
                pnlTDistance.Height = H - 24;
                pnlTDistance.Width = W;
                pnlTConversion.Height = H - 24;
                pnlTConversion.Width = W;
                pnlTEncrypt.Height = H - 24;
                pnlTEncrypt.Width = W;
                pnlTNotes.Height = H - 24;
                pnlTNotes.Width = W;
                // Each lat/long pair splits the width less 16 into two halves with an 8-pixel gap.
                // With W = 240 each box is 108 wide, and the long box starts 8 pixels after the
                // lat box ends.
                txtLat1.Width = ((W - 16) / 2) - 4;
                txtLong1.Left = txtLat1.Left + txtLat1.Width + 8;
                txtLong1.Width = txtLat1.Width;
                txtLat2.Width = ((W - 16) / 2) - 4;
                txtLong2.Left = txtLat2.Left + txtLat2.Width + 8;
                txtLong2.Width = txtLat2.Width;
                pbCalculate.Left = W - 28;
                cmbUnits.Width = W - (36 + cmbUnits.Left);
                txtDDLat.Width = ((W - 16) / 2) - 4;
                txtDDLong.Left = txtDDLat.Left + txtDDLat.Width + 8;
                txtDDLong.Width = txtDDLat.Width;
                txtDMLat.Width = ((W - 16) / 2) - 4;
                txtDMLong.Left = txtDMLat.Left + txtDMLat.Width + 8;
                txtDMLong.Width = txtDMLat.Width;
                txtDMSLat.Width = ((W - 16) / 2) - 4;
                txtDMSLong.Left = txtDMSLat.Left + txtDMSLat.Width + 8;
                txtDMSLong.Width = txtDMSLat.Width;
                txtNote.Width = W;
                txtNote.Height = Math.Min(inputPanel.VisibleDesktop.Height, pnlTNotes.Height);
                txtDecrypted.Width = W - 16;
                txtEncrypted.Width = W - 16;
                // The label goes at the middle of the usable height, with the decrypted box above
                // it and the encrypted box below. With 180 visible, Top = 86 + 4 = 90 and the
                // decrypted height is 62.
                lblEncrypted.Top = ((Math.Min(inputPanel.VisibleDesktop.Height, pnlTEncrypt.Height) - 8) / 2) + 4;
                txtDecrypted.Height = lblEncrypted.Top - 28;
                txtEncrypted.Height = txtDecrypted.Height;
                txtEncrypted.Top = lblEncrypted.Top + lblEncrypted.Height;
			} catch(Exception ex) {MapController.ShowError(ex, "Error setting control sizes.");}
		}

		/// <summary>
		/// Image indexes 0 to 4 follow the button order. tbMain_ButtonClick passes a button's
		/// ImageIndex to SetPanel, so these indexes also act as panel numbers.
		/// </summary>
		private void ButtonImages()
		{
			ImageList list = new ImageList();
			tbMain.ImageList = list;
			list.Images.Add(GetIcon("LocationButton"));
			list.Images.Add(GetIcon("CachesButton"));
			list.Images.Add(GetIcon("CacheButton"));
			list.Images.Add(GetIcon("GPSButton"));
			list.Images.Add(GetIcon("ToolsButton"));
			tbMain.Buttons[0].ImageIndex = 0;
			tbMain.Buttons[1].ImageIndex = 1;
			tbMain.Buttons[2].ImageIndex = 2;
			tbMain.Buttons[3].ImageIndex = 3;
			tbMain.Buttons[4].ImageIndex = 4;
		}

		/// <summary>
		/// The name must match an embedded resource called Smache.Images.&lt;name&gt;.ico in this
		/// assembly.
		/// </summary>
		private Icon GetIcon(string name)
		{
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
			Stream st = asm.GetManifestResourceStream("Smache.Images." + name + ".ico");
			return new Icon(st);
		}

		/// <summary>
		/// ControlSizes comes first, so pbMap's width and height are already final when they are
		/// copied to GpsListener. The listener is reset before its scale and home are set, and home
		/// is passed Y first, then X.
		/// </summary>
		private void ControlSetup()
		{
			ControlSizes();
			ButtonImages();
			ResetDetailText();
			MapSettings();
			MapController.GpsListener.Reset();
			MapController.GpsListener.Scale = MapController.Setts.MapScale;
			MapController.GpsListener.SetHome(MapController.Setts.Home.Y, MapController.Setts.Home.X);
			MapController.GpsListener.MapWidth = pbMap.Width;
			MapController.GpsListener.MapHeight = pbMap.Height;

			lvCaches.Font = cmbField.Font;
			lvLocations.Font = cmbField.Font;
			lvWaypoints.Font = cmbField.Font;

            SetFilters(FilterTypes.TextNormal, null, null, null);

            nudWaypointCnt.Value = MapController.Setts.WPtCnt;
            nudTrackInterval.Value = MapController.Setts.TrackInterval;
            picWaypointDivider.BackColor = Color.Black;

            pbMap.MouseUp += new System.Windows.Forms.MouseEventHandler(pbMap_MouseUp);

            // A MetricMapUnits of 0 labels the distance columns in miles; any other value gives
            // kilometers.
            if (MapController.Setts.MetricMapUnits == 0)
            {
                clmCachesDistance.Text = "Miles";
                clmWaypointsLength.Text = "Miles";
            }
            else
            {
                clmCachesDistance.Text = "Kilometers";
                clmWaypointsLength.Text = "Kilometers";
            }

            // GPS always starts switched off, so mnuImport can be enabled when the menu opens.
            MapController.GPSOn = false;			
		}
	
		/// <summary>
		/// The location list is built first, and World is then created from the recent file, caches
		/// and cache map. World's bounds span the full range of -90 to 90 in Y and -180 to 180 in
		/// X.
		/// </summary>
		private void CreateWorldMap()
		{
			MapController.sLocations = new SDS.Locations(MapController.LocationFile, MapController.RecentFile);
			MapController.World = new SDS.LocationX(MapController.RecentFile, MapController.sCaches, MapController.sCacheMap);
			MapController.World.Name = "Total Caches";
			MapController.World.MinY = -90;
			MapController.World.MaxY = 90;
			MapController.World.MinX = -180;
			MapController.World.MaxX = 180;
		}

		private void EnableInputPanel(object sender, System.EventArgs e)
		{
			// Any exception from switching the input panel is ignored.
			try{inputPanel.Enabled = true;}catch{}
		}

		private void DisableInputPanel(object sender, System.EventArgs e)
		{
			try{inputPanel.Enabled = false;}catch{}
		}

        /// <summary>
        /// Recomputes the keyboard-dependent heights from ControlSizes each time the input panel is
        /// shown or hidden. Errors are ignored.
        /// </summary>
        private void IP_EnabledChanged(object sender, System.EventArgs e)
        {
            try
            {
                txtTrackNote.Height = Math.Min(inputPanel.VisibleDesktop.Height - (txtTrackNote.Top + 4), pnlGPSNewTrack.Height - (txtTrackNote.Top + 8));
                txtWaypointNote.Height = Math.Min(inputPanel.VisibleDesktop.Height - (txtWaypointNote.Top + 4), pnlGPSNewWaypoint.Height - (txtWaypointNote.Top + 8));
                txtNote.Height = Math.Min(inputPanel.VisibleDesktop.Height, pnlTNotes.Height);
                lblEncrypted.Top = ((Math.Min(inputPanel.VisibleDesktop.Height, pnlTEncrypt.Height) - 8) / 2) + 4;
                txtDecrypted.Height = lblEncrypted.Top - 28;
                txtEncrypted.Height = txtDecrypted.Height;
                txtEncrypted.Top = lblEncrypted.Top + lblEncrypted.Height;
            }
            catch { }
        }

        private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The GPS is closed before the splash is stopped.
            if (MapController.GPSOn)
                GPSClose();

            if (SplashForm != null)
                StopSplash();
        }

		private void tbMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Clicks are ignored while EnableForImport has turned ImportEnabled off.
			if (!ImportEnabled) return;
			SetPanel(e.Button.ImageIndex);
		}

		/// <summary>
		/// Clears every button's pushed state and turns map drawing off, then sets only the chosen
		/// panel. For the GPS panel, gpsTab follows the first visible subpanel in the order
		/// checked, and drawing resumes only for navigation. An index outside 0 to 4 leaves
		/// everything unpushed and no panel moved.
		/// </summary>
		private void SetPanel(int ButtonIndex)
		{
			try{
				foreach (ToolBarButton b in tbMain.Buttons)
					b.Pushed = false;
				MapController.GpsListener.DrawMap = false;
				switch(ButtonIndex)
				{
					case 0:
						tbbLocations.Pushed = true;
						this.pnlLocations.BringToFront();
						gpsTab = GPSTabs.None;
						break;
					case 1:
						tbbCaches.Pushed = true;
						this.pnlCaches.BringToFront();
						gpsTab = GPSTabs.None;
						break;
					case 2:
						tbbDetails.Pushed = true;
						this.pnlDetails.BringToFront();
						gpsTab = GPSTabs.None;
						break;
					case 3:
						tbbGPS.Pushed = true;
						this.pnlGPS.BringToFront();
                        if (pnlGPSSignal.Visible) gpsTab = GPSTabs.Status;
                        else if (pnlGPSPosition.Visible) gpsTab = GPSTabs.Position;
                        else if (pnlGPSWPList.Visible) gpsTab = GPSTabs.List;
                        else if (pnlGPSNewWaypoint.Visible) gpsTab = GPSTabs.Waypoints;
                        else if (pnlGPSNewTrack.Visible) gpsTab = GPSTabs.Tracks;
                        else if (pnlGPSNavigation.Visible) 
                        {
                            gpsTab = GPSTabs.Navigation;
                            MapController.GpsListener.DrawMap = true;
                        }
						break;
					case 4:
						tbbTools.Pushed = true;
						this.pnlTools.BringToFront();
						gpsTab = GPSTabs.None;
						break;
				}
			}catch(Exception ex){MapController.ShowError(ex, "Error setting panel.");}
		}

		private void StartSplash()
		{
			SplashForm = new frmSplash(SplashStatus());
			// Application.Run runs a message loop for the splash and returns only when that form
			// closes.
			Application.Run(SplashForm);
		}

        private void UpdateSplash(string Message)
        {
            if (SplashForm != null) SplashForm.Message = Message;
        }

        /// <summary>
        /// EndSplash is sent through Invoke so it runs on the splash form's own thread, and any
        /// failure there is ignored. Setting SplashForm to null afterwards lets OnPaint and
        /// OnPaintBackground draw again.
        /// </summary>
        private void StopSplash() 
        { 
            if (SplashForm == null) return;
            try { SplashForm.Invoke(new EventHandler(SplashForm.EndSplash)); }
            catch { }
            SplashForm.Dispose();
            SplashForm = null;		
        }

		protected override void OnPaint(PaintEventArgs e)
		{
			// Painting is skipped while the splash exists, unless ForceDraw is set.
			if (SplashForm != null && !ForceDraw) return;
			base.OnPaint (e); 
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (SplashForm != null && !ForceDraw) return;
			base.OnPaintBackground (e); 
		}

        /// <summary>
        /// Sets Registered and returns -1, which StartSplash passes to the frmSplash constructor.
        /// Both branches return -1.
        /// </summary>
        private int SplashStatus()
        {
            try
            {
                Registered = true;
                return -1;
            }
            catch
            {
                Registered = false;
                return -1;
            }
        }

        /// <summary>
        /// Returns false only when every check passes. The last digit must equal the digit sum of
        /// the rest. Each five-character window of the converted string must match the digit at the
        /// same position after index 9. The first nine digits must fall within the given range. Any
        /// failure or exception returns true.
        /// </summary>
        private bool UseTimer(string s)
        {
            try
            {
                // The last character is treated as a check digit for everything before it.
                string a = s.Substring(0, s.Length - 1);
                string b = s.Substring(s.Length - 1, 1);
                if (CombineString(a) == int.Parse(b))
                {
                    string c = ConvertString(a);
                    // Digit i of d checks the window c[i..i+5), so c needs at least 14 characters
                    // or Substring throws into the catch.
                    string d = c.Substring(9);
                    for (int i = 0; i < 5; i++)
                    {
                        if (CombineString(c.Substring(i, 5)) != int.Parse(d.Substring(i, 1)))
                        {
                            return true;
                        }
                    }
                    int serial = int.Parse(c.Substring(0, 9));
                    if (serial >= 363636 && serial <= 999636364)
                    {
                        return false;
                    }
                }
            }
            catch { }
            return true;
        }

        /// <summary>
        /// Repeats the digit sum until one digit is left, for example "987" gives 24, then 6. In
        /// longer strings non-digits are skipped. An empty string or a single non-digit gives -1.
        /// </summary>
        private int CombineString(string s)
        {
            int ret = 0;
            if (s.Length == 0) return -1;
            else if (s.Length == 1)
            {
                try { return int.Parse(s); }
                catch { return -1; }
            }
            else
            {
                for (int i = 0; i < s.Length; i++)
                {
                    try
                    {
                        ret += int.Parse(s.Substring(i, 1));
                    }
                    catch { }
                }
                return CombineString(ret.ToString());
            }
        }

        /// <summary>
        /// Digits are copied as they are, and any other character becomes its character code minus
        /// 54, written in decimal. The output can therefore be longer than the input, for example
        /// 'A' (65) becomes "11".
        /// </summary>
        private string ConvertString(string s)
        {
            string ret = "";
            for (int i = 0; i < s.Length; i++)
            {
                string k = s.Substring(i, 1);
                try { ret += int.Parse(k).ToString(); }
                catch { ret += (k[0] - 54).ToString(); }
            }
            return ret;
        }

        /// <summary>
        /// Reads rKey in groups of four characters. Each output character is the three digits after
        /// the group's first character, minus 5, so a group "0070" gives 65, 'A'.
        /// </summary>
        private string DecodeKey()
        {
            char[] chars = new char[rKey.Length / 4];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = (char)(int.Parse(rKey.Substring((i * 4) + 1, 3)) - 5);
            }
            return new string(chars);
        }

        /// <summary>
        /// File layout: six random ints (24 bytes), then the 8-byte ticks at offset 24, then the
        /// int32 count at offset 32, then 60 random ints. A new file starts at 1. An existing
        /// file's count rises by at most one per calendar day and stops at 120. The method returns
        /// -1 if an error comes before the count is read.
        /// </summary>
        private int CountUp(string p)
        {
            FileStream fs = null;
            BinaryReader br;
            BinaryWriter bw;
            DateTime dt;
            int cnt = -1;
            try
            {
                if (!File.Exists(p))
                {
                    cnt = 1;
                    fs = SDS.sds.NewFile(p, FileMode.Create);
                    bw = new BinaryWriter(fs);
                    for (int i = 0; i < 6; i++)
                        bw.Write(MapController.GetRandomNumber(int.MinValue, int.MaxValue));
                    bw.Write(DateTime.Now.Ticks);
                    bw.Write(1);
                    for (int i = 0; i < 60; i++)
                        bw.Write(MapController.GetRandomNumber(int.MinValue, int.MaxValue));
                    bw.Flush();
                }
                else
                {
                    fs = SDS.sds.NewFile(p, FileMode.Open, FileAccess.ReadWrite);
                    br = new BinaryReader(fs);
                    bw = new BinaryWriter(fs);
                    fs.Seek(24, SeekOrigin.Begin);
                    long l = br.ReadInt64();
                    dt = new DateTime(l);
                    // The stored count is clamped to 120 even if the file holds a larger value.
                    cnt = Math.Min(120, br.ReadInt32());
                    if (dt.Date != DateTime.Now.Date && cnt < 120)
                    {
                        cnt++;
                        // Seeks back to offset 24 to overwrite the date and count in place,
                        // leaving the random padding unchanged.
                        fs.Seek(24, SeekOrigin.Begin);
                        bw.Write(DateTime.Now.Ticks);
                        bw.Write(cnt);
                        bw.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                // The stream is closed in finally on every path, including a failed create or
                // open.
                new SDS.CloseFile(fs, true);
            }
            return cnt;
        }

		/// <summary>
		/// Each item is wrapped in a SortWrapper for the chosen column and sorted by the column's
		/// alignment and direction. Checked items are remembered by text and restored after
		/// re-adding, so items sharing a text share their checked state. Asc is flipped so the next
		/// click on the column reverses the order.
		/// </summary>
		private void SortLV(int ClmID, ListView LView, ref bool Asc)
		{
			try
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				ColumnHeader clm = LView.Columns[ClmID];
				int c = LView.Items.Count;
				LView.BeginUpdate();
				ArrayList AL = new ArrayList();
				ArrayList strChecked = new ArrayList();
				for (int i = 0; i < c; i++)
				{
					if (LView.Items[i].Checked) strChecked.Add(LView.Items[i].Text);
					AL.Add(new SortWrapper(LView.Items[i], ClmID));
				}
				AL.Sort(0, AL.Count, new SortWrapper.SortComparer(Asc, clm.TextAlign));
				LView.Items.Clear();
				for (int i = 0; i < c; i++)
				{
					ListViewItem l = LView.Items.Add(((SortWrapper)AL[i]).LVI);
					if (strChecked.Contains(l.Text)) l.Checked = true;
				}
				Asc = !Asc;
			}
			catch(Exception ex){MapController.ShowError(ex, "Error sorting list.");}
			// These two calls are outside the try, so the cursor and list updating are restored
			// even after an error.
			System.Windows.Forms.Cursor.Current = Cursors.Default;
			LView.EndUpdate();
		}

		private void mnuMenu_Popup(object sender, System.EventArgs e)
		{
			// Import is offered only when GPS is off and the database is valid. The register item
			// is removed once Registered is set.
			mnuImport.Enabled = !MapController.GPSOn && MapController.Setts.ValidDB;
            if (Registered && mnuMenu.MenuItems.Contains(mnuRegister)) mnuMenu.MenuItems.Remove(mnuRegister);
		}

        private void EnableForImport(bool Enable)
        {
            // Disabling first switches to the Locations panel, then locks the menu, list, toolbar
            // and new-location button. ImportEnabled also blocks tbMain_ButtonClick.
            if (!Enable) SetPanel(0);
            mnuMenu.Enabled = Enable;
            lvLocations.Enabled = Enable;
            tbMain.Enabled = Enable;
            EnableButton(pbNewLocation, MapController.Imgs.NewLocation, Enable);
            ImportEnabled = Enable;
        }
    }
}
