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
			string dir = Path.Combine(Path.GetTempPath(), "Smache Tests", Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>A new database with pq.gpx, Total Caches active and every row of the list checked.</summary>
		static void Start(string list)
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			ProgramHost.Do(f => ProgramHost.Field<ListView>(f, "lvLocations").Items[0].Selected = true);
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuActivate"));
			ProgramHost.Do(f => { foreach (ListViewItem i in ProgramHost.Field<ListView>(f, list).Items) i.Checked = true; });
		}

		/// <summary>Clicks the export menu item, confirms the count when asked, and saves to File.</summary>
		static void Export(string menuItem, string file, bool confirm)
		{
			if (confirm) ProgramHost.AnswerMessage("Yes");
			ProgramHost.AnswerFile(file);
			ProgramHost.Do(f => ProgramHost.Click(f, menuItem));
			List<string> errors = ProgramHost.Messages;
			if (confirm) errors.RemoveAt(0);
			Assert.True(errors.Count == 0, string.Join("\n", errors));
		}

		/// <summary>Exports through the seven menu items, one file per format, in Dir.</summary>
		static void ExportAll(string[] menuItems, string dir, bool confirm)
		{
			for (int i = 0; i < Formats.Length; i++) Export(menuItems[i], Path.Combine(dir, "Out." + Formats[i]), confirm);
		}

		/// <summary>Names of the waypoints Menu -> Import -> LOC reads from the file, into the open database.</summary>
		static List<string> ImportLoc(string file)
		{
			ProgramHost.AnswerFile(file);
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuImportLOC"));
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
			return Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(file));
		}

		[Fact]
		public void TotalCachesExportsEveryAvailableCacheInSevenFormats()
		{
			Start("lvCaches");
			string dir = Folder();
			ExportAll(new[] { "mnuExportLOC", "mnuExportGPX", "mnuExportText", "mnuExportComma", "mnuExportMapopolis", "mnuExportShapefile", "mnuExportSTPushpinFile" }, dir, false);

			Assert.Contains("GC1001\tBay Walk\tAnn", File.ReadAllText(Path.Combine(dir, "Out.txt")));
			Assert.Contains("\"GC1001\",\"Bay Walk\",\"Ann\"", File.ReadAllText(Path.Combine(dir, "Out.csv")));
			Assert.Contains("GC1001: Bay Walk", Text(Path.Combine(dir, "Out.mlp")));
			Assert.Contains("Bay Walk", Text(Path.Combine(dir, "Out.psp")));
			Assert.Equal("GC1001", ReadShapes(Path.Combine(dir, "Out.shp"))[0].GetValue("CACHEID"));
			Assert.Contains("Bay Walk by Ann (Geocache (Traditional): GC1001)", ImportLoc(Path.Combine(dir, "Out.loc")));
			Assert.Equal(new[] { "Bay Walk by Ann (Traditional)" }, ImportGpx(Path.Combine(dir, "Out.gpx")));
		}

		[Fact]
		public void CheckedCachesExportInSevenFormats()
		{
			Start("lvCaches");
			string dir = Folder();
			ExportAll(new[] { "mnuCacheExpLOC", "mnuCacheExpGPX", "mnuCacheExpTXT", "mnuCacheExpComma", "mnuCacheExpMPL", "mnuCacheExpSHP", "mnuCacheExpPSP" }, dir, true);

			Assert.Contains("GC1001\tBay Walk\tAnn", File.ReadAllText(Path.Combine(dir, "Out.txt")));
			Assert.Contains("\"GC1001\",\"Bay Walk\",\"Ann\"", File.ReadAllText(Path.Combine(dir, "Out.csv")));
			Assert.Contains("GC1001: Bay Walk", Text(Path.Combine(dir, "Out.mlp")));
			Assert.Contains("Bay Walk", Text(Path.Combine(dir, "Out.psp")));
			Assert.Equal("Bay Walk", ReadShapes(Path.Combine(dir, "Out.shp"))[0].GetValue("NAME"));
			Assert.Contains("Bay Walk by Ann (Geocache (Traditional): GC1001)", ImportLoc(Path.Combine(dir, "Out.loc")));
			Assert.Equal(new[] { "Bay Walk by Ann (Traditional)" }, ImportGpx(Path.Combine(dir, "Out.gpx")));
		}

		[Fact]
		public void CheckedWaypointsExportInSevenFormats()
		{
			Start("lvWaypoints");
			string dir = Folder();
			ExportAll(new[] { "mnuExportWptLOCFile", "mnuExportWptGPXFile", "mnuExportWptText", "mnuExportWptCSVFile", "mnuExportWptMPLFile", "mnuExportWptShapefile", "mnuExportWptPushpin" }, dir, true);

			Assert.Contains("HOME (Residence)\tWaypoint\tMy house; Start (12)", File.ReadAllText(Path.Combine(dir, "Out.txt")));
			Assert.Contains("\"HOME (Residence)\",\"Waypoint\"", File.ReadAllText(Path.Combine(dir, "Out.csv")));
			Assert.Contains("HOME (Residence)", Text(Path.Combine(dir, "Out.mlp")));
			Assert.Contains("HOME (Residence)", Text(Path.Combine(dir, "Out.psp")));
			Assert.Equal("HOME (Residence)", ReadShapes(Path.Combine(dir, "Out.shp"))[0].GetValue("NAME"));
			Assert.Equal(2, ImportLoc(Path.Combine(dir, "Out.loc")).Count);
			Assert.Equal(new[] { "HOME (Residence) (Waypoint)" }, ImportGpx(Path.Combine(dir, "Out.gpx")));
		}

		[Fact]
		public void ExportVisitsWritesAVisFileTheImportReads()
		{
			Start("lvCaches");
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
			Export("mnuExportVisits", file, false);

			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			ProgramHost.AnswerFile(file);
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuImportVisits"));
			List<string> visits = new List<string>();
			ProgramHost.Do(f => { foreach (SDS.VisitX v in MapController.sVisits) visits.Add(v.CacheID + " " + v.Visit.TypeText + " " + v.Visit.VisitDate.ToString("yyyy-MM-dd") + " " + v.Visit.Notes); });
			Assert.Equal(new[] { "1001 Found 2006-05-02 Dry & safe" }, visits);
		}
	}
}
