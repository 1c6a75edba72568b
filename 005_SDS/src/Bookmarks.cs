/*
 * Keeps an ordered list of integer cache IDs with no duplicates, and loads or saves it as a binary
 * file. The file holds a four-byte ASCII type tag, the Int32 version 1000, and then one Int32 per
 * ID. The constructor must run first, because it checks the calling assembly and sets the shared
 * Authorized flag. ReadIndexFile replaces the list with the file's contents, and WriteIndexFile
 * rewrites the whole file from the list.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using STool;

namespace SDS
{
	public class Bookmarks: IEnumerable
	{
		private const string FileType = "smch";
		private const int FileVersion = 1000;
		private ArrayList Base;
		private string vIndexFileName;

		public static bool Authorized
		{
			get { return vAuthorized; }
		}
		private static bool vAuthorized = false;
		/// <summary>
		/// Accepts only callers whose full assembly name starts with one of the four listed
		/// prefixes. Any other caller gets SDSAuthorizedException, so the method either returns
		/// true or throws.
		/// </summary>
		private static bool Authorize(string AssemblyName)
		{
			if(						   !(AssemblyName.StartsWith("Smache,")
				||						 AssemblyName.StartsWith("SDS,")
				||						 AssemblyName.StartsWith("SExport,")
				||						 AssemblyName.StartsWith("STool,")))
				throw new SDSAuthorizedException();

			return true;
		}

		public Bookmarks(string FileName)
		{
			vAuthorized = Authorize(Assembly.GetCallingAssembly().FullName);

			Base = new ArrayList();
			vIndexFileName = FileName;
		}

		public IEnumerator GetEnumerator()
		{
			return Base.GetEnumerator();
		}

		public int Count
		{
			get { return Base.Count; }
		}

		/// <summary>
		/// Looks up by position in the list, not by cache ID.
		/// </summary>
		public int this[int Index]
		{
			get
			{
				return (int)Base[Index];
			}
		}

		public void Add(int CacheID)
		{
			try
			{
				// The Contains check keeps IDs unique, so adding an ID that is already present
				// does nothing.
				if(!Base.Contains(CacheID))
					Base.Add (CacheID);
			}
			catch(Exception e)
			{
				throw new SDSException (e, "Error adding bookmark to index.");
			}
		}
		public void Remove(int CacheID)
		{
			try
			{
				if(Base.Contains(CacheID))
					Base.Remove(CacheID);
			}
			catch(Exception e)
			{
				throw new SDSException (e, "Error removing bookmark from index.");
			}
		}
		public bool Contains(int CacheID)
		{
			return Base.Contains(CacheID);
		}
		/// <summary>
		/// Returns the live internal list, so changes made through it alter the bookmarks directly.
		/// </summary>
		public ArrayList List
		{
			get { return Base; }
		}

		public void ReadIndexFile(bool ThrowOnFileNotFound)
		{
			FileStream FS = null;
			BinaryReader BR;
			int Index, RecSize;
			long FileSize;
			string TheString;
			Stat S = null;

			try
			{
				if(!File.Exists(vIndexFileName))
				{
					if(ThrowOnFileNotFound)	throw new Exception ("File not found: " + vIndexFileName);
					// A missing file is first created from the current list and then read back
					// below, so the list ends up as whatever was just written.
					WriteIndexFile();
				}

				FS = sds.NewFile (vIndexFileName, FileMode.Open);
				BR = new BinaryReader(FS);
				FileSize = FS.Length;
				S = new Stat("Reading bookmark index...", (int)FileSize);

				TheString = System.Text.Encoding.ASCII.GetString (BR.ReadBytes(4), 0, 4);
				if(TheString != FileType)
					throw new Exception (vIndexFileName + " is not a Smache database file.");

				RecSize = (int)BR.ReadInt32();
				if(RecSize != FileVersion)
					throw new Exception ("Incompatible bookmark index file version.");

				Base = new ArrayList();
				// Reading starts after the 8-byte header and takes 4 bytes per ID. For example, a
				// 16-byte file reads at 8 and 12 and yields two IDs.
				Index = 8;
				while (Index < FileSize)
				{
					RecSize = (int)BR.ReadInt32();
					Base.Add(RecSize);
					Index += 4;
					// A true return from SetProgressValue aborts with ProgressException, which the
					// first catch rethrows unwrapped. Every other failure is wrapped in
					// SDSException.
					if (S.SetProgressValue (Index)) throw new ProgressException();
				}
			}
			catch(ProgressException)
			{
				throw;
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error reading bookmark index file.");
			}
			finally
			{
				// S is still null if the failure came before it was created, so Close is guarded.
				try{S.Close();}catch{}
				new CloseFile (FS);
			}
		}

		public void WriteIndexFile()
		{
			FileStream FS = null;
			BinaryWriter BW;
			Stat S = null;
			try
			{
				FS = sds.NewFile (vIndexFileName, FileMode.Create);
				BW = new BinaryWriter(FS);
				BW.Write (System.Text.Encoding.ASCII.GetBytes(FileType));
				BW.Write (FileVersion);
				S = new Stat("Writing bookmark index...", Base.Count);

				foreach (int ID in Base)
				{
					BW.Write (ID);
					if (S.Increment (1)) throw new ProgressException();
				}
				BW.Flush();
			}
			catch(ProgressException)
			{
				throw;
			}
			catch(Exception e)
			{
				throw new SDSException(e, "Error creating bookmark index file.");
			}
			finally
			{
				try{S.Close();}catch{}
				new CloseFile (FS);
			}
		}
	}
}
