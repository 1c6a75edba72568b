/*
 * Holds the long-form data of one cache: link, descriptions, hint, country, state, and lists of
 * bugs, logs, visits and waypoints. Each constructor attaches itself to the given Cache_1100
 * through its Detail property, which switches that cache's Status to Detail. The byte-array
 * constructor parses the length-prefixed text fields in the order FileString writes them. The four
 * lists start empty and are filled afterwards through the Load methods, and Reduce passes Reduce
 * on to every list entry.
 */
using System;
using System.Collections;

namespace SDS
{

	public class Detail_1100
	{
		//cache must have a Detail Ponter to become a Detail
		//simply create one with a link to the cache
		//This object will link itself to the cache

		#region Class variables
		private string vLink;
		private string vShortDesc;
		private string vLongDesc;
		private string vHint;
		private string vCountry;
		private string vState;
		private ArrayList vBugs;
		private ArrayList vLogs;
		private ArrayList vVisits;
		private ArrayList vCacheWPs;

		private Cache_1100 vOwner;
		#endregion

		public Detail_1100(Cache_1100 TheCache)
		{
			if(! Caches.Authorized) throw new SDSAuthorizedException();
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
			vCacheWPs = new ArrayList();
		}

		/// <summary>
		/// FileData offsets are two less than in FileString: the ID is expected at 0 and the link
		/// length at 4, as in a record without its two-byte total-length prefix.
		/// </summary>
		public Detail_1100(Cache_1100 TheCache, byte[] FileData)
		{
			if(! Caches.Authorized) throw new SDSAuthorizedException();
			vOwner = TheCache;
			vOwner.Detail = this;
			int j;
			short size;
			size = BitConverter.ToInt16(FileData, 4);
			vLink = (System.Text.Encoding.ASCII.GetString(FileData, 6,  size));
			// j tracks the start of each next length field. After a 5-character link starting at
			// 6, the short description length is read at 11.
			j = 6+size;
			size = BitConverter.ToInt16(FileData, j);
			vShortDesc = (System.Text.Encoding.ASCII.GetString(FileData, j+2,  size));
			j = (j+size)+2;
			size = BitConverter.ToInt16(FileData, j);
			vLongDesc = (System.Text.Encoding.ASCII.GetString(FileData, j+2,  size));
			j = (j+size)+2;
			size = BitConverter.ToInt16(FileData, j);
			vHint = (System.Text.Encoding.ASCII.GetString(FileData, j+2,  size));
			j = (j+size)+2;
			// Country and state use a one-byte length, so each holds 0 to 255 characters.
			byte bsize;
			bsize = (byte) FileData[j];
			vCountry = (System.Text.Encoding.ASCII.GetString(FileData, j+1,  bsize));
			j = (j+bsize)+1;
			bsize = (byte) FileData[j];
			vState = (System.Text.Encoding.ASCII.GetString(FileData, j+1,  bsize));

			// The lists start empty even when loading from bytes; the Load methods supply them.
			vBugs = new ArrayList();
			vLogs = new ArrayList();
			vVisits = new ArrayList();
			vCacheWPs = new ArrayList();
		}

