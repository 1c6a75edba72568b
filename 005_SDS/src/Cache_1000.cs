using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using STool;

namespace SDS
{
    /// <summary>
    /// An object that contains all information concerning a single cache.
    /// </summary>
    public class Cache_1000
    {
        string vCacheID;
        string vName;
        DateTime vPlaced;
        byte vType;
        byte vSize;
        byte vDiff;
        byte vTerr;
        byte vAvailable;
        byte vIgnored;

        ArrayList vAbrevVisits;
        ListViewItem vLVI;
        bool vHasBugs;

        CacheX1000 vIndex;
        Detail_1000 vD;
        int vOffset;

        /// <summary>
        /// Initializes the object when the cache is loaded fresh, without a detail event.
        /// Used by all loading functions other than CacheIndex64.
        /// </summary>
        /// <param name="TheIndex">The index object that is linked with the cache.</param>
        public Cache_1000(CacheX1000 TheIndex)
        {
            // Every constructor in this set checks the static authorization flag first, so nothing
            // can be built before an authorizing object exists.
            if (!Caches.Authorized) { throw new SDSAuthorizedException(); }

            // The link runs both ways: the index points back to this cache, and owner, position,
            // ID and last update are all read through it.
            vIndex = TheIndex;
            vIndex.Cache = this;
            vCacheID = "";
            vName = "";
            vAvailable = 1;
            vIgnored = 0;
            vPlaced = DateTime.MinValue;
            vAbrevVisits = new ArrayList();
            vHasBugs = false;
            // The detail offset starts at -1 until one is assigned. It is written as-is into the
            // record at byte 6.
            vOffset = -1;
        }

        public int DetailOffset
        {
            get { return vOffset; }
            set { vOffset = value; }
        }

        /// <summary>
        /// The caches unique gc code.
        /// </summary>
        public string CacheID
        {
            get { return vCacheID; }
            set { this.vCacheID = value; }
        }

        /// <summary>
        /// The cache name.
        /// </summary>
        public string Name
        {
            get { return vName; }
            set { this.vName = value; }
        }

        /// <summary>
        /// The owner of the cache, pulled from the index.
        /// </summary>
        public string Owner
        {
            get { return vIndex.Owner; }
        }

        /// <summary>
        /// Is the cache last update too far in the past to trust status.
        /// </summary>
        /// <param name="DaysStale">The number of days in the past that the cache is too old.</param>
        /// <returns></returns>
        public bool IsStale(int DaysStale)
        {
            return vIndex.IsStale(DaysStale);
        }

        /// <summary>
        /// Is the cache currently available, according to the cache's owner.
        /// </summary>
        public bool Available
        {
            // Stored as a byte so it can go straight into the record. Only the value 1 counts as
            // available.
            get { return vAvailable == 1; }
            set { vAvailable = (value) ? (byte)1 : (byte)0; }
        }

        /// <summary>
        /// Has this cache been manually ignored.
        /// </summary>
        public bool Ignored
        {
            get { return vIgnored == 1; }
            set { vIgnored = (value) ? (byte)1 : (byte)0; }
        }

        /// <summary>
        /// The day the cache was placed.
        /// </summary>
        public DateTime Placed
        {
            get { return vPlaced; }
            set { vPlaced = value; }
        }

        /// <summary>
        /// The Difficulty of the cache. 1 - 5, scale of twos.
        /// </summary>
        public double Difficulty
        {
            // Stored doubled so that half steps fit in a byte. For example, 2.5 is stored as 5 and
            // read back as 2.5.
            get { return (double)vDiff / 2; }
            // The cast truncates, so any value finer than a half step is lost. For example, 2.7
            // becomes 5, which reads back as 2.5.
            set { vDiff = (byte)((double)value * 2); }
        }

        /// <summary>
        /// The Terrain of the cache.  1 - 5, scale of twos.
        /// </summary>
        public double Terrain
        {
            get { return (double)vTerr / 2; }
            set { vTerr = (byte)((double)value * 2); }
        }

