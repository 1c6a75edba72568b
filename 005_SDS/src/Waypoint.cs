using System;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using OpenNETCF.Windows.Forms;
using STool;

namespace SDS {

    /// <summary>
    /// Facilitates a GPS waypoint
    /// </summary>
    public class Waypoint_ {

        private string vName;
        private string vNote;
        private Waypoints.WaypointTypes vType;
        private TrackPoints vTrack;
        private int vTrackOffset;
        private stool.DoublePoint vPosition;
        private ListViewItem vLVI;
        private double vLength;
        private stool.DoublePoint vMin;
        private stool.DoublePoint vMax;
        private WaypointX vIndex;
        private Waypoints.DrawTypes vDrawType;
        private int vRelatedCache;

        /// <summary>
        /// For internal use only
        /// Constructor for reading waypoints from a file
        /// </summary>
        public Waypoint_(WaypointX TheIndex, byte[] FileData) {
            // The check comes before the index is linked, so a refused call leaves TheIndex
            // untouched.
            if (!Waypoints.Authorized) throw new SDSAuthorizedException();
            vIndex = TheIndex;
            vIndex.Waypoint = this;
            // FileData is a record without its 2-byte length prefix, so each offset here is 2 less
            // than in FileString: the 4-byte ID at 0 (held by the index), type at 4, track offset
            // at 5, X at 9, Y at 17, the name length byte at 25, the name at 26, then a 2-byte
            // note length and the note.
            vType = (Waypoints.WaypointTypes)FileData[4];
            vTrackOffset = BitConverter.ToInt32(FileData, 5);
            vPosition.X = BitConverter.ToDouble(FileData, 9);
            vPosition.Y = BitConverter.ToDouble(FileData, 17);
            byte NameSize = FileData[25];
            vName = Encoding.ASCII.GetString(FileData, 26, NameSize);
            short NoteSize;
            int ptr = 26 + NameSize;
            NoteSize = BitConverter.ToInt16(FileData, ptr);
            vNote = Encoding.ASCII.GetString(FileData, ptr + 2, NoteSize);
            ptr = ptr + NoteSize + 2;
            // Only the point is read here, not the track, so the bounding box collapses to the
            // position and Status reports Waypoint until track points are loaded.
            vMin = vPosition;
            vMax = vPosition;
            vTrack = null;
            // -1 marks the length as not computed yet; TrackLength fills it in when it is first
            // needed.
            vLength = -1;
            vRelatedCache = -1;
        }

        /// <summary>
        /// For internal use only
        /// Constructor for adding waypoints from the user
        /// </summary>
        public Waypoint_(WaypointX TheIndex, Waypoints.WaypointTypes TheType) {
            if (!Waypoints.Authorized) throw new SDSAuthorizedException();
            vIndex = TheIndex;
            vIndex.Waypoint = this;
            vName = "";
            vNote = "";
            vType = TheType;
            // vType is set first because the Position setter only stores a value for the Waypoint
            // type. -9999 marks a position that has not been set.
            if (vType == Waypoints.WaypointTypes.Waypoint) {
                stool.DoublePoint DP;
                DP.X = -9999.0;
                DP.Y = -9999.0;
                this.Position = DP;
            } else {
                vTrack = new TrackPoints(this);
            }
            vLength = -1;
            // -1 until the waypoint has a place in the file.
            vTrackOffset = -1;
            vRelatedCache = -1;
        }

        /// <summary>
        /// Specifies the level of information that is loaded in the waypoint
        /// </summary>
        public Waypoints.LoadStatus Status {
            get {
                if (vType == Waypoints.WaypointTypes.Track) {
                    if (vTrack == null) {
                        return Waypoints.LoadStatus.Waypoint;
                    } else {
                        return Waypoints.LoadStatus.Track;
                    }
                } else {
                    return Waypoints.LoadStatus.Waypoint;
                }
            }
        }

