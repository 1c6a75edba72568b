using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Reflection;
using STool;

namespace SDS
{
	/// <summary>
	/// LocationX Hashtable object, holds a hashtable of all LocationXs.
	/// </summary>
    public class Locations : IEnumerable
    {
        private static bool vAuthorized = false;
        public static bool Authorized { get { return vAuthorized; } }

        /// <summary>
        /// Only calls coming from these assembly name prefixes are accepted. Anything else throws.
        /// </summary>
        private static bool Authorize(string AssemblyName)
        {
            if
            (
                !AssemblyName.StartsWith("Smache,")
                && !AssemblyName.StartsWith("SDS,")
                && !AssemblyName.StartsWith("SExport,")
                && !AssemblyName.StartsWith("STool,")
            )
                throw new SDSAuthorizedException();

            return true;
        }

		const string FileType = "smch";
        public const int FileVersion = 1000;

        public enum Types : byte
        {
            FromPoint = 0,
            FromRect = 1
        }

        public enum LoadStatus : byte
        {
            None = 0,
            Index = 1,
        }

		/// <summary>
		/// Both tables are keyed by text: the ID as a string and the name. An Add with an existing
		/// key replaces the earlier entry.
		/// </summary>
		Hashtable ByID;		//<string>ID, <LocationX>Location
		Hashtable ByName;	//<string>Name, <LocationX>Locaiton

		int vCurID;			//Most recent ID used
		string vIndexFileName;
		string vRecentListFileName;

        /// <summary>
        /// Creates a new Locations object.
        /// </summary>
        /// <param name="FileName">The file name of the Locations Index file.</param>
        /// <param name="RecentListFileName">The file name of the recent list index file.</param>
		public Locations(string FileName, string RecentListFileName)
		{
            // The flag is static, so constructing any Locations object sets it for the whole
            // process.
            vAuthorized = Authorize(Assembly.GetCallingAssembly().FullName);
            ByID = new Hashtable();
			ByName = new Hashtable();
			vCurID = 0;
			vIndexFileName = FileName;
			vRecentListFileName = RecentListFileName;
		}

        /// <summary>
        /// Returns an enumerator for iterating over the LocationXs
        /// </summary>
        /// <returns>An enumerator</returns>
        public IEnumerator GetEnumerator()
        { return ByID.Values.GetEnumerator(); }

        /// <summary>
        /// Returns how many LocationXs this holds
        /// </summary>
        public int Count
        {
			get{ return ByID.Count; }
		}

        /// <summary>
        /// Indexer - ByID
        /// </summary>
		public LocationX this[int ID]
		{
			get{ return (LocationX)ByID[ID.ToString()]; }
		}

        /// <summary>
        /// Indexer - ByName
        /// </summary>
		public LocationX this[string Name]
		{
			get{ return (LocationX)ByName[Name]; }
        }

        /// <summary>
        /// Generates a new ID for LocationXs.
        /// </summary>
        /// <returns>An Int32</returns>
		public int NextID()
		{
			// IDs only ever grow. Because Add raises the counter to the largest loaded ID, a new
			// ID never repeats one already held.
			vCurID++;
			return vCurID;
		}

        /// <summary>
        /// Adds a LocationX to the hashtables.
        /// </summary>
		public void Add(LocationX TheLocation)
		{

			try
			{
				// Done before insertion, so loading from file also moves the ID counter past every
				// stored location.
				vCurID = System.Math.Max(vCurID, TheLocation.ID);
	
				ByID[TheLocation.ID.ToString()] = TheLocation;
				ByName[TheLocation.Name] = TheLocation;
			}
			catch(Exception ex)
			{ throw new SDSException(ex, "Error adding location to index."); }
		}

        /// <summary>
        /// Removes a LocationX from the hashtables.
        /// </summary>
        /// <param name="TheLocation"></param>
		public void Remove(LocationX TheLocation)
		{
			try
			{
				// Each table is checked separately, so a location missing from one table is still
				// removed from the other.
				if(ByID.ContainsKey(TheLocation.ID.ToString()))
				{ByID.Remove(TheLocation.ID.ToString());}

				if(ByName.ContainsKey(TheLocation.Name))
				{ByName.Remove(TheLocation.Name);}
			}
			catch(Exception ex)
			{ throw new SDSException(ex, "Error removing location from index."); }
		}

        /// <summary>
        /// Removes a LocationX by given ID.
        /// </summary>
        /// <param name="ID">The ID of the location to remove.</param>
		public void Remove(int ID)
		{
			LocationX TheLocation = (LocationX)ByID[ID.ToString()];
			this.Remove(TheLocation);
		}

        /// <summary>
        /// Removes a LocationX by given name.
        /// </summary>
        /// <param name="Name">The name of the location to remove.</param>
		public void Remove(string Name)
		{
			LocationX TheLocation = (LocationX)ByName[Name];
			this.Remove(TheLocation);
        }

        /// <summary>
        /// Does the index contain the specified ID.
        /// </summary>
        /// <param name="ID">The ID to be queried.</param>
        /// <returns></returns>
        public bool Contains(int ID)
        {
            return ByID.ContainsKey(ID.ToString());
        }

        /// <summary>
        /// returns if this contains the specified location.
        /// </summary>
        /// <param name="TheLocation">The Location to be queried.</param>
        /// <returns></returns>
        public bool Contains(LocationX TheLocation)
        {
            return ByID.ContainsValue(TheLocation);
        }

