using System;
using System.Text;

namespace SDS
{
	/// <summary>
	/// Report of the action by a user at a given time, linked with the LogX which identifies it.
	/// </summary>
	public class Log_
	{
		// The report variables
		private string vType;
		private string vFinder;
		private string vText;
		private LogX vIndex;

		/// <summary>
		/// Returns an instance of a Log_ that has the given log index and contains information stored in the given FileData.
		/// </summary>
		public Log_(LogX TheIndex, byte[] FileData)
		{
			// Requires an authorized Logs instance to exist first.
			if (!Logs.Authorized) { throw new SDSAuthorizedException(); }
			vIndex = TheIndex;
			// The link is made before parsing, so the index stays attached to this record even if
			// parsing throws.
			vIndex.Log = this;
			byte SmallStringLength;
			int Offset;
			short LargeStringLength;

			// FileData starts at the 4-byte log ID, so the type's 1-byte length is at index 4. The
			// stored ID is skipped; the ID comes from the index.
			SmallStringLength = FileData[4];
			vType = Encoding.ASCII.GetString(FileData, 5, (int)SmallStringLength);
			Offset = 5 + SmallStringLength;
			SmallStringLength = FileData[Offset];
			vFinder = Encoding.ASCII.GetString(FileData, Offset + 1, (int)SmallStringLength);
			Offset = Offset + 1 + SmallStringLength;
			// Text has a 2-byte length, while type and finder have 1 byte each.
			LargeStringLength = BitConverter.ToInt16(FileData, Offset);
			vText = Encoding.ASCII.GetString(FileData, Offset + 2, (int)LargeStringLength);
		}

		/// <summary>
		/// Creates a new instance of a Log_ (for use by the user).
		/// </summary>
		public Log_(LogX TheIndex)
		{
			if (!Logs.Authorized) { throw new SDSAuthorizedException(); }
			vIndex = TheIndex;
			vIndex.Log = this;
			vType = "";
			vFinder = "";
			vText = "";
		}

		/// <summary>
		/// The type of log.
		/// </summary>
		public string Type
		{
			get { return vType; }
			set { vType = value; }
		}

		/// <summary>
		/// The name of the user logging the log
		/// </summary>
		public string Finder
		{
			get { return vFinder; }
			set { vFinder = value; }
		}

		/// <summary>
		/// The text of the entry.
		/// </summary>
		public string Text
		{
			get {return vText; }
			set { vText = value; }
		}

		/// <summary>
		/// This linked index's ID
		/// </summary>
		public int ID
		{
			get { return vIndex.ID; }
		}

		/// <summary>
		/// The cache to which this log belongs.
		/// </summary>
		public int CacheID
		{
			get { return vIndex.CacheID; }
		}

		/// <summary>
		/// The index for this Log.
		/// </summary>
		public LogX Index
		{
			get { return vIndex; }
		}

		/// <summary>
		/// The binary representation of a Log in the file (preceeded by a 2 byte length at location 0).
		/// </summary>
		public byte[] FileString
		{
			get
			{
				int Offset;
				// 10 fixed bytes: 2 for the record length, 4 for the ID, 1 each for the type and
				// finder lengths, 2 for the text length. For example, type "A", finder "Bo" and
				// text "Hi" give 15 bytes. ASCII encoding gives one byte per character, so the
				// lengths hold.
				byte[] Data = new byte[10 + vType.Length + vFinder.Length + vText.Length];
				BitConverter.GetBytes((short)Data.Length - 2).CopyTo(Data, 0);
				BitConverter.GetBytes(ID).CopyTo(Data, 2);
				// Only one byte is stored for the length, so a type over 255 characters no longer
				// matches its stored length.
				Data[6] = (byte)vType.Length;
				Encoding.ASCII.GetBytes(vType).CopyTo(Data, 7);
				Offset = 7 + vType.Length;
				Data[Offset] = (byte)vFinder.Length;
				Encoding.ASCII.GetBytes(vFinder).CopyTo(Data, Offset + 1);
				Offset = Offset + 1 + vFinder.Length;
				// A 2-byte signed length, so the stored value matches the text length only up to
				// 32767 characters.
				BitConverter.GetBytes((short)vText.Length).CopyTo(Data, Offset);
				Encoding.ASCII.GetBytes(vText).CopyTo(Data, Offset + 2);
				return Data;
			}
		}
	}
}