        /// <summary>
        /// Waypoint Name
        /// </summary>
        public string Name {
            get { return vName; }
            set { vName = value; }
        }

        /// <summary>
        /// Waypoint Comments
        /// </summary>
        public string Note {
            get { return vNote; }
            set { vNote = value; }
        }

        /// <summary>
        /// Type of Waypoint
        /// </summary>
        public Waypoints.WaypointTypes Type {
            get { return vType; }
            set {
                stool.DoublePoint DP;
                Waypoints.WaypointTypes OldValue = vType;
                // The new type is stored before Position is assigned, so the setter accepts the
                // -9999 marker. Setting the same type again keeps the current track and position.
                vType = value;
                if (vType != OldValue) {
                    if (vType == Waypoints.WaypointTypes.Waypoint) {
                        DP.X = -9999.0;
                        DP.Y = -9999.0;
                        this.Position = DP;
                        vTrack = null;
                    } else {
                        vTrack = new TrackPoints(this);
                    }
                }
            }
        }

        /// <summary>
        /// TrackPoints collection for track waypoints, null for other types
        /// </summary>
        public TrackPoints Track {
            get {
                if (vType == Waypoints.WaypointTypes.Track) return vTrack; else return null;
            }
            // value must not be null, because its box and length are copied at once.
            set {
                vTrack = value;
                vMin = vTrack.Min;
                vMax = vTrack.Max;
                vLength = vTrack.Length;
            }
        }

        /// <summary>
        /// Converts the TrackPoint collection length to miles and kilometers
        /// </summary>
        /// <param name="Metric">0=miles, 1=kilometers</param>
        public double TrackLength(int Metric) {
            if (vLength < 0 && vTrack != null) {
                vLength = vTrack.Length;
            }
            // Any Metric other than 0 gives kilometres. The result is rounded to 2 places, so
            // 3.14159 gives 3.14.
            if (Metric == 0) {
                return Math.Round(stool.ToMiles(vLength), 2);
            } else {
                return Math.Round(stool.ToKilometers(vLength), 2);
            }
        }

        /// <summary>
        /// Add a position point to the Track TrackPoints collection
        /// </summary>
        public void AddToTrack(stool.DoublePoint DP) {
            AddToTrack(DP.X, DP.Y);
        }

        /// <summary>
        /// Add a position point to the Track TrackPoints collection
        /// </summary>
        public void AddToTrack(double X, double Y) {
            stool.DoublePoint DP1, DP2;
            if (vTrack == null) {
                vTrack = new TrackPoints(this);
            }
            DP2.X = X;
            DP2.Y = Y;
            // Read before Add, because afterwards the last point is the new one.
            DP1 = vTrack.LastPoint;
            vTrack.Add(DP2);
            if (vTrack.Count == 1) {
                // The Position setter ignores tracks, so the first point is written to vPosition
                // directly. This lets Distance and the list work for tracks.
                vPosition = vTrack[0];
            }
            vMin = vTrack.Min;
            vMax = vTrack.Max;
            // -9999 means the track was empty, so the length is computed in full. Otherwise only
            // the new segment is added, keeping the cost constant per point.
            if (DP1.X == -9999.0) {
                vLength = vTrack.Length;
            } else {
                vLength = vLength + stool.LatLongDist(DP1.Y, DP1.X, Y, X);
            }
        }

        /// <summary>
        /// Position of the Waypoint (for wayoint type only)
        /// </summary>
        public stool.DoublePoint Position {
            get {
                return vPosition;
            }
            set {
                if (vType == Waypoints.WaypointTypes.Waypoint) {
                    vPosition = value;
                    vMin = value;
                    vMax = value;
                }
            }
        }

        /// <summary>
        /// Returns the distance from Home to this Waypoint
        /// </summary>
        /// <param name="Home">Double Latitude, Double Longitude</param>
        /// <returns>Distance in decimal degrees</returns>
        public double Distance(stool.DoublePoint Home) {
            // LatLongDist takes latitude (Y) before longitude (X).
            return stool.LatLongDist(vPosition.Y, vPosition.X, Home.Y, Home.X);
        }

