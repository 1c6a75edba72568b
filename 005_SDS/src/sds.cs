using System.IO;

namespace SDS
{
	/// <summary>
	/// Contains version number and wrapper file methods.
	/// </summary>
	public class sds
	{
		public const string DLLVersion = "0.2";

		/// <summary>
		/// Default constructor.
		/// </summary>
		public sds()
		{
		}

		/// <summary>
		/// Returns a filestream with ReadWrite access and OpenOrCreate FileMode.
		/// </summary>
		public static FileStream NewFile(string FileName)
		{
			// Every NewFile goes through OpenFile's retries and throws if all attempts fail, so it
			// never returns null.
			OpenFile OF = new OpenFile(FileName);
			return OF.FileStream;
		}

		/// <summary>
		/// Returns a filestream with ReadWrite access.
		/// </summary>
		/// <param name="FM">Filemode override.</param>
		public static FileStream NewFile(string FileName, FileMode FM)
		{
			// Opened with ReadWrite access, even for the read-only uses in Logs.
			OpenFile OF = new OpenFile(FileName, FM);
			return OF.FileStream;
		}

		/// <summary>
		/// Returns a filestream.
		/// </summary>
		/// <param name="FM">Filemode override.</param>
		/// <param name="FA">Fileaccess override.</param>
		public static FileStream NewFile(string FileName, FileMode FM, FileAccess FA)
		{
			OpenFile OF = new OpenFile(FileName, FM, FA);
			return OF.FileStream;
		}
	}
}
