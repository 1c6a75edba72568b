/*
 * Drives the main form through ProgramHost to test the map panel, the Tools tab's distance,
 * conversion and hint boxes, the clipboard menus, Settings and the About and Help menus. UI steps
 * run inside ProgramHost.Do. Private handlers are invoked by name through Call or Click, and
 * private controls are read with Field. Replies to message boxes and dialogs are queued with
 * AnswerMessage or AnswerForm before the step that shows them, and shown texts are read from
 * ProgramHost.Messages. Map and settings state live in static MapController members shared by all
 * tests, so tests clear the map waypoints or write the old settings back when they finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static Smache.Tests.ProgramHost;

namespace Smache.Tests
{
	/// <summary>Map of the GPS navigation panel, the Tools tab, Settings and the About/Help menu.</summary>
	public class ToolsTests
	{
		/// <summary>
		/// A single left click at (0, 0), passed to MouseUp handlers where the click position plays
		/// no part in the test.
		/// </summary>
		static readonly MouseEventArgs Tap = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);

		static void TapAt(frmMain f, string pictureBox, int x, int y)
		{
			// Picture-box buttons act on MouseUp, so a tap is a direct call to the private handler
			// named after the box, with the given pixel coordinates.
			Call(f, pictureBox + "_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		/// <summary>Centres the map on a point, with follow off, and taps the centre.</summary>
		static void TapCentre(frmMain f, double lat, double lon)
		{
			// Follow is turned off first so the centre set here is the one the tap is measured
			// against.
			MapController.GpsListener.FollowPosition = false;
			MapController.GpsListener.LatCenter = lat;
			MapController.GpsListener.LongCenter = lon;
			PictureBox map = ProgramHost.Field<PictureBox>(f, "pbMap");
			// Half the width and height is the pixel where the centre coordinate lies, so the tap
			// lands on whatever sits at lat, lon.
			TapAt(f, "pbMap", map.Width / 2, map.Height / 2);
		}

		static void CheckAll(ListView lv)
		{
			// The Add to map handlers act on the checked rows.
			foreach (ListViewItem i in lv.Items) i.Checked = true;
		}

		[Fact]
		public void MapTakesCachesAndWaypointsAndItsMenuActsOnTheTappedItem()
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			// Two replies queued in order, one each for the cache and waypoint confirmations
			// checked below.
			ProgramHost.AnswerMessage("Yes");
			ProgramHost.AnswerMessage("Yes");
			ProgramHost.Do(f =>
			{
				// SelMapName is private, so reflection sets it to "Total Caches" before
				// mnuActivate runs.
				typeof(frmMain).GetField("SelMapName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, "Total Caches");
				ProgramHost.Click(f, "mnuActivate");
				CheckAll(ProgramHost.Field<ListView>(f, "lvCaches"));
				Call(f, "pbAddToMap_MouseUp", null, Tap);
				CheckAll(ProgramHost.Field<ListView>(f, "lvWaypoints"));
				Call(f, "pbWPAddToMap_MouseUp", null, Tap);
			});
			Assert.Equal(new[] { "Add 2 caches to the map?", "Add 1 waypoints to the map?" }, ProgramHost.Messages);
			// Caches under their negated IDs, the cache waypoint linked to its cache, the plain waypoint.
			Assert.Equal(4, MapController.MapWaypoints.Count);
			// The key "-1002" is cache 1002's negated ID, and that entry is drawn with the Cache
			// type.
			Assert.Equal(SDS.Waypoints.DrawTypes.Cache, ((SDS.WaypointX)MapController.MapWaypoints["-1002"]).Waypoint.DrawType);
			Assert.Contains(System.Linq.Enumerable.Cast<object>(MapController.MapWaypoints.Values), w => ((SDS.WaypointX)w).Waypoint.RelatedCache == 1002);

			ProgramHost.Do(f =>
			{
				// A tap at 27.6, -82.4 must find cache 1002, which shows as a popup ID of -1002.
				TapCentre(f, 27.6, -82.4);
				Assert.Equal(-1002, MapController.GpsListener.PopupID);
				// Raising the popup event with a cache under the tap enables Details.
				Call(f, "cmnuMap_Popup", null, EventArgs.Empty);
				Assert.True(ProgramHost.Field<MenuItem>(f, "mnuDetails").Enabled);
				// Locate selects the tapped cache's row in the caches list.
				ProgramHost.Click(f, "mnuLocate");
				Assert.Equal("1002", ProgramHost.Field<ListView>(f, "lvCaches").SelectedItems[0].Text);
				// Remove takes the cache out of the map together with the waypoint linked to it.
				ProgramHost.Click(f, "mnuRemove");
			});
			// The cache went with its own waypoint.
			Assert.Equal(2, MapController.MapWaypoints.Count);
			Assert.DoesNotContain(System.Linq.Enumerable.Cast<object>(MapController.MapWaypoints.Values), w => ((SDS.WaypointX)w).Waypoint.RelatedCache == 1002);

			// sWaypoints counts the stored waypoints, and converting the mark must add exactly
			// one.
			int stored = MapController.sWaypoints.Count;
			ProgramHost.Do(f =>
			{
				// The new mark is at the last position the receiver gave.
				MapController.GpsListener.GPSData_NewPosition(10, 10, 0, 0, DateTime.Now);
				// Position.Y is the latitude and X the longitude, so the centre tap that follows
				// lands on the new mark.
				Call(f, "pbNewMark_MouseUp", null, Tap);
				TapCentre(f, MapController.GpsListener.Position.Y, MapController.GpsListener.Position.X);
				Assert.Equal(SDS.Waypoints.DrawTypes.Mark, MapController.GpsListener.PopupDrawType);
				ProgramHost.Click(f, "mnuConvertToWpt");
			});
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal(stored + 1, MapController.sWaypoints.Count);

			// Remove All asks for confirmation first, and that question is answered Yes.
			ProgramHost.AnswerMessage("Yes");
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuRemoveAll"));
			Assert.Empty(MapController.MapWaypoints);
		}

		[Fact]
		public void AMarkIsDrawnWhereATapWithinFourPixelsFindsIt()
		{
			ProgramHost.NewDatabase();
			ProgramHost.Do(f =>
			{
				MapController.MapWaypoints.Clear();
				MapController.GpsListener.KillPopup();
				// Scale 20 with an empty map and no popup, so only the point added next can be
				// found.
				MapController.GpsListener.Scale = 20;
				STool.stool.DoublePoint p = new STool.stool.DoublePoint();
				p.X = -82.5; p.Y = 27.5;
				// DoublePoint carries the longitude in X and the latitude in Y.
				MapController.AddToMap(p);
				PictureBox map = ProgramHost.Field<PictureBox>(f, "pbMap");
				MapController.GpsListener.LatCenter = 27.5;
				MapController.GpsListener.LongCenter = -82.5;
				// The point sits at the centre pixel: 6 pixels off returns 0 (nothing found),
				// while 3 pixels off returns its ID.
				Assert.Equal(0, MapController.GpsListener.GetFeature(map.Width / 2 + 6, map.Height / 2));
				Assert.NotEqual(0, MapController.GpsListener.GetFeature(map.Width / 2 + 3, map.Height / 2));
				MapController.GpsListener.UpdateMap();
				System.Drawing.Bitmap bmp = MapController.GpsListener.MapBMP;
				// Its symbol is drawn where the tap finds it, on the map's background.
				Assert.NotEqual(bmp.GetPixel(10, 10), bmp.GetPixel(map.Width / 2, map.Height / 2 + 1));
				MapController.MapWaypoints.Clear();
			});
		}

		[Fact]
		public void PanMovesASixthOfTheMapAndZoomStepsThePresets()
		{
			ProgramHost.Do(f =>
			{
				PictureBox pan = ProgramHost.Field<PictureBox>(f, "pbPan");
				PictureBox map = ProgramHost.Field<PictureBox>(f, "pbMap");
				// With MetricMapUnits 0 the scale is feet per pixel, so each expected shift is 20
				// feet times the pixels moved, divided by feet per degree.
				MapController.Setts.MetricMapUnits = 0;
				MapController.GpsListener.Scale = 20;
				MapController.GpsListener.LatCenter = 27.5;
				MapController.GpsListener.LongCenter = -82.5;
				double feetPerLat = STool.stool.LatLongDist(27.5, -82.5, 28.5, -82.5, STool.stool.DistanceUnits.Feet);

				// The top edge of the pan pad moves the map north by Height / 6 pixels, using
				// integer division. For a 240-pixel map that is 40 pixels, or 800 feet, divided by
				// the feet in one degree of latitude.
				TapAt(f, "pbPan", pan.Width / 2, 1);
				Assert.False(MapController.GpsListener.FollowPosition);
				Assert.Equal(27.5 + 20.0 * (map.Height / 6) / feetPerLat, ProgramHost.Field<double>(MapController.GpsListener, "vLatCenter"), 9);
				double lat = ProgramHost.Field<double>(MapController.GpsListener, "vLatCenter");
				// Feet per degree of longitude is measured at the new latitude, because a degree
				// of longitude shrinks away from the equator.
				double feetPerLong = STool.stool.LatLongDist(lat, -82.5, lat, -81.5, STool.stool.DistanceUnits.Feet);
				// The right edge pans east by a sixth of the width.
				TapAt(f, "pbPan", pan.Width - 1, pan.Height / 2);
				Assert.Equal(-82.5 + 20.0 * (map.Width / 6) / feetPerLong, ProgramHost.Field<double>(MapController.GpsListener, "vLongCenter"), 9);

				MapController.GpsListener.AutoZoom = true;
				// Zooming in from 20 lands on the 10 preset and turns auto zoom off. Two steps out
				// from 10 then reach 26.4.
				TapAt(f, "pbZoomIn", 0, 0);
				Assert.Equal(10, MapController.GpsListener.Scale);
				Assert.False(MapController.GpsListener.AutoZoom);
				TapAt(f, "pbZoomOut", 0, 0);
				TapAt(f, "pbZoomOut", 0, 0);
				Assert.Equal(26.4, MapController.GpsListener.Scale);
			});
			Assert.Empty(ProgramHost.Messages);
		}

		[Fact]
		public void WithAFixTheMapFollowsThePositionAndAutoZoomsToTheDestination()
		{
			ProgramHost.NewDatabase();
			double[] scales = new double[3];
			double centre = 0;
			ProgramHost.Do(f =>
			{
				GPSInfo g = MapController.GpsListener;
				MapController.MapWaypoints.Clear();
				g.KillPopup();
				MapController.Setts.MetricMapUnits = 0;
				g.Scale = 20;
				STool.stool.DoublePoint p = new STool.stool.DoublePoint();
				p.X = -82.5; p.Y = 28.5;
				MapController.AddToMap(p);
				g.GPSData_NewPosition(27.5, -82.5, 0, 0, DateTime.Now);
				// The fix status is set so the map acts on the position, and the finally block
				// puts NoFix and the first combo entry back.
				g.GPSData_NewStatus(1, 1, 1, 6, GPSData.GPSStatusTypes.ThreeDFix);
				try
				{
					// These toggles are tapped only when they are off, because each tap flips
					// them, as the later auto-zoom tap shows.
					if (!g.AutoZoom) TapAt(f, "pbAutoZoom", 0, 0);
					if (!g.ShowLabels) TapAt(f, "pbLabel", 0, 0);
					// The combo is filled before a choice is made, and index 1 is taken as the
					// point added above.
					f.ListDistanceComboItems();
					// Choosing a destination shows it and stops following; follow is turned back on.
					ProgramHost.Field<ComboBox>(f, "cmbDistanceTo").SelectedIndex = 1;
					Assert.False(g.FollowPosition);
					TapAt(f, "pbFollowPos", 0, 0);
					// A destination a degree away is beyond the map: each frame zooms out a step.
					g.Scale = 20;
					g.UpdateMap();
					scales[0] = g.Scale;
					// The centre stays at 27.5, the receiver's position, which shows that
					// following is back on.
					centre = ProgramHost.Field<double>(g, "vLatCenter");
					// One at the position is well inside: zoom in.
					g.GPSData_NewPosition(28.5, -82.5, 0, 0, DateTime.Now);
					g.UpdateMap();
					scales[1] = g.Scale;
					// With auto zoom off, another frame leaves the scale where it is.
					TapAt(f, "pbAutoZoom", 0, 0);
					g.UpdateMap();
					scales[2] = g.Scale;
				}
				finally
				{
					g.GPSData_NewStatus(0, 0, 0, 0, GPSData.GPSStatusTypes.NoFix);
					ProgramHost.Field<ComboBox>(f, "cmbDistanceTo").SelectedIndex = 0;
					MapController.MapWaypoints.Clear();
				}
			});
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal(27.5, centre);
			// The scale is 26.4 one step out from 20, then 20 one step back in, then still 20 once
			// auto zoom is off.
			Assert.Equal(new[] { 26.4, 20, 20 }, scales);
		}

		[Fact]
		public void DistanceIsCalculatedInTheChosenUnit()
		{
			string shown = null, noUnit = null, bad = null;
			ProgramHost.Do(f =>
			{
				ProgramHost.Field<TextBox>(f, "txtLat1").Text = "27.5";
				ProgramHost.Field<TextBox>(f, "txtLong1").Text = "-82.5";
				ProgramHost.Field<TextBox>(f, "txtLat2").Text = "27.6";
				ProgramHost.Field<TextBox>(f, "txtLong2").Text = "-82.4";
				ComboBox units = ProgramHost.Field<ComboBox>(f, "cmbUnits");
				Label result = ProgramHost.Field<Label>(f, "lblLatLongDistance");
				units.Text = "Meters";
				// pbCalculate_MouseUp is public, so it is called without reflection.
				f.pbCalculate_MouseUp(null, Tap);
				shown = result.Text;
				// An empty unit shows a message instead of a result.
				units.Text = "";
				f.pbCalculate_MouseUp(null, Tap);
				noUnit = ProgramHost.Messages.Count == 1 ? ProgramHost.Messages[0] : null;
				units.Text = "Feet";
				// A latitude that does not parse leaves the label showing NaN.
				ProgramHost.Field<TextBox>(f, "txtLat2").Text = "north";
				f.pbCalculate_MouseUp(null, Tap);
				bad = result.Text;
			});
			// The "#,###.##" format gives thousands separators and at most two decimals.
			Assert.Equal(STool.stool.LatLongDist(27.5, -82.5, 27.6, -82.4, STool.stool.DistanceUnits.Meters).ToString("#,###.##"), shown);
			Assert.Equal("Please specify an output unit.", noUnit);
			Assert.Equal("NaN", bad);
		}

		[Fact]
		public void ConversionRewritesTheOtherTwoFormatsOfTheEditedBox()
		{
			ProgramHost.Do(f =>
			{
				ProgramHost.Field<ToolBar>(f, "tbMain").Buttons[4].Pushed = true;
				// The toolbar button for panel 4 is pushed and its panel shown before the
				// conversion pad opens.
				Call(f, "SetPanel", 4);
				Call(f, "pbConversion_MouseUp", null, Tap);
				TextBox dm = ProgramHost.Field<TextBox>(f, "txtDMLat");
				// Focus marks the box being edited, and only the other two boxes are rewritten
				// from it.
				dm.Focus();
				dm.Text = STool.stool.DDtoDM(27.25, 4, true);
				// The DD box shows 5 decimals and the DMS box 2, both with marks.
				Assert.Equal(STool.stool.DMtoDD(dm.Text, 5, true), ProgramHost.Field<TextBox>(f, "txtDDLat").Text);
				Assert.Equal(STool.stool.DMtoDMS(dm.Text, 2, true), ProgramHost.Field<TextBox>(f, "txtDMSLat").Text);

				// Under one degree west or south the sign stands on the zero degrees
				TextBox dd = ProgramHost.Field<TextBox>(f, "txtDDLat");
				dd.Focus();
				dd.Text = "-0.5";
				Assert.Equal("-0° 30'", dm.Text);
				Assert.Equal("-0° 30' 0\"", ProgramHost.Field<TextBox>(f, "txtDMSLat").Text);
				dm.Focus();
				// The W prefix makes the value negative: 30.5 / 60 = 0.508333 shows as -0.50833 at
				// five decimals, and the half minute becomes 30 seconds.
				dm.Text = "W0° 30.5'";
				Assert.Equal("-0.50833°", dd.Text);
				Assert.Equal("-0° 30' 30\"", ProgramHost.Field<TextBox>(f, "txtDMSLat").Text);
			});
			Assert.Empty(ProgramHost.Messages);
		}

		[Fact]
		public void HintIsEncryptedAndDecryptedBothWays()
		{
			string enc = null, dec = null;
			ProgramHost.Do(f =>
			{
				// Typing into either box writes the other through the same 13-letter rotation.
				ProgramHost.Field<TextBox>(f, "txtDecrypted").Text = "Under the Rock";
				enc = ProgramHost.Field<TextBox>(f, "txtEncrypted").Text;
				ProgramHost.Field<TextBox>(f, "txtEncrypted").Text = "Oruvaq gur gerr";
				dec = ProgramHost.Field<TextBox>(f, "txtDecrypted").Text;
			});
			Assert.Equal("Haqre gur Ebpx", enc);
			Assert.Equal("Behind the tree", dec);
		}

		static void OpenMenu(TextBox box)
		{
			// ContextMenu's OnPopup is invoked by reflection, so the menu's enabling code runs
			// without the menu being shown.
			typeof(Menu).Assembly.GetType("System.Windows.Forms.ContextMenu").GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(box.ContextMenu, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void ClipboardMenusCutCopyPasteClearAndSelectAllInTheNotes()
		{
			string afterCut = null, afterPaste = null, afterClear = null;
			ProgramHost.Do(f =>
			{
				TextBox note = ProgramHost.Field<TextBox>(f, "txtNote");
				note.Text = "take a pen";
				OpenMenu(note);
				// Copy LL stays disabled in the notes box.
				Assert.False(ProgramHost.Field<MenuItem>(f, "mnuCopyLL").Enabled);
				// Select(5, 5) picks "a pen", and cutting it leaves "take ".
				note.Select(5, 5);
				ProgramHost.Click(f, "mnuCut");
				afterCut = note.Text;
				ProgramHost.Click(f, "mnuSelectAll");
				ProgramHost.Click(f, "mnuCopy");
				// With the caret at the end, Paste appends the copied "take ".
				note.Select(note.Text.Length, 0);
				ProgramHost.Click(f, "mnuPaste");
				afterPaste = note.Text;
				ProgramHost.Click(f, "mnuSelectAll");
				ProgramHost.Click(f, "mnuClear");
				afterClear = note.Text;
			});
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal("take ", afterCut);
			Assert.Equal("take take ", afterPaste);
			Assert.Equal("", afterClear);
		}

		[Fact]
		public void LatLongCopiedFromDistanceIsPastedIntoConversion()
		{
			ProgramHost.Do(f =>
			{
				ProgramHost.Field<TextBox>(f, "txtLat2").Text = "27.75";
				ProgramHost.Field<TextBox>(f, "txtLong2").Text = "-82.25";
				// In a distance box Copy LL is enabled and puts that point on the clipboard as
				// "lat, long".
				OpenMenu(ProgramHost.Field<TextBox>(f, "txtLong2"));
				Assert.True(ProgramHost.Field<MenuItem>(f, "mnuCopyLL").Enabled);
				ProgramHost.Click(f, "mnuCopyLL");
				OpenMenu(ProgramHost.Field<TextBox>(f, "txtDDLat"));
				// Pasting into the conversion's DD latitude fills both latitude and longitude, and
				// the DM and DMS boxes follow.
				ProgramHost.Click(f, "mnuPasteLL");
				Assert.Equal(STool.stool.DDtoDM(27.75, 4, true), ProgramHost.Field<TextBox>(f, "txtDMLat").Text);
				Assert.Equal(STool.stool.DDtoDMS(-82.25, 2, true), ProgramHost.Field<TextBox>(f, "txtDMSLong").Text);
				Assert.Equal("27.75, -82.25", Clipboard.GetText());
			});
			Assert.Empty(ProgramHost.Messages);
		}

		[Fact]
		public void SettingsOfEveryTabAreSavedAndReadBackOnTheNextStart()
		{
			ProgramHost.Start();
			STool.Settings st = MapController.Setts;
			// The old values are saved here so they can be written back at the end.
			int[] before = { st.DaysNew, st.ShowHint, st.WPtCnt, st.MetricMapUnits, st.BeepTrack, st.GPSBaudRate };
			string user = st.UserName, name = st.CacheGPX.Name;
			byte[] columns = st.CacheColumns;
			ProgramHost.AnswerForm<frmSettings>(s =>
			{
				ProgramHost.Field<TextBox>(s, "txtUserName").Text = "Tester";
				ProgramHost.Field<NumericUpDown>(s, "nudDaysNew").Value = 9;
				// Every column except Owner is checked, which the read-back confirms as 12 columns
				// without Owner.
				foreach (ListViewItem i in ProgramHost.Field<ListView>(s, "lvCaches").Items) i.Checked = i.Text != "Owner";
				ProgramHost.Field<CheckBox>(s, "chkShowHint").Checked = true;
				ProgramHost.Field<NumericUpDown>(s, "nudWptCnt").Value = 7;
				ProgramHost.Field<TextBox>(s, "txtCGPXName").Text = "%Name";
				ProgramHost.Field<ComboBox>(s, "cmbDistanceUnits").SelectedItem = "Metric";
				ProgramHost.Field<CheckBox>(s, "chkTrackSample").Checked = true;
				ProgramHost.Field<ComboBox>(s, "cmbBaudRate").SelectedItem = "9600";
				// An existing port with none chosen is refused, and the dialog stays open.
				ProgramHost.Field<RadioButton>(s, "radExisting").Checked = true;
				ProgramHost.Field<ComboBox>(s, "cmbPortName").SelectedIndex = -1;
				// Close is posted with BeginInvoke, so it runs after this callback has set every
				// field, and it meets the refused port.
				s.BeginInvoke(new MethodInvoker(s.Close));
			});
			// The second reply clears the existing-port choice, so this close goes through and the
			// settings are saved.
			ProgramHost.AnswerForm<frmSettings>(s =>
			{
				ProgramHost.Field<RadioButton>(s, "radExisting").Checked = false;
				s.Close();
			});
			// Both replies are queued before the menu opens the dialog.
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuSettings"));
			// Serial ports are listed from the device's driver keys; a machine with none says so.
			List<string> shown = ProgramHost.Messages;
			// The refused close gives the last message, and any messages before it come from
			// listing ports.
			Assert.StartsWith("Error reading new settings.", shown.Last());
			Assert.All(shown.Take(shown.Count - 1), m => Assert.StartsWith("Error reading ports.", m));

			ProgramHost.Do(f =>
			{
				// The fields are blanked first, so the read-back can only come from storage.
				st.UserName = ""; st.DaysNew = 0; st.ShowHint = 0; st.WPtCnt = 0; st.CacheGPX.Name = "";
				st.MetricMapUnits = 0; st.BeepTrack = 0; st.GPSBaudRate = 0; st.CacheColumns = null;
				st.ReadSettings();
			});
			// The checked boxes read back as 1, and Metric reads back as MetricMapUnits 1.
			Assert.Equal(new object[] { "Tester", 9, 1, 7, "%Name", 1, 1, 9600 },
				new object[] { st.UserName, st.DaysNew, st.ShowHint, st.WPtCnt, st.CacheGPX.Name, st.MetricMapUnits, st.BeepTrack, st.GPSBaudRate });
			Assert.Equal(12, st.CacheColumns.Length);
			Assert.DoesNotContain((byte)STool.Settings.CacheColumnHeadings.Owner, st.CacheColumns);
			// Put back what the other tests expect.
			ProgramHost.Do(f =>
			{
				st.UserName = user; st.DaysNew = before[0]; st.ShowHint = before[1]; st.WPtCnt = before[2]; st.CacheGPX.Name = name;
				st.MetricMapUnits = before[3]; st.BeepTrack = before[4]; st.GPSBaudRate = before[5]; st.CacheColumns = columns;
				// WriteSettings stores the restored values for later starts.
				st.WriteSettings();
			});
		}

		[Fact]
		public void AboutAndHelpShowTheirMessages()
		{
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuAbout"));
			// Assert.Single also requires exactly one message after each click.
			Assert.StartsWith("Smache version ", Assert.Single(ProgramHost.Messages));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuHelp"));
			Assert.StartsWith("Smache documentation", Assert.Single(ProgramHost.Messages));
		}
	}
}