        /// <summary>
        /// Unique ID - Not to be confused with Index
        /// </summary>
        public int ID {
            get { return vIndex.ID; }
        }

        /// <summary>
        /// References the index that contains the Waypoint
        /// </summary>
        public WaypointX Index {
            get { return vIndex; }
        }

        /// <summary>
        /// ListViewItem used to display the waypoint in the UI
        /// </summary>
        public ListViewItem LVI {
            get { return vLVI; }
        }

        /// <summary>
        /// Physical position in the files
        /// </summary>
        public int TrackOffset {
            get { return vTrackOffset; }
            set { vTrackOffset = value; }
        }

        /// <summary>
        /// Used by the form code to temporarily store the treatment of this waypoint
        /// while drawing the waypoint map
        /// </summary>
        public Waypoints.DrawTypes DrawType {
            get { return vDrawType; }
            set { vDrawType = value; }
        }

        public int RelatedCache {
            get { return vRelatedCache; }
            set { vRelatedCache = value; }
        }

        /// <summary>
        /// File representation of the Waypoint
        /// </summary>
        public byte[] FileString {
            get {
                // 30 fixed bytes: 2 length, 4 ID, 1 type, 4 track offset, 8 X, 8 Y, 1 name length,
                // 2 note length. For a name "Home" and an empty note this gives 34 bytes with 32
                // as the prefix. Text is ASCII at one byte per character, so Length equals the
                // byte count.
                byte[] Data = new byte[30 + vName.Length + vNote.Length];
                BitConverter.GetBytes((short)(Data.Length - 2)).CopyTo(Data, 0);
                BitConverter.GetBytes(this.ID).CopyTo(Data, 2);
                Data[6] = (byte)vType;
                BitConverter.GetBytes(vTrackOffset).CopyTo(Data, 7);
                BitConverter.GetBytes(vPosition.X).CopyTo(Data, 11);
                BitConverter.GetBytes(vPosition.Y).CopyTo(Data, 19);
                // The name length is held in one byte (0 to 255) and the note length in a short.
                Data[27] = (byte)(vName.Length);
                Encoding.ASCII.GetBytes(vName).CopyTo(Data, 28);
                int ptr = 28 + vName.Length;
                BitConverter.GetBytes((short)(vNote.Length)).CopyTo(Data, ptr);
                Encoding.ASCII.GetBytes(vNote).CopyTo(Data, ptr + 2);
                return Data;
            }
        }

        /// <summary>
        /// Reduces the Waypoint to a Waypoint status level
        /// </summary>
        public void Reduce() {
            // Min, Max and the cached length are kept, so overlap tests and TrackLength still work
            // after the points are dropped.
            vTrack = null;
        }

        /// <summary>
        /// Initializes a ListViewItem object
        /// </summary>
        public void InitializeLVI(byte[] WaypointColumns) {
            vLVI = new ListViewItem();
            vLVI.Text = "0";
            // There is one cell for each column entry. Distance columns (code 2) start as "0" and
            // all others as "-".
            foreach (byte B in WaypointColumns) {
                if (B == 2) {
                    vLVI.SubItems.Add("0");
                } else {
                    vLVI.SubItems.Add("-");
                }
            }
        }

