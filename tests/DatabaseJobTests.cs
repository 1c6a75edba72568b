/*
 * Drives the program's database menus end to end through ProgramHost: each test makes a fresh
 * database, fills it by importing test data, then opens, cleans, activates or closes it and checks
 * the loaded collections and the main window's controls. Every dialog an action will raise is
 * queued with an Answer call before the Do that raises it, because Do fails when a queued answer
 * is left unused. Do also clears Messages, so each message assertion sees only the boxes of the
 * last action. The helpers below bundle these answer-then-act sequences.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Smache.Tests
{
	public class DatabaseJobTests
	{
		/// <summary>Counts of caches, logs, bugs, cache waypoints, waypoints and visits as loaded.</summary>
		static int[] Counts()
		{
			// The order matches the literal arrays the tests compare against: {2, 3, 1, 1, 1, 1}
			// means 2 caches, 3 logs, 1 bug, 1 cache waypoint, 1 waypoint and 1 visit.
			return new[] { MapController.sCaches.Count, MapController.sLogs.Count, MapController.sBugs.Count,
				MapController.sCacheWaypoints.Count, MapController.sWaypoints.Count, MapController.sVisits.Count };
		}

		/// <summary>Imports tests/Data/db-visit.vis (a Found visit of cache 1002) through Menu -> Import.</summary>
		static void ImportVisit()
		{
			ProgramHost.AnswerFile(ProgramHost.Data("db-visit.vis"));
			ProgramHost.AnswerMessage("OK");
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuImportVisits"));
			// Equality with a one-element array also proves that no other message box came up
			// during the import.
			Assert.Equal(new[] { "Import finished." }, ProgramHost.Messages);
		}

		/// <summary>
		/// Runs Menu -&gt; Compact DB, whose clean form gets chkDelete set to delete and is started
		/// with its own mnuClean. The message box that follows is answered OK, and its text stays
		/// in Messages for the caller to check.
		/// </summary>
		static void Clean(bool delete)
		{
			ProgramHost.AnswerForm<frmClean>(c =>
			{
				ProgramHost.Field<CheckBox>(c, "chkDelete").Checked = delete;
				ProgramHost.Click(c, "mnuClean");
			});
			ProgramHost.AnswerMessage("OK");
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuCompactDB"));
		}

		/// <summary>Selects a row of the Locations list (0 is Total Caches) and activates it.</summary>
		static void Activate(int row)
		{
			ProgramHost.Do(f =>
			{
				ProgramHost.Field<ListView>(f, "lvLocations").Items[row].Selected = true;
				ProgramHost.Click(f, "mnuActivate");
			});
		}

		/// <summary>Adds location "Bay" (20 miles round both caches) with the New Location button.</summary>
		static void NewLocation()
		{
			ProgramHost.AnswerForm<frmMap>(m =>
			{
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "Bay";
				ProgramHost.Field<TextBox>(m, "txtLat").Text = "27.55";
				ProgramHost.Field<TextBox>(m, "txtLong").Text = "-82.45";
				ProgramHost.Field<TextBox>(m, "txtDistance").Text = "20";
				ProgramHost.Field<ComboBox>(m, "cmbUnits").SelectedItem = "Miles";
				m.Close();
			});
			// The queued frmMap answer fills in and closes the form; CleanKeepsEveryRecord later
			// finds the new location at row 1 of the list.
			ProgramHost.Do(f => ProgramHost.Call(f, "pbNewLocation_MouseUp", null, null));
		}

		[Fact]
		public void OpenDatabaseLoadsTheChosenOneAndKeepsItForTheNextStart()
		{
			string first = ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			ProgramHost.NewDatabase();
			Assert.Equal(0, MapController.sCaches.Count);

			ProgramHost.AnswerFile(Path.Combine(first, "GCDB.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuOpenDB"));
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal(2, MapController.sCaches.Count);

			// Clearing DBPath and rereading the settings acts as a restart, so mnuCurrentDB must
			// report the path saved by the open, shown without the .smdb extension.
			ProgramHost.Do(f => { MapController.Setts.DBPath = ""; MapController.Setts.ReadSettings(); ProgramHost.Click(f, "mnuCurrentDB"); });
			Assert.Equal(new[] { first + "\\GCDB" }, ProgramHost.Messages);
		}

		[Fact]
		public void OpeningAMarkerWithNoDataFolderFailsAndCleanRefusesAfterTheNextStart()
		{
			ProgramHost.NewDatabase();
			string dir = Path.Combine(Path.GetTempPath(), "Smache Tests", Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			// Only the empty .smdb marker exists, with no data folder beside it, so opening it
			// must fail.
			File.WriteAllText(Path.Combine(dir, "Lost.smdb"), "");

			ProgramHost.AnswerFile(Path.Combine(dir, "Lost.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuOpenDB"));
			Assert.StartsWith("Error opening database.", Assert.Single(ProgramHost.Messages));
			Assert.False(ProgramHost.Field<MenuItem>(ProgramHost.Main, "mnuCacheViews").Enabled);

			// The failed choice is still remembered; on the next start no data folder is found.
			ProgramHost.Do(f => { MapController.Setts.ReadSettings(); ProgramHost.Click(f, "mnuCompactDB"); });
			Assert.Equal(new[] { "You must choose a database using 'Open Database' before cleaning." }, ProgramHost.Messages);
		}

		[Fact]
		public void CleanKeepsEveryRecord()
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			ImportVisit();
			NewLocation();
			Activate(0);
			ProgramHost.Do(f =>
			{
				ProgramHost.Field<ListView>(f, "lvCaches").Items[0].Selected = true;
				ProgramHost.Click(f, "mnuBookmark");
			});
			// The snapshot covers both imports, the new location and a bookmark, so the clean has
			// a record of each kind it could lose.
			int[] before = Counts();

			Clean(false);
			Assert.Equal(new[] { "Clean finished successfully." }, ProgramHost.Messages);
			Assert.Equal(new[] { 2, 3, 1, 1, 1, 1 }, before);
			Assert.Equal(before, Counts());
			// Row 1 is the Bay location, whose 20-mile radius takes in both imported caches; only
			// one of them was bookmarked.
			Activate(1);
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal("Bay", ProgramHost.Field<Label>(ProgramHost.Main, "lblLocationName").Text);
			Assert.Equal(2, ProgramHost.Field<ListView>(ProgramHost.Main, "lvCaches").Items.Count);
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuViewBookmarked"));
			Assert.Single(ProgramHost.Field<ListView>(ProgramHost.Main, "lvCaches").Items);
		}

		[Fact]
		public void CleanRemovesUnavailableCachesWithNoVisitsWhenAsked()
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));

			Clean(true);
			Assert.Equal(new[] { "Clean finished successfully." }, ProgramHost.Messages);
			Assert.True(MapController.sCaches.Contains(1001));
			Assert.False(MapController.sCaches.Contains(1002));
			// Cache 1002 goes while 1001 stays, and the remaining counts are checked as one row in
			// Counts order.
			Assert.Equal(new[] { 1, 2, 1, 0, 1, 0 }, Counts());
		}

		[Fact]
		public void CleanKeepsAnUnavailableCacheThatHasAVisit()
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			ImportVisit();

			Clean(true);
			Assert.True(MapController.sCaches.Contains(1002));
			// The imported visit of 1002 keeps that cache, so the counts equal those after a clean
			// without deletion.
			Assert.Equal(new[] { 2, 3, 1, 1, 1, 1 }, Counts());
		}

		[Fact]
		public void TotalCachesAfterOpenListsTheOpenedDatabasesCaches()
		{
			string first = ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			ProgramHost.NewDatabase();
			ProgramHost.AnswerFile(Path.Combine(first, "GCDB.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuOpenDB"));

			Activate(0);
			Assert.Empty(ProgramHost.Messages);
			// Row 0 makes World the current location, and it lists both caches of the reopened
			// database.
			Assert.Same(MapController.World, MapController.CurLoc);
			Assert.Equal(2, ProgramHost.Field<ListView>(ProgramHost.Main, "lvCaches").Items.Count);
		}

		[Fact]
		public void CloseCachesEmptiesTheLoadedSet()
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			Activate(0);
			Assert.Equal(2, MapController.CacheLoader.Count);

			ProgramHost.Do(f => ProgramHost.Click(f, "mnuCloseCaches"));
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal(0, MapController.CacheLoader.Count);
			Assert.Equal("0/0", ProgramHost.Field<Label>(ProgramHost.Main, "lblCacheCount").Text);
		}
	}
}
