using System;
using System.IO;
using System.Text;
using System.Collections;
using STool;
using System.Reflection;


namespace SDS
{
	/// <summary>
	/// Class to abstract the management of log indexes.  User code will not typically
	/// create this type but instead use the object provided by a SCache.
	/// </summary>
	public class Logs : IEnumerable
	{
		// Version of the SDS file format
		private const string FileType = "smch";
		/// <summary>
		/// Written as a 32-bit int straight after the 4-byte type tag. Each file's 8-byte header is
		/// this tag plus this version, and every reader rejects a file whose version differs.
		/// </summary>
		public const int FileVersion = 1000;

		// Tracking information
		private Hashtable ByID;
		/// <summary>
		/// Keyed by CacheID.ToString(). Each value is an inner Hashtable of that cache's logs keyed
		/// by ID.ToString(). An entry is dropped once its inner table becomes empty.
		/// </summary>
		private Hashtable ByCacheID;
		/// <summary>
		/// Highest ID seen so far. Add raises it to each added ID, so NextID never hands out an ID
		/// already loaded from the index file.
		/// </summary>
		private int vCurID;
		private string vIndexFileName;
		private string vRecordFileName;

		// Enum to indicate a logs current loading status
		public enum LoadStatus : byte { None = 0, Index = 1, Log = 2 };

		// Only want assemblies I've written to be able to use the the SDS
		private static bool vAuthorized = false;
		/// <summary>
		/// Static and shared by every Logs instance. The first successful Logs constructor sets it,
		/// and LogX and Log_ constructors refuse to run until it is true.
		/// </summary>
		public static bool Authorized { get { return vAuthorized; } }
		/// <summary>
		/// Never returns false: an assembly name outside the list throws, so the caller's
		/// constructor fails before any table is created.
		/// </summary>
		private static bool Authorize(string AssemblyName)
		{
			if (!(
				AssemblyName.StartsWith("Smache,")
				| AssemblyName.StartsWith("SDS,")
				| AssemblyName.StartsWith("SExport,")
				| AssemblyName.StartsWith("STool,")
				))
			{
				throw new SDSAuthorizedException();
			}
			return true;
		}

		/// <summary>
		/// Returns an object that manages access and modification of a set of Smache logs.
		/// </summary>
		/// <param name="RecFileName">The name of the file in which log records are stored.</param>
		/// <param name="IndFileName">The name of the file in which log indexes are stored.</param>
		public Logs(string RecFileName, string IndFileName)
		{
			// Checks the assembly that called this constructor, not this assembly.
			vAuthorized = Authorize(Assembly.GetCallingAssembly().FullName);
			ByID = new Hashtable();
			ByCacheID = new Hashtable();
			vCurID = 0;
			vIndexFileName = IndFileName;
			vRecordFileName = RecFileName;
		}

		/// <summary>
		/// Allows the logs in this object to be iterated over based on their ID.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			return ByID.Values.GetEnumerator();
		}

		/// <summary>
		/// Tells how many logs are currently in this object.
		/// </summary>
		public int Count { get { return ByID.Count; } }

		/// <summary>
		/// Finds a log based on its ID.  Returns null if the log isn't in this object.
		/// Only index info for a log will be returned, not the actual log record.
		/// </summary>
		/// <param name="ID">The ID of the log to find.</param>
		public LogX this[int ID]
		{
			// Both tables are keyed by the ID as a string, so every lookup must use ToString(). A
			// missing ID returns null rather than throwing.
			get { return (LogX)ByID[ID.ToString()]; }
		}

		/// <summary>
		/// This finds logs based on their Cache ID.  Returns an empty Hashtable if there are no logs with that Cache ID in this object.
		/// </summary>
		/// <param name="CacheID">The Cache ID of the logs to find.</param>
		/// <returns>a Hashtable of its logs keyed by ID.</returns>
		public Hashtable this[string CacheID]
		{
			get 
			{ 
				if (ByCacheID.ContainsKey(CacheID))
				{
					// Returns the live inner table. Changes made to it by the caller change this
					// object's index.
					return (Hashtable)ByCacheID[CacheID];
				}
				// A fresh table on each miss, so adding to it has no effect on this object.
				return new Hashtable();
			}
		}

