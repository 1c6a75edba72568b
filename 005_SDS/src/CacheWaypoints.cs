/*
 * Keeps an in-memory table of waypoint index entries and moves them to and from two files, both
 * starting with the same 8-byte header of four signature bytes and a version int. ReadIndexFile
 * reads the index file of fixed 21-byte entries in full into two hashtables, one by ID and one
 * grouping entries by CacheID. The variable-length detail records in the record file are read only
 * on demand through GetCacheWaypoint or GetCacheWaypoints. Updates append each loaded record to
 * the end of the record file, store the new offset in its entry, then rewrite that entry in place
 * in the index file or append it. Constructing this class sets the static flag that allows the
 * waypoint classes to be created at all.
 */
using System;
using System.Collections;
using System.IO;
using STool;
using System.Text;

namespace SDS
{
    /// <summary>
    /// Summary description for CacheWaypoints.
    /// </summary>
    public class CacheWaypoints: IEnumerable
    {
        private const string FileType = "smch";
        public const int FileVersion = 1000;

        public enum LoadStatus : byte {None, Index, CacheWaypoint}

        /// <summary>
        /// Maps ID.ToString() to its CacheWaypointX. Every lookup must use the string form of the
        /// ID, not the int.
        /// </summary>
        private Hashtable ByID;
        /// <summary>
        /// Maps a CacheID to a Hashtable of ID string to CacheWaypointX, since several codes can
        /// share one CacheID.
        /// </summary>
        private Hashtable ByCacheID;

        /// <summary>
        /// Highest ID seen through Add, or the last one handed out by NextID.
        /// </summary>
        private int vCurID;

        /// <summary>
        /// Static, so one successful construction enables the waypoint classes for the whole
        /// process, not just this instance.
        /// </summary>
        static private bool vAuthorized = false;

        private string vIndexFileName;
        private string vRecordFileName;

        public static bool Authorized
        {
            get{return vAuthorized;}
        }

        /// <summary>
        /// Accepts only callers whose assembly full name starts with one of the four listed names
        /// followed by a comma. Otherwise it throws instead of returning false, so the constructor
        /// fails too.
        /// </summary>
        private static bool Authorize(string AssemblyName)
        {
            if (!(AssemblyName.StartsWith("Smache,")||
                AssemblyName.StartsWith("SDS,")||
                AssemblyName.StartsWith("SExport,")||
                AssemblyName.StartsWith("STool,")))
            {
                throw new SDSAuthorizedException();
            }
            return true;
        }

        public CacheWaypoints(string RecFileName, string IndFileName)
        {
            // GetCallingAssembly gives the assembly that called this constructor, and that is the
            // name checked.
            vAuthorized = Authorize(System.Reflection.Assembly.GetCallingAssembly().FullName);

            ByID = new Hashtable();
            ByCacheID = new Hashtable();

            vCurID = 0;

            vIndexFileName = IndFileName;
            vRecordFileName = RecFileName;

        }

        #region List Properties
        /// <summary>
        /// Enumerates ByID values in hashtable order, not in ID order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return ByID.Values.GetEnumerator();
        }

        public int Count
        {
            get{return ByID.Count;}
        }

        public CacheWaypointX this[int ID]
        {
            get{return (CacheWaypointX)ByID[ID.ToString()];}
        }

        /// <summary>
        /// Returns the live group table, so changes to it alter the index. An unknown CacheID gives
        /// a fresh empty table that is not stored anywhere.
        /// </summary>
        public Hashtable this[string CacheID]
        {
            get
            {
                if (ByCacheID.ContainsKey(CacheID))
                {
                    return (Hashtable)ByCacheID[CacheID];
                }
                else
                {
                    return new Hashtable();
                }
            }
        }

        /// <summary>
        /// Does not check ByID; it relies on Add having raised vCurID. For example, after reading
        /// entries with IDs 3 and 7, the next call returns 8.
        /// </summary>
        public int NextID()
        {
            vCurID++;
            return vCurID;
        }

