/*
 * Acts as a static hub that the rest of the program shares: the loaded data stores, settings, GPS
 * objects, drawing resources and button bitmaps all live in static fields here. File names for
 * every store are built from Setts.DBPath. Clean compacts the database in a fixed order: visits,
 * caches, logs, bugs, cache waypoints, waypoints, then the cache map. Each step writes temp files
 * under one random prefix and passes ID lists to later steps, and the real files are swapped in
 * only when every step succeeds. The class also draws the heading and destination dial, registers
 * waypoints shown on the map, handles edit-menu commands for the active text box, and starts and
 * stops the GPS reader thread.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using OpenNETCF.IO.Serial;
using OpenNETCF.Windows.Forms;
using System.Collections;
using System.Reflection;
using STool;
using SDS;

namespace Smache
{
	/// <summary>
	/// Every member is static, so all forms read and write the same stores, settings, images and
	/// GPS state, and nothing needs an instance.
	/// </summary>
	public class MapController
	{
		/// <summary>
		/// Holds the pens, brushes, fonts and rectangles used for drawing, kept in the static Map
		/// field; because this is a struct, assignments through MapController.Map change the shared
		/// value, while a copy in a local variable changes only that copy.
		/// </summary>
		public struct DrawItems
		{
			public Pen PnCurPos;
			public Pen PnTrack;
			public Pen PnCurTrack;
			public Pen PnMark;
			public Pen PnNA;
			public Pen PnScale;
			public Pen PnPopup;
			public Pen PnConnect;
			public Brush[] BrPos;
			public Brush BrWPt;
			public Brush BrText;
			public Brush BrMark;
			public Brush BrNA;
			public Brush BrMapBack;
			public Brush BrNABack;
			public Brush BrScale;
			public Brush BrPopupText;
			public Brush BrPopup;
			public Font Fnt;
			public Font ScaleFnt;
			public Rectangle Pos;
			public Rectangle CurPos;
			public Rectangle WPtR;
			/// <summary>
			/// Only allocates BrPos with ten empty slots; the brushes in it and every other member
			/// must be assigned before drawing.
			/// </summary>
			public void Initialize()
			{
				BrPos = new Brush[10];
			}
		}

		public struct PushButton
		{
			public Bitmap Reg;
			public Bitmap Inv;
			public Bitmap Dis;
			/// <summary>
			/// Each non-null name loads the embedded resource "Smache.Images." + name + ".bmp"; the
			/// fields are cleared first, so calling Fill again with a null name drops an earlier
			/// bitmap instead of keeping it.
			/// </summary>
			public void Fill(string RegName, string InvName, string DisName)
			{
				Assembly curAssembly = Assembly.GetExecutingAssembly();
				Reg = null;
				Inv = null;
				Dis = null;
				// A null name leaves that state without an image, as SetImages does for buttons
				// that have no disabled look.
				if (RegName != null)
					Reg = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+RegName+".bmp"));
				if (InvName != null)
					Inv = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+InvName+".bmp"));
				if (DisName != null)
					Dis = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+DisName+".bmp"));
			}
		}

		public struct ToggleButton
		{
			public Bitmap On;
			public Bitmap Off;
			public Bitmap Dis;
			/// <summary>
			/// Uses the same resource naming and null handling as PushButton.Fill, with one bitmap
			/// for each toggle state plus a disabled one.
			/// </summary>
			public void Fill(string OnName, string OffName, string DisName)
			{
				Assembly curAssembly = Assembly.GetExecutingAssembly();
				On = null;
				Off = null;
				Dis = null;
				if (OnName != null)
					On = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+OnName+".bmp"));
				if (OffName != null)
					Off = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+OffName+".bmp"));
				if (DisName != null)
					Dis = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+DisName+".bmp"));
			}
		}

		public struct PanButton
		{
			public Bitmap Norm;
			public Bitmap Right;
			public Bitmap Left;
			public Bitmap Up;
			public Bitmap Down;
			/// <summary>
			/// Loads five bitmaps, the resting image and one for each pan direction, following the
			/// same resource naming and null rules as the other Fill methods.
			/// </summary>
			public void Fill(string NormName, string RightName,
				string LeftName, string UpName, string DownName)
			{
				Assembly curAssembly = Assembly.GetExecutingAssembly();
				Norm = null;
				Right = null;
				Left = null;
				Up = null;
				Down = null;
				if (NormName != null)
					Norm = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+NormName+".bmp"));
				if (RightName != null)
					Right = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+RightName+".bmp"));
				if (LeftName != null)
					Left = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+LeftName+".bmp"));
				if (UpName != null)
					Up = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+UpName+".bmp"));
				if (DownName != null)
					Down = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+DownName+".bmp"));
			}
		}

		public struct LockStatus
		{
			public Bitmap Off;
			public Bitmap Searching1;
			public Bitmap Searching2;
			public Bitmap Searching3;
			public Bitmap Searching4;
			public Bitmap Searching5;
			public Bitmap Searching6;
			public Bitmap Searching7;
			public Bitmap Searching8;
			public Bitmap Fixed2D;
			public Bitmap Fixed3D;
			/// <summary>
			/// Eight names fill eleven bitmaps: one off image, five distinct searching frames, and
			/// two fixed images.
			/// </summary>
			public void Fill(string OffName, string S1Name,
				string S2Name, string S3Name, string S4Name, string S5Name,
				string L2Name, string L3Name)
			{
				Assembly curAssembly = Assembly.GetExecutingAssembly();
				Off = null;
				Searching1 = null;
				Searching2 = null;
				Searching3 = null;
				Searching4 = null;
				Searching5 = null;
				Searching6 = null;
				Searching7 = null;
				Searching8 = null;
				Fixed2D = null;
				Fixed3D = null;
				if (OffName != null)
					Off = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+OffName+".bmp"));
				if (S1Name != null)
					Searching1 = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+S1Name+".bmp"));
				if (S2Name != null)
					Searching2 = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+S2Name+".bmp"));
				if (S3Name != null)
					Searching3 = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+S3Name+".bmp"));
				if (S4Name != null)
					Searching4 = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+S4Name+".bmp"));
				if (S5Name != null)
					Searching5 = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+S5Name+".bmp"));
				// Searching6 to Searching8 reuse the S4, S3 and S2 images, so the eight searching
				// frames run 1, 2, 3, 4, 5, 4, 3, 2.
				if (S4Name != null)
					Searching6 = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+S4Name+".bmp"));
				if (S3Name != null)
					Searching7 = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+S3Name+".bmp"));
				if (S2Name != null)
					Searching8 = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+S2Name+".bmp"));
				if (L2Name != null)
					Fixed2D = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+L2Name+".bmp"));
				if (L3Name != null)
					Fixed3D = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+L3Name+".bmp"));
			}
		}

		//-------- Filenames ------------------------------------------------
		private const string vLocationSuffix = "Loc.smx";
		private const string vRecentSuffix = "Rec.smx";
		private const string vCacheMapSuffix = "Map.smx";
		private const string vCacheIndexSuffix = "Cache.smx";
		private const string vCacheRecordSuffix = "Cache.smd";
		private const string vDetailSuffix = "Detail.smd";
		private const string vBugIndexSuffix = "Bug.smx";
		private const string vBugRecordSuffix = "Bug.smd";
		private const string vLogIndexSuffix = "Log.smx";
		private const string vLogRecordSuffix = "Log.smd";
		private const string vVisitIndexSuffix = "Visit.smx";
		private const string vVisitRecordSuffix = "Visit.smd";
		private const string vWaypointIndexSuffix = "Waypoint.smx";
		private const string vWaypointRecordSuffix = "Waypoint.smd";
		private const string vWaypointTrackSuffix = "Track.smd";
		private const string vBookmarkSuffix = "Bookmark.smx";
		private const string vCacheWaypointIndexSuffix = "CacheWP.smx";
		private const string vCacheWaypointRecordSuffix = "CacheWP.smd";

		/// <summary>
		/// Appends the last folder name of DBPath to DBPath itself; for DBPath "\Data\Geo" this
		/// gives "\Data\Geo\Geo", so LocationFile becomes "\Data\Geo\Geo.Loc.smx". If DBPath has no
		/// backslash, LastIndexOf returns -1, the +1 makes it 0, and the whole path is repeated.
		/// </summary>
		public static string Prefix
		{
			get
			{
				return  Setts.DBPath + "\\" + Setts.DBPath.Substring(Setts.DBPath.LastIndexOf("\\")+1);
			}
		}
		public static string LocationFile
		{
			get { return Prefix + "."+vLocationSuffix; }
		}
		public static string RecentFile
		{
			get { return Prefix + "."+vRecentSuffix; }
		}
		public static string CacheMapFile
		{
			get { return Prefix + "."+vCacheMapSuffix; }
		}
		public static string CacheIndexFile
		{
			get { return Prefix + "."+vCacheIndexSuffix; }
		}
		public static string CacheRecordFile
		{
			get { return Prefix + "."+vCacheRecordSuffix; }
		}
		public static string DetailFile
		{
			get { return Prefix + "."+vDetailSuffix; }
		}
		public static string BugIndexFile
		{
			get { return Prefix + "."+vBugIndexSuffix; }
		}
		public static string BugRecordFile
		{
			get { return Prefix + "."+vBugRecordSuffix; }
		}
		public static string LogIndexFile
		{
			get { return Prefix + "."+vLogIndexSuffix; }
		}
		public static string LogRecordFile
		{
			get { return Prefix + "."+vLogRecordSuffix; }
		}
		public static string VisitIndexFile
		{
			get { return Prefix + "."+vVisitIndexSuffix; }
		}
		public static string VisitRecordFile
		{
			get { return Prefix + "."+vVisitRecordSuffix; }
		}
		public static string WaypointIndexFile
		{
			get { return Prefix + "."+vWaypointIndexSuffix; }
		}
		public static string WaypointRecordFile
		{
			get { return Prefix + "."+vWaypointRecordSuffix; }
		}
		public static string WaypointTrackFile
		{
			get { return Prefix + "."+vWaypointTrackSuffix; }
		}
		public static string BookmarkFile
		{
			get { return Prefix + "."+vBookmarkSuffix; }
		}
		public static string CacheWaypointIndexFile
		{
			get { return Prefix + "."+vCacheWaypointIndexSuffix; }
		}
		public static string CacheWaypointRecordFile
		{
			get { return Prefix + "."+vCacheWaypointRecordSuffix; }
		}

		/// <summary>
		/// These stores stay null until loaded elsewhere; Clean sets them back to null, so code
		/// that uses them after a clean must reload them first.
		/// </summary>
		public static SDS.Locations sLocations = null;
		public static SDS.Waypoints sWaypoints = null;
		public static SDS.CacheWaypoints sCacheWaypoints = null;
		public static SDS.Caches sCaches = null;
		public static SDS.Logs sLogs = null;
		public static SDS.Bugs sBugs = null;
		public static SDS.Visits sVisits = null;
		public static SDS.CacheMap sCacheMap = null;
		public static SDS.Bookmarks sBookmarks = null;//============================================ Bookmarks
		public static SDS.CacheLoad CacheLoader = null;
		
		/// <summary>
		/// Maps a waypoint ID, as a string, to the WaypointX shown on the map; the AddToMap
		/// overloads add to it under a lock on this table.
		/// </summary>
		public static Hashtable MapWaypoints = new Hashtable();
		public static SDS.LocationX CurLoc = null;
		public static SDS.LocationX World = null;
		public static SDS.CacheX CurCache = null;
		public static Port SerialPort = null;
		public static bool GPSOn = false;
		public struct LatLongString
		{
			public string X;
			public string Y;
		}
		public static LatLongString LatLongCB = new LatLongString();

		/// <summary>
		/// Setts supplies DBPath for every file path, WptLabel for cache labels and UserName for
		/// the owner check in Clean.
		/// </summary>
		public static Settings Setts = new Settings();
		/// <summary>
		/// GpsSource produces position, altitude and status events, and GpsListener receives them
		/// once StartGPSThread has wired the handlers.
		/// </summary>
		public static GPSData GpsSource = new GPSData();
		public static GPSInfo GpsListener = new GPSInfo();
		public static DrawItems Map = new DrawItems();
		public static TextBox ActiveTextBox = null;

		/// <summary>
		/// Imgs and Direct are structs held in static fields; SetImages fills their nested members
		/// in place through the field chain, and copying one to a local and filling the copy would
		/// leave the shared one empty.
		/// </summary>
		public static MapController.Images Imgs;
		public static MapController.Directional Direct;

		public struct Images
		{
			public PushButton AddToMap;
			public PushButton Calculate;
			public PushButton ClearFilter;
			public PushButton Filter;
			public PushButton CopyLatLong;
			public PushButton EditVisits;
			public PushButton Export;
			public PushButton Hint;
			public PushButton NewMark;
			public PushButton NewLocation;
			public ToggleButton FollowPos;
			public ToggleButton AutoZoom;
			public ToggleButton Navigation;
			public ToggleButton NewTrack;
			public ToggleButton NewWaypoint;
			public ToggleButton ShowBugs;
			public ToggleButton ShowLogs;
			public ToggleButton ShowVisits;
			public ToggleButton ShowWaypoints;
			public ToggleButton ShowLabels;
			public PushButton OpenWebPage;
			public PanButton Pan;
			public PushButton PauseTrack;
			public PushButton ResumeTrack;
			public LockStatus LockStat;
			public ToggleButton Signal;
			public PushButton StartGPS;
			public PushButton StopGPS;
			public ToggleButton Position;
			public ToggleButton WPList;
			public PushButton ZoomIn;
			public PushButton ZoomOut;
			public PushButton NewFromXY;
			public PushButton NewSampleWaypoint;
			public PushButton StopSampleWaypoint;
			public PushButton NewSampleTrack;
			public PushButton StopSampleTrack;
			public PushButton PauseSampleTrack;
			public PushButton ResumeSampleTrack;
			public ToggleButton Distance;
			public ToggleButton Conversion;
			public ToggleButton Encrypt;
			public ToggleButton Notes;
			public PushButton CCheckAll;
			public PushButton CClearAll;
			public PushButton CCheckDropdown;
			public PushButton CClearDropdown;
			public PushButton UpArrow;
			public PushButton DownArrow;

		}

		/// <summary>
		/// Draws a 68 by 68 dial: one needle for the heading and, when a target point is given, a
		/// second needle for the bearing to that target.
		/// </summary>
		public struct Directional
		{
			public Bitmap Back;
			public Bitmap D;
			public Bitmap N;
			public Bitmap ValidSpeed;
			public Bitmap InvalidSpeed;
			/// <summary>
			/// Needle and disc colours are taken from the top-left pixel of each symbol bitmap, so
			/// each disc matches the background of the symbol drawn on it.
			/// </summary>
			private Color DColor;
			private Color NColor;
			/// <summary>
			/// Last position and heading are kept between calls so the heading can be worked out
			/// from movement when no speed is reported; this works only because Direct is updated
			/// in place through the static field.
			/// </summary>
			private double LastLat;
			private double LastLong;
			private double LastAzimuth;

			/// <summary>
			/// Must run before GetDirectional, which draws Back, N and D with no null checks.
			/// </summary>
			public void Fill(string BackName, string DName, string NName, string ValidName, string InvalidName)
			{
				Assembly curAssembly = Assembly.GetExecutingAssembly();
				Back = null;
				D = null;
				N = null;
				ValidSpeed = null;
				InvalidSpeed = null;
				LastLat = 0;
				LastLong = 0;
				// A starting heading of 90 points the heading needle straight up until a real
				// heading is known.
				LastAzimuth = 90;

				if (BackName != null)
					Back = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+BackName+".bmp"));
				if (DName != null)
				{
					D = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+DName+".bmp"));
					DColor = D.GetPixel(0,0);
				}
				if (NName != null)
				{
					N = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+NName+".bmp"));
					NColor = N.GetPixel(0,0);
				}
				if (ValidName != null)
					ValidSpeed = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+ValidName+".bmp"));
				if (InvalidName != null)
					InvalidSpeed = new Bitmap(curAssembly.GetManifestResourceStream("Smache.Images."+InvalidName+".bmp"));
			}
			/// <summary>
			/// Gets a heading in dial degrees, where 90 is straight up and angles grow
			/// counterclockwise. It then finds the target bearing in the same frame, draws both
			/// needles on a copy of Back, and returns the new bitmap.
			/// </summary>
			public Bitmap GetDirectional(double NAzimuth, double MeLat, double MeLong, double PtLat, double PtLong, double Speed)
			{
				// B is assigned as soon as the canvas exists, so a failure while drawing returns a
				// partly drawn bitmap, while a failure before that returns null.
				Bitmap B = null;
				try
				{
				Bitmap Bitmp = null;
				Graphics Grph;
				double Azimuth, AzimuthD;
				Point TopN = new Point(), BotN = new Point(), TopD = new Point(), BotD = new Point();
				Pen PnN = new Pen(NColor), PnD = new Pen(DColor);
				Brush BrN = new SolidBrush(NColor), BrD = new SolidBrush(DColor);
				// With a reported speed, NAzimuth is shifted by 90 into the dial frame. Without
				// speed, an unchanged position keeps the last heading, and a moved position uses
				// the angle from the last fix to this one.
				if (Speed > 0)
					Azimuth = NAzimuth + 90;
				else if ((MeLat == LastLat) && (MeLong == LastLong))
					Azimuth = LastAzimuth;
				else
				{
					Azimuth = stool.GetAngle(LastLat,LastLong,MeLat,MeLong);
					// A computed angle below -720 is not used, and the previous heading is kept
					// instead.
					if (Azimuth < -720)
						Azimuth = LastAzimuth;
				}
				// These values are stored even when the heading came from NAzimuth, so the next
				// speedless call measures movement from this fix.
				LastLat = MeLat;
				LastLong = MeLong;
				LastAzimuth = Azimuth;
				// Places the needle tip on a circle of radius 33 around the centre (33,33),
				// converting degrees to radians with 57.2957...; sine is negated because screen Y
				// grows downward. With Azimuth 90, cos is 0 and sin is 1, giving TopN (33,0), the
				// top centre.
				TopN = new Point((int)(Math.Round(Math.Cos(Azimuth/57.29577951308232)*33,0)+33),
					(int)(-1*Math.Round(Math.Sin(Azimuth/57.29577951308232)*33,0)+33));
				// The inner point at radius 22 is where the disc and symbol are drawn, so the
				// symbol sits partway along the needle.
				BotN = new Point((int)(Math.Round(Math.Cos(Azimuth/57.29577951308232)*22,0)+33),
					(int)(-1*Math.Round(Math.Sin(Azimuth/57.29577951308232)*22,0)+33));

				AzimuthD = 0;
				// A latitude or longitude of -181 or less marks that no target was given, because
				// real values never fall below -180.
				if ((PtLat > -181) && (PtLong > -181))
				{
					double Dist1, Dist2;
					// Dist1 is the east-west distance along the current latitude, and Dist2 is the
					// north-south distance along the current longitude, both in miles.
					Dist1 = stool.LatLongDist(MeLat, MeLong, MeLat, PtLong, stool.DistanceUnits.Miles);
					Dist2 = stool.LatLongDist(MeLat, MeLong, PtLat, MeLong, stool.DistanceUnits.Miles);
					// The arctangent of north-south over east-west gives the angle from the
					// east-west axis, truncated to whole degrees; when Dist1 is 0 the ratio is
					// infinite and the angle becomes 90.
					AzimuthD = (int)(Math.Atan(Dist2/Dist1)*57.29577951308232);
					// Maps that first-quadrant angle to a counterclockwise angle from east:
					// north-east keeps it, north-west gives 180 - a, south-west gives 180 + a, and
					// south-east gives 360 - a.
					if (MeLat < PtLat)
					{
						if (MeLong > PtLong)
							AzimuthD = 180 - AzimuthD;
					}
					else
					{
						if (MeLong > PtLong)
							AzimuthD = 180 + AzimuthD;
						else
							AzimuthD = 360 - AzimuthD;
					}
					// Rotates the bearing by the heading offset so both needles share one frame;
					// at heading 90 the offset is zero and north is straight up.
					AzimuthD += Azimuth - 90;
					// Uses the same circle maths as the heading needle. For a target equally far
					// north and east at heading 90, AzimuthD is 45, cos and sin times 33 both
					// round to 23, and TopD is (56,10).
					TopD = new Point((int)(Math.Round(Math.Cos(AzimuthD/57.29577951308232)*33,0)+33),
						(int)(-1*Math.Round(Math.Sin(AzimuthD/57.29577951308232)*33,0)+33));
					BotD = new Point((int)(Math.Round(Math.Cos(AzimuthD/57.29577951308232)*22,0)+33),
						(int)(-1*Math.Round(Math.Sin(AzimuthD/57.29577951308232)*22,0)+33));
				}
				else
					AzimuthD = 0;
				Grph = null;
				// The 68 by 68 canvas puts the needle centre at (33,33).
				Bitmp = new Bitmap(68,68);
				B = Bitmp;
				Grph = Graphics.FromImage(Bitmp);
				Grph.DrawImage(Back,0,0);
				// Four one-pixel lines, each offset by one pixel, make the needle two pixels wide.
				Grph.DrawLine(PnN,33,33,TopN.X,TopN.Y);
				Grph.DrawLine(PnN,34,33,TopN.X+1,TopN.Y);
				Grph.DrawLine(PnN,34,34,TopN.X+1,TopN.Y+1);
				Grph.DrawLine(PnN,33,34,TopN.X,TopN.Y+1);
				// A 15-pixel disc centred on the inner point sits under the symbol, which is drawn
				// 4 pixels up and left of that point.
				Grph.FillEllipse(BrN,BotN.X-7,BotN.Y-7,15,15);
				Grph.DrawImage(N,BotN.X-4,BotN.Y-4);
				if ((PtLat > -181) && (PtLong > -181))
				{
					Grph.DrawLine(PnD,33,33,TopD.X,TopD.Y);
					Grph.DrawLine(PnD,34,33,TopD.X+1,TopD.Y);
					Grph.DrawLine(PnD,34,34,TopD.X+1,TopD.Y+1);
					Grph.DrawLine(PnD,33,34,TopD.X,TopD.Y+1);
					Grph.FillEllipse(BrD,BotD.X-7,BotD.Y-7,15,15);
					Grph.DrawImage(D,BotD.X-4,BotD.Y-4);
				}
				Grph.Dispose();
				}
				catch (Exception E)
				{
					Smache.MapController.ShowError(E, "Error setting directional graphic.");
				}
				return B;
			}
		}
		/// <summary>
		/// Returns true when either endpoint lies strictly inside the bounds; a point on the border
		/// counts as outside, and a segment whose two ends are both outside returns false.
		/// </summary>
		public static bool LineIsInMap(stool.DoublePoint DP1, stool.DoublePoint DP2, double XMin, double XMax, double YMin, double YMax)
		{
			return (((DP1.X > XMin) && (DP1.X < XMax) && (DP1.Y > YMin) && (DP1.Y < YMax))
				|| ((DP2.X > XMin) && (DP2.X < XMax) && (DP2.Y > YMin) && (DP2.Y < YMax)));
		}
		/// <summary>
		/// Wraps a cache as a Cache-drawn waypoint at the cache position and adds it to the map
		/// through AddToMap(WaypointX).
		/// </summary>
		public static bool AddToMap(SDS.CacheX Cx)
		{
			SDS.WaypointX Wx = new SDS.WaypointX();
			// The key is the negated cache ID, so cache 15 is stored under "-15".
			Wx.SetID(-1*Cx.Cache.ID);
			Wx.Waypoint = new SDS.Waypoint_(Wx,SDS.Waypoints.WaypointTypes.Waypoint);
			// Builds the label from the cache code and name in the order set by WptLabel; any
			// other setting leaves Name as the Waypoint_ constructor set it.
			switch(Setts.WptLabel)
			{
				case STool.Settings.Labels.ID:
				{
					Wx.Waypoint.Name = Cx.Cache.CacheID;
					break;
				}
				case STool.Settings.Labels.IDName:
				{
					Wx.Waypoint.Name = Cx.Cache.CacheID+" - "+Cx.Cache.Name;
					break;
				}
				case STool.Settings.Labels.Name:
				{
					Wx.Waypoint.Name = Cx.Cache.Name;
					break;
				}
				case STool.Settings.Labels.NameID:
				{
					Wx.Waypoint.Name = Cx.Cache.Name+" - "+Cx.Cache.CacheID;
					break;
				}
			}
			Wx.Waypoint.Position = Cx.Position;
			Wx.Waypoint.DrawType = Waypoints.DrawTypes.Cache;
			return (MapController.AddToMap(Wx));
		}
		/// <summary>
		/// Wraps a cache waypoint, labelled "code: type", with its description as the note and ID
		/// recorded as RelatedCache.
		/// </summary>
		public static bool AddToMap(SDS.CacheWaypointX CWx, int ID)
		{
			SDS.WaypointX Wx = new WaypointX();
			// Takes a fresh ID from sWaypoints, so this overload and the Mark overload need the
			// waypoint store loaded.
			Wx.SetID(MapController.sWaypoints.NextID());
			Wx.Waypoint = new Waypoint_(Wx, Waypoints.WaypointTypes.Waypoint);
			Wx.Waypoint.Name = CWx.Code+": "+CWx.CacheWaypoint.Type;
			Wx.Waypoint.Note = CWx.CacheWaypoint.Description;
			Wx.Waypoint.Position = CWx.CacheWaypoint.Position;
			Wx.Waypoint.RelatedCache = ID;
			Wx.Waypoint.DrawType = Waypoints.DrawTypes.CacheWaypoint;
			return (MapController.AddToMap(Wx));
		}
		/// <summary>
		/// Adds a Mark waypoint at the given point under a fresh waypoint ID.
		/// </summary>
		public static bool AddToMap(stool.DoublePoint DPt)
		{
			SDS.WaypointX Wx = new SDS.WaypointX();
			Wx.SetID(MapController.sWaypoints.NextID());
			Wx.Waypoint = new SDS.Waypoint_(Wx,SDS.Waypoints.WaypointTypes.Waypoint);
			// The label uses the new ID, so the mark with ID 7 is named "Mark 7".
			Wx.Waypoint.Name = "Mark "+Wx.ID;
			Wx.Waypoint.Note = "";
			Wx.Waypoint.Position = DPt;
			Wx.Waypoint.DrawType = Waypoints.DrawTypes.Mark;
			return (MapController.AddToMap(Wx));
		}
		/// <summary>
		/// Returns true if the waypoint was added; if its ID string is already a key, the existing
		/// entry stays and false is returned.
		/// </summary>
		public static bool AddToMap(SDS.WaypointX Wx)
		{
			//... add to MapWaypoints
			lock(MapController.MapWaypoints)
			{
				// The check and the add run inside one lock, so two callers locking the table
				// cannot both add the same key.
				if (!MapController.MapWaypoints.ContainsKey(Wx.ID.ToString()))
				{
					MapController.MapWaypoints.Add(Wx.ID.ToString(), Wx);
					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// Returns a value from Min up to Max - 1, because Random.Next excludes its upper bound;
		/// the generator is seeded from the tick count.
		/// </summary>
		public static int GetRandomNumber(int Min, int Max)
		{
			Random RndNum = new Random(Environment.TickCount);
			return (RndNum.Next(Min, Max));
		}

		/// <summary>
		/// Compacts the database. It drops the loaded stores, rebuilds each file set into temp
		/// files, and on full success moves them over the real files. On any failure it deletes the
		/// temps and leaves the real files as they were. RemoveCaches also drops unavailable caches
		/// that have no visit and are not owned by the user.
		/// </summary>
		public static void Clean(bool RemoveCaches)
		{
			// The stores are released before their files are replaced, so callers must reload them
			// after Clean returns.
			sLocations = null;
			sCaches = null;
			sCacheMap = null;
			sWaypoints = null;
			sVisits = null;
			sLogs = null;
			sBugs = null;
			sBookmarks = null;
			// One 12-letter prefix names every temp file of this run, so ReplaceFile and
			// RemoveTemps can find them all again.
			string Rndm = GetRandomString(12), Result;
			ArrayList FoundIDs, CacheIDs;
			CacheIDs = new ArrayList();

			// FoundIDs starts as the cache IDs of kept visits and is passed by reference into
			// RewriteCaches, which may replace it.
			Result = RewriteVisits(Rndm, out FoundIDs);

			if (Result.Length == 0)
			{
				// CacheIDs receives the CacheID codes of kept caches, which later decide which
				// cache waypoints survive.
				Result = RewriteCaches(Rndm, RemoveCaches, ref FoundIDs, ref CacheIDs);
				if (Result.Length == 0)
				{
					// Logs and travel bugs are kept only when their cache ID, compared as a
					// string, is in the list RewriteCaches left in FoundIDs.
					Result = RewriteLogs(Rndm, FoundIDs);
					if (Result.Length == 0)
					{
						Result = RewriteBugs(Rndm, FoundIDs);
						if (Result.Length == 0)
						{
							Result = RewriteCacheWaypoints(Rndm, CacheIDs);
							if (Result.Length == 0)
							{
								// Waypoints are rewritten on their own and depend on no earlier
								// step.
								Result = RewriteWaypoints(Rndm);
								if (Result.Length == 0)
								{
									// The cache map is rebuilt last because it reads the cache
									// temp files written above.
									Result = RewriteCacheMap(Rndm);
									if (Result.Length == 0)
									{
										// Reached only when every step returned an empty string;
										// ReplaceFile skips a name with no temp file, so that real
										// file is left in place.
										ReplaceFile(CacheIndexFile, tmpCacheIndexFile(Rndm));
										ReplaceFile(CacheRecordFile, tmpCacheRecordFile(Rndm));
										ReplaceFile(DetailFile, tmpDetailFile(Rndm));
										ReplaceFile(LogIndexFile, tmpLogIndexFile(Rndm));
										ReplaceFile(LogRecordFile, tmpLogRecordFile(Rndm));
										ReplaceFile(BugIndexFile, tmpBugIndexFile(Rndm));
										ReplaceFile(BugRecordFile, tmpBugRecordFile(Rndm));
										ReplaceFile(VisitIndexFile, tmpVisitIndexFile(Rndm));
										ReplaceFile(VisitRecordFile, tmpVisitRecordFile(Rndm));
										ReplaceFile(CacheWaypointIndexFile, tmpCacheWaypointIndexFile(Rndm));
										ReplaceFile(CacheWaypointRecordFile, tmpCacheWaypointRecordFile(Rndm));
										ReplaceFile(WaypointIndexFile, tmpWaypointIndexFile(Rndm));
										ReplaceFile(WaypointRecordFile, tmpWaypointRecordFile(Rndm));
										ReplaceFile(WaypointTrackFile, tmpWaypointTrackFile(Rndm));
										ReplaceFile(CacheMapFile, tmpCacheMapFile(Rndm));
									}
									else
										Result = "CacheMap file "+Result;
								}
								else
									Result = "Waypoint file "+Result;
							}
							else
								Result = "CacheWaypoint file "+Result;
						}
						else
							Result = "Travelbug file "+Result;
					}
					else
						Result = "Log file "+Result;
				}
				else
					Result ="Cache file "+Result;
			}
			else
				Result = "Visit file "+Result;

			// An error from any step carries the file prefix added above, for example "Clean
			// failed;" then "Log file error: ..." on the next line.
			if (Result.Length == 0)
				Result = "finished successfully.";
			else
			{
				Result = "failed;\r\n" + Result;
				RemoveTemps(Rndm);
			}
			MessageBox.Show("Clean "+Result, "Smache", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
		}
		/// <summary>
		/// Builds Length characters from codes 97 to 121, the lowercase letters a to y, because
		/// Next excludes 122.
		/// </summary>
		private static string GetRandomString(int Length)
		{
			StringBuilder SB = new StringBuilder("");
			Random Rnd = new Random(Environment.TickCount);
			for (int i=0; i<Length; i++)
				SB.Append(Convert.ToChar((byte)Rnd.Next(97, 122)));	
			return (SB.ToString());
		}
		/// <summary>
		/// Temp files sit in the DBPath folder itself, for example
		/// "&lt;DBPath&gt;\abcdefghijkl.Cache.smx", so File.Move in ReplaceFile stays within one
		/// folder.
		/// </summary>
		private static string tmpPrefix(string Rndm)
		{
			return (Setts.DBPath + "\\" + Rndm);
		}
		private static string tmpLocationFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vLocationSuffix;
		}
		private static string tmpRecentFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vRecentSuffix;
		}
		private static string tmpCacheMapFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vCacheMapSuffix;
		}
		private static string tmpCacheIndexFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vCacheIndexSuffix;
		}
		private static string tmpCacheRecordFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vCacheRecordSuffix;
		}
		private static string tmpDetailFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vDetailSuffix;
		}
		private static string tmpBugIndexFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vBugIndexSuffix;
		}
		private static string tmpBugRecordFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vBugRecordSuffix;
		}
		private static string tmpLogIndexFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vLogIndexSuffix;
		}
		private static string tmpLogRecordFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vLogRecordSuffix;
		}
		private static string tmpVisitIndexFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vVisitIndexSuffix;
		}
		private static string tmpVisitRecordFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vVisitRecordSuffix;
		}
		private static string tmpWaypointIndexFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vWaypointIndexSuffix;
		}
		private static string tmpWaypointRecordFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vWaypointRecordSuffix;
		}
		private static string tmpWaypointTrackFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vWaypointTrackSuffix;
		}
		private static string tmpBookmarkFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vBookmarkSuffix;
		}
		private static string tmpCacheWaypointIndexFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vCacheWaypointIndexSuffix;
		}
		private static string tmpCacheWaypointRecordFile(string Rndm)
		{
			return tmpPrefix(Rndm)+"."+vCacheWaypointRecordSuffix;
		}
		/// <summary>
		/// Deletes the target first, because File.Move fails when the destination already exists;
		/// if the temp file is missing, nothing is touched.
		/// </summary>
		private static void ReplaceFile(string ToName, string FromName)
		{
			if (!File.Exists(FromName))
				return;
			RemoveFile(ToName);
			File.Move(FromName, ToName);
		}
		/// <summary>
		/// Deletes each temp file of the run that exists.
		/// </summary>
		private static void RemoveTemps(string Rndm)
		{
			RemoveFile(tmpCacheMapFile(Rndm));
			RemoveFile(tmpCacheIndexFile(Rndm));
			RemoveFile(tmpCacheRecordFile(Rndm));
			RemoveFile(tmpDetailFile(Rndm));
			RemoveFile(tmpBugIndexFile(Rndm));
			RemoveFile(tmpBugRecordFile(Rndm));
			RemoveFile(tmpLogIndexFile(Rndm));
			RemoveFile(tmpLogRecordFile(Rndm));
			RemoveFile(tmpVisitIndexFile(Rndm));
			RemoveFile(tmpVisitRecordFile(Rndm));
			RemoveFile(tmpWaypointIndexFile(Rndm));
			RemoveFile(tmpWaypointRecordFile(Rndm));
			RemoveFile(tmpWaypointTrackFile(Rndm));
			RemoveFile(tmpCacheWaypointIndexFile(Rndm));
			RemoveFile(tmpCacheWaypointRecordFile(Rndm));
		}
		private static void RemoveFile(string FName)
		{
			if (File.Exists(FName))
				File.Delete(FName);
		}
		/// <summary>
		/// Rebuilds the waypoint index, record and track files into temp files. It reads the live
		/// index entries, attaches matching records and track data, drops entries not fully loaded,
		/// and writes the rest.
		/// </summary>
		private static string RewriteWaypoints(string Rndm)
		{
			FileStream StreamI;
			BinaryReader Reader;
			Waypoints Wps;
			WaypointX Wx;
			Waypoint_ Wp;
			// Each index entry is a one-byte flag followed by 8 bytes of index data.
			int IOff = 8, Idx;
			byte Flag;
			byte[] TmpV;
			short RecLength;
			ArrayList List;
			string Result;
			try
			{
				Wps = new Waypoints(tmpWaypointRecordFile(Rndm), tmpWaypointTrackFile(Rndm), tmpWaypointIndexFile(Rndm));
				// Empty temp files are made at once, so a set left empty still replaces the old files.
				Wps.ReadIndexFile(false);
				StreamI = new FileStream(Smache.MapController.WaypointIndexFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				// The first 8 bytes of each file are a header, and entries start after it.
				StreamI.Seek(8, SeekOrigin.Begin);
				// Reads until PeekChar reports the end of the stream.
				while (Reader.PeekChar()>=0)
				{
					// An entry that fails to parse is dropped, and the loop goes on with the next
					// one.
					try
					{
						Flag = Reader.ReadByte();
						// Only entries flagged 1 are live; any other flag skips the entry's bytes
						// so reading stays aligned.
						if (Flag == 1)
						{
							Wx = new WaypointX(Reader.ReadBytes(IOff), -1);
							// An offset of -1 marks the entry as not yet placed in the new file,
							// so the update writes it fresh.
							Wx.Offset = -1;
							Wps.Add(Wx);
						}
						else
							Reader.ReadBytes(IOff);
					}
					catch {}
				}
				StreamI.Close();

				StreamI = new FileStream(Smache.MapController.WaypointRecordFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						// Each record is a 16-bit length followed by that many bytes.
						RecLength = Reader.ReadInt16();
						TmpV = Reader.ReadBytes(RecLength);
						// The first four bytes of each record hold the owner ID; records whose ID
						// has no live index entry are skipped.
						Idx = BitConverter.ToInt32(TmpV, 0);
						if (Wps.Contains(Idx))
						{
							Wx = Wps[Idx];
							// Building the Waypoint_ attaches the record to Wx, and the clear
							// TrackOffset makes the track get rewritten.
							Wp = new Waypoint_(Wx, TmpV);
							Wp.TrackOffset = -1;
						}
					}
					catch {}
				}
				StreamI.Close();

				StreamI = new FileStream(Smache.MapController.WaypointTrackFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						RecLength = Reader.ReadInt16();
						TmpV = Reader.ReadBytes(RecLength);
						Idx = BitConverter.ToInt32(TmpV, 0);
						if (Wps.Contains(Idx))
						{
							Wx = Wps[Idx];
							// Track data is attached only to waypoints whose record was read, so
							// an orphan track is dropped.
							if (Wx.Status != Waypoints.LoadStatus.Index)
							{
								TrackPoints TPs = new TrackPoints(Wx.Waypoint, TmpV);
							}
						}
					}
					catch {}
				}
				StreamI.Close();

				List = Wps.List;
				foreach (WaypointX Wptx in List)
				{
					// Entries still at Index status had no record and are removed; plain waypoints
					// must have reached exactly Waypoint status, while other types are kept at any
					// later status.
					if (Wptx.Status == Waypoints.LoadStatus.Index)
						Wps.Remove(Wptx);
					else if ((Wptx.Waypoint.Type == Waypoints.WaypointTypes.Waypoint) && (Wptx.Status != Waypoints.LoadStatus.Waypoint))
						Wps.Remove(Wptx);
				}
				List = Wps.List;
				// Writes the surviving waypoints into the temp files opened by the constructor
				// above.
				Wps.UpdateWaypointRecords(List, true);
				Result = "";
			}
			catch (Exception E)
			{
				Result = "error: "+E.Message;
			}
			return (Result);
		}
		/// <summary>
		/// Rebuilds the cache index, record and detail files into temp files, reading either the
		/// current index format or the 1000 format. It can drop unavailable caches, returns the
		/// codes of kept caches in CacheIDList, and replaces IDList with the list the rebuilt store
		/// reports.
		/// </summary>
		private static string RewriteCaches(string Rndm, bool RemoveUnavail, ref ArrayList IDList, ref ArrayList CacheIDList)
		{
			FileStream StreamI;
			BinaryReader Reader;
			Caches Cs;
			CacheX Cx;
			Cache_ Cc;
			Detail_ Dt;
			int IOff, Idx, FileFmt;
			byte Flag;
			byte[] TmpV;
			short RecLength;
			ArrayList List, Remove;
			Logs Ls;
			Bugs Bgs;
			Visits Vs;
			CacheWaypoints CWPs;
			CacheX1000 x1000;
			Cache_1000 c1000 = null;
			Detail_1000 d1000 = null;
			stool.DoublePoint DPt;
			string Result;
			try
			{
				Ls = new Logs(tmpLogRecordFile(Rndm), tmpLogIndexFile(Rndm));
				Bgs = new Bugs(tmpBugRecordFile(Rndm), tmpBugIndexFile(Rndm));
				Vs = new Visits(tmpVisitRecordFile(Rndm), tmpVisitIndexFile(Rndm));
				CWPs = new CacheWaypoints(tmpCacheWaypointRecordFile(Rndm), tmpCacheWaypointIndexFile(Rndm));
				Cs = new Caches(tmpCacheRecordFile(Rndm), tmpDetailFile(Rndm), tmpCacheIndexFile(Rndm), Ls, Bgs, Vs, CWPs);
				// Empty temp files are made at once, so a set left empty still replaces the old files.
				Cs.ReadIndexFile(false);
				StreamI = new FileStream(Smache.MapController.CacheIndexFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				// The index format number sits at bytes 4 to 7, so reading it leaves the stream at
				// byte 8, where entries start.
				StreamI.Seek(4, SeekOrigin.Begin);
				FileFmt = Reader.ReadInt32();
				if (FileFmt == 1000)
					IOff = 96;
				else
					IOff = 96;
				while (Reader.PeekChar()>=0)
				{
					try
					{
						Flag = Reader.ReadByte();
						if (Flag == 1)
						{
							// Format 1000 entries are read directly; other entries go through
							// CacheX1000, and ID, LastUpdate, Owner and Position are copied into a
							// new CacheX.
							if (FileFmt == 1000)
								Cx = new CacheX(Reader.ReadBytes(IOff), -1);
							else
							{
								x1000 = new CacheX1000(Reader.ReadBytes(IOff), -1);
								Cx = new CacheX();
								Cx.SetID(x1000.ID);
								Cx.LastUpdate = x1000.LastUpdate;
								Cx.Owner = x1000.Owner;
								DPt = new stool.DoublePoint();
								DPt.X = x1000.Position.X;
								DPt.Y = x1000.Position.Y;
								Cx.Position = DPt;
							}
							Cx.Offset = -1;
							Cs.Add(Cx);
						}
						else
							Reader.ReadBytes(IOff);
					}
					catch {}
				}
				StreamI.Close();

				StreamI = new FileStream(Smache.MapController.CacheRecordFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				StreamI.Seek(8, SeekOrigin.Begin);
				Remove = new ArrayList();
				while (Reader.PeekChar()>=0)
				{
					try
					{
						RecLength = Reader.ReadInt16();
						TmpV = Reader.ReadBytes(RecLength);
						Idx = BitConverter.ToInt32(TmpV, 0);
						if (Cs.Contains(Idx))
						{
							Cx = Cs[Idx];
							Cc = new Cache_(Cx, TmpV);
							Cc.DetailOffset = -1;
							// A cache is queued for removal when it is unavailable, has no visit
							// in IDList and is owned by someone other than Setts.UserName. A later
							// record for the same ID that fails this test takes it back out, so
							// the last record read decides.
							if (RemoveUnavail)
							{
								if (!Cc.Available && !IDList.Contains(Idx) && (Cc.Owner != Setts.UserName))
									Remove.Add(Cx);
								else
									Remove.Remove(Cx);
							}
						}
					}
					catch {}
				}
				StreamI.Close();
				// Removal waits until all records are read, so a cache's later records can still
				// clear it from the queue.
				foreach (CacheX W in Remove)
				{
					Cs.Remove(W);
				}
				StreamI = new FileStream(Smache.MapController.DetailFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						RecLength = Reader.ReadInt16();
						TmpV = Reader.ReadBytes(RecLength);
						Idx = BitConverter.ToInt32(TmpV, 0);
						if (Cs.Contains(Idx))
						{
							Cx = Cs[Idx];
							// Details are attached only to caches whose record was read.
							if (Cx.Status != Caches.LoadStatus.Index)
							{
								if (FileFmt == 1000)
									Dt = new Detail_(Cx.Cache, TmpV);
								else
								{
									d1000 = new Detail_1000(c1000, TmpV);
									// Older-format details are copied field by field into a new
									// Detail_ for the cache.
									Dt = new Detail_(Cx.Cache);
									Dt.Country = d1000.Country;
									Dt.Hint = d1000.Hint;
									Dt.Link = d1000.Link;
									Dt.LongDesc = d1000.LongDesc;
									Dt.ShortDesc = d1000.ShortDesc;
									Dt.State = d1000.State;

								}
							}
						}
					}
					catch {}
				}
				StreamI.Close();

				List = Cs.List;
				// Only caches that reached Detail status, meaning index, record and detail were
				// all found, are kept, and their codes are collected for the cache waypoint step.
				foreach (CacheX Cxx in List)
				{
					if (Cxx.Status == Caches.LoadStatus.Detail)
						CacheIDList.Add(Cxx.Cache.CacheID);
					else
						Cs.Remove(Cxx);
				}
				List = Cs.List;
				Cs.UpdateCacheRecords(List, true, null);
				// IDList now holds the rebuilt store's list instead of the visit IDs, and the log
				// and bug steps filter by it.
				IDList = Cs.CacheIDList;
				Result = "";
			}
			catch (Exception E)
			{
				// On failure IDList is emptied, and Clean stops at this step because Result is not
				// empty.
				IDList = new ArrayList();
				Result = "error: "+E.Message;
			}
			return (Result);
		}
		/// <summary>
		/// Rebuilds the log files, keeping only live entries whose cache ID, as a string, is in
		/// CacheIDList and which have a matching record.
		/// </summary>
		private static string RewriteLogs(string Rndm, ArrayList CacheIDList)
		{
			FileStream StreamI;
			BinaryReader Reader;
			Logs L;
			LogX Lx;
			int IOff, Idx;
			byte Flag;
			byte[] TmpV;
			short RecLength;
			ArrayList List;
			string Result;
			try
			{
				L = new Logs(tmpLogRecordFile(Rndm), tmpLogIndexFile(Rndm));
				// Empty temp files are made at once, so a set left empty still replaces the old files.
				L.ReadIndexFile(false);
				StreamI = new FileStream(Smache.MapController.LogIndexFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				// Log index entries carry 20 bytes after the flag.
				IOff = 20;
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						Flag = Reader.ReadByte();
						if (Flag == 1)
						{
							Lx = new LogX(Reader.ReadBytes(IOff), -1);
							Lx.Offset = -1;
							if (CacheIDList.Contains(Lx.CacheID.ToString()))
								L.Add(Lx);
						}
						else
							Reader.ReadBytes(IOff);
					}
					catch {}
				}
				StreamI.Close();

				StreamI = new FileStream(Smache.MapController.LogRecordFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						RecLength = Reader.ReadInt16();
						TmpV = Reader.ReadBytes(RecLength);
						Idx = BitConverter.ToInt32(TmpV, 0);
						if (L.Contains(Idx))
						{
							Lx = L[Idx];
							Log_ Lc = new Log_(Lx, TmpV);
						}
					}
					catch {}
				}
				StreamI.Close();

				List = L.List;
				// Entries without a record never reach Log status and are dropped before writing.
				foreach (LogX Lxx in List)
				{
					if (Lxx.Status != Logs.LoadStatus.Log)
						L.Remove(Lxx);
				}
				List = L.List;
				L.UpdateLogRecords(List, null, 0);
				Result = "";
			}
			catch (Exception E)
			{
				Result = "error: "+E.Message;
			}
			return (Result);
		}
		/// <summary>
		/// Rebuilds the travel bug files the same way as the logs, with 12-byte index entries after
		/// the flag.
		/// </summary>
		private static string RewriteBugs(string Rndm, ArrayList CacheIDList)
		{
			FileStream StreamI;
			BinaryReader Reader;
			Bugs B;
			BugX Bx;
			int IOff, Idx;
			byte Flag;
			byte[] TmpV;
			short RecLength;
			ArrayList List;
			string Result;
			try
			{
				B = new Bugs(tmpBugRecordFile(Rndm), tmpBugIndexFile(Rndm));
				// Empty temp files are made at once, so a set left empty still replaces the old files.
				B.ReadIndexFile(false);
				StreamI = new FileStream(Smache.MapController.BugIndexFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				IOff = 12;
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						Flag = Reader.ReadByte();
						if (Flag == 1)
						{
							Bx = new BugX(Reader.ReadBytes(IOff), -1);
							Bx.Offset = -1;
							// A bug whose cache ID string is not in CacheIDList is left out of the
							// new files.
							if (CacheIDList.Contains(Bx.CacheID.ToString()))
								B.Add(Bx);
						}
						else
							Reader.ReadBytes(IOff);
					}
					catch {}
				}
				StreamI.Close();

				StreamI = new FileStream(Smache.MapController.BugRecordFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						RecLength = Reader.ReadInt16();
						TmpV = Reader.ReadBytes(RecLength);
						Idx = BitConverter.ToInt32(TmpV, 0);
						if (B.Contains(Idx))
						{
							Bx = B[Idx];
							Bug_ Bc = new Bug_(Bx, TmpV);
						}
					}
					catch {}
				}
				StreamI.Close();

				List = B.List;
				foreach (BugX Bxx in List)
				{
					if (Bxx.Status != Bugs.LoadStatus.Bug)
						B.Remove(Bxx);
				}
				List = B.List;
				B.UpdateBugRecords(List, null, 0);
				Result = "";
			}
			catch (Exception E)
			{
				Result = "error: "+E.Message;
			}
			return (Result);
		}
		/// <summary>
		/// Rebuilds the cache waypoint files, keeping entries whose CacheID is among the cache
		/// codes that RewriteCaches collected.
		/// </summary>
		private static string RewriteCacheWaypoints(string Rndm, ArrayList CacheIDList)
		{
			FileStream StreamI;
			BinaryReader Reader;
			CacheWaypoints CWPs;
			CacheWaypointX Cwx;
			int IOff, Idx;
			byte Flag;
			byte[] TmpV;
			short RecLength;
			ArrayList List;
			string Result;
			try
			{
				CWPs = new CacheWaypoints(tmpCacheWaypointRecordFile(Rndm), tmpCacheWaypointIndexFile(Rndm));
				// Empty temp files are made at once, so a set left empty still replaces the old files.
				CWPs.ReadIndexFile(false);
				StreamI = new FileStream(Smache.MapController.CacheWaypointIndexFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				IOff = 20;
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						Flag = Reader.ReadByte();
						if (Flag == 1)
						{
							Cwx = new CacheWaypointX(Reader.ReadBytes(IOff), -1);
							Cwx.Offset = -1;
							// CacheID is compared directly against the kept cache codes, with no
							// string conversion.
							if (CacheIDList.Contains(Cwx.CacheID))
								CWPs.Add(Cwx);
						}
						else
							Reader.ReadBytes(IOff);
					}
					catch {}
				}
				StreamI.Close();

				StreamI = new FileStream(Smache.MapController.CacheWaypointRecordFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						RecLength = Reader.ReadInt16();
						TmpV = Reader.ReadBytes(RecLength);
						Idx = BitConverter.ToInt32(TmpV, 0);
						if (CWPs.Contains(Idx))
						{
							Cwx = CWPs[Idx];
							CacheWaypoint_ Cwp = new CacheWaypoint_(Cwx, TmpV);
						}
					}
					catch {}
				}
				StreamI.Close();

				List = CWPs.List;
				foreach (CacheWaypointX CWpx in List)
				{
					if (CWpx.Status != CacheWaypoints.LoadStatus.CacheWaypoint)
						CWPs.Remove(CWpx);
				}
				List = CWPs.List;
				CWPs.UpdateCacheWaypointRecords(List);
				Result = "";
			}
			catch (Exception E)
			{
				Result = "error: "+E.Message;
			}
			return (Result);
		}
		/// <summary>
		/// Rebuilds the visit files from live entries with 13-byte index data and returns the cache
		/// IDs of the kept visits, which RewriteCaches uses to protect visited caches.
		/// </summary>
		private static string RewriteVisits(string Rndm, out ArrayList CacheIDList)
		{
			FileStream StreamI;
			BinaryReader Reader;
			Visits Vs;
			VisitX Vx;
			int IOff, Idx;
			byte Flag;
			byte[] TmpV;
			short RecLength;
			ArrayList List;
			string Result;
			try
			{
				Vs = new Visits(tmpVisitRecordFile(Rndm), tmpVisitIndexFile(Rndm));
				// Empty temp files are made at once, so a set left empty still replaces the old files.
				Vs.ReadIndexFile(false);
				StreamI = new FileStream(Smache.MapController.VisitIndexFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				IOff = 13;
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						Flag = Reader.ReadByte();
						if (Flag == 1)
						{
							Vx = new VisitX(Reader.ReadBytes(IOff), -1);
							Vx.Offset = -1;
							Vs.Add(Vx);
						}
						else
							Reader.ReadBytes(IOff);
					}
					catch {}
				}
				StreamI.Close();

				StreamI = new FileStream(Smache.MapController.VisitRecordFile, FileMode.Open);
				Reader = new BinaryReader(StreamI);
				StreamI.Seek(8, SeekOrigin.Begin);
				while (Reader.PeekChar()>=0)
				{
					try
					{
						RecLength = Reader.ReadInt16();
						TmpV = Reader.ReadBytes(RecLength);
						Idx = BitConverter.ToInt32(TmpV, 0);
						if (Vs.Contains(Idx))
						{
							Vx = Vs[Idx];
							Visit_ Vc = new Visit_(Vx, TmpV);
						}
					}
					catch {}
				}
				StreamI.Close();

				List = Vs.List;
				CacheIDList = new ArrayList();
				// A visit without a record is dropped, and its cache ID is not reported.
				foreach (VisitX Vxx in List)
				{
					if (Vxx.Status != Visits.LoadStatus.Visit)
						Vs.Remove(Vxx);
					else
						CacheIDList.Add(Vxx.CacheID);
				}
				List = Vs.List;
				Vs.UpdateVisitRecords(List);
				Result = "";
			}
			catch (Exception E)
			{
				// The out list must be assigned even on failure, so it is set to empty.
				CacheIDList = new ArrayList();
				Result = "error: "+E.Message;
			}
			return (Result);
		}
		/// <summary>
		/// Rebuilds the cache map by linking each cache in the new temp files to every location
		/// whose area contains the cache position.
		/// </summary>
		private static string RewriteCacheMap(string Rndm)
		{
			Locations Loc;
			Caches Cs;
			Logs Ls;
			Bugs Bgs;
			Visits Vs;
			CacheWaypoints CWPs;
			CacheMap CMap;
			ArrayList CacheList;
			string Result;
			try
			{
				// Locations are read from the real location files, which Clean does not rewrite;
				// only the cache map is written to a temp file.
				Loc = new Locations(LocationFile, RecentFile);
				Ls = new Logs(tmpLogRecordFile(Rndm), tmpLogIndexFile(Rndm));
				Bgs = new Bugs(tmpBugRecordFile(Rndm), tmpBugIndexFile(Rndm));
				Vs = new Visits(tmpVisitRecordFile(Rndm), tmpVisitIndexFile(Rndm));
				CWPs = new CacheWaypoints(tmpCacheWaypointRecordFile(Rndm), tmpCacheWaypointIndexFile(Rndm));
				Cs = new Caches(tmpCacheRecordFile(Rndm), tmpDetailFile(Rndm), tmpCacheIndexFile(Rndm), Ls, Bgs, Vs, CWPs);
				CMap = new CacheMap(tmpCacheMapFile(Rndm));
				Loc.ReadIndexFile(Cs, CMap, false);
				Cs.ReadIndexFile(false);
				foreach (CacheX Cx in Cs)
				{
					foreach (LocationX Lx in Loc)
					{
						// ContainsPoint takes latitude first, so Position.Y goes before
						// Position.X; a cache inside two overlapping locations gets two links.
						if (Lx.ContainsPoint(Cx.Position.Y, Cx.Position.X))
							CMap.Add(new CacheMapLink(Cx.ID, Lx.ID));
					}
				}
				CacheList = CMap.List;
				CMap.UpdateIndexes(CacheList, null, 0);
				Result = "";
			}
			catch (Exception E)
			{
				Result = "error: "+E.Message;
			}
			return (Result);
		}

		/// <summary>
		/// Needs ActiveTextBox to be set; if it is null, the resulting exception is caught and
		/// shown like any other error.
		/// </summary>
		internal static void mnuClear_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox TxtC = ActiveTextBox;
				// Removes only the selection. With text "abcdef", start 2 and length 2, the result
				// is "ab" + "ef" = "abef"; with no selection, all text is cleared.
				if (TxtC.SelectionLength > 0)
					TxtC.Text = TxtC.Text.Substring(0, TxtC.SelectionStart) + TxtC.Text.Substring(TxtC.SelectionStart + TxtC.SelectionLength);
				else
					TxtC.Text = "";
			}
			catch (Exception Ex)
			{
				MapController.ShowError(Ex, "Error clearing text.");
			}
		}

		/// <summary>
		/// Copies only a non-empty selection, and the clipboard is left as it was otherwise.
		/// </summary>
		internal static void mnuCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox TxtC = ActiveTextBox;
				if (TxtC.SelectionLength > 0)
					OpenNETCF.Windows.Forms.Clipboard.SetClipboardText(TxtC.SelectedText);
			}
			catch (Exception Ex)
			{
				MapController.ShowError(Ex, "Error copying text.");
			}
		}

		/// <summary>
		/// Copies the selection to the clipboard, then removes it using the same splice as Clear.
		/// </summary>
		internal static void mnuCut_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox TxtC = ActiveTextBox;
				if (TxtC.SelectionLength > 0)
				{
					OpenNETCF.Windows.Forms.Clipboard.SetClipboardText(TxtC.SelectedText);
					TxtC.Text = TxtC.Text.Substring(0, TxtC.SelectionStart) + TxtC.Text.Substring(TxtC.SelectionStart + TxtC.SelectionLength);
				}
			}
			catch (Exception Ex)
			{
				MapController.ShowError(Ex, "Error cutting text.");
			}
		}

		/// <summary>
		/// Replaces the selection with the clipboard text or, with no selection, inserts it at
		/// SelectionStart.
		/// </summary>
		internal static void mnuPaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox TxtC = ActiveTextBox;
				string S = OpenNETCF.Windows.Forms.Clipboard.GetClipboardText();
				if (TxtC.SelectionLength > 0)
					TxtC.Text = TxtC.Text.Substring(0, TxtC.SelectionStart) + S + TxtC.Text.Substring(TxtC.SelectionStart + TxtC.SelectionLength);
				else
					TxtC.Text = TxtC.Text.Insert(TxtC.SelectionStart, S);
				// Math.Min keeps the new caret position within the text length.
				TxtC.SelectionStart = Math.Min(TxtC.SelectionStart + S.Length, TxtC.Text.Length);
			}
			catch (Exception Ex)
			{
				MapController.ShowError(Ex, "Error pasting text.");
			}
		}

		/// <summary>
		/// Selects the whole text of the active text box.
		/// </summary>
		internal static void mnuSelectAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextBox TxtC = ActiveTextBox;
				TxtC.SelectAll();
			}
			catch (Exception Ex)
			{
				MapController.ShowError(Ex, "Error selecting text.");
			}
		}

		/// <summary>
		/// Shows the context text on one line and the exception message on the next; if that fails,
		/// a plain fallback message box is shown instead.
		/// </summary>
		public static void ShowError(System.Exception ex, string MsgString)
		{
			//			Display exception message
			string Msg="";
			try
			{
				Msg = Msg + MsgString + "\n" + ex.Message + "\n";
				MessageBox.Show(Msg,"Smache Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
			}
			catch
			{
				MessageBox.Show("Error handling error");
			}
		}
		/// <summary>
		/// Loads every button and dial bitmap from the embedded resources; a name with no matching
		/// resource makes loading fail with an exception instead of leaving the bitmap null.
		/// </summary>
		public static void SetImages()
		{
			Imgs.AddToMap.Fill("AddToMap","AddToMapInv","AddToMapDis");
			Imgs.Calculate.Fill("Calculate","CalculateInv",null);
			Imgs.ClearFilter.Fill("ClearFilter","ClearFilterInv",null);
			Imgs.CopyLatLong.Fill("CopyLatLong","CopyLatLongInv","CopyLatLongDis");
			Imgs.EditVisits.Fill("EditVisits","EditVisitsInv","EditVisitsDis");
			Imgs.Export.Fill("Export","ExportInv","ExportDis");
			Imgs.Filter.Fill("Filter","FilterInv",null);
			Imgs.FollowPos.Fill("FollowPos","FollowPosUn",null);
			Imgs.AutoZoom.Fill("AutoZoom","AutoZoomUn",null);
			Imgs.NewMark.Fill("NewMark","NewMarkInv","NewMarkDis");
			Imgs.Hint.Fill("Hint","HintInv","HintDis");
			Imgs.LockStat.Fill("StatusClosed","StatusSearching1",
				"StatusSearching2","StatusSearching3","StatusSearching4",
				"StatusSearching5","StatusLock2D","StatusLock3D");
			Imgs.Navigation.Fill("Navigation","NavigationUn",null);
			Imgs.NewLocation.Fill("NewLocation","NewLocationInv","NewLocationDis");
			Imgs.NewTrack.Fill("NewTrack","NewTrackUn",null);
			Imgs.NewWaypoint.Fill("NewWaypoint","NewWaypointUn",null);
			Imgs.OpenWebPage.Fill("OpenWebPage","OpenWebPageInv","OpenWebPageDis");
			Imgs.Pan.Fill("Pan","PanRight","PanLeft","PanUp","PanDown");
			Imgs.Position.Fill("Position","PositionUn",null);
			Imgs.ShowBugs.Fill("ShowBugs","ShowBugsUn","ShowBugsDis");
			Imgs.ShowLabels.Fill("ShowLabels","ShowLabelsUn",null);
			Imgs.ShowLogs.Fill("ShowLogs","ShowLogsUn","ShowLogsDis");
			Imgs.ShowVisits.Fill("ShowVisits","ShowVisitsUn","ShowVisitsDis");
			Imgs.ShowWaypoints.Fill("ShowWaypoints","ShowWaypointsUn","ShowWaypointsDis");
			Imgs.Signal.Fill("Signal", "SignalUn",null);
			Imgs.StartGPS.Fill("StartGPS","StartGPSInv",null);
			Imgs.StopGPS.Fill("StopGPS","StopGPSInv",null);
			Imgs.WPList.Fill("WPList","WPListUn", null);
			Imgs.ZoomIn.Fill("ZoomIn","ZoomInInv",null);
			Imgs.ZoomOut.Fill("ZoomOut","ZoomOutInv",null);
			Imgs.NewFromXY.Fill("NewFromXY","NewFromXYInv","NewFromXYDis");
			Imgs.NewSampleWaypoint.Fill("NewSampleWaypoint", "NewSampleWaypointInv","NewSampleWaypointDis");
			Imgs.StopSampleWaypoint.Fill("StopSampleWaypoint", "StopSampleWaypointInv",null);
			Imgs.NewSampleTrack.Fill("NewSampleTrack","NewSampleTrackInv","NewSampleTrackDis");
			Imgs.StopSampleTrack.Fill("StopSampleTrack","StopSampleTrackInv",null);
			Imgs.PauseSampleTrack.Fill("PauseSampleTrack","PauseSampleTrackInv","PauseSampleTrackDis");
			Imgs.ResumeSampleTrack.Fill("ResumeSampleTrack","ResumeSampleTrackInv",null);
			Imgs.Distance.Fill("Distance","DistanceUn",null);
			Imgs.Conversion.Fill("Conversion","ConversionUn",null);
			Imgs.Encrypt.Fill("Encrypt","EncryptUn",null);
			Imgs.Notes.Fill("Notes","NotesUn",null);
			Imgs.CCheckAll.Fill("CheckAll","CheckAllInv",null);
			Imgs.CClearAll.Fill("ClearAll","ClearAllInv",null);
			Imgs.CCheckDropdown.Fill("CheckDropDown","CheckDropDownInv",null);
			Imgs.CClearDropdown.Fill("CheckDropDown","CheckDropDownInv",null);
			Imgs.DownArrow.Fill("DownArrow","DownArrowInv",null);
			Imgs.UpArrow.Fill("UpArrow","UpArrowInv",null);

			// Fills the direction dial and resets its stored position and heading.
			Direct.Fill("Directional","DSymbol","NSymbol","ValidSpeed","InvalidSpeed");
		}

		/// <summary>
		/// Wires the listener to the three GPS events before starting the reader thread, so no
		/// early event is missed; calling this twice without StopGPSThread would attach each
		/// handler twice.
		/// </summary>
		public static void StartGPSThread()
		{
			GpsSource.NewAltitude += new AltitudeEventHandler(GpsListener.GPSData_NewAltitude);
			GpsSource.NewPosition += new PositionEventHandler(GpsListener.GPSData_NewPosition);
			GpsSource.NewStatus += new StatusEventHandler(GpsListener.GPSData_NewStatus);
			Thread t = new Thread(new ThreadStart(GpsSource.ReadGPS));
			t.Start();
		}
		/// <summary>
		/// Removing a new delegate works because delegates built on the same target and method
		/// compare equal, so the handlers added in StartGPSThread are detached.
		/// </summary>
		public static void StopGPSThread()
		{
			GpsSource.NewAltitude -= new AltitudeEventHandler(GpsListener.GPSData_NewAltitude);
			GpsSource.NewPosition -= new PositionEventHandler(GpsListener.GPSData_NewPosition);
			GpsSource.NewStatus -= new StatusEventHandler(GpsListener.GPSData_NewStatus);
			GPSData.Abort();
		}

	}
}