		/// <summary>
		/// This method returns the next available ID for this collection of logs (sequential).
		/// </summary>
		public int NextID()
		{
			// Increments before returning, so the first ID handed out on an empty object is 1.
			vCurID++;
			return vCurID;
		}

		/// <summary>
		/// Adds a new log to this object.
		/// </summary>
		/// <param name="TheLog">The Log_ to add.  The log must have a valid ID.</param>
		public void Add(LogX TheLog)
		{
			try
			{
				// Zero is accepted; only negative IDs, such as the -1 a new LogX starts with, are
				// refused.
				if (TheLog.ID < 0) { throw new Exception("Log does not have a valid ID."); }
				// Marks the entry active, so its FileString writes 1 in the valid byte.
				TheLog.Valid = 1;
				vCurID = Math.Max(vCurID, TheLog.ID);
				// An existing entry with the same ID is overwritten, not duplicated.
				ByID[TheLog.ID.ToString()] = TheLog;
				Hashtable Table = (Hashtable)ByCacheID[TheLog.CacheID.ToString()];
				// The first log of a cache creates its inner table, which the next line stores.
				if (Table == null) { Table = new Hashtable(); }
				Table[TheLog.ID.ToString()] = TheLog;
				ByCacheID[TheLog.CacheID.ToString()] =  Table;
			}
			catch(Exception ex)
			{
				throw new SDSException(ex, "Error adding log to index.");
			}
		}

		/// <summary>
		/// Removes the given log from this object.
		/// </summary>
		/// <param name="TheLog">The Log_ to remove.</param>
		public void Remove(LogX TheLog)
		{
			try
			{
				// Cleared before the tables are touched, so the entry is flagged deleted even if
				// it was never added here. The flag reaches disk only when its index is written
				// again.
				TheLog.Valid = 0;
				if (ByID.ContainsKey(TheLog.ID.ToString())) { ByID.Remove(TheLog.ID.ToString()); } 
				if (ByCacheID.ContainsKey(TheLog.CacheID.ToString()))
				{
					Hashtable Table = (Hashtable)ByCacheID[TheLog.CacheID.ToString()];
					if (Table.ContainsKey(TheLog.ID.ToString())) { Table.Remove(TheLog.ID.ToString()); } 
					// Drops an emptied cache entry so Contains(string) stays false for caches with
					// no logs.
					if (Table.Count == 0) { ByCacheID.Remove(TheLog.CacheID.ToString()); }
				}
			}
			catch(Exception ex)
			{
				throw new SDSException(ex, "Error removing log from index.");
			}
		}

		/// <summary>
		/// Removes the log with the given ID from this object.
		/// </summary>
		/// <param name="ID">The ID of th log to remove.</param>
		public void Remove(int ID)
		{
			// An unknown ID gives null here, and Remove then fails with an SDSException.
			LogX TheLog = (LogX)ByID[ID.ToString()];
			Remove(TheLog);
		}

		/// <summary>
		/// Replaces the log that has the same ID as OldLog with NewLog in this object.
		/// </summary>
		/// <param name="OldLog">The Log_ to be replaced.</param>
		/// <param name="NewLog">The Log_ that is the new data.</param>
		public void Replace(LogX OldLog, LogX NewLog)
		{
			try
			{
				if (OldLog.ID != NewLog.ID) { throw new Exception("Logs must have same ID on replace."); }
				// ByID is updated only when the ID is already present. The cache table below is
				// updated either way.
				if (ByID.ContainsKey(OldLog.ID.ToString())) { ByID[OldLog.ID.ToString()] = NewLog; } 
				if (ByCacheID.ContainsKey(OldLog.CacheID.ToString()))
				{
					Hashtable Table = (Hashtable)ByCacheID[OldLog.CacheID.ToString()];
					if (Table.ContainsKey(OldLog.ID.ToString())) { Table.Remove(OldLog.ID.ToString()); } 
					// An emptied table is kept when the cache is unchanged, because NewLog goes
					// straight back into it below.
					if (Table.Count == 0 && NewLog.CacheID != OldLog.CacheID) { ByCacheID.Remove(OldLog.CacheID.ToString()); }
				}
				Hashtable NewTable;
				if (!ByCacheID.ContainsKey(NewLog.CacheID.ToString())) { NewTable = new Hashtable(); } 
				else { NewTable = (Hashtable) ByCacheID[NewLog.CacheID.ToString()]; }
				NewTable[NewLog.ID.ToString()] = NewLog;
				ByCacheID[NewLog.CacheID.ToString()]= NewTable;
			}
			catch(Exception ex)
			{
				throw new SDSException(ex, "Error replacing log.");
			}
		}

