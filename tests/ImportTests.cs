/*
 * Drives the running program's import menus through ProgramHost and checks what lands in the
 * database. Each test starts a new database, queues answers for the dialogs the click will open,
 * then clicks the menu item inside Do. It reads the results back from the import summary form, the
 * cache Details text and the GPS waypoint list. Do clears Messages before it runs and throws if
 * any queued answer is left unused, so each test queues exactly the dialogs it expects, in the
 * order they open.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static Smache.Tests.ProgramHost;

namespace Smache.Tests
{
	public class ImportTests
	{
		/// <summary>Copies tests/Data files into a folder of their own and returns its path.</summary>
		static string Folder(params string[] names)
		{
			// A random folder name keeps each copy apart, so the folder import in the multi-file
			// test finds only the files copied for it.
			string dir = Path.Combine(Path.GetTempPath(), "Smache Tests", Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			foreach (string n in names) File.Copy(ProgramHost.Data(n), Path.Combine(dir, n));
			return dir;
		}

		/// <summary>Menu -> Import -> GPX of one file, returning the summary's text.</summary>
		static string ImportGpx(string name)
		{
			string text = null;
			// Drive only tries the answer at the head of the queue, so the file answer must be
			// queued before the results-form answer, in the order the dialogs open.
			ProgramHost.AnswerFile(Path.Combine(Folder(name), name));
			// The summary text is read before OK is clicked, while the results form is still open.
			ProgramHost.AnswerForm<frmImportResults>(r => { text = ProgramHost.Field<TextBox>(r, "txtResults").Text; ProgramHost.Click(r, "mnuOK"); });
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuImportGPX"));
			return text;
		}

		/// <summary>
		/// Activates a location row, views the cache with every Details section opened, and
		/// returns its header and Details text; listed gets the IDs the location lists.
		/// </summary>
		static string Details(string location, int cacheID, List<int> listed = null)
		{
			string text = null;
			ProgramHost.Do(f =>
			{
				// The private field is set to the location name before mnuActivate is clicked, in
				// place of choosing a row by hand.
				typeof(frmMain).GetField("SelMapName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, location);
				ProgramHost.Click(f, "mnuActivate");
				if (listed != null)
				{
					// Each row's first column is parsed as a whole number, so the cache list must
					// show the numeric cache ID first.
					foreach (ListViewItem i in ProgramHost.Field<ListView>(f, "lvCaches").Items) listed.Add(int.Parse(i.Text));
				}
				typeof(frmMain).GetField("SelCacheID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, cacheID);
				ProgramHost.Click(f, "mnuView");
				foreach (string t in new[] { "Logs", "Bugs", "Visits", "Waypoints" })
				{
					// The MouseUp handler is called only for a section whose On method returns
					// false, so sections already open are left alone.
					if (!(bool)Call(f, t + "On")) Call(f, "pbShow" + t + "_MouseUp", null, null);
				}
				// Header and body are joined with CRLF, so a line ending the header can be matched
				// as "\r\nname\r\n".
				text = ProgramHost.Field<TextBox>(f, "txtDetailHeader").Text + "\r\n" + ProgramHost.Field<TextBox>(f, "txtDetail").Text;
			});
			return text;
		}

		/// <summary>The rows of the GPS waypoint list, their columns joined by '|'.</summary>
		static List<string> WaypointRows()
		{
			List<string> rows = new List<string>();
			ProgramHost.Do(f =>
			{
				foreach (ListViewItem i in ProgramHost.Field<ListView>(f, "lvWaypoints").Items)
				{
					string row = "";
					// SubItems includes the item's own text as its first entry, and every column
					// is followed by '|'. A row therefore reads "1|title|Waypoint|...|url|".
					foreach (ListViewItem.ListViewSubItem c in i.SubItems) row += c.Text + "|";
					rows.Add(row);
				}
			});
			return rows;
		}

		[Fact]
		public void PocketQueryBringsCachesLogsBugsAndWaypointsIntoTotalCachesAndALocation()
		{
			ProgramHost.NewDatabase();
			// A location around the first cache only, made before the import.
			ProgramHost.AnswerForm<frmMap>(m =>
			{
				ProgramHost.Field<RadioButton>(m, "radFromSquare").Checked = true;
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "Bay";
				ProgramHost.Field<TextBox>(m, "txtNorthLat").Text = "27.55";
				ProgramHost.Field<TextBox>(m, "txtSouthLat").Text = "27.45";
				ProgramHost.Field<TextBox>(m, "txtEastLong").Text = "-82.45";
				ProgramHost.Field<TextBox>(m, "txtWestLong").Text = "-82.55";
				m.Close();
			});
			ProgramHost.Do(f => Call(f, "pbNewLocation_MouseUp", null, null));

			string summary = ImportGpx("pq.gpx");
			// Do cleared Messages when the import started, so this shows that the import alone
			// raised no message box.
			Assert.Empty(ProgramHost.Messages);
			Assert.Contains("CACHES\r\n  Read:\t2\r\n  Inserted:\t2", summary);
			Assert.Contains("LOGS\r\n  Read:\t3\r\n  Inserted:\t3", summary);
			Assert.Contains("CACHE WAYPOINTS\r\n  Read:\t1\r\n  Inserted:\t1", summary);

			List<int> inBay = new List<int>();
			string d1 = Details("Bay", 1001, inBay);
			// Only cache 1001 falls inside the Bay square, while Total Caches below lists both
			// caches.
			Assert.Equal(new[] { 1001 }, inBay);
			Assert.Contains("AVAILABLE:\tYes", d1);
			Assert.Contains("TB7001", d1);
			Assert.Contains("Nice walk.", d1);
			Assert.Contains("No luck.", d1);

			List<int> total = new List<int>();
			string d2 = Details("Total Caches", 1002, total);
			// The list's order is not part of the check, so it is sorted before comparing.
			total.Sort();
			Assert.Equal(new[] { 1001, 1002 }, total);
			Assert.Contains("AVAILABLE:\tNo", d2);
			Assert.Contains("ST1002", d2);
			Assert.Contains("Parking for Old Fort", d2);
			Assert.Contains("Fun.", d2);
			Assert.Contains(WaypointRows(), n => n.Contains("HOME"));
		}
	
		[Fact]
		public void FastImportReadsTheSamePocketQuery()
		{
			ProgramHost.NewDatabase();
			// The program runs once for the whole test run, so FastImp is set back to 0 in finally
			// and later tests see it off.
			ProgramHost.Do(f => MapController.Setts.FastImp = 1);
			try
			{
				ImportGpx("pq.gpx");
			}
			finally
			{
				ProgramHost.Do(f => MapController.Setts.FastImp = 0);
			}
			Assert.Empty(ProgramHost.Messages);
			string d1 = Details("Total Caches", 1001);
			Assert.Contains("TB7001", d1);
			Assert.Contains("No luck.", d1);
			Assert.Contains("ST1002", Details("Total Caches", 1002));
			Assert.Contains(WaypointRows(), n => n.Contains("HOME"));
		}

		[Fact]
		public void AllGpxFilesOfAFolderAreImportedWhenTheUserSaysYes()
		{
			ProgramHost.NewDatabase();
			string dir = Folder("imp-a.gpx", "imp-b.gpx", "imp-compact.gpx");
			string summary = null;
			ProgramHost.AnswerFile(Path.Combine(dir, "imp-a.gpx"));
			// The yes-answer is queued after the file answer because the prompt appears only once
			// a file in a folder of several GPX files is chosen.
			ProgramHost.AnswerMessage("Yes");
			ProgramHost.AnswerForm<frmImportResults>(r => { summary = ProgramHost.Field<TextBox>(r, "txtResults").Text; ProgramHost.Click(r, "mnuOK"); });
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuImportGPX"));

			Assert.Equal(new[] { "This directory contains multiple GPX files.  Would you like to import them all?" }, ProgramHost.Messages);
			// The compact file has no line of its own for its time, and is imported too
			Assert.StartsWith("Files:\t3", summary);
			List<int> total = new List<int>();
			Details("Total Caches", 2002, total);
			total.Sort();
			// The three files together hold caches 2001 to 2004.
			Assert.Equal(new[] { 2001, 2002, 2003, 2004 }, total);
		}

		[Fact]
		public void LocFileAddsItsWaypointsToTheGpsWaypointList()
		{
			ProgramHost.NewDatabase();
			ProgramHost.AnswerFile(Path.Combine(Folder("imp.loc"), "imp.loc"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuImportLOC"));

			Assert.Equal(new[] { "Imported 2 waypoints." }, ProgramHost.Messages);
			List<string> rows = WaypointRows();
			Assert.Equal(2, rows.Count);
			Assert.Contains(rows, r => r.StartsWith("1|Lake & Pine by Gus (Geocache: GC3001)|Waypoint|") && r.EndsWith("|http://www.geocaching.com/seek/cache_details.aspx?wp=GC3001|"));
			List<double> at = new List<double>();
			foreach (SDS.WaypointX w in MapController.sWaypoints)
			{
				// Y is collected before X, so the expected pair reads 27.9 then -82.6.
				if (w.ID == 1) at.AddRange(new[] { w.Waypoint.Position.Y, w.Waypoint.Position.X });
			}
			Assert.Equal(new[] { 27.9, -82.6 }, at);
		}

		[Fact]
		public void VisitsFileAddsVisitsToTheirCaches()
		{
			ProgramHost.NewDatabase();
			// The pocket query is imported first so that caches 1001 and 1002 exist for the visits
			// to attach to.
			ImportGpx("pq.gpx");
			ProgramHost.AnswerFile(Path.Combine(Folder("imp.vis"), "imp.vis"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuImportVisits"));

			Assert.Equal(new[] { "Import finished." }, ProgramHost.Messages);
			string d1 = Details("Total Caches", 1001);
			Assert.Contains("TYPE:\tFound\r\n", d1);
			Assert.Contains("Signed & left a pin", d1);
			Assert.Contains("Did Not Find", Details("Total Caches", 1002));
		}

		[Fact]
		public void AStoredCacheIsUpdatedOnlyByANewerFile()
		{
			ProgramHost.NewDatabase();
			ImportGpx("pq.gpx");

			// The older file is read but neither inserts nor updates cache 1001, so its stored
			// name stays "Bay Walk".
			Assert.Contains("CACHES\r\n  Read:\t1\r\n  Inserted:\t0\r\n  Updated:\t0", ImportGpx("imp-older.gpx"));
			Assert.Contains("\r\nBay Walk\r\n", Details("Total Caches", 1001));

			Assert.Contains("CACHES\r\n  Read:\t1\r\n  Inserted:\t0\r\n  Updated:\t1", ImportGpx("imp-newer.gpx"));
			Assert.Contains("\r\nBay Walk Moved\r\n", Details("Total Caches", 1001));
		}

		[Fact]
		public void OnlyTheNewestLogsUpToTheSettingAreKept()
		{
			ProgramHost.NewDatabase();
			// With LogCnt at 1, cache 1001 keeps one of its two logs. It is set back to 3 in
			// finally for the tests that follow.
			ProgramHost.Do(f => MapController.Setts.LogCnt = 1);
			try
			{
				ImportGpx("pq.gpx");
			}
			finally
			{
				ProgramHost.Do(f => MapController.Setts.LogCnt = 3);
			}
			string d1 = Details("Total Caches", 1001);
			Assert.Contains("Nice walk.", d1);
			// "Nice walk." stays and "No luck." is dropped, the test's name holding the first to
			// be the newer log.
			Assert.DoesNotContain("No luck.", d1);
		}

		[Fact]
		public void CompactGpxWithNoWhiteSpaceLosesNoWaypoint()
		{
			ProgramHost.NewDatabase();
			ImportGpx("imp-compact.gpx");
			Assert.Empty(ProgramHost.Messages);

			List<int> total = new List<int>();
			Assert.Contains("AVAILABLE:\tNo", Details("Total Caches", 2004, total));
			total.Sort();
			// The compact file alone holds caches 2003 and 2004, and 2004 reads back as not
			// available.
			Assert.Equal(new[] { 2003, 2004 }, total);
			Assert.Contains(WaypointRows(), n => n.Contains("CAR"));
		}
	}
}
