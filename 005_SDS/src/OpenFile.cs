using System;
using System.IO;
using OpenNETCF.IO;
using System.Threading;

namespace SDS
{
	/// <summary>
	/// Thread tolerant method of open a file (up to fifteen attempts).
	/// </summary>
	public class OpenFile
	{
		/// <summary>
		/// Null until an attempt succeeds. DoOpen either sets it or throws.
		/// </summary>
		private FileStream FS;

		/// <summary>
		/// Default Constructor (OpenOrCreate/ReadWrite with try).
		/// </summary>
		/// <param name="FileName">File name.</param>
		public OpenFile(string FileName)
		{
			DoOpen(FileName,FileMode.OpenOrCreate,FileAccess.ReadWrite);
		}

		/// <summary>
		/// If FileOpen Constructor (ReadWrite with try).
		/// </summary>
		/// <param name="FileName">File name.</param>
		/// <param name="FM">Override of mode (Open or CreateNew).</param>
		public OpenFile(string FileName, FileMode FM)
		{
			DoOpen(FileName, FM, FileAccess.ReadWrite);
		}

		/// <summary>
		/// Full Constructor (Open/Create with try).
		/// </summary>
		/// <param name="FileName">File name.</param>
		/// <param name="FM">Override of mode (Open, CreateNew, Create, OpenOrCreate, Append).</param>
		/// <param name="FA">Override of Access (Read, Write).</param>
		public OpenFile(string FileName, FileMode FM, FileAccess FA)
		{	
			DoOpen(FileName, FM, FA);
		}

		private void DoOpen(string FileName, FileMode FM, FileAccess FA)
		{
			int Attempts = 0;
			FS = null;
			// Up to 15 tries with a 200 ms pause after each failure, about 3 seconds in all. This
			// gives a file still being closed on another thread time to be released.
			while (Attempts < 15)
			{
				try
				{
					FS = new FileStream(FileName, FM, FA);
					return;
				}
				catch {FS = null;}
				Thread.Sleep(200);
				Attempts ++;
			}
			throw new Exception("Unable to open file " + FileName);
		}

		public FileStream FileStream
		{
			get { return FS; }
		}
	}
}
