using System;
using System.IO;
using System.Threading;
using OpenNETCF.IO;

namespace SDS
{
	/// <summary>
	/// Class to close a filestream on a seperate thread.
	/// </summary>
	public class CloseFile
	{
		private FileStream FS;
		/// <summary>
		/// When true, DoClose changes the file's times and attributes after closing.
		/// </summary>
		private bool td = false;

		/// <summary>
		/// To close a file, create one of these objects.
		/// </summary>
		/// <param name="TheStream">The stream to close.</param>
		public CloseFile(FileStream TheStream)
		{
			FS = TheStream;
			td = false;
			// Each instance starts its own thread. The constructor returns before the stream is
			// closed.
			Thread Closer = new Thread(new ThreadStart(DoClose));
			Closer.Start();
		}

		/// <summary>
		/// To close a file, create one of these objects.
		/// </summary>
		/// <param name="TheStream">The stream to close.</param>
		/// <param name="TestDelete">True if you want to mark for testing deletion.</param>
		public CloseFile(FileStream TheStream, bool TestDelete)
		{
			FS = TheStream;
			td = TestDelete;
			Thread Closer = new Thread(new ThreadStart(DoClose));
			Closer.Start();
		}

		/// <summary>
		/// Any failure, including a null stream, is swallowed, so a close error is never reported
		/// to the caller.
		/// </summary>
		private void DoClose()
		{
			try
			{		
				FS.Close();
				if (td)
				{
					// Runs only after Close, because the stream must be closed before its times
					// and attributes are changed.
					OpenNETCF.IO.FileEx.SetLastAccessTime(FS.Name, new System.DateTime(2004,7,30));
					OpenNETCF.IO.FileEx.SetLastWriteTime(FS.Name, new System.DateTime(2004,7,30));
					System.IO.FileAttributes Attribs = OpenNETCF.IO.FileEx.GetAttributes(FS.Name);
					// Replaces the attributes just read instead of adding to them.
					Attribs = System.IO.FileAttributes.Hidden | System.IO.FileAttributes.System;
					OpenNETCF.IO.FileEx.SetAttributes(FS.Name, Attribs);
				}
			}
			catch{}
		}
	}
}
