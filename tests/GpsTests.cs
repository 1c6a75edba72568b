/*
 * Tests the GPS features against a simulated receiver. GpsFeed links two pseudo-terminals with
 * socat and writes the same fixed NMEA position to one end on a background thread, and the program
 * is pointed at the other end through Setts.GPSPortName. Each test switches GPS on by tapping
 * pbGPS, polls with Until until the listener or the labels catch up, and switches it off before
 * the feed is disposed. Tests that save data reopen the database file afterwards to check what was
 * written. Only the clock in the sentences changes, so every expected reading is constant.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SDS;
using Xunit;
using static Smache.Tests.ProgramHost;

namespace Smache.Tests
{
	/// <summary>
	/// A GPS receiver of its own: a socat pseudo-terminal pair under /tmp with a unique name, fed
	/// with a GGA, GSA and RMC sentence every 200 ms, the time of day going on by a second each time.
	/// </summary>
	sealed class GpsFeed : IDisposable
	{
		/// <summary>
		/// Path of the terminal link the program opens; feed is the link the writer thread writes
		/// to.
		/// </summary>
		public readonly string Port;
		readonly string feed;
		readonly Process socat;
		readonly Thread writer;
		volatile bool stop;

		public GpsFeed()
		{
			string name = Path.Combine("/tmp", "smache-gps-" + Path.GetRandomFileName().Replace(".", ""));
			Port = name;
			feed = name + "-feed";
			// socat runs until Dispose kills it, and both links exist only once it has made the
			// terminals, hence the wait below.
			socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + feed + " pty,raw,echo=0,link=" + Port) { UseShellExecute = false });
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!(File.Exists(feed) && File.Exists(Port)))
			{
				if (DateTime.Now > end) throw new TimeoutException("socat made no pty");
				Thread.Sleep(50);
			}
			writer = new Thread(Write);
			writer.IsBackground = true;
			writer.Start();
		}

		void Write()
		{
			// A one-byte buffer together with the Flush after each pass sends every batch of
			// sentences straight to the terminal.
			using (FileStream s = new FileStream(feed, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
			{
				for (int t = 0; !stop; t++)
				{
					// hhmmss built from the pass count: t = 0 gives 120000, and t = 61 gives
					// 120000 + 1 + 100 = 120101.
					string time = (120000 + t % 60 + t / 60 * 100).ToString();
					string nmea = "$GPGGA," + time + ",4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47\r\n" +
						"$GPGSA,A,3,04,05,,09,12,,,24,,,,,2.5,1.3,2.1*39\r\n" +
						"$GPRMC," + time + ",A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W*6A\r\n";
					byte[] b = System.Text.Encoding.ASCII.GetBytes(nmea);
					s.Write(b, 0, b.Length);
					s.Flush();
					Thread.Sleep(200);
				}
			}
		}

		public void Dispose()
		{
			stop = true;
			// The join waits at most 2 s before socat is killed and the links are deleted.
			writer.Join(2000);
			if (!socat.HasExited) socat.Kill();
			socat.WaitForExit(5000);
			File.Delete(feed);
			File.Delete(Port);
		}
	}

	public class GpsTests
	{
		/// <summary>
		/// Polls every 100 ms and throws a TimeoutException after 20 s.
		/// </summary>
		static void Until(Func<bool> done, string what)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!done())
			{
				if (DateTime.Now > end) throw new TimeoutException("waited for " + what);
				Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Because this goes through Do, it also clears ProgramHost.Messages, so any message check
		/// has to come before a Text call.
		/// </summary>
		static string Text(string label)
		{
			string text = null;
			ProgramHost.Do(f => text = ProgramHost.Field<Control>(f, label).Text);
			return text;
		}

		[Fact]
		public void GpsFollowsTheNmeaOnTheStatusAndPositionTabsAndStops()
		{
			ProgramHost.NewDatabase();
			using (GpsFeed gps = new GpsFeed())
			{
				ProgramHost.Do(f =>
				{
					MapController.Setts.GPSPortName = gps.Port;
					MapController.Setts.LatLongFormat = STool.Settings.LatLongFormats.DD;
					MapController.Setts.MetricMapUnits = 0;
					Tap(f, "pbPosition");
					Tap(f, "pbGPS");
				});
				Assert.Empty(ProgramHost.Messages);
				Assert.True(MapController.GPSOn);
				// The test waits for both the 3D fix from GSA and a speed from RMC, so all three
				// sentence types have been parsed before the values are read.
				Until(() => MapController.GpsListener.Status == GPSData.GPSStatusTypes.ThreeDFix && MapController.GpsListener.Speed > 0, "a fix");

				GPSInfo g = MapController.GpsListener;
				// 4807.038 N is 48 degrees 7.038 minutes: 48 + 7.038/60 = 48.1173. Likewise
				// 01131.000 E is 11 + 31/60 = 11.516667.
				Assert.Equal(48.1173, g.Lat, 4);
				Assert.Equal(11.516667, g.Lon, 5);
				// With MetricMapUnits at 0, knots are multiplied by 1.150779 and metres by
				// 3.28083: 22.4 knots is about 25.78 mph, shown as 26, and 545.4 m is about 1789.4
				// ft, shown as 1789.
				Assert.Equal(22.4 * 1.150779, g.Speed, 5);
				Assert.Equal(84.4, g.Direction, 5);
				Assert.Equal(545.4 * 3.28083, g.Altitude, 3);
				// GSA lists five satellites, 04, 05, 09, 12 and 24, followed by PDOP, HDOP and
				// VDOP.
				Assert.Equal(5, g.SVCnt);
				Assert.Equal(2.5, g.PDOP);
				Assert.Equal(1.3, g.HDOP);
				Assert.Equal(2.1, g.VDOP);

				Until(() => Text("lblSpeed") == "26 mph", "the position tab");
				Assert.Equal("84° (E)", Text("lblDirection"));
				Assert.Equal("1789 ft", Text("lblAltitude"));
				Assert.StartsWith("48.1173", Text("lblLatitude"));

				ProgramHost.Do(f => Tap(f, "pbSignal"));
				Until(() => Text("lblSVCnt") == "5", "the status tab");
				Assert.Equal("2.5", Text("lblPDOP"));
				Assert.Equal("1.3", Text("lblHDOP"));
				Assert.Equal("2.1", Text("lblVDOP"));
				ProgramHost.Do(f => Assert.Same(MapController.Imgs.LockStat.Fixed3D, ProgramHost.Field<PictureBox>(f, "pbStatus").Image));

				ProgramHost.Do(f => Tap(f, "pbGPS"));
				Assert.Empty(ProgramHost.Messages);
				Assert.False(MapController.GPSOn);
				// Switching off must also close the serial port, not only clear GPSOn.
				Assert.False(MapController.SerialPort.IsOpen);
			}
		}
	
		[Fact]
		public void SampleWaypointIsAveragedSavedAndReadBack()
		{
			string dir = ProgramHost.NewDatabase();
			using (GpsFeed gps = new GpsFeed())
			{
				ProgramHost.Do(f =>
				{
					MapController.Setts.GPSPortName = gps.Port;
					// The sample beep plays to its end (SoundPlayer.PlaySync), which never comes on
					// a machine with no sound card.
					MapController.Setts.BeepWpt = 0;
					Tap(f, "pbGPS");
					Tap(f, "pbNewWaypoint");
					// Two samples are averaged, and since every sentence carries the same
					// position, the average equals it.
					ProgramHost.Field<NumericUpDown>(f, "nudWaypointCnt").Value = 2;
					ProgramHost.Field<TextBox>(f, "txtWaypointName").Text = "Sample";
					Tap(f, "pbNewSampleWaypoint");
				});
				Until(() => Named("Sample") != null, "the sample waypoint");

				ProgramHost.Do(f => Tap(f, "pbGPS"));
				Assert.Empty(ProgramHost.Messages);
			}

			// Reopening the database reloads the collections from disk, so the waypoint found
			// below is the saved one.
			ProgramHost.AnswerFile(Path.Combine(dir, "GCDB.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuOpenDB"));
			WaypointX sample = Named("Sample");
			Assert.Equal(48.1173, sample.Waypoint.Position.Y, 4);
			Assert.Equal(11.516667, sample.Waypoint.Position.X, 5);
			Assert.Empty(ProgramHost.Messages);
		}
		[Fact]
		public void TrackIsStartedPausedResumedStoppedSavedAndReadBack()
		{
			string dir = ProgramHost.NewDatabase();
			using (GpsFeed gps = new GpsFeed())
			{
				PictureBox pause = null;
				ProgramHost.Do(f =>
				{
					MapController.Setts.GPSPortName = gps.Port;
					MapController.Setts.BeepTrack = 0;
					// the list is filtered by name when the track is stopped, and "Walk" does not match
					ProgramHost.Field<ComboBox>(f, "cmbWPField").SelectedItem = "Name";
					ProgramHost.Field<TextBox>(f, "txtWPValue").Text = "xyz";
					Tap(f, "pbGPS");
					Tap(f, "pbNewTrack");
					ProgramHost.Field<NumericUpDown>(f, "nudTrackInterval").Value = 1;
					ProgramHost.Field<TextBox>(f, "txtTrackName").Text = "Walk";
					Tap(f, "pbStartTrack");
					pause = ProgramHost.Field<PictureBox>(f, "pbPauseTrack");
				});
				// With a 1-second interval, two points show that the track is recording before it
				// is paused.
				Until(() => MapController.GpsListener.WPTrackPointCnt >= 2, "track points");
				ProgramHost.Do(f => Tap(f, "pbPauseTrack"));
				Assert.Same(MapController.Imgs.ResumeSampleTrack.Reg, pause.Image);
				int paused = MapController.GpsListener.WPTrackPointCnt;
				// 2.5 s spans more than two intervals, so an unpaused track would be expected to
				// gain points in that time.
				Thread.Sleep(2500);
				Assert.Equal(paused, MapController.GpsListener.WPTrackPointCnt);
				ProgramHost.Do(f => Tap(f, "pbPauseTrack"));
				Assert.Same(MapController.Imgs.PauseSampleTrack.Reg, pause.Image);
				Until(() => MapController.GpsListener.WPTrackPointCnt > paused, "more track points");
				// A second tap on pbStartTrack stops and saves the track; pbWPClear then clears
				// the name filter set above.
				ProgramHost.Do(f => Tap(f, "pbStartTrack"));
				Assert.Empty(ProgramHost.Messages);
				ProgramHost.Do(f => { Tap(f, "pbGPS"); Tap(f, "pbWPClear"); });
				Assert.Empty(ProgramHost.Messages);
			}
			int points = Named("Walk").Waypoint.Track.Count;
			// At least two points were recorded before the pause and at least one after it.
			Assert.True(points >= 3);

			ProgramHost.AnswerFile(Path.Combine(dir, "GCDB.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuOpenDB"));
			WaypointX walk = Named("Walk");
			ProgramHost.Do(f => MapController.sWaypoints.GetWaypoint(walk.ID, true));
			Assert.Equal(Waypoints.WaypointTypes.Track, walk.Waypoint.Type);
			Assert.Equal(points, walk.Waypoint.Track.Count);
			Assert.Equal(48.1173, walk.Waypoint.Track[points - 1].Y, 4);
			Assert.Empty(ProgramHost.Messages);
		}

		[Fact]
		public void WaypointFilterByNameMatchesPartOfTheNameInAnyCase()
		{
			ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			int home = -1, none = -1;
			ProgramHost.Do(f =>
			{
				ComboBox field = ProgramHost.Field<ComboBox>(f, "cmbWPField");
				field.SelectedItem = "Name";
				ListView list = ProgramHost.Field<ListView>(f, "lvWaypoints");
				ProgramHost.Field<TextBox>(f, "txtWPValue").Text = "oM";
				Tap(f, "pbWPFilter");
				home = list.Items.Count;
				ProgramHost.Field<TextBox>(f, "txtWPValue").Text = "xyz";
				Tap(f, "pbWPFilter");
				none = list.Items.Count;
				Tap(f, "pbWPClear");
			});
			Assert.Empty(ProgramHost.Messages);
			// "oM" matches one name in pq.gpx by part of the name in another case, and "xyz"
			// matches none.
			Assert.Equal(1, home);
			Assert.Equal(0, none);
		}

		[Fact]
		public void NewWaypointFromTypedCoordinatesIsSaved()
		{
			ProgramHost.NewDatabase();
			ProgramHost.AnswerForm<frmWaypoint>(x =>
			{
				ProgramHost.Field<TextBox>(x, "txtName").Text = "Typed";
				ProgramHost.Field<TextBox>(x, "txtLatitude").Text = "48.5";
				ProgramHost.Field<TextBox>(x, "txtLongitude").Text = "-11.25";
				x.Close();
			});
			ProgramHost.Do(f => Tap(f, "pbNewFromXY"));
			Assert.Empty(ProgramHost.Messages);
			WaypointX typed = Named("Typed");
			Assert.Equal(48.5, typed.Waypoint.Position.Y);
			Assert.Equal(-11.25, typed.Waypoint.Position.X);
		}
	}
}