        #endregion

        #region Add, Remove, Replace

        /// <summary>
        /// Sets Valid to 1 in memory and files the entry under both tables; an existing entry with
        /// the same ID is replaced in ByID. Any failure, such as a code shorter than two
        /// characters, is wrapped in SDSException.
        /// </summary>
        public void Add(CacheWaypointX TheCacheWaypoint)
        {
            try
            {
                TheCacheWaypoint.Valid = 1;

                // Keeps NextID ahead of every loaded ID.
                vCurID = Math.Max(vCurID,TheCacheWaypoint.ID);

                ByID[TheCacheWaypoint.ID.ToString()] = TheCacheWaypoint;

                Hashtable cwl = (Hashtable)ByCacheID[TheCacheWaypoint.CacheID.ToString()];
                if (cwl == null)
                {
                    cwl = new Hashtable();
                }
                cwl[TheCacheWaypoint.ID.ToString()] = TheCacheWaypoint;

                ByCacheID[TheCacheWaypoint.CacheID.ToString()] = cwl;
                }
            catch(Exception e)
            {
                throw new SDSException(e, "Error adding cache waypoint to index.");
            }
        }

        /// <summary>
        /// Changes memory only. Valid becomes 0, which reaches the index file only when UpdateIndex
        /// rewrites the entry at its IOffset. The CacheID group is dropped once it is empty.
        /// </summary>
        public void Remove(CacheWaypointX TheCacheWaypoint)
        {
            try
            {
                TheCacheWaypoint.Valid = 0;

                if (ByID.ContainsKey(TheCacheWaypoint.ID.ToString()))
                {
                    ByID.Remove(TheCacheWaypoint.ID.ToString());
                }

                if (ByCacheID.ContainsKey(TheCacheWaypoint.CacheID.ToString()))
                {
                    Hashtable cwl = (Hashtable)ByCacheID[TheCacheWaypoint.CacheID.ToString()];

                    if (cwl.ContainsKey(TheCacheWaypoint.ID.ToString()))
                    {
                        cwl.Remove(TheCacheWaypoint.ID.ToString());
                    }
                    if (cwl.Count == 0)
                    {
                        ByCacheID.Remove(TheCacheWaypoint.CacheID.ToString());
                    }
                }
            }
            catch(Exception e)
            {
                throw new SDSException(e, "Error removing cache waypoint from index.");
            }
        }

        /// <summary>
        /// An unknown ID passes null to Remove, whose first statement then fails and surfaces as
        /// SDSException.
        /// </summary>
        public void Remove(int ID)
        {
            CacheWaypointX TheCW = (CacheWaypointX)ByID[ID.ToString()];
            Remove(TheCW);
        }

        /// <summary>
        /// Swaps the object stored for an ID and moves it between CacheID groups when the code
        /// changed. ByID is updated only if the old ID is present, but NewCW is filed under its
        /// CacheID in every case.
        /// </summary>
        public void Replace(CacheWaypointX OldCW, CacheWaypointX NewCW)
        {
            try
            {
                if (OldCW.ID != NewCW.ID)
                {
                    throw new Exception("Cache waypoints must have same ID on replace.");
                }

                if (ByID.ContainsKey(OldCW.ID.ToString()))
                {
                    ByID[OldCW.ID.ToString()] = NewCW;
                }

                if (ByCacheID.ContainsKey(OldCW.CacheID.ToString()))
                {
                    Hashtable cwl = (Hashtable)ByCacheID[OldCW.CacheID.ToString()];

                    if (cwl.ContainsKey(OldCW.ID.ToString()))
                    {
                        cwl.Remove(OldCW.ID.ToString());
                    }

                    // The group is kept when the CacheID stays the same, because it is refilled
                    // just below.
                    if ((cwl.Count == 0) && (NewCW.CacheID != OldCW.CacheID))
                    {
                        ByCacheID.Remove(OldCW.CacheID.ToString());
                    }
                }

                Hashtable ncwl;
                if (!ByCacheID.ContainsKey(NewCW.CacheID.ToString()))
                {
                    ncwl = new Hashtable();
                }
                else
                {
                    ncwl = (Hashtable)ByCacheID[NewCW.CacheID.ToString()];
                } 
                ncwl[NewCW.ID.ToString()] = NewCW;
                ByCacheID[NewCW.CacheID.ToString()] = ncwl;
            }
            catch(Exception e)
            {
                throw new SDSException(e, "Error replacing cache waypoint.");
            }
        }
        #endregion Add, Remove, Replace

