namespace SDS
{
	using System;
	using System.Text;
	using System.Collections;

	/// <summary>
	/// Holds a cache's long data: texts, bugs, logs, visits and waypoints. It links itself to its
	/// owner cache both ways.
	/// </summary>
	public class Detail_
	{
		private string vLink, vShortDesc, vLongDesc, vHint, vCountry, vState;
		private ArrayList vBugs, vLogs, vVisits, vCacheWPs;
		private Cache_ vOwner;

		public Detail_(Cache_ TheCache)
		{
			if(!Caches.Authorized) throw new SDSAuthorizedException();		// Throw exception if not authorized
			vOwner = TheCache;												// Link both ways
			vOwner.Detail = this;
			vLink = "";														// Clear strings
			vShortDesc = "";
			vLongDesc = "";
			vHint = "";
			vCountry = "";
			vState = "";
			vBugs = new ArrayList();										// Create arraylists
			vLogs = new ArrayList();
			vVisits = new ArrayList();
			vCacheWPs = new ArrayList();
		}

		/// <summary>
		/// Reads the layout FileString writes: it skips the two-byte length and the four-byte ID,
		/// then reads four texts with short lengths and two with byte lengths. The six text fields
		/// are filled only from FileData, while the lists start empty.
		/// </summary>
		public Detail_(Cache_ TheCache, byte[] FileData)							// Cache detail constructor from string
		{
			if(!Caches.Authorized) throw new SDSAuthorizedException();		// Throw exception if not authorized
			vOwner = TheCache;												// Link both ways
			vOwner.Detail = this;

			int i;															// Create buffers
			short SBuffer;
			
			SBuffer = BitConverter.ToInt16(FileData, 4);					// Parse out link
			vLink = Encoding.ASCII.GetString(FileData, 6, SBuffer);

			i = 6 + SBuffer;												// Move parent index
			SBuffer = BitConverter.ToInt16(FileData, i);					// Parse out short description
			vShortDesc = Encoding.ASCII.GetString(FileData, i+2, SBuffer);

			i += SBuffer + 2;												// Move parent index again
			SBuffer = BitConverter.ToInt16(FileData, i);					// Parse out long description
			vLongDesc = Encoding.ASCII.GetString(FileData, i+2, SBuffer);

			i += SBuffer + 2;												// Move parent index again
			SBuffer = BitConverter.ToInt16(FileData, i);					// Parse out hint
			vHint = Encoding.ASCII.GetString(FileData, i+2, SBuffer);

			i += SBuffer + 2;												// Move parent index again
			// Country and state use a one-byte length.
			SBuffer = (byte)FileData[i];									// Parse out country
			vCountry = Encoding.ASCII.GetString(FileData, i+1, SBuffer);

			i += SBuffer + 1;												// Move parent index again
			SBuffer = (byte)FileData[i];									// Parse out state
			vState = Encoding.ASCII.GetString(FileData, i+1, SBuffer);

			vBugs = new ArrayList();										// Create arraylists
			vLogs = new ArrayList();
			vVisits = new ArrayList();
			vCacheWPs = new ArrayList();
		}

		public string Link
		{
			get { return vLink; }
			set { vLink = value; }
		}

		public string ShortDesc
		{
			get { return vShortDesc; }
			set { vShortDesc = value; }
		}

		public string LongDesc
		{
			get { return vLongDesc; }
			set { vLongDesc = value; }
		}

		public string Hint
		{
			get { return vHint; }
			set { vHint = value; }
		}

		public string Country
		{
			get { return vCountry; }
			set { vCountry = value; }
		}

		public string State
		{
			get { return vState; }
			set { vState = value; }
		}

		public ArrayList Bugs{get{return vBugs;}}
		public ArrayList Logs{get{return vLogs;}}

		public ArrayList Visits{get{return vVisits;}}
		public ArrayList CacheWaypoints{get{return vCacheWPs;}}

		public void LoadLogs(ArrayList LogList){vLogs = LogList;}					// Sets set of logs
		public void LoadBugs(ArrayList BugList){vBugs = BugList;}					// Sets set of bugs
		public void LoadVisits(ArrayList VisitList){vVisits = VisitList;}			// Sets set of visits
		public void LoadWaypoints(ArrayList CacheWPList){vCacheWPs = CacheWPList;}	// Sets set of waypoints

