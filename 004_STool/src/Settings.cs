/*
 * Holds the program's user preferences: defaults are set in the constructor, saved to a per-user
 * registry key, and loaded back from it. The constructor first rejects callers whose assembly full
 * name does not start with one of four listed prefixes. It then fills the public fields from the
 * private DEF_ values. WriteSettings stores each field under its NAME_ value name. ReadSettings
 * walks only the value names present in the key and overwrites the matching fields, then sets
 * ValidDB from whether DBPath names an existing directory. Callers construct the object and then
 * call ReadSettings before relying on stored values.
 */
using System;
using System.IO;
using System.Reflection;

using OpenNETCF;
using OpenNETCF.Win32;


namespace STool
{
	public class Settings
	{
		/// <summary>
		/// This is the subkey path under HKEY_CURRENT_USER. WriteSettings creates it if needed, and
		/// ReadSettings opens it. Changing it orphans previously saved settings.
		/// </summary>
		public const string KEYPATH = "Software\\Bluefield Works\\Smache";

		/// <summary>
		/// These are registry value names. Each one is the persisted key for one field, and
		/// ReadSettings matches it exactly in its switch, so renaming one makes earlier saved data
		/// unreadable for that field.
		/// </summary>
		private const string NAME_DBPATH = "DBPath";
		private const string NAME_LAT = "HomeLat";
		private const string NAME_LONG = "HomeLong";
		private const string NAME_DAYSNEW = "DaysNew";
		private const string NAME_DAYSSTALE = "DaysStale";
		private const string NAME_LOGCNT = "LogCnt";
		private const string NAME_PORT = "GPSPort";
		private const string NAME_BAUD = "BaudRate";
		private const string NAME_BEEP = "DoBeep";
		private const string NAME_BEEPFIXON = "BeepFixOn";
		private const string NAME_BEEPFIXOFF = "BeepFixOff";
		private const string NAME_BEEPTRACK = "BeepTrack";
		private const string NAME_BEEPWPT = "BeepWpt";
		private const string NAME_NAME = "UserName";
		private const string NAME_METRIC = "Metric";
		private const string NAME_RECCNT = "RecentCnt";
		private const string NAME_AVAIL = "ShowUnavail";
		private const string NAME_DETAIL = "Details";
		private const string NAME_FORMAT = "Format";
		private const string NAME_WPTCNT = "WPtCnt";
		private const string NAME_TRACKCNT = "TrackCnt";
		private const string NAME_WPTLABEL = "WPtLabel";
		private const string NAME_TRACKLEN = "TrackLen";
		private const string NAME_SCALE = "Scale";
		private const string NAME_HINT = "Hint";
		private const string NAME_CACHECOLS = "CacheCols";
		private const string NAME_WPTCOLS = "WPtCols";
		private const string NAME_DELGPX = "DelGPX";
		private const string NAME_FASTIMP = "FastImport";

		private const string NAME_CE_LOCName = "CE_LOCName";
		private const string NAME_CE_LOCType = "CE_LOCType";
		private const string NAME_CE_LOCText = "CE_LOCText";
		private const string NAME_CE_LOCLink = "CE_LOCLink";

		private const string NAME_WE_LOCName = "WE_LOCName";
		private const string NAME_WE_LOCType = "WE_LOCType";
		private const string NAME_WE_LOCText = "WE_LOCText";
		private const string NAME_WE_LOCLink = "WE_LOCLink";

		private const string NAME_CE_PSPTitle = "CE_PSPTitle";
		private const string NAME_CE_PSPNote = "CE_PSPNote";
		private const string NAME_CE_PSPSymbol = "CE_PSPSymbol";
		private const string NAME_CE_PSPShow = "CE_PSPShow";
		private const string NAME_CE_PSPMerge = "CE_PSPMerge";

		private const string NAME_WE_PSPTitle = "WE_PSPTitle";
		private const string NAME_WE_PSPNote = "WE_PSPNote";
		private const string NAME_WE_PSPSymbol = "WE_PSPSymbol";
		private const string NAME_WE_PSPShow = "WE_PSPShow";
		private const string NAME_WE_PSPMerge = "WE_PSPMerge";

		private const string NAME_CE_MPLTitle = "CE_MPLTitle";
		private const string NAME_CE_MPLCategory = "CE_MPLCategory";
		private const string NAME_CE_MPLInfo = "CE_MPLInfo";
		private const string NAME_CE_MPLSymbols = "CE_MPLSymbols";
		private const string NAME_CE_MPLShow = "CE_MPLShow";

		private const string NAME_WE_MPLTitle = "WE_MPLTitle";
		private const string NAME_WE_MPLCategory = "WE_MPLCategory";
		private const string NAME_WE_MPLInfo = "WE_MPLInfo";
		private const string NAME_WE_MPLSymbols = "WE_MPLSymbols";
		private const string NAME_WE_MPLShow = "WE_MPLShow";

		private const string NAME_CE_TXTFields = "CE_TXTFields";
		private const string NAME_WE_TXTFields = "WE_TXTFields";

		private const string NAME_CE_SHPFields = "CE_SHPFields";
		private const string NAME_WE_SHPFields = "WE_SHPFields";

		private const string NAME_CE_GPXName = "CE_GPXName";
		private const string NAME_CE_GPXCmt = "CE_GPXCmt";
		private const string NAME_CE_GPXDesc = "CE_GPXDesc";
		private const string NAME_CE_GPXType = "CE_GPXType";

		private const string NAME_WE_GPXName = "WE_GPXName";
		private const string NAME_WE_GPXCmt = "WE_GPXCmt";
		private const string NAME_WE_GPXDesc = "WE_GPXDesc";
		private const string NAME_WE_GPXType = "WE_GPXType";

