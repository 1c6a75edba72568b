/*
 * Exercises the file database through the program's own New and Open Database menus. Records are
 * imported or added, the database is reopened from its GCDB.smdb file, and the collections are
 * checked as the reopen leaves them. Two further tests check a new database's empty location and
 * that calls made from outside the program throw authorization exceptions.
 */
using System.Collections;
using System.IO;
using SDS;
using Xunit;

namespace Smache.Tests
{
	/// <summary>
	/// The file database's rules, reached as the program reaches them: through New and Open
	/// Database, which build the collections in LoadDB.
	/// </summary>
	public class SdsTests
	{
		/// <summary>
		/// The file name matches the one NewDatabase gives its file dialog. Opening must raise no
		/// message box.
		/// </summary>
		static void Reopen(string dir)
		{
			ProgramHost.AnswerFile(Path.Combine(dir, "GCDB.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuOpenDB"));
			Assert.Empty(ProgramHost.Messages);
		}

		[Fact]
		public void ImportedRecordsReadBackAfterTheDatabaseIsOpenedAgain()
		{
			string dir = ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			Reopen(dir);

			CacheX c = null, c2 = null;
			ProgramHost.Do(f => { c = MapController.sCaches.GetCache(1001, true); c2 = MapController.sCaches.GetCache(1002, false); });
			Assert.Equal("GC1001", c.Cache.CacheID);
			Assert.Equal("Bay Walk", c.Cache.Name);
			Assert.Equal("Ann", c.Owner);
			Assert.Equal(1.5, c.Cache.Difficulty);
			Assert.True(c.Cache.Available);
			// X is compared to six decimal places.
			Assert.Equal(-82.5, c.Position.X, 6);
			Assert.Equal("Under a rock", c.Cache.Detail.Hint);
			Assert.Equal(2, c.Cache.Detail.Logs.Count);
			Assert.Equal("Rubber Duck", ((BugX)c.Cache.Detail.Bugs[0]).Bug.Name);
			Assert.False(c2.Cache.Available);
			Assert.NotNull(MapController.sCacheWaypoints.FindCacheWaypointByCode("ST1002"));
		}

		[Fact]
		public void CacheMapKeepsLinksWhoseIdsWouldJoinAlike()
		{
			string dir = ProgramHost.NewDatabase();
			ProgramHost.Do(f =>
			{
				// Area 1 with cache 23 and area 12 with cache 3.
				MapController.sCacheMap.Add(new CacheMapLink(23, 1));
				MapController.sCacheMap.Add(new CacheMapLink(3, 12));
				// With no separator, area and cache joined give "1"+"23" = "123" and "12"+"3" =
				// "123". The two links must still stay apart after the reopen.
				MapController.sCacheMap.UpdateIndexes(MapController.sCacheMap.List, null, 0);
			});
			Reopen(dir);

			Assert.Equal(2, MapController.sCacheMap.Count);
			// A count of 2, and area 1 listing only "23", show neither link was merged with or
			// mistaken for the other.
			Assert.Equal(new ArrayList { "23" }, MapController.sCacheMap.CacheList(1));
		}

		[Fact]
		public void ALocationWithNoCachesListsNone()
		{
			ProgramHost.NewDatabase();
			CacheLoad load = null;
			ProgramHost.Do(f => load = MapController.World.GetAllCaches());
			Assert.Equal(0, load.Loaded.Count);
		}

		[Fact]
		public void AForeignCallerIsRefused()
		{
			// Start runs first so the program is up when the constructor and import are called
			// from the test assembly.
			ProgramHost.Start();
			Assert.Throws<SDSAuthorizedException>(() => new Bookmarks(Path.GetTempFileName()));
			Assert.Throws<SExport.SExportAuthorizeException>(() => SExport.Importer.ImportGPSRecords(ProgramHost.Data("pq.gpx"), "1 of 1", null, null, null, null, null, 3, null, null, true));
		}
	}
}
