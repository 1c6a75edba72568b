/*
 * Keeps an in-memory table of waypoint index entries keyed by ID text and moves them to and from
 * three files: an index file of fixed 9-byte entries, a record file and a track file. Each file
 * starts with an 8-byte header made of the ASCII tag "smch" and the Int32 version. ReadIndexFile
 * fills the table from the index file, and GetWaypoint and GetWaypoints then load records, and
 * optionally tracks, at the offsets those entries hold. Writes append records and tracks at the
 * end of their files, then overwrite or append the 9-byte index entry that points at them.
 * Constructing this class checks the calling assembly and sets a static flag that WaypointX
 * construction requires.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using STool;

namespace SDS
{
	public class Waypoints : IEnumerable
	{
		public enum WaypointTypes : byte {Waypoint, Track};
		public enum DrawTypes : int {Waypoint, Mark, Cache, CacheWaypoint};
		public enum LoadStatus : byte {None, Index, Waypoint, Track};

		/// <summary>
		/// Static, so once one construction has passed the name check, WaypointX objects can be
		/// created from then on. It is only ever set to true, because Authorize throws instead of
		/// returning false.
		/// </summary>
		private static bool vAuthorized = false;

		private const string FileType = "smch";
		public const int FileVersion = 1000;

		/// <summary>
		/// Maps ID.ToString() to WaypointX. Every lookup in this class converts the int ID to that
		/// string form, so keys must be built the same way.
		/// </summary>
		private Hashtable ByID;
		/// <summary>
		/// Highest ID seen or handed out. NextID returns one past it, and Add raises it to any
		/// larger ID that is added.
		/// </summary>
		private int vCurID;
		private string vIndexFileName;
		private string vRecordFileName;
		private string vTrackFileName;

		public static bool Authorized
		{
			get
			{
				return vAuthorized;
			}
		}

		/// <summary>
		/// Accepts only assembly full names starting with one of the four listed prefixes. Any
		/// other name throws SDSAuthorizedException, so the method never returns false.
		/// </summary>
		static private bool Authorize( string AssemblyName )
		{
			if ((!AssemblyName.StartsWith( "Smache," )) &&           // This Smache
				(!AssemblyName.StartsWith( "SDS," )) &&              // This library
				(!AssemblyName.StartsWith( "SExport," )) &&          // The export library
				(!AssemblyName.StartsWith( "STool," )))              // Smache tool library
			{
				throw new SDSAuthorizedException();
			}
			return true;
		}

		public Waypoints( string RecFileName, string TrackFileName, string IndFileName )
		{
			// GetCallingAssembly names the assembly whose code called this constructor, so the
			// check concerns the caller rather than this library.
			vAuthorized = Authorize( Assembly.GetCallingAssembly().FullName );
			ByID = new Hashtable();
			vCurID = 0;
			vIndexFileName = IndFileName;
			vRecordFileName = RecFileName;
			vTrackFileName = TrackFileName;
		}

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
		/// Returns null for an unknown ID, since a Hashtable indexer yields null for a missing key.
		/// </summary>
		public WaypointX this[int ID]
		{
			get
			{
				return (WaypointX)ByID[ID.ToString()];
			}
		}

		/// <summary>
		/// With entries 3 and 7 added and no earlier calls, this returns 8 and then 9.
		/// </summary>
		public int NextID()
		{
			vCurID++;
			return vCurID;
		}

		public void Add( WaypointX TheWaypoint )
		{
			try
			{
				// Marks the entry live so its next index write emits flag 0x01. A second entry
				// with the same ID replaces the first in the table.
				TheWaypoint.Valid = 0x01;
				vCurID = Math.Max( vCurID, TheWaypoint.ID );
				ByID[TheWaypoint.ID.ToString()] = TheWaypoint;
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error adding waypoint to index." );
			}
		}

		public void Remove( WaypointX TheWaypoint )
		{
			try
			{
				// Flag 0x00 becomes the first byte of FileString on the next index write, and
				// ReadIndexFile skips entries carrying it. Only the table entry is dropped here;
				// nothing is written to disk.
				TheWaypoint.Valid = 0x00;
				if (ByID.ContainsKey( TheWaypoint.ID.ToString() ))
				{
					ByID.Remove( TheWaypoint.ID.ToString() );
				}
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error removing waypoint from index." );
			}
		}

		public void Remove( int ID )
		{
			// An unknown ID gives null here. Remove(WaypointX) then fails on the flag assignment,
			// and that failure surfaces as an SDSException.
			WaypointX W = (WaypointX)ByID[ID.ToString()];
			Remove( W );
		}

		public bool Contains( int ID )
		{
			return ByID.ContainsKey( ID.ToString() );
		}

		public bool Contains( WaypointX TheWaypoint )
		{
			// Compares against every value, a linear scan, unlike the key lookup in Contains(int).
			return ByID.ContainsValue( TheWaypoint );
		}

		public ArrayList List
		{
			get
			{
				// A separate copy, so adding or removing entries later does not change the
				// returned list.
				return new ArrayList( ByID.Values );
			}
		}
	
		/// <summary>
		/// Returns null for an unknown ID without touching the files. Otherwise ReadRecord loads
		/// the record, and also the track when WithTrack is set.
		/// </summary>
		public WaypointX GetWaypoint( int ID, bool WithTrack )
		{
			WaypointX W = null;

			try
			{
				W = (WaypointX)ByID[ID.ToString()];
				if (W != null)
				{
					ReadRecord( W, WithTrack );
				}
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error getting waypoint." );
			}

			return W;
		}

        public Hashtable GetWaypoints(ArrayList WaypointList, bool WithTrack)
        {
            WaypointX W;
            ArrayList WPoints = new ArrayList();
            Hashtable WPs = new Hashtable();

			try
			{
                // The first element decides how the whole list is read. Either the list holds
                // WaypointX entries, used as given, or it holds ID values looked up by their
                // ToString text, with unknown IDs skipped.
                if (WaypointList.Count > 0)
                {
                    object first = WaypointList[0];
                    if (first is WaypointX)
                    {
                        foreach (WaypointX WP in WaypointList)
                        {
                            WPoints.Add(WP);
                        }
                    }
                    else
                    {
                        foreach (object Obj in WaypointList)
                        {
                            W = (WaypointX)ByID[Obj.ToString()];
                            if (W != null)
                            {
                                WPoints.Add(W);
                            }
                        }
                    }
                }
                if (WPoints.Count > 0)
                {
                    // Loading them together opens the record file once, and the track file at most
                    // once, instead of once per waypoint.
                    ReadRecords(WPoints, WithTrack);
                }
                foreach (WaypointX WP in WPoints)
                {
                    // Hashtable.Add throws on a repeated key, so a list naming the same waypoint
                    // twice ends in an SDSException.
                    WPs.Add(WP.ID.ToString(), WP);
                }
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error getting waypoints." );
			}

            return WPs;
		}

		/// <summary>
		/// Uses the same first-element rule as GetWaypoints. Reducing drops loaded records from
		/// memory only; the index entries stay in the table.
		/// </summary>
		public void ReduceWaypoints( ArrayList WaypointList )
		{
			try
			{
                if (WaypointList.Count > 0)
                {
                    WaypointX W;
                    object first = WaypointList[0];
                    if (first is WaypointX)
                    {
                        foreach (WaypointX WP in WaypointList)
                        {
                            WP.Reduce();
                        }
                    }
                    else
                    {
                        foreach (object Obj in WaypointList)
                        {
                            W = (WaypointX)ByID[Obj.ToString()];
                            if (W != null)
                            {
                                W.Reduce();
                            }
                        }
                    }
                }
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error reducing waypoints." );
			}
		}

		public void ReadIndexFile( bool ThrowOnFileNotFound )
		{
			FileStream FS = null;
			BinaryReader BR;
			int WOffs, IBytes, FileIndex;
			long FileLen;
			byte Valid;
			string FileTypeIn;
			Stat AStat = null;

			try
			{
				// With ThrowOnFileNotFound false, a missing index starts a new empty database. A
				// header-only index file is created, plus record and track files where those are
				// also missing; existing record and track files are kept.
				if (!File.Exists( vIndexFileName ))
				{
					if (ThrowOnFileNotFound)
					{
						throw new Exception( "File not found: " + vIndexFileName );
					}
					else
					{
						CreateIndexFile();
						if (!File.Exists( vRecordFileName ))
						{
							CreateRecordFile();
						}
						if (!File.Exists( vTrackFileName ))
						{
							CreateTrackFile();
						}
					}
				}

				// Get the index from the waypoint index file...
				FS = sds.NewFile( vIndexFileName, FileMode.Open );
				BR = new BinaryReader( FS );

				IBytes = WaypointX.IndexLength;
				// FileLen is the file length less 8. For a 26-byte file (header plus two entries)
				// it is 18, so entries are read at 8 and 17 and the loop ends when WOffs reaches
				// 26.
				FileLen = FS.Length - IBytes;
				AStat = new Stat( "Reading waypoint index...", (int)FileLen );

				// Both header checks come before any entry is read, so a wrong tag or version adds
				// nothing to the table.
				FileTypeIn = Encoding.ASCII.GetString( BR.ReadBytes( 4 ), 0, 4 );
				if (FileTypeIn != FileType)
				{
					throw new Exception( vIndexFileName + " is not a Smache database file." );
				}
				FileIndex = BR.ReadInt32();
				if (FileIndex != FileVersion)
				{
					throw new Exception( "Incompatible waypoint index file version." );
				}

				// Entries start right after the 8-byte header and are 9 bytes each: a flag byte
				// and the 8 bytes WaypointX parses.
				WOffs = 8;
				while ((WOffs <= FileLen))
				{
					Valid = BR.ReadByte();
					if (Valid == 0x01)
					{
						// WOffs, the position of the entry's flag byte, becomes IOffset, which
						// UpdateIndex later seeks to when it rewrites this entry in place.
						Add( new WaypointX( BR.ReadBytes( IBytes ), WOffs ) );
					}
					else
					{
						// Entries whose flag is not 0x01 are read past to keep the reader aligned,
						// but are not added.
						BR.ReadBytes( IBytes );
					}
					WOffs += (IBytes + 1);
					// When the progress object returns true, reading stops with a
					// ProgressException, and entries added before that stay in the table.
					if (AStat.SetProgressValue( WOffs ))
					{
						throw new ProgressException();
					}
				}
			}
			catch( ProgressException )
			{
				// Rethrown as is, so callers can tell it apart from a read failure, which is
				// wrapped in SDSException.
				throw;
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error reading waypoint index file." );
			}
			finally
			{
				// Errors while closing the progress display are swallowed so they cannot replace
				// the exception already in flight.
				try
				{
					if (AStat != null)
					{
						AStat.Close();
					}
				}
				catch {}
				new CloseFile( FS );			
			}
		}

		/// <summary>
		/// Opens the record file for one waypoint. The record is read only if it is not yet in
		/// memory, and the track is read afterwards only for a Track waypoint when WithTrack is
		/// set.
		/// </summary>
		private void ReadRecord( WaypointX TheWaypoint, bool WithTrack )
		{
			FileStream FS = null;
			short RLen;
			string FileTypeIn;
			int FileIndex;

			try
			{
				if (!File.Exists( vRecordFileName ))
				{
					throw new Exception( "File not found: " + vRecordFileName );
				}

				FS = sds.NewFile( vRecordFileName, FileMode.Open );
				BinaryReader BR = new BinaryReader( FS );
	
				FileTypeIn = Encoding.ASCII.GetString( BR.ReadBytes( 4 ), 0, 4 );
				if (FileTypeIn != FileType)
				{
					throw new Exception( vRecordFileName + " is not a Smache database file." );
				}
				FileIndex = BR.ReadInt32();
				if (FileIndex != FileVersion)
				{
					throw new Exception( "Incompatible waypoint record file version." );
				}

				if ((TheWaypoint.Status == LoadStatus.None) || 
					(TheWaypoint.Status == LoadStatus.Index))
				{
					// Offset is an absolute position in the record file. Each record there is an
					// Int16 byte count followed by that many bytes.
					FS.Seek( TheWaypoint.Offset, SeekOrigin.Begin );
					RLen = BR.ReadInt16();
					Waypoint_ Thewpt = new Waypoint_( TheWaypoint, BR.ReadBytes( RLen ) );
				}

				// TheWaypoint.Waypoint is dereferenced here, so it must be non-null once the block
				// above has run.
				if (TheWaypoint.Waypoint.Type == Waypoints.WaypointTypes.Track)
				{
					if (WithTrack)
					{
						ReadTrack( TheWaypoint );
					}
				}
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error reading waypoint record." );
			}
			finally
			{
				new CloseFile( FS );
			}
		}

        /// <summary>
        /// Same steps as ReadRecord over a list, with a single open of the record file. Track
        /// waypoints are collected, and their tracks are read together by ReadTracks only when
        /// WithTrack is set.
        /// </summary>
        private void ReadRecords(ArrayList WaypointList, bool WithTrack)
        {
            FileStream FS = null;
            short RLen;
            string FileTypeIn;
            int FileIndex;

            try
            {
                if (!File.Exists(vRecordFileName))
                {
                    throw new Exception("File not found: " + vRecordFileName);
                }

                FS = sds.NewFile(vRecordFileName, FileMode.Open);
                BinaryReader BR = new BinaryReader(FS);

                FileTypeIn = Encoding.ASCII.GetString(BR.ReadBytes(4), 0, 4);
                if (FileTypeIn != FileType)
                {
                    throw new Exception(vRecordFileName + " is not a Smache database file.");
                }
                FileIndex = BR.ReadInt32();
                if (FileIndex != FileVersion)
                {
                    throw new Exception("Incompatible waypoint record file version.");
                }
                ArrayList TrackList = new ArrayList();
                foreach (WaypointX TheWaypoint in WaypointList)
                {
                    if ((TheWaypoint.Status == LoadStatus.None) ||
                        (TheWaypoint.Status == LoadStatus.Index))
                    {
                        // Each waypoint gets its own seek, so the order of the list does not
                        // affect what is read.
                        FS.Seek(TheWaypoint.Offset, SeekOrigin.Begin);
                        RLen = BR.ReadInt16();
                        Waypoint_ Thewpt = new Waypoint_(TheWaypoint, BR.ReadBytes(RLen));
                    }

                    if (TheWaypoint.Waypoint.Type == Waypoints.WaypointTypes.Track)
                    {
                        TrackList.Add(TheWaypoint);
                    }
                }
                if (TrackList.Count > 0)
                {
                    if (WithTrack)
                    {
                        ReadTracks(TrackList);
                    }
                }
            }
            catch (Exception e)
            {
                throw new SDSException(e, "Error reading waypoint records.");
            }
            finally
            {
                new CloseFile(FS);
            }
        }

		/// <summary>
		/// The track file must exist even for a non-Track waypoint, because the existence check
		/// comes before the type check.
		/// </summary>
		private void ReadTrack( WaypointX TheWaypoint )
		{
			FileStream FS = null;
			short TLen;
			string FileTypeIn;
			int FileIndex;

			try
			{
				if (!File.Exists( vTrackFileName ))
				{
					throw new Exception( "File not found: " + vTrackFileName );
				}

				if (TheWaypoint.Waypoint.Type != Waypoints.WaypointTypes.Track)
				{
					return;
				}

				FS = sds.NewFile( vTrackFileName, FileMode.Open );
				BinaryReader BR = new BinaryReader( FS );
	
				FileTypeIn = Encoding.ASCII.GetString( BR.ReadBytes( 4 ), 0, 4 );
				if (FileTypeIn != FileType)
				{
					throw new Exception( vTrackFileName + " is not a Smache database file." );
				}
				FileIndex = BR.ReadInt32();
				if (FileIndex != FileVersion)
				{
					throw new Exception( "Incompatible waypoint record file version." );
				}

				// A track already in memory is not read again. TrackOffset points at an Int16 byte
				// count followed by the track bytes.
				if (TheWaypoint.Status != LoadStatus.Track)
				{	
					FS.Seek( TheWaypoint.Waypoint.TrackOffset, SeekOrigin.Begin );
					TLen = BR.ReadInt16();
					TrackPoints tTrack = new TrackPoints( TheWaypoint.Waypoint, BR.ReadBytes( TLen ) );
				}
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error reading waypoint track." );
			}
			finally
			{
				new CloseFile( FS );
			}
		}

        /// <summary>
        /// The type test is repeated for each entry, so non-Track waypoints in the list are passed
        /// over, as are tracks already loaded.
        /// </summary>
        private void ReadTracks(ArrayList TrackList)
        {
            FileStream FS = null;
            short TLen;
            string FileTypeIn;
            int FileIndex;

            try
            {
                if (!File.Exists(vTrackFileName))
                {
                    throw new Exception("File not found: " + vTrackFileName);
                }

                FS = sds.NewFile(vTrackFileName, FileMode.Open);
                BinaryReader BR = new BinaryReader(FS);

                FileTypeIn = Encoding.ASCII.GetString(BR.ReadBytes(4), 0, 4);
                if (FileTypeIn != FileType)
                {
                    throw new Exception(vTrackFileName + " is not a Smache database file.");
                }
                FileIndex = BR.ReadInt32();
                if (FileIndex != FileVersion)
                {
                    throw new Exception("Incompatible waypoint track file version.");
                }

                foreach (WaypointX TheWaypoint in TrackList)
                {
                    if ((TheWaypoint.Waypoint.Type == Waypoints.WaypointTypes.Track) &&
                        (TheWaypoint.Status != LoadStatus.Track))
                    {
                        FS.Seek(TheWaypoint.Waypoint.TrackOffset, SeekOrigin.Begin);
                        TLen = BR.ReadInt16();
                        TrackPoints tTrack = new TrackPoints(TheWaypoint.Waypoint, BR.ReadBytes(TLen));
                    }
                }
            }
            catch (Exception e)
            {
                throw new SDSException(e, "Error reading waypoint track records.");
            }
            finally
            {
                new CloseFile(FS);
            }
        }

		/// <summary>
		/// FileMode.Create truncates an existing file, and every caller invokes this only when the
		/// file is missing. It writes just the 8-byte header: the four ASCII tag bytes and the
		/// Int32 version.
		/// </summary>
		private void CreateIndexFile()
		{
			FileStream FS = null;

			try
			{
				FS = sds.NewFile( vIndexFileName, FileMode.Create );
				BinaryWriter BW = new BinaryWriter( FS );
				BW.Write( Encoding.ASCII.GetBytes( FileType ) );
				BW.Write( FileVersion );
				BW.Flush();
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error creating waypoint index file." );
			}
			finally
			{
				// The empty catch also covers FS being null when the open itself failed.
				try{FS.Close();}catch{}
			}
		}

		private void CreateRecordFile()
		{
			FileStream FS = null;

			try
			{
				FS = sds.NewFile( vRecordFileName, FileMode.Create );
				BinaryWriter BW = new BinaryWriter( FS );
				BW.Write( Encoding.ASCII.GetBytes( FileType ) );
				BW.Write( FileVersion );
				BW.Flush();
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error creating waypoint record file." );
			}
			finally
			{
				try{FS.Close();}catch{}
			}
		}

		private void CreateTrackFile()
		{
			FileStream FS = null;

			try
			{
				FS = sds.NewFile( vTrackFileName, FileMode.Create );
				BinaryWriter BW = new BinaryWriter( FS );
				BW.Write( Encoding.ASCII.GetBytes( FileType ) );
				BW.Write( FileVersion );
				BW.Flush();
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error creating waypoint track file." );
			}
			finally
			{
				try{FS.Close();}catch{}
			}
		}
		/// <summary>
		/// Writes only a waypoint whose record is in memory (Status Waypoint or Track). The record
		/// is appended at the end of the record file, never overwritten, and the index entry is
		/// then pointed at the new copy; earlier copies stay in the file but are no longer
		/// referenced.
		/// </summary>
		public void UpdateWaypointRecord( WaypointX TheWaypoint, bool WithTrack )
		{
			FileStream FS = null;
			string FileTypeIn;
			int FileIndex;

			try
			{
				if (!File.Exists( vRecordFileName ))
				{
					CreateRecordFile();
				}

				if (TheWaypoint.Status != LoadStatus.Waypoint && 
					TheWaypoint.Status != LoadStatus.Track)
				{
					return;
				}

				// The track is appended before the record, so TrackOffset already has its new
				// value when the record's FileString is taken.
				if (TheWaypoint.Waypoint.Type == Waypoints.WaypointTypes.Track)
				{
					if (WithTrack)
					{
						UpdateTrackRecord( TheWaypoint );
					}
				}

				FS = sds.NewFile( vRecordFileName, FileMode.Open, FileAccess.ReadWrite );
				BinaryReader BR = new BinaryReader( FS );
				BinaryWriter BW = new BinaryWriter( FS );
	
				FileTypeIn = Encoding.ASCII.GetString( BR.ReadBytes( 4 ), 0, 4 );
				if (FileTypeIn != FileType)
				{
					throw new Exception( vRecordFileName + " is not a Smache database file." );
				}
				FileIndex = BR.ReadInt32();
				if (FileIndex != FileVersion)
				{
					throw new Exception( "Incompatible waypoint record file version." );
				}

				// Set the file to (append) write the waypoint (and track) record
				FS.Seek( 0, SeekOrigin.End );
				// Offset must be set before UpdateIndex runs, because the index entry's FileString
				// carries it.
				TheWaypoint.Offset = (int)FS.Position;
				BW.Write( TheWaypoint.Waypoint.FileString );
				BW.Flush();
			
				// UpdateIndex opens the index file separately. If it fails, the record has already
				// been appended but the index still points at the previous copy.
				UpdateIndex( TheWaypoint );
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error updating waypoint record." );
			}
			finally
			{
				new CloseFile( FS );
			}
		}
		/// <summary>
		/// Batch form of UpdateWaypointRecord. The record file is created if missing even when the
		/// list is empty, tracks are written first through UpdateTrackRecords, and one flush covers
		/// all appended records.
		/// </summary>
		public void UpdateWaypointRecords( ArrayList WaypointList, bool WithTrack )
		{
			FileStream FS = null;
			string FileTypeIn;
			int FileIndex;

			try
			{
				if (!File.Exists( vRecordFileName ))
				{
					CreateRecordFile();
				}

                if (WaypointList.Count == 0)
                {
                    return;
                }

				if (WithTrack)
				{
					UpdateTrackRecords( WaypointList );
				}

				FS = sds.NewFile( vRecordFileName, FileMode.Open, FileAccess.ReadWrite );
				BinaryReader BR = new BinaryReader( FS );
				BinaryWriter BW = new BinaryWriter( FS );
	
				FileTypeIn = Encoding.ASCII.GetString( BR.ReadBytes( 4 ), 0, 4 );
				if (FileTypeIn != FileType)
				{
					throw new Exception( vRecordFileName + " is not a Smache database file." );
				}
				FileIndex = BR.ReadInt32();
				if (FileIndex != FileVersion)
				{
					throw new Exception( "Incompatible waypoint record file version." );
				}

				// Set the file to (append) write the waypoint (and track) record
				foreach (WaypointX TheWaypoint in WaypointList)
				{
					// Index-only entries are not appended, yet UpdateIndexes below still rewrites
					// their index entries with their existing Offset.
					if ((TheWaypoint.Status == LoadStatus.Waypoint) || 
						(TheWaypoint.Status == LoadStatus.Track))
					{
						FS.Seek( 0, SeekOrigin.End );
						TheWaypoint.Offset = (int)FS.Position;
						BW.Write( TheWaypoint.Waypoint.FileString );
					}
				}
				BW.Flush();

				UpdateIndexes( WaypointList );
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error updating waypoint records." );
			}
			finally
			{
				new CloseFile( FS );
			}
		}

		/// <summary>
		/// Writes only when the track itself is loaded (Status Track) and the waypoint is a Track.
		/// Otherwise it returns after making sure the track file exists.
		/// </summary>
		public void UpdateTrackRecord( WaypointX TheWaypoint )
		{
			FileStream FS = null;
			string FileTypeIn;
			int FileIndex;

			try
			{
				if (!File.Exists( vTrackFileName ))
				{
					CreateTrackFile();
				}

				if (TheWaypoint.Status != LoadStatus.Track)
				{
					return;
				}
				if (TheWaypoint.Waypoint.Type != Waypoints.WaypointTypes.Track)
				{
					return;
				}

				FS = sds.NewFile( vTrackFileName, FileMode.Open, FileAccess.ReadWrite );
				BinaryReader BR = new BinaryReader( FS );
				BinaryWriter BW = new BinaryWriter( FS );

				FileTypeIn = Encoding.ASCII.GetString( BR.ReadBytes( 4 ), 0, 4 );
				if (FileTypeIn != FileType)
				{
					throw new Exception( vTrackFileName + " is not a Smache database file." );
				}
				FileIndex = BR.ReadInt32();
				if (FileIndex != FileVersion)
				{
					throw new Exception( "Incompatible waypoint track file version." );
				}

				// Set the file to (append) write the track
				FS.Seek( 0, SeekOrigin.End );
				// The new position is held only in memory here; this method does not touch the
				// record or index files.
				TheWaypoint.Waypoint.TrackOffset = (int)FS.Position;
				BW.Write( TheWaypoint.Waypoint.Track.FileString );
				BW.Flush();
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error updating waypoint track record." );
			}
			finally
			{
				new CloseFile( FS );
			}
		}
		/// <summary>
		/// Called by UpdateWaypointRecords with the whole list, so it first narrows the list to
		/// Track waypoints that have a record loaded.
		/// </summary>
		public void UpdateTrackRecords( ArrayList WaypointList )
		{
			FileStream FS = null;
			BinaryReader BR;
			BinaryWriter BW;
			int FileIndex;
			string FileTypeIn;
			ArrayList TrackList = new ArrayList();

			try
			{
				if (!File.Exists( vTrackFileName ))
				{
					CreateTrackFile();
				}

				foreach (WaypointX TheWaypoint in WaypointList)
				{
					// Index-only items have no record loaded, so no type to read.
					if (TheWaypoint.Waypoint != null && TheWaypoint.Waypoint.Type == Waypoints.WaypointTypes.Track)
					{
						TrackList.Add( TheWaypoint );
					}
				}
                // Returns before opening the file when the list holds no Track waypoint.
                if (TrackList.Count == 0)
                {
                    return;
                }

				FS = sds.NewFile( vTrackFileName, FileMode.Open, FileAccess.ReadWrite );
				BR = new BinaryReader( FS );
				BW = new BinaryWriter( FS );

				FileTypeIn = Encoding.ASCII.GetString( BR.ReadBytes( 4 ), 0, 4 );
				if (FileTypeIn != FileType)
				{
					throw new Exception( vTrackFileName + " is not a Smache database file." );
				}
				FileIndex = BR.ReadInt32();
				if (FileIndex != FileVersion)
				{
					throw new Exception( "Incompatible waypoint track file version." );
				}

				// Set the file to (append) write the track
				foreach (WaypointX TheWaypoint in TrackList)
				{
					// Tracks not loaded into memory are not appended and keep their old
					// TrackOffset.
					if (TheWaypoint.Status == LoadStatus.Track)
					{
						FS.Seek( 0, SeekOrigin.End );
						TheWaypoint.Waypoint.TrackOffset = (int)FS.Position;
						BW.Write( TheWaypoint.Waypoint.Track.FileString );
					}
				}
				BW.Flush();
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error updating waypoint track records." );
			}
			finally
			{
				new CloseFile( FS );
			}
		}

		/// <summary>
		/// Index entries are a fixed 9 bytes, so an existing one is overwritten in place at IOffset
		/// and a new one (IOffset below 0) is appended. For example, the first new entry in a
		/// header-only file lands at 8 and the next at 17.
		/// </summary>
		private void UpdateIndex( WaypointX TheWaypoint )
		{
			FileStream FS = null;
			string FileTypeIn;
			int FileIndex;

			try
			{
				if (!File.Exists( vIndexFileName ))
				{
					CreateIndexFile();
				}

				FS = sds.NewFile( vIndexFileName, FileMode.Open, FileAccess.ReadWrite );
				BinaryReader BR = new BinaryReader( FS );
				BinaryWriter BW = new BinaryWriter( FS );
	
				FileTypeIn = Encoding.ASCII.GetString( BR.ReadBytes( 4 ), 0, 4 );
				if (FileTypeIn != FileType)
				{
					throw new Exception( vIndexFileName + " is not a Smache database file." );
				}
				FileIndex = BR.ReadInt32();
				if (FileIndex != FileVersion)
				{
					throw new Exception( "Incompatible waypoint index file version." );
				}

				// Set the file marker to end of file to append a new index
				// Set the file marker to current record position to update an existing index
				if (TheWaypoint.IOffset < 0)
				{
					FS.Seek( 0, SeekOrigin.End );
					// Keeping IOffset means the next update of this waypoint overwrites the same
					// slot instead of appending another.
					TheWaypoint.IOffset = (int)FS.Position;
				}
				else
				{
					FS.Seek( TheWaypoint.IOffset, SeekOrigin.Begin );
				}

				BW.Write( TheWaypoint.FileString );
				BW.Flush();
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error updating waypoint index." );
			}
			finally
			{
				new CloseFile( FS );
			}
		}

		/// <summary>
		/// Writes an index entry for every waypoint in the list in one open, whatever its Status,
		/// using the same in-place-or-append rule as UpdateIndex.
		/// </summary>
		private void UpdateIndexes( ArrayList WaypointList )
		{
			FileStream FS = null;
			string FileTypeIn;
			int FileIndex;

			try
			{
				if (!File.Exists( vIndexFileName ))
				{
					CreateIndexFile();
				}

				FS = sds.NewFile( vIndexFileName, FileMode.Open, FileAccess.ReadWrite );
				BinaryReader BR = new BinaryReader( FS );
				BinaryWriter BW = new BinaryWriter( FS );
	
				FileTypeIn = Encoding.ASCII.GetString( BR.ReadBytes( 4 ), 0, 4 );
				if (FileTypeIn != FileType)
				{
					throw new Exception( vIndexFileName + " is not a Smache database file." );
				}
				FileIndex = BR.ReadInt32();
				if (FileIndex != FileVersion)
				{
					throw new Exception( "Incompatible waypoint index file version." );
				}

				// Set the file marker to end of file to append a new index
				// Set the file marker to current record position to update an existing index
				foreach (WaypointX TheWaypoint in WaypointList)
				{
					if (TheWaypoint.IOffset < 0)
					{
						FS.Seek( 0, SeekOrigin.End );
						TheWaypoint.IOffset = (int)FS.Position;
					}
					else
					{
						FS.Seek( TheWaypoint.IOffset, SeekOrigin.Begin );
					}

					BW.Write( TheWaypoint.FileString );
				}
				BW.Flush();
			}
			catch( Exception e )
			{
				throw new SDSException( e, "Error updating waypoint indexes." );
			}
			finally
			{
				new CloseFile( FS );
			}
		}
	}
}
