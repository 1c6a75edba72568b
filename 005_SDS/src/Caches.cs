using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections;
using STool;

namespace SDS
{
	/// <summary>
	/// Collection of all CacheX files.
	/// </summary>
	public class Caches: IEnumerable
	{
		// File type marker written at the start of each file
		private const string FileType = "smch";
		/// <summary>
		/// Version of the cache index, record and detail files.
		/// </summary>
		public const int FileVersion = 1000;
		private const string SerializedName = "Caches.ser";

		// Cache index keyed by ID as string
		private Hashtable ByID;
		// Highest ID in use
		private int vCurID;
		private string vIndexFileName;
		private string vRecordFileName;
		private string vDetailFileName;
		private Logs vLs;
		private Bugs vBs;
		private Visits vVs;
		private CacheWaypoints vCWs;

		/// <summary>
		/// Load status of a cache.
		/// 
		/// None: only the id and offsets are known
		/// Index: all index information available in the cache
		/// Cache: all main information from cache description available in Cache_
		/// Detail: all detail information from cache available in Detail_
		/// </summary>
		public enum LoadStatus: byte {None = 0, Index = 1, Cache = 2, Detail = 3}

		// Is this library authorized to use SDS.dll?
		private static bool vAuthorized = false;
		/// <summary>
		/// True if Smache Database Support Library is authorized
		/// for use in your calling assembly.
		/// 
		/// The name of the calling assembly must be Smache, SDS,
		/// SExport or STool.
		/// </summary>
		public static bool Authorized
		{
			get {return vAuthorized;}
		}
		// If calling assembly name is not one of the allowed names, throw SDSAuthorizedException.
		private static bool Authorize(string AssemblyName)
		{
			// FullName has the form "Name, Version=...", so matching the trailing comma accepts
			// only these exact assembly names and not longer names that share the prefix.
			if (!AssemblyName.StartsWith("Smache,") && 
				!AssemblyName.StartsWith("SDS,") && 
				!AssemblyName.StartsWith("SExport,") && 
				!AssemblyName.StartsWith("STool,"))
				throw new SDSAuthorizedException();
			return true;
		}
		/// <summary>
		/// Constructor for Caches. Initializes Caches index 
		/// and sets pointers to Logs, Bugs, and Visits objects, and
		/// Caches, CacheRawds, and Detail files to use.
		/// </summary>
		/// <param name="RecFileName">CacheX record file</param>
		/// <param name="DetFileName">Detail record file</param>
		/// <param name="IndFileName">CacheX index file</param>
		/// <param name="Ls">Logs</param>
		/// <param name="Bs">Bugs</param>
		/// <param name="Vs">Visits</param>
		/// <param name="CWs">Custom Waypoints</param>
		public Caches(string RecFileName, string DetFileName, string IndFileName, Logs Ls, Bugs Bs, Visits Vs, CacheWaypoints CWs)
		{
			// The flag is static, so once any Caches is built from an allowed assembly, every
			// later CacheX constructor is permitted.
			vAuthorized = Authorize(Assembly.GetCallingAssembly().FullName);

			ByID = new Hashtable();

			vCurID = 0;

			vIndexFileName = IndFileName;
			vRecordFileName = RecFileName;
			vDetailFileName = DetFileName;

			vLs = Ls;
			vBs = Bs;
			vVs = Vs;
			vCWs = CWs;
		}
		/// <summary>
		/// Get enumerator of caches in cache index.
		/// </summary>
		/// <returns>Enumerator of caches.</returns>
		public IEnumerator GetEnumerator()
		{
			return ByID.Values.GetEnumerator();
		}
		/// <summary>
		/// Get number of caches in cache index.
		/// </summary>
		public int Count 
		{
			get {return ByID.Count;}
		}
		/// <summary>
		/// Get latest cache with ID
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public CacheX this[int ID] 
		{
			// Hashtable returns null for a missing key, so an unknown ID yields null rather than
			// an exception.
			get {return (CacheX)ByID[ID.ToString()];}
		}
		/// <summary>
		/// Calculate the next available ID. This method assumes that this
		/// wil not get called again until after Add has been performed.
		/// </summary>
		/// <returns></returns>
		public int NextID()
		{
			// Only increments a counter; nothing is reserved, so two calls before Add produce
			// distinct IDs that no index entry holds yet.
			vCurID += 1;
			return vCurID;
		}
		/// <summary>
		/// Add TheCache to the cache index
		/// </summary>
		/// <param name="TheCache"></param>
		public void Add(CacheX TheCache)
		{
			try
			{
				if (TheCache.ID < 0) 
					throw new Exception("Cache does not have a valid ID.");
				// Keeps vCurID at the highest ID ever added, so NextID never hands out an ID
				// already loaded from the index. Only negative IDs are rejected, so 0 is accepted.
				vCurID = Math.Max(vCurID, TheCache.ID);
				TheCache.Valid = 1;
				// Keys are the ID as a string, and every lookup must use ID.ToString() to match.
				// Adding an existing ID replaces the entry.
				ByID[TheCache.ID.ToString()] = TheCache;
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error adding cache to index.");
			}
		}
		/// <summary>
		/// Remove TheCache from the cache index
		/// </summary>
		/// <param name="TheCache"></param>
		public void Remove(CacheX TheCache) 
		{
			try
			{
				// The flag is cleared even when the ID is not in the index, so the object will
				// write an invalid index entry if it is saved later.
				TheCache.Valid = 0;
				if (ByID.ContainsKey(TheCache.ID.ToString()))
					ByID.Remove(TheCache.ID.ToString());
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error removing cache from index.");
			}
		}
		/// <summary>
		/// Remove cache with ID from index. 
		/// </summary>
		/// <param name="ID"></param>
		public void Remove(int ID)
		{
			CacheX TheCache = (CacheX)ByID[ID.ToString()];
			Remove(TheCache);
		}
		/// <summary>
		/// Replace OldCache with NewCache in cache index. 
		/// 
		/// This is intended to be an update method for the cache index to 
		/// correspond with the record file. To update the CacheX file it is
		/// still necessary to ReadFiles.
		/// </summary>
		/// <param name="OldCache"></param>
		/// <param name="NewCache"></param>
		public void Replace(CacheX OldCache, CacheX NewCache)
		{
			try
			{
				// An ID mismatch throws. A matching ID that is not in the index is silently
				// ignored, so Replace never adds a cache.
				if (OldCache.ID != NewCache.ID) 
					throw new Exception("Caches must have same ID on replace.");
				if (ByID.ContainsKey(OldCache.ID.ToString()))
					ByID[OldCache.ID.ToString()] = NewCache;
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error replacing cache.");
			}
		}
		/// <summary>
		/// Check for cache with ID in index.
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public bool Contains(int ID) 
		{
			return ByID.ContainsKey(ID.ToString());
		}
		/// <summary>
		/// Check for rawd TheCache in index.
		/// </summary>
		/// <param name="TheCache"></param>
		/// <returns></returns>
		public bool Contains(CacheX TheCache) 
		{
			// Matches by object reference, not by ID, so a different CacheX with the same ID is
			// not found.
			return ByID.ContainsValue(TheCache);
		}
		/// <summary>
		/// Get ArrayList of CacheIDs in index.
		/// </summary>
		public ArrayList CacheIDList
		{
			get { return new ArrayList(ByID.Keys); }
		}
		/// <summary>
		/// Get ArrayList of cache references in index.
		/// </summary>
		public ArrayList List
		{
			get { return new ArrayList(ByID.Values); }
		}
		/// <summary>
		/// Get reference to cache with given ID. If WithDetail is
		/// specified, then the detail is also read from file.
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="WithDetail"></param>
		/// <returns></returns>
		public CacheX GetCache(int ID, bool WithDetail)
		{
			CacheX TheCache = null;
			try
			{
				TheCache = (CacheX)ByID[ID.ToString()];
				// Reads the record and its related data only when the ID exists; an unknown ID
				// returns null without touching any file.
				if (TheCache != null) ReadRecord(TheCache, WithDetail);
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error getting cache.");
			}
			return TheCache;
		}
		/// <summary>
		/// Get Caches for a CacheList. The list is an ArrayList of CacheX
		/// objects or of CacheIDs. Caches will be returned in a CacheLoad
		/// keyed by the CacheID as a string.
		/// </summary>
		/// <param name="CacheList"></param>
		/// <returns></returns>
		public CacheLoad GetCaches(ArrayList CacheList)
		{
			return GetCaches(CacheList, false);
		}
		/// <summary>
		/// Get Caches for a CacheList and their detail info if available. 
		/// The list is an ArrayList of CacheX objects or of CacheIDs.
		/// 
		/// Caches are returned in a CacheLoad keyed by the CacheID as string.
		/// </summary>
		/// <param name="CacheList"></param>
		/// <param name="WithDetail"></param>
		/// <returns></returns>
		public CacheLoad GetCaches(ArrayList CacheList, bool WithDetail)
		{
			CacheLoad cl = new CacheLoad();
			ArrayList cs = new ArrayList();
			Hashtable h = new Hashtable();
			
			Stat s = null;
			try
			{
				if (CacheList.Count > 0) 
				{
					// Progress counts three steps per cache: record read, visit pass and detail
					// read. Without detail only two thirds of the total is reached before Close.
					s = new Stat("Loading caches...", CacheList.Count * 3);
					object o = CacheList[0];
					// The type of the first element decides how the whole list is read. A list
					// mixing CacheX objects and IDs fails on the cast and surfaces as an
					// SDSException.
					if (o is CacheX) 
					{
						foreach (CacheX c in CacheList) cs.Add(c);
					} else
					{
						foreach (object oo in CacheList) 
						{
							CacheX c = (CacheX)ByID[oo.ToString()];
							// IDs that are not in the index are dropped silently, so the result
							// may hold fewer caches than requested.
							if (c != null) cs.Add(c);
						}
					}
				}
				
				if (cs.Count > 0) ReadRecords(cs, WithDetail, s);
				
				foreach (CacheX c in cs)
				{
					// Ignored takes precedence: an ignored cache goes to Ignored even when it is
					// also unavailable.
					if (c.Cache.Ignored) 
					{
						cl.Ignored.Add(c.ID.ToString(), c);
					} else if (!c.Cache.Available) 
					{
						cl.Unavailable.Add(c.ID.ToString(), c);
					} else 
					{
						cl.Loaded.Add(c.ID.ToString(), c);
					}
				}
			}
			catch (ProgressException) 
			{
				// A cancel returns an empty CacheLoad instead of a partial one, so callers never
				// see a half-sorted load.
				cl = new CacheLoad();
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error getting caches.");
			}
			finally 
			{
				try {s.Close();} catch {}
			}
			return cl;
		}
		/// <summary>
		/// Reduce cached caches in memory. The list is an ArrayList of
		/// CacheX objects or of CacheIDs.
		/// </summary>
		/// <param name="CacheList"></param>
		/// <returns></returns>
		public void Reduce(ArrayList CacheList)
		{
			try 
			{
				if (CacheList.Count > 0)
				{
					object o = CacheList[0];
					// The same rule as GetCaches applies: the first element fixes whether the list
					// holds CacheX objects or IDs.
					if (o is CacheX) 
					{
						foreach (CacheX c in CacheList) c.Reduce();
					} else 
					{
						foreach (object oo in CacheList) 
						{
							CacheX c = (CacheX)ByID[oo.ToString()];
							if (c != null) c.Reduce();
						}
					}
				}
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error reducing caches.");
			}
		}
		/// <summary>
		/// Read index file. If ThrowOnFileNotFound is false,than all three 
		/// files will be created if missing.
		/// </summary>
		/// <param name="ThrowOnFileNotFound"></param>
		public void ReadIndexFile(bool ThrowOnFileNotFound)
		{
			FileStream stm = null;
			BinaryReader br;
			int v, rl, oldpos;
			long fl;
			byte valid;
			string str;
			Stat s = null;

			try 
			{
				// See if index file exists
				if (!File.Exists(vIndexFileName)) 
				{
					if (ThrowOnFileNotFound) 
						throw new Exception("File not found: " + vIndexFileName);
					CreateIndexFile();
					// A missing index means a fresh database, so the record and detail files are
					// created only if absent, which keeps existing record and detail data.
					if (!File.Exists(vRecordFileName)) CreateRecordFile();
					if (!File.Exists(vDetailFileName)) CreateDetailFile();
				}
				// Every file starts with an 8-byte header: the 4 ASCII bytes of FileType followed
				// by the Int32 FileVersion.
				stm = sds.NewFile(vIndexFileName, FileMode.Open);
				br = new BinaryReader(stm);

				// Each index entry is 1 valid byte followed by IndexLength bytes, so entries are
				// 97 bytes apart.
				rl = CacheX.IndexLength;
				// Offsets of the CacheX objects start at 8.			
				fl = stm.Length - rl;	
				s = new Stat("Reading cache index...", (int)fl);
				
				// Check file type and version
				str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new SDSException(vIndexFileName + 
						" is not a Smache database file.");
				v = br.ReadInt32();
				if (v != FileVersion) 
					throw new SDSException("Incompatible cache index " +
						"file version.");
				
				oldpos = 8;
				while (oldpos <= fl) 
				{
					// Entries whose valid byte is not 1 are skipped but still consumed, so the
					// offsets of later entries stay in step.
					valid = br.ReadByte();
					if (valid == 1) 
					{
						// oldpos is the entry's position in the index file, passed along so the
						// entry can later be rewritten in place.
						Add(new CacheX(br.ReadBytes(rl), oldpos));
					} else br.ReadBytes(rl);
					oldpos += rl + 1;
					// A true result from SetProgressValue means the user cancelled, and that ends
					// the read.
					if (s.SetProgressValue(oldpos)) throw new ProgressException();
				}
			}
			catch (ProgressException) 
			{
				throw;
			}
			catch (SDSException) 
			{
				throw;
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error reading cache index file.");
			}
			finally 
			{
				try {if (s != null) s.Close();} catch {}
				new CloseFile(stm);
			}
		}
		/// <summary>
		/// This does not check Valid flag. Should check Valid flag 
		/// before calling ReadRecord.
		/// </summary>
		/// <param name="TheCache"></param>
		/// <param name="WithDetail"></param>
		private void ReadRecord(CacheX TheCache, bool WithDetail)
		{
			FileStream stm = null;
			try 
			{
				if (!File.Exists(vRecordFileName)) 
					throw new Exception("File not found: " + vRecordFileName);
				stm = sds.NewFile(vRecordFileName, FileMode.Open);
				BinaryReader br = new BinaryReader(stm);
				
				// Check file type and version
				string str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new Exception(vRecordFileName + 
						" is not a Smache database file.");
				int v = br.ReadInt32();
				if (v != FileVersion) 
					throw new Exception("Incompatible cache record file version.");
	
				// Only caches without a loaded Cache_ are read, so data already in memory,
				// possibly modified, is not overwritten from disk.
				if (TheCache.Status == Caches.LoadStatus.Index || TheCache.Status == Caches.LoadStatus.None) 
				{
					// Go to offset position in file and read new object
					stm.Seek(TheCache.Offset, SeekOrigin.Begin);
					// Records are stored as an Int16 length followed by that many bytes, so one
					// record can hold at most 32767 bytes.
					Int16 rl = br.ReadInt16();
					// The new object is not kept here; it is constructed only for its effect on
					// TheCache.
					new Cache_(TheCache, br.ReadBytes(rl));
				}

				if (WithDetail) ReadDetail(TheCache);

				// Get visits
				ArrayList vl, rvl;
				Hashtable hvl = vVs[TheCache.ID.ToString()];
				if (hvl != null) 
				{
					vl = new ArrayList(hvl.Values);
					// At least some VisitIDs are not loaded, so will want to reduce
					rvl = new ArrayList();
					foreach (VisitX v1 in vl)
					{
						if (v1.Status != Visits.LoadStatus.Visit) rvl.Add(v1);
					}
					vVs.GetVisits(vl);
					TheCache.Cache.UpdateAbrevVisits(vl);
					if (WithDetail) 
					{
						TheCache.Cache.Detail.LoadVisits(vl);
					} else
					{
						vVs.ReduceVisits(rvl);
					}
				}

				// HasBugs is set even without detail, so list views can show it without loading
				// the bugs.
				TheCache.Cache.HasBugs = vBs.Contains(TheCache.ID.ToString());
				
				// Get logs, bugs, waypoints
				if (WithDetail)
				{
					hvl = vLs[TheCache.ID.ToString()];
					if (hvl != null) 
					{
						vl = new ArrayList(hvl.Values);
						vLs.GetLogs(vl);
						TheCache.Cache.Detail.LoadLogs(vl);
					}
					hvl = vBs[TheCache.ID.ToString()];
					if (hvl != null)
					{
						vl = new ArrayList(hvl.Values);
						vBs.GetBugs(vl);
						TheCache.Cache.Detail.LoadBugs(vl);
					}
					// Waypoints are keyed by the Cache_ CacheID, unlike visits, logs and bugs,
					// which use the numeric ID as a string.
					hvl = vCWs[TheCache.Cache.CacheID];
					if (hvl != null) 
					{
						vl = new ArrayList(hvl.Values);
						vCWs.GetCacheWaypoints(vl);
						TheCache.Cache.Detail.LoadWaypoints(vl);
					}
				}
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error reading cache record.");
			}
			finally 
			{
				new CloseFile(stm);
			}
		}
		/// <summary>
		/// Read detail string for TheCache; 
		/// </summary>
		/// <param name="TheCache"></param>
		private void ReadDetail(CacheX TheCache)
		{
			FileStream stm = null;
			try 
			{
				if (!File.Exists(vDetailFileName)) 
					throw new Exception("File not found: " + vDetailFileName);
				stm = sds.NewFile(vDetailFileName, FileMode.Open);
				BinaryReader br = new BinaryReader(stm);
				
				// Check file type and version
				string str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new Exception(vDetailFileName + 
						" is not a Smache database file.");
				int v = br.ReadInt32();
				if (v != FileVersion) 
					throw new Exception("Incompatible cache detail file version.");
	
				// A cache already at Detail status keeps its in-memory detail, and no file read
				// happens for it.
				if (TheCache.Status != Caches.LoadStatus.Detail) 
				{
					// Go to offset position in file and read new object
					stm.Seek(TheCache.Cache.DetailOffset, SeekOrigin.Begin);
					Int16 rl = br.ReadInt16();
					new Detail_(TheCache.Cache, br.ReadBytes(rl));
				}
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error reading cache detail.");
			}
			finally 
			{
				new CloseFile(stm);
			}
		}
		/// <summary>
		/// Read records in CacheList from record file. This does not
		/// check the Valid flag. Checking the Valid flag should be performed
		/// before calling ReadRecords.
		/// </summary>
		/// <param name="CacheList"></param>
		/// <param name="WithDetail"></param>
		/// <param name="Status"></param>
		private void ReadRecords(ArrayList CacheList, bool WithDetail, Stat Status)
		{
			FileStream stm = null;
			try 
			{
				if (!File.Exists(vRecordFileName)) 
					throw new Exception("File not found: " + vRecordFileName);
				stm = sds.NewFile(vRecordFileName, FileMode.Open);
				BinaryReader br = new BinaryReader(stm);
				
				// Check file type and version
				string str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new Exception(vRecordFileName + 
						" is not a Smache database file.");
				int v = br.ReadInt32();
				if (v != FileVersion) 
					throw new Exception("Incompatible cache record file version.");
				
				// One open of the record file serves the whole list, avoiding a reopen for each
				// cache.
				foreach (CacheX c in CacheList) 
				{
					if (c.Status == Caches.LoadStatus.Index || c.Status == Caches.LoadStatus.None) 
					{
						// Go to offset position in file and read new object
						stm.Seek(c.Offset, SeekOrigin.Begin);
						Int16 rl = br.ReadInt16();
						new Cache_(c, br.ReadBytes(rl));
					}
					// Increment returns true on cancel. The ProgressException is rethrown
					// unwrapped so GetCaches can treat it as a cancel and not as an error.
					if (Status.Increment(1)) throw new ProgressException();
				}

				if (WithDetail) ReadDetails(CacheList, Status);
				
				// Get all visits
				ArrayList vl = new ArrayList();
				foreach (CacheX c in CacheList)
				{
					Hashtable hvl = vVs[c.ID.ToString()];
					if (hvl != null)
						vl.AddRange(vVs[c.ID.ToString()].Values);
				}

				vVs.GetVisits(vl);
				
				foreach (CacheX c in CacheList) 
				{
					Hashtable hvl = vVs[c.ID.ToString()];
					if (hvl != null)
					{
						c.Cache.UpdateAbrevVisits(new ArrayList(hvl.Values));
						if (WithDetail) 
						{
							c.Cache.Detail.LoadVisits(new ArrayList(hvl.Values));
						}
					}
					c.Cache.HasBugs = vBs.Contains(c.ID.ToString());
					if (Status.Increment(1)) throw new ProgressException();
				}

				// Without detail, every gathered visit is reduced again, including any that were
				// fully loaded before the call.
				if (!WithDetail) vVs.ReduceVisits(vl);
			}
			catch (ProgressException) 
			{
				throw;
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error reading cache records.");
			}
			finally 
			{
				new CloseFile(stm);
			}
		}
		/// <summary>
		/// Read detail for CacheList from details file. This does not
		/// check the Valid flag. Checking the Valid flag should be performed
		/// before calling ReadDetails.
		/// </summary>
		/// <param name="CacheList"></param>
		/// <param name="Status"></param>
		private void ReadDetails(ArrayList CacheList, Stat Status)
		{
			FileStream stm = null;
			try 
			{
				if (!File.Exists(vDetailFileName)) 
					throw new Exception("File not found: " + vDetailFileName);
				stm = sds.NewFile(vDetailFileName, FileMode.Open);
				BinaryReader br = new BinaryReader(stm);
				
				// Check file type and version
				string str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new Exception(vDetailFileName + 
						" is not a Smache database file.");
				int v = br.ReadInt32();
				if (v != FileVersion) 
					throw new Exception("Incompatible cache detail file version.");
	
				foreach (CacheX c in CacheList) 
				{
					if (c.Status != Caches.LoadStatus.Detail) 
					{
						// Go to offset position in file and read new object
						stm.Seek(c.Cache.DetailOffset, SeekOrigin.Begin);
						Int16 rl = br.ReadInt16();
						new Detail_(c.Cache, br.ReadBytes(rl));
					}
					if (Status.Increment(1)) throw new ProgressException();
				}
			}
			catch (ProgressException) 
			{
				throw;
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error reading cache details.");
			}
			finally 
			{
				new CloseFile(stm);
			}
		}
		/// <summary>
		/// Create cache index file and save its version.
		/// </summary>
		private void CreateIndexFile()
		{
			FileStream stm = null;
			try 
			{
				// FileMode.Create truncates an existing file, so this must only run when the file
				// is missing or is meant to be emptied.
				stm = sds.NewFile(vIndexFileName, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(stm);
				bw.Write(Encoding.ASCII.GetBytes(FileType));
				bw.Write(FileVersion);
				bw.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error creating cache index file.");
			}
			finally 
			{
				try { stm.Close(); } catch {}
			}
		}
		/// <summary>
		/// Create cache record file and save its version.
		/// </summary>
		private void CreateRecordFile()
		{
			FileStream stm = null;
			try 
			{
				stm = sds.NewFile(vRecordFileName, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(stm);
				bw.Write(Encoding.ASCII.GetBytes(FileType));
				bw.Write(FileVersion);
				bw.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error creating cache record file.");
			}
			finally 
			{
				try { stm.Close(); } catch {}
			}

		}
		/// <summary>
		/// Create detail record file and save its version.
		/// </summary>
		private void CreateDetailFile()
		{
			FileStream stm = null;
			try 
			{
				stm = sds.NewFile(vDetailFileName, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(stm);
				bw.Write(Encoding.ASCII.GetBytes(FileType));
				bw.Write(FileVersion);
				bw.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error creating cache detail file.");
			}
			finally 
			{
				try { stm.Close(); } catch {}
			}

		}
		/// <summary>
		/// This need only be called for caches with Status = Cache or Detail.
		/// This method creates new file data for TheCache and writes it to the
		/// end of the record file. This also changes the hash offset of TheCache,
		/// so the index must be updated.
		/// </summary>
		/// <param name="TheCache"></param>
		/// <param name="WithDetail"></param>
		public void UpdateCacheRecord(CacheX TheCache, bool WithDetail)
		{
			FileStream stm = null;
			try 
			{
				if (!File.Exists(vRecordFileName)) CreateRecordFile();
				// Only caches with a loaded Cache_ can be written. The record file is still
				// created even when nothing is written.
				if (TheCache.Status != Caches.LoadStatus.Cache && 
					TheCache.Status != Caches.LoadStatus.Detail) return;
				// Detail is appended first so DetailOffset already points at the new detail before
				// the record is written.
				if (WithDetail) UpdateDetailRecord(TheCache);

				// Open record file for random access
				stm = sds.NewFile(vRecordFileName, FileMode.Open, 
					FileAccess.ReadWrite);
				BinaryReader br = new BinaryReader(stm);
				BinaryWriter bw = new BinaryWriter(stm);

				// Check file type and version
				string str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new Exception(vRecordFileName + 
						" is not a Smache database file.");
				int v = br.ReadInt32();
				if (v != FileVersion) 
					throw new Exception("Incompatible cache record file version.");
			
				// Write new record at end of file
				stm.Seek(0, SeekOrigin.End);
				// The position is cast to int, so offsets are limited to the Int32 range.
				TheCache.Offset = (int)stm.Position;
				bw.Write(TheCache.Cache.FileString);
				bw.Flush();
				
				// The index entry must be rewritten, or the next ReadIndexFile would still point
				// at the old record.
				UpdateIndex(TheCache);
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error updating cache record.");
			}
			finally 
			{
				new CloseFile(stm);
			}
		}
		/// <summary>
		/// Update detail string for TheCache; Create details file if not exists.
		/// </summary>
		/// <param name="TheCache"></param>
		private void UpdateDetailRecord(CacheX TheCache)
		{
			FileStream stm = null;
			try 
			{
				if (!File.Exists(vDetailFileName)) CreateDetailFile();
				// Without a loaded Detail there is nothing to write, and DetailOffset keeps its
				// old value.
				if (TheCache.Status != Caches.LoadStatus.Detail)
					return;
				// Open record file for random access
				stm = sds.NewFile(vDetailFileName, FileMode.Open, 
					FileAccess.ReadWrite);
				BinaryReader br = new BinaryReader(stm);
				BinaryWriter bw = new BinaryWriter(stm);

				// Check file type and version
				string str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new Exception(vDetailFileName + 
						" is not a Smache database file.");
				int v = br.ReadInt32();
				if (v != FileVersion) 
					throw new Exception("Incompatible cache detail " +
						"file version.");
			
				// Assume valid cache status.
				stm.Seek(0, SeekOrigin.End);
				TheCache.Cache.DetailOffset = (int)stm.Position;
				bw.Write(TheCache.Cache.Detail.FileString);
				bw.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error updating cache detail.");
			}
			finally 
			{
				new CloseFile(stm);
			}
		}
		/// <summary>
		/// This need only be called for caches with Status = Cache or Detail.
		/// This writes each cache in CacheList to the record file. This also 
		/// changes the hash offset of the caches, so the index must be 
		/// updated. 
		/// 
		/// The list is an ArrayList of CacheX objects.
		/// </summary>
		/// <param name="CacheList"></param>
		/// <param name="WithDetail"></param>
		/// <param name="Status"></param>
		public void UpdateCacheRecords(ArrayList CacheList, bool WithDetail, Stat Status)
		{
			FileStream stm = null;
			try 
			{
				if (!File.Exists(vRecordFileName)) CreateRecordFile();
				// An empty list returns after the file exists check and before any progress is
				// reported.
				if (CacheList.Count == 0) return;
				if (WithDetail) UpdateDetailRecords(CacheList, Status);

				stm = sds.NewFile(vRecordFileName, FileMode.Open, 
					FileAccess.ReadWrite);
				BinaryReader br = new BinaryReader(stm);
				BinaryWriter bw = new BinaryWriter(stm);

				// Check file type and version
				string str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new Exception(vRecordFileName + 
						" is not a Smache database file.");
				int v = br.ReadInt32();
				if (v != FileVersion) 
					throw new Exception("Incompatible cache record file version.");
			
				foreach (CacheX c in CacheList) 
				{
					// Caches without a loaded Cache_ keep their old Offset, but they still get an
					// index rewrite below.
					if (c.Status == Caches.LoadStatus.Cache || 
						c.Status == Caches.LoadStatus.Detail) 
					{
						stm.Seek(0, SeekOrigin.End);
						c.Offset = (int)stm.Position;
						bw.Write(c.Cache.FileString);
					}
					// Status may be null here. Progress is counted per cache in each of the
					// detail, record and index passes.
					if (Status != null) Status.Increment(1);
				}
				bw.Flush();

				// The index is updated after every record has been appended, so each entry carries
				// its new Offset.
				UpdateIndexes(CacheList, Status);
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error updating cache records.");
			}
			finally 
			{
				new CloseFile(stm);
			}
		}
		/// <summary>
		/// Update detail for CacheList; Create details file if not exists.
		/// </summary>
		/// <param name="CacheList"></param>
		/// <param name="Status"></param>
		private void UpdateDetailRecords(ArrayList CacheList, Stat Status)
		{
			FileStream stm = null;
			try 
			{
				if (!File.Exists(vDetailFileName)) CreateDetailFile();
				// Open record file for random access
				stm = sds.NewFile(vDetailFileName, FileMode.Open, 
					FileAccess.ReadWrite);
				BinaryReader br = new BinaryReader(stm);
				BinaryWriter bw = new BinaryWriter(stm);

				// Check file type and version
				string str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new Exception(vDetailFileName + 
						" is not a Smache database file.");
				int v = br.ReadInt32();
				if (v != FileVersion) 
					throw new Exception("Incompatible cache " +
						"detail record file version.");
			
				// Assume valid cache status.
				foreach (CacheX c in CacheList) 
				{
					// Only caches at Detail status are appended. The others keep their
					// DetailOffset and still count toward progress.
					if (c.Status == Caches.LoadStatus.Detail) 
					{
						stm.Seek(0, SeekOrigin.End);
						c.Cache.DetailOffset = (int)stm.Position;
						bw.Write(c.Cache.Detail.FileString);
					}
					if (Status != null) Status.Increment(1);
				}
				bw.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error updating cache detail records.");
			}
			finally 
			{
				new CloseFile(stm);
			}
		}
		/// <summary>
		/// Update TheCache in the index. Create index file if not exists.
		/// </summary>
		/// <param name="TheCache"></param>
		private void UpdateIndex(CacheX TheCache)
		{
			FileStream stm = null;
			try 
			{
				if (!File.Exists(vIndexFileName)) CreateIndexFile();
				stm = sds.NewFile(vIndexFileName, FileMode.Open,
					FileAccess.ReadWrite);
				BinaryReader br = new BinaryReader(stm);
				BinaryWriter bw = new BinaryWriter(stm);

				// Check file type and version
				string str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new Exception(vIndexFileName + 
						" is not a Smache database file.");
				int v = br.ReadInt32();
				if (v != FileVersion) 
					throw new Exception("Incompatible cache index file version.");
				
				// A negative IOffset marks a cache that has never been written to the index, so a
				// new entry is appended and its position kept.
				if (TheCache.IOffset < 0) 
				{
					stm.Seek(0, SeekOrigin.End);
					TheCache.IOffset = (int)stm.Position;
				} else
				{
					// Index entries have a fixed length of 97 bytes, so an existing entry can be
					// overwritten in place without shifting any other entry.
					stm.Seek(TheCache.IOffset, SeekOrigin.Begin);
				}
				bw.Write(TheCache.FileString);
				bw.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error updating cache index.");
			}
			finally 
			{
				new CloseFile(stm);
			}
		}
		/// <summary>
		/// This does not check Valid flags before updating. Valid flags
		/// should be checked before calling this method.
		/// </summary>
		/// <param name="CacheList"></param>
		/// <param name="Status"></param>
		private void UpdateIndexes(ArrayList CacheList, Stat Status)
		{
			FileStream stm = null;
			try 
			{
				if (!File.Exists(vIndexFileName)) CreateIndexFile();
				stm = sds.NewFile(vIndexFileName, FileMode.Open,
					FileAccess.ReadWrite);
				BinaryReader br = new BinaryReader(stm);
				BinaryWriter bw = new BinaryWriter(stm);

				// Check file type and version
				string str = Encoding.ASCII.GetString(br.ReadBytes(4),0,4);
				if (str != FileType)
					throw new Exception(vIndexFileName + 
						" is not a Smache database file.");
				int v = br.ReadInt32();
				if (v != FileVersion) 
					throw new Exception("Incompatible cache index file version.");
				
				foreach (CacheX c in CacheList)
				{
					// The same rule as UpdateIndex applies for each cache: append when IOffset is
					// negative, otherwise overwrite in place.
					if (c.IOffset < 0) 
					{
						stm.Seek(0, SeekOrigin.End);
						c.IOffset = (int)stm.Position;
					} else
					{
						stm.Seek(c.IOffset, SeekOrigin.Begin);
					}
					bw.Write(c.FileString);
					if (Status != null) Status.Increment(1);
				}
				bw.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e,"Error updating cache indexes.");
			}
			finally 
			{
				new CloseFile(stm);
			}
		}
	}
}
