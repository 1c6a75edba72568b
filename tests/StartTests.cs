using System.IO;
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
		}
	}

	public class DatabaseTests
	{
		[Fact]
		public void NewDatabaseIsCreatedLoadedAndKeptForTheNextStart()
		{
			string dir = Path.Combine(Path.GetTempPath(), "Smache Tests", Path.GetRandomFileName());
			Directory.CreateDirectory(dir);

			ProgramHost.AnswerFile(Path.Combine(dir, "GCDB.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuNewDB"));
			Assert.Empty(ProgramHost.Messages);
			Assert.True(File.Exists(Path.Combine(dir, "GCDB.smdb")));
			Assert.True(ProgramHost.Field<MenuItem>(ProgramHost.Main, "mnuCacheViews").Enabled);

			// What the next start reads: the settings' own key.
			ProgramHost.Do(f => { MapController.Setts.DBPath = ""; MapController.Setts.ReadSettings(); ProgramHost.Click(f, "mnuCurrentDB"); });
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