		/// <summary>
		/// Returns "None" when there are no logs dated after MinValue; on equal dates the first log
		/// wins.
		/// </summary>
		public string LastLog
		{
			get 
			{
				DateTime TempDate = DateTime.MinValue;
				LogX TempLog = null;

				foreach(LogX lg in vLogs)
				{
					if(lg.LogDate > TempDate) {TempDate = lg.LogDate; TempLog = lg;}
				}
				if(TempLog == null) return "None";
				return TempLog.Log.Type + " (" + TempDate.ToShortDateString() + ")";
			}
		}

		/// <summary>
		/// Returns null when no visits exist. It casts each element to Visit_, while Reduce and
		/// UpdateAbrevVisits treat the same list as VisitX.
		/// </summary>
		public Visit_ LastVisit
		{
			get
			{
				DateTime TempDate = DateTime.MinValue;
				Visit_ TempVisit = null;

				foreach(Visit_ vt in vVisits)
				{
					if(vt.VisitDate > TempDate) {TempDate = vt.VisitDate; TempVisit = vt;}
				}

				return TempVisit;
			}
		}

		public int BugCount{get{return vBugs.Count;}}
		public int LogCount{get{return vLogs.Count;}}
		public int VisitCount{get{return vVisits.Count;}}
		public int WaypointCount{get{return vCacheWPs.Count;}}

		/// <summary>
		/// The 16 fixed bytes are a 2-byte length, a 4-byte ID, four 2-byte lengths and two 1-byte
		/// lengths. Texts must be ASCII, under 32768 characters for the first four and under 256
		/// for country and state. With every text empty the record is 16 bytes and stores 14.
		/// </summary>
		public byte[] FileString													// File string
		{
			get
			{
				int i;																// Create buffer
				byte[] Record = new byte[16 + vLink.Length + vShortDesc.Length + vLongDesc.Length + vHint.Length + vCountry.Length + vState.Length];
																					// Create byte array
				BitConverter.GetBytes((short)Record.Length-2).CopyTo(Record, 0);	// Set Length
				BitConverter.GetBytes(this.vOwner.ID).CopyTo(Record, 2);			// Set ID
				BitConverter.GetBytes((short)vLink.Length).CopyTo(Record, 6);		// Set link length
				Encoding.ASCII.GetBytes(vLink).CopyTo(Record, 8);					// Copy link
				i = 8 + vLink.Length;												// Move forward the index
				BitConverter.GetBytes((short)vShortDesc.Length).CopyTo(Record, i);	// Set short desc length
				Encoding.ASCII.GetBytes(vShortDesc).CopyTo(Record, i+2);			// Copy short desc
				i += vShortDesc.Length + 2;											// Move forward the index
				BitConverter.GetBytes((short)vLongDesc.Length).CopyTo(Record, i);	// Set long desc length
				Encoding.ASCII.GetBytes(vLongDesc).CopyTo(Record, i+2);				// Copy long desc
				i += vLongDesc.Length + 2;											// Move forward the index
				BitConverter.GetBytes((short)vHint.Length).CopyTo(Record, i);		// Set Hint length
				Encoding.ASCII.GetBytes(vHint).CopyTo(Record, i+2);					// Copy Hint
				i += vHint.Length + 2;												// Move forward the index
				Record[i] = (byte)vCountry.Length;									// Set country length
				Encoding.ASCII.GetBytes(vCountry).CopyTo(Record, i+1);				// Copy country
				i += vCountry.Length + 1;											// Move forward the index
				Record[i] = (byte)vState.Length;									// Set state length
				Encoding.ASCII.GetBytes(vState).CopyTo(Record, i+1);				// Copy state
				return Record;														// Return byte array
			}
		}

		/// <summary>
		/// Each list element must be of the matching X type or the cast inside foreach throws.
		/// </summary>
		public void Reduce()
		{
			foreach(LogX lg in vLogs){lg.Reduce();}							// Reduce logs
			foreach(BugX bg in vBugs){bg.Reduce();}							// Reduce bugs
			foreach(VisitX vt in vVisits){vt.Reduce();}						// Reduce visits
			foreach(CacheWaypointX cwp in vCacheWPs) {cwp.Reduce();}		// Reduce cache waypoints
		}
	}
}