        public void UpdateLVI(byte[] WaypointColumns, int Metric, stool.DoublePoint Home) {
            try {
                // An existing item must have been built from a column list at least as long as
                // this one. Otherwise the SubItems indexer throws, and the error is passed on as
                // an SDSException.
                if (vLVI == null) InitializeLVI(WaypointColumns);
                vLVI.Text = this.ID.ToString();
                // Cell 0 is the item Text, which holds the ID, so the columns start at 1.
                int SubItem = 1;
                foreach (byte ColNum in WaypointColumns) {
                    switch (ColNum) {
                        case 0:
                            vLVI.SubItems[SubItem].Text = this.Name;
                            break;
                        case 1:
                            if (vType == Waypoints.WaypointTypes.Waypoint) {
                                vLVI.SubItems[SubItem].Text = "Waypoint";
                            } else {
                                vLVI.SubItems[SubItem].Text = "Track";
                            }
                            break;
                        case 2:
                            if (Metric == 0) {
                                vLVI.SubItems[SubItem].Text = Math.Round(stool.ToMiles(this.Distance(Home)), 2).ToString();
                            } else {
                                vLVI.SubItems[SubItem].Text = Math.Round(stool.ToKilometers(this.Distance(Home)), 2).ToString();
                            }
                            break;
                        case 3:
                            // This keeps a note with several lines on one row.
                            vLVI.SubItems[SubItem].Text = this.Note.Replace("\r\n", ";");
                            break;
                    }
                    // The counter also advances for unknown codes, so each cell stays matched to
                    // its position in WaypointColumns.
                    SubItem++;
                }
            } catch (Exception e) {
                throw new SDSException(e, "Error setting waypoint list item.");
            }
        }

        /// <summary>
        /// Determines whether this waypoint is near the given boundaries
        /// </summary>
        public bool IsNear(stool.DoublePoint Min, stool.DoublePoint Max) {
            return IsNear(Min.X, Min.Y, Max.X, Max.Y);
        }

        /// <summary>
        /// Determines whether this waypoint is near the given boundaries
        /// </summary>
        public bool IsNear(double XMin, double YMin, double XMax, double YMax) {
            // This is a bounding-box overlap test with strict comparisons, so boxes that only
            // touch edges do not count. For a plain waypoint Min equals Max, so it tests whether
            // the point lies inside the open box.
            if (YMin < vMax.Y && YMax > vMin.Y) {
                if (XMin < vMax.X && XMax > vMin.X) {
                    return true;
                }
            }
            return false;
        }

    }

    /// <summary>
    /// Collection of positions in the TrackPoints collection of a track type waypoint
    /// </summary>
    public class TrackPoints : IEnumerable {

        private ArrayList Base;
        private Waypoint_ vOwner;
        private stool.DoublePoint vMin;
        private stool.DoublePoint vMax;

        /// <summary>
        /// Constructor for reading track data
        /// </summary>
        public TrackPoints(Waypoint_ Owner, byte[] TrackData) {
            Base = new ArrayList();
            if (!Waypoints.Authorized) throw new SDSAuthorizedException();
            vOwner = Owner;
            stool.DoublePoint DP;
            // The data is a 4-byte owner ID followed by 16-byte X,Y pairs. Leftover bytes are
            // ignored, so 36 bytes give 2 points. As in Waypoint_, the 2-byte length prefix that
            // FileString writes is not part of this buffer.
            for (int I = 0; I < (TrackData.Length - 4) / 16; I++) {
                DP.X = BitConverter.ToDouble(TrackData, I * 16 + 4);
                DP.Y = BitConverter.ToDouble(TrackData, I * 16 + 12);
                if (I == 0) {
                    vMin.X = DP.X;
                    vMin.Y = DP.Y;
                    vMax.X = DP.X;
                    vMax.Y = DP.Y;
                } else {
                    vMin.X = Math.Min(vMin.X, DP.X);
                    vMin.Y = Math.Min(vMin.Y, DP.Y);
                    vMax.X = Math.Max(vMax.X, DP.X);
                    vMax.Y = Math.Max(vMax.Y, DP.Y);
                }
                Base.Add(DP);
            }

            // Attached once the points are read, since the owner copies their box and length.
            vOwner.Track = this;
        }

        /// <summary>
        /// Constructor that does not require track data (creation in SDS)
        /// </summary>
        public TrackPoints(Waypoint_ Owner) {
            if (!Waypoints.Authorized) throw new SDSAuthorizedException();
            vOwner = Owner;
            Base = new ArrayList();
        }

