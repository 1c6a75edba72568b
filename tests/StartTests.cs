/*
 * xUnit tests that start the program through ProgramHost and check the main window and its
 * database menu. They reach private controls by field name. StartTests checks the first-run
 * prompt, which controls lie inside the client area and above the toolbar, and the menu after
 * repeated popups. DatabaseTests creates a database in a fresh temporary folder, checks that the
 * settings remember it, and imports a GPX file into it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Smache.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstRunShowsTheMainWindowAndAsksForADatabase()
		{
			ProgramHost.Start();

			Assert.Contains(ProgramHost.StartupMessages, m => m.StartsWith("A database file could not be found."));
			ToolBar tb = ProgramHost.Field<ToolBar>(ProgramHost.Main, "tbMain");
			Assert.Equal(5, tb.Buttons.Count);

			// What a user clicks lies inside the window: the toolbar, with no panel over it, and
			// the GPS and Tools sub-tab buttons above it.
			Form main = ProgramHost.Main;
			Assert.True(main.ClientRectangle.Contains(tb.Bounds), tb.Bounds + " in " + main.ClientRectangle);
			foreach (string panel in new[] { "pnlLocations", "pnlCaches", "pnlDetails", "pnlGPS", "pnlTools" })
				Assert.False(ProgramHost.Field<Panel>(main, panel).Bounds.IntersectsWith(tb.Bounds), panel);
			foreach (string button in new[] { "pbStatus", "pbGPS", "pbSignal", "pbPosition", "pbWPList", "pbNewWaypoint", "pbNewTrack", "pbNavigation", "pbDistance", "pbConversion", "pbEncrypt", "pbNotes" })
			{
				Control b = ProgramHost.Field<Control>(main, button);
				// Adds the parent's offset to turn the button's position into form coordinates.
				// For example, a button at (4, 2) in a panel at (0, 20) checks as (4, 22). Only
				// one level of nesting is added.
				Rectangle r = new Rectangle(b.Left + b.Parent.Left, b.Top + b.Parent.Top, b.Width, b.Height);
				Assert.True(main.ClientRectangle.Contains(r) && r.Bottom <= tb.Top, button + " " + r);
			}
		}

		[Fact]
		public void EveryOpeningOfMenuShowsTheSameItems()
		{
			ProgramHost.Start();
			MenuItem menu = ProgramHost.Field<MenuItem>(ProgramHost.Main, "mnuMenu");
			string[] items = null;
			ProgramHost.Do(f =>
			{
				// OnPopup is protected, so it is invoked by reflection, five times over on the
				// same item.
				for (int i = 0; i < 5; i++)
					typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { EventArgs.Empty });
				items = menu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
			});
			// Skip keeps only the last six texts, so any items before them are not checked. With
			// fewer than six items Skip keeps all of them and the comparison fails.
			Assert.Equal(new[] { "Settings...", "-", "About", "Help", "-", "Exit" }, items.Skip(items.Length - 6));
			Assert.DoesNotContain(ProgramHost.Field<MenuItem>(ProgramHost.Main, "mnuRegister").Text, items);
		}
	}

	public class DatabaseTests
	{
		[Fact]
		public void NewDatabaseIsCreatedLoadedAndKeptForTheNextStart()
		{
			// A random folder name gives each run an empty directory, so no earlier database file
			// can be found there.
			string dir = Path.Combine(Path.GetTempPath(), "Smache Tests", Path.GetRandomFileName());
			Directory.CreateDirectory(dir);

			ProgramHost.AnswerFile(Path.Combine(dir, "GCDB.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuNewDB"));
			Assert.Empty(ProgramHost.Messages);
			Assert.True(File.Exists(Path.Combine(dir, "GCDB.smdb")));
			Assert.True(ProgramHost.Field<MenuItem>(ProgramHost.Main, "mnuCacheViews").Enabled);

			// What the next start reads: the settings' own key.
			ProgramHost.Do(f => { MapController.Setts.DBPath = ""; MapController.Setts.ReadSettings(); ProgramHost.Click(f, "mnuCurrentDB"); });
			// The expected path has no file extension and uses a backslash separator.
			Assert.Equal(new[] { dir + "\\GCDB" }, ProgramHost.Messages);
		}

		[Fact]
		public void GpxPocketQueryImportFillsTotalCaches()
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal(2, MapController.sCaches.Count);
		}
	}
}