        #region Contains
        public bool Contains(int ID)
        {
            return ByID.ContainsKey(ID.ToString());
        }

        public bool Contains(string CacheID)
        {
            return ByCacheID.ContainsKey(CacheID);
        }

        /// <summary>
        /// ContainsValue scans every entry. Since CacheWaypointX does not override Equals, it
        /// matches only the same object.
        /// </summary>
        public bool Contains(CacheWaypointX TheCacheWaypoint)
        {
            return ByID.ContainsValue(TheCacheWaypoint);
        }
        #endregion Contains

        #region More

        /// <summary>
        /// Derives the CacheID from the code's suffix, then scans only that group for an exact code
        /// match, returning null when none matches. Codes shorter than two characters throw from
        /// Substring.
        /// </summary>
        public CacheWaypointX FindCacheWaypointByCode(string Code)
        {
            Hashtable ct;
            string CACHEID = "GC"+Code.Substring(2);

            ct = this[CACHEID];

            foreach (CacheWaypointX cw in ct.Values)
            {
                if (cw.Code == Code)
                {
                    return cw;
                }
            }
            return null;
        }

        /// <summary>
        /// A snapshot copy, so adding or removing entries later does not change the returned list.
        /// </summary>
        public ArrayList List
        {
            get{ return new ArrayList(ByID.Values);}
        }

        /// <summary>
        /// Loads the detail record for a known ID unless it is already loaded, then returns the
        /// entry. An unknown ID returns null without touching the record file.
        /// </summary>
        public CacheWaypointX GetCacheWaypoint(int ID)
        {
            CacheWaypointX TheCacheWaypoint = null;

            try
            {
                TheCacheWaypoint = (CacheWaypointX) ByID[ID.ToString()];
                if (TheCacheWaypoint != null)
                {
                    ReadRecord(TheCacheWaypoint);
                }
            }
            catch(Exception e)
            {
                throw new SDSException(e, "Error getting cache waypoint.");
            }

            return TheCacheWaypoint;
        }

        /// <summary>
        /// The list may hold CacheWaypointX objects or IDs; its first element decides which, and
        /// unknown IDs are skipped. All chosen entries are loaded in one pass over the record file
        /// and returned keyed by ID string. A waypoint listed twice makes Loaded.Add throw, which
        /// surfaces as SDSException.
        /// </summary>
        public Hashtable GetCacheWaypoints(ArrayList CacheWaypointList)
        {
            CacheWaypointX TheCacheWaypoint;

            ArrayList NotLoaded = new ArrayList();
            Hashtable Loaded = new Hashtable();

            try
            {
                if (CacheWaypointList.Count > 0)
                {
                    object FirstCacheWaypoint = CacheWaypointList[0];
                    if (FirstCacheWaypoint is CacheWaypointX)
                    {
                        foreach (CacheWaypointX cw in CacheWaypointList)
                        {
                            NotLoaded.Add(cw);
                        }
                    }
                    else
                    {
                        foreach (object ID in CacheWaypointList)
                        {
                            TheCacheWaypoint =  (CacheWaypointX)ByID[ID.ToString()];
                            if (TheCacheWaypoint != null)
                            {
                                NotLoaded.Add(TheCacheWaypoint);
                            }
                        }
                    }
                }
                if (NotLoaded.Count > 0)
                {
                    ReadRecords(NotLoaded);
                }

                foreach (CacheWaypointX cw in NotLoaded)
                {
                    Loaded.Add(cw.ID.ToString(), cw);
                }
            }
            catch(Exception e)
            {
                throw new SDSException(e, "Error getting cache waypoints.");
            }

            return Loaded;
        }

