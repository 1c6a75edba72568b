/*
 * Keeps the links between caches and locations in memory and in a binary index file. Each link is
 * stored three ways: under its "location:cache" ID, under its location ID (an inner table keyed by
 * cache ID), and under its cache ID (an inner table keyed by location ID). Add and Remove keep all
 * three in step, and the bulk removals go through Remove one link at a time. The file is an 8-byte
 * header (the type text and a version int) followed by 9-byte records. ReadIndexFile loads the
 * records into memory, and UpdateIndex and UpdateIndexes write link records back. A CacheMap must
 * be constructed before any CacheMapLink can be, because the constructor sets the static flag the
 * links check.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using STool;

namespace SDS
{
	/// <summary>
	/// All keys in the three tables are strings, built with ToString from the int IDs, so callers
	/// that look up a table directly must pass "17", not 17.
	/// </summary>
	public class CacheMap : IEnumerable
	{
		private const string FileType = "smch";
		private const int FileVersion = 1000;
		private Hashtable ByID;
		private Hashtable ByCacheID;
		private Hashtable ByMapID;
		private int vDeletedCount;
		/// <summary>
		/// Static, so once any CacheMap is built by an allowed caller, links can be created
		/// anywhere in the process.
		/// </summary>
		private static bool vAuthorized = false;
		private string vIndexFileName;

		public static bool Authorized
		{
			get
			{
				return vAuthorized;
			}
		}
		/// <summary>
		/// Compares the calling assembly's full name against four name prefixes, including the
		/// trailing comma. It throws SDSAuthorizedException rather than returning false, so it only
		/// ever returns true.
		/// </summary>
		private static bool Authorize(string AssemblyName)
		{
			if (AssemblyName.StartsWith("Smache,") == false
				&& AssemblyName.StartsWith("SDS,") == false
				&& AssemblyName.StartsWith("SExport,") == false
				&& AssemblyName.StartsWith("STool,") == false)
			{
				throw new SDSAuthorizedException();
			}
			return true;
		}

		public CacheMap(string IndFileName)
		{
			// GetCallingAssembly is read here, so the check applies to whoever calls this
			// constructor, not to this assembly.
			vAuthorized = Authorize(Assembly.GetCallingAssembly().FullName);
			ByID = new Hashtable();
			ByCacheID = new Hashtable();
			ByMapID = new Hashtable();
			// Only the file name is stored; nothing is read until ReadIndexFile is called.
			vIndexFileName = IndFileName;
			vDeletedCount = 0;
		}

		/// <summary>
		/// Enumerates CacheMapLink values, one for each link ID.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return ByID.Values.GetEnumerator();
		}
		public int Count
		{
			get
			{
				return ByID.Count;
			}
		}
		/// <summary>
		/// Takes a cache ID already in string form and returns that cache's live inner table, keyed
		/// by location ID, or null when the cache has no links.
		/// </summary>
		public Hashtable this[string CacheID]
		{
			get
			{
				return (Hashtable)ByCacheID[CacheID];
			}
		}
		/// <summary>
		/// Returns the location's live inner table, keyed by cache ID string, or null; changes made
		/// to it bypass the other two tables.
		/// </summary>
		public Hashtable this[int LocationID]
		{
			get
			{
				return (Hashtable)ByMapID[LocationID.ToString()];
			}
		}
		/// <summary>
		/// Returns a copy of the location's cache ID strings, so the caller may change it freely;
		/// an unknown location gives an empty list.
		/// </summary>
		public ArrayList CacheList(int LocationID)
		{
			Hashtable Map;

			try
			{
				Map = (Hashtable)ByMapID[LocationID.ToString()];
				if (Map != null)
				{
					return new ArrayList(Map.Keys);
				}
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error creating cache list.");
			}
			return new ArrayList();
		}

		public int CountLocationsByCache(int CacheID)
		{
			Hashtable Cache;

			// Inner tables are left in place after Remove empties them, so a cache whose links
			// were all removed one by one returns 0 here from an empty table.
			Cache = (Hashtable)ByCacheID[CacheID.ToString()];
			if (Cache == null)
			{
				return 0;
			}
			return Cache.Count;
		}
		public int CountCachesByLocation(int LocationID)
		{
			Hashtable Location;

			Location = (Hashtable)ByMapID[LocationID.ToString()];
			if (Location == null)
			{
				return 0;
			}
			return Location.Count;
		}
		/// <summary>
		/// A link whose ID is already present is not stored again under ByID, but its entries in
		/// both inner tables are overwritten with the new object.
		/// </summary>
		public void Add(CacheMapLink TheLink)
		{
			Hashtable Location;
			Hashtable Cache;

			try
			{
				if (ByID.ContainsKey(TheLink.ID) == false)
				{
					ByID.Add(TheLink.ID, TheLink);
				}
				Location = (Hashtable)ByMapID[TheLink.LocationID.ToString()];
				if (Location == null)
				{
					// A new inner table is stored back into the outer table on the next step, so
					// the first link for a location creates its table.
					Location = new Hashtable();
				}
				Location[TheLink.CacheID.ToString()] = TheLink;
				ByMapID[TheLink.LocationID.ToString()] = Location;

				Cache = (Hashtable)ByCacheID[TheLink.CacheID.ToString()];
				if (Cache == null)
				{
					Cache = new Hashtable();
				}
				Cache[TheLink.LocationID.ToString()] = TheLink;
				ByCacheID[TheLink.CacheID.ToString()] = Cache;
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error adding cache to location.");
			}
		}
		/// <summary>
		/// Marks the link invalid and drops it from all three tables, but writes nothing to the
		/// file. The caller must pass it to UpdateIndex so its record's flag byte becomes 0, and
		/// ReadIndexFile will then skip it.
		/// </summary>
		public void Remove(CacheMapLink TheLink)
		{
			Hashtable Location;
			Hashtable Cache;

			try
			{
				// The count is raised on every call, even when the link was not in the tables.
				vDeletedCount++;
				TheLink.Valid = 0;
				if (ByID.ContainsKey(TheLink.ID))
				{
					ByID.Remove(TheLink.ID);
				}
				if (ByMapID.ContainsKey(TheLink.LocationID.ToString()))
				{
					Location = (Hashtable)ByMapID[TheLink.LocationID.ToString()];
					if (Location.ContainsKey(TheLink.CacheID.ToString()))
					{
						Location.Remove(TheLink.CacheID.ToString());
					}
				}
				if (ByCacheID.ContainsKey(TheLink.CacheID.ToString()))
				{
					Cache = (Hashtable)ByCacheID[TheLink.CacheID.ToString()];
					if (Cache.ContainsKey(TheLink.LocationID.ToString()))
					{
						Cache.Remove(TheLink.LocationID.ToString());
					}
				}
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error removing cache from location.");
			}
		}
		/// <summary>
		/// Returns a copy of the cache's table taken before removal, keyed by location ID, so
		/// callers can still see and persist the removed links; an unknown cache gives an empty
		/// table.
		/// </summary>
		public Hashtable RemoveCache(int CacheID)
		{
			Hashtable Caches;
			Hashtable RCache;

			Caches = (Hashtable)ByCacheID[CacheID.ToString()];
			if (Caches != null)
			{
				ArrayList CacheList;
				RCache = (Hashtable)Caches.Clone();
				// The values are copied first because Remove deletes from this same table, and
				// changing a Hashtable during foreach over it throws.
				CacheList = new ArrayList(Caches.Values);
				foreach (CacheMapLink TheLink in CacheList)
				{
					Remove(TheLink);
				}
				// The emptied outer entry is dropped here; the locations' inner tables keep their
				// other links.
				ByCacheID.Remove(CacheID.ToString());
				return RCache;
			}
			return new Hashtable();
		}
		/// <summary>
		/// Works like RemoveCache, but from the location side, and returns the links that were
		/// keyed by cache ID.
		/// </summary>
		public Hashtable RemoveLocation(int LocationID)
		{
			Hashtable Locations;
			Hashtable RLocation;

			Locations = (Hashtable)ByMapID[LocationID.ToString()];
			if (Locations != null)
			{
				ArrayList LocationList;
				RLocation = (Hashtable)Locations.Clone();
				LocationList = new ArrayList(Locations.Values);
				foreach (CacheMapLink TheLink in LocationList)
				{
					Remove(TheLink);
				}
				ByMapID.Remove(LocationID.ToString());
				return RLocation;
			}
			return new Hashtable();
		}
		/// <summary>
		/// Returns the removed link so the caller can write its invalid record, or null when the
		/// cache or that pairing does not exist.
		/// </summary>
		public CacheMapLink RemoveCacheFromLocation(int CacheID, int LocationID)
		{
			Hashtable TheCache;
			CacheMapLink TheLink;

			TheCache = (Hashtable)ByCacheID[CacheID.ToString()];
			if (TheCache != null)
			{
				TheLink = (CacheMapLink)TheCache[LocationID.ToString()];
				if (TheLink != null)
				{
					Remove(TheLink);
				}
				return TheLink;
			}
			return null;
		}
		/// <summary>
		/// The first test matches only this same object, because CacheMapLink does not override
		/// Equals. The pair lookup then also counts a new link with the same cache and location as
		/// present, which AddCache in LocationX relies on.
		/// </summary>
		public bool Contains(CacheMapLink TheLink)
		{
			Hashtable TheCache;

			if (ByID.ContainsValue(TheLink))
			{
				return true;
			}
			TheCache = (Hashtable)ByCacheID[TheLink.CacheID.ToString()];
			if (TheCache != null)
			{
				if (TheCache.ContainsKey(TheLink.LocationID.ToString()))
				{
					return true;
				}
			}
			return false;
		}
		public ArrayList List
		{
			get
			{
				return new ArrayList(ByID.Values);
			}
		}
		/// <summary>
		/// With ThrowOnFileNotFound false, a missing file is first created with only a header, so
		/// the read that follows finds no records.
		/// </summary>
		public void ReadIndexFile(bool ThrowOnFileNotFound)
		{
			FileStream TheFStream = null;

			BinaryReader TheBReader;
			int FileVersion;
			int EndPos;
			long FileLen;
			byte HasData;
			string TheFileType;
			Stat Status = null;
			int IndexLen = CacheMapLink.IndexLength;

			try
			{
				if (File.Exists(vIndexFileName) == false)
				{
					if (ThrowOnFileNotFound)
					{
						throw new Exception("File not found: " + vIndexFileName);
					}
					CreateIndexFile();
				}
				TheFStream = sds.NewFile(vIndexFileName, FileMode.Open);
				TheBReader = new BinaryReader(TheFStream);
				// FileLen is the last position at which a whole record can start. For a 26-byte
				// file (header plus two records) it is 18: records are read at 8 and 17, and then
				// 26 > 18 ends the loop.
				FileLen = TheFStream.Length - IndexLen;
				TheFileType = Encoding.ASCII.GetString(TheBReader.ReadBytes(4), 0, 4);
				if (TheFileType != FileType)
				{
					throw new Exception(vIndexFileName + " is not a Smache database file.");
				}
				FileVersion = TheBReader.ReadInt32();
				if (FileVersion != CacheMap.FileVersion)
				{
					throw new Exception("Incompatible cachemap index file version.");
				}
				Status = new Stat("Reading cache-map link index...", (int)FileLen);
				// Records start right after the 4 type bytes and the 4-byte version.
				EndPos = 8;
				while (EndPos <= FileLen)
				{
					HasData = TheBReader.ReadByte();
					if (HasData == 1)
					{
						// EndPos is the position of the record's flag byte, so a later UpdateIndex
						// rewrites the flag together with the IDs.
						Add(new CacheMapLink(TheBReader.ReadBytes(IndexLen), EndPos));
					}
					else
					{
						// Invalid records are skipped but still advance the position, so each file
						// offset stays fixed.
						TheBReader.ReadBytes(IndexLen);
					}
					EndPos += IndexLen + 1;
					// A true result from SetProgressValue cancels the load. ProgressException
					// passes out unwrapped, while every other error is wrapped in SDSException.
					if (Status.SetProgressValue(EndPos))
					{
						throw new ProgressException();
					}
				}
			}
			catch (ProgressException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error reading cachemap index file.");
			}
			finally
			{
				try
				{
					// Status is still null if the failure came before the header was checked; the
					// empty catch absorbs that.
					Status.Close();
				}
				catch { };
				new CloseFile(TheFStream);
			}
		}
		/// <summary>
		/// Overwrites any existing file with just the 8-byte header.
		/// </summary>
		private void CreateIndexFile()
		{
			FileStream TheFStream = null;

			try
			{
				BinaryWriter TheBWriter;
				string FileName;

				FileName = vIndexFileName;
				TheFStream = sds.NewFile(FileName, FileMode.Create);
				TheBWriter = new BinaryWriter(TheFStream);
				TheBWriter.Write(Encoding.ASCII.GetBytes(FileType));
				TheBWriter.Write(FileVersion);
				TheBWriter.Flush();
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error creating cachemap index file.");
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
		public void UpdateIndex(CacheMapLink TheLink)
		{
			FileStream TheFStream = null;

			try
			{
				BinaryReader TheBReader;
				BinaryWriter TheBWriter;
				string TheFileType;
				int FileVersion;

				if (File.Exists(vIndexFileName) == false)
				{
					CreateIndexFile();
				}
				// The header is checked before any write, so a file of another type or version is
				// never changed.
				TheFStream = sds.NewFile(vIndexFileName, FileMode.Open, FileAccess.ReadWrite);
				TheBReader = new BinaryReader(TheFStream);
				TheBWriter = new BinaryWriter(TheFStream);

				TheFileType = Encoding.ASCII.GetString(TheBReader.ReadBytes(4), 0, 4);
				if (TheFileType != FileType)
				{
					throw new Exception(vIndexFileName + " is not a Smache database file.");
				}
				FileVersion = TheBReader.ReadInt32();
				if (FileVersion != CacheMap.FileVersion)
				{
					throw new Exception("Incompatible cachemap index file version.");
				}
				// A negative offset means the link has no record yet: it is appended, and the
				// offset is kept so later updates overwrite that record in place.
				if (TheLink.IOffset < 0)
				{
					TheFStream.Seek(0, SeekOrigin.End);
					TheLink.IOffset = (int)TheFStream.Position;
				}
				else
				{
					TheFStream.Seek(TheLink.IOffset, SeekOrigin.Begin);
				}
				// Writes 9 bytes, in the same layout ReadIndexFile expects.
				TheBWriter.Write(TheLink.FileString);
				TheBWriter.Flush();
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error updating cachemap index.");
			}
			finally
			{
				new CloseFile(TheFStream);
			}
		}
		/// <summary>
		/// Same as UpdateIndex for many links, with one open file and one flush; Status, if given,
		/// is advanced by Increment for each link.
		/// </summary>
		public void UpdateIndexes(ArrayList LinkList, Stat Status, double Increment)
		{
			FileStream TheFStream = null;

			try
			{
				BinaryReader TheBReader;
				BinaryWriter TheBWriter;
				string TheFileType;
				int FileVersion;

				if (File.Exists(vIndexFileName) == false)
				{
					CreateIndexFile();
				}
				// The file is still created even when there is nothing to write.
				if (LinkList.Count == 0)
				{
					return;
				}
				TheFStream = sds.NewFile(vIndexFileName, FileMode.Open, FileAccess.ReadWrite);
				TheBReader = new BinaryReader(TheFStream);
				TheBWriter = new BinaryWriter(TheFStream);

				TheFileType = Encoding.ASCII.GetString(TheBReader.ReadBytes(4), 0, 4);
				if (TheFileType != FileType)
				{
					throw new Exception(vIndexFileName + " is not a Smache database file.");
				}
				FileVersion = TheBReader.ReadInt32();
				if (FileVersion != CacheMap.FileVersion)
				{
					throw new Exception("Incompatible cachemap index file version.");
				}
				foreach (CacheMapLink TheLink in LinkList)
				{
					if (TheLink.IOffset < 0)
					{
						TheFStream.Seek(0, SeekOrigin.End);
						TheLink.IOffset = (int)TheFStream.Position;
					}
					else
					{
						TheFStream.Seek(TheLink.IOffset, SeekOrigin.Begin);
					}
					TheBWriter.Write(TheLink.FileString);
					if (Status != null)
					{
						Status.Increment(Increment);
					}
				}
				TheBWriter.Flush();
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error updating cachemap indexes.");
			}
			finally
			{
				new CloseFile(TheFStream);
			}
		}
	}
	/// <summary>
	/// One cache-to-location pairing. IOffset is the position of its record in the index file, or
	/// -1 before the record is first written.
	/// </summary>
	public class CacheMapLink
	{
		public const int IndexLength = 8;
		private int vCacheID;
		private int vMapID;
		private int vIOffset;
		private byte vValid;

		public CacheMapLink(int TheCacheID, int TheLocationID)
		{
			// Throws until some CacheMap constructor has set the static flag.
			if (CacheMap.Authorized == false)
			{
				throw new SDSAuthorizedException();
			}
			vValid = 1;
			vCacheID = TheCacheID;
			vMapID = TheLocationID;
			vIOffset = -1;
		}

		/// <summary>
		/// FileData holds the 8 bytes that follow a record's flag byte, with the cache ID first and
		/// the location ID second; IndexOffset is the position of the flag byte.
		/// </summary>
		public CacheMapLink(byte[] FileData, int IndexOffset)
		{
			if (CacheMap.Authorized == false)
			{
				throw new SDSAuthorizedException();
			}
			vValid = 1;
			vIOffset = IndexOffset;
			vCacheID = BitConverter.ToInt32(FileData, 0);
			vMapID = BitConverter.ToInt32(FileData, 4);
		}

		/// <summary>
		/// The area ID and cache ID joined as text with a ':' between them, so each pair gives its
		/// own string: area 1 with cache 23 gives "1:23", area 12 with cache 3 gives "12:3".
		/// </summary>
		public string ID
		{
			get
			{
				return vMapID.ToString() + ":" + vCacheID.ToString();
			}
		}
		public int CacheID
		{
			get
			{
				return vCacheID;
			}
		}
		public int LocationID
		{
			get
			{
				return vMapID;
			}
		}
		public int IOffset
		{
			get
			{
				return vIOffset;
			}
			set
			{
				vIOffset = value;
			}
		}
		/// <summary>
		/// Write-only; Remove sets it to 0, and the value only reaches the file through FileString.
		/// </summary>
		public byte Valid
		{
			set
			{
				vValid = value;
			}
		}
		/// <summary>
		/// Builds the 9-byte record: the flag at byte 0, the cache ID at bytes 1–4 and the location
		/// ID at bytes 5–8, in machine byte order through BitConverter.
		/// </summary>
		public byte[] FileString
		{
			get
			{
				byte[] FS = new byte[IndexLength + 1];

				FS[0] = vValid;
				BitConverter.GetBytes(vCacheID).CopyTo(FS, 1);
				BitConverter.GetBytes(vMapID).CopyTo(FS, 5);
				return FS;
			}
		}
	}
}