		/// <summary>
		/// The 13 members match CacheHeadingCount. Because the underlying type is byte, a
		/// CacheColumns entry holds one of these values.
		/// </summary>
		public enum CacheColumnHeadings : byte
		{
			CacheID,
			Name,
			Owner,
			Available,
			Type,
			Size,
			Difficulty,
			Terrain,
			VisitType,
			Distance,
			BugCount,
			Stale,
			VisitDate
		}
		/// <summary>
		/// The 4 members match WaypointHeadingCount, whose value range fills WaypointColumns.
		/// </summary>
		public enum WaypointColumnHeadings : byte
		{
			Name,
			Type,
			Length,
			Note
		}
		/// <summary>
		/// The value is persisted as an int under NAME_FORMAT and cast back on read, so the member
		/// order is part of the stored format.
		/// </summary>
		public enum LatLongFormats : byte
		{
			DD,
			DM,
			DMS
		}
		/// <summary>
		/// The 17 members match DetailHeadingCount, the length of the Details array the constructor
		/// builds.
		/// </summary>
		public enum DetailHeadings : byte
		{
			Available,
			DatePlaced,
			LastUpdate,
			LastLog,
			VisitStatus,
			Type,
			Size,
			Difficulty,
			Terrain,
			Latitude,
			Longitude,
			ShortDescription,
			LongDescription,
			Hint,
			Link,
			Country,
			State
		}
		/// <summary>
		/// The value is persisted as an int under NAME_WPTLABEL, so reordering members changes what
		/// saved settings mean.
		/// </summary>
		public enum Labels : byte
		{
			ID,
			Name,
			IDName,
			NameID
		}

		/// <summary>
		/// These are template strings for one export format. All four fields are plain strings
		/// written and read one-to-one with their CE_/WE_ value names.
		/// </summary>
		public struct LOCInfo
		{
			public string Name;
			public string Type;
			public string LinkText;
			public string Link;
		}
		/// <summary>
		/// Symbols is a pipe-separated list decoded by Symbol. Show and Merge are stored as
		/// registry integers and must come back as DWORDs, because ReadSettings unboxes them
		/// directly.
		/// </summary>
		public struct PSPInfo
		{
			public string Title;
			public string Note;
			public string Symbols;
			public int Show;
			public int Merge;
			/// <summary>
			/// Returns the numeric symbol for a slot. A single-entry list applies to every Index.
			/// For example, "1" gives 1 for any Index, while "10|38|36|1|10" with Index 1 gives 38.
			/// An entry starting with "-" yields 255. A non-numeric or out-of-byte-range entry
			/// makes byte.Parse throw, and Index past the list end throws IndexOutOfRangeException.
			/// </summary>
			public byte Symbol(int Index)
			{
				string[] SymList = this.Symbols.Split("|".ToCharArray());
				// Split always returns at least one element, so length 1 means there was no "|".
				// The whole string is then used and Index is ignored.
				if(SymList.Length == 1)
				{
					if(!this.Symbols.StartsWith("-"))
					{
						return byte.Parse(this.Symbols);
					}
					return 255;
				}
				else
				{
					if(!SymList[Index].StartsWith("-"))
					{
						return byte.Parse(SymList[Index]);
					}
					return 255;
				}
			}
		}
		/// <summary>
		/// Info holds up to three pipe-separated parts exposed as Info1 to Info3. Since this is a
		/// struct, the setters only change the Settings field if they are called through it, not on
		/// a copied local.
		/// </summary>
		public struct MPLInfo
		{
			public string Title;
			public string Category;
			public string Info;
			public string Symbols;
			public int Show;

			/// <summary>
			/// Returns the first pipe-separated part. An empty Info gives "" because Split yields a
			/// single empty element.
			/// </summary>
			public string Info1
			{
				get
				{
					string[] nl = this.Info.Split("|".ToCharArray());
					if(nl.Length > 0)
					{
						return nl[0];
					}
					return "";
				}
				// Rebuilds Info with the new first part while keeping parts two and three. For
				// example, "a|b|c" set to "v" becomes "v|b|c". Any parts past the third are
				// dropped.
				set
				{
					string[] nl = this.Info.Split("|".ToCharArray());
					string NewInfo = value;
					if(nl.Length > 1)
					{
						NewInfo = NewInfo + "|" + nl[1];
					}
					if(nl.Length > 2)
					{
						NewInfo = NewInfo + "|" + nl[2];
					}
					this.Info = NewInfo;
				}
			}
			/// <summary>
			/// Returns the second part, or "" when Info has no "|".
			/// </summary>
			public string Info2
			{
				get
				{
					string[] nl = this.Info.Split("|".ToCharArray());
					if(nl.Length > 1)
					{
						return nl[1];
					}
					return "";
				}
				// Keeps part one, inserts the new second part, and keeps part three. "a" becomes
				// "a|v", and "a|b|c" becomes "a|v|c".
				set
				{
					string[] nl = this.Info.Split("|".ToCharArray());
					string NewInfo = "";
					if(nl.Length > 0)
					{
						NewInfo = nl[0];
					}
					NewInfo = NewInfo + "|" + value;
					if(nl.Length > 2)
					{
						NewInfo = NewInfo + "|" + nl[2];
					}
					this.Info = NewInfo;
				}
			}
			/// <summary>
			/// Returns the third part, or "" when Info has fewer than two "|".
			/// </summary>
			public string Info3
			{
				get
				{
					string[] nl = this.Info.Split("|".ToCharArray());
					if(nl.Length > 2)
					{
						return nl[2];
					}
					return "";
				}
				// Always produces exactly three parts. "a|b" becomes "a|b|v", and "a" becomes
				// "a||v" through the empty placeholder added in the else branch.
				set
				{
					string[] nl = this.Info.Split("|".ToCharArray());
					string NewInfo = "";
					if(nl.Length > 0)
					{
						NewInfo = nl[0];
					}
					if(nl.Length > 1)
					{
						NewInfo = NewInfo + "|" + nl[1];
					}
					else
					{
						// This pads an empty second part so that value lands in the third
						// position.
						NewInfo = NewInfo + "|";
					}
					NewInfo = NewInfo + "|" + value;
					this.Info = NewInfo;
				}
			}
			/// <summary>
			/// Same decoding as PSPInfo.Symbol. For example, with "28|9|28|9|28", Index 1 gives 9.
			/// A single entry serves every Index, and a "-" prefix gives 255.
			/// </summary>
			public byte Symbol(int Index)
			{
				string[] SymList = this.Symbols.Split("|".ToCharArray());
				if(SymList.Length == 1)
				{
					if(!this.Symbols.StartsWith("-"))
					{
						return byte.Parse(this.Symbols);
					}
					return 255;
				}
				else
				{
					if(!SymList[Index].StartsWith("-"))
					{
						return byte.Parse(SymList[Index]);
					}
					return 255;
				}
			}
		}
		/// <summary>
		/// Holds a single pipe-separated list of bracketed field tokens, used by both the TXT and
		/// SHP pairs.
		/// </summary>
		public struct TXTSHPInfo
		{
			public string Fields;
		}
		public struct GPXInfo
		{
			public string Name;
			public string Cmt;
			public string Desc;
			public string Type;
		}