        /// <summary>
        /// Drops detail records from memory, taking the same two list forms as GetCacheWaypoints.
        /// </summary>
        public void ReduceCacheWaypoints(ArrayList CacheWaypointList)
        {
            try
            {
                if (CacheWaypointList.Count > 0)
                {
                    CacheWaypointX TheCacheWaypoint;

                    object FirstCacheWaypoint = CacheWaypointList[0];

                    if (FirstCacheWaypoint is CacheWaypointX)
                    {
                        foreach (CacheWaypointX cw in CacheWaypointList)
                        {
                            cw.Reduce();
                        }
                    }
                    else
                    {
                        foreach (object ID in CacheWaypointList)
                        {
                            TheCacheWaypoint =  (CacheWaypointX)ByID[ID.ToString()];
                            if (TheCacheWaypoint != null)
                            {
                                TheCacheWaypoint.Reduce();
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                throw new SDSException(e, "Error reducing cache waypoints.");
            }
        }
        #endregion More

        #region Index

        /// <summary>
        /// Fills the tables from the index file. A missing file is an error when
        /// ThrowOnFileNotFound is set; otherwise empty index and record files are created and read
        /// as an empty index. Entries are added as they are read, so an aborted read leaves those
        /// already read in the tables.
        /// </summary>
        public void ReadIndexFile(bool ThrowOnFileNotFound)
        {
            FileStream fs = null;
            BinaryReader fr;
            int FileVer;
            int DataOffset, rOffset, IndexLength;
            long FileLen;
            byte BValid;
            string Signature;
            Stat TheStats = null;

            try
            {
                if (!File.Exists(vIndexFileName))
                {
                    if (ThrowOnFileNotFound)
                    {
                        throw new Exception("File not found: "+vIndexFileName);
                    }
                    else
                    {
                        CreateIndexFile();
                        if (!File.Exists(vRecordFileName))
                        {
                            CreateRecordFile();
                        }
                    }
                }

                fs = sds.NewFile(vIndexFileName, FileMode.Open);

                fr = new BinaryReader(fs);
                IndexLength = CacheWaypointX.IndexLength;
                // The last entry start that still leaves room for a full 20-byte body after its
                // valid byte. Example: one entry gives a 29-byte file and FileLen 9, so rOffset 8
                // is read and the next value, 29, ends the loop.
                FileLen = fs.Length - IndexLength;

                TheStats = new Stat("Reading cache waypoint index...",(int)FileLen);

                Signature = Encoding.ASCII.GetString(fr.ReadBytes(4),0,4);
                if (Signature != FileType)
                {
                    throw new Exception(vIndexFileName+" is not a Smache database file.");
                }
                FileVer = fr.ReadInt32();
                if (FileVer != FileVersion)
                {
                    throw new Exception("Incompatible cache waypoint index file version.");
                }
                // Entries start right after the 8-byte header. rOffset is each entry's valid-byte
                // position and is stored as its IOffset.
                rOffset = 8;
                while (rOffset <= FileLen)
                {
                    BValid = fr.ReadByte();
                    if (BValid == 1)
                    {
                        Add(new CacheWaypointX(fr.ReadBytes(IndexLength),rOffset));
                    }
                    else
                    {
                        // Removed entries are skipped but still occupy their 21 bytes, so later
                        // offsets stay aligned.
                        fr.ReadBytes(IndexLength);
                    }
                    rOffset += IndexLength + 1;

                    // A true result ends the read with ProgressException. The first catch passes
                    // it on unwrapped, so callers can tell it apart from a read error.
                    if (TheStats.SetProgressValue(rOffset))
                    {
                        throw new ProgressException();
                    }
                }

            }
            catch(ProgressException)
            {
                throw;
            }
            catch(Exception e)
            {
                throw new SDSException(e, "Error reading cache waypoint index file.");
            }
            finally
            {
                try
                {
                    if (TheStats != null)
                    {
                        TheStats.Close();
                    }
                }
                catch{}

                new CloseFile(fs);
            }
        }

        /// <summary>
        /// Opens the record file for one entry, checks the header, and reads the record only if the
        /// detail is not yet loaded. The new CacheWaypoint_ attaches itself to the entry.
        /// </summary>
        private void ReadRecord(CacheWaypointX TheCacheWaypoint)
        {
            FileStream fs = null;
            try
            {
                if (!File.Exists(vRecordFileName))
                {
                    throw new Exception("File not found: "+vRecordFileName);
                }

                fs = sds.NewFile(vRecordFileName, FileMode.Open);

                BinaryReader fr = new BinaryReader(fs);

                short RecordLength;
                int FileVer;

                string Signature = Encoding.ASCII.GetString(fr.ReadBytes(4),0,4);
                if (Signature != FileType)
                {
                    throw new Exception(vRecordFileName+" is not a Smache database file.");
                }
                FileVer = fr.ReadInt32();
                if (FileVer != FileVersion)
                {
                    throw new Exception("Incompatible cache waypoint record file version.");
                }

                if ((byte)TheCacheWaypoint.Status <= (byte)LoadStatus.Index)
                {
                    fs.Seek(TheCacheWaypoint.Offset, SeekOrigin.Begin);
                    // Each record starts with its 16-bit length, which excludes the length field
                    // itself, matching CacheWaypoint_.FileString.
                    RecordLength = fr.ReadInt16();
                    new CacheWaypoint_(TheCacheWaypoint, fr.ReadBytes(RecordLength));
                }
            }
            catch(Exception e)
            {
                throw new SDSException(e,"Error reading cache waypoint record.");
            }
            finally
            {
                new CloseFile(fs);
            }
        }

        /// <summary>
        /// Same as ReadRecord but for many entries with the file opened once; already loaded
        /// entries are skipped.
        /// </summary>
        private void ReadRecords(ArrayList CacheWaypointList)
        {
            FileStream fs = null;
            try
            {
                if (!File.Exists(vRecordFileName))
                {
                    throw new Exception("File not found: "+vRecordFileName);
                }

                fs = sds.NewFile(vRecordFileName, FileMode.Open);

                BinaryReader fr = new BinaryReader(fs);
                short RecordLength;
                int FileVer;

                string Signature = Encoding.ASCII.GetString(fr.ReadBytes(4),0,4);
                if (Signature != FileType)
                {
                    throw new Exception(vRecordFileName+" is not a Smache database file.");
                }
                FileVer = fr.ReadInt32();
                if (FileVer != FileVersion)
                {
                    throw new Exception("Incompatible cache waypoint record file version.");
                }

                foreach (CacheWaypointX cw in CacheWaypointList)
                {
                    if ((byte)cw.Status <= (byte)LoadStatus.Index)
                    {
                        fs.Seek(cw.Offset, SeekOrigin.Begin);
                        RecordLength = fr.ReadInt16();
                        new CacheWaypoint_(cw, fr.ReadBytes(RecordLength));
                    }
                }
            }
            catch(Exception e)
            {
                throw new SDSException(e,"Error reading cache waypoint records.");
            }
            finally
            {
                new CloseFile(fs);
            }
        }

        /// <summary>
        /// Writes only the 8-byte header, replacing any existing file. ReadIndexFile reads such a
        /// file as holding no entries.
        /// </summary>
        private void CreateIndexFile()
        {
            FileStream fs = null;
            try
            {
                fs = sds.NewFile(vIndexFileName, FileMode.Create);
                BinaryWriter fw = new BinaryWriter(fs);

                fw.Write(Encoding.ASCII.GetBytes(FileType));
                fw.Write(FileVersion);

                fw.Flush();
            }
            catch(Exception e)
            {
                throw new SDSException(e, "Error creating cache waypoint index file.");
            }
            finally
            {
                try
                {
                    fs.Close();
                }
                catch{}
            }
        }

        /// <summary>
        /// Writes the same header to the record file, so real records start at offset 8 or later.
        /// </summary>
        private void CreateRecordFile()
        {
            FileStream fs = null;
            try
            {
                fs = sds.NewFile(vRecordFileName, FileMode.Create);
                BinaryWriter fw = new BinaryWriter(fs);

                fw.Write(Encoding.ASCII.GetBytes(FileType));
                fw.Write(FileVersion);
            
                fw.Flush();
            }
            catch(Exception e)
            {
                throw new SDSException(e, "Error creating cache waypoint record file.");
            }
            finally
            {
                try
                {
                    fs.Close();
                }
                catch{}
            }
        }

        /// <summary>
        /// Saves a loaded entry's detail by appending a fresh copy at the end of the record file.
        /// Earlier copies stay in the file, but the entry now points only to the new one. Entries
        /// without loaded detail are left alone, though a missing record file is still created
        /// first.
        /// </summary>
        public void UpdateCacheWaypointRecord(CacheWaypointX TheCacheWaypoint)
        {
            FileStream fs = null;
            try
            {
                if (!File.Exists(vRecordFileName))
                {
                    CreateRecordFile();
                }

                if (TheCacheWaypoint.Status != LoadStatus.CacheWaypoint)
                {
                    return;
                }

                fs = sds.NewFile(vRecordFileName, FileMode.Open, FileAccess.ReadWrite);

                BinaryReader fr = new BinaryReader(fs);
                BinaryWriter fw = new BinaryWriter(fs);
                int FileVer;

                string Signature = Encoding.ASCII.GetString(fr.ReadBytes(4),0,4);
                if (Signature != FileType)
                {
                    throw new Exception(vRecordFileName+" is not a Smache database file.");
                }
                FileVer = fr.ReadInt32();
                if (FileVer != FileVersion)
                {
                    throw new Exception("Incompatible cache waypoint record file version.");
                }


                fs.Seek(0, SeekOrigin.End);
                // Offset must be set before UpdateIndex, because the index entry it writes carries
                // this value.
                TheCacheWaypoint.Offset = (int)fs.Position;
                fw.Write(TheCacheWaypoint.CacheWaypoint.FileString); 

                fw.Flush();

                UpdateIndex(TheCacheWaypoint);

            }
            catch(Exception e)
            {
                throw new SDSException(e,"Error updating cache waypoint record.");
            }
            finally
            {
                new CloseFile(fs);
            }
        }

        /// <summary>
        /// Batch form: the record file is opened once and each loaded entry's record is appended.
        /// UpdateIndexes then rewrites the index entry of every listed entry, including those
        /// without loaded detail, whose Offset is unchanged.
        /// </summary>
        public void UpdateCacheWaypointRecords(ArrayList CacheWaypointList)
        {
            FileStream fs = null;
            try
            {
                if (!File.Exists(vRecordFileName))
                {
                    CreateRecordFile();
                }

                if (CacheWaypointList.Count == 0)
                {
                    return;
                }               

                fs = sds.NewFile(vRecordFileName, FileMode.Open, FileAccess.ReadWrite);

                BinaryReader fr = new BinaryReader(fs);
                BinaryWriter fw = new BinaryWriter(fs);
                int FileVer;

                string Signature = Encoding.ASCII.GetString(fr.ReadBytes(4),0,4);
                if (Signature != FileType)
                {
                    throw new Exception(vRecordFileName+" is not a Smache database file.");
                }
                FileVer = fr.ReadInt32();
                if (FileVer != FileVersion)
                {
                    throw new Exception("Incompatible cache waypoint record file version.");
                }

                foreach (CacheWaypointX TheCacheWaypoint in CacheWaypointList)
                {
                    if (TheCacheWaypoint.Status == LoadStatus.CacheWaypoint)
                    {
                        fs.Seek(0, SeekOrigin.End);
                        TheCacheWaypoint.Offset = (int)fs.Position;
                        fw.Write(TheCacheWaypoint.CacheWaypoint.FileString);
                    }
                }

                fw.Flush();

                UpdateIndexes(CacheWaypointList);

            }
            catch(Exception e)
            {
                throw new SDSException(e,"Error updating cache waypoint records.");
            }
            finally
            {
                new CloseFile(fs);
            }
        }

        /// <summary>
        /// Writes one 21-byte index entry. An entry that was read from or already written to the
        /// file is rewritten in place at IOffset; a new one is appended at the end and its position
        /// is kept in IOffset. This is also how a Valid of 0 set by Remove gets stored.
        /// </summary>
        private void UpdateIndex(CacheWaypointX TheCacheWaypoint)
        {
            FileStream fs = null;
            try
            {
                if (!File.Exists(vIndexFileName))
                {
                    CreateIndexFile();
                }

                fs = sds.NewFile(vIndexFileName, FileMode.Open, FileAccess.ReadWrite);

                BinaryReader fr = new BinaryReader(fs);
                BinaryWriter fw = new BinaryWriter(fs);
                int FileVer;

                string Signature = Encoding.ASCII.GetString(fr.ReadBytes(4),0,4);
                if (Signature != FileType)
                {
                    throw new Exception(vIndexFileName+" is not a Smache database file.");
                }
                FileVer = fr.ReadInt32();
                if (FileVer != FileVersion)
                {
                    throw new Exception("Incompatible cache waypoint index file version.");
                }

                if (TheCacheWaypoint.IOffset < 0)
                {
                    fs.Seek(0, SeekOrigin.End);
                    TheCacheWaypoint.IOffset = (int)fs.Position;
                }
                else
                {
                    fs.Seek(TheCacheWaypoint.IOffset, SeekOrigin.Begin);
                }

                fw.Write(TheCacheWaypoint.FileString);

                fw.Flush();
            }
            catch(Exception e)
            {
                throw new SDSException(e,"Error updating cache waypoint index.");
            }
            finally
            {
                new CloseFile(fs);
            }
        }

        /// <summary>
        /// Same as UpdateIndex for a list, with the file opened once. New entries are appended one
        /// after another in list order.
        /// </summary>
        private void UpdateIndexes(ArrayList CacheWaypointList)
        {
            FileStream fs = null;
            try
            {
                if (!File.Exists(vIndexFileName))
                {
                    CreateIndexFile();
                }

                fs = sds.NewFile(vIndexFileName, FileMode.Open, FileAccess.ReadWrite);

                BinaryReader fr = new BinaryReader(fs);
                BinaryWriter fw = new BinaryWriter(fs);
                int FileVer;

                string Signature = Encoding.ASCII.GetString(fr.ReadBytes(4),0,4);
                if (Signature != FileType)
                {
                    throw new Exception(vIndexFileName+" is not a Smache database file.");
                }
                FileVer = fr.ReadInt32();
                if (FileVer != FileVersion)
                {
                    throw new Exception("Incompatible cache waypoint index file version.");
                }

                foreach (CacheWaypointX TheCacheWaypoint in CacheWaypointList)
                {
                    if (TheCacheWaypoint.IOffset < 0)
                    {
                        fs.Seek(0, SeekOrigin.End);
                        TheCacheWaypoint.IOffset = (int)fs.Position;
                    }
                    else
                    {
                        fs.Seek(TheCacheWaypoint.IOffset, SeekOrigin.Begin);
                    }

                    fw.Write(TheCacheWaypoint.FileString);
                }

                fw.Flush();
            }
            catch(Exception e)
            {
                throw new SDSException(e,"Error updating cache waypoint indexes.");
            }
            finally
            {
                new CloseFile(fs);
            }
        }
        #endregion Index

    }
}