        /// <summary>
        /// Read the LocationX index file, filling the hashtables.
        /// </summary>
        /// <param name="Cs">The caches object used to load the locations.</param>
        public void ReadIndexFile(Caches Cs, CacheMap CM, bool ThrowOnFileNotFound)
        {
            FileStream cFileStream = null;
            BinaryReader cReader;
			Stat cStat=null;

			int i;
			int TotalLength;
			long FileLength;
			Int16 Size;
            string CheckString;

            try
            {
                // A missing file is created with only a header, unless the caller asked for an
                // exception. Reading then proceeds over an empty index.
                if (!File.Exists(vIndexFileName))
                {
                    if (ThrowOnFileNotFound) { throw new Exception("File not found: " + vIndexFileName); }
                    WriteIndexFile(); 
                }

                cFileStream = sds.NewFile(vIndexFileName, FileMode.Open);
                cReader = new BinaryReader(cFileStream);
                FileLength = cFileStream.Length;
				cStat=new Stat("Reading location index...", (int)FileLength);

                // Header: four ASCII type bytes, then a 32-bit version. That is the 8 bytes
                // counted before the first record.
                CheckString = Encoding.ASCII.GetString(cReader.ReadBytes(4), 0, 4);
                if (CheckString != FileType)
                    throw new Exception(vIndexFileName + " is not a Smache database file.");

                i = cReader.ReadInt32(); //This is the version check.
                if (i != FileVersion)
                    throw new Exception("Incompatible location index file version.");

                TotalLength = 8;
                while (TotalLength < FileLength)
                {
                    // Each record is a 16-bit size followed by that many bytes. For example, a
                    // size of 40 advances the count by 42.
                    Size = cReader.ReadInt16();
                    this.Add(new LocationX(cReader.ReadBytes(Size), vRecentListFileName, Cs, CM));
                    TotalLength += Size + 2;
                    // A true result from the progress dialog means stop. That is signalled with
                    // ProgressException.
                    if (cStat.SetProgressValue(TotalLength))
                    {
                        throw new ProgressException(); 
                    }
                }
                // Runs only after every location is loaded, because it seeks to each loaded
                // location's offset.
                this.ReadRecentList(Cs);
            }
            catch (ProgressException)
            {
                // Rethrown unwrapped so callers can tell a stop request apart from a read error.
                throw;
            }
            catch (Exception ex)
            { throw new SDSException(ex, "Error reading location index file."); }
            finally
            {
				// A failure closing the progress dialog is swallowed so the file is still closed.
				try
				{ if(cStat!=null) { cStat.Close(); } }
				catch{}
				new CloseFile(cFileStream);
            }//end finally
        }//end ReadIndexFile

        /// <summary>
        /// Read the recent list byte string, filling the recent lists.
        /// </summary>
        /// <param name="Cs">The caches object used to load the recentlists.</param>
        public void ReadRecentList(Caches Cs)
        {
            FileStream cFileStream = null;
            try
            {
                string cRecentFileName = vRecentListFileName;
                // A missing recent-list file gets a header-only file, written with the same type
                // and version as the index.
                if (!File.Exists(cRecentFileName))
                { CreateRecentFile(); }

                cFileStream = sds.NewFile(cRecentFileName, FileMode.Open);
                BinaryReader cReader = new BinaryReader(cFileStream);

                string CheckString = Encoding.ASCII.GetString(cReader.ReadBytes(4), 0, 4);
                if (CheckString != FileType)
                    throw new Exception(vRecentListFileName + " is not a Smache database file.");

                int i = cReader.ReadInt32(); //This is the version check.
                if (i != FileVersion)
                    throw new Exception("Incompatible location index file version.");

                foreach (LocationX iLocation in ByID.Values)
                {
                    // Each location's recent list is a fixed 48-byte block at its own offset, so
                    // reading order does not matter.
                    cFileStream.Seek(iLocation.ROffset, SeekOrigin.Begin);
                    iLocation.Recent = new RecentList(cReader.ReadBytes(48), Cs);
                }

            }
            catch (Exception ex)
            { throw new SDSException(ex, "Error reading recentlist index file."); }
            finally
            { new CloseFile(cFileStream); }
        }

        private void CreateRecentFile()
        {
            FileStream cFileStream = null;
            try
            {
                string cFileName = vRecentListFileName;
                cFileStream = new FileStream(cFileName, FileMode.Create);
                BinaryWriter cWriter = new BinaryWriter(cFileStream);
                cWriter.Write(Encoding.ASCII.GetBytes(FileType));
                cWriter.Write(FileVersion);
                cWriter.Flush();
            }
            catch (Exception ex)
            { throw new SDSException(ex, "Error creating recentlist file."); }
            finally
            {
                try
                { cFileStream.Close(); }
                catch { }
            }
        }

        /// <summary>
        /// Save the Locations to the Locations Index, filling the respecitve byte string.
        /// </summary>
        public void WriteIndexFile()
        {
            FileStream cFileStream = null;
            BinaryWriter cWriter;
            Stat cStat = null;

            try
            {
                cFileStream = sds.NewFile(vIndexFileName, FileMode.Create);

                cWriter = new BinaryWriter(cFileStream);

                cWriter.Write(Encoding.ASCII.GetBytes(FileType));
                cWriter.Write(FileVersion);

                cStat = new Stat("Writing location index...", this.ByID.Count);
                // Records come out in hashtable order, so file order does not follow ID order.
                foreach (LocationX i in this)
                {
                    cWriter.Write(i.FileString);
                    // A stop request leaves a partly written file, since the file was opened in
                    // Create mode.
                    if (cStat.Increment(1)) { throw new ProgressException(); }
                }
                cWriter.Flush();
            }
            catch (ProgressException)
            {
                throw;
            }
            catch (Exception ex)
            { throw new SDSException(ex, "Error creating location index file."); }
            finally
            {
                try
                { cStat.Close(); }
                catch { }
                new CloseFile(cFileStream);
            }
        }
    }//end class Locations
}
