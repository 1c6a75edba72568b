/*
 * xUnit tests that drive the main form through ProgramHost: each starts from a fresh database
 * holding the two caches of pq.gpx, then works menus, picture buttons and dialogs, reaching
 * private fields and handlers by name, and checks the cache list, MapController's state and any
 * messages. Dialogs and message boxes are answered ahead of the action that opens them with
 * AnswerForm, AnswerMessage and AnswerFile, and control work runs inside ProgramHost.Do. Reopen
 * reads the database back as a new Open Database does, so it checks what was saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static Smache.Tests.ProgramHost;

namespace Smache.Tests
{
	/// <summary>Locations, the cache list and its views, filters and sort, details and visits.</summary>
	public class CacheTests
	{
		/// <summary>
		/// Instance fields of any visibility, so Set reaches private fields such as SelMapName.
		/// </summary>
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A fresh database holding pq.gpx: GC1001 (27.5, -82.5) and GC1002 (27.6, -82.4).</summary>
		static string Fresh()
		{
			string dir = ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			return dir;
		}

		/// <summary>Opens the database again, as the next start does.</summary>
		static void Reopen(string dir)
		{
			// Answers the file dialog of Open Database with this database's GCDB.smdb; any message
			// raised while reopening fails the check below.
			ProgramHost.AnswerFile(Path.Combine(dir, "GCDB.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuOpenDB"));
			Assert.Empty(ProgramHost.Messages);
		}

		static void Set(object o, string field, object value)
		{
			// GetField gives null for an unknown name, so a misspelt field fails with
			// NullReferenceException rather than being skipped.
			o.GetType().GetField(field, All).SetValue(o, value);
		}

		/// <summary>Selects a row of the Locations tab and activates it.</summary>
		static void Activate(frmMain f, string name)
		{
			// mnuActivate lists the location named in SelMapName, so setting the field takes the
			// place of tapping its row.
			Set(f, "SelMapName", name);
			ProgramHost.Click(f, "mnuActivate");
		}

		/// <summary>Cache IDs (first column) of the cache list, top to bottom.</summary>
		static List<string> Listed()
		{
			List<string> ids = new List<string>();
			ProgramHost.Do(f =>
			{
				foreach (ListViewItem i in ProgramHost.Field<ListView>(f, "lvCaches").Items) ids.Add(i.Text);
			});
			return ids;
		}

		/// <summary>Logs a new visit to the cache with frmVisit (the type by its place in the list); returns the types offered.</summary>
		static string[] AddVisit(int cache, int type, bool logged)
		{
			string[] types = null;
			bool fits = false;
			// Runs on the frmVisit that mnuVisits opens: records the offered types and whether New
			// and Remove fit, starts a new visit, fills it in, and the Close keeps it.
			ProgramHost.AnswerForm<frmVisit>(v =>
			{
				ComboBox combo = ProgramHost.Field<ComboBox>(v, "cmbType");
				types = combo.Items.Cast<object>().Select(o => o.ToString()).ToArray();
				// Both buttons must lie wholly inside the client area.
				fits = v.ClientRectangle.Contains(ProgramHost.Field<Button>(v, "btnNew").Bounds) && v.ClientRectangle.Contains(ProgramHost.Field<Button>(v, "btnRemove").Bounds);
				Call(v, "btnNewVisit_Click", null, null);
				combo.SelectedIndex = type;
				// Each type gets its own date, 1 January 2020 plus its index: index 3 is saved as
				// 1/4/2020.
				ProgramHost.Field<TextBox>(v, "txtDate").Text = new DateTime(2020, 1, 1 + type).ToString("M/d/yyyy");
				ProgramHost.Field<CheckBox>(v, "chkLogged").Checked = logged;
				v.Close();
			});
			ProgramHost.Do(f => { Activate(f, "Total Caches"); Set(f, "SelCacheID", cache); ProgramHost.Click(f, "mnuVisits"); });
			Assert.Empty(ProgramHost.Messages);
			Assert.True(fits, "New and Remove lie inside the dialog");
			return types;
		}

		static void NewLocation(Action<frmMap> fill)
		{
			// Closing frmMap after filling it keeps the location, which the tests below rely on.
			ProgramHost.AnswerForm<frmMap>(m => { fill(m); m.Close(); });
			ProgramHost.Do(f => Call(f, "pbNewLocation_MouseUp", null, null));
		}

		[Fact]
		public void LocationsHoldTheCachesInTheirAreaAndCanBeEditedAndDeleted()
		{
			string dir = Fresh();
			NewLocation(m =>
			{
				ProgramHost.Field<RadioButton>(m, "radFromSquare").Checked = true;
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "South";
				ProgramHost.Field<TextBox>(m, "txtNorthLat").Text = "27.55";
				ProgramHost.Field<TextBox>(m, "txtSouthLat").Text = "27.45";
				ProgramHost.Field<TextBox>(m, "txtWestLong").Text = "-82.55";
				ProgramHost.Field<TextBox>(m, "txtEastLong").Text = "-82.45";
			});
			NewLocation(m =>
			{
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "Fort";
				ProgramHost.Field<TextBox>(m, "txtLat").Text = "27.6";
				ProgramHost.Field<TextBox>(m, "txtLong").Text = "-82.4";
				ProgramHost.Field<TextBox>(m, "txtDistance").Text = "1";
			});
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal(SDS.Locations.Types.FromRect, MapController.sLocations["South"].Type);
			Assert.Equal(SDS.Locations.Types.FromPoint, MapController.sLocations["Fort"].Type);

			// South is the square 27.45 to 27.55, -82.55 to -82.45, holding GC1001 (27.5, -82.5)
			// but not GC1002 (27.6, -82.4); Fort is 1 around GC1002's point, and GC1001 lies 0.1°
			// off on both axes, so each lists one cache.
			ProgramHost.Do(f => Activate(f, "South"));
			Assert.Equal(new[] { "1001" }, Listed());
			ProgramHost.Do(f => Activate(f, "Fort"));
			Assert.Equal(new[] { "1002" }, Listed());
			ProgramHost.Do(f => Activate(f, "Total Caches"));
			// Sorted before comparing, since nothing here fixes the order of the Total Caches
			// list.
			Assert.Equal(new[] { "1001", "1002" }, Listed().OrderBy(x => x));

			// Edit: the Fort area moved onto GC1001 and renamed.
			ProgramHost.AnswerForm<frmMap>(m =>
			{
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "Walk";
				ProgramHost.Field<TextBox>(m, "txtLat").Text = "27.5";
				ProgramHost.Field<TextBox>(m, "txtLong").Text = "-82.5";
				m.Close();
			});
			// The rename to Walk drops the Fort entry, and the area moved onto GC1001 now lists
			// that cache alone.
			ProgramHost.Do(f => { Set(f, "SelMapName", "Fort"); ProgramHost.Click(f, "mnuEditLocation"); Activate(f, "Walk"); });
			Assert.Null(MapController.sLocations["Fort"]);
			Assert.Equal(new[] { "1001" }, Listed());

			// Reading back after the reopen shows the square type and the edit were stored.
			Reopen(dir);
			Assert.Equal(SDS.Locations.Types.FromRect, MapController.sLocations["South"].Type);
			// A square location opened and closed unchanged keeps its bounds.
			ProgramHost.AnswerForm<frmMap>(m => m.Close());
			ProgramHost.Do(f => { Set(f, "SelMapName", "South"); ProgramHost.Click(f, "mnuEditLocation"); });
			// The last argument rounds both values to 9 decimals before comparing.
			Assert.Equal(27.55, MapController.sLocations["South"].MaxY, 9);
			Assert.Equal(-82.55, MapController.sLocations["South"].MinX, 9);
			ProgramHost.Do(f => Activate(f, "Walk"));
			Assert.Equal(new[] { "1001" }, Listed());

			// Queued before the click so the delete prompt is answered Yes; its text is checked
			// next.
			ProgramHost.AnswerMessage("Yes");
			ProgramHost.Do(f => { Set(f, "SelMapName", "Walk"); ProgramHost.Click(f, "mnuDeleteLocation"); });
			Assert.Equal(new[] { "Delete the Walk location?" }, ProgramHost.Messages);
			Reopen(dir);
			Assert.Null(MapController.sLocations["Walk"]);
		}

		[Fact]
		public void ALocationNeedsAFreeNameAndAValidArea()
		{
			Fresh();
			// Each refused OK shows its message and leaves the dialog open for the next try.
			ProgramHost.AnswerForm<frmMap>(m =>
			{
				// Total Caches counts as a taken name.
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "Total Caches";
				// BeginInvoke posts Close so it runs after this handler returns.
				m.BeginInvoke(new MethodInvoker(m.Close));
			});
			ProgramHost.AnswerForm<frmMap>(m =>
			{
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "Box";
				ProgramHost.Field<RadioButton>(m, "radFromSquare").Checked = true;
				// North 27 lies below south 28, which gives "Latitudes are not valid."
				ProgramHost.Field<TextBox>(m, "txtNorthLat").Text = "27";
				ProgramHost.Field<TextBox>(m, "txtSouthLat").Text = "28";
				m.BeginInvoke(new MethodInvoker(m.Close));
			});
			// Cancel ends the dialog, so Box is never saved.
			ProgramHost.AnswerForm<frmMap>(m => ProgramHost.Click(m, "mnuCancel"));
			ProgramHost.Do(f => Call(f, "pbNewLocation_MouseUp", null, null));
			Assert.Equal(new[] { "A location with this name already exists.", "Latitudes are not valid." }, ProgramHost.Messages);
			Assert.Null(MapController.sLocations["Box"]);
		}

		[Fact]
		public void EveryOfferedVisitTypeIsStoredAndReadBack()
		{
			string dir = Fresh();
			string[] types = null;
			// types stays null until the first visit reports the list, so the loop adds one visit
			// per offered type: six visits, n = 0 to 5, dated 1 to 6 January 2020.
			for (int n = 0; types == null || n < types.Length; n++)
			{
				string[] offered = AddVisit(1001, n, false);
				if (types == null) types = offered;
			}
			Assert.Equal(new[] { "First to Find", "Found", "Did Not Find", "Write Note", "Maintenance", "Unknown" }, types);

			// Read back as the next Open Database does, and shown again in the dialog's visit list.
			Reopen(dir);
			List<string> shown = new List<string>();
			string kept = null;
			// An edited visit stays on screen when New is cancelled at the prompt to save it.
			ProgramHost.AnswerForm<frmVisit>(v =>
			{
				foreach (object o in ProgramHost.Field<ComboBox>(v, "cmbVisit").Items) shown.Add(o.ToString());
				ProgramHost.Field<TextBox>(v, "txtNotes").Text = "edited";
				// The click is posted so it runs once the dialog is up; its prompt to save is
				// answered Cancel below.
				v.BeginInvoke(new MethodInvoker(ProgramHost.Field<Button>(v, "btnNew").PerformClick));
			});
			ProgramHost.AnswerMessage("Cancel");
			ProgramHost.AnswerForm<frmVisit>(v =>
			{
				ComboBox visit = ProgramHost.Field<ComboBox>(v, "cmbVisit");
				// Notes, item count and selection joined so one assertion covers all three:
				// "edited; 6 0".
				kept = ProgramHost.Field<TextBox>(v, "txtNotes").Text + "; " + visit.Items.Count + " " + visit.SelectedIndex;
				Set(v, "DoCancel", true);
				v.Close();
			});
			ProgramHost.Do(f => { Activate(f, "Total Caches"); Set(f, "SelCacheID", 1001); ProgramHost.Click(f, "mnuVisits"); });
			Assert.Equal("edited; " + types.Length + " 0", kept);
			for (int i = 0; i < types.Length; i++)
			{
				// Each stored visit is listed as its date in DATEFORMAT, "; ", then its type.
				Assert.Contains(new DateTime(2020, 1, 1 + i).ToString(STool.stool.DATEFORMAT) + "; " + types[i], shown);
			}
		}

		[Fact]
		public void ViewsListBookmarkedMyVisitedAndUnloggedCaches()
		{
			Fresh();
			// GC1002 is bookmarked; below, GC1001 gets a Found visit not logged and GC1002 a Found
			// visit that is logged.
			ProgramHost.Do(f => { MapController.Setts.UserName = "ann"; Activate(f, "Total Caches"); Set(f, "SelCacheID", 1002); ProgramHost.Click(f, "mnuBookmark"); });
			AddVisit(1001, 1, false);
			AddVisit(1002, 1, true);

			ProgramHost.Do(f => ProgramHost.Click(f, "mnuViewBookmarked"));
			Assert.Equal(new[] { "1002" }, Listed());
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuViewMy"));
			Assert.Equal(new[] { "1001" }, Listed());
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuViewVisited"));
			Assert.Equal(new[] { "1001", "1002" }, Listed().OrderBy(x => x));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuViewUnlogged"));
			Assert.Equal(new[] { "1001" }, Listed());
			Assert.Equal("Unlogged Caches", ProgramHost.Field<Label>(ProgramHost.Main, "lblLocationName").Text);
			Assert.Empty(ProgramHost.Messages);
		}

		/// <summary>Chooses a filter field, fills in its value (text or combo) and taps Filter.</summary>
		static List<string> Filter(string field, string op, string value)
		{
			ProgramHost.Do(f =>
			{
				ProgramHost.Field<ComboBox>(f, "cmbField").SelectedItem = field;
				if (op != null) ProgramHost.Field<ComboBox>(f, "cmbOperator").SelectedItem = op;
				ComboBox combo = ProgramHost.Field<ComboBox>(f, "cmbFilter");
				// A field with fixed values shows cmbFilter; any other takes its value from
				// txtFilter.
				if (combo.Visible) combo.SelectedItem = value;
				else ProgramHost.Field<TextBox>(f, "txtFilter").Text = value;
				f.pbFilter_MouseUp(f, null);
			});
			Assert.Empty(ProgramHost.Messages);
			return Listed();
		}

		[Fact]
		public void FilterByTextComboAndDistance()
		{
			Fresh();
			ProgramHost.Do(f =>
			{
				// Home sits on GC1001, giving it distance 0; GC1002 is 0.1° north and east, well
				// over 1 in either unit, so the two distance filters split the caches.
				MapController.Setts.MetricMapUnits = 0;
				MapController.Setts.Home = new STool.stool.DoublePoint { Y = 27.5, X = -82.5 };
				Activate(f, "Total Caches");
			});
			// FORT matches Old Fort, so the Name filter ignores case and takes part of a name.
			Assert.Equal(new[] { "1002" }, Filter("Name", null, "FORT"));
			Assert.Equal(new[] { "1002" }, Filter("Available", "=", "Unavailable"));
			Assert.Equal(new[] { "1001" }, Filter("Difficulty", "<", "3"));
			Assert.Equal(new[] { "1001" }, Filter("Distance", "<", "1"));
			Assert.Equal(new[] { "1002" }, Filter("Distance", ">=", "1"));
		}

		[Fact]
		public void ACacheViewedInALocationIsOfferedAsRecent()
		{
			string dir = Fresh();
			// Bay is 20 around (27.55, -82.45), 0.05° from each cache on both axes, so it holds
			// both.
			NewLocation(m =>
			{
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "Bay";
				ProgramHost.Field<TextBox>(m, "txtLat").Text = "27.55";
				ProgramHost.Field<TextBox>(m, "txtLong").Text = "-82.45";
				ProgramHost.Field<TextBox>(m, "txtDistance").Text = "20";
			});
			// Viewing GC1002 from Bay records it as recent for that location, and that must
			// survive the reopen.
			ProgramHost.Do(f => { Activate(f, "Bay"); Set(f, "SelCacheID", 1002); ProgramHost.Click(f, "mnuView"); });
			Reopen(dir);
			ProgramHost.Do(f => Activate(f, "Bay"));
			Assert.Equal(new[] { "1002" }, Filter("Recent IDs", "=", "GC1002"));
			Assert.Equal(new[] { "1002" }, Filter("Recent Names", "=", "Old Fort"));
			// A view that is no location offers no recent caches.
			ProgramHost.Do(f => { ProgramHost.Click(f, "mnuViewBookmarked"); ProgramHost.Field<ComboBox>(f, "cmbField").SelectedItem = "Recent IDs"; });
			Assert.Empty(ProgramHost.Field<ComboBox>(ProgramHost.Main, "cmbFilter").Items);
		}

		[Fact]
		public void SortByAColumnBothWays()
		{
			Fresh();
			ProgramHost.Do(f => Activate(f, "Total Caches"));
			ListView lv = ProgramHost.Field<ListView>(ProgramHost.Main, "lvCaches");
			// The index is looked up from the header, so the test holds if the columns are
			// reordered.
			int name = lv.Columns.IndexOf(ProgramHost.Field<ColumnHeader>(ProgramHost.Main, "clmCachesName"));
			List<string> first = null;
			ProgramHost.Do(f => Call(f, "lvCaches_ColumnClick", null, new ColumnClickEventArgs(name)));
			first = Listed();
			ProgramHost.Do(f => Call(f, "lvCaches_ColumnClick", null, new ColumnClickEventArgs(name)));
			List<string> second = Listed();
			Assert.Equal(new[] { "1001", "1002" }, first);   // Bay Walk, Old Fort
			Assert.Equal(new[] { "1002", "1001" }, second);
		}

		/// <summary>Checked state of the cache list's rows, top to bottom.</summary>
		static bool[] Checks()
		{
			bool[] checks = null;
			ProgramHost.Do(f => checks = ProgramHost.Field<ListView>(f, "lvCaches").Items.Cast<ListViewItem>().Select(i => i.Checked).ToArray());
			return checks;
		}

		[Fact]
		public void CheckAndClearAllAboveAndBelow()
		{
			Fresh();
			ProgramHost.Do(f => { Activate(f, "Total Caches"); Call(f, "pbCheckAll_MouseUp", null, null); });
			Assert.Equal(new[] { true, true }, Checks());
			// Check Above from row 0 checks just row 0, so the selected row is in the range.
			ProgramHost.Do(f => { Call(f, "pbClearAll_MouseUp", null, null); ProgramHost.Field<ListView>(f, "lvCaches").Items[0].Selected = true; ProgramHost.Click(f, "mnuCheckAbove"); });
			Assert.Equal(new[] { true, false }, Checks());
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuCheckBelow"));
			Assert.Equal(new[] { true, true }, Checks());
			// Clear Below from row 1 clears row 1 itself.
			ProgramHost.Do(f => { ProgramHost.Field<ListView>(f, "lvCaches").Items[0].Selected = false; ProgramHost.Field<ListView>(f, "lvCaches").Items[1].Selected = true; ProgramHost.Click(f, "mnuClearBelow"); });
			Assert.Equal(new[] { true, false }, Checks());
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuClearAbove"));
			Assert.Equal(new[] { false, false }, Checks());
		}

		[Fact]
		public void CheckedCachesAreMarkedUnavailableAndIgnoredAndKeptThat()
		{
			string dir = Fresh();
			// Each Yes answers the confirmation of the Mark As command that follows it.
			ProgramHost.AnswerMessage("Yes");
			ProgramHost.Do(f => { Activate(f, "Total Caches"); ProgramHost.Field<ListView>(f, "lvCaches").Items[0].Checked = true; ProgramHost.Click(f, "mnuUnavailable"); });
			ProgramHost.AnswerMessage("Yes");
			ProgramHost.Do(f => { Call(f, "pbClearAll_MouseUp", null, null); ProgramHost.Field<ListView>(f, "lvCaches").Items[1].Checked = true; ProgramHost.Click(f, "mnuIgnored"); });

			Reopen(dir);
			ProgramHost.Do(f => Activate(f, "Total Caches"));
			// After the reopen, GC1001 is stored unavailable yet still listed, while ignored
			// GC1002 is left out of Total Caches.
			Assert.False(MapController.CacheLoader["1001"].Cache.Available);
			Assert.True(MapController.CacheLoader.Ignored.ContainsKey("1002"));
			Assert.Equal(new[] { "1001" }, Listed());
		}

		[Fact]
		public void CentreHomeOnACache()
		{
			Fresh();
			ProgramHost.Do(f => { Activate(f, "Total Caches"); Set(f, "SelCacheID", 1002); ProgramHost.Click(f, "mnuCacheCenter"); });
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal(27.6, MapController.Setts.Home.Y, 6);
			Assert.Equal(-82.4, MapController.Setts.Home.X, 6);
			// ReadSettings reloads the stored settings, so an unchanged Home proves Centre saved
			// it.
			ProgramHost.Do(f => MapController.Setts.ReadSettings());
			Assert.Equal(27.6, MapController.Setts.Home.Y, 6);
		}

		static string Detail(Action<frmMain> tap)
		{
			string text = null;
			ProgramHost.Do(f => { tap(f); text = ProgramHost.Field<TextBox>(f, "txtDetail").Text; });
			return text;
		}

		[Fact]
		public void DetailsShowDescriptionHintLogsBugsVisitsAndWaypoints()
		{
			Fresh();
			AddVisit(1001, 3, false);
			// With ShowHint 0 the description text carries the hint encoded; the Hint button then
			// shows it as a message.
			string text = Detail(f => { MapController.Setts.ShowHint = 0; Activate(f, "Total Caches"); Set(f, "SelCacheID", 1001); ProgramHost.Click(f, "mnuView"); });
			Assert.Contains("A walk by the bay.", text);
			Assert.Contains("Park by the pier & walk north.", text);
			Assert.Contains("ENCODED HINT:\r\nHaqre n ebpx", text);
			ProgramHost.Do(f => f.pbHint_MouseUp(null, null));
			Assert.Equal(new[] { "Under a rock" }, ProgramHost.Messages);
			Assert.Contains("Nice walk.", Detail(f => f.pbShowLogs_MouseUp(null, null)));
			Assert.Contains("Rubber Duck", Detail(f => f.pbShowBugs_MouseUp(null, null)));
			// Index 3 of the offered types is Write Note.
			Assert.Contains("TYPE:\tWrite Note", Detail(f => f.pbShowVisits_MouseUp(null, null)));
			// The waypoint view of GC1002 shows ST1002.
			text = Detail(f => { Set(f, "SelCacheID", 1002); ProgramHost.Click(f, "mnuView"); f.pbShowWaypoints_MouseUp(null, null); });
			Assert.Contains("ST1002", text);
			Assert.Empty(ProgramHost.Messages);
		}

		[Fact]
		public void CopyLatLongAndOpenTheWebPage()
		{
			Fresh();
			string copied = null;
			ProgramHost.Do(f =>
			{
				MapController.Setts.LatLongFormat = STool.Settings.LatLongFormats.DD;
				Activate(f, "Total Caches");
				Set(f, "SelCacheID", 1001);
				ProgramHost.Click(f, "mnuView");
				f.pbCopyLatLong_MouseUp(null, null);
				copied = OpenNETCF.Windows.Forms.Clipboard.GetClipboardText();
			});
			Assert.Equal("27.5, -82.5", copied);

			// With no http key under ClassesRoot the browser lookup fails and exactly one message
			// is shown.
			Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree("http", false);
			ProgramHost.Do(f => f.pbOpenWebPage_MouseUp(null, null));
			Assert.Contains("Could not get browser information.", Assert.Single(ProgramHost.Messages));
			try
			{
				// An open command that runs a program doing nothing lets the page open without a
				// message.
				Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("http\\Shell\\Open\\Command").SetValue("", "/bin/true %1");
				ProgramHost.Do(f => f.pbOpenWebPage_MouseUp(null, null));
				Assert.Empty(ProgramHost.Messages);
			}
			finally
			{
				// Removed again so no other test finds the key.
				Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree("http", false);
			}
		}
	}
}