        public IEnumerator GetEnumerator() {
            return Base.GetEnumerator();
        }

        /// <summary>
        /// Returns a Track position at the specified index
        /// </summary>
        public stool.DoublePoint this[int index] {
            get {
                return (stool.DoublePoint)Base[index];
            }
        }

        /// <summary>
        /// Adds a TrackPoint to the collection
        /// </summary>
        public void Add(stool.DoublePoint DP) {
            // The first point sets the box. Later points only widen it. An empty collection keeps
            // a default box.
            if (Base.Count == 0) {
                vMin.X = DP.X;
                vMin.Y = DP.Y;
                vMax.X = DP.X;
                vMax.Y = DP.Y;
            } else {
                vMin.X = Math.Min(vMin.X, DP.X);
                vMin.Y = Math.Min(vMin.Y, DP.Y);
                vMax.X = Math.Max(vMax.X, DP.X);
                vMax.Y = Math.Max(vMax.Y, DP.Y);
            }
            Base.Add(DP);
        }

        /// <summary>
        /// Calculates the total track lenght
        /// </summary>
        public double Length {
            get {
                double Len = 0;
                stool.DoublePoint dp1, dp2;
                // This sums the distances between consecutive points and returns 0 for fewer than
                // two points.
                for (int I = 1; I < Base.Count; I++) {
                    dp1 = (stool.DoublePoint)Base[I - 1];
                    dp2 = (stool.DoublePoint)Base[I];
                    Len = Len + stool.LatLongDist(dp1.Y, dp1.X, dp2.Y, dp2.X);
                }
                return Len;
            }
        }

        /// <summary>
        /// Minumum X and Y values of the collection, to optimize display
        /// </summary>
        public stool.DoublePoint Min {
            get { return vMin; }
        }

        /// <summary>
        /// Maximum X and Y values of the collection, to optimize display
        /// </summary>
        public stool.DoublePoint Max {
            get { return vMax; }
        }

        /// <summary>
        /// Returns the last TrackPoint in the collection
        /// </summary>
        public stool.DoublePoint LastPoint {
            get {
                if (Base.Count > 0) {
                    return (stool.DoublePoint)Base[Base.Count - 1];
                } else {
                    stool.DoublePoint DP;
                    // -9999 is the same "no point" marker that Waypoint_ uses. AddToTrack relies
                    // on it to detect an empty track.
                    DP.X = -9999.0;
                    DP.Y = -9999.0;
                    return DP;
                }
            }
        }

        public int Count {
            get { return Base.Count; }
        }

        /// <summary>
        /// File representation of the sequential positions
        /// </summary>
        public byte[] FileString {
            get {
                // The size is cast to short, so it must stay within 32767 bytes, which allows at
                // most 2047 points. For 3 points the record is 54 bytes with 52 as the prefix.
                byte[] R = new byte[(short)(Base.Count * 16 + 6)];
                BitConverter.GetBytes((short)R.Length - 2).CopyTo(R, 0);
                BitConverter.GetBytes(vOwner.ID).CopyTo(R, 2);
                stool.DoublePoint DP;
                for (int I = 0; I < Base.Count; I++) {
                    DP = (stool.DoublePoint)Base[I];
                    BitConverter.GetBytes(DP.X).CopyTo(R, I * 16 + 6);
                    BitConverter.GetBytes(DP.Y).CopyTo(R, I * 16 + 14);
                }
                return R;
            }
        }

    }

    /// <summary>
    /// Acts as provider for low ID's for waypoints that don't have them assigned.
    /// </summary>
    public class LowID {

        private int ID;

        public LowID() {
            ID = 0;
        }

        /// <summary>
        /// This counts down from -1, so each call on one instance returns a new negative ID: -1,
        /// -2, -3 and so on.
        /// </summary>
        public int Next() {
            ID = ID - 1;
            return ID;
        }

    }
}
