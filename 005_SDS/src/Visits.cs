/*
 * Holds visit index entries in memory, keyed by visit ID and grouped by cache ID, and stores them
 * in two binary files. The index file holds fixed 14-byte entries and the record file holds
 * variable-length visit records. Both files start with an 8-byte header, a four-character type tag
 * then an Int32 version, which every read or update checks first. ReadIndexFile fills the tables,
 * GetVisit and GetVisits attach full records by seeking to each entry's offset, and the
 * UpdateVisitRecord methods append records and then rewrite the matching index entries. The
 * constructor must run before any visit object is built, because it sets the static authorization
 * flag those classes check.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections;

using STool;

namespace SDS
{
	public class Visits : IEnumerable
	{
		private const string FileType = "smch";
		public const int FileVersion = 1000;

		public enum VisitTypes : byte
		{
			Found = 25,
			DidNotFind = 15,
			WriteNote = 10,
			FirstToFind = 30,
			Attended = 20,
			Unknown = 5,
			None = 0,
			/// <summary>
			/// No explicit value, so it takes the value after None, which is 1.
			/// </summary>
			Maintenance
		}
	
		public enum LoadStatus : byte
		{
			None = 0,
			Index = 1,
			Visit = 2
		}

		/// <summary>
		/// Visit ID as text mapped to its VisitX.
		/// </summary>
		private Hashtable ByID;
		/// <summary>
		/// Cache ID as text mapped to a Hashtable of that cache's VisitX entries, keyed by visit ID
		/// as text.
		/// </summary>
		private Hashtable ByCacheID;
		
		/// <summary>
		/// Highest visit ID seen so far; NextID hands out values above it.
		/// </summary>
		private int vCurID;
		private string vIndexFileName;
		private string vRecordFileName;
		
		private static bool vAuthorized = false;
		public static bool Authorized
		{
			get { return vAuthorized; }
		}

		/// <summary>
		/// Accepts only assemblies whose full name starts with one of the listed prefixes. Any
		/// other caller gets SDSAuthorizedException, so this never returns false.
		/// </summary>
		private static bool Authorize(string AssemblyName)
		{
			if 
				(
				!AssemblyName.StartsWith("Smache,") && 
				!AssemblyName.StartsWith("SDS,") && 
				!AssemblyName.StartsWith("SExport,") &&
                !AssemblyName.StartsWith("STool,")
				)
			{
				throw new SDSAuthorizedException();
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// None maps to the empty string, and any value not listed, including Unknown, maps to
		/// "Unknown"; TypeFromText maps each of these strings back.
		/// </summary>
		public static string TypeToText(VisitTypes Type)
		{
			switch (Type)
			{
				case VisitTypes.Attended: return "Attended Event";

				case VisitTypes.DidNotFind: return "Did Not Find";

				case VisitTypes.WriteNote: return "Write Note";
					
				case VisitTypes.FirstToFind: return "First to Find";

				case VisitTypes.Found: return "Found";

				case VisitTypes.Maintenance: return "Maintenance";

				case VisitTypes.None: return "";

				default: return "Unknown";
			}
		}

		public static VisitTypes TypeFromText(string Type)
		{
			switch (Type)
			{
				case "Attended Event": return VisitTypes.Attended;

				case "Did Not Find": return VisitTypes.DidNotFind;
					
				case "Write Note": return VisitTypes.WriteNote;
					
				case "First to Find": return VisitTypes.FirstToFind;
					
				case "Found": return VisitTypes.Found;

				case "Maintenance": return VisitTypes.Maintenance;
					
				case "": return VisitTypes.None;

				default: return VisitTypes.Unknown;
			}
		}

		public Visits(string RecFileName, string IndFileName)
		{
			// Checks the assembly that called this constructor. A failed check throws before the
			// assignment, so a flag already set by an earlier instance stays set.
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


		/*_____________________________________________________*/
	
		public int Count
		{
			get { return ByID.Count; }
		}

		public VisitX this[int ID]
		{
			get { return (VisitX)ByID[ID.ToString()]; }
		}

		/// <summary>
		/// Gives null when no visit has that cache ID; the key must be the ID's decimal text.
		/// </summary>
		public Hashtable this[string CacheID]
		{
			get { return (Hashtable)ByCacheID[CacheID]; }
		}
		
		/*_____________________________________________________*/
	
		public int NextID()
		{
			// After adding visits with IDs 3 and 7, this returns 8, then 9.
			vCurID++;
			return vCurID;
		}
		
		public void Add(VisitX TheVisit)
		{
			try
			{
                // Marks the entry live, so the next index write stores it with valid byte 1.
                TheVisit.Valid = 1;
				vCurID = Math.Max(vCurID, TheVisit.ID);

				// Indexer assignment rather than Add, so re-adding an ID replaces the stored entry
				// instead of throwing.
				ByID[TheVisit.ID.ToString()] = TheVisit;

				Hashtable X = (Hashtable)ByCacheID[TheVisit.CacheID.ToString()];

				if (X == null)
				{
					X = new Hashtable();
				}

				X[TheVisit.ID.ToString()] = TheVisit;
				// Stored back because the table may have just been created above.
				ByCacheID[TheVisit.CacheID.ToString()] = X;
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error adding visit to index.");
			}
		}


		public void Remove(VisitX TheVisit)
		{
			try
			{
                // Valid 0 makes the entry read as deleted if it is written to the index file
                // again, since ReadIndexFile loads only entries whose valid byte is 1.
                TheVisit.Valid = 0;

				if (ByID.ContainsKey(TheVisit.ID.ToString()))
				{
					ByID.Remove(TheVisit.ID.ToString());
				}

				if (ByCacheID.ContainsKey(TheVisit.CacheID.ToString()))
				{
					Hashtable X = (Hashtable)ByCacheID[TheVisit.CacheID.ToString()];

					if (X.ContainsKey(TheVisit.ID.ToString()))
					{
						X.Remove(TheVisit.ID.ToString());
					}

					// Drops the cache's table once it is empty, so Contains(string) and the string
					// indexer stop reporting that cache.
					if (X.Count == 0)
					{
						ByCacheID.Remove(TheVisit.CacheID.ToString());
					}
				}
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error removing visit from index.");
			}
		}


		public void Remove(int ID)
		{
			// An unknown ID gives null here, and the null access in the other overload is rethrown
			// as SDSException.
			VisitX CurV = (VisitX)ByID[ID.ToString()];
			
			Remove(CurV);
		}

		public bool Contains(int ID)
		{
			return ByID.ContainsKey(ID.ToString());
		}


		public bool Contains(string CacheID)
		{
			return ByCacheID.ContainsKey(CacheID);
		}

		public bool Contains(VisitX TheVisit)
		{
			return ByID.ContainsValue(TheVisit);
		}


		public ArrayList List
		{
			get { return new ArrayList(ByID.Values); }
		}


		/// <summary>
		/// Gives null for an unknown ID; otherwise the entry comes back with its record read from
		/// disk and attached.
		/// </summary>
		public VisitX GetVisit(int ID)
		{
			VisitX NextVisit = null;

            try
            {
			    NextVisit = (VisitX)ByID[ID.ToString()];

                if (NextVisit != null)
                {
				    ReadRecord(NextVisit);
                }
            }
			catch (Exception e)
			{
				throw new SDSException(e, "Error getting visit.");
			}

			return NextVisit;
		}


		public Hashtable GetVisits(ArrayList VisitList)
		{
			ArrayList ToRead = new ArrayList();
			Hashtable Loaded = new Hashtable();

			try
			{
				// The first element decides the list's kind. It is either VisitX entries or IDs,
				// meaning any object whose ToString gives the key. IDs with no entry are skipped,
				// and a mixed list fails a cast that is rethrown as SDSException.
				if (VisitList.Count > 0)
				{
					object o = VisitList[0];

					if (o is VisitX)
					{
						foreach (VisitX v in VisitList)
						{
							ToRead.Add(v);
						}
					}
					else
					{
						foreach (object i in VisitList)
						{
							VisitX v = (VisitX)ByID[i.ToString()];

							if (v != null)
							{
								ToRead.Add(v);
							}
						}
					}
				}

				if (ToRead.Count > 0)
				{
					ReadRecords(ToRead);
				}

				// Hashtable.Add throws on a repeated key, so a list naming the same visit twice
				// ends in SDSException.
				foreach (VisitX v in ToRead)
				{
					Loaded.Add(v.ID.ToString(), v);
				}
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error getting visits.");
			}

			return Loaded;
		}


		/// <summary>
		/// Uses the same list rules as GetVisits; each matching entry drops its record and falls
		/// back to Index status.
		/// </summary>
		public void ReduceVisits(ArrayList VisitList)
		{
			try
			{
				 if (VisitList.Count > 0)
				{
					object o = VisitList[0];

					if (o is VisitX)
					{
						foreach (VisitX v in VisitList)
						{
							v.Reduce();
						}
					}
					else
					{
						foreach (object i in VisitList)
						{
							VisitX v = (VisitX)ByID[i.ToString()];

							if (v != null)
							{
								v.Reduce();
							}
						}
					}
				}
			}
            catch (Exception e)
            {
                throw new SDSException(e, "Error reducing visits.");
            }
		}
	
		
		public void ReadIndexFile(bool ThrowOnFileNotFound)
		{
			FileStream File = null;
			Stat Status = null;

			try
			{
				// With ThrowOnFileNotFound false, a missing index is created with only its header,
				// plus the record file if that is missing too, so the loop below reads nothing.
				if (!System.IO.File.Exists(vIndexFileName))
				{
					if (ThrowOnFileNotFound)
					{
						throw new Exception("File not found: " + vIndexFileName);
					}
					else
					{
						CreateIndexFile();
						if (!System.IO.File.Exists(vRecordFileName))
						{
							CreateRecordFile();
						}
					}
				}

				File = sds.NewFile(vIndexFileName, FileMode.Open);

				BinaryReader Reader = new BinaryReader(File);

                // Size of each entry's body, which follows its valid byte.
                int Length = 13; // fixed length
				// Loop bound. With one entry the file is 8 + 14 = 22 bytes and FileSize is 9, so
				// Offset 8 is read and Offset 22 ends the loop.
				long FileSize = File.Length - Length;

                Status = new Stat("Reading visit index...", (int)FileSize);
                
                int Offset;
                
                string FT = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
                
                if (FT != FileType)
                {
                    throw new Exception(vIndexFileName + " is not a Smache database file.");
                }

				Offset = Reader.ReadInt32();

				if (Offset != FileVersion)
				{
					throw new Exception("Incompatible visit index file version.");
				}

				// Reuses Offset, which held the version, as the position just after the 8-byte
				// header, where the first entry's valid byte sits.
				Offset = 8;

				byte b;
                
                while (Offset <= FileSize)
				{
                    b = Reader.ReadByte();

                    // Entries whose valid byte is not 1 are still read past, to keep the reader
                    // aligned. The Offset passed is the valid byte's position, which UpdateIndex
                    // later seeks to.
                    if (b == 1)
                    {
                        Add(new VisitX(Reader.ReadBytes(Length), Offset));
                    }
                    else
                    {
                        Reader.ReadBytes(Length);
                    }

					Offset += Length + 1;

                    // A true result aborts the read with ProgressException, which the first catch
                    // passes on unwrapped rather than wrapping it in SDSException.
                    if (Status.SetProgressValue(Offset))
					{
						throw new ProgressException();
					}
				}
			}
            catch (ProgressException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SDSException(e, "Error reading visit index file.");
            }
			finally
			{
				// Errors from closing the progress display are swallowed so they cannot replace an
				// exception already in flight.
				try
				{
					if (Status != null)
					{
						Status.Close();
					}
				}
				catch
				{
				}

				new CloseFile(File);
			}
		}


		private void ReadRecord(VisitX TheVisit)
		{
			FileStream File = null;

			try
			{
				if (!System.IO.File.Exists(vRecordFileName))
				{
					throw new Exception("File not found: " + vRecordFileName);
				}

				File = sds.NewFile(vRecordFileName, FileMode.Open);

				BinaryReader Reader = new BinaryReader(File);

				string FT = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);

				if (FT != FileType)
				{
					throw new Exception(vRecordFileName + " is not a Smache database file.");
				}

				int FV = Reader.ReadInt32();

				if (FV != FileVersion)
				{
					throw new Exception("Incompatible visit record file version.");
				}

				// Offset is an absolute position in the file. The header is checked again on every
				// call because the file is reopened each time.
				File.Seek(TheVisit.Offset, SeekOrigin.Begin);

				short Length = Reader.ReadInt16();

				// The constructor attaches the record to TheVisit, which is how the result reaches
				// the caller.
				new Visit_(TheVisit, Reader.ReadBytes(Length));
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error reading visit record.");
			}
			finally
			{
				new CloseFile(File);
			}
		}

		/// <summary>
		/// Opens the record file and checks its header once, then seeks to each visit's offset in
		/// list order.
		/// </summary>
		private void ReadRecords(ArrayList VisitList)
		{
			FileStream File = null;

			try
			{
				if (!System.IO.File.Exists(vRecordFileName))
				{
					throw new Exception("File not found: " + vRecordFileName);
				}

				File = sds.NewFile(vRecordFileName, FileMode.Open);

				BinaryReader Reader = new BinaryReader(File);

				string FT = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);

				if (FT != FileType)
				{
					throw new Exception(vRecordFileName + " is not a Smache database file.");
				}

				int FV = Reader.ReadInt32();

				if (FV != FileVersion)
				{
					throw new Exception("Incompatible visit record file version.");
				}

				short Length;

				foreach (VisitX NextVisit in VisitList)
				{
					File.Seek(NextVisit.Offset, SeekOrigin.Begin);

					Length = Reader.ReadInt16();

					// Each record is attached to its entry as it is read. If one read fails,
					// entries earlier in the list keep their records.
					new Visit_(NextVisit, Reader.ReadBytes(Length));
				}
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error reading visit records.");
			}
			finally
			{
				new CloseFile(File);
			}
		}


		private void CreateIndexFile()
		{
			FileStream File = null;
			
			try
			{
				File = sds.NewFile(vIndexFileName, FileMode.Create);

				BinaryWriter Writer = new BinaryWriter(File);

				// The header is the 4 ASCII tag bytes followed by the Int32 version, 8 bytes in
				// all, which is why entries start at position 8.
				Writer.Write(Encoding.ASCII.GetBytes(FileType));

				Writer.Write(FileVersion);

				Writer.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error creating visit index file.");
			}
			finally
			{
				try
				{
					File.Close();
				}
				catch
				{
				}
			}
		}


		private void CreateRecordFile()
		{
			FileStream File = null;
			
			try
			{
				File = sds.NewFile(vRecordFileName, FileMode.Create);

				BinaryWriter Writer = new BinaryWriter(File);

				// Same 8-byte header as the index file; records are appended after it.
				Writer.Write(Encoding.ASCII.GetBytes(FileType));

				Writer.Write(FileVersion);

				Writer.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error creating visit record file.");
			}
			finally
			{
				try
				{
					File.Close();
				}
				catch
				{
				}
			}
		}


		public void UpdateVisitRecord(VisitX TheVisit)
		{
			FileStream File = null;

			try
			{
				if (!System.IO.File.Exists(vRecordFileName))
				{
					CreateRecordFile();
				}

				// Entries without an attached record are skipped, though the record file is still
				// created above if it was missing.
				if (TheVisit.Status != LoadStatus.Visit)
				{
					return;
				}

				File = sds.NewFile(vRecordFileName, FileMode.Open, FileAccess.ReadWrite);

				BinaryReader Reader = new BinaryReader(File);

				BinaryWriter Writer = new BinaryWriter(File);

				string FT = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
                
				if (FT != FileType)
				{
					throw new Exception(vRecordFileName + " is not a Smache database file.");
				}

				int FV = Reader.ReadInt32();
				
				if (FV != FileVersion)
				{
					throw new Exception("Incompatible visit record file version.");
				}

				// Records are always appended. The visit's earlier record bytes stay in the file,
				// and only its stored offset moves to the new copy.
				File.Seek(0, SeekOrigin.End);

				TheVisit.Offset = (int)File.Position;

				Writer.Write(TheVisit.Visit.FileString);

				Writer.Flush();
				
				// Runs after the append so the index entry carries the new record offset.
				UpdateIndex(TheVisit);
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error updating visit record.");
			}
			finally
			{
				new CloseFile(File);
			}
		}


		public void UpdateVisitRecords(ArrayList VisitList)
		{
			FileStream File = null;

			try
			{
				if (!System.IO.File.Exists(vRecordFileName))
				{
					CreateRecordFile();
				}

                if (VisitList.Count == 0)
                {
                    return;
                }

				File = sds.NewFile(vRecordFileName, FileMode.Open, FileAccess.ReadWrite);

				BinaryReader Reader = new BinaryReader(File);

				BinaryWriter Writer = new BinaryWriter(File);

				string FT = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
                
				if (FT != FileType)
				{
					throw new Exception(vRecordFileName + " is not a Smache database file.");
				}

				int FV = Reader.ReadInt32();
				
				if (FV != FileVersion)
				{
					throw new Exception("Incompatible visit record file version.");
				}

				foreach (VisitX v in VisitList)
				{
					// Only visits with an attached record are appended; the others keep their
					// current offset.
					if (v.Status == LoadStatus.Visit)
					{
						File.Seek(0, SeekOrigin.End);

						v.Offset = (int)File.Position;

						Writer.Write(v.Visit.FileString);
					}
				}

				Writer.Flush();
				
				// Every visit in the list gets its index entry written, including those whose
				// record was not appended.
				UpdateIndexes(VisitList);
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error updating visit records.");
			}
			finally
			{
				new CloseFile(File);
			}
		}


		private void UpdateIndex(VisitX TheVisit)
		{
			FileStream File = null;

			try
			{
				if (!System.IO.File.Exists(vIndexFileName))
				{
					CreateIndexFile();
				}

				File = sds.NewFile(vIndexFileName, FileMode.Open, FileAccess.ReadWrite);

				BinaryReader Reader = new BinaryReader(File);

				BinaryWriter Writer = new BinaryWriter(File);

				string FT = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
                
				if (FT != FileType)
				{
					throw new Exception(vIndexFileName + " is not a Smache database file.");
				}

				int FV = Reader.ReadInt32();
				
				if (FV != FileVersion)
				{
					throw new Exception("Incompatible visit index file version.");
				}

				// A negative IOffset means the entry has never been written, so it goes at the
				// end. Otherwise the existing 14-byte slot is overwritten in place.
				if (TheVisit.IOffset < 0)
				{
					File.Seek(0, SeekOrigin.End);

					TheVisit.IOffset = (int)File.Position;
				}
				else
				{
                    File.Seek(TheVisit.IOffset, SeekOrigin.Begin);
				}

				// Writes the valid byte and then the 13-byte entry, the same 14 bytes
				// ReadIndexFile steps over.
				Writer.Write(TheVisit.FileString);

				Writer.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error updating visit index.");
			}
			finally
			{
				new CloseFile(File);
			}
		}


		private void UpdateIndexes(ArrayList VisitList)
		{
			FileStream File = null;

			try
			{
				if (!System.IO.File.Exists(vIndexFileName))
				{
					CreateIndexFile();
				}

				File = sds.NewFile(vIndexFileName, FileMode.Open, FileAccess.ReadWrite);

				BinaryReader Reader = new BinaryReader(File);

				BinaryWriter Writer = new BinaryWriter(File);

				string FT = Encoding.ASCII.GetString(Reader.ReadBytes(4), 0, 4);
                
				if (FT != FileType)
				{
					throw new Exception(vIndexFileName + " is not a Smache database file.");
				}

				int FV = Reader.ReadInt32();
				
				if (FV != FileVersion)
				{
					throw new Exception("Incompatible visit index file version.");
				}

				// Same append-or-overwrite rule as UpdateIndex, applied to each visit through one
				// open file.
				foreach (VisitX v in VisitList)
				{
					if (v.IOffset < 0)
					{
						File.Seek(0, SeekOrigin.End);

						v.IOffset = (int)File.Position;
					}
					else
					{
						File.Seek(v.IOffset, SeekOrigin.Begin);
					}

					Writer.Write(v.FileString);
				}

				Writer.Flush();
			}
			catch (Exception e)
			{
				throw new SDSException(e, "Error updating visit indexes.");
			}
			finally
			{
				new CloseFile(File);
			}
		}
	}
}
