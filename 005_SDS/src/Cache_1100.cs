/*
 * Holds the list-level data of one cache record and ties it to its CacheX1100 index entry, from
 * which ID, CacheID, owner, position and update time are read. The constructor registers itself as
 * the index's Cache, and a Detail_1100 can be attached later. Status is Cache without that detail
 * and Detail with it. Abbreviated visits are built from the detail's visits and feed the
 * last-visit columns. UpdateLVI fills a ListViewItem column by column in the order given by
 * CacheColumns, and FileString packs the record into a length-prefixed byte layout.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using STool;

namespace SDS
{

	public class Cache_1100
	{
		private string vName;
		private DateTime vPlaced;
		private byte vType;
		private byte vSize;
		private byte vDiff;
		private byte vTerr;
		private byte vAvailable;
		private byte vIgnored;
		/// <summary>
		/// Type and date pairs of visits. They are kept when Reduce drops the detail, so list
		/// columns can still show the last visit.
		/// </summary>
		private ArrayList vAbrevVisits;
		private ListViewItem vLVI;
		private bool vHasBugs;
		private CacheX1100 vIndex;
		private Detail_1100 vD;
		/// <summary>
		/// Exposed as DetailOffset and written at byte 6 of FileString; it stays -1 until set.
		/// </summary>
		private int vOffset;
		/// <summary>
		/// The index must not be null, because it is pointed back at this object before any field
		/// is set.
		/// </summary>
		public Cache_1100(CacheX1100 TheIndex)
		{
			if(! Caches.Authorized) throw new SDSAuthorizedException();
			vIndex = TheIndex;
			vIndex.Cache = this;
			vName = "";
			vAvailable = 1;
			vIgnored = 0;
			vPlaced = DateTime.MinValue;
			vAbrevVisits = new ArrayList();
			vHasBugs = false;
			vOffset = -1;
		}
		public int DetailOffset
		{
			get{return vOffset;}
			set{vOffset= value;}
		}
		public string CacheID
		{
			get
			{
				return vIndex.CacheID;
			}
		}
		public string Name
		{
			get{return vName;}
			set{vName = value;}
		}
		public string Owner
		{
			get
			{
				return vIndex.Owner;
			}
		}
		public bool IsStale(int DaysStale)
		{
			return vIndex.IsStale(DaysStale);
		}
		public bool Available
		{
			get{return vAvailable==1;}
			set{vAvailable = value ? (byte)1 : (byte)0;}
		}
		public bool Ignored
		{
			get{return vIgnored==1;}
			set{vIgnored= value ? (byte)1 : (byte)0;}
		}
		public DateTime Placed
		{
			get{return vPlaced;}
			set{vPlaced = value;}
		}
		public double Difficulty
		{
			// Stored as twice the rating in one byte: setting 2.5 stores 5, which reads back as
			// 2.5. The cast truncates, so 1.75 stores 3 and reads back as 1.5.
			get{return (((double)vDiff)/2);}
			set{vDiff = (byte)(value*2);}
		}
		public double Terrain
		{
			// Uses the same half-step byte encoding as Difficulty.
			get{return (((double)vTerr)/2);}
			set{vTerr = (byte)(value*2);}
		}
		public string Type
		{
			get
			{
				switch(vType)
				{
					case 1 : return "Traditional";
					case 2 : return "Virtual";
					case 3 : return "Event";
					case 4 : return "Multi";
					case 5 : return "Earth";
					case 6 : return "Locationless";
					case 7 : return "Webcam";
					case 8 : return "CITO";
					case 9 : return "Letterbox";
					// Code 0 and any value outside 1 to 9 read as Unknown.
					default: return "Unknown";
				}
			}
			set
			{
				// Only the first five lowercased letters are matched; shorter input is padded
				// with spaces. "Cache In Trash Out" maps to 8, which reads back as "CITO".
				switch(value.ToLower().PadRight(5).Substring(0, 5))
				{
					case ("multi") : vType=(byte)4;break;
					case ("tradi") : vType=(byte)1;break;
					case ("virtu") : vType=(byte)2;break;
					case ("event") : vType=(byte)3;break;
					case ("earth") : vType=(byte)5;break;
					case ("locat") : vType=(byte)6;break;
					case ("webca") : vType=(byte)7;break;
					case ("cache") : vType=(byte)8;break;
					case ("cito ") : vType=(byte)8;break;
					case ("lette") : vType=(byte)9;break;
					// Any unmatched text stores 0, which reads back as Unknown.
					default: vType=(byte)0;break;
				}
			}
		}
		public string Size
		{
			get
			{
				switch(vSize)
				{
					case 1 : return "Micro";
					case 2 : return "Small";
					case 3 : return "Regular";
					case 4 : return "Large";
					default: return "Unknown";
				}
			}
			set
			{
				// Matching is exact and case sensitive. Any other string leaves the current size
				// unchanged, so "micro" does nothing.
				switch(value)
				{
					case ("Micro") : vSize=(byte)1;break;
					case ("Small") : vSize=(byte)2;break;
					case ("Regular") : vSize=(byte)3;break;
					case ("Large") : vSize=(byte)4;break;
					case ("Unknown") : vSize=(byte)0;break;
					default: break;
				}
			}
		}
		public byte SizeByte
		{
			get{return vSize;}
		}
		public double Distance(stool.DoublePoint Home)
		{
			// Passes Y before X, both for the home point and for this cache's index position.
			return stool.LatLongDist(Home.Y, Home.X, Position.Y, Position.X);
		}
		public string LastVisitType
		{
			// With no visits, LastVisit returns its placeholder, so this reads "None" and
			// LastVisitDate reads DateTime.MinValue.
			get{return LastVisit().Type.ToString();}
		}
		public DateTime LastVisitDate
		{
			get{return LastVisit().VisitDate;}
		}
		public ArrayList AbrevVisits
		{
			get{return vAbrevVisits;}
		}
		public Caches.LoadStatus Status
		{
			get
			{
				if(vD == null) return Caches.LoadStatus.Cache;
				else return Caches.LoadStatus.Detail;
			}
		}
		public byte[] FileString
		{
			get
			{
				// Layout: total length minus the two prefix bytes at 0, ID at 2, detail offset at
				// 6, available and ignored flags at 10 and 11, placed ticks at 12, type, size,
				// difficulty and terrain codes at 20 to 23, name length byte at 24, and the ASCII
				// name from 25. A 10-character name gives 36 bytes with prefix 34.
				byte[] temp = new byte[26 + vName.Length];

				BitConverter.GetBytes((short)(temp.Length - 2)).CopyTo(temp, 0);
				BitConverter.GetBytes (ID).CopyTo			(temp,  2);
				BitConverter.GetBytes (vOffset).CopyTo			(temp,  6);
				temp[10] = vAvailable;
				temp[11] = vIgnored;
				BitConverter.GetBytes (vPlaced.Ticks).CopyTo	(temp, 12);
				temp[20] = vType;
				temp[21] = vSize;
				temp[22] = vDiff;
				temp[23] = vTerr;
				temp[24] = (byte)vName.Length;
				System.Text.Encoding.ASCII.GetBytes  (vName).CopyTo	(temp, 25);

				return temp;
			}

		}
		public stool.DoublePoint Position
		{
			get{return vIndex.Position;}
		}
		public int ID
		{
			get{return vIndex.ID;}
		}
		public DateTime LastUpdate
		{
			get{return vIndex.LastUpdate;}
		}
		public ListViewItem LVI
		{
			get{return vLVI;}
		}
		public bool HasBugs
		{
			get{return vHasBugs;}
			set{vHasBugs = value;}
		}
		public CacheX1100 Index
		{
			get {return vIndex;}
		}
		public Detail_1100 Detail
		{
			get{return vD;}
			set{vD = value;}
		}
		public Visit_.AbrevVisit LastVisit()
		{
			// Starts from a None entry dated MinValue, so an empty list returns that entry. Only a
			// strictly later date replaces the current choice, so on equal dates the earliest in
			// the list wins.
			Visit_.AbrevVisit ret	= new Visit_.AbrevVisit(Visits.VisitTypes.None, DateTime.MinValue);
			foreach(Visit_.AbrevVisit av in vAbrevVisits)
			{
				if(av.VisitDate > ret.VisitDate) ret = av;
			}
			return ret;
		}
		public Visit_.AbrevVisit LastVisit(Visits.VisitTypes VisitType)
		{
			Visit_.AbrevVisit ret	= new Visit_.AbrevVisit(Visits.VisitTypes.None, DateTime.MinValue);
			foreach(Visit_.AbrevVisit av in vAbrevVisits)
			{
				// Same scan restricted to one visit type; with no match the None placeholder is
				// returned.
				if(av.VisitDate > ret.VisitDate && av.Type == VisitType) ret = av;
			}
			return ret;
		}
		public void InitializeLVI(byte[] CacheColumns)
		{
			try
			{
				// Subitems are created in CacheColumns order with placeholders, and numeric
				// columns get "0". UpdateLVI later writes into these slots by position, so it
				// needs the same column list.
				vLVI = new ListViewItem();
				vLVI.Text = "0";
				foreach(byte v in CacheColumns)
				{
					switch((Settings.CacheColumnHeadings) v)
					{
						case Settings.CacheColumnHeadings.Difficulty : case Settings.CacheColumnHeadings.Terrain : case Settings.CacheColumnHeadings.Distance :
							vLVI.SubItems.Add("0");
							break;
						default:
							vLVI.SubItems.Add("-");
							break;
					}
				}
			}
			catch(Exception ex) {throw new SDSException(ex, "Error initializing listviewitem.");}
		}
		public void UpdateAbrevVisits()
		{
			// Without an attached detail, the abbreviated visits are left as they are.
			if(this.Status != Caches.LoadStatus.Detail) return;
			UpdateAbrevVisits(vD.Visits);
		}
		public void UpdateAbrevVisits(ArrayList VisitAL)
		{
			// A new list replaces the old one, so a reference taken earlier from AbrevVisits keeps
			// the old entries.
			vAbrevVisits = new ArrayList();
			// Each element must be a VisitX; any other type throws InvalidCastException in the
			// foreach cast.
			foreach(VisitX v in VisitAL)
			{
				Visit_.AbrevVisit temp		= new Visit_.AbrevVisit(v.Visit.Type, v.Visit.VisitDate);
				vAbrevVisits.Add(temp);
			}
		}
		public void UpdateLVI(byte[] CacheColumns, int DaysNew, int DaysStale, stool.DoublePoint Home, bool UseMetric)
		{
			// None means the latest visit of any type is shown.
			UpdateLVI(Visits.VisitTypes.None, CacheColumns, DaysNew, DaysStale, Home, UseMetric);
		}
		public void UpdateLVI(Visits.VisitTypes VType, byte[] CacheColumns, int DaysNew, int DaysStale, stool.DoublePoint Home, bool UseMetric)
		{
			int j;
			TimeSpan temp;
			Visit_.AbrevVisit lastVisit;
			bool keepChecked = false;
			try
			{
				if(vLVI==null) InitializeLVI(CacheColumns);
				// The checked state is saved here and restored at the end, after the item's text
				// has been rewritten.
				keepChecked = vLVI.Checked;
				vLVI.Text = ID.ToString();
				j = 1;  // there's a 0<sup>th</sup> item in every listviewitem
				if(VType == Visits.VisitTypes.None) lastVisit = LastVisit();
				else lastVisit = LastVisit(VType);
				foreach(byte t in CacheColumns)
				{
					switch((Settings.CacheColumnHeadings) t)
					{
						#region Available check

						case Settings.CacheColumnHeadings.Available:
							if(this.Available) vLVI.SubItems[j].Text = "×";
							else vLVI.SubItems[j].Text = "";
							break;
						#endregion

						#region cache ID

						case Settings.CacheColumnHeadings.CacheID:
							vLVI.SubItems[j].Text = CacheID;
							break;
						#endregion

						#region difficulty

						case Settings.CacheColumnHeadings.Difficulty:
							vLVI.SubItems[j].Text = Difficulty.ToString();
							break;
						#endregion

						#region last visit
						case Settings.CacheColumnHeadings.VisitType:
							if(lastVisit.Type == Visits.VisitTypes.None) vLVI.SubItems[j].Text = "-";
							else vLVI.SubItems[j].Text = Visits.TypeToText(lastVisit.Type);
							break;
						#endregion

						#region last visit date
						case Settings.CacheColumnHeadings.VisitDate:
							if(lastVisit.Type == Visits.VisitTypes.None) vLVI.SubItems[j].Text = "-";
							else vLVI.SubItems[j].Text = lastVisit.VisitDate.ToString("M/d/yy");
							break;
						#endregion

						#region Name

						case Settings.CacheColumnHeadings.Name:
							// Uses local time. With DaysNew 7, a cache placed 5 days ago gets the
							// "(NEW!)" prefix, while an unset placed date of MinValue is never
							// new.
							temp = DateTime.Now.Subtract(vPlaced);
							if(temp.TotalDays <= DaysNew) vLVI.SubItems[j].Text = "(NEW!)"+vName;
							else vLVI.SubItems[j].Text = vName;
							break;
						#endregion
						
						#region Owner

						case Settings.CacheColumnHeadings.Owner:
							vLVI.SubItems[j].Text = this.Owner;
							break;
						#endregion

						#region Size

						case Settings.CacheColumnHeadings.Size:
							vLVI.SubItems[j].Text = this.Size;
							break;
						#endregion

						#region Terrain

						case Settings.CacheColumnHeadings.Terrain:
							vLVI.SubItems[j].Text = Terrain.ToString();
							break;
						#endregion

						#region type

						case Settings.CacheColumnHeadings.Type:
							vLVI.SubItems[j].Text = this.Type;
							break;
						#endregion
						
						#region distance
						case Settings.CacheColumnHeadings.Distance:
							// The distance is converted and rounded to two decimals, so 3.14159
							// shows as 3.14.
							if(UseMetric) vLVI.SubItems[j].Text = Math.Round(stool.ToKilometers(Distance(Home)), 2).ToString();
							else vLVI.SubItems[j].Text = Math.Round(stool.ToMiles(Distance(Home)),2).ToString();
							break;
						#endregion

						#region splc

						case Settings.CacheColumnHeadings.BugCount:
							if(vHasBugs) vLVI.SubItems[j].Text = "¤";
							else vLVI.SubItems[j].Text = "";
							break;
						#endregion

						#region stale

						case Settings.CacheColumnHeadings.Stale:
							if(this.IsStale(DaysStale)) vLVI.SubItems[j].Text = "×";
							else vLVI.SubItems[j].Text = "";
							break;
						#endregion

						// Unlisted column codes leave their subitem untouched but still advance j,
						// which keeps later columns aligned.
						default:
							break;
					}
					j++;
				}
				vLVI.Checked = keepChecked;
			}
			catch(Exception ex)
			{
				// Any failure is rethrown wrapped in SDSException. This includes a subitem index
				// past the end when CacheColumns is longer than it was at initialization.
				throw new SDSException(ex, "Error setting cache list item.");
			}
		}

		/// <summary>
		/// Releases the detail's contents and detaches it. The abbreviated visits and the list item
		/// stay, so the row can still be shown.
		/// </summary>
		public void Reduce()
		{
			if(vD != null)
			{
				vD.Reduce();
				vD = null;
			}
		}
	}
}
