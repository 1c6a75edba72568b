/*
 * Holds the latest GPS fix, signal quality and map view behind one lock on this object, and
 * renders a small map bitmap from them on a background thread. The GPSData_* handlers store
 * incoming status, position and altitude. StartGPS launches UpdateLoop, which about once a second
 * does four things: samples the position into a queue of up to ten entries, appends track points,
 * averages waypoint samples, and redraws the map when DrawMap is set. The UI reads results through
 * MapBMP, NABMP, WptDistance and NewWaypoint, and polls HasNewMap, HasNewUpdate and HasNewWaypoint
 * to learn when they changed. Reset is expected to run before StartGPS because it sets the start
 * time and loads the symbol sheet and sounds that sampling and drawing use.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Threading;
using System.Media;
using OpenNETCF.Windows.Forms;
using STool;
using SDS;

namespace Smache
{
	public class GPSInfo
	{
		#region Private Members
		/// <summary>
		/// Map size in pixels; UpdateMap, Pan and GetFeature combine it with vScale to work out how
		/// many degrees the view spans.
		/// </summary>
		private int vMapWidth = 212;
		private int vMapHeight = 152;
		/// <summary>
		/// Last finished map image, replaced as a whole by UpdateMap; reading MapBMP hands it out
		/// and clears vNewMap.
		/// </summary>
		private Bitmap vMapBMP = null;
		/// <summary>
		/// Direction arrow image from MapController.Direct, aimed at the selected waypoint when
		/// there is one.
		/// </summary>
		private Bitmap vNABMP = null;
		/// <summary>
		/// Sprite sheet of 5x5 symbols stacked vertically, one row per DrawTypes value;
		/// DrawWaypoint selects the row at (int)DrawType * 5.
		/// </summary>
		private Bitmap vSymbols = null;
		/// <summary>
		/// Set by Reset; AddToTrack measures its track interval in seconds elapsed since this
		/// moment.
		/// </summary>
		private DateTime vStartTime;
		private int vSampleCnt;
		private GPSData.GPSStatusTypes vStatus;
		private int vSVCnt;
		private double vPDOP;
		private double vHDOP;
		private double vVDOP;
		private double vLat;
		private double vLon;
		private double vSpeed;
		private double vDirection;
		/// <summary>
		/// RecordPosition compares vGPSDate with the value it saw on the previous tick
		/// (vLastGPSDate) to count ticks in which the GPS time did not advance.
		/// </summary>
		private DateTime vGPSDate;
		private DateTime vLastGPSDate;
		private double vAltitude;
		/// <summary>
		/// Running extremes since Reset; the minimums start at 50, and only positive readings can
		/// lower them.
		/// </summary>
		private int vMaxSVs;
		private double vMinPDOP;
		private double vMinHDOP;
		private double vMinVDOP;
		/// <summary>
		/// Feet per map pixel. UpdateMap divides it by feet per degree to get degrees per pixel,
		/// and the zoom methods step it along fixed ladders.
		/// </summary>
		private double vScale = 20;
		/// <summary>
		/// View center in degrees; UpdateMap overwrites it with the current fix while following is
		/// on and there is a fix.
		/// </summary>
		private double vLatCenter = 27;
		private double vLongCenter = -82;
		/// <summary>
		/// Text of the distance to the waypoint whose ID equals vWptDistanceID, rebuilt by each
		/// UpdateMap; it stays "0.0" when no waypoint on the map matches.
		/// </summary>
		private string vWptDistance = "";
		private int vWptDistanceID = -1;
		/// <summary>
		/// Recent fixed positions, oldest first, holding at most 10; UpdateMap draws them with
		/// brushes chosen by age.
		/// </summary>
		private Queue PosQ = new Queue();
		/// <summary>
		/// Set by UpdateMap and cleared only by the MapBMP getter.
		/// </summary>
		private bool vNewMap = false;
		/// <summary>
		/// Set on every loop tick and cleared by HasNewUpdate.
		/// </summary>
		private bool vNewUpdate = false;
		/// <summary>
		/// Stop signal for UpdateLoop, set by BailGPS and read without the lock.
		/// </summary>
		private bool vBail = false;
		private bool vDrawMap = false;
		/// <summary>
		/// Set when UpdateLoop quits because the GPS time stopped advancing.
		/// </summary>
		private bool vDoClose = false;
		/// <summary>
		/// Waypoint and track gathering state. Because it is a struct field, statements like
		/// vWP.GatherTrack = true change the field in place; copying it into a local would detach
		/// the changes.
		/// </summary>
		private WaypointData vWP;
		/// <summary>
		/// CountWaypoint sets vNewWpt together with the averaged waypoint in vWpt; the NewWaypoint
		/// getter clears the flag.
		/// </summary>
		private bool vNewWpt = false;
		private WaypointX vWpt = null;
		/// <summary>
		/// Popup bitmap and the position it is anchored to; UpdateMap draws it until KillPopup
		/// clears vPopup.
		/// </summary>
		private bool vPopup = false;
		private Bitmap vPopupBMP = null;
		private double vPopupLat = 0;
		private double vPopupLong = 0;
		private int vPopupID = 0;
		private Waypoints.DrawTypes vPopupDrawType = Waypoints.DrawTypes.Waypoint;
		/// <summary>
		/// Origin for the distance label when there is no fix.
		/// </summary>
		private double vHomeLat = 0;
		private double vHomeLong = 0;
		private bool vAutoZoom = true;
		private bool vFollow = true;
		private bool vLabel = false;
		private bool vAddTrack = true;
		/// <summary>
		/// Seconds between track points, set by StartTrack.
		/// </summary>
		private int vTrackInterval;
		/// <summary>
		/// Number of consecutive ticks with an unchanged GPS time; at 10, UpdateLoop gives up on
		/// the port.
		/// </summary>
		private int SameCount = 0;

		/// <summary>
		/// Loaded in Reset from wav files next to the assembly, or left empty if that fails.
		/// </summary>
		public SoundPlayer GPSSignal;
		public SoundPlayer WaypointSignal;
		#endregion

		#region Public Properties
		/// <summary>
		/// Feet per pixel of the map view.
		/// </summary>
		public double Scale
		{
			get
			{
				lock(this)
				{
					return vScale;
				}
			}

			set
			{
				lock(this)
				{
					vScale = value;
				}
			}
		}

		public int MapWidth
		{
			set
			{
				lock(this)
				{
					vMapWidth = value;
				}
			}
		}

		public int MapHeight
		{
			set
			{
				lock(this)
				{
					vMapHeight = value;
				}
			}
		}

		/// <summary>
		/// Rebuilt from the tick count, so the copy keeps the time but its Kind is Unspecified.
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				lock(this)
				{
					return new DateTime(vStartTime.Ticks);
				}
			}
		}

		public int SampleCnt
		{
			get
			{
				lock(this)
				{
					return vSampleCnt;
				}
			}
		}

		public GPSData.GPSStatusTypes Status
		{
			get
			{
				lock(this)
				{
					return vStatus;
				}
			}
		}

		public int SVCnt
		{
			get
			{
				lock(this)
				{
					return vSVCnt;
				}
			}
		}

		public double PDOP
		{
			get
			{
				lock(this)
				{
					return vPDOP;
				}
			}
		}

		public double HDOP
		{
			get
			{
				lock(this)
				{
					return vHDOP;
				}
			}
		}

		public double VDOP
		{
			get
			{
				lock(this)
				{
					return vVDOP;
				}
			}
		}

		public double Lat
		{
			get
			{
				lock(this)
				{
					return vLat;
				}
			}
		}

		public double Lon
		{
			get
			{
				lock(this)
				{
					return vLon;
				}
			}
		}

		public double Speed
		{
			get
			{
				lock(this)
				{
					return vSpeed;
				}
			}
		}

		public double Direction
		{
			get
			{
				lock(this)
				{
					return vDirection;
				}
			}
		}

		public double Altitude
		{
			get
			{
				lock(this)
				{
					return vAltitude;
				}
			}
		}

		public int MaxSVs
		{
			get
			{
				lock(this)
				{
					return vMaxSVs;
				}
			}
		}

		public double MinPDOP
		{
			get
			{
				lock(this)
				{
					return vMinPDOP;
				}
			}
		}

		public double MinHDOP
		{
			get
			{
				lock(this)
				{
					return vMinHDOP;
				}
			}
		}

		public double MinVDOP
		{
			get
			{
				lock(this)
				{
					return vMinVDOP;
				}
			}
		}

		/// <summary>
		/// Number of samples the current waypoint average needs; it is 0 when no waypoint is being
		/// gathered.
		/// </summary>
		public int WPPointCnt
		{
			get
			{
				lock(this)
				{
					return vWP.WPPointCnt;
				}
			}
		}

		/// <summary>
		/// Samples collected so far; it reports 0 once gathering ends or when no sample list
		/// exists.
		/// </summary>
		public int WPCurrentCount
		{
			get
			{
				lock(this)
				{
					return (vWP.GatherPoint && vWP.LatSamples != null) ? vWP.LatSamples.Count : 0;
				}
			}
		}

		public int WPTrackPointCnt
		{
			get
			{
				lock(this)
				{
					return vWP.TrackPointCnt;
				}
			}
		}

		public bool WPGatherPoint
		{
			get
			{
				lock(this)
				{
					return vWP.GatherPoint;
				}
			}
		}

		public bool WPGatherTrack
		{
			get
			{
				lock(this)
				{
					return vWP.GatherTrack;
				}
			}
		}

		public bool WPTrackPaused
		{
			get
			{
				lock(this)
				{
					return vWP.TrackPaused;
				}
			}
		}

		public bool FollowPosition
		{
			get
			{
				lock(this)
				{
					return vFollow;
				}
			}
			set
			{
				lock(this) 
				{
					vFollow = value;
				}
			}
		}

		public bool AutoZoom
		{
			get
			{
				lock(this)
				{
					return vAutoZoom;
				}
			}
			set
			{
				lock(this)
				{
					vAutoZoom = value;
				}
			}
		}

		public bool ShowLabels
		{
			get
			{
				lock(this)
				{
					return vLabel;
				}
			}
			set
			{
				lock(this)
				{
					vLabel = value;
				}
			}
		}

		public bool AddTrackToMap
		{
			set
			{
				lock(this)
				{
					vAddTrack = value;
				}
			}
		}

		/// <summary>
		/// Reading the bitmap clears vNewMap, so HasNewMap turns false after the first read of each
		/// new map.
		/// </summary>
		public Bitmap MapBMP
		{
			get
			{
				lock(this)
				{
					vNewMap = false;
					return vMapBMP;
				}
			}
		}

		public Bitmap NABMP
		{
			get
			{
				lock(this)
				{
					return vNABMP;
				}
			}
		}

		/// <summary>
		/// Only sticks while following is off or there is no fix; otherwise the next UpdateMap
		/// recenters on the fix.
		/// </summary>
		public double LatCenter
		{
			set
			{
				lock(this)
				{
					vLatCenter = value;
				}
			}
		}

		public double LongCenter
		{
			set
			{
				lock(this)
				{
					vLongCenter = value;
				}
			}
		}

		public bool HasPopup
		{
			get
			{
				lock(this)
				{
					return vPopup;
				}
			}
		}

		public int PopupID
		{
			get
			{
				lock(this)
				{
					return vPopupID;
				}
			}
		}

		public Waypoints.DrawTypes PopupDrawType
		{
			get
			{
				lock(this)
				{
					return vPopupDrawType;
				}
			}
		}
		#endregion

		#region Public Functions
		public enum Directions
		{
			North = 0,
			South = 1,
			East = 2,
			West = 3
		}


		/// <summary>
		/// Moves the view center by a sixth of the map extent along the chosen axis. Feet per
		/// degree is measured along that axis at the current center, and vScale divided by it gives
		/// degrees per pixel. The pixel count uses integer division. With scale 20 and height 152,
		/// North moves 152 / 6 = 25 pixels, which is the latitude equivalent of 500 ft.
		/// </summary>
		public void Pan(GPSInfo.Directions Dir)
		{
			lock(this)
			{
				// Determine how many feet in one degree
				double Ns = STool.stool.LatLongDist(vLatCenter, vLongCenter,
					vLatCenter + ((Dir == GPSInfo.Directions.North ||
					Dir == GPSInfo.Directions.South) ? 1 : 0),
					vLongCenter + ((Dir == GPSInfo.Directions.East ||
					Dir == GPSInfo.Directions.West) ? 1 : 0),
					STool.stool.DistanceUnits.Feet);

				// Determine how many degrees per pixel
				Ns = vScale / Ns;

				// Determine how much to move, in degrees
				double Pan = Ns * (((Dir == GPSInfo.Directions.East ||
					Dir == GPSInfo.Directions.West) ? vMapWidth : vMapHeight) / 6);

				// Calculate the coordinates of the new center
				switch(Dir)
				{
					// North and East increase latitude and longitude; South and West decrease
					// them.
					case GPSInfo.Directions.North:
						vLatCenter += Pan;
						break;
					case GPSInfo.Directions.South:
						vLatCenter -= Pan;
						break;
					case GPSInfo.Directions.East:
						vLongCenter += Pan;
						break;
					case GPSInfo.Directions.West:
						vLongCenter -= Pan;
						break;
				}
			}
		}

		/// <summary>
		/// DP.X is the longitude and DP.Y the latitude. UpdateMap draws the bitmap vertically
		/// centered on that point and clamps it inside the map.
		/// </summary>
		public void SetPopup(Bitmap BMP, STool.stool.DoublePoint DP, int WaypointID, Waypoints.DrawTypes DrawType)
		{
			lock(this)
			{
				vPopupLat = DP.Y;
				vPopupLong = DP.X;
				vPopupBMP = BMP;
				vPopupID = WaypointID;
				vPopupDrawType = DrawType;
				vPopup = true;
			}
		}

		public void SetHome(double Lat, double Long)
		{
			lock(this)
			{	
				vHomeLat = Lat;
				vHomeLong = Long;
			}
		}

		public void KillPopup()
		{
			lock(this)
			{
				vPopup = false;
			}
		}

		/// <summary>
		/// The public wrapper takes the lock; UpdateMap calls vZoomOut directly because it already
		/// holds the lock.
		/// </summary>
		public void ZoomOut(bool UseMetric)
		{
			lock(this)
			{
				vZoomOut(UseMetric);
			}
		}

		/// <summary>
		/// Steps vScale to the next larger rung. The metric ladder keeps metric rungs expressed in
		/// feet: 3.28 is one metre per pixel, and 3280.84 is one kilometre. A value that is off the
		/// ladder moves to the rung after the first threshold it fits under, so imperial 15 becomes
		/// 26.4. The top rung repeats: 2112 stays 2112.
		/// </summary>
		private void vZoomOut(bool UseMetric)
		{
			if(UseMetric)
			{
				if(vScale <= 0.66)
					vScale = 1.31;
				else if(vScale <= 1.31)
					vScale = 3.28;
				else if(vScale <= 3.28)
					vScale = 6.56;
				else if(vScale <= 6.56)
					vScale = 13.12;
				else if(vScale <= 13.12)
					vScale = 32.81;
				else if(vScale <= 32.81)
					vScale = 65.62;
				else if(vScale <= 65.62)
					vScale = 131.23;
				else if(vScale <= 131.23)
					vScale = 328.08;
				else if(vScale <= 328.08)
					vScale = 656.17;
				else if(vScale <= 656.17)
					vScale = 1312.34;
				else
					vScale = 3280.84;
			}
			else
			{
				// The 50-pixel scale bar makes these rungs round labels: 20 gives 1000 ft, 26.4
				// gives 0.25 mi and 52.8 gives 0.5 mi.
				if(vScale <= 0.5)
					vScale = 1;
				else if(vScale <= 1)
					vScale = 2;
				else if(vScale <= 2)
					vScale = 5;
				else if(vScale <= 5)
					vScale = 10;
				else if(vScale <= 10)
					vScale = 20;
				else if(vScale <= 20)
					vScale = 26.4;
				else if(vScale <= 26.4)
					vScale = 52.8;
				else if(vScale <= 52.8)
					vScale = 105.6;
				else if(vScale <= 105.6)
					vScale = 211.2;
				else if(vScale <= 211.2)
					vScale = 528;
				else if(vScale <= 528)
					vScale = 1056;
				else
					vScale = 2112;
			}
		}

		/// <summary>
		/// Takes the lock and then defers to vZoomIn, which UpdateMap also calls while already
		/// holding the lock.
		/// </summary>
		public void ZoomIn(bool UseMetric)
		{
			lock(this)
			{
				vZoomIn(UseMetric);
			}
		}

		/// <summary>
		/// Mirror of vZoomOut, stepping down one rung. The bottom rung is 0.5 ft imperial or 0.66
		/// ft metric, and anything above the top threshold lands on the top rung. An off-ladder
		/// imperial 15 becomes 10.
		/// </summary>
		private void vZoomIn(bool UseMetric)
		{			
			if(UseMetric)
			{
				if(vScale <= 1.31)
					vScale = 0.66;
				else if(vScale <= 3.28)
					vScale = 1.31;
				else if(vScale <= 6.56)
					vScale = 3.28;
				else if(vScale <= 13.12)
					vScale = 6.56;
				else if(vScale <= 32.81)
					vScale = 13.12;
				else if(vScale <= 65.62)
					vScale = 32.81;
				else if(vScale <= 131.23)
					vScale = 65.62;
				else if(vScale <= 328.08)
					vScale = 131.23;
				else if(vScale <= 656.17)
					vScale = 328.08;
				else if(vScale <= 1312.34)
					vScale = 656.17;
				else if(vScale <= 3280.84)
					vScale = 1312.34;
				else
					vScale = 3280.84;
			}
			else
			{
				if(vScale <= 1)
					vScale = 0.5;
				else if(vScale <= 2)
					vScale = 1;
				else if(vScale <= 5)
					vScale = 2;
				else if(vScale <= 10)
					vScale = 5;
				else if(vScale <= 20)
					vScale = 10;
				else if(vScale <= 26.4)
					vScale = 20;
				else if(vScale <= 52.8)
					vScale = 26.4;
				else if(vScale <= 105.6)
					vScale = 52.8;
				else if(vScale <= 211.2)
					vScale = 105.6;
				else if(vScale <= 528)
					vScale = 211.2;
				else if(vScale <= 1056)
					vScale = 528;
				else if(vScale <= 2112)
					vScale = 1056;
				else
					vScale = 2112;
			}
		}
		
		/// <summary>
		/// Chooses which map waypoint UpdateMap measures distance to and aims the direction arrow
		/// at.
		/// </summary>
		public int WptDistanceID
		{
			set
			{
				lock(this)
				{
					vWptDistanceID = value;
				}
			}
		}

		public string WptDistance
		{
			get
			{
				lock(this)
				{
					return vWptDistance;
				}
			}
		}

		/// <summary>
		/// Stores the dilution values and satellite count and keeps the running extremes. It plays
		/// a sound on fix transitions: an exclamation when leaving NoFix if BeepFixOn is 1, and a
		/// beep when entering NoFix if BeepFixOff is 1.
		/// </summary>
		public void GPSData_NewStatus(double PDOP, double HDOP, double VDOP, 
			int SVCount, GPSData.GPSStatusTypes Status)
		{
			lock(this)
			{
				vPDOP = PDOP;
				if(PDOP > 0)
					vMinPDOP = Math.Min(vMinPDOP, PDOP);

				vHDOP = HDOP;
				if(HDOP > 0)
					vMinHDOP = Math.Min(vMinHDOP, HDOP);

				vVDOP = VDOP;
				if(VDOP > 0)
					vMinVDOP = Math.Min(vMinVDOP, VDOP);

				vSVCnt = SVCount;
				vMaxSVs = Math.Max(vMaxSVs, vSVCnt);

				// vStatus still holds the previous status here; it is overwritten only afterwards
				// so the transition can be detected.
				if(vStatus == GPSData.GPSStatusTypes.NoFix)
				{
					if(Status != GPSData.GPSStatusTypes.NoFix && MapController.Setts.BeepFixOn == 1)
						SystemSounds.Exclamation.Play();
				}
				else if(Status == GPSData.GPSStatusTypes.NoFix && MapController.Setts.BeepFixOff == 1)
					SystemSounds.Beep.Play();
				
				vStatus = Status;
			}
		}

		/// <summary>
		/// Only stores the values; RecordPosition and UpdateMap pick them up on the next loop tick.
		/// </summary>
		public void GPSData_NewPosition(double Lat, double Lon, double Speed,
			double Direction, DateTime GPSDate)
		{
			lock(this)
			{
				vLat = Lat;
				vLon = Lon;
				vSpeed = Speed;
				vDirection = Direction;
				vGPSDate = GPSDate;
			}
		}

		public void GPSData_NewAltitude(double Altitude)
		{
			lock(this)
			{
				vAltitude = Altitude;
			}
		}

		/// <summary>
		/// Longitude goes in X and latitude in Y, read under one lock so the pair belongs to the
		/// same fix.
		/// </summary>
		public STool.stool.DoublePoint Position
		{
			get
			{			
				STool.stool.DoublePoint Result = new STool.stool.DoublePoint();

				lock(this)
				{
					Result.X = vLon;
					Result.Y = vLat;
				}

				return Result;
			}
		}

		/// <summary>
		/// Appends the stored position to the track being recorded when the seconds elapsed since
		/// Reset are a multiple of vTrackInterval. It adds at most one point per wall-clock second.
		/// It returns the new point count, or -1 when nothing was added or an error was shown.
		/// Because the loop ticks only about once a second, an interval tick can be missed. At 2000
		/// points it finalises the track through StopTrack without adding it to the map.
		/// </summary>
		public int AddToTrack()
		{
			int Res = -1;

			try
			{
				lock(this)
				{
					int Elapsed = stool.Fix(DateTime.Now.Subtract(vStartTime).TotalSeconds);

					// if gathering a track and the interval has come round
					if(vWP.CurTrack != null && !vWP.TrackPaused && 
						Elapsed % this.vTrackInterval == 0)
					{
						// skip it if already sampled on this second
						if((vWP.LastTrackSample).Ticks / TimeSpan.TicksPerSecond != DateTime.Now.Ticks / TimeSpan.TicksPerSecond) 
						{
							// set time of last sample
							this.vWP.LastTrackSample = DateTime.Now;

							// add to the track
							this.vWP.CurTrack.Waypoint.AddToTrack(this.vLon, this.vLat);

							// update the point count
							this.vWP.TrackPointCnt++;

							//play a beep
							if(MapController.Setts.BeepTrack == 1)
								WaypointSignal.PlaySync();
							
							// if we have 2000 nodes, then stop tracking
							if(vWP.TrackPointCnt >= 2000)
								this.StopTrack(this.vWP.CurTrack.Waypoint.Name, 
									this.vWP.CurTrack.Waypoint.Note, false);

							// TrackPointCnt still holds the count after a StopTrack here, so the
							// 2000th point also returns 2000.
							Res = vWP.TrackPointCnt;
						}
					}
				}
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error adding point to track.");
			}

			return Res;
		}

		/// <summary>
		/// Toggles pausing and returns the new state; AddToTrack skips paused tracks.
		/// </summary>
		public bool PauseTrack()
		{
			bool Res = false;

			lock(this)
			{
				this.vWP.TrackPaused = !vWP.TrackPaused;

				Res = vWP.TrackPaused;
			}

			return Res;
		}

		/// <summary>
		/// Finalises the track being recorded. Name and Note replace the current values only when
		/// they are not null. It builds the list item, adds the track to sWaypoints and writes its
		/// record. When Add is true it also puts the track into MapWaypoints under its ID string,
		/// and any failure there is ignored. Clearing CurTrack at the end makes AddToTrack stop.
		/// With no current track, the first dereference throws and the error goes to ShowError with
		/// GatherTrack already false.
		/// </summary>
		public void StopTrack(string Name, string Note, bool Add)
		{
			try
			{
				lock(this)
				{
					// we are done
					this.vWP.GatherTrack = false;

					if(Name != null)
						vWP.CurTrack.Waypoint.Name = Name;
					if(Note != null)
						vWP.CurTrack.Waypoint.Note = Note;

					// its list item, as a new sample waypoint gets one, so the waypoint list can show it
					vWP.CurTrack.Waypoint.UpdateLVI(MapController.Setts.WaypointColumns, MapController.Setts.MetricMapUnits, MapController.Setts.Home);

					//add it to the master and write it to the DB
					MapController.sWaypoints.Add(this.vWP.CurTrack);
					// Called by AddToTrack at 2000 points and by UpdateLoop when the port stalls,
					// both times with Add false.
					MapController.sWaypoints.UpdateWaypointRecord(this.vWP.CurTrack, true);

					// add to map cache
					if(Add)
					{
						try
						{
							lock(MapController.MapWaypoints)
							{
								MapController.MapWaypoints.Add(this.vWP.CurTrack.ID.ToString(),  
									this.vWP.CurTrack);
							}
						}
						catch {}
					}

					//null it out
					vWP.CurTrack = null;
				}
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error setting track.");
			}
		}

		/// <summary>
		/// Creates a track waypoint with the next ID from sWaypoints. Its first point is the
		/// position stored at call time, and the counters and last-sample time are reset. Interval
		/// is the number of seconds AddToTrack waits between points.
		/// </summary>
		public void StartTrack(string Name, string Note, int Interval)
		{
			try
			{
				lock(this)
				{
					// create the waypoint
					vWP.CurTrack = new WaypointX();
					vWP.CurTrack.SetID(MapController.sWaypoints.NextID());

					vWP.CurTrack.Waypoint = new Waypoint_(vWP.CurTrack, Waypoints.WaypointTypes.Track);
					vWP.CurTrack.Waypoint.Name = Name;
					vWP.CurTrack.Waypoint.Note = Note;
				
					// add the first point
					stool.DoublePoint DP = new stool.DoublePoint();

					DP.X = this.vLon;
					DP.Y = this.vLat;
					vWP.CurTrack.Waypoint.AddToTrack(DP);

					// mark as recording
					this.vWP.GatherTrack = true;
					this.vWP.TrackPaused = false;

					// set points count = 1
					this.vWP.TrackPointCnt = 1;

					// set time of last sample
					this.vWP.LastTrackSample = DateTime.Now;

					// set the interval
					this.vTrackInterval = Interval;
				}
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error setting track.");
			}
		}

		/// <summary>
		/// Runs from UpdateLoop under the lock while GatherPoint is set. Each call may add one
		/// sample. Once the sample count reaches WPPointCnt, the new waypoint's position is the
		/// arithmetic mean: latitudes 27.1, 27.3 and 27.2 with a count of 3 give 27.2. It sets
		/// vNewWpt, then ends gathering even if building the waypoint failed.
		/// </summary>
		private void CountWaypoint()
		{
			try
			{
				// skip it if already on this second
				if(vWP.LastWaypointSample.Second != DateTime.Now.Second)
				{
					vWP.LatSamples.Add(vLat);
					vWP.LonSamples.Add(vLon);

					if(MapController.Setts.BeepWpt == 1)
						WaypointSignal.PlaySync();
				}

				if(vWP.LatSamples.Count >= vWP.WPPointCnt)
				{
					try
					{
						double Lat = 0;
						double Lon = 0;
						foreach(double Samp in vWP.LatSamples)
							Lat += Samp;			
						foreach(double Samp in vWP.LonSamples)
							Lon += Samp;

						vWpt = new WaypointX();
						vWpt.SetID(MapController.sWaypoints.NextID());
						vWpt.Waypoint = new Waypoint_(vWpt, Waypoints.WaypointTypes.Waypoint);
				
						STool.stool.DoublePoint DP = new stool.DoublePoint();
						DP.X = Lon / vWP.LonSamples.Count;
						DP.Y = Lat / vWP.LatSamples.Count;

						vWpt.Waypoint.Position = DP;

						if(MapController.Setts.BeepWpt == 1)
							SystemSounds.Exclamation.Play();

						//We have a new waypoint, alert thread
						vNewWpt = true;
					}
					catch(Exception ex)
					{
						MapController.ShowError(ex, "Error creating waypoint.");
					}

					//we're done
					vWP.WPPointCnt = 0;
					vWP.GatherPoint = false;
				}
			}
			catch(Exception ex)
			{
				MapController.ShowError(ex, "Error taking waypoint sample.");
			}
		}

		/// <summary>
		/// Starts averaging over PointCnt samples; from the next tick on, UpdateLoop calls
		/// CountWaypoint because GatherPoint is true.
		/// </summary>
		public void StartWP(int PointCnt)
		{
			lock(this)
			{
				vWP.WPPointCnt = PointCnt;
				vWP.LatSamples = new ArrayList();
				vWP.LonSamples = new ArrayList();
				vWP.LastWaypointSample = DateTime.Now;
				vWP.GatherPoint = true;
			}
		}

		/// <summary>
		/// Ends gathering; the collected samples stay in the lists, but WPCurrentCount reports 0
		/// from now on.
		/// </summary>
		public void CancelWP()
		{
			lock(this)
			{
				vWP.WPPointCnt = 0;
				vWP.GatherPoint = false;
			}
		}
		#endregion

		#region Private Functions
		/// <summary>
		/// Private struct held by value in vWP, so its members must be changed through the field
		/// itself.
		/// </summary>
		private struct WaypointData
		{
			public int WPPointCnt;
			public int TrackPointCnt;
			public ArrayList LatSamples;
			public ArrayList LonSamples;
			public bool GatherPoint;
			public bool GatherTrack;
			public WaypointX CurTrack;
			public bool TrackPaused;
			public DateTime LastTrackSample;
			public DateTime LastWaypointSample;
		}

		/// <summary>
		/// Returns the object to a no-fix starting state. The dilution values start at 50 so the
		/// first positive readings can lower the minimums. A fresh WaypointData drops any track or
		/// waypoint in progress without saving it. It also loads the symbol sheet from an embedded
		/// resource and the sounds from the assembly folder, falling back to empty players if that
		/// throws.
		/// </summary>
		public void Reset()
		{
			lock(this)
			{
				vStartTime = System.DateTime.Now;
				SameCount = 0;
				vSampleCnt = 0;
				vStatus = GPSData.GPSStatusTypes.NoFix;
				vSVCnt = 0;
				vPDOP = 50;
				vHDOP = 50;
				vVDOP = 50;
				vLat = 0;
				vLon = 0;
				vSpeed = 0;
				vDirection = 0;
				vAltitude = 0;
				vMaxSVs = 0;
				vMinPDOP = 50;
				vMinHDOP = 50;
				vMinVDOP = 50;
				vWP = new WaypointData();

				// load icon
				vSymbols = new Bitmap(Assembly.GetExecutingAssembly().
					GetManifestResourceStream("Smache.Images.WaypointSymbols.bmp"));

				// load sounds
				try
				{
					string Loc = System.IO.Path.GetDirectoryName(
						Assembly.GetExecutingAssembly().Location);
					GPSSignal = new SoundPlayer(Loc + "\\GPSSignal.wav");
					WaypointSignal = new SoundPlayer(Loc + "\\Waypoint.wav");
				}
				catch
				{
					GPSSignal = new SoundPlayer();
					WaypointSignal = new SoundPlayer();
				}

				// clear position queue
				PosQ = new Queue();
			}
		}

		/// <summary>
		/// Draws a fresh map under the lock. Degrees per pixel is scale divided by feet per degree,
		/// measured at the center. A point maps to x = (lon - MinLon) / EW and y = Height + 1 -
		/// (lat - MinLat) / NS, so north is up. If LatLongDist gives about 364,000 ft per degree of
		/// latitude, scale 20 gives NS of about 0.000055, and 76 pixels span about 0.0042 degrees
		/// either side. Auto-zoom changes vScale only after drawing, so it shows in the next frame.
		/// An exception before publishing keeps the previous map.
		/// </summary>
		public void UpdateMap()
		{
			try
			{
				double Lat;
				double Lon;
				double Scale;
				int Width;
				int Height;
				double NS;
				double EW;
				double MinLat;
				double MinLon;
				double MaxLat;
				double MaxLon;
				Bitmap BMap = null;
				Bitmap NABMap = null;
				Graphics GMap;
				string LenLbl;
				string LblTmp;
				string ScaleTxt;
				Point Pc;
				int ZoomMod = 0;		
				double Leng;
				double Dist;
				double NA;
				SizeF SF;
				int ScaleX;
				int ScaleY;
				int Xo;
				int Trk;
				bool DrewPos = false;
				stool.DoublePoint DPs;
				stool.DoublePoint DPf;
				stool.DoublePoint LblPos;
				// cache last used settings
				bool InMetric = MapController.Setts.MetricMapUnits == 1;
				// A TrackLen of 1 adds each track's length to its label.
				int LineMeasure = MapController.Setts.TrackLen;

				lock(this)
				{
					// only follow the position while there is a fix
					if(vStatus != GPSData.GPSStatusTypes.NoFix)
					{
						// While following, the view centers on the fix before the extent is worked
						// out.
						if(vFollow)
						{
							// Move to position
							vLatCenter = vLat;
							vLongCenter = vLon;
						}
					}

					Lat = vLatCenter;
					Lon = vLongCenter;
					Scale = vScale;
					Width = vMapWidth;
					Height = vMapHeight;
	
					// Determine how many feet North
					Leng = STool.stool.LatLongDist(Lat, Lon, Lat + 1, Lon,
						STool.stool.DistanceUnits.Feet);
					// Degrees of latitude per pixel.
					NS = Scale / Leng;
	
					// calc distance in ft
					MinLat = Lat - (NS * (Height / 2));
					MaxLat = Lat + (NS * (Height / 2));
	
					// now cols
					Leng = STool.stool.LatLongDist(Lat, Lon, Lat, Lon + 1,
						STool.stool.DistanceUnits.Feet);
					// Degrees of longitude per pixel, measured at the center latitude.
					EW = Scale / Leng;
	
					// calc distance in ft
					MinLon = Lon - (EW * (Width / 2));
					MaxLon = Lon + (EW * (Width / 2));
	
					// Create a image from the map (rowscols)
	
					BMap = new Bitmap(Width, Height);
					//use a graphics object to draw on the image
					GMap = Graphics.FromImage(BMap);
					// Everything else is drawn over this background.
					GMap.FillRectangle(MapController.Map.BrMapBack,
						0,
						0,
						Width,
						Height);

					// label for the waypoint distance
					LenLbl = "0.0";
       			
					// Loop through waypoint list
					lock(MapController.MapWaypoints)
					{
						try
						{
							// Locks are taken in the order this, then MapWaypoints, then each
							// waypoint. Code taking them in the opposite order while this runs
							// would deadlock. Any exception ends the waypoint pass silently.
							foreach (WaypointX EachWpt in MapController.MapWaypoints.Values)
							{
								lock(EachWpt)
								{
									// Single markers are drawn as symbols; every other type is
									// drawn as a track polyline.
									if(EachWpt.Waypoint.Type == Waypoints.WaypointTypes.Waypoint)  //Single Marker not a track
									{
										// see if the point is within the map view
										if(EachWpt.Waypoint.IsNear(MinLon, MinLat, MaxLon, MaxLat))
										{
											//draw it
											Pc = DrawWaypoint(GMap, 
												MinLon, MinLat, EW, NS, Height,
												EachWpt.Waypoint.Position.X, EachWpt.Waypoint.Position.Y,
												EachWpt.Waypoint.DrawType);

											// label it
											if(vLabel)
												GMap.DrawString(EachWpt.Waypoint.Name, MapController.Map.Fnt,
													MapController.Map.BrText,
													Pc.X + 8,
													Pc.Y - 8);
										}//IsNear

										// Cache waypoints get a line to the entry keyed by the
										// negated RelatedCache, so 42 looks up "-42"; a missing
										// entry draws nothing.
										if(EachWpt.Waypoint.DrawType == Waypoints.DrawTypes.CacheWaypoint)
										{
											WaypointX Bullet = ((WaypointX)MapController.MapWaypoints[((EachWpt.Waypoint.RelatedCache * -1).ToString())]);

											if (Bullet != null)
											{
												DPs = EachWpt.Waypoint.Position;
												DPf = Bullet.Waypoint.Position;
							
												// draw it
												GMap.DrawLine(MapController.Map.PnTrack,
													(int)((DPf.X - MinLon) / EW),
													(int)((Height + 1) - (DPf.Y - MinLat) / NS),
													(int)((DPs.X - MinLon) / EW),
													(int)((Height + 1) - (DPs.Y - MinLat) / NS));
											}
										}//Distance
							
										// handle distance mode 
										if(EachWpt.ID == vWptDistanceID)
										{
											// handle this
											if(vStatus != GPSData.GPSStatusTypes.NoFix)
												Dist = stool.LatLongDist(vLat, vLon,
													EachWpt.Waypoint.Position.Y, EachWpt.Waypoint.Position.X,
													STool.stool.DistanceUnits.Feet);
											else
												Dist = stool.LatLongDist(vHomeLat, vHomeLong,
													EachWpt.Waypoint.Position.Y, EachWpt.Waypoint.Position.X,
													STool.stool.DistanceUnits.Feet);

											// NA is half the map's shorter side in feet. On a
											// 212x152 map at scale 20 the shorter side is 152 px,
											// about 3040 ft, so NA is about 1520 ft. Beyond about
											// 1267 ft (five sixths of NA) the map zooms out, and
											// under about 507 ft (a third of NA) it zooms in. When
											// several checks run, the last one decides, and the
											// map moves only one rung per frame.
											if(vAutoZoom && vStatus != GPSData.GPSStatusTypes.NoFix)
											{
												if(vMapHeight > vMapWidth)
													NA = STool.stool.LatLongDist(MinLat, MinLon, MinLat, MaxLon,
														STool.stool.DistanceUnits.Feet) / 2;
												else
													NA = STool.stool.LatLongDist(MinLat, MinLon, MaxLat, MinLon,
														STool.stool.DistanceUnits.Feet) / 2;

												if(Dist > (NA / 6 * 5))
													ZoomMod = -1;
												else if(Dist < (NA / 3))
													ZoomMod = 1;
											}

											// label it
											LenLbl = LabelLength(Dist, InMetric);

											// The arrow is only aimed at a target while there is a
											// fix; DrewPos keeps the default arrow from replacing
											// it.
											if(vStatus != GPSData.GPSStatusTypes.NoFix)
											{
												// get the arrow for the screen
												NABMap = MapController.Direct.GetDirectional(Direction, 
													vLat, vLon,
													EachWpt.Waypoint.Position.Y,
													EachWpt.Waypoint.Position.X,
													vSpeed);

												// mark that we had a destination
												DrewPos = true;
											}
										}
									}
									else  //Track
									{
										// see if the track is within the map view
										if(EachWpt.Waypoint.IsNear(MinLon, MinLat, MaxLon, MaxLat))
										{
											// draw the lines
											LblPos.X = 0;
											// The label position follows the last segment drawn,
											// or stays at 0,0 when none is visible.
											LblPos.Y = 0;

											// Each segment joins point Trk - 1 to point Trk, so a
											// track with fewer than two points draws nothing.
											for(Trk = 1; 
												Trk < EachWpt.Waypoint.Track.Count; Trk++)
											{
												DPs = EachWpt.Waypoint.Track[Trk];
												DPf = EachWpt.Waypoint.Track[Trk - 1];
							
												// only draw segments on the map
												if(MapController.LineIsInMap(DPs, DPf, MinLon, MaxLon, MinLat, MaxLat))
												{
													// draw it
													GMap.DrawLine(MapController.Map.PnTrack,
														(int)((DPf.X - MinLon) / EW),
														(int)((Height + 1) - (DPf.Y - MinLat) / NS),
														(int)((DPs.X - MinLon) / EW),
														(int)((Height + 1) - (DPs.Y - MinLat) / NS));

													// remember for the label
													if(vLabel)
													{
														LblPos.X = (DPs.X - MinLon) / EW;
														LblPos.Y = (Height + 1) - (DPs.Y - MinLat) / NS;
													}
												}
											}

											// label it
											if(vLabel)
											{
												// LabelLength takes feet, so the result of
												// TrackLength(0) is multiplied by 5280 first.
												if(LineMeasure == 1)
													LblTmp = EachWpt.Waypoint.Name + ": " +
														LabelLength(EachWpt.Waypoint.TrackLength(0) * 
														5280, InMetric);
												else
													LblTmp = EachWpt.Waypoint.Name;

												// Clamped so the label keeps at least 4 px from the
												// left edge and 10 px from the bottom edge.
												GMap.DrawString(LblTmp, MapController.Map.Fnt,  
													MapController.Map.BrText,
													(float)Math.Max(4, LblPos.X + 9),
													(float)Math.Min(Height - 10, LblPos.Y - 9));
											}
										}

										// handle distance mode 
										if(EachWpt.ID == vWptDistanceID)
										{
											// handle this
											if(vStatus != GPSData.GPSStatusTypes.NoFix)
												Dist = stool.LatLongDist(
													vLat, vLon,
													EachWpt.Waypoint.Track[0].Y,
													EachWpt.Waypoint.Track[0].X,
													STool.stool.DistanceUnits.Feet);
											else
												Dist = stool.LatLongDist(
													vHomeLat, vHomeLong,
													EachWpt.Waypoint.Track[0].Y,
													EachWpt.Waypoint.Track[0].X,
													STool.stool.DistanceUnits.Feet);

											// Same thresholds as for single waypoints, but Dist
											// here is measured to the track's first point, while
											// the arrow aims at Waypoint.Position.
											if(vAutoZoom && vStatus != GPSData.GPSStatusTypes.NoFix)
											{
												if(vMapHeight > vMapWidth)
													NA = STool.stool.LatLongDist(MinLat, MinLon, MinLat, MaxLon,
														STool.stool.DistanceUnits.Feet) / 2;
												else
													NA = STool.stool.LatLongDist(MinLat, MinLon, MaxLat, MinLon,
														STool.stool.DistanceUnits.Feet) / 2;

												if(Dist > (NA / 6 * 5))
													ZoomMod = -1;
												else if(Dist < (NA / 3))
													ZoomMod = 1;
											}

											// label it
											LenLbl = LabelLength(Dist, InMetric);

											if(vStatus != GPSData.GPSStatusTypes.NoFix)
											{
												// get the arrow for the screen
												NABMap = MapController.Direct.GetDirectional(Direction, 
													vLat, vLon,
													EachWpt.Waypoint.Position.Y,
													EachWpt.Waypoint.Position.X,
													vSpeed);

												// mark that we had a destination
												DrewPos = true;
											}
										}
									}
								}
							}//loop waypoints
						}//try
						catch
						{
						}
					}//lock(MapWaypoints)

					// need at least a default arrow for the screen
					if(!DrewPos)
						NABMap = MapController.Direct.GetDirectional(Direction, vLat, vLon, -181, -181, vSpeed);
							
					// The track being recorded is drawn only while GatherTrack and AddTrackToMap
					// are both true.
					if(vWP.CurTrack != null)
					{
						try
						{
                     		//Handle the new track
							if(vWP.GatherTrack && vWP.CurTrack != null && this.vAddTrack)
							{
								// draw the lines
								LblPos.X = 0;
								LblPos.Y = 0;
								for(Trk = 1; 
									Trk < vWP.CurTrack.Waypoint.Track.Count; Trk++)
								{
									DPs = vWP.CurTrack.Waypoint.Track[Trk];
									DPf = vWP.CurTrack.Waypoint.Track[Trk - 1];
							
									// only draw segments on the map
									if(MapController.LineIsInMap(DPs, DPf, MinLon, MaxLon, MinLat, MaxLat))
									{
                                		// draw it
										GMap.DrawLine(MapController.Map.PnTrack,
											(int)((DPf.X - MinLon) / EW),
											(int)((Height + 1) - (DPf.Y - MinLat) / NS),
											(int)((DPs.X - MinLon) / EW),
											(int)((Height + 1) - (DPs.Y - MinLat) / NS));

										// remember for the label
										if(vLabel)
										{
											LblPos.X = (DPs.X - MinLon) / EW;
											LblPos.Y = (Height + 1) - (DPs.Y - MinLat) / NS;
										}
									}
								}

								// label it
								if(vLabel)
								{
									// Unlike saved tracks, this label is not clamped to the map
									// edges.
									GMap.DrawString("NEW: " + LabelLength(vWP.CurTrack.Waypoint.TrackLength(0) * 5280, 
										InMetric), MapController.Map.Fnt, MapController.Map.BrText,
										(float)LblPos.X + 9, (float)LblPos.Y - 9);
					
								}
							}
						}
						catch
						{
						}
					}

					// plot the points
					try
					{
						// Recent positions are drawn only while there is a fix.
						if(vStatus != GPSData.GPSStatusTypes.NoFix)
						{
					     	// draw the standard positions
							Xo = PosQ.Count - 1;
                     		// Xo counts down from Count - 1, so the oldest entry uses BrPos[Count
                     		// - 1] and the newest uses BrPos[0]; with up to 10 entries the index
                     		// reaches 9.
                     		foreach(STool.stool.DoublePoint GPos in PosQ)
							{
								MapController.Map.Pos.X = (int)((GPos.X - MinLon) / EW - 2);
								MapController.Map.Pos.Y = (int)((Height + 1) - (GPos.Y - MinLat) / NS - 2);

							    // check for CurPos
								if(Xo == 0)
								{
									// The newest position's rectangle, moved 2 px further up-left,
									// is outlined again with PnCurPos after the loop.
									MapController.Map.CurPos.X = MapController.Map.Pos.X - 2;
									MapController.Map.CurPos.Y = MapController.Map.Pos.Y - 2;
								}

								GMap.FillEllipse(MapController.Map.BrPos[Xo], MapController.Map.Pos);
								Xo--;
							}

							// draw the current one twice
							GMap.DrawEllipse(MapController.Map.PnCurPos, MapController.Map.CurPos);
						}
					}
					catch
					{
					}

					// Draw Scale
					try
					{
						// The bar is 50 pixels wide, so its label is 50 times the feet-per-pixel
						// scale. Scale 20 reads "1000 ft", 26.4 gives 1320 ft and reads "0.25 mi",
						// and metric 3.28 gives 164 ft, about "50 m".
						Leng = Scale * 50;

						if(InMetric)
						{
							Leng = STool.stool.FeetToMeters(Leng);

							if(Leng > 999)
								ScaleTxt = Math.Round(Leng / 1000, 2) + " km";
							else
								ScaleTxt = Math.Round(Leng, 0) + " m";
						}
						else
						{
							if(Leng > 1300)
								ScaleTxt = Math.Round(Leng / 5280, 2) + " mi";
							else
								ScaleTxt = Math.Round(Leng, 0) + " ft";
						}
					
						// draw the scale bar
						ScaleX = vMapWidth - 54;
						// The bar runs from 54 to 4 pixels left of the right edge, three pixels
						// thick, just above the bottom edge.
						ScaleY = vMapHeight - 7;
						GMap.DrawLine(MapController.Map.PnScale, ScaleX, ScaleY, 
							ScaleX + 50, ScaleY);
						GMap.DrawLine(MapController.Map.PnScale, ScaleX, ScaleY + 1, 
							ScaleX + 50, ScaleY + 1);
						GMap.DrawLine(MapController.Map.PnScale, ScaleX, ScaleY + 2, 
							ScaleX + 50, ScaleY + 2);
						// Status bar
						SF = GMap.MeasureString(ScaleTxt, MapController.Map.ScaleFnt);
						// The text is right-aligned 4 px from the edge and placed above the bar.
						ScaleX = vMapWidth - (int)(SF.Width + 4);
						ScaleY = vMapHeight - (int)(SF.Height + 6);
						GMap.DrawString(ScaleTxt, MapController.Map.ScaleFnt,
							MapController.Map.BrScale,
							ScaleX, ScaleY);

						// handle the zoom
						if(ZoomMod > 0)
							this.vZoomIn(InMetric);
						else if(ZoomMod < 0)
							this.vZoomOut(InMetric);
					}
					catch
					{
					}

					// draw the popop
					if(vPopup)
					{
						try
						{
							// Places the bitmap vertically centered on its point, then clamps it
							// inside the map. A bitmap larger than the map ends up pinned at the
							// top-left.
							Pc = new Point((int)((vPopupLong - MinLon) / EW),
								(int)((Height + 1) - (vPopupLat - MinLat) / NS - vPopupBMP.Height/2));

							if(Pc.X > vMapWidth - vPopupBMP.Width)
								Pc.X = vMapWidth - vPopupBMP.Width;
							if(Pc.X < 0)
								Pc.X = 0;
							if(Pc.Y > vMapHeight - vPopupBMP.Height)
								Pc.Y = vMapHeight - vPopupBMP.Height;
							if(Pc.Y < 0)
								Pc.Y = 0;

							GMap.DrawImage(vPopupBMP, Pc.X, Pc.Y);
						}
						catch
						{
						}
					}

					try
					{
						// Border drawn last so it sits over everything else.
						GMap.DrawRectangle(MapController.Map.PnScale, 0, 0, Width-1, Height-1);
					}
					catch {}

					// dispose
					GMap.Dispose();				

					// The bitmap, arrow and distance label are published together, and vNewMap
					// signals the UI.
					vMapBMP = BMap;
					vNABMP = NABMap;
					vWptDistance = LenLbl;
					vNewMap = true;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Maps a tap at pixel x,y back to latitude and longitude using the same center and scale
		/// as the last drawing. Height / 2 and Width / 2 use integer division, so (106, 76) on a
		/// 212x152 map is exactly the center. It returns the ID of the first map entry whose
		/// Position lies strictly within 4 pixels on both axes, or 0 when none does. Only the
		/// cached view values are read under this object's lock.
		/// </summary>
		public int GetFeature(int x, int y)
		{
			double Lat;
			double Lon;
			double Scale;
			int Width;
			int Height;
			double NS;
			double EW;

			// cache vars
			lock(this)
			{
				Lat = vLatCenter;
				Lon = vLongCenter;
				Scale = vScale;
				Width = vMapWidth;
				Height = vMapHeight;
			}

			// Determine how many feet North
			double Leng = STool.stool.LatLongDist(Lat, Lon, Lat + 1, Lon,
				STool.stool.DistanceUnits.Feet);
			NS = Scale / Leng;

			// now cols
			Leng = STool.stool.LatLongDist(Lat, Lon, Lat, Lon + 1,
				STool.stool.DistanceUnits.Feet);
			EW = Scale / Leng;

			// figure out what lat/lon this is
			double mLat = Lat + (NS * (Height / 2 - y));
			double mLon = Lon - (EW * (Width / 2 - x));

			// search
			lock(MapController.MapWaypoints)
			{
				foreach(WaypointX EachWpt in MapController.MapWaypoints.Values)
				{
					stool.DoublePoint DP = EachWpt.Waypoint.Position;

					if(DP.X > mLon - EW * 4 && DP.X < mLon + EW * 4 &&
						DP.Y > mLat - NS * 4 && DP.Y < mLat + NS * 4)
					{
						return EachWpt.ID;
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Returns the top-left of a 5x5 symbol drawn 2 px up and left of the point, so the symbol
		/// is centered on it.
		/// </summary>
		private Point DrawWaypoint(Graphics Gr, double XMin, double YMin, 
			double XRatio, double YRatio, int MapHeight,
			double WptX, double WptY, Waypoints.DrawTypes DrawType)
		{
			Point Res = new Point((int)((WptX - XMin) / XRatio - 2), 
				(int)(MapHeight + 1 - (WptY - YMin) / YRatio - 2));

			Gr.DrawImage(vSymbols, 
				new Rectangle(Res.X, Res.Y, 5, 5),
				new Rectangle(0, (int)DrawType * 5, 5, 5),
				GraphicsUnit.Pixel);

			return Res;
		}

		/// <summary>
		/// Runs from UpdateLoop under the lock; the Status, Lon and Lat properties re-enter the
		/// same lock. With a fix it updates the stall counter, drops the oldest queued position
		/// once 10 are held, queues the new one and counts the sample. Without a fix SameCount
		/// keeps its value, yet DoClose is still set from it.
		/// </summary>
		private void RecordPosition(ref bool DoClose)
		{
			// record position to overlay GPS on map
			if(Status != GPSData.GPSStatusTypes.NoFix)
			{
				if(vLastGPSDate == vGPSDate)
					SameCount++;
				else
					SameCount = 0;
				vLastGPSDate = vGPSDate;
				
				if(PosQ.Count == 10)
					PosQ.Dequeue();

				STool.stool.DoublePoint DP = new stool.DoublePoint();
				DP.X = Lon;
				DP.Y = Lat;
				PosQ.Enqueue(DP);

				if(MapController.Setts.DoBeep == 1)
					GPSSignal.PlaySync();

				vSampleCnt++;
			} 

			// At one tick per second, 10 ticks with the same GPS time is about ten seconds without
			// new data.
			DoClose = SameCount >= 10;
		}

		/// <summary>
		/// Length is in feet. Imperial switches to miles at 1300 ft: 2640 gives "0.5 mi" and 1299
		/// gives "1299 ft". Metric converts to metres first and switches to kilometres at 1000 m:
		/// 5000 ft is about 1524 m, giving "1.52 km".
		/// </summary>
		private string LabelLength(double Length, bool InMetric)
		{
			if(!InMetric)
			{
				if(Length >= 1300)
					return Math.Round(Length / 5280, 2) + " mi";
				else
					return Math.Round(Length, 0) + " ft";
			}
			else
			{
				Length = Length / 3.280839895;

				if(Length >= 1000)
					return Math.Round(Length / 1000, 2) + " km";
				else
					return Math.Round(Length, 0) + " m";
			}
		}

		/// <summary>
		/// Each call starts another thread running UpdateLoop.
		/// </summary>
		public void StartGPS()
		{
			vDoClose = false;
			vBail = false;

			// start the gps gather loop
			Thread T = new Thread(new ThreadStart(UpdateLoop));
			T.Start();
		}

		/// <summary>
		/// Polls every 100 ms and acts when more than 950 ms have passed on Environment.TickCount.
		/// The steps run in order: record the position, check for a stall, add a track point,
		/// sample the waypoint, draw the map, flag the update. The whole step holds the lock, so UI
		/// reads wait while a map is drawn. On a stall it reports the error, stops any track
		/// without adding it to the map, sets vDoClose and exits.
		/// </summary>
		private void UpdateLoop()
		{
			bool DoClose = false;
			int nTick = 0;
			int lTick = 0;
			
			while(!vBail)
			{
				// LOCKED
				lock(this)  
				{
					// only update about once a second
					nTick = Environment.TickCount;
					// lTick starts at 0, so the first pass normally acts at once.
					if(Math.Abs(nTick - lTick) > 950)
					{
						lTick = nTick;
						
						// check for port data
						RecordPosition(ref DoClose);
						if(DoClose)
						{
							MapController.ShowError(new Exception("Port data stopped."), "Data from the port cannot be read.");
							if(vWP.GatherTrack)
								this.StopTrack(null, null, false);

							vDoClose = true;
							break;
						}

						// The returned point count is not needed here.
						AddToTrack();
						if(this.WPGatherPoint)
							CountWaypoint();
						
						// Only Draw Maps If needed
						if(vDrawMap) UpdateMap();
                        
                        vNewUpdate = true;
					}
				} // LOCKED

				// Sleeping outside the lock lets the UI read properties between ticks.
				Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Not cleared here; reading MapBMP clears it.
		/// </summary>
		public bool HasNewMap
		{
			get
			{
				lock(this)
				{
					return vNewMap;
				}
			}
		}

		/// <summary>
		/// Reads and clears the flag in one locked step, so only one caller sees each tick as new.
		/// </summary>
		public bool HasNewUpdate()
		{
			bool Res, Ret;
			lock(this)
			{
				Res = vNewUpdate;
				vNewUpdate = false;

				Ret = Res;
			}

			return Ret;
		}

		/// <summary>
		/// Cleared by reading NewWaypoint.
		/// </summary>
		public bool HasNewWaypoint
		{
			get
			{
				lock(this)
				{
					return vNewWpt;
				}
			}
		}

		public bool DoClose
		{	
			get
			{
				lock(this)
				{
					return vDoClose;
				}
			}
		}

		/// <summary>
		/// UpdateLoop sees the flag at its next check, after the current step and sleep finish.
		/// </summary>
		public void BailGPS()
		{
			vBail = true;
		}

		/// <summary>
		/// When false, UpdateLoop skips UpdateMap, so the map and the distance label stop changing.
		/// </summary>
		public bool DrawMap
		{
			set
			{
				lock(this)
				{
					vDrawMap = value;
				}
			}
		}

		/// <summary>
		/// Reading it clears vNewWpt; vWpt itself keeps the last waypoint built.
		/// </summary>
		public WaypointX NewWaypoint
		{
			get
			{
				lock(this)
				{
					vNewWpt = false;
					return vWpt;
				}
			}
		}
		#endregion


	}
}