		/// <summary>
		/// Y is stored and read under the latitude value name and X under the longitude one. Both
		/// are persisted as strings.
		/// </summary>
		public stool.DoublePoint Home;
		public string DBPath = "";
		public int DaysNew;
		public int DaysStale;
		public int LogCnt;
		public string GPSPortName = "";
		public int GPSBaudRate;
		public int DoBeep;
		public int BeepFixOn;
		public int BeepFixOff;
		public int BeepTrack;
		public int BeepWpt;
		public string UserName = "";
		public int MetricMapUnits;
		public int RecentCnt;
		public int ShowUnavailable;
		/// <summary>
		/// This is an ordering of DetailHeadings values. It is written as a registry binary value,
		/// and ReadSettings replaces it with whatever byte array is stored, whatever its length.
		/// </summary>
		public byte[] Details;
		public LatLongFormats LatLongFormat;
		public int WPtCnt;
		public int TrackInterval;
		public Labels WptLabel;
		public int TrackLen;
		public double MapScale;
		public int ShowHint;
		/// <summary>
		/// These are orderings of CacheHeadings and WaypointColumnHeadings values. They are
		/// persisted as binary like Details and replaced as-is on read.
		/// </summary>
		public byte[] CacheColumns;
		public byte[] WaypointColumns;
		public int DelGPX;
		public int FastImp;

		public LOCInfo CacheLOC;
		public LOCInfo WptLOC;
		public PSPInfo CachePSP;
		public PSPInfo WptPSP;
		public MPLInfo CacheMPL;
		public MPLInfo WptMPL;
		public TXTSHPInfo CacheTXT;
		public TXTSHPInfo WptTXT;
		public TXTSHPInfo CacheSHP;
		public TXTSHPInfo WptSHP;
		public GPXInfo CacheGPX;
		public GPXInfo WptGPX;

