/*
 * Holds one location: its rectangle bounds, type, name and five info strings, its row in a list
 * view, and its list of recently used caches. It also keeps references to the shared Caches and
 * CacheMap. FileString turns the location into a length-prefixed binary record, and the byte[]
 * constructor rebuilds a location from that record without the 2-byte prefix. The recent list is
 * kept in a separate file whose 8-byte header matches the cache-map index file, at the offset held
 * in ROffset. The caches that belong to the location are stored in the CacheMap under this
 * location's ID, so AddCache, RemoveCache, GetAllCaches and UpdateLVI all depend on the ID being
 * set.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using STool;

namespace SDS
{
	public class LocationX
	{
		private const string FileType = "smch";
		private const int FileVersion = 1000;
		private int vID;
		private string vName;
		private stool.DoublePoint vMin;
		private stool.DoublePoint vMax;
		private Locations.Types vType;
		private string vInfo1;
		private string vInfo2;
		private string vInfo3;
		private string vInfo4;
		private string vInfo5;
		private bool vChanged;
		private ListViewItem vLVI;
		private int vROffset;
		private RecentList vRList;
		private Caches vCaches;
		private CacheMap vCacheMap;
		private string vRecentListFileName;

		/// <summary>
		/// A new location has ID -1 and ROffset -1 until SetID and UpdateRecentList assign them;
		/// its bounds are left at their default values.
		/// </summary>
		public LocationX(string RecentListFileName, Caches Cs, CacheMap CM)
		{
			if (Locations.Authorized == false)
			{
				throw new SDSAuthorizedException();
			}
			vID = -1;
			vName = "";
			vType = Locations.Types.FromPoint;
			vChanged = false;
			vInfo1 = "";
			vInfo2 = "";
			vInfo3 = "";
			vInfo4 = "";
			vInfo5 = "";
			vROffset = -1;
			vRList = new RecentList();
			vCaches = Cs;
			vCacheMap = CM;
			vRecentListFileName = RecentListFileName;
			InitializeLVI();
		}

		/// <summary>
		/// IndexData uses the FileString layout with its first two bytes removed, so every offset
		/// here is two less than in FileString (the ID at 0 here, at 2 there).
		/// </summary>
		public LocationX(byte[] IndexData, string RecentListFileName, Caches Cs, CacheMap CM)
		{
			if (Locations.Authorized == false)
			{
				throw new SDSAuthorizedException();
			}
			byte NameLen;
			short PartLen;
			int Position;

			vID = BitConverter.ToInt32(IndexData, 0);
			vMin.X = BitConverter.ToDouble(IndexData, 4);
			vMin.Y = BitConverter.ToDouble(IndexData, 12);
			vMax.X = BitConverter.ToDouble(IndexData, 20);
			vMax.Y = BitConverter.ToDouble(IndexData, 28);
			vType = (Locations.Types)IndexData[36];
			// The recent list is not loaded here; vRList stays null until it is set or
			// ReadRecentList creates an empty one.
			vROffset = BitConverter.ToInt32(IndexData, 37);
			// The name length is a single byte, while each info string has a 2-byte length before
			// its text.
			NameLen = IndexData[41];
			vName = Encoding.ASCII.GetString(IndexData, 42, NameLen);
			Position = 42 + NameLen;
			PartLen = BitConverter.ToInt16(IndexData, Position);
			vInfo1 = Encoding.ASCII.GetString(IndexData, Position + 2, PartLen);
			Position += 2 + PartLen;
			PartLen = BitConverter.ToInt16(IndexData, Position);
			vInfo2 = Encoding.ASCII.GetString(IndexData, Position + 2, PartLen);
			Position += 2 + PartLen;
			PartLen = BitConverter.ToInt16(IndexData, Position);
			vInfo3 = Encoding.ASCII.GetString(IndexData, Position + 2, PartLen);
			Position += 2 + PartLen;
			PartLen = BitConverter.ToInt16(IndexData, Position);
			vInfo4 = Encoding.ASCII.GetString(IndexData, Position + 2, PartLen);
			Position += 2 + PartLen;
			PartLen = BitConverter.ToInt16(IndexData, Position);
			vInfo5 = Encoding.ASCII.GetString(IndexData, Position + 2, PartLen);
			vRecentListFileName = RecentListFileName;
			vCaches = Cs;
			vCacheMap = CM;
			vChanged = false;
			InitializeLVI();
		}
		public void SetID(int TheID)
		{
			vID = TheID;
		}
		public int ID
		{
			get
			{
				return vID;
			}
		}
		public string Name
		{
			get
			{
				return vName;
			}
			set
			{
				vName = value;
				// Only the name updates the list row right away; a new ID or cache count shows
				// after UpdateLVI.
				vLVI.SubItems[1].Text = vName;
			}
		}
		public double MinX
		{
			get
			{
				return vMin.X;
			}
			set
			{
				vMin.X = value;
			}
		}
		public double MinY
		{
			get
			{
				return vMin.Y;
			}
			set
			{
				vMin.Y = value;
			}
		}
		public double MaxX
		{
			get
			{
				return vMax.X;
			}
			set
			{
				vMax.X = value;
			}
		}
		public double MaxY
		{
			get
			{
				return vMax.Y;
			}
			set
			{
				vMax.Y = value;
			}
		}
		/// <summary>
		/// Depends only on whether an ID has been assigned: a negative ID means None, and anything
		/// else means Index.
		/// </summary>
		public Locations.LoadStatus Status
		{
			get
			{
				if (vID < 0)
				{
					return Locations.LoadStatus.None;
				}
				else
				{
					return Locations.LoadStatus.Index;
				}
			}
		}
		public Locations.Types Type
		{
			get
			{
				return vType;
			}
			set
			{
				vType = value;
			}
		}
		public bool Changed
		{
			get
			{
				return vChanged;
			}
			set
			{
				vChanged = value;
			}
		}
		public string Info1
		{
			get
			{
				return vInfo1;
			}
			set
			{
				vInfo1 = value;
			}
		}
		public string Info2
		{
			get
			{
				return vInfo2;
			}
			set
			{
				vInfo2 = value;
			}
		}
		public string Info3
		{
			get
			{
				return vInfo3;
			}
			set
			{
				vInfo3 = value;
			}
		}
		public string Info4
		{
			get
			{
				return vInfo4;
			}
			set
			{
				vInfo4 = value;
			}
		}
		public string Info5
		{
			get
			{
				return vInfo5;
			}
			set
			{
				vInfo5 = value;
			}
		}
		public ListViewItem LVI
		{
			get
			{
				return vLVI;
			}
		}
		internal int ROffset
		{
			get
			{
				return vROffset;
			}
			set
			{
				vROffset = value;
			}
		}
		public RecentList Recent
		{
			get
			{
				return vRList;
			}
			set
			{
				vRList = value;
			}
		}
		/// <summary>
		/// Size is 54 plus the text lengths: 2 (prefix) + 4 (ID) + 32 (four doubles) + 1 (type) + 4
		/// (ROffset) + 1 (name length) + 10 (five 2-byte lengths). For the name "Home" with empty
		/// info strings, that is 58 bytes with a prefix of 56. ASCII encoding writes one byte per
		/// character, so the lengths match the byte counts.
		/// </summary>
		public byte[] FileString
		{
			get
			{
				int Position;
				byte[] FS = new byte[54 + vName.Length + vInfo1.Length + vInfo2.Length + vInfo3.Length + vInfo4.Length + vInfo5.Length];

				// The prefix counts the bytes after itself; the vID write that follows overwrites
				// the bytes past the first two.
				BitConverter.GetBytes((short)FS.Length - 2).CopyTo(FS, 0);
				BitConverter.GetBytes(vID).CopyTo(FS, 2);
				BitConverter.GetBytes(vMin.X).CopyTo(FS, 6);
				BitConverter.GetBytes(vMin.Y).CopyTo(FS, 14);
				BitConverter.GetBytes(vMax.X).CopyTo(FS, 22);
				BitConverter.GetBytes(vMax.Y).CopyTo(FS, 30);
				FS[38] = (byte)vType;
				// The recent-list offset is part of this record, so an offset first assigned by
				// UpdateRecentList only lasts if this record is saved again afterwards.
				BitConverter.GetBytes(vROffset).CopyTo(FS, 39);
				FS[43] = (byte)vName.Length;
				Encoding.ASCII.GetBytes(vName).CopyTo(FS, 44);
				Position = 44 + vName.Length;
				BitConverter.GetBytes((short)vInfo1.Length).CopyTo(FS, Position);
				Encoding.ASCII.GetBytes(vInfo1).CopyTo(FS, Position + 2);
				Position += 2 + vInfo1.Length;
				BitConverter.GetBytes((short)vInfo2.Length).CopyTo(FS, Position);
				Encoding.ASCII.GetBytes(vInfo2).CopyTo(FS, Position + 2);
				Position += 2 + vInfo2.Length;
				BitConverter.GetBytes((short)vInfo3.Length).CopyTo(FS, Position);
				Encoding.ASCII.GetBytes(vInfo3).CopyTo(FS, Position + 2);
				Position += 2 + vInfo3.Length;
				BitConverter.GetBytes((short)vInfo4.Length).CopyTo(FS, Position);
				Encoding.ASCII.GetBytes(vInfo4).CopyTo(FS, Position + 2);
				Position += 2 + vInfo4.Length;
				BitConverter.GetBytes((short)vInfo5.Length).CopyTo(FS, Position);
				Encoding.ASCII.GetBytes(vInfo5).CopyTo(FS, Position + 2);
				Position += 2 + vInfo5.Length;
				return FS;
			}
		}
		/// <summary>
		/// Refreshes the display fields of each recent entry from the shared caches, and only for
		/// caches loaded at Cache or Detail level; other entries keep their old GCID and Name.
		/// </summary>
		public void ReadRecentList()
		{
			int i;
			CacheX TheCx;

			if (vRList == null)
			{
				vRList = new RecentList();
			}
			for (i = 0; i < vRList.Count; i++)
			{
				TheCx = vCaches[vRList[i].ID];
				if (TheCx != null)
				{
					if (TheCx.Status == Caches.LoadStatus.Cache || TheCx.Status == Caches.LoadStatus.Detail)
					{
						vRList[i].GCID = TheCx.Cache.CacheID;
						vRList[i].Name = TheCx.Cache.Name;
					}
				}
			}
		}
		/// <summary>
		/// Writes the 48-byte recent list over this location's slot, or appends it when ROffset is
		/// negative and records the new position. Because every list has the same size, an existing
		/// slot can always be rewritten in place.
		/// </summary>
		public void UpdateRecentList()
		{
			FileStream TheFStream = null;

			try
			{
				BinaryReader TheBReader;
				BinaryWriter TheBWriter;
				string TheFileType;
				int FileVersion;

				if (File.Exists(vRecentListFileName) == false)
				{
					CreateRecentFile();
				}
				TheFStream = sds.NewFile(vRecentListFileName, FileMode.Open, FileAccess.ReadWrite);
				TheBReader = new BinaryReader(TheFStream);
				TheBWriter = new BinaryWriter(TheFStream);

				// The header is checked against the same type text and version constants that
				// CreateRecentFile writes.
				TheFileType = Encoding.ASCII.GetString(TheBReader.ReadBytes(4), 0, 4);
				if (TheFileType != FileType)
				{
					throw new Exception(vRecentListFileName + " is not a Smache database file.");
				}
				FileVersion = TheBReader.ReadInt32();
				if (FileVersion != SDS.LocationX.FileVersion)
				{
					throw new Exception("Incompatible recentlist file version.");
				}
				if (vROffset < 0)
				{
					TheFStream.Seek(0, SeekOrigin.End);
					vROffset = (int)TheFStream.Position;
				}
				else
				{
					TheFStream.Seek(vROffset, SeekOrigin.Begin);
				}
				TheBWriter.Write(vRList.FileString);
				TheBWriter.Flush();
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error updating recentlist file.");
			}
			finally
			{
				new CloseFile(TheFStream);
			}
		}
		/// <summary>
		/// Overwrites any existing file with just the header.
		/// </summary>
		private void CreateRecentFile()
		{
			FileStream TheFStream = null;

			try
			{
				BinaryWriter TheBWriter;
				string TheFileName;

				TheFileName = vRecentListFileName;
				TheFStream = new FileStream(TheFileName, FileMode.Create);
				TheBWriter = new BinaryWriter(TheFStream);
				TheBWriter.Write(Encoding.ASCII.GetBytes(FileType));
				TheBWriter.Write(FileVersion);
				TheBWriter.Flush();
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error creating recentlist file.");
			}
			finally
			{
				try
				{
					TheFStream.Close();
				}
				catch { };
			}
		}
		/// <summary>
		/// Three columns: ID, name, and number of caches, shown as "-1" and blank until UpdateLVI
		/// fills them.
		/// </summary>
		private void InitializeLVI()
		{
			vLVI = new ListViewItem("-1");
			vLVI.SubItems.Add("");
			vLVI.SubItems.Add("");
		}
		public void UpdateLVI()
		{
			vLVI.Text = vID.ToString();
			vLVI.SubItems[1].Text = vName;
			// The cache count comes from the CacheMap tables and is 0 for a location with no
			// links.
			vLVI.SubItems[2].Text = vCacheMap.CountCachesByLocation(vID).ToString();
		}
		/// <summary>
		/// Builds a link from this location's current ID and adds it only when the pair is not
		/// already mapped. It returns the new link, whose IOffset is -1, so the caller can write it
		/// with UpdateIndex; if the pair exists it returns null.
		/// </summary>
		public CacheMapLink AddCache(int CacheID)
		{
			CacheMapLink TheLink;

			TheLink = new CacheMapLink(CacheID,ID);
			if (vCacheMap.Contains(TheLink) == false)
			{
				vCacheMap.Add(TheLink);
				return TheLink;
			}
			return null;
		}
		/// <summary>
		/// Removes the pairing from memory only; any removed link is discarded here, so its file
		/// record is not marked invalid by this call.
		/// </summary>
		public void RemoveCache(int CacheID)
		{
			vCacheMap.RemoveCacheFromLocation(CacheID,ID);
			return;
		}
		public CacheLoad GetAllCaches()
		{
			return GetAllCaches(false);
		}
		public CacheLoad GetAllCaches(bool WithDetail)
		{
			Hashtable Maps;
			ArrayList MapList;


			// An area with no links has no map table, and gives an empty list; the world (ID -1,
			// Total Caches) has no links and holds every cache.
			Maps = vCacheMap[ID];
			if (Maps != null)
			{
				// The keys are cache ID strings from the location's inner table.
				MapList = new ArrayList(Maps.Keys);
			}
			else if (ID == -1)
			{
				MapList = vCaches.CacheIDList;
			}
			else
			{
				MapList = new ArrayList();
			}
			return vCaches.GetCaches(MapList, WithDetail);
		}
		/// <summary>
		/// Replaces the recent list with an empty one in memory; the stored copy changes only if
		/// UpdateRecentList is called afterwards.
		/// </summary>
		public void Reduce()
		{
			vRList = new RecentList();
		}
		/// <summary>
		/// Latitude is compared against the Y bounds and longitude against the X bounds. The
		/// comparisons are strict, so a point exactly on an edge is outside.
		/// </summary>
		public static bool PointIsInLocation(LocationX Loc, double Lat, double Lon)
		{
			if (Lat < Loc.MaxY
				&& Lat > Loc.MinY
				&& Lon > Loc.MinX
				&& Lon < Loc.MaxX)
			{
				return true;
			}
			return false;
		}
		public bool ContainsPoint(double Lat, double Lon)
		{
			if (Lat < vMax.Y
				&& Lat > vMin.Y
				&& Lon > vMin.X
				&& Lon < vMax.X)
			{
				return true;
			}
			return false;
		}
	}
}
