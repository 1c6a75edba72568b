using System;
using System.Text;

namespace SDS
{
	/// <summary>
	/// Report of the action by a user at a given time, linked with the LogX1000 which identifies it.
	/// </summary>
	public class Log_1000
	{
		// The report variables
		private string vType;
		private string vFinder;
		private string vText;
		private LogX1000 vIndex;

		/// <summary>
		/// Returns an instance of a Log_ that has the given log index and contains information stored in the given FileData.
		/// </summary>
		public Log_1000(LogX1000 TheIndex, byte[] FileData)
		{
			// Same checks and parsing as Log_: FileData begins at the 4-byte ID.
			if (!Logs.Authorized) { throw new SDSAuthorizedException(); }
			vIndex = TheIndex;
			vIndex.Log = this;
			byte SmallStringLength;
			int Offset;
			short LargeStringLength;

			// The first length byte sits after the 4 ID bytes.
			SmallStringLength = FileData[4];
			vType = Encoding.ASCII.GetString(FileData, 5, (int)SmallStringLength);
			Offset = 5 + SmallStringLength;
			SmallStringLength = FileData[Offset];
			vFinder = Encoding.ASCII.GetString(FileData, Offset + 1, (int)SmallStringLength);
			Offset = Offset + 1 + SmallStringLength;
			LargeStringLength = BitConverter.ToInt16(FileData, Offset);
			vText = Encoding.ASCII.GetString(FileData, Offset + 2, (int)LargeStringLength);
		}

		/// <summary>
		/// Creates a new instance of a Log_ (for use by the user).
		/// </summary>
		public Log_1000(LogX1000 TheIndex)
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
		public LogX1000 Index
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
				// Same 10 fixed bytes as Log_; each string adds one byte per ASCII character.
				byte[] Data = new byte[10 + vType.Length + vFinder.Length + vText.Length];
				BitConverter.GetBytes((short)Data.Length - 2).CopyTo(Data, 0);
				BitConverter.GetBytes(ID).CopyTo(Data, 2);
				// The type length is stored in one byte.
				Data[6] = (byte)vType.Length;
				Encoding.ASCII.GetBytes(vType).CopyTo(Data, 7);
				Offset = 7 + vType.Length;
				Data[Offset] = (byte)vFinder.Length;
				Encoding.ASCII.GetBytes(vFinder).CopyTo(Data, Offset + 1);
				Offset = Offset + 1 + vFinder.Length;
				// The text length is stored in two bytes.
				BitConverter.GetBytes((short)vText.Length).CopyTo(Data, Offset);
				Encoding.ASCII.GetBytes(vText).CopyTo(Data, Offset + 2);
				return Data;
			}
		}
	}
}
