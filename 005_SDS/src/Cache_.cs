namespace SDS
{
	using System;
	using System.Text;
	using System.Windows.Forms;
	using System.Collections;
	using ST=STool.stool;

	/// <summary>
	/// Holds one cache's list-file data and its list view row, and is tied to a CacheX index that
	/// supplies the ID, owner, position and last update.
	/// </summary>
	public class Cache_
	{
		private string vCacheID;
		private string vName;
		private DateTime vPlaced;
		private byte vType, vSize, vDiff, vTerr, vAvailable, vIgnored;
		private ArrayList vAbrevVisits;
		private ListViewItem  vLVI;
		private bool vHasBugs;
		private CacheX vIndex;
		private Detail_ vD;
		private int vOffset;			// Offset in cache list file

		/// <summary>
		/// Links itself into the index both ways, so the index's Cache property points back here;
		/// throws SDSAuthorizedException unless Caches.Authorized is set.
		/// </summary>
		public Cache_(CacheX TheIndex)
		{
			if(!Caches.Authorized) throw new SDSAuthorizedException();
			vIndex = TheIndex;													// Assign index
			vIndex.Cache = this;												// Assign cache
			vCacheID = "";														// Prepare cache details as unknown
			vName = "";
			vAvailable = 1;
			vIgnored = 0;
			vPlaced = DateTime.MinValue;
			vAbrevVisits = new ArrayList();
			vHasBugs = false;
			// An offset of -1 marks a cache that has no place in the list file yet.
			vOffset = -1;
		}

		/// <summary>
		/// Reads the layout FileString writes, without the two-byte length: index ID at 0 (skipped,
		/// the ID comes from the index), offset at 4, available at 8, ignored at 9, placed ticks at
		/// 10, type, size, difficulty and terrain at 18 to 21, then the ID and the name, each after
		/// a length byte.
		/// </summary>
		public Cache_(CacheX TheIndex, byte[] FileData)
		{
			if(!Caches.Authorized) throw new SDSAuthorizedException();
			vIndex = TheIndex;													// Assign index
			vIndex.Cache = this;												// Assign cache
			vOffset = BitConverter.ToInt32(FileData, 4);						// Get offset
			vAvailable = FileData[8];											// Get available, ignored
			vIgnored = FileData[9];
			vPlaced = new DateTime(BitConverter.ToInt64(FileData, 10));		// Get placed date
			vType = FileData[18];												// Get type, size, diff, & terr
			vSize = FileData[19];
			vDiff = FileData[20];
			vTerr = FileData[21];
			int Temp = FileData[22];											// Get cache ID
			vCacheID = Encoding.ASCII.GetString(FileData, 23, Temp);
			Temp = 23 + Temp;													// Move index forward
			vName = Encoding.ASCII.GetString(FileData, Temp+1, FileData[Temp]);	// Get cache name
			vAbrevVisits = new ArrayList();
			vHasBugs = false;
		}

		public int DetailOffset
		{
			get { return vOffset; }
			set { vOffset = value; }
		}

		public string CacheID
		{
			get { return vCacheID; }
			set { vCacheID = value; }
		}

		public string Name
		{
			get { return vName; }
			set { vName = value; }
		}

		public string Owner
		{
			get { return vIndex.Owner; }
		}

		public bool IsStale(int DaysStale){ return vIndex.IsStale(DaysStale); }

		public bool Available
		{
			get { return vAvailable == 1; }
			set { vAvailable = (byte)(value? 1:0); }
		}

		public bool Ignored
		{
			get { return vIgnored == 1; }
			set { vIgnored = (byte)(value? 1:0); }
		}

		public DateTime Placed
		{
			get { return vPlaced; }
			set { vPlaced = value; }
		}

		/// <summary>
		/// Stored as half-steps in one byte, so 3.5 is kept as 7 and read back as 3.5; a value such
		/// as 1.3 becomes 2 and reads back as 1.
		/// </summary>
		public double Difficulty
		{
			get { return (double)(vDiff/2.0); }
			set { vDiff = (byte)((value)*2.0); }
		}

		public double Terrain
		{
			get { return (double)(vTerr/2.0); }
			set { vTerr = (byte)(value*2.0); }
		}

		public string Type
		{
			get
			{
				switch(vType)
				{
					case 1: { return "Traditional"; }
					case 2: { return "Virtual"; }
					case 3: { return "Event"; }
					case 4: { return "Multi"; }
					case 5: { return "Earth"; }
					case 6: { return "Locationless"; }
					case 7: { return "Webcam"; }
					case 8: { return "CITO"; }
					case 9: { return "Letterbox"; }
					default: { return "Unknown"; }
				}
			}

			// Only the first five lowercase letters are matched; shorter input is padded with
			// spaces. "Cache In Trash Out" maps to 8, which reads back as "CITO".
			set
			{
				switch(value.ToLower().PadRight(5).Substring(0,5))
				{
					case "multi": { vType = 4; break; }
					case "tradi": { vType = 1; break; }
					case "virtu": { vType = 2; break; }
					case "event": { vType = 3; break; }
					case "earth": { vType = 5; break; }
					case "locat": { vType = 6; break; }
					case "webca": { vType = 7; break; }
					case "cache": { vType = 8; break; }
					case "cito ": { vType = 8; break; }
					case "lette": { vType = 9; break; }
					default: { vType = 0; break; }
				}
			}
		}

		public string Size
		{
			get
			{
				switch(vSize)
				{
					case 1: { return "Micro"; }
					case 2: { return "Small"; }
					case 3: { return "Regular"; }
					case 4: { return "Large"; }
					default: { return "Unknown"; }
				}
			}

			// An unmatched value leaves the stored size as it was, while Type falls back to 0 on
			// no match.
			set
			{
				switch(value)
				{
					case "Micro": { vSize = 1; break; }
					case "Small": { vSize = 2; break; }
					case "Regular": { vSize = 3; break; }
					case "Large": { vSize = 4; break; }
					case "Unknown": { vSize = 0; break; }
				}
			}
		}

		public byte SizeByte {get{return vSize;}}

		public double Distance(ST.DoublePoint Home)
		{
			return ST.LatLongDist(Home.Y, Home.X, this.Position.Y, this.Position.X);
		}

		public string LastVisitType
		{
			get { return LastVisit().Type.ToString(); }
		}

		public DateTime LastVisitDate
		{
			get { return LastVisit().VisitDate; }
		}

		public ArrayList AbrevVisits
		{
			get { return vAbrevVisits; }
		}

		public Caches.LoadStatus Status
		{
			get 
			{ 
				if(vD != null) return Caches.LoadStatus.Detail;
				else return Caches.LoadStatus.Cache;
			}
		}

		/// <summary>
		/// Layout: length short at 0, index ID at 2, offset at 6, available at 10, ignored at 11,
		/// placed ticks at 12, type, size, difficulty and terrain at 20 to 23, then an ID length
		/// byte, the ID, a name length byte and the name. For ID length 6 and name length 10 the
		/// record is 42 bytes and 40 is written as the length.
		/// </summary>
		public byte[] FileString																	// Cache list file format
		{
			get
			{
				// The 26 fixed bytes are 24 for the fields plus the two length bytes; the lengths
				// use one byte each, so the ID and name must stay under 256 characters, and ASCII
				// is assumed so the byte count matches the character count.
				byte[] Record = new byte[26 + vCacheID.Length + vName.Length];		// Create byte array
				// The stored length leaves out the two-byte length field itself.
				BitConverter.GetBytes((short)Record.Length-2).CopyTo(Record, 0);	// Set Length
				BitConverter.GetBytes(this.ID).CopyTo(Record, 2);					// Set index ID
				BitConverter.GetBytes(vOffset).CopyTo(Record, 6);					// Set offset
				// Bytes 10 and 11 hold availability and ignored; type, size, difficulty and
				// terrain follow the placed date.
				Record[10] = vAvailable;											// Set type, size, diff, & terr
				Record[11] = vIgnored;
				BitConverter.GetBytes(vPlaced.Ticks).CopyTo(Record, 12);	// Set placed date
				Record[20] = vType;
				Record[21] = vSize;
				Record[22] = vDiff;
				Record[23] = vTerr;
				Record[24] = (byte)vCacheID.Length;
				Encoding.ASCII.GetBytes(vCacheID).CopyTo(Record, 25);				// Set cache ID
				int Temp = 25 + vCacheID.Length;									// Move index forward
				Record[Temp] = (byte)vName.Length;
				Encoding.ASCII.GetBytes(vName).CopyTo(Record, Temp+1);				// Set cache name
				return Record;														// Return array
			}
		}

		public ST.DoublePoint Position{get{return vIndex.Position;}}
		public int ID{get{return vIndex.ID;}}
		public DateTime LastUpdate{get{return vIndex.LastUpdate;}}
		public ListViewItem LVI{get{return vLVI;}}
		public bool HasBugs{get{return vHasBugs;} set{vHasBugs = value;}}
		public CacheX Index{get{return vIndex;}}

		public Detail_ Detail
		{
			get{return vD;}
			set{vD = value;}
		}

		/// <summary>
		/// Starts from a None visit dated MinValue, so with no visits the result has type None; a
		/// visit dated exactly MinValue is never chosen, and on equal dates the first one wins.
		/// </summary>
		public Visit_.AbrevVisit LastVisit()
		{
			Visit_.AbrevVisit Temp = new Visit_.AbrevVisit(Visits.VisitTypes.None, DateTime.MinValue);	// Create temp object
			foreach(Visit_.AbrevVisit AV in vAbrevVisits)								// Iterate visits
				if(AV.VisitDate > Temp.VisitDate) Temp = AV;							// If bigger, update temp
			return Temp;																// Return value
		}

		/// <summary>
		/// Same as above, but only visits of the given type count; if none match, the result is
		/// None.
		/// </summary>
		public Visit_.AbrevVisit LastVisit(Visits.VisitTypes VisitType)
		{
			Visit_.AbrevVisit Temp = new Visit_.AbrevVisit(Visits.VisitTypes.None, DateTime.MinValue);	// Create temp object
			foreach(Visit_.AbrevVisit AV in vAbrevVisits)								// Iterate visits
				if(AV.VisitDate > Temp.VisitDate && AV.Type == VisitType) Temp = AV;	// If bigger, update temp
			return Temp;																// Return value
		}

		/// <summary>
		/// Builds a row whose subitems line up one to one with CacheColumns, so UpdateLVI can reach
		/// each column by position; numeric columns start at "0" and the rest start at "-".
		/// </summary>
		public void InitializeLVI(byte[] CacheColumns)
		{
			try
			{
				ListViewItem LVI = new ListViewItem();									// Create new listviewitem
				this.vLVI = LVI;														// Keep reference
				LVI.Text = "0";

				foreach(byte i in CacheColumns)											// Iterate columns
				{
					switch((STool.Settings.CacheColumnHeadings)i)
					{
						case STool.Settings.CacheColumnHeadings.Difficulty:
						case STool.Settings.CacheColumnHeadings.Terrain:
						case STool.Settings.CacheColumnHeadings.Distance:
						{
							LVI.SubItems.Add("0");
							break;
						}
						default:
						{
							LVI.SubItems.Add("-");
							break;
						}
					}
				}
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error initializing listviewitem.");
			}
		}

		/// <summary>
		/// Does nothing unless detail is loaded.
		/// </summary>
		public void UpdateAbrevVisits()
		{
			if(this.Status != Caches.LoadStatus.Detail) return;							// Exit if no detail
			UpdateAbrevVisits(vD.Visits);												// Update from detail
		}

		/// <summary>
		/// Replaces the list, so earlier entries are dropped, and every element of VisitAL must be
		/// a VisitX.
		/// </summary>
		public void UpdateAbrevVisits(ArrayList VisitAL)
		{
			this.vAbrevVisits = new ArrayList();										// New blank arraylist
			Visit_.AbrevVisit AV;
			foreach(VisitX VX in VisitAL)												// Iterate visits with indexes
			{
				AV = new Visit_.AbrevVisit(VX.Visit.Type, VX.Visit.VisitDate);			// Create abrevvisit from visit
				vAbrevVisits.Add(AV);													// Save abrevvisit
			}
		}

		/// <summary>
		/// Type 0 means no filter, so the last visit of any type is shown.
		/// </summary>
		public void UpdateLVI(byte[] CacheColumns, int DaysNew, int DaysStale, ST.DoublePoint Home, bool UseMetric)
		{
			UpdateLVI((Visits.VisitTypes)0, CacheColumns, DaysNew, DaysStale, Home, UseMetric);
		}

		/// <summary>
		/// Fills the row, creating it on first use. The checkbox state is saved and restored around
		/// the update. Column i+1 stays matched to CacheColumns[i] because CacheColumns must be the
		/// same array the row was built with, or SubItems[i] can be out of range.
		/// </summary>
		public void UpdateLVI(Visits.VisitTypes VType, byte[] CacheColumns, int DaysNew, int DaysStale, ST.DoublePoint Home, bool UseMetric)
		{
			int i;
			byte j;
			TimeSpan TS;
			Visit_.AbrevVisit TheVisit;
			bool Checked = false;

			try
			{
				if(this.vLVI == null) InitializeLVI(CacheColumns);							// If no lvi, create one
				Checked = vLVI.Checked;														// Save check status

				vLVI.Text = this.ID.ToString();												// Set first column to index
				// Subitem 0 is the ID text, so the columns start at 1.
				i = 1;																		// Start parallel index 

				if((byte)VType == 0) TheVisit = LastVisit();								// Get last visit
				else TheVisit = LastVisit(VType);

				foreach(byte ColumnByte in CacheColumns)									// Iterate columns
				{
					j = ColumnByte;

					switch((STool.Settings.CacheColumnHeadings)j)
					{
						case STool.Settings.CacheColumnHeadings.Available:			// Set availability
							if(this.Available) vLVI.SubItems[i].Text = "×";
							else vLVI.SubItems[i].Text = "";
							break;
						case STool.Settings.CacheColumnHeadings.CacheID:					// Set ID
							vLVI.SubItems[i].Text = this.vCacheID;
							break;
						case STool.Settings.CacheColumnHeadings.Difficulty:			// Set difficulty
							vLVI.SubItems[i].Text = this.Difficulty.ToString();
							break;
						case STool.Settings.CacheColumnHeadings.VisitType:			// Set visit type
							if(TheVisit.Type == Visits.VisitTypes.None) vLVI.SubItems[i].Text = "-";
							else vLVI.SubItems[i].Text = Visits.TypeToText(TheVisit.Type);
							break;
						case STool.Settings.CacheColumnHeadings.VisitDate:			// Set visit date
							if(TheVisit.Type == Visits.VisitTypes.None) vLVI.SubItems[i].Text = "-";
							else vLVI.SubItems[i].Text = TheVisit.VisitDate.ToString("M/d/yy");
							break;
						case STool.Settings.CacheColumnHeadings.Name:				// Set name
							// A cache placed DaysNew days ago or less is marked new; a placed date
							// of MinValue never counts as new.
							TS = DateTime.Now.Subtract(this.vPlaced);						// TimeSpan since cache placed
							if(TS.TotalDays <= DaysNew) vLVI.SubItems[i].Text = "(NEW!)" + this.vName;	// If new, show new
							else vLVI.SubItems[i].Text = this.vName;						// Otherwise show regular
							break;
						case STool.Settings.CacheColumnHeadings.Owner:				// Set owner
							vLVI.SubItems[i].Text = this.Owner;
							break;
						case STool.Settings.CacheColumnHeadings.Size:				// Set size
							vLVI.SubItems[i].Text = this.Size;
							break;
						case STool.Settings.CacheColumnHeadings.Terrain:				// Set terrain
							vLVI.SubItems[i].Text = this.Terrain.ToString();
							break;
						case STool.Settings.CacheColumnHeadings.Type:				// Set type
							vLVI.SubItems[i].Text = this.Type;
							break;
						case STool.Settings.CacheColumnHeadings.Distance:			// Set distance
							if(UseMetric)
								vLVI.SubItems[i].Text = Math.Round(ST.ToKilometers(this.Distance(Home)), 2).ToString();
							else
								vLVI.SubItems[i].Text = Math.Round(ST.ToMiles(this.Distance(Home)), 2).ToString();
							break;
						case STool.Settings.CacheColumnHeadings.BugCount:				//  Set if has bugs
							if(this.vHasBugs) vLVI.SubItems[i].Text = "¤";
							else vLVI.SubItems[i].Text = "";
							break;
						case STool.Settings.CacheColumnHeadings.Stale:				// Set if is stale
							if(this.IsStale(DaysStale)) vLVI.SubItems[i].Text = "×";
							else vLVI.SubItems[i].Text = "";
							break;
						default:
							break;
					}

					// Moves forward for unhandled column kinds too, so positions stay aligned.
					i++;
				}

				vLVI.Checked = Checked;														// Restore check status
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error setting cache list item.");
			}
		}	

		/// <summary>
		/// Releases the loaded detail and returns the status to Cache.
		/// </summary>
		public void Reduce()
		{
			if(vD != null) {vD.Reduce(); vD = null;}										// Reduce detail if needed
		}
	}
}