        /// <summary>
        /// The type of the cache, as text
        /// </summary>
        public string Type
        {
            get
            {
                switch (vType)
                {
                    case 1:
                        return "Traditional";
                    case 2:
                        return "Virtual";
                    case 3:
                        return "Event";
                    case 4:
                        return "Multi";
                    case 5:
                        return "Earth";
                    case 6:
                        return "Locationless";
                    case 7:
                        return "Webcam";
                    case 8:
                        return "CITO";
                    case 9:
                        return "Letterbox";
                    default:
                        return "Unknown";
                }
            }
            set
            {
                // Only the first five lowercased characters are matched. A value shorter than five
                // characters is matched whole.
                string lowerText = value.ToLower();
                string shortText = lowerText.Substring(0, Math.Min(5, lowerText.Length));
                switch (shortText)
                {
                    case "multi":
                        vType = 4;
                        break;
                    case "tradi":
                        vType = 1;
                        break;
                    case "virtu":
                        vType = 2;
                        break;
                    case "event":
                        vType = 3;
                        break;
                    case "earth":
                        vType = 5;
                        break;
                    case "locat":
                        vType = 6;
                        break;
                    case "webca":
                        vType = 7;
                        break;
                    // Text beginning with "cache" maps to code 8, which the getter shows as
                    // "CITO".
                    case "cache":
                    case "cito":
                        vType = 8;
                        break;
                    case "lette":
                        vType = 9;
                        break;
                    // Unrecognized text stores 0, which the getter shows as "Unknown".
                    default:
                        vType = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// The size of the cache, as text.
        /// </summary>
        public string Size
        {
            get
            {
                switch (vSize)
                {
                    case 1:
                        return "Micro";
                    case 2:
                        return "Small";
                    case 3:
                        return "Regular";
                    case 4:
                        return "Large";
                    default:
                        return "Unknown";
                }
            }
            set
            {
                // Matching is exact and case-sensitive. Text that matches no case leaves the
                // stored size unchanged.
                switch (value)
                {
                    case "Micro":
                        vSize = 1;
                        break;
                    case "Small":
                        vSize = 2;
                        break;
                    case "Regular":
                        vSize = 3;
                        break;
                    case "Large":
                        vSize = 4;
                        break;
                    case "Unknown":
                        vSize = 0;
                        break;
                }
            }
        }

        public byte SizeByte
        {
            get { return vSize; }
        }


        /// <summary>
        /// Calculates the distance between the home location and the cache
        /// </summary>
        /// <param name="Home">A DoublePoint containing the home lat and long.</param>
        /// <returns></returns>
        public double Distance(stool.DoublePoint Home)
        { return stool.LatLongDist(Home.Y, Home.X, this.Position.Y, this.Position.X); }

        /// <summary>
        /// Last visit type, from the abreviated
        /// </summary>
        public string LastVisitType
        { get { return LastVisit().Type.ToString(); } }

        /// <summary>
        /// Last visit date, from the abreviated
        /// </summary>
        public DateTime LastVisitDate
        { get { return LastVisit().VisitDate; } }

        /// <summary>
        /// Arraylist containing abreviated visits from the index.
        /// </summary>
        public ArrayList AbrevVisits
        {
            get { return vAbrevVisits; }
        }

        /// <summary>
        /// If the object has been loaded with a detail event.
        /// </summary>
        public Caches.LoadStatus Status
        {
            get
            {
                if (vD != null)
                { return Caches.LoadStatus.Detail; }
                else
                { return Caches.LoadStatus.Cache; }
            }
        }

        /// <summary>
        /// The serialized core record.
        /// </summary>
        public byte[] FileString
        {
            get
            {
                int i;

                // Twenty-six fixed bytes plus one byte per character, since ASCII writes one byte
                // per char. For example, ID "GC12" with name "Box" gives 33 bytes.
                byte[] FileString = new byte[26 + vCacheID.Length + vName.Length];

                // The length prefix excludes its own two bytes, so the 33-byte example stores 31.
                // A reader can then read a short and take exactly that many bytes.
                BitConverter.GetBytes((short)FileString.Length - 2).CopyTo(FileString, 0);
                BitConverter.GetBytes(this.ID).CopyTo(FileString, 2);
                BitConverter.GetBytes(vOffset).CopyTo(FileString, 6);
                FileString[10] = vAvailable;
                FileString[11] = vIgnored;
                BitConverter.GetBytes(vPlaced.Ticks).CopyTo(FileString, 12);
                FileString[20] = vType;
                FileString[21] = vSize;
                FileString[22] = vDiff;
                FileString[23] = vTerr;

                // Single-byte length prefixes, so the cache ID and the name must each stay under
                // 256 characters.
                FileString[24] = (byte)vCacheID.Length;
                System.Text.Encoding.ASCII.GetBytes(vCacheID).CopyTo(FileString, 25);
                i = 25 + vCacheID.Length;

                FileString[i] = (byte)vName.Length;
                System.Text.Encoding.ASCII.GetBytes(vName).CopyTo(FileString, i + 1);

                return FileString;
            }
        }

        /// <summary>
        /// The Position of the cache, as a double point latlong.
        /// </summary>
        public stool.DoublePoint Position
        {
            get { return vIndex.Position; }
        }

        /// <summary>
        /// The index of the cache in the byte file.
        /// </summary>
        public int ID
        {
            get { return vIndex.ID; }
        }

        /// <summary>
        /// The last update of the index, for staleness tracking.
        /// </summary>
        public DateTime LastUpdate
        {
            get { return vIndex.LastUpdate; }
        }

        /// <summary>
        /// The ListViewItem created to display the cache in a listview.
        /// </summary>
        public ListViewItem LVI
        { get { return vLVI; } }

        public bool HasBugs
        {
            get { return vHasBugs; }
            set { vHasBugs = value; }
        }

        public CacheX1000 Index
        { get { return vIndex; } }

        /// <summary>
        /// The detail object that holds the last loaded detail for the cache.
        /// </summary>
        public Detail_1000 Detail
        {
            get { return vD; }
            set { vD = value; }
        }



        /// <summary>
        /// Finds the most recent visit, of the abberviated visits.
        /// </summary>
        /// <returns>An abbreviated visit in the shape of the last visit.</returns>
        public Visit_1000.AbrevVisit LastVisit()
        {
            // With no abbreviated visits, this returns a placeholder of type None dated
            // DateTime.MinValue, never null. Callers test for None.
            Visit_1000.AbrevVisit NewestVisit = new Visit_1000.AbrevVisit(Visits.VisitTypes.None, DateTime.MinValue);

            foreach (Visit_1000.AbrevVisit iVisit in vAbrevVisits)
            {
                // The comparison is strict, so among visits sharing the newest date the first one
                // in the list wins.
                if (iVisit.VisitDate > NewestVisit.VisitDate)
                { NewestVisit = iVisit; }
            }
            return NewestVisit;
        }

        /// <summary>
        /// Finds the most recent abbreviated visit of a given type.
        /// </summary>
        /// <param name="VisitType">The type of visit to find</param>
        /// <returns></returns>
        public Visit_1000.AbrevVisit LastVisit(Visits.VisitTypes VisitType)
        {
            // Same placeholder as above. None is also returned when no visit of the requested type
            // exists.
            Visit_1000.AbrevVisit NewestVisit = new Visit_1000.AbrevVisit(Visits.VisitTypes.None, DateTime.MinValue);

            foreach (Visit_1000.AbrevVisit iVisit in vAbrevVisits)
            {
                if (iVisit.VisitDate > NewestVisit.VisitDate && iVisit.Type == VisitType)
                { NewestVisit = iVisit; }
            }
            return NewestVisit;
        }

        /// <summary>
        /// Initializes the LVI object, primarily for forms with no column arrangement.
        /// </summary>
        /// <param name="CacheColumns">A listing of the column arrangement for the list.</param>
        public void InitializeLVI(byte[] CacheColumns)
        {
            try
            {
                // Item text holds the cache ID. Each subitem lines up with one entry of
                // CacheColumns, in order.
                vLVI = new ListViewItem();
                vLVI.Text = "0";
                foreach (byte ib in CacheColumns)
                {
                    switch ((Settings.CacheColumnHeadings)ib)
                    {
                        case Settings.CacheColumnHeadings.Difficulty:
                        case Settings.CacheColumnHeadings.Terrain:
                        case Settings.CacheColumnHeadings.Distance:
                            // Numeric columns start at "0" and the rest at "-" until UpdateLVI
                            // fills them.
                            vLVI.SubItems.Add("0");
                            break;
                        default:
                            vLVI.SubItems.Add("-");
                            break;
                    }
                }
            }
            catch (Exception ex)
            { throw new SDSException(ex, "Error initializing listviewitem."); }
        }

        public void UpdateAbrevVisits()
        {
            // Without a loaded detail there are no full visits to rebuild from, so the existing
            // abbreviated list is kept.
            if (this.Status != Caches.LoadStatus.Detail)
                return;

            UpdateAbrevVisits(vD.Visits);
        }

        public void UpdateAbrevVisits(ArrayList VisitAL)
        {
            // The list is replaced, not appended to, so repeated calls never duplicate entries.
            vAbrevVisits = new ArrayList();
            Visit_1000.AbrevVisit TheVisit;
            foreach (VisitX1000 iVis in VisitAL)
            {
                TheVisit = new Visit_1000.AbrevVisit(iVis.Visit.Type, iVis.Visit.VisitDate);
                vAbrevVisits.Add(TheVisit);
            }
        }

        /// <summary>
        /// Updates the LVI object to properly show the cache data.
        /// </summary>
        /// <param name="CacheColumns">The column arrangement.</param>
        /// <param name="DaysNew">The days a cache should be new.</param>
        /// <param name="DaysStale">The days a cache should be stale.</param>
        /// <param name="Home">The home location.</param>
        /// <param name="UseMetric">Is metric in use.</param>
        public void UpdateLVI(byte[] CacheColumns, int DaysNew, int DaysStale, stool.DoublePoint Home, bool UseMetric)
        { UpdateLVI(Visits.VisitTypes.None, CacheColumns, DaysNew, DaysStale, Home, UseMetric); }

        /// <summary>
        /// Updates the LVI object to properly show teh cache data, allows you to specify the visit type.
        /// </summary>
        /// <param name="VType">Type of visit to look up.</param>
        /// <param name="CacheColumns"></param>
        /// <param name="DaysNew"></param>
        /// <param name="DaysStale"></param>
        /// <param name="Home"></param>
        /// <param name="UseMetric"></param>
        public void UpdateLVI(Visits.VisitTypes VType, byte[] CacheColumns, int DaysNew, int DaysStale, stool.DoublePoint Home, bool UseMetric)
        {
            bool IsChecked = false;
            try
            {
                // The item is built lazily. CacheColumns must have the same length and order as
                // when it was first built, because subitems are addressed by position.
                if (vLVI == null)
                { InitializeLVI(CacheColumns); }

                // The checked state is saved here and restored at the end, so refreshing the row
                // does not change the user's selection.
                IsChecked = vLVI.Checked;
                vLVI.Text = ((int)this.ID).ToString();
                // Starts at 1 because subitem 0 is the item's own text.
                int i = 1;

                Visit_1000.AbrevVisit LV;
                if (VType == Visits.VisitTypes.None)
                { LV = LastVisit(); }
                else
                { LV = LastVisit(VType); }

                byte LVIMode;

                foreach (byte ib in CacheColumns)
                {
                    LVIMode = ib;
                    switch ((Settings.CacheColumnHeadings)LVIMode)
                    {
                        case Settings.CacheColumnHeadings.Available:
                            if (this.Available)
                            { vLVI.SubItems[i].Text = "×"; }
                            else
                            { vLVI.SubItems[i].Text = ""; }
                            break;

                        case Settings.CacheColumnHeadings.CacheID:
                            vLVI.SubItems[i].Text = vCacheID;
                            break;

                        case Settings.CacheColumnHeadings.Difficulty:
                            vLVI.SubItems[i].Text = this.Difficulty.ToString();
                            break;

                        case Settings.CacheColumnHeadings.VisitType:
                            if (LV.Type == Visits.VisitTypes.None)
                            { vLVI.SubItems[i].Text = "-"; }
                            else
                            { vLVI.SubItems[i].Text = Visits.TypeToText(LV.Type); }
                            break;

                        case Settings.CacheColumnHeadings.VisitDate:
                            if (LV.Type == Visits.VisitTypes.None)
                            { vLVI.SubItems[i].Text = "-"; }
                            else
                            { vLVI.SubItems[i].Text = LV.VisitDate.ToString("M/d/yy"); }
                            break;

                        case Settings.CacheColumnHeadings.Name:
                            // A placed date of DateTime.MinValue gives a span far past any
                            // DaysNew, so such a cache is never marked new.
                            TimeSpan TSVal = DateTime.Now.Subtract(vPlaced);
                            if (TSVal.TotalDays <= DaysNew)
                            { vLVI.SubItems[i].Text = "(NEW!)" + vName; }
                            else
                            { vLVI.SubItems[i].Text = vName; }
                            break;

                        case Settings.CacheColumnHeadings.Owner:
                            vLVI.SubItems[i].Text = this.Owner;
                            break;

                        case Settings.CacheColumnHeadings.Size:
                            vLVI.SubItems[i].Text = this.Size;
                            break;

                        case Settings.CacheColumnHeadings.Terrain:
                            vLVI.SubItems[i].Text = this.Terrain.ToString();
                            break;

                        case Settings.CacheColumnHeadings.Type:
                            vLVI.SubItems[i].Text = this.Type;
                            break;

                        case Settings.CacheColumnHeadings.Distance:
                            // Rounded to two decimals. For example, 3.14159 km shows as 3.14.
                            vLVI.SubItems[i].Text = Math.Round((UseMetric) ? stool.ToKilometers(this.Distance(Home)) : stool.ToMiles(this.Distance(Home)), 2).ToString();
                            break;

                        case Settings.CacheColumnHeadings.BugCount:
                            if (this.vHasBugs)
                            { vLVI.SubItems[i].Text = "¤"; }
                            else
                            { vLVI.SubItems[i].Text = ""; }
                            break;

                        case Settings.CacheColumnHeadings.Stale:
                            if (IsStale(DaysStale))
                            { vLVI.SubItems[i].Text = "×"; }
                            else
                            { vLVI.SubItems[i].Text = ""; }
                            break;
                    }//end switch

                    // Advances for every column, even unrecognized ones, so later columns keep
                    // their positions.
                    i++;
                }//end foreach column

                vLVI.Checked = IsChecked;
            }
            catch (Exception ex)
            { throw new SDSException(ex, "Error setting cache list item."); }
        }//end UpdateLVI

        /// <summary>
        /// Drops the loaded detail after letting it reduce its logs, bugs and visits. Status then
        /// reports Cache again.
        /// </summary>
        public void Reduce()
        {
            if (vD != null)
            {
                vD.Reduce();
                vD = null;
            }
        }
    }//end class Cache_1000

    /// <summary>
    /// Detail object that holds information such as logs and visits.
    /// </summary>
    public class Detail_1000
    {
        string vLink;
        string vShortDesc;
        string vLongDesc;
        string vHint;
        string vCountry;
        string vState;
        ArrayList vBugs;
        ArrayList vLogs;
        ArrayList vVisits;

        Cache_1000 vOwner;

        /// <summary>
        /// Initializes an empty Detail object, not used.
        /// </summary>
        /// <param name="TheCache"></param>
        public Detail_1000(Cache_1000 TheCache)
        {
            // Sets itself as the owner's detail, so creating it switches the owner's Status to
            // Detail.
            if (!Caches.Authorized) { throw new SDSAuthorizedException(); }

            vOwner = TheCache;
            vOwner.Detail = this;
            vLink = "";
            vShortDesc = "";
            vLongDesc = "";
            vHint = "";
            vCountry = "";
            vState = "";
            vBugs = new ArrayList();
            vLogs = new ArrayList();
            vVisits = new ArrayList();
        }

        /// <summary>
        /// Initializes and loads a Detail_1000 from a byte string.
        /// </summary>
        /// <param name="TheCache">Owner of the detail object.</param>
        /// <param name="FileData">Byte string, with data to load.</param>
        public Detail_1000(Cache_1000 TheCache, Byte[] FileData)
        {
            if (!Caches.Authorized) { throw new SDSAuthorizedException(); }

            vOwner = TheCache;
            vOwner.Detail = this;
            int i;
            // The ID bytes are skipped. The owner passed in decides which cache this detail
            // belongs to.
            Int16 dLength = BitConverter.ToInt16(FileData, 4);

            vLink = System.Text.Encoding.ASCII.GetString(FileData, 6, dLength);
            i = 6 + dLength;

            dLength = BitConverter.ToInt16(FileData, i);
            vShortDesc = System.Text.Encoding.ASCII.GetString(FileData, i + 2, dLength);
            i = i + dLength + 2;

            dLength = BitConverter.ToInt16(FileData, i);
            vLongDesc = System.Text.Encoding.ASCII.GetString(FileData, i + 2, dLength);
            i = i + dLength + 2;

            dLength = BitConverter.ToInt16(FileData, i);
            vHint = System.Text.Encoding.ASCII.GetString(FileData, i + 2, dLength);
            i = i + dLength + 2;

            // Country and state use one-byte length prefixes; the text fields before them use
            // two-byte prefixes.
            byte bLength = FileData[i];
            vCountry = System.Text.Encoding.ASCII.GetString(FileData, i + 1, bLength);
            i = i + bLength + 1;

            bLength = FileData[i];
            vState = System.Text.Encoding.ASCII.GetString(FileData, i + 1, bLength);

            // Lists are not stored in this record. They start empty and are filled through the
            // Load methods.
            vBugs = new ArrayList();
            vLogs = new ArrayList();
            vVisits = new ArrayList();
        }

        /// <summary>
        /// The GConnect link, from the detail event.
        /// </summary>
        public string Link
        {
            get { return vLink; }
            set { this.vLink = value; }
        }

        /// <summary>
        /// The short description of the cache.
        /// </summary>
        public string ShortDesc
        {
            get { return vShortDesc; }
            set { this.vShortDesc = value; }
        }

        /// <summary>
        /// The long description of the cache.
        /// </summary>
        public string LongDesc
        {
            get { return vLongDesc; }
            set { this.vLongDesc = value; }
        }

        /// <summary>
        /// The hint for the cache.
        /// </summary>
        public string Hint
        {
            get { return vHint; }
            set { this.vHint = value; }
        }

        /// <summary>
        /// The Country, from the detail event.
        /// </summary>
        public string Country
        {
            get { return vCountry; }
            set { this.vCountry = value; }
        }

        /// <summary>
        /// The State, from the detail event.
        /// </summary>
        public string State
        {
            get { return vState; }
            set { this.vState = value; }
        }

        /// <summary>
        /// A list of bugs associated with the cache.
        /// </summary>
        public ArrayList Bugs
        {
            get { return vBugs; }
        }

        /// <summary>
        /// A list of logs associtated with the cache.
        /// </summary>
        public ArrayList Logs
        {
            get { return vLogs; }
        }

        /// <summary>
        /// A list of visits associated with the cache.
        /// </summary>
        public ArrayList Visits
        {
            get { return vVisits; }
        }

        public void LoadLogs(ArrayList LogList)
        { vLogs = LogList; }

        public void LoadBugs(ArrayList BugList)
        { vBugs = BugList; }

        public void LoadVisits(ArrayList VisitList)
        { vVisits = VisitList; }

        /// <summary>
        /// The last log, of all loaded.
        /// </summary>
        public string LastLog
        {
            get
            {
                // Strictly newest by date; ties keep the first found. "None" is returned when no
                // logs are loaded.
                DateTime OldestLog = DateTime.MinValue;
                LogX1000 TheLog = null;
                foreach (LogX1000 iLog in vLogs)
                {
                    if (iLog.LogDate > OldestLog)
                    {
                        OldestLog = iLog.LogDate;
                        TheLog = iLog;
                    }
                }
                if (TheLog == null)
                { return "None"; }
                else
                { return TheLog.Log.Type; }
            }
        }

        /// <summary>
        /// The last visit, of all loaded.
        /// </summary>
        public Visit_1000 LastVisit
        {
            get
            {
                DateTime OldestVisit = DateTime.MinValue;
                Visit_1000 TheVisit = null;
                foreach (VisitX1000 iVisit in vVisits)
                {
                    if (iVisit.Visit.VisitDate > OldestVisit)
                    {
                        OldestVisit = iVisit.Visit.VisitDate;
                        TheVisit = iVisit.Visit;
                    }
                }
                // Null when no visits are loaded, unlike the cache's abbreviated lookup.
                return TheVisit;

            }
        }

        /// <summary>
        /// How many bugs are loaded.
        /// </summary>
        public int BugCount
        {
            get { return vBugs.Count; }
        }

        /// <summary>
        /// How many logs are loaded.
        /// </summary>
        public int LogCount
        {
            get { return vLogs.Count; }
        }

        /// <summary>
        /// How many visits are loaded.
        /// </summary>
        public int VisitCount
        {
            get { return vVisits.Count; }
        }

        public byte[] FileString
        {
            get
            {
                int i;

                // Sixteen fixed bytes for prefixes and the ID plus one byte per character. For
                // example, empty strings throughout give 16 bytes with a stored length of 14.
                byte[] FileString = new byte[2 + 4 + 2 +
                    vLink.Length + 2 + vShortDesc.Length + 2 + vLongDesc.Length +
                    2 + vHint.Length + 1 + vCountry.Length + 1 + vState.Length];

                // As with the core record, the prefix excludes its own two bytes. The reader skips
                // it before parsing.
                BitConverter.GetBytes((short)FileString.Length - 2).CopyTo(FileString, 0);
                BitConverter.GetBytes(vOwner.ID).CopyTo(FileString, 2);
                // Two-byte prefixes cap the text fields at 32767 characters.
                BitConverter.GetBytes((short)vLink.Length).CopyTo(FileString, 6);
                System.Text.Encoding.ASCII.GetBytes(vLink).CopyTo(FileString, 8);
                i = 8 + vLink.Length;

                BitConverter.GetBytes((short)vShortDesc.Length).CopyTo(FileString, i);
                System.Text.Encoding.ASCII.GetBytes(vShortDesc).CopyTo(FileString, i + 2);
                i = i + vShortDesc.Length + 2;

                BitConverter.GetBytes((short)vLongDesc.Length).CopyTo(FileString, i);
                System.Text.Encoding.ASCII.GetBytes(vLongDesc).CopyTo(FileString, i + 2);
                i = i + vLongDesc.Length + 2;

                BitConverter.GetBytes((short)vHint.Length).CopyTo(FileString, i);
                System.Text.Encoding.ASCII.GetBytes(vHint).CopyTo(FileString, i + 2);
                i = i + vHint.Length + 2;

                FileString[i] = (byte)vCountry.Length;
                System.Text.Encoding.ASCII.GetBytes(vCountry).CopyTo(FileString, i + 1);
                i = i + vCountry.Length + 1;

                FileString[i] = (byte)vState.Length;
                System.Text.Encoding.ASCII.GetBytes(vState).CopyTo(FileString, i + 1);

                return FileString;
            }
        }

        public void Reduce()
        {
            foreach (LogX1000 iLog in vLogs)
            { iLog.Reduce(); }
            foreach (BugX1000 iBug in vBugs)
            { iBug.Reduce(); }
            foreach (VisitX1000 iVis in vVisits)
            { iVis.Reduce(); }
        }
    }//end class Detail_1000
}