		/// <summary>
		/// Never returns false. A name not starting with one of the four prefixes (each including
		/// its trailing comma, as in an assembly FullName) throws SToolAuthorizeException instead.
		/// </summary>
		private static bool Authorize(string AssemblyName)
		{
			if (!AssemblyName.StartsWith("Smache,") && !AssemblyName.StartsWith("SDS,") && !AssemblyName.StartsWith("SExport,") && !AssemblyName.StartsWith("STool,"))
			{
				throw new SToolAuthorizeException();
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// The array lengths the constructor uses for Details, CacheColumns and WaypointColumns.
		/// Each equals its enum's member count.
		/// </summary>
		public const int CacheHeadingCount = 13;
		public const int WaypointHeadingCount = 4;
		public const int DetailHeadingCount = 17;

		/// <summary>
		/// These defaults are private instance fields. The constructor copies them into the public
		/// fields, and ReadSettings passes them as GetValue fallbacks.
		/// </summary>
		private	string DEF_DBPATH = "";
		private	double DEF_LAT = 0;
		private	double DEF_LONG = 0;
		private	int DEF_DAYSNEW = 14;
		private	int DEF_DAYSSTALE = 45;
		private	int DEF_LOGCNT = 3;
		private	string DEF_PORT = "COM4:";
		private	int DEF_BAUD = 4800;
		private	int DEF_BEEP = 0;
		private	int DEF_BEEPFIXON = 1;
		private	int DEF_BEEPFIXOFF = 1;
		private	int DEF_BEEPTRACK = 1;
		private	int DEF_BEEPWPT = 1;
		private	string DEF_NAME = "x";
		private	int DEF_METRIC = 0;
		private	int DEF_RECCNT = 12;
		private	int DEF_AVAIL = 1;
		private	LatLongFormats DEF_FORMAT = LatLongFormats.DD;
		private	int DEF_WPTCNT = 10;
		private	int DEF_TRACKCNT = 3;
		private	Labels DEF_WPTLABEL = Labels.IDName;
		private	int DEF_TRACKLEN = 1;
		private	double DEF_SCALE = 20;
		private	int DEF_HINT = 0;
		private	int DEF_DELGPX = 0;
		private	int DEF_FASTIMP = 0;

		/// <summary>
		/// Default template strings. Each pair (CE_/WE_) seeds the cache and waypoint struct of the
		/// same format.
		/// </summary>
		private	string DEF_CE_LOCName = "[NAME] by [OWNER]";
		private	string DEF_CE_LOCType = "Geocache ([TYPE])";
		private	string DEF_CE_LOCText = "Cache Details";
		private	string DEF_CE_LOCLink = "[LINK]";

		private	string DEF_WE_LOCName = "[NAME]";
		private	string DEF_WE_LOCType = "Waypoint";
		private	string DEF_WE_LOCText = "Details";
		private	string DEF_WE_LOCLink = "";

		private string DEF_CE_PSPTitle = "[CACHE ID]: [NAME]"; 
		private string DEF_CE_PSPNote = "[TYPE]/[SIZE]; [DIFFICULTY]/[TERRAIN]; [VISIT TYPE] on [VISIT DATE]";
		/// <summary>
		/// Five pipe-separated symbol entries read by PSPInfo.Symbol by index. The waypoint default
		/// holds one entry, so it applies to every index.
		/// </summary>
		private string DEF_CE_PSPSymbol = "10|38|36|1|10"; 
		private	int DEF_CE_PSPShow = 1;
		private	int DEF_CE_PSPMerge = 1;

		private string DEF_WE_PSPTitle = "[NAME]";
		private string DEF_WE_PSPNote = "[NOTE]";
		private string DEF_WE_PSPSymbol = "1";
		private	int DEF_WE_PSPShow = 1;
		private	int DEF_WE_PSPMerge = 0;

		private string DEF_CE_MPLTitle = "[CACHE ID]: [NAME]";
		private string DEF_CE_MPLCategory = "Geocache";
		/// <summary>
		/// Three pipe-separated parts matching MPLInfo.Info1 to Info3.
		/// </summary>
		private string DEF_CE_MPLInfo = "[TYPE] by [OWNER]|[DIFFICULTY]/[TERRAIN]; [SIZE]; [HAS BUGS]|[VISIT TYPE] on [VISIT DATE]";
		private string DEF_CE_MPLSymbols = "28|9|28|9|28";
		private	int DEF_CE_MPLShow = 43;

		private string DEF_WE_MPLTitle = "[NAME]";
		private string DEF_WE_MPLCategory = "Waypoint";
		private string DEF_WE_MPLInfo = "[NOTE]";
		private string DEF_WE_MPLSymbols = "9";
		private	int DEF_WE_MPLShow = 1;

		/// <summary>
		/// The TXT and SHP defaults are identical lists; the two formats are still stored under
		/// separate value names.
		/// </summary>
		private	string DEF_CE_TXTFields = "[CACHE ID]|[NAME]|[OWNER]|[LATITUDE]|[LONGITUDE]|[TYPE]|[SIZE]|[DIFFICULTY]|[TERRAIN]|[VISIT TYPE]|[VISIT DATE]|[SHORT DESC]|[LONG DESC]|[DECODED HINT]";
		private	string DEF_WE_TXTFields = "[NAME]|[NOTE]|[TYPE]|[LATITUDE]|[LONGITUDE]";

		private	string DEF_CE_SHPFields = "[CACHE ID]|[NAME]|[OWNER]|[LATITUDE]|[LONGITUDE]|[TYPE]|[SIZE]|[DIFFICULTY]|[TERRAIN]|[VISIT TYPE]|[VISIT DATE]|[SHORT DESC]|[LONG DESC]|[DECODED HINT]";
		private	string DEF_WE_SHPFields = "[NAME]|[NOTE]|[TYPE]|[LATITUDE]|[LONGITUDE]";

		private	string DEF_CE_GPXName = "[NAME] by [OWNER]";
		private	string DEF_CE_GPXCmt = "[TYPE]/[SIZE]; [DIFFICULTY]/[TERRAIN]; [VISIT TYPE] on [VISIT DATE]";
		private	string DEF_CE_GPXDesc = "[SHORT DESC]";
		private	string DEF_CE_GPXType = "[TYPE]";

		private	string DEF_WE_GPXName = "[NAME]";
		private	string DEF_WE_GPXCmt = "[NOTE]";
		private	string DEF_WE_GPXDesc = "";
		private	string DEF_WE_GPXType = "Waypoint";

		/// <summary>
		/// Backs ValidDB. ReadSettings resets it to false and sets it true only after the DBPath
		/// directory check.
		/// </summary>
		private bool vValidDB = false;

		/// <summary>
		/// The constructor only sets defaults and does not touch the registry, so ReadSettings must
		/// be called to load saved values.
		/// </summary>
		public Settings()
		{

            // This runs outside the try, so SToolAuthorizeException reaches the caller unwrapped
            // rather than as SToolException. GetCallingAssembly reports the assembly that called
            // this constructor.
            Authorize(Assembly.GetCallingAssembly().FullName);

			try
			{
				DBPath = DEF_DBPATH;
				Home.Y = DEF_LAT;
				Home.X = DEF_LONG;
				DaysNew = DEF_DAYSNEW;
				DaysStale = DEF_DAYSSTALE;
				LogCnt = DEF_LOGCNT;
				GPSPortName = DEF_PORT;
				GPSBaudRate = DEF_BAUD;
				DoBeep = DEF_BEEP;
				BeepFixOn = DEF_BEEPFIXON;
				BeepFixOff = DEF_BEEPFIXOFF;
				BeepTrack = DEF_BEEPTRACK;
				BeepWpt = DEF_BEEPWPT;
				UserName = DEF_NAME;
				MetricMapUnits = DEF_METRIC;
				RecentCnt = DEF_RECCNT;
				ShowUnavailable = DEF_AVAIL;
				LatLongFormat = DEF_FORMAT;
				WPtCnt = DEF_WPTCNT;
				TrackInterval = DEF_TRACKCNT;
				WptLabel = DEF_WPTLABEL;
				TrackLen = DEF_TRACKLEN;
				MapScale = DEF_SCALE;
				ShowHint = DEF_HINT;
				DelGPX = DEF_DELGPX;
				FastImp = DEF_FASTIMP;

				CacheLOC.Name = DEF_CE_LOCName;
				CacheLOC.Type = DEF_CE_LOCType;
				CacheLOC.LinkText = DEF_CE_LOCText;
				CacheLOC.Link = DEF_CE_LOCLink;

				WptLOC.Name = DEF_WE_LOCName;
				WptLOC.Type = DEF_WE_LOCType;
				WptLOC.LinkText = DEF_WE_LOCText;
				WptLOC.Link = DEF_WE_LOCLink;

				CachePSP.Title = DEF_CE_PSPTitle;
				CachePSP.Note = DEF_CE_PSPNote;
				CachePSP.Symbols = DEF_CE_PSPSymbol;
				CachePSP.Show = DEF_CE_PSPShow;
				CachePSP.Merge = DEF_CE_PSPMerge;

				WptPSP.Title = DEF_WE_PSPTitle;
				WptPSP.Note = DEF_WE_PSPNote;
				WptPSP.Symbols = DEF_WE_PSPSymbol;
				WptPSP.Show = DEF_WE_PSPShow;
				WptPSP.Merge = DEF_WE_PSPMerge;

				CacheMPL.Title = DEF_CE_MPLTitle;
				CacheMPL.Category = DEF_CE_MPLCategory;
				CacheMPL.Info = DEF_CE_MPLInfo;
				CacheMPL.Symbols = DEF_CE_MPLSymbols;
				CacheMPL.Show = DEF_CE_MPLShow;

				WptMPL.Title = DEF_WE_MPLTitle;
				WptMPL.Category = DEF_WE_MPLCategory;
				WptMPL.Info = DEF_WE_MPLInfo;
				WptMPL.Symbols = DEF_WE_MPLSymbols;
				WptMPL.Show = DEF_WE_MPLShow;

				CacheTXT.Fields = DEF_CE_TXTFields;
				WptTXT.Fields = DEF_WE_TXTFields;

				CacheSHP.Fields = DEF_CE_SHPFields;
				WptSHP.Fields = DEF_WE_SHPFields;

				CacheGPX.Name = DEF_CE_GPXName;
				CacheGPX.Cmt = DEF_CE_GPXCmt;
				CacheGPX.Desc = DEF_CE_GPXDesc;
				CacheGPX.Type = DEF_CE_GPXType;

				WptGPX.Name = DEF_WE_GPXName;
				WptGPX.Cmt = DEF_WE_GPXCmt;
				WptGPX.Desc = DEF_WE_GPXDesc;
				WptGPX.Type = DEF_WE_GPXType;

				// Builds identity orderings 0..n-1. For example, CacheColumns becomes
				// {0,1,...,12}, so position i holds heading value i until the user's saved order
				// replaces it.
				this.Details = new byte[Settings.DetailHeadingCount];
				for(int i=0; i < Settings.DetailHeadingCount; i++)
				{
					this.Details[i] = (byte)i;
				}
				this.CacheColumns = new byte[Settings.CacheHeadingCount];
				for(int i=0; i < Settings.CacheHeadingCount; i++)
				{
					this.CacheColumns[i] = (byte)i;
				}
				this.WaypointColumns = new byte[Settings.WaypointHeadingCount];
				for(int i=0; i < Settings.WaypointHeadingCount; i++)
				{
					this.WaypointColumns[i] = (byte)i;
				}

			}
			catch(Exception e)
			{
				// Any failure while assigning defaults is wrapped with this message, preserving
				// the inner exception.
				throw new SToolException(e, "Error setting new settings object.");
			}
		}

		/// <summary>
		/// The setter lets callers override the flag, and the next ReadSettings call recomputes it.
		/// </summary>
		public bool ValidDB
		{
			get
			{
				return this.vValidDB;
			}
			set
			{
				vValidDB = value;
			}
		}

		/// <summary>
		/// Saves every field, overwriting existing values. Doubles go through ToString and enums
		/// through an int cast. Byte arrays are stored as binary, and ints and strings are stored
		/// as-is.
		/// </summary>
		public void WriteSettings()
		{
			RegistryKey MyPrefs = null;

			// Open the key
			try
			{
				// CreateSubKey opens the key, or creates it on the first save, so writing works
				// even when nothing was stored before.
				MyPrefs = Registry.CurrentUser.CreateSubKey(KEYPATH);
				MyPrefs.SetValue(NAME_DBPATH, DBPath);
				MyPrefs.SetValue(NAME_LAT, Home.Y.ToString());
				MyPrefs.SetValue(NAME_LONG, Home.X.ToString());
				MyPrefs.SetValue(NAME_DAYSNEW, DaysNew);
				MyPrefs.SetValue(NAME_DAYSSTALE, DaysStale);
				MyPrefs.SetValue(NAME_LOGCNT, LogCnt);
				MyPrefs.SetValue(NAME_PORT, GPSPortName);
				MyPrefs.SetValue(NAME_BAUD, GPSBaudRate);
				MyPrefs.SetValue(NAME_BEEP, DoBeep);
				MyPrefs.SetValue(NAME_BEEPFIXON, BeepFixOn);
				MyPrefs.SetValue(NAME_BEEPFIXOFF, BeepFixOff);
				MyPrefs.SetValue(NAME_BEEPTRACK, BeepTrack);
				MyPrefs.SetValue(NAME_BEEPWPT, BeepWpt);
				MyPrefs.SetValue(NAME_NAME, UserName);
				MyPrefs.SetValue(NAME_METRIC, MetricMapUnits);
				MyPrefs.SetValue(NAME_RECCNT, RecentCnt);
				MyPrefs.SetValue(NAME_AVAIL, ShowUnavailable);
				MyPrefs.SetValue(NAME_DETAIL, this.Details);
				MyPrefs.SetValue(NAME_FORMAT, (int)LatLongFormat);
				MyPrefs.SetValue(NAME_WPTCNT, WPtCnt);
				// This is the value name for TrackCnt, but it holds the TrackInterval field.
				MyPrefs.SetValue(NAME_TRACKCNT, TrackInterval);
				MyPrefs.SetValue(NAME_WPTLABEL, (int)WptLabel);
				MyPrefs.SetValue(NAME_TRACKLEN, TrackLen);
				MyPrefs.SetValue(NAME_SCALE, MapScale.ToString());
				MyPrefs.SetValue(NAME_DELGPX, DelGPX);
				MyPrefs.SetValue(NAME_FASTIMP, FastImp);
				MyPrefs.SetValue(NAME_HINT, ShowHint);
				MyPrefs.SetValue(NAME_CACHECOLS, this.CacheColumns);
				MyPrefs.SetValue(NAME_WPTCOLS, this.WaypointColumns);

				MyPrefs.SetValue(NAME_CE_LOCName, CacheLOC.Name);
				MyPrefs.SetValue(NAME_CE_LOCType, CacheLOC.Type);
				MyPrefs.SetValue(NAME_CE_LOCText, CacheLOC.LinkText);
				MyPrefs.SetValue(NAME_CE_LOCLink, CacheLOC.Link);

				MyPrefs.SetValue(NAME_WE_LOCName, WptLOC.Name);
				MyPrefs.SetValue(NAME_WE_LOCType, WptLOC.Type);
				MyPrefs.SetValue(NAME_WE_LOCText, WptLOC.LinkText);
				MyPrefs.SetValue(NAME_WE_LOCLink, WptLOC.Link);

				MyPrefs.SetValue(NAME_CE_PSPTitle, CachePSP.Title);
				MyPrefs.SetValue(NAME_CE_PSPNote, CachePSP.Note);
				MyPrefs.SetValue(NAME_CE_PSPSymbol, CachePSP.Symbols);
				MyPrefs.SetValue(NAME_CE_PSPShow, CachePSP.Show);
				MyPrefs.SetValue(NAME_CE_PSPMerge, CachePSP.Merge);

				MyPrefs.SetValue(NAME_WE_PSPTitle, WptPSP.Title);
				MyPrefs.SetValue(NAME_WE_PSPNote, WptPSP.Note);
				MyPrefs.SetValue(NAME_WE_PSPSymbol, WptPSP.Symbols);
				MyPrefs.SetValue(NAME_WE_PSPShow, WptPSP.Show);
				MyPrefs.SetValue(NAME_WE_PSPMerge, WptPSP.Merge);

				MyPrefs.SetValue(NAME_CE_MPLTitle, CacheMPL.Title);
				MyPrefs.SetValue(NAME_CE_MPLCategory, CacheMPL.Category);
				MyPrefs.SetValue(NAME_CE_MPLInfo, CacheMPL.Info);
				MyPrefs.SetValue(NAME_CE_MPLSymbols, CacheMPL.Symbols);
				MyPrefs.SetValue(NAME_CE_MPLShow, CacheMPL.Show);

				MyPrefs.SetValue(NAME_WE_MPLTitle, WptMPL.Title);
				MyPrefs.SetValue(NAME_WE_MPLCategory, WptMPL.Category);
				MyPrefs.SetValue(NAME_WE_MPLInfo, WptMPL.Info);
				MyPrefs.SetValue(NAME_WE_MPLSymbols, WptMPL.Symbols);
				MyPrefs.SetValue(NAME_WE_MPLShow, WptMPL.Show);

				MyPrefs.SetValue(NAME_CE_TXTFields, CacheTXT.Fields);
				MyPrefs.SetValue(NAME_WE_TXTFields, WptTXT.Fields);

				MyPrefs.SetValue(NAME_CE_SHPFields, CacheSHP.Fields);
				MyPrefs.SetValue(NAME_WE_SHPFields, WptSHP.Fields);

				MyPrefs.SetValue(NAME_CE_GPXName, CacheGPX.Name);
				MyPrefs.SetValue(NAME_CE_GPXCmt, CacheGPX.Cmt);
				MyPrefs.SetValue(NAME_CE_GPXDesc, CacheGPX.Desc);
				MyPrefs.SetValue(NAME_CE_GPXType, CacheGPX.Type);

				MyPrefs.SetValue(NAME_WE_GPXName, WptGPX.Name);
				MyPrefs.SetValue(NAME_WE_GPXCmt, WptGPX.Cmt);
				MyPrefs.SetValue(NAME_WE_GPXDesc, WptGPX.Desc);
				MyPrefs.SetValue(NAME_WE_GPXType, WptGPX.Type);
			}
			catch(Exception e)
			{
				// The first failing SetValue aborts the rest, so values after it keep their
				// previous stored contents.
				throw new SToolException(e, "Error writing registry settings.");
			}
			// Closing is kept separate from the writes, and a failure while closing is ignored so
			// it cannot hide a successful save.
			try
			{
				MyPrefs.Close();
			}
			catch{}
		}

		/// <summary>
		/// Returns true only when a non-empty DBPath names an existing directory. Fields whose
		/// value names are absent from the registry keep their current values, which are the
		/// defaults right after construction.
		/// </summary>
		public bool ReadSettings()
		{
			RegistryKey MyPrefs = null;
			try
			{
				// The flag is cleared first, so a failed read or missing directory never leaves an
				// earlier true in place.
				vValidDB = false;
				// If the key does not exist (the first run), OpenSubKey returns null and every
				// field keeps its default.
				MyPrefs = Registry.CurrentUser.OpenSubKey(KEYPATH);
				// Only names actually present are visited, so a value the key lacks is never read.
				// A name the switch doesn't list is skipped.
				string[] Values = MyPrefs == null ? new string[0] : MyPrefs.GetValueNames();
				foreach(string Name in Values)
				{
					// Each value gets its own try, so a bad entry (wrong registry type, unparsable
					// text, a failed cast) is silently ignored. That field keeps its current
					// value, and the loop continues with the next name.
					try
					{
						switch (Name)
						{
							case NAME_DBPATH:
								this.DBPath = (string)MyPrefs.GetValue(Name, DEF_DBPATH);
								break;
							case NAME_LAT:
								this.Home.Y = Convert.ToDouble(MyPrefs.GetValue(Name, DEF_LAT));
								break;
							case NAME_LONG:
								this.Home.X = Convert.ToDouble(MyPrefs.GetValue(Name, DEF_LONG));
								break;
							case NAME_DAYSNEW:
								this.DaysNew = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_DAYSNEW));
								break;
							case NAME_DAYSSTALE:
								this.DaysStale = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_DAYSSTALE));
								break;
							case NAME_LOGCNT:
								this.LogCnt = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_LOGCNT));
								break;
							case NAME_PORT:
								this.GPSPortName = (string)MyPrefs.GetValue(Name, DEF_PORT);
								break;
							case NAME_BAUD:
								this.GPSBaudRate = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_BAUD));
								break;
							case NAME_BEEP:
								this.DoBeep = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_BEEP));
								break;
							case NAME_BEEPFIXON:
								this.BeepFixOn = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_BEEPFIXON));
								break;
							case NAME_BEEPFIXOFF:
								this.BeepFixOff = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_BEEPFIXOFF));
								break;
							case NAME_BEEPTRACK:
								this.BeepTrack = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_BEEPTRACK));
								break;
							case NAME_BEEPWPT:
								this.BeepWpt = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_BEEPWPT));
								break;
							case NAME_NAME:
								this.UserName = (string)MyPrefs.GetValue(Name, DEF_NAME);
								break;
							case NAME_METRIC:
								this.MetricMapUnits = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_METRIC));
								break;
							case NAME_RECCNT:
								this.RecentCnt = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_RECCNT));
								break;
							case NAME_AVAIL:
								this.ShowUnavailable = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_AVAIL));
								break;
							case NAME_DETAIL:
								this.Details = (byte[])MyPrefs.GetValue(Name);
								break;
							case NAME_FORMAT:
								// The stored int is cast straight to the enum without a range
								// check, so an out-of-range number gives an unnamed LatLongFormats
								// value.
								this.LatLongFormat = (LatLongFormats)Convert.ToInt32(MyPrefs.GetValue(Name, DEF_FORMAT));
								break;
							case NAME_WPTCNT:
								this.WPtCnt = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_WPTCNT));
								break;
							case NAME_TRACKCNT:
								this.TrackInterval = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_TRACKCNT));
								break;
							case NAME_WPTLABEL:
								this.WptLabel = (Labels)Convert.ToInt32(MyPrefs.GetValue(Name, DEF_WPTLABEL));
								break;
							case NAME_TRACKLEN:
								this.TrackLen = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_TRACKLEN));
								break;
							case NAME_SCALE:
								this.MapScale = Convert.ToDouble(MyPrefs.GetValue(Name, DEF_SCALE));
								break;
							case NAME_DELGPX:
								this.DelGPX = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_DELGPX));
								break;
							case NAME_FASTIMP:
								this.FastImp = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_FASTIMP));
								break;
							case NAME_HINT:
								this.ShowHint = Convert.ToInt32(MyPrefs.GetValue(Name, DEF_HINT));
								break;
							case NAME_CACHECOLS:
								this.CacheColumns = (byte[])MyPrefs.GetValue(Name);
								break;
							case NAME_WPTCOLS:
								this.WaypointColumns = (byte[])MyPrefs.GetValue(Name);
								break;
							case NAME_CE_LOCName:
								this.CacheLOC.Name = (string)MyPrefs.GetValue(Name, DEF_CE_LOCName);
								break;
							case NAME_CE_LOCType:
								this.CacheLOC.Type = (string)MyPrefs.GetValue(Name, DEF_CE_LOCType);
								break;
							case NAME_CE_LOCText:
								this.CacheLOC.LinkText = (string)MyPrefs.GetValue(Name, DEF_CE_LOCText);
								break;
							case NAME_CE_LOCLink:
								this.CacheLOC.Link = (string)MyPrefs.GetValue(Name, DEF_CE_LOCLink);
								break;
							case NAME_WE_LOCName:
								this.WptLOC.Name = (string)MyPrefs.GetValue(Name, DEF_WE_LOCName);
								break;
							case NAME_WE_LOCType:
								this.WptLOC.Type = (string)MyPrefs.GetValue(Name, DEF_WE_LOCType);
								break;
							case NAME_WE_LOCText:
								this.WptLOC.LinkText = (string)MyPrefs.GetValue(Name, DEF_WE_LOCText);
								break;
							case NAME_WE_LOCLink:
								this.WptLOC.Link = (string)MyPrefs.GetValue(Name, DEF_WE_LOCLink);
								break;
							case NAME_CE_PSPTitle:
								this.CachePSP.Title = (string)MyPrefs.GetValue(Name, DEF_CE_PSPTitle);
								break;
							case NAME_CE_PSPNote:
								this.CachePSP.Note = (string)MyPrefs.GetValue(Name, DEF_CE_PSPNote);
								break;
							case NAME_CE_PSPSymbol:
								this.CachePSP.Symbols = (string)MyPrefs.GetValue(Name, DEF_CE_PSPSymbol);
								break;
							case NAME_CE_PSPShow:
								// This direct unbox succeeds only for a stored DWORD (int). A
								// string value throws InvalidCastException, which the inner catch
								// swallows. The Convert.ToInt32 cases instead accept numeric
								// strings too.
								this.CachePSP.Show = (int)MyPrefs.GetValue(Name, DEF_CE_PSPShow);
								break;
							case NAME_CE_PSPMerge:
								this.CachePSP.Merge = (int)MyPrefs.GetValue(Name, DEF_CE_PSPMerge);
								break;
							case NAME_WE_PSPTitle:
								this.WptPSP.Title = (string)MyPrefs.GetValue(Name, DEF_WE_PSPTitle);
								break;
							case NAME_WE_PSPNote:
								this.WptPSP.Note = (string)MyPrefs.GetValue(Name, DEF_WE_PSPNote);
								break;
							case NAME_WE_PSPSymbol:
								this.WptPSP.Symbols = (string)MyPrefs.GetValue(Name, DEF_WE_PSPSymbol);
								break;
							case NAME_WE_PSPShow:
								this.WptPSP.Show = (int)MyPrefs.GetValue(Name, DEF_WE_PSPShow);
								break;
							case NAME_WE_PSPMerge:
								this.WptPSP.Merge = (int)MyPrefs.GetValue(Name, DEF_WE_PSPMerge);
								break;
							case NAME_CE_MPLTitle:
								this.CacheMPL.Title = (string)MyPrefs.GetValue(Name, DEF_CE_MPLTitle);
								break;
							case NAME_CE_MPLCategory:
								this.CacheMPL.Category = (string)MyPrefs.GetValue(Name, DEF_CE_MPLCategory);
								break;
							case NAME_CE_MPLInfo:
								this.CacheMPL.Info = (string)MyPrefs.GetValue(Name, DEF_CE_MPLInfo);
								break;
							case NAME_CE_MPLSymbols:
								this.CacheMPL.Symbols = (string)MyPrefs.GetValue(Name, DEF_CE_MPLSymbols);
								break;
							case NAME_CE_MPLShow:
								this.CacheMPL.Show = (int)MyPrefs.GetValue(Name, DEF_CE_MPLShow);
								break;
							case NAME_WE_MPLTitle:
								this.WptMPL.Title = (string)MyPrefs.GetValue(Name, DEF_WE_MPLTitle);
								break;
							case NAME_WE_MPLCategory:
								this.WptMPL.Category = (string)MyPrefs.GetValue(Name, DEF_WE_MPLCategory);
								break;
							case NAME_WE_MPLInfo:
								this.WptMPL.Info = (string)MyPrefs.GetValue(Name, DEF_WE_MPLInfo);
								break;
							case NAME_WE_MPLSymbols:
								this.WptMPL.Symbols = (string)MyPrefs.GetValue(Name, DEF_WE_MPLSymbols);
								break;
							case NAME_WE_MPLShow:
								this.WptMPL.Show = (int)MyPrefs.GetValue(Name, DEF_WE_MPLShow);
								break;
							case NAME_CE_TXTFields:
								this.CacheTXT.Fields = (string)MyPrefs.GetValue(Name, DEF_CE_TXTFields);
								break;
							case NAME_WE_TXTFields:
								this.WptTXT.Fields = (string)MyPrefs.GetValue(Name, DEF_WE_TXTFields);
								break;
							case NAME_CE_SHPFields:
								this.CacheSHP.Fields = (string)MyPrefs.GetValue(Name, DEF_CE_SHPFields);
								break;
							case NAME_WE_SHPFields:
								this.WptSHP.Fields = (string)MyPrefs.GetValue(Name, DEF_WE_SHPFields);
								break;
							case NAME_CE_GPXName:
								this.CacheGPX.Name = (string)MyPrefs.GetValue(Name, DEF_CE_GPXName);
								break;
							case NAME_CE_GPXCmt:
								this.CacheGPX.Cmt = (string)MyPrefs.GetValue(Name, DEF_CE_GPXCmt);
								break;
							case NAME_CE_GPXDesc:
								this.CacheGPX.Desc = (string)MyPrefs.GetValue(Name, DEF_CE_GPXDesc);
								break;
							case NAME_CE_GPXType:
								this.CacheGPX.Type = (string)MyPrefs.GetValue(Name, DEF_CE_GPXType);
								break;
							case NAME_WE_GPXName:
								this.WptGPX.Name = (string)MyPrefs.GetValue(Name, DEF_WE_GPXName);
								break;
							case NAME_WE_GPXCmt:
								this.WptGPX.Cmt = (string)MyPrefs.GetValue(Name, DEF_WE_GPXCmt);
								break;
							case NAME_WE_GPXDesc:
								this.WptGPX.Desc = (string)MyPrefs.GetValue(Name, DEF_WE_GPXDesc);
								break;
							case NAME_WE_GPXType:
								this.WptGPX.Type = (string)MyPrefs.GetValue(Name, DEF_WE_GPXType);
								break;
						}
					}
					catch{}
				}
			}
			catch(Exception e)
			{
				// Failures outside the per-value try, such as opening the key or listing names,
				// are wrapped with this message.
				throw new SToolException(e, "Error reading registry.");
			}
			// When the key does not exist, MyPrefs is null. The empty catch absorbs the resulting
			// exception from Close, just as it does a real close failure.
			try
			{
				MyPrefs.Close();
			}
			catch{}

			// The empty-string check runs first, so a cleared path fails validation without
			// calling Directory.Exists.
			if(this.DBPath.Length > 0)
			{
				if(Directory.Exists(DBPath))
				{
					this.vValidDB = true;
				}
			}

			return this.vValidDB;
		}
		/// <summary>
		/// Converts between the two forms of a pipe-delimited list. A string is split into a
		/// string[], and anything else is cast to string[] and joined. For example, "a|b" gives
		/// {"a","b"} and back again. A non-string, non-string[] argument throws
		/// InvalidCastException.
		/// </summary>
		private object ArrayString(object Value)
		{
			if(Value is string)
			{
				return Value.ToString().Split("|".ToCharArray());
			}
			else
			{
				string[] sl = (string[])Value;
				return string.Join("|", sl);
			}
		}
	}
}
