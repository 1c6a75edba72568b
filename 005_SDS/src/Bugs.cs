/*
 * Holds the bug index in memory and keeps it in step with two binary files, each starting with a
 * four-byte ASCII tag and the Int32 version 1000. The index file holds 13-byte entries; the record
 * file holds size-prefixed records, appended and located through each entry's offset. ByID maps ID
 * strings to BugX, and ByCacheID maps cache ID strings to tables of that cache's bugs. Add, Remove
 * and Replace keep both maps in step. Construct first, since that authorizes BugX and Bug_. Then
 * ReadIndexFile loads entries, GetBug or GetBugs load records on demand, and the update methods
 * append records and rewrite entries.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using STool;

namespace SDS
{
	public class Bugs: IEnumerable
	{
		/// <summary>
		/// None means no ID yet, Index means the index entry only, and Bug means the record is also
		/// loaded, as decided by BugX.Status.
		/// </summary>
		public enum LoadStatus: byte
		{
			None = 0,
			Index = 1,
			Bug = 2
		};
		private const string FileType = "smch";
		public const int FileVersion = 1000;
		/// <summary>
		/// Keys are ID strings such as "42", so every lookup goes through ToString of the ID.
		/// </summary>
		private Hashtable ByID;
		/// <summary>
		/// Each value is an inner Hashtable from ID string to BugX. A cache's entry is removed once
		/// its last bug is removed.
		/// </summary>
		private Hashtable ByCacheID;
		/// <summary>
		/// Holds the highest ID seen so far; Add raises it and NextID advances it.
		/// </summary>
		private int vCurID;
		private string vIndexFileName;
		private string vRecordFileName;

		public static bool Authorized
		{
			get { return vAuthorized; }
		}
		private static bool vAuthorized = false;
		private static bool Authorize(string AssemblyName)
		{
			if(!(	 AssemblyName.StartsWith("Smache,")
				||	 AssemblyName.StartsWith("SDS,")
				||	 AssemblyName.StartsWith("SExport,")
				||	 AssemblyName.StartsWith("STool,")))
				throw new SDSAuthorizedException();

			return true;
		}

		public Bugs(string RecFileName, string IndFileName)
		{
			vAuthorized = Authorize(Assembly.GetCallingAssembly().FullName);

			ByID = new Hashtable();
			ByCacheID = new Hashtable();
			vCurID = 0;
			vIndexFileName = IndFileName;
			vRecordFileName = RecFileName;
		}

		public IEnumerator GetEnumerator()
		{
			return ByID.Values.GetEnumerator();
		}

		public int Count
		{
			get {return ByID.Count;}
		}

		public BugX this[int ID]
		{
			get {return (BugX) ByID[ID.ToString()];}
		}

		/// <summary>
		/// Returns null when no bug belongs to that cache ID.
		/// </summary>
		public Hashtable this[string CacheID]
		{
			get {return (Hashtable) ByCacheID[CacheID];}
		}

		/// <summary>
		/// Pre-increments, so after loading IDs 3 and 7 the next call returns 8.
		/// </summary>
		public int NextID()
		{
			vCurID ++;
			return vCurID;
		}

		public void Add(BugX TheBug)
		{
			try
			{
				if(TheBug.ID < 0)
					throw new Exception ("Bug does not have a valid ID.");
				// Raising vCurID here keeps NextID from handing out an ID that was already loaded
				// or added.
				vCurID = Math.Max (vCurID, TheBug.ID);

				ByID[TheBug.ID.ToString()] = (BugX) TheBug;

				// The cache group is fetched, or created when missing, and then stored back, so
				// the first bug of a cache creates its group.
				Hashtable TempBugs = (Hashtable) ByCacheID[TheBug.CacheID.ToString()];
				if(TempBugs == null)	TempBugs = new Hashtable();
				TempBugs[TheBug.ID.ToString()] = TheBug;
				ByCacheID[TheBug.CacheID.ToString()] = TempBugs;
				// Marks the entry valid, so the next index write for this bug keeps it.
				TheBug.Valid = 1;
			}
			catch(Exception e)
			{
				throw new SDSException (e, "Error adding travelbug to index.");
			}
		}

		public void Remove(BugX TheBug)
		{
			try
			{
				if(ByID.ContainsKey(TheBug.ID.ToString()))
					ByID.Remove (TheBug.ID.ToString());

				if(ByCacheID.ContainsKey(TheBug.CacheID.ToString()))
				{
					Hashtable TempBugs = (Hashtable) ByCacheID[TheBug.CacheID.ToString()];
					if(TempBugs.ContainsKey(TheBug.ID.ToString()))
						TempBugs.Remove(TheBug.ID.ToString());
					if(TempBugs.Count == 0)
						ByCacheID.Remove(TheBug.CacheID.ToString());
				}
				// Valid 0 goes into the entry's first byte when this bug's index entry is next
				// written, and ReadIndexFile skips such entries.
				TheBug.Valid = 0;
			}
			catch(Exception e)
			{
				throw new SDSException (e, "Error removing travelbug from index.");
			}
		}
		public void Remove(int ID)
		{
			// An unknown ID gives null here, and the call below then fails inside its try, which
			// surfaces as SDSException.
			BugX TheBug = (BugX) ByID[ID.ToString()];
			Remove(TheBug);
		}

		public void Replace(BugX OldBug, BugX NewBug)
		{
			try
			{
				if(OldBug.ID != NewBug.ID)
					throw new Exception("Bugs must have same ID on replace.");

				// ByID is only overwritten when the ID is already present.
				if(ByID.ContainsKey(OldBug.ID.ToString()))
					ByID[OldBug.ID.ToString()] = NewBug;

				Hashtable TempBugs;
				if(ByCacheID.ContainsKey(OldBug.CacheID.ToString()))
				{
					TempBugs = (Hashtable) ByCacheID[OldBug.CacheID.ToString()];
					if(TempBugs.ContainsKey(OldBug.ID.ToString()))
						TempBugs.Remove(OldBug.ID.ToString());
					// An emptied group is kept when the cache ID stays the same, because NewBug is
					// put back into it just below.
					if(TempBugs.Count == 0 && NewBug.CacheID != OldBug.CacheID)
						ByCacheID.Remove(OldBug.CacheID.ToString());
				}
				
				// For example, moving a bug from cache 5 to cache 9 takes it out of group "5" and
				// drops that group if it is now empty. The bug is then added to group "9", which
				// is created if needed.
				if(!ByCacheID.ContainsKey(NewBug.CacheID.ToString()))
					TempBugs = new Hashtable();
				else
					TempBugs = (Hashtable) ByCacheID[NewBug.CacheID.ToString()];
				TempBugs[NewBug.ID.ToString()] = NewBug;
				ByCacheID[NewBug.CacheID.ToString()] = TempBugs;
			}
			catch(Exception e)
			{
				throw new SDSException (e, "Error replacing bug.");
			}
		}

		public bool Contains(int ID)
		{	return ByID.ContainsKey(ID.ToString());	}

		public bool Contains(string CacheID)
		{	return ByCacheID.ContainsKey(CacheID);	}

		/// <summary>
		/// ContainsValue scans every entry and compares references, since BugX does not override
		/// Equals.
		/// </summary>
		public bool Contains(BugX TheBug)
		{	return ByID.ContainsValue(TheBug);	}

		public ArrayList List
		{
			get 
			{
				// Copies the values, so changes to the returned list leave the index untouched.
				ArrayList Bugs = new ArrayList();
				Bugs.AddRange (ByID.Values);
				return Bugs;
			}
		}

		public BugX GetBug(int ID)
		{
			BugX TheBug = null;

			try
			{
				TheBug = (BugX)ByID[ID.ToString()];
				// Loading attaches a Bug_ to the same BugX object that stays in the index. An
				// unknown ID returns null.
				if(TheBug != null)	ReadRecord(TheBug);
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error getting travelbug.");
			}
			return TheBug;
		}

		public Hashtable GetBugs(ArrayList BugList)
		{
			BugX TheBug;
			object o;
			ArrayList RecsToGet = new ArrayList();
			Hashtable Bugs = new Hashtable();

			try
			{
				// The type of the first element decides how the whole list is read. BugX objects
				// are used as given; anything else is looked up by its ToString as an ID, and
				// unknown IDs are dropped.
				if(BugList.Count > 0)
				{
					o = BugList[0];
					if(o is BugX)
						foreach (BugX Element in BugList)
							RecsToGet.Add(Element);
					else
					{
						foreach (object Element in BugList)
						{
							TheBug = (BugX)ByID[Element.ToString()];
							if(TheBug != null)	RecsToGet.Add(TheBug);
						}
					}
				}
				// All records are read through one open file rather than one open per bug.
				if(RecsToGet.Count > 0)	ReadRecords(RecsToGet);

				foreach (BugX Element in RecsToGet)
					Bugs.Add(Element.ID.ToString(), Element);
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error getting travelbugs.");
			}
			return Bugs;
		}

		public void ReduceBugs(ArrayList BugList)
		{
			try
			{
				if(BugList.Count > 0)
				{
					BugX TheBug;
					object o = BugList[0];
					// Uses the same element-type rule as GetBugs. Reducing frees the loaded
					// records but keeps the index entries.
					if(o is BugX)
						foreach (BugX Element in BugList)
							Element.Reduce();
					else
					{
						foreach (object Element in BugList)
						{
							TheBug = (BugX)ByID[Element.ToString()];
							if(TheBug != null)	TheBug.Reduce();
						}
					}
				}
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error reducing travelbugs.");
			}
		}

		public void ReadIndexFile(bool ThrowOnFileNotFound)
		{
			FileStream FS = null;
			BinaryReader BR;
			int Index, RecSize;
			byte IsValid;
			string TheString;
			long FileSize;
			Stat S = null;

			try
			{
				if(!File.Exists(vIndexFileName))
				{
					if(ThrowOnFileNotFound)	throw new Exception ("File not found: " + vIndexFileName);
					// A missing index starts as a header-only file, and the record file is also
					// created if it is missing.
					CreateIndexFile();
					if(!File.Exists(vRecordFileName))
						CreateRecordFile();
				}

				FS = sds.NewFile (vIndexFileName, FileMode.Open);
				BR = new BinaryReader(FS);
				RecSize = 3 * 4;
				// Subtracting 12 stops the loop before running past the last 13-byte entry. With
				// one entry the file is 21 bytes and FileSize is 9, so Index 8 reads it and Index
				// 21 ends the loop.
				FileSize = FS.Length - RecSize;
				S = new Stat("Reading travelbug index...", (int)FileSize);

				TheString = System.Text.Encoding.ASCII.GetString (BR.ReadBytes(4), 0, 4);
				if(TheString != FileType)
					throw new Exception (vIndexFileName + " is not a Smache database file.");

				RecSize = (int)BR.ReadInt32();
				if(RecSize != FileVersion)
					throw new Exception ("Incompatible travelbug index file version.");

				Index = 8;
				while (Index <= FileSize)
				{
					// Entries with a flag other than 1 are still read past, so the next entry
					// stays aligned.
					IsValid = BR.ReadByte();
					if(IsValid == 1)
						Add (new BugX(BR.ReadBytes(3 * 4), Index));
					else
						BR.ReadBytes(3 * 4);
					Index += 3 * 4 + 1;
					if (S.SetProgressValue (Index)) throw new ProgressException();
				}
			}
			catch(ProgressException)
			{
				throw;
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error reading travelbug index file.");
			}
			finally
			{
				try{S.Close();}catch{}
				new CloseFile (FS);
			}
		}

		private void ReadRecord (BugX TheBug)
		{
			FileStream FS = null;
			try
			{
				if(!File.Exists(vRecordFileName))
					throw new Exception ("File not found: " + vRecordFileName);

				FS = sds.NewFile (vRecordFileName, FileMode.Open);
				BinaryReader BR = new BinaryReader(FS);

				string TheString = System.Text.Encoding.ASCII.GetString (BR.ReadBytes(4), 0, 4);
				if(TheString != FileType)
					throw new Exception (vRecordFileName + " is not a Smache database file.");

				int RecSize = (int)BR.ReadInt32();
				if(RecSize != FileVersion)
					throw new Exception ("Incompatible travelbug record file version.");

				// Offset points at the record's Int16 size field, which gives the number of bytes
				// that follow.
				FS.Seek (TheBug.Offset, 0);
				short RecordSize = BR.ReadInt16();
				// The new Bug_ links itself to TheBug, and that link is the only result kept.
				new Bug_(TheBug, BR.ReadBytes(RecordSize));
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error reading travelbug record.");
			}
			finally
			{
				new CloseFile(FS);
			}
		}
		private void ReadRecords (ArrayList BugList)
		{
			FileStream FS = null;
			try
			{
				if(!File.Exists(vRecordFileName))
					throw new Exception ("File not found: " + vRecordFileName);

				FS = sds.NewFile (vRecordFileName, FileMode.Open);
				BinaryReader BR = new BinaryReader(FS);

				string TheString = System.Text.Encoding.ASCII.GetString (BR.ReadBytes(4), 0, 4);
				if(TheString != FileType)
					throw new Exception (vRecordFileName + " is not a Smache database file.");

				int RecSize = (int)BR.ReadInt32();
				if(RecSize != FileVersion)
					throw new Exception ("Incompatible travelbug record file version.");

				foreach (BugX TheBug in BugList)
				{
					FS.Seek (TheBug.Offset, 0);
					short RecordSize = BR.ReadInt16();
					new Bug_(TheBug, BR.ReadBytes(RecordSize));
				}
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error reading travelbug records.");
			}
			finally
			{
				new CloseFile(FS);
			}
		}

		/// <summary>
		/// FileMode.Create replaces any existing file, leaving just the 8-byte header.
		/// </summary>
		private void CreateIndexFile()
		{
			FileStream FS = null;
			try
			{
				FS = sds.NewFile (vIndexFileName, FileMode.Create);
				BinaryWriter BW = new BinaryWriter(FS);
				BW.Write (System.Text.Encoding.ASCII.GetBytes(FileType));
				BW.Write (FileVersion);

				BW.Flush();
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error creating travelbug index file.");
			}
			finally
			{
				try{FS.Close();}catch{}
			}
		}

		private void CreateRecordFile()
		{
			FileStream FS = null;
			try
			{
				FS = sds.NewFile (vRecordFileName, FileMode.Create);
				BinaryWriter BW = new BinaryWriter(FS);
				BW.Write (System.Text.Encoding.ASCII.GetBytes(FileType));
				BW.Write (FileVersion);

				BW.Flush();
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error creating travelbug record file.");
			}
			finally
			{
				try{FS.Close();}catch{}
			}
		}

		public void UpdateBugRecord (BugX TheBug)
		{
			FileStream FS = null;
			try
			{
				if(!File.Exists(vRecordFileName))
					CreateRecordFile();

				// Only a bug with a loaded record is written. Otherwise the method returns before
				// the index is touched, although the record file may already have been created
				// above.
				if (TheBug.Status != LoadStatus.Bug)	return;
				
				FS = sds.NewFile (vRecordFileName, FileMode.Open, FileAccess.ReadWrite);
				BinaryReader BR = new BinaryReader(FS);
				BinaryWriter BW = new BinaryWriter(FS);

				// The header is checked before writing, so a file with another tag or version is
				// not appended to.
				string TheString = System.Text.Encoding.ASCII.GetString (BR.ReadBytes(4), 0, 4);
				if(TheString != FileType)
					throw new Exception (vRecordFileName + " is not a Smache database file.");

				int RecSize = (int)BR.ReadInt32();
				if(RecSize != FileVersion)
					throw new Exception ("Incompatible travelbug record file version.");

				// Records are always appended, never rewritten in place. The old copy stays in the
				// file, and the entry's Offset moves to the new one.
				FS.Seek(0, SeekOrigin.End);
				TheBug.Offset = (int)FS.Position;
				BW.Write ((byte[]) TheBug.Bug.FileString);
				BW.Flush();

				// The index entry must be rewritten after Offset changes, or it would still point
				// at the old record.
				UpdateIndex (TheBug);
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error updating travelbug record.");
			}
			finally
			{
				new CloseFile(FS);
			}
		}
		public void UpdateBugRecords (ArrayList BugList, Stat Status, double Increment)
		{
			FileStream FS = null;
			try
			{
				if(!File.Exists(vRecordFileName))
					CreateRecordFile();

				if (BugList.Count == 0)	return;
				
				FS = sds.NewFile (vRecordFileName, FileMode.Open, FileAccess.ReadWrite);
				BinaryReader BR = new BinaryReader(FS);
				BinaryWriter BW = new BinaryWriter(FS);

				string TheString = System.Text.Encoding.ASCII.GetString (BR.ReadBytes(4), 0, 4);
				if(TheString != FileType)
					throw new Exception (vRecordFileName + " is not a Smache database file.");

				int RecSize = (int)BR.ReadInt32();
				if(RecSize != FileVersion)
					throw new Exception ("Incompatible travelbug record file version.");

				foreach (BugX TheBug in BugList)
				{
					// Unloaded bugs keep their old offset, but their index entries are still
					// rewritten below, so Valid changes reach the file.
					if (TheBug.Status == LoadStatus.Bug)
					{
						FS.Seek(0, SeekOrigin.End);
						TheBug.Offset = (int)FS.Position;
						BW.Write ((byte[]) TheBug.Bug.FileString);
					}
					// Status advances once per bug here and once more in UpdateIndexes, so a full
					// run adds twice the list count times Increment.
					if(Status != null)	Status.Increment(Increment);
				}
				BW.Flush();

				UpdateIndexes (BugList, Status, Increment);
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error updating travelbug records.");
			}
			finally
			{
				new CloseFile(FS);
			}
		}

		private void UpdateIndex (BugX TheBug)
		{
			FileStream FS = null;
			try
			{
				if(!File.Exists(vIndexFileName))
					CreateIndexFile();
				
				FS = sds.NewFile (vIndexFileName, FileMode.Open, FileAccess.ReadWrite);
				BinaryReader BR = new BinaryReader(FS);
				BinaryWriter BW = new BinaryWriter(FS);

				string TheString = System.Text.Encoding.ASCII.GetString (BR.ReadBytes(4), 0, 4);
				if(TheString != FileType)
					throw new Exception (vIndexFileName + " is not a Smache database file.");

				int RecSize = (int)BR.ReadInt32();
				if(RecSize != FileVersion)
					throw new Exception ("Incompatible travelbug index file version.");

				// A negative IOffset means the bug has no entry yet. One is appended, and its
				// position is kept for later in-place overwrites.
				if(TheBug.IOffset < 0)
				{
					FS.Seek(0, SeekOrigin.End);
					TheBug.IOffset = (int)FS.Position;
				}
				else
					FS.Seek(TheBug.IOffset, 0);
				// Writes the full 13-byte entry, validity byte first, in the layout ReadIndexFile
				// expects at IOffset.
				BW.Write ((byte[]) TheBug.FileString);
				BW.Flush();
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error updating travelbug index.");
			}
			finally
			{
				new CloseFile(FS);
			}
		}

		private void UpdateIndexes (ArrayList BugList, Stat Status, double Increment)
		{
			FileStream FS = null;
			try
			{
				if(!File.Exists(vIndexFileName))
					CreateIndexFile();
				
				FS = sds.NewFile (vIndexFileName, FileMode.Open, FileAccess.ReadWrite);
				BinaryReader BR = new BinaryReader(FS);
				BinaryWriter BW = new BinaryWriter(FS);

				string TheString = System.Text.Encoding.ASCII.GetString (BR.ReadBytes(4), 0, 4);
				if(TheString != FileType)
					throw new Exception (vIndexFileName + " is not a Smache database file.");

				int RecSize = (int)BR.ReadInt32();
				if(RecSize != FileVersion)
					throw new Exception ("Incompatible travelbug index file version.");

				foreach (BugX TheBug in BugList)
				{
					if(TheBug.IOffset < 0)
					{
						FS.Seek(0, SeekOrigin.End);
						TheBug.IOffset = (int)FS.Position;
					}
					else
						FS.Seek(TheBug.IOffset, 0);
					BW.Write ((byte[]) TheBug.FileString);
					if(Status != null)	Status.Increment(Increment);
				}
				BW.Flush();
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error updating travelbug indexes.");
			}
			finally
			{
				new CloseFile(FS);
			}
		}
	}
}