		public string Link
		{
			get{return vLink;}
			set{vLink = value;}
		}
		public string ShortDesc
		{
			get{return vShortDesc;}
			set{vShortDesc = value;}
		}
		public string LongDesc
		{
			get{return vLongDesc;}
			set{vLongDesc = value;}
		}
		public string Hint
		{
			get{return vHint;}
			set{vHint = value;}
		}
		public string Country
		{
			get{return vCountry;}
			set{vCountry = value;}
		}
		public string State
		{
			get{return vState;}
			set{vState = value;}
		}
		public ArrayList Bugs
		{
			get{return vBugs;}
		}
		public ArrayList Logs
		{
			get{return vLogs;}
		}
		public ArrayList Visits
		{
			get{return vVisits;}
		}
		public ArrayList CacheWaypoints
		{
			get{return vCacheWPs;}
		}
		public void LoadLogs(ArrayList LogList)
		{
			// Keeps the caller's list itself rather than a copy, so later changes to that list
			// show here and in the counts.
			vLogs = LogList;
		}
		public void LoadBugs(ArrayList BugList)
		{
			vBugs = BugList;
		}
		public void LoadVisits(ArrayList VisitList)
		{
			vVisits = VisitList;
		}
		public void LoadWaypoints(ArrayList CacheWPList)
		{
			vCacheWPs = CacheWPList;
		}
		public string LastLog
		{
			get
			{
				// Only a strictly later date replaces the candidate. Logs dated MinValue are never
				// chosen, and an empty list yields "None".
				DateTime lastDate = DateTime.MinValue;
				LogX ret = null;
				foreach(LogX entry in vLogs)
				{
					if(entry.LogDate > lastDate)
					{
						lastDate = entry.LogDate;
						ret = entry;
					}
				}
				if(ret == null) return "None";
				return ret.Log.Type;
			}
		}
		public Visit_ LastVisit
		{
			get
			{
				DateTime lastDate = DateTime.MinValue;
				// Returns null when there are no visits or all are dated MinValue, so callers must
				// check.
				Visit_ ret = null;
				foreach(Visit_ entry in vVisits)
				{
					if(entry.VisitDate > lastDate)
					{
						lastDate = entry.VisitDate;
						ret = entry;
					}
				}
				return ret;
			}
		}
		public int BugCount
		{
			get{return vBugs.Count;}
		}
		public int LogCount
		{
			get{return vLogs.Count;}
		}
		public int VisitCount
		{
			get{return vVisits.Count;}
		}
		public int WaypointCount
		{
			get{return vCacheWPs.Count;}
		}
		public byte[] FileString
		{
			get
			{
				// 16 fixed bytes: two for the total-length prefix, four for the owner ID, four
				// two-byte lengths and two one-byte lengths. Link 10, short 20, long 100, hint 5,
				// country 2 and state 2 give 155 bytes with prefix 153.
				byte[] temp = new byte[16 + vLink.Length + vShortDesc.Length + vLongDesc.Length + vHint.Length + vCountry.Length + vState.Length];
				BitConverter.GetBytes((short)(temp.Length-2)).CopyTo(temp, 0);
				// The owning cache's ID, which that cache reads from its index entry.
				BitConverter.GetBytes (vOwner.ID).CopyTo	(temp, 2);
				BitConverter.GetBytes ((short)vLink.Length).CopyTo(temp, 6);
				System.Text.Encoding.ASCII.GetBytes(vLink).CopyTo(temp, 8);
				int j = 8 + vLink.Length;
				BitConverter.GetBytes ((short)vShortDesc.Length).CopyTo(temp, j);
				System.Text.Encoding.ASCII.GetBytes (vShortDesc).CopyTo(temp, j + 2);
				j = j + vShortDesc.Length + 2;
				BitConverter.GetBytes ((short)vLongDesc.Length).CopyTo(temp, j);
				System.Text.Encoding.ASCII.GetBytes (vLongDesc).CopyTo(temp, j + 2);
				j = j + vLongDesc.Length + 2;
				BitConverter.GetBytes ((short)vHint.Length).CopyTo(temp, j);
				System.Text.Encoding.ASCII.GetBytes (vHint).CopyTo(temp, j + 2);
				j = j + vHint.Length + 2;
				temp[j] = (byte)vCountry.Length;
				System.Text.Encoding.ASCII.GetBytes(vCountry).CopyTo(temp, j+1);
				j = j + vCountry.Length + 1;
				temp[j] = (byte)vState.Length;
				System.Text.Encoding.ASCII.GetBytes(vState).CopyTo(temp, j+1);
				return temp;
			}
		}
		public void Reduce()
		{
			// Only the entries are reduced, and the lists themselves are kept. Each list must hold
			// only its expected element type, or the foreach cast throws.
			foreach(LogX l in vLogs) l.Reduce();
			foreach(BugX b in vBugs) b.Reduce();
			foreach(VisitX v in vVisits) v.Reduce();
			foreach(CacheWaypointX c in vCacheWPs) c.Reduce();
		}
	}
}
