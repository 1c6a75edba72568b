/*
 * Tests of the GPS-tab waypoint list that go through frmMain's menus, filter buttons and private
 * handlers. Select filters the list by name and selects the first row. Add enters a waypoint
 * through frmWaypoint. Names reads the list back in its shown order. Each test starts from a new
 * database, and tests that check persistence reopen the same file. Every action runs inside
 * ProgramHost.Do with the main form. Prompts and message texts are collected in
 * ProgramHost.Messages and compared at the end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SDS;
using Xunit;
using static Smache.Tests.ProgramHost;

namespace Smache.Tests
{
	/// <summary>The waypoint list on the GPS tab: its menu, sorting and filters.</summary>
	public class WaypointTests
	{
		/// <summary>
		/// These flags reach the private handlers and fields of frmMain, such as
		/// lvWaypoints_ColumnClick and WaypointsAsc.
		/// </summary>
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>Lists the waypoints whose name holds the text and selects the first, as a tap on it does.</summary>
		static WaypointX Select(frmMain f, string name)
		{
			Tap(f, "pbWPList");
			ProgramHost.Field<ComboBox>(f, "cmbWPField").SelectedItem = "Name";
			ProgramHost.Field<TextBox>(f, "txtWPValue").Text = name;
			Tap(f, "pbWPFilter");
			ListView list = ProgramHost.Field<ListView>(f, "lvWaypoints");
			// Mono lists no selection before the list has its window.
			list.Handle.ToString();
			// Throws if the name filter matched nothing, since Items[0] is then missing.
			list.Items[0].Selected = true;
			// Each row's text is the waypoint's index into MapController.sWaypoints.
			return (WaypointX)MapController.sWaypoints[int.Parse(list.Items[0].Text)];
		}

		/// <summary>
		/// Answers the file dialog with the same path and opens it, so later checks read what was
		/// saved to disk.
		/// </summary>
		static void Reopen(string dir)
		{
			ProgramHost.AnswerFile(Path.Combine(dir, "GCDB.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuOpenDB"));
		}

		[Fact]
		public void WaypointIsViewedEditedAndTheEditReadBack()
		{
			string dir = ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			ProgramHost.Do(f =>
			{
				MapController.Setts.LatLongFormat = STool.Settings.LatLongFormats.DD;
				Select(f, "HOME");
				ProgramHost.Click(f, "mnuWaypointView");
			});
			// Assert.Single also fails if the view raised more than one message.
			Assert.StartsWith("Name: HOME (Residence)\nType: Waypoint\n", Assert.Single(ProgramHost.Messages));

			ProgramHost.AnswerForm<frmWaypoint>(x =>
			{
				ProgramHost.Field<TextBox>(x, "txtName").Text = "Home2";
				ProgramHost.Field<TextBox>(x, "txtLatitude").Text = "45.25";
				x.Close();
			});
			// The edit form's answer above fills the boxes and closes it. pbWPClear then removes
			// the name filter, leaving the list whole for the next step.
			ProgramHost.Do(f => { Select(f, "HOME"); ProgramHost.Click(f, "mnuWaypointEdit"); Tap(f, "pbWPClear"); });
			Assert.Empty(ProgramHost.Messages);

			Reopen(dir);
			Assert.Null(Named("HOME (Residence)"));
			// The edited latitude is read back as Position.Y.
			Assert.Equal(45.25, Named("Home2").Waypoint.Position.Y);
		}

		[Fact]
		public void CheckedWaypointIsDeletedFromTheListMenuAndStaysGone()
		{
			string dir = ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			// The Yes answer is given to the delete prompt, and its text is still recorded, as the
			// later assertion expects.
			ProgramHost.AnswerMessage("Yes");
			ProgramHost.Do(f =>
			{
				// The row is checked, not only selected, because delete removes checked waypoints
				// only.
				Select(f, "HOME").Waypoint.LVI.Checked = true;
				ProgramHost.Click(f, "mnuWaypointDelete");
				Tap(f, "pbWPClear");
			});
			Assert.Equal("Permanently delete 1 waypoints?", Assert.Single(ProgramHost.Messages));
			Assert.Null(Named("HOME (Residence)"));

			Reopen(dir);
			Assert.Null(Named("HOME (Residence)"));
			Assert.Empty(ProgramHost.Messages);
		}

		[Fact]
		public void DeleteWithNothingCheckedAndANonNumericDistanceChangeNothing()
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			// The count starts at -1, so a lambda that never set it cannot pass as 1.
			int listed = -1;
			ProgramHost.Do(f =>
			{
				Select(f, "HOME");
				// With nothing checked this only reports the first expected message.
				ProgramHost.Click(f, "mnuWaypointDelete");
				ProgramHost.Field<ComboBox>(f, "cmbWPField").SelectedItem = "Distance";
				ProgramHost.Field<TextBox>(f, "txtWPValue").Text = "far";
				Tap(f, "pbWPFilter");
				listed = ProgramHost.Field<ListView>(f, "lvWaypoints").Items.Count;
				Tap(f, "pbWPClear");
			});
			Assert.Equal(new[] { "No waypoints have been checked.  This function removes checked waypoints only.",
				"You must give a numeric distance filter value." }, ProgramHost.Messages);
			// The rejected distance filter leaves the earlier name filter in place, so the list
			// still shows the single HOME row.
			Assert.Equal(1, listed);
			Assert.NotNull(Named("HOME (Residence)"));
		}

		[Fact]
		public void WaypointLatLongIsCopiedAndItBecomesHome()
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			string copied = null;
			WaypointX home = null;
			ProgramHost.Do(f =>
			{
				MapController.Setts.LatLongFormat = STool.Settings.LatLongFormats.DD;
				home = Select(f, "HOME");
				ProgramHost.Click(f, "mnuWaypointCopy");
				copied = Clipboard.GetText();
				ProgramHost.Click(f, "mnuWaypointCenter");
				Tap(f, "pbWPClear");
			});
			Assert.Empty(ProgramHost.Messages);
			// In DD format the copied text is the latitude (Y), then a comma and space, then the
			// longitude (X).
			Assert.Equal(home.Waypoint.Position.Y + ", " + home.Waypoint.Position.X, copied);
			Assert.Equal(home.Waypoint.Position.Y, MapController.Setts.Home.Y);
			Assert.Equal(home.Waypoint.Position.X, MapController.Setts.Home.X);
			Assert.Equal(0, home.Waypoint.Distance(MapController.Setts.Home));
		}

		/// <summary>Adds a waypoint through frmWaypoint (New from X/Y) and returns it.</summary>
		static WaypointX Add(string name, string lat, string lon)
		{
			ProgramHost.AnswerForm<frmWaypoint>(x =>
			{
				ProgramHost.Field<TextBox>(x, "txtName").Text = name;
				ProgramHost.Field<TextBox>(x, "txtLatitude").Text = lat;
				ProgramHost.Field<TextBox>(x, "txtLongitude").Text = lon;
				x.Close();
			});
			// pbNewFromXY opens frmWaypoint, and the answer registered above fills and closes it.
			ProgramHost.Do(f => Tap(f, "pbNewFromXY"));
			return Named(name);
		}

		/// <summary>
		/// Joins the names in list order, each followed by ';'. For Alpha and Bravo this gives
		/// "Alpha;Bravo;".
		/// </summary>
		static string Names(ListView list)
		{
			string s = "";
			foreach (ListViewItem i in list.Items)
				s += MapController.sWaypoints[int.Parse(i.Text)].Waypoint.Name + ";";
			return s;
		}

		[Fact]
		public void WaypointListSortsByNameBothWaysAndFiltersByDistanceFromHome()
		{
			ProgramHost.NewDatabase();
			Add("Bravo", "48.5", "11.5");
			WaypointX alpha = Add("Alpha", "48.51", "11.5");
			Add("Charlie", "10", "10");
			string up = null, down = null, near = null;
			ProgramHost.Do(f =>
			{
				ListView list = ProgramHost.Field<ListView>(f, "lvWaypoints");
				Tap(f, "pbWPList");
				Tap(f, "pbWPClear");
				int name = list.Columns.IndexOf(ProgramHost.Field<ColumnHeader>(f, "clmWaypointsName"));
				// With WaypointsAsc set to true, the first click sorts ascending and the second
				// reverses it, as the asserts expect.
				typeof(frmMain).GetField("WaypointsAsc", All).SetValue(f, true);
				typeof(frmMain).GetMethod("lvWaypoints_ColumnClick", All).Invoke(f, new object[] { list, new ColumnClickEventArgs(name) });
				up = Names(list);
				typeof(frmMain).GetMethod("lvWaypoints_ColumnClick", All).Invoke(f, new object[] { list, new ColumnClickEventArgs(name) });
				down = Names(list);

				// Non-metric units make the filter value 1 read as one mile. Alpha and Bravo are
				// 0.01 degree of latitude apart, about 0.69 miles, while Charlie is far away.
				MapController.Setts.MetricMapUnits = 0;
				MapController.Setts.Home = alpha.Waypoint.Position;
				ProgramHost.Field<ComboBox>(f, "cmbWPField").SelectedItem = "Distance";
				ProgramHost.Field<ComboBox>(f, "cmbWPOperator").SelectedItem = "<";
				ProgramHost.Field<TextBox>(f, "txtWPValue").Text = "1";
				Tap(f, "pbWPFilter");
				near = Names(list);
				Tap(f, "pbWPClear");
			});
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal("Alpha;Bravo;Charlie;", up);
			Assert.Equal("Charlie;Bravo;Alpha;", down);
			// Splitting "Alpha;Bravo;" gives three parts, one of them the empty tail, so
			// subtracting 1 counts two names.
			Assert.Equal(2, near.Split(';').Length - 1);
			Assert.DoesNotContain("Charlie", near);
		}

		[Fact]
		public void DestinationOnTheMapGetsDistanceAndArrowFromTheGpsFix()
		{
			ProgramHost.NewDatabase();
			Add("Dest", "48.1273", "11.516667");
			using (GpsFeed gps = new GpsFeed())
			{
				Image before = null;
				PictureBox arrow = null;
				ProgramHost.Do(f =>
				{
					MapController.Setts.GPSPortName = gps.Port;
					MapController.Setts.MetricMapUnits = 0;
					Select(f, "Dest");
					// The popup handler runs first, so the menu item reflects whether the waypoint
					// is already on the map.
					typeof(frmMain).GetMethod("cmnuWP_Popup", All).Invoke(f, new object[] { null, EventArgs.Empty });
					ProgramHost.Click(f, "mnuWaypointAddToMap");
					Tap(f, "pbNavigation");
					arrow = ProgramHost.Field<PictureBox>(f, "pbDirectional");
					before = arrow.Image;
					ProgramHost.Field<ComboBox>(f, "cmbDistanceTo").SelectedItem = "Dest";
					Tap(f, "pbGPS");
				});
				Assert.Empty(ProgramHost.Messages);
				string distance = null;
				// The label is polled every 200 ms for up to 20 seconds until the GPS fix updates
				// it.
				DateTime end = DateTime.Now.AddSeconds(20);
				// before the fix the distance is taken from Home
				while (distance != "0.69 mi" && DateTime.Now < end)
				{
					System.Threading.Thread.Sleep(200);
					ProgramHost.Do(f => distance = ProgramHost.Field<Label>(f, "lblDistanceTo").Text);
				}
				// 0.01 degree of latitude north of the fix is 0.69 miles
				Assert.Equal("0.69 mi", distance);
				Assert.NotNull(arrow.Image);
				Assert.NotSame(before, arrow.Image);
				// heading 84.4 puts north on the left, and the destination needle's disc is drawn there
				Color needle = ProgramHost.Field<Color>(MapController.Direct, "DColor"), left = Color.Empty, right = Color.Empty;
				ProgramHost.Do(f => { left = ((Bitmap)arrow.Image).GetPixel(5, 31); right = ((Bitmap)arrow.Image).GetPixel(61, 35); });
				Assert.Equal(needle.ToArgb(), left.ToArgb());
				Assert.NotEqual(needle.ToArgb(), right.ToArgb());
				// The second pbGPS tap comes before the feed is disposed at the end of the using
				// block.
				ProgramHost.Do(f => { Tap(f, "pbGPS"); Tap(f, "pbWPClear"); });
				Assert.Empty(ProgramHost.Messages);
			}
		}

		[Fact]
		public void MapMenuItemAddsThenRemovesTheWaypointAndItsDestinationEntry()
		{
			ProgramHost.NewDatabase();
			Add("Pin", "10", "10");
			string first = null, second = null;
			int listed = -1, left = -1;
			ProgramHost.Do(f =>
			{
				ComboBox to = ProgramHost.Field<ComboBox>(f, "cmbDistanceTo");
				MethodInfo popup = typeof(frmMain).GetMethod("cmnuWP_Popup", All);
				Select(f, "Pin");
				popup.Invoke(f, new object[] { null, EventArgs.Empty });
				first = ProgramHost.Field<MenuItem>(f, "mnuWaypointAddToMap").Text;
				ProgramHost.Click(f, "mnuWaypointAddToMap");
				listed = to.Items.Count;
				popup.Invoke(f, new object[] { null, EventArgs.Empty });
				second = ProgramHost.Field<MenuItem>(f, "mnuWaypointAddToMap").Text;
				ProgramHost.Click(f, "mnuWaypointAddToMap");
				left = to.Items.Count;
				Tap(f, "pbWPClear");
			});
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal("Add to Map", first);
			Assert.Equal("Remove from Map", second);
			// The destination box held one entry before Pin was added, so it goes from 2 entries
			// back down to 1.
			Assert.Equal(2, listed);
			Assert.Equal(1, left);
			// MapWaypoints is keyed by the waypoint's ID as a string.
			Assert.False(MapController.MapWaypoints.ContainsKey(Named("Pin").ID.ToString()));
		}
	}
}
