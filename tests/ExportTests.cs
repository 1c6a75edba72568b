/*
 * Drives the program end to end through ProgramHost: each test builds a database from GPX files in
 * the test data, checks rows in a list, clicks export menu items, and then checks the written
 * files. Answers to the file dialog and to any yes/no question are set up before the click that
 * raises them. Outputs are checked as raw text, as shapefile records through ShapeSet, or by
 * importing them back and reading MapController's waypoint or visit lists. Some tests change the
 * shared MapController.Setts first and assign the captured parts back in a finally block. Export
 * treats any message left after removing the expected questions as an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using FentaRio;
using Xunit;

namespace Smache.Tests
{
	public class ExportTests
	{
		// The seven formats, by extension, in the order of each export menu
		static readonly string[] Formats = { "loc", "gpx", "txt", "csv", "mlp", "shp", "psp" };

		static string Folder()
		{
			// A random name gives each call its own folder, so tests never see each other's output
			// files.
			string dir = Path.Combine(Path.GetTempPath(), "Smache Tests", Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>A new database with the files of tests/Data, Total Caches active and every row of the lists checked.</summary>
		static void Start(string[] data, params string[] lists)
		{
			// The database is replaced before any import, so rows from an earlier test do not
			// carry over.
			ProgramHost.NewDatabase();
			foreach (string d in data) ProgramHost.ImportGpx(ProgramHost.Data(d));
			ProgramHost.Do(f => ProgramHost.Field<ListView>(f, "lvLocations").Items[0].Selected = true);
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuActivate"));
			ProgramHost.Do(f => { foreach (string l in lists) foreach (ListViewItem i in ProgramHost.Field<ListView>(f, l).Items) i.Checked = true; });
		}

		static readonly string[] Pq = { "pq.gpx" };

		/// <summary>Clicks the export menu item, confirms the count when asked, and saves to File.</summary>
		static void Export(string menuItem, string file, bool confirm)
		{
			// Checked before the click, because the export creates the file and the later checks
			// need to know whether a replace question came up.
			bool exists = File.Exists(file);
			if (confirm) ProgramHost.AnswerMessage("Yes");
			if (exists)
			{
				// The file dialog asks before it replaces a file: its button is pressed after this
				// answer returns, so that the question can be answered (with its first button, Yes).
				ProgramHost.AnswerForm<Form>(d =>
				{
					object dialog = ProgramHost.Field(d, "owner");
					ProgramHost.Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
					d.BeginInvoke(new MethodInvoker(ProgramHost.Field<Button>(dialog, "openSaveButton").PerformClick));
				});
			}
			else ProgramHost.AnswerFile(file);
			// Answers are set up before this click, since the click is what opens the question and
			// the file dialog.
			ProgramHost.Do(f => ProgramHost.Click(f, menuItem));
			// Expected questions come first in Messages: the count question is removed before the
			// replace question. Whatever remains is reported as an error.
			List<string> errors = ProgramHost.Messages;
			if (confirm) errors.RemoveAt(0);
			if (exists) errors.RemoveAt(0);
			Assert.True(errors.Count == 0, string.Join("\n", errors));
		}

		/// <summary>Exports through the seven menu items, one file per format, in Dir.</summary>
		static void ExportAll(string[] menuItems, string dir, bool confirm)
		{
			// menuItems[i] is paired with Formats[i], so the caller must list its seven items in
			// loc, gpx, txt, csv, mlp, shp, psp order.
			for (int i = 0; i < Formats.Length; i++) Export(menuItems[i], Path.Combine(dir, "Out." + Formats[i]), confirm);
		}

		/// <summary>Names of the waypoints Menu -> Import -> LOC reads from the file, into the open database.</summary>
		static List<string> ImportLoc(string file)
		{
			// Set up before the click, like in Export; the import adds to the open database
			// instead of starting a new one.
			ProgramHost.AnswerFile(file);
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuImportLOC"));
			// A first message that does not begin with "Imported" fails the test before any names
			// are read.
			Assert.StartsWith("Imported", ProgramHost.Messages[0]);
			return WaypointNames();
		}

		/// <summary>Names of the waypoints Menu -> Import -> GPX reads from the file, into a new database.</summary>
		static List<string> ImportGpx(string file)
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(file);
			return WaypointNames();
		}

		static List<string> WaypointNames()
		{
			List<string> names = new List<string>();
			ProgramHost.Do(f => { foreach (SDS.WaypointX w in MapController.sWaypoints) names.Add(w.Waypoint.Name); });
			return names;
		}

		static ShapeSet ReadShapes(string file)
		{
			ShapeSet set = new ShapeSet();
			set.ReadFromFile(file);
			return set;
		}

		static string Text(string file)
		{
			// Code page 1252 turns each byte into one char, so the binary mlp and psp files can be
			// searched as text and string offsets match byte offsets.
			return Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(file));
		}

		[Fact]
		public void TotalCachesExportsEveryAvailableCacheInSevenFormats()
		{
			// Only lvCaches rows are checked; the Total Caches items in this test don't need the
			// count question, so confirm is false.
			Start(Pq, "lvCaches");
			string dir = Folder();
			ExportAll(new[] { "mnuExportLOC", "mnuExportGPX", "mnuExportText", "mnuExportComma", "mnuExportMapopolis", "mnuExportShapefile", "mnuExportSTPushpinFile" }, dir, false);

			Assert.Contains("GC1001\tBay Walk\tAnn", File.ReadAllText(Path.Combine(dir, "Out.txt")));
			Assert.Contains("\"GC1001\",\"Bay Walk\",\"Ann\"", File.ReadAllText(Path.Combine(dir, "Out.csv")));
			Assert.Contains("GC1001: Bay Walk", Text(Path.Combine(dir, "Out.mlp")));
			Assert.Contains("Bay Walk", Text(Path.Combine(dir, "Out.psp")).Replace("\0", ""));
			// The Total Caches shapefile is checked by its CACHEID column, while the checked-cache
			// export below is checked by NAME.
			Assert.Equal("GC1001", ReadShapes(Path.Combine(dir, "Out.shp"))[0].GetValue("CACHEID"));
			Assert.Contains("Bay Walk by Ann (Geocache (Traditional): GC1001)", ImportLoc(Path.Combine(dir, "Out.loc")));
			Assert.Equal(new[] { "Bay Walk by Ann (Traditional)" }, ImportGpx(Path.Combine(dir, "Out.gpx")));
		}

		[Fact]
		public void CheckedCachesExportInSevenFormats()
		{
			Start(Pq, "lvCaches");
			string dir = Folder();
			ExportAll(new[] { "mnuCacheExpLOC", "mnuCacheExpGPX", "mnuCacheExpTXT", "mnuCacheExpComma", "mnuCacheExpMPL", "mnuCacheExpSHP", "mnuCacheExpPSP" }, dir, true);

			Assert.Contains("GC1001\tBay Walk\tAnn", File.ReadAllText(Path.Combine(dir, "Out.txt")));
			Assert.Contains("\"GC1001\",\"Bay Walk\",\"Ann\"", File.ReadAllText(Path.Combine(dir, "Out.csv")));
			Assert.Contains("GC1001: Bay Walk", Text(Path.Combine(dir, "Out.mlp")));
			Assert.Contains("Bay Walk", Text(Path.Combine(dir, "Out.psp")).Replace("\0", ""));
			Assert.Equal("Bay Walk", ReadShapes(Path.Combine(dir, "Out.shp"))[0].GetValue("NAME"));
			Assert.Contains("Bay Walk by Ann (Geocache (Traditional): GC1001)", ImportLoc(Path.Combine(dir, "Out.loc")));
			Assert.Equal(new[] { "Bay Walk by Ann (Traditional)" }, ImportGpx(Path.Combine(dir, "Out.gpx")));
		}

		[Fact]
		public void CheckedWaypointsExportInSevenFormats()
		{
			Start(Pq, "lvWaypoints");
			string dir = Folder();
			ExportAll(new[] { "mnuExportWptLOCFile", "mnuExportWptGPXFile", "mnuExportWptText", "mnuExportWptCSVFile", "mnuExportWptMPLFile", "mnuExportWptShapefile", "mnuExportWptPushpin" }, dir, true);

			// The waypoint text row is tab-separated: name, type, then the description with its
			// number.
			Assert.Contains("HOME (Residence)\tWaypoint\tMy house; Start (12)", File.ReadAllText(Path.Combine(dir, "Out.txt")));
			Assert.Contains("\"HOME (Residence)\",\"Waypoint\"", File.ReadAllText(Path.Combine(dir, "Out.csv")));
			Assert.Contains("HOME (Residence)", Text(Path.Combine(dir, "Out.mlp")));
			Assert.Contains("HOME (Residence)", Text(Path.Combine(dir, "Out.psp")).Replace("\0", ""));
			Assert.Equal("HOME (Residence)", ReadShapes(Path.Combine(dir, "Out.shp"))[0].GetValue("NAME"));
			// Only the count is checked for the LOC import.
			Assert.Equal(2, ImportLoc(Path.Combine(dir, "Out.loc")).Count);
			Assert.Equal(new[] { "HOME (Residence) (Waypoint)" }, ImportGpx(Path.Combine(dir, "Out.gpx")));
		}

		[Fact]
		public void ExportVisitsWritesAVisFileTheImportReads()
		{
			Start(Pq, "lvCaches");
			// Set up before the mnuVisits click at the end of the next step, which opens the visit
			// form this lambda fills.
			ProgramHost.AnswerForm<frmVisit>(v =>
			{
				ProgramHost.Field<Button>(v, "btnNew").PerformClick();
				ProgramHost.Field<ComboBox>(v, "cmbType").SelectedIndex = 1;	// Found
				ProgramHost.Field<TextBox>(v, "txtDate").Text = "2006-05-02";
				ProgramHost.Field<TextBox>(v, "txtNotes").Text = "Dry & safe";
				v.Close();
			});
			ProgramHost.Do(f => { ProgramHost.Field<ListView>(f, "lvCaches").Items[0].Selected = true; ProgramHost.Click(f, "mnuVisits"); });
			string file = Path.Combine(Folder(), "Out.vis");
			// A day-first culture writes and reads the month first all the same
			ProgramHost.InCommaCulture(() =>
			{
				Export("mnuExportVisits", file, false);
				// A new database before the import means the visit list afterwards holds only what
				// the .vis file brought back.
				ProgramHost.NewDatabase();
				ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
				ProgramHost.AnswerFile(file);
				ProgramHost.Do(f => ProgramHost.Click(f, "mnuImportVisits"));
			});
			Assert.Contains("5/2/2006", File.ReadAllText(file));
			List<string> visits = new List<string>();
			ProgramHost.Do(f => { foreach (SDS.VisitX v in MapController.sVisits) visits.Add(v.CacheID + " " + v.Visit.TypeText + " " + v.Visit.VisitDate.ToString("yyyy-MM-dd") + " " + v.Visit.Notes); });
			// The visit is keyed by 1001, the number of cache GC1001, and the date reads back as 2
			// May 2006.
			Assert.Equal(new[] { "1001 Found 2006-05-02 Dry & safe" }, visits);
		}

		[Fact]
		public void SettingsFieldTokensDecideColumnsAndTitles()
		{
			Start(Pq, "lvCaches");
			// Captured before the changes so the finally block can assign these parts of the
			// settings back.
			STool.Settings.TXTSHPInfo txt = MapController.Setts.CacheTXT, shp = MapController.Setts.CacheSHP;
			STool.Settings.LOCInfo loc = MapController.Setts.CacheLOC;
			string dir = Folder();
			try
			{
				ProgramHost.Do(f =>
				{
					MapController.Setts.CacheTXT.Fields = "[STALE]|[NAME]";
					MapController.Setts.CacheSHP.Fields = "[AVAILABLE]";
					MapController.Setts.CacheLOC.Name = "[CACHE ID] [DIFFICULTY]/[TERRAIN] [AVAILABLE]";
				});
				Export("mnuExportText", Path.Combine(dir, "Out.txt"), false);
				Export("mnuExportShapefile", Path.Combine(dir, "Out.shp"), false);
				Export("mnuExportLOC", Path.Combine(dir, "Out.loc"), false);
			}
			finally
			{
				// Runs even when an Export assertion throws, so later tests read the same settings
				// objects.
				ProgramHost.Do(f => { MapController.Setts.CacheTXT = txt; MapController.Setts.CacheSHP = shp; MapController.Setts.CacheLOC = loc; });
			}

			// Columns come in the program's own order, each under its own token
			string[] lines = File.ReadAllLines(Path.Combine(dir, "Out.txt"));
			// The settings list STALE before NAME, yet the header starts with Name.
			Assert.Equal("Name\tStale", lines[0]);
			Assert.Matches("^Bay Walk\t(True|False)$", lines[1]);
			ShapeSet shapes = ReadShapes(Path.Combine(dir, "Out.shp"));
			Assert.Equal(1, shapes.Fields.Count);
			Assert.Equal(true, shapes[0].GetValue("AVAILABLE"));
			// The LOC name template expands token by token: [CACHE ID] to GC1001,
			// [DIFFICULTY]/[TERRAIN] to 1.5/2 and [AVAILABLE] to Yes.
			Assert.Contains("GC1001 1.5/2 Yes (Geocache (Traditional): GC1001)", ImportLoc(Path.Combine(dir, "Out.loc")));
		}

		[Fact]
		public void PushpinMergeKeepsOldPinsAndReplacesThoseOfTheSameTitle()
		{
			Start(Pq, "lvWaypoints");
			string file = Path.Combine(Folder(), "Out.psp");
			// The first export writes the waypoint pins; the next two add the cache pins to the
			// now-existing file, so each answers the replace question.
			Export("mnuExportWptPushpin", file, true);
			Export("mnuExportSTPushpinFile", file, false);
			// Length after one merge of the cache pins; the third export must leave it unchanged.
			long merged = new FileInfo(file).Length;
			Export("mnuExportSTPushpinFile", file, false);

			string pins = Text(file).Replace("\0", "");
			Assert.Equal(merged, new FileInfo(file).Length);
			Assert.Contains("HOME (Residence)", pins);
			// Splitting on the title gives one piece more than its occurrences, so a result of 1
			// means the repeated export replaced the pin instead of adding a second.
			Assert.Equal(1, pins.Split(new[] { "GC1001: Bay Walk" }, StringSplitOptions.None).Length - 1);
		}

		[Fact]
		public void MapopolisFileListsItsBlocksAndPacksEachTo1024Bytes()
		{
			Start(new[] { "pq.gpx", "amp.gpx" }, "lvWaypoints");
			STool.Settings.MPLInfo mpl = MapController.Setts.WptMPL;
			string file = Path.Combine(Folder(), "Out.mlp");
			try
			{
				ProgramHost.Do(f => MapController.Setts.WptMPL.Info = new string('x', 600));
				Export("mnuExportWptMPLFile", file, true);
			}
			finally
			{
				ProgramHost.Do(f => MapController.Setts.WptMPL = mpl);
			}

			// Two landmarks of over 600 bytes take a block each: the header lists both blocks
			// (where each starts, and one landmark in each), then come the two 1024-byte blocks.
			byte[] b = File.ReadAllBytes(file);
			// 0x171 + 2*20 = 0x199, which is where the first block begins; adding two 0x400 blocks
			// gives 2457 bytes in all.
			Assert.Equal(0x171 + 2 * 20 + 2 * 0x400, b.Length);
			// Each start offset is read as a big-endian 16-bit value: 0x199, then 0x199 + 0x400 =
			// 0x599.
			Assert.Equal(new[] { 0x199, 0x599 }, new[] { b[0x60] << 8 | b[0x61], b[0x68] << 8 | b[0x69] });
			// The same four bytes appear at both places, 12 bytes apart, one for each block.
			Assert.Equal(new byte[] { 3, 0, 0, 1 }, new[] { b[0x181], b[0x182], b[0x183], b[0x184] });
			Assert.Equal(new byte[] { 3, 0, 0, 1 }, new[] { b[0x18D], b[0x18E], b[0x18F], b[0x190] });
			// The "/" joins the two blocks so the pattern below can tell where one ends.
			string blocks = Text(file).Substring(0x199, 0x400) + "/" + Text(file).Substring(0x599, 0x400);
			// Either block order passes. In each block the first 26 chars are skipped, and the
			// HOME landmark's 600 x's are followed only by NUL padding to the block's end.
			Assert.Matches("^.{26}[^/]*HOME \\(Residence\\)\\|x{600}\0+/.{26}[^/]*Mom & Dad|^.{26}[^/]*Mom & Dad[^/]*/.{26}[^/]*HOME", blocks);
		}

		[Fact]
		public void NamesWithAmpersandReadBackFromLocAndGpx()
		{
			Start(new[] { "amp.gpx" }, "lvCaches", "lvWaypoints");
			string dir = Folder();
			Export("mnuCacheExpLOC", Path.Combine(dir, "Caches.loc"), true);
			Export("mnuCacheExpGPX", Path.Combine(dir, "Caches.gpx"), true);
			Export("mnuExportWptLOCFile", Path.Combine(dir, "Wpts.loc"), true);
			Export("mnuExportWptGPXFile", Path.Combine(dir, "Wpts.gpx"), true);

			Assert.Contains("Fish & Chips by Al & Sue (Geocache (Traditional): GC1003)", ImportLoc(Path.Combine(dir, "Caches.loc")));
			Assert.Contains("Mom & Dad (Residence)", ImportLoc(Path.Combine(dir, "Wpts.loc")));
			Assert.Equal(new[] { "Fish & Chips by Al & Sue (Traditional)" }, ImportGpx(Path.Combine(dir, "Caches.gpx")));
			Assert.Equal(new[] { "Mom & Dad (Residence) (Waypoint)" }, ImportGpx(Path.Combine(dir, "Wpts.gpx")));
		}

		[Fact]
		public void CoordinatesAreWrittenAndReadWithAPointInACommaCulture()
		{
			Start(new[] { "amp.gpx" }, "lvCaches", "lvWaypoints");
			string dir = Folder();
			List<double> at = new List<double>();
			ProgramHost.InCommaCulture(() =>
			{
				Export("mnuCacheExpLOC", Path.Combine(dir, "Caches.loc"), true);
				Export("mnuCacheExpGPX", Path.Combine(dir, "Caches.gpx"), true);
				Export("mnuExportWptGPXFile", Path.Combine(dir, "Wpts.gpx"), true);
				ImportLoc(Path.Combine(dir, "Caches.loc"));
				// Y is read before X for each waypoint, and the comma culture stays active while
				// reading.
				ProgramHost.Do(f => { foreach (SDS.WaypointX w in MapController.sWaypoints) at.AddRange(new[] { w.Waypoint.Position.Y, w.Waypoint.Position.X }); });
			});
			Assert.Contains("<coord lat=\"27.7\" lon=\"-82.3\"/>", Text(Path.Combine(dir, "Caches.loc")));
			Assert.Contains("<bounds minlat=\"27.7\" minlon=\"-82.3\" maxlat=\"27.7\" maxlon=\"-82.3\" />", Text(Path.Combine(dir, "Caches.gpx")));
			Assert.Contains("<wpt lat=\"28.1\" lon=\"-82.1\">", Text(Path.Combine(dir, "Wpts.gpx")));
			at.Sort();
			// Sorting removes any dependence on waypoint order: the two longitudes are negative,
			// so they come first.
			Assert.Equal(new[] { -82.3, -82.1, 27.7, 28.1 }, at);
		}
	}
}