		/// <summary>
		/// Tells whether this object contains the log with this ID.
		/// </summary>
		/// <param name="ID">The ID of the log to find.</param>
		/// <returns>true if this object has a log with this ID.</returns>
		public bool Contains(int ID)
		{
			return ByID.ContainsKey(ID.ToString());
		}

		/// <summary>
		/// Tells whether this object contains logs with this cache ID.
		/// </summary>
		/// <param name="CacheID">The cache ID of the log to find.</param>
		/// <returns>true if this object has a log with this cache ID.</returns>
		public bool Contains(string CacheID)
		{
			return ByCacheID.ContainsKey(CacheID);
		}

		/// <summary>
		/// Tells whether this object contains the given log.
		/// </summary>
		/// <param name="TheLog">The Log_ to find.</param>
		/// <returns>true if this object has the given Log.</returns>
		public bool Contains(LogX TheLog)
		{
			// Compares by reference, so a different LogX with the same ID is not found.
			return ByID.ContainsValue(TheLog);
		}

		/// <summary>
		/// Returns an array list that contains this object's index that can be bound to an
		/// ListView Control.
		/// To allow efficient access, it is advised that calls to this method be kept to a minimum.
		/// </summary>
		public ArrayList List
		{
			// A copy: adding or removing entries in the list leaves this object unchanged.
			get	{ return new ArrayList(ByID.Values); }
		}

		/// <summary>
		/// Returns a LogX with the given ID, with loaded record set to Log, if present.
		/// </summary>
		/// <param name="ID">The ID of the log to return.</param>
		/// <returns>the LogX with its record loaded, or null if there is no log with this ID.</returns>
		public LogX GetLog(int ID)
		{
			LogX TheLog = null;
			try
			{
				TheLog = (LogX)ByID[ID.ToString()];
				if (TheLog != null)
				{
					// Loads the record into the stored LogX itself, so the caller and this object
					// share the loaded Log_.
					ReadRecord(TheLog);
				}
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error getting log.");
			}
			return TheLog;
		}

		/// <summary>
		/// Returns a set of LogXs with the given IDs, with any loaded records set to Log, if present.
		/// </summary>
		/// <param name="LogList">A list of logs containing IDs identifying logs to return, or LogX that already contains.</param>
		/// <returns>a Hashtable of LogX keyed by ID.</returns>
		public Hashtable GetLogs(ArrayList LogList)
		{
			LogX TheLog;
			ArrayList LogsToRead = new ArrayList();
			Hashtable Return = new Hashtable();
			try
			{
				if (LogList.Count > 0)
				{
					// The first element decides how the whole list is read. Either all elements
					// are LogX, or all are IDs whose ToString() matches the keys; mixing them
					// fails the cast.
					object ALog = LogList[0];
					if (ALog is LogX)
					{
						foreach (LogX AnIndex in LogList)
						{
							LogsToRead.Add(AnIndex);
						}
					}
					else
					{
						foreach (object AnIndex in LogList) 
						{
							// IDs with no matching log are skipped silently.
							TheLog = (LogX)ByID[AnIndex.ToString()];
							if (TheLog != null)
							{
								LogsToRead.Add(TheLog);
							}
						}
					}
				}
				if (LogsToRead.Count > 0)
				{
					// Opens the record file once for the whole batch rather than once per log.
					ReadRecords(LogsToRead);
				}
				foreach (LogX x in LogsToRead)
				{
					// Hashtable.Add throws on a repeated ID, so a list naming a log twice ends in
					// an SDSException.
					Return.Add(x.ID.ToString(), x);
				}
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error getting logs.");
			}
			return Return;
		}

		/// <summary>
		/// Reduces the records of the logs in the given list without altering the index.
		/// </summary>
		/// <param name="LogList">A list of logs containing IDs identifying logs to reduce, or LogX that already contains.</param>
		public void ReduceLogs(ArrayList LogList)
		{
			try
			{
				if (LogList.Count > 0)
				{
					LogX TheLog;
					object ALog = LogList[0];
					// Uses the same first-element rule as GetLogs.
					if (ALog is LogX)
					{
						foreach (LogX AnIndex in LogList)
						{
							AnIndex.Reduce();
						}
					}
					else
					{
						foreach (object AnIndex in LogList) 
						{
							TheLog = (LogX)ByID[AnIndex.ToString()];
							if (TheLog != null)
							{
								// Only the in-memory record is dropped; neither file is touched.
								TheLog.Reduce();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error reducing logs.");
			}
		}

		/// <summary>
		/// Loads an index file and its log index into this object, and creates the file if specified.
		/// </summary>
		/// <param name="ThrowOnFileNotFound">
		/// If true, the method will throw an exception if the index file is not found.
		/// If false, the method will create any file that is missing.
		/// A ProgressException is thrown if the progress display is cancelled.
		/// </param>
		public void ReadIndexFile(bool ThrowOnFileNotFound)
		{
			// Open the new file
			FileStream TheFile = null;
			Stat Status = null;
			try
			{
				if (!File.Exists(vIndexFileName))
				{
					if (ThrowOnFileNotFound) { throw new Exception("File not found: " + vIndexFileName); }
					// A missing index also creates the record file, but only when that file is
					// absent as well. An existing record file is kept.
					CreateIndexFile();
					if (!File.Exists(vRecordFileName)) { CreateRecordFile(); }
				}
				TheFile = sds.NewFile(vIndexFileName, FileMode.Open);
				BinaryReader Reader = new BinaryReader(TheFile);
				int Version, RecordLength, Offset;
				long FileLengthLong;
				byte IsValidLog;
				string DataType;
				RecordLength = LogX.IndexLength;
				// Last position at which a whole 20-byte entry body can still start.
				FileLengthLong = TheFile.Length - RecordLength;
				// The progress maximum is the file length minus one entry body, which is the limit
				// the loop runs to.
				Status = new Stat("Reading log index...", (int)FileLengthLong);

				// Check that it's an SDS file
				DataType = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
				if (DataType != FileType) { throw new Exception(vIndexFileName + " is not a Smache database file."); }

				// Check version
				Version = Reader.ReadInt32();
				if (Version != FileVersion) { throw new Exception("Incompatible log index file version."); }

				// Load the data
				Offset = 8;
				// Each entry is 21 bytes: 1 valid byte and 20 bytes for ID, date ticks, cache ID
				// and record offset. They start at 8, after the header. For example, a 71-byte
				// file gives a limit of 51, so entries at 8, 29 and 50 are read.
				while (Offset <= FileLengthLong)
				{
					IsValidLog = Reader.ReadByte(); // Check whether the log at this position is valid
					// The position passed is the entry's valid byte, the same position UpdateIndex
					// seeks to when it overwrites the entry.
					if (IsValidLog == 1) { Add(new LogX(Reader.ReadBytes(RecordLength), Offset)); } // If it is, read the log from the file
					else { Reader.ReadBytes(RecordLength); } // Otherwise, just read it, but do nothing with it
					// Deleted entries still take up their 21 bytes, so the stepping holds whatever
					// their valid flag.
					Offset = Offset + RecordLength + 1;
					if (Status.SetProgressValue(Offset))
					{
						throw new ProgressException();
					}
				}
			}
			catch (ProgressException) { throw; }
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error reading log index file.");
			}
			finally
			{
				try{ if (Status != null) { Status.Close(); } }catch{}
				// Closes on another thread. The file may still be open for a moment after this
				// method returns.
				new CloseFile(TheFile);
			}
		}

		/// <summary>
		/// Reads the given log record and associates it with its index.
		/// </summary>
		/// <param name="TheLog">The LogX containing the file offset at which 
		/// point to read in the associated Log_.</param>
		private void ReadRecord(LogX TheLog)
		{
			// Open the new file
			FileStream TheFile = null;
			try
			{
				if (!File.Exists(vRecordFileName)) { throw new Exception("File not found: " + vRecordFileName); }
				TheFile = sds.NewFile(vRecordFileName, FileMode.Open);
				BinaryReader Reader = new BinaryReader(TheFile);
				int Version;
				short Length;
				string DataType;

				// Check that it's an SDS file
				DataType = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
				if (DataType != FileType) { throw new Exception(vRecordFileName + " is not a Smache database file."); }

				// Check version
				Version = Reader.ReadInt32();
				if (Version != FileVersion) { throw new Exception("Incompatible log record file version."); }

				// Load the data
				TheFile.Seek(TheLog.Offset, SeekOrigin.Begin);
				// A 2-byte length prefix, then that many bytes. These start with the log ID, which
				// is where Log_ begins parsing.
				Length = Reader.ReadInt16();
				new Log_(TheLog, Reader.ReadBytes(Length)); // Create a Log_ instance based on the bytes we read
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error reading log record.");
			}
			finally
			{
				new CloseFile(TheFile);
			}
		}

		/// <summary>
		/// Reads the given log records and associates them with their indexes.
		/// </summary>
		/// <param name="LogList">The list of LogXs into which to read.</param>
		private void ReadRecords(ArrayList LogList)
		{
			// Open the new file
			FileStream TheFile = null;
			try
			{
				if (!File.Exists(vRecordFileName)) { throw new Exception("File not found: " + vRecordFileName); }
				TheFile = sds.NewFile(vRecordFileName, FileMode.Open);
				BinaryReader Reader = new BinaryReader(TheFile);
				int Version;
				short Length;
				string DataType;

				// Check that it's an SDS file
				DataType = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
				if (DataType != FileType) { throw new Exception(vRecordFileName + " is not a Smache database file."); }

				// Check version
				Version = Reader.ReadInt32();
				if (Version != FileVersion) { throw new Exception("Incompatible log record file version."); }

				// Load the data
				foreach (LogX TheLog in LogList)
				{
					TheFile.Seek(TheLog.Offset, SeekOrigin.Begin);
					Length = Reader.ReadInt16();
					new Log_(TheLog, Reader.ReadBytes(Length)); // Create a Log_ instance based on the bytes we read
				}
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error reading log records.");
			}
			finally
			{
				new CloseFile(TheFile);
			}
		}
		
		/// <summary>
		/// Creates the index file with the identifying information.  Will overwrite the index if it already exists.
		/// </summary>
		private void CreateIndexFile()
		{
			// Open the new file
			FileStream TheFile = null;
			try
			{
				TheFile = sds.NewFile(vIndexFileName, FileMode.Create);
				BinaryWriter Writer = new BinaryWriter(TheFile);
				// Only the 4 tag bytes are written: the byte array overload adds no length prefix.
				// The header is therefore exactly 8 bytes, as the readers expect.
				Writer.Write(Encoding.ASCII.GetBytes(FileType));
				Writer.Write(FileVersion);
				Writer.Flush();
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error creating log index file.");
			}
			finally
			{
				try{ TheFile.Close(); }catch{}
			}
		}

		/// <summary>
		/// Creates the record file with the identifying information.  Will overwrite the records if it already exists.
		/// </summary>
		private void CreateRecordFile()
		{
			// Open the new file
			FileStream TheFile = null;
			try
			{
				TheFile = sds.NewFile(vRecordFileName, FileMode.Create);
				BinaryWriter Writer = new BinaryWriter(TheFile);
				Writer.Write(Encoding.ASCII.GetBytes(FileType));
				Writer.Write(FileVersion);
				Writer.Flush();
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error creating log record file.");
			}
			finally
			{
				try{ TheFile.Close(); }catch{}
			}
		}

		/// <summary>
		/// This method is used to update a single Log_ in the record file.
		/// The record is appended to the end of the record file and its index is then updated.
		/// Nothing is written unless the Log_ is loaded.
		/// </summary>
		/// <param name="TheLog">A LogX as passed back from a call to the
		/// Logs.GetLog method.</param>
		public void UpdateLogRecord(LogX TheLog)
		{
			// Open the new file
			FileStream TheFile = null;
			try
			{
				if (!File.Exists(vRecordFileName)) { CreateRecordFile(); }
				// An unloaded log writes nothing, not even its index. The record file may still
				// have been created above.
				if (TheLog.Status != LoadStatus.Log) { return; }
				TheFile = sds.NewFile(vRecordFileName, FileMode.Open, FileAccess.ReadWrite);
				BinaryReader Reader = new BinaryReader(TheFile);
				BinaryWriter Writer = new BinaryWriter(TheFile);
				int Version;
				string DataType;

				// Check that it's an SDS file
				DataType = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
				if (DataType != FileType) { throw new Exception(vRecordFileName + " is not a Smache database file."); }

				// Check version
				Version = Reader.ReadInt32();
				if (Version != FileVersion) { throw new Exception("Incompatible log record file version."); }

				// Write out the data
				TheFile.Seek(0, SeekOrigin.End);
				// The position is cast to int, the same 32-bit width the index stores offsets in.
				TheLog.Offset = (int)TheFile.Position;
				Writer.Write(TheLog.Log.FileString);
				Writer.Flush();

				// Write out the corresponding index
				UpdateIndex(TheLog);
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error updating log record.");
			}
			finally
			{
				new CloseFile(TheFile);
			}
		}

		/// <summary>
		/// This method is used to update Log_s in the record file.
		/// Each loaded record is appended to the end of the record file, then the
		/// indexes of all logs in the list are updated.
		/// </summary>
		/// <param name="LogList">A list of LogXs as passed back from a call to the
		/// Logs.GetLogs method with their Status set to Log.</param>
		/// <param name="Status">A Status object to use for a progress indicator.  This 
		/// method will call Status.Increment using the given increment.</param>
		/// <param name="Increment">The amount to increment the status bar on each 
		/// update.</param>
		public void UpdateLogRecords(ArrayList LogList, Stat Status, double Increment)
		{
			// Open the new file
			FileStream TheFile = null;
			try
			{
				if (!File.Exists(vRecordFileName)) { CreateRecordFile(); }
				// Runs after the file check, so an empty list still creates a missing record file.
				if (LogList.Count == 0) { return; }
				TheFile = sds.NewFile(vRecordFileName, FileMode.Open, FileAccess.ReadWrite);
				BinaryReader Reader = new BinaryReader(TheFile);
				BinaryWriter Writer = new BinaryWriter(TheFile);
				int Version;
				string DataType;

				// Check that it's an SDS file
				DataType = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
				if (DataType != FileType) { throw new Exception(vRecordFileName + " is not a Smache database file."); }

				// Check version
				Version = Reader.ReadInt32();
				if (Version != FileVersion) { throw new Exception("Incompatible log record file version."); }

				// Write out the data
				foreach(LogX TheLog in LogList)
				{
					if (TheLog.Status == LoadStatus.Log)
					{
						TheFile.Seek(0, SeekOrigin.End);
						TheLog.Offset = (int)TheFile.Position;
						Writer.Write(TheLog.Log.FileString);
					}
					// Advances once per log, whether or not it was loaded. Together with
					// UpdateIndexes the bar moves twice the list's length times Increment.
					if (Status != null) { Status.Increment(Increment); }
				}
				Writer.Flush();

				// Write out the corresponding indexes
				UpdateIndexes(LogList, Status, Increment);
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error updating log records.");
			}
			finally
			{
				new CloseFile(TheFile);
			}
		}

		/// <summary>
		/// A private method to update a single log index in the index file, used by the 
		/// UpdateLogRecord methods.  It creates the file first, if it does not exist.
		/// It always writes a log index, regardless of whether the log has been loaded or not.
		/// This method will not be called by user methods because to work properly the
		/// LogX must be in context of loaded record information.  Additionally this method
		/// performs virtually no error checking.
		/// </summary>
		/// <param name="TheLog">The log index to update.</param>
		private void UpdateIndex(LogX TheLog)
		{
			// Open the new file
			FileStream TheFile = null;
			try
			{
				if (!File.Exists(vIndexFileName)) { CreateIndexFile(); } 
				TheFile = sds.NewFile(vIndexFileName, FileMode.Open, FileAccess.ReadWrite);
				BinaryReader Reader = new BinaryReader(TheFile);
				BinaryWriter Writer = new BinaryWriter(TheFile);
				int Version;
				string DataType;

				// Check that it's an SDS file
				DataType = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
				if (DataType != FileType) { throw new Exception(vIndexFileName + " is not a Smache database file."); }

				// Check version
				Version = Reader.ReadInt32();
				if (Version != FileVersion) { throw new Exception("Incompatible log index file version."); }

				// Find the offset
				if (TheLog.IOffset < 0) // This logs index does not have a current position in the file - write it fresh
				{
					TheFile.Seek(0, SeekOrigin.End);
					TheLog.IOffset = (int)TheFile.Position;
				}
				else // this log index has a current position in the file - overwrite up the recalled position
				{
					// Overwrites the whole 21-byte entry, valid byte included, in place.
					TheFile.Seek(TheLog.IOffset, SeekOrigin.Begin);
				}
				// Write the index to that position
				Writer.Write(TheLog.FileString);
				Writer.Flush();
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error updating log index.");
			}
			finally
			{
				new CloseFile(TheFile);
			}
		}

		/// <summary>
		/// A private method to update a list of log indexes in the index file, used by the 
		/// UpdateLogRecords methods.  It creates the file first, if it does not exist.
		/// It always writes a log index, regardless of whether the log has been loaded or not.
		/// This method will not be called by user methods because to work properly the
		/// LogXs must be in context of loaded record information.  Additionally this method
		/// performs virtually no error checking.
		/// </summary>
		/// <param name="LogList">The log indexes to update.</param>
		/// <param name="Status">An object to increment a status barwith as
		/// data is written to the index file.</param>
		/// <param name="Increment">The amount to increment the status bar on each 
		/// update.</param>
		private void UpdateIndexes(ArrayList LogList, Stat Status, double Increment)
		{
			// Open the new file
			FileStream TheFile = null;
			try
			{
				if (!File.Exists(vIndexFileName)) { CreateIndexFile(); } 
				TheFile = sds.NewFile(vIndexFileName, FileMode.Open, FileAccess.ReadWrite);
				BinaryReader Reader = new BinaryReader(TheFile);
				BinaryWriter Writer = new BinaryWriter(TheFile);
				int Version;
				string DataType;

				// Check that it's an SDS file
				DataType = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
				if (DataType != FileType) { throw new Exception(vIndexFileName + " is not a Smache database file."); }

				// Check version
				Version = Reader.ReadInt32();
				if (Version != FileVersion) { throw new Exception("Incompatible log index file version."); }

				// Find the offset
				foreach(LogX TheLog in LogList)
				{
					// A new index is appended and existing ones overwritten in place, one seek per
					// log.
					if (TheLog.IOffset < 0) // This logs index does not have a current position in the file - write it fresh
					{
						TheFile.Seek(0, SeekOrigin.End);
						TheLog.IOffset = (int)TheFile.Position;
					}
					else // this log index has a current position in the file - overwrite up the recalled position
					{
						TheFile.Seek(TheLog.IOffset, SeekOrigin.Begin);
					}
					// Write the index to that position
					Writer.Write(TheLog.FileString);
					if (Status != null) { Status.Increment(Increment); }
				}
				// One flush for the whole batch, after the last entry is written.
				Writer.Flush();
			}
			catch (Exception ex)
			{
				throw new SDSException(ex, "Error updating log indexes.");
			}
			finally
			{
				new CloseFile(TheFile);
			}
		}
	}
}
