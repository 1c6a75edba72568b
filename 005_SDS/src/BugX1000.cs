/*
 * Defines a second pair of index and record classes with the same fields, byte layouts and
 * behavior as BugX and Bug_, but typed to each other. BugX1000 carries the ID, the cache ID, the
 * record offset and the entry's own position. Bug_1000 carries the two ASCII strings and links
 * itself to its index when constructed. Both classes check Bugs.Authorized, so a Bugs instance
 * must be constructed first.
 */
using System;
using System.Text;

namespace SDS
{	// Index class
	public class BugX1000
	{
		public const int IndexLength = 3 * 4;

		private int vID;
		private int vCacheID;
		private int vIOffset;	// file offset of this index
		private int vOffset;	// file offset of the actual bug record

		private byte vValid;

		private Bug_1000 vB;

		public BugX1000()
		{
			if(!Bugs.Authorized)	throw new SDSAuthorizedException();

			// Negative values mean not yet assigned: Status reports None, and a negative IOffset
			// leads to an appended index entry.
			vID = -1;
			vCacheID = -1;
			vIOffset = -1;
			vOffset = -1;
			vValid = 1;
			vB = null;
		}
		public BugX1000(byte[] IndexData, int IndexOffset)
		{
			if(!Bugs.Authorized)	throw new SDSAuthorizedException();

			vID = BitConverter.ToInt32(IndexData, 0);
			vCacheID = BitConverter.ToInt32(IndexData, 4);
			vIOffset = IndexOffset;
			vOffset = BitConverter.ToInt32(IndexData, 8);
			vValid = 1;
			vB = null;
		}

		public void SetID(int TheID) {vID = TheID;}
		public int ID{get{return vID;}}
		public int CacheID
		{
			get{return vCacheID;}
			set{vCacheID = value;}
		}

		public byte Valid{set{vValid = value;}}

		public int Offset
		{
			get{return vOffset;}
			set{vOffset = value;}
		}
		public int IOffset
		{
			get{return vIOffset;}
			set{vIOffset = value;}
		}
		public Bug_1000 Bug
		{
			set {vB = value;}
			get {return vB;}
		}
		public Bugs.LoadStatus Status
		{
			get
			{
				// A linked record is tested before the ID, so a bug with a record reports Bug even
				// while its ID is still -1.
				if(vB != null)		return Bugs.LoadStatus.Bug;
				if(vID < 0)			return Bugs.LoadStatus.None;
				return Bugs.LoadStatus.Index;
			}
		}

		public byte[] FileString
		{
			get
			{
				// Thirteen bytes: the validity flag, then ID, cache ID and record offset at 1, 5
				// and 9.
				byte[] Data = new byte[IndexLength + 1];
				Data[0] = vValid;
				BitConverter.GetBytes(vID).CopyTo(Data, 1);
				BitConverter.GetBytes(vCacheID).CopyTo(Data, 5);
				BitConverter.GetBytes(vOffset).CopyTo(Data, 9);
				return Data;
			}
		}

		public void Reduce()
		{
			// Drops only the record and keeps the index fields, so Status falls back to Index or
			// None.
			vB = null;
		}
	}

	// Bug Record class
	public class Bug_1000
	{
		string vTBID, vName;
		private BugX1000 vIndex;
		public Bug_1000(BugX1000 TheIndex, byte[] FileData)
		{
			if(!Bugs.Authorized)	throw new SDSAuthorizedException();

			vIndex = TheIndex;
			vIndex.Bug = this;

			// Byte 4 holds the TBID length because bytes 0-3 are the ID. The name's length byte
			// follows directly after the TBID characters.
			byte Length = FileData[4];
			vTBID = System.Text.Encoding.ASCII.GetString (FileData, 5, Length);
			int Index = 5 + Length;
			Length = FileData[Index];
			vName = System.Text.Encoding.ASCII.GetString (FileData, Index + 1, Length);
		}
		public Bug_1000(BugX1000 TheIndex)
		{
			if(!Bugs.Authorized)	throw new SDSAuthorizedException();

			vIndex = TheIndex;
			vIndex.Bug = this;

			vTBID = "";
			vName = "";
		}

		public string TBID
		{
			set	{vTBID = value;}
			get	{return vTBID;}
		}
		public string Name
		{
			set	{vName = value;}
			get	{return vName;}
		}
		public int ID
		{
			get	{return vIndex.ID;}
		}
		public int CacheID
		{
			get	{return vIndex.CacheID;}
		}
		public BugX1000 Index
		{
			get	{return vIndex;}
		}

		public byte[] FileString
		{
			get
			{
				int Index;
				byte[] Data = new byte[8 + vTBID.Length + vName.Length];
				// Bytes 0-1 get the array length minus 2, which is the size of everything after
				// them. The ID starts at 2 and the TBID length byte sits at 6.
				BitConverter.GetBytes((Int16)Data.Length - 2).CopyTo(Data, 0);
				BitConverter.GetBytes(this.ID).CopyTo(Data, 2);
				Data[6] = (byte)vTBID.Length;
				System.Text.Encoding.ASCII.GetBytes(vTBID).CopyTo(Data, 7);
				Index = 7 + vTBID.Length;
				Data[Index] = (byte)vName.Length;
				System.Text.Encoding.ASCII.GetBytes(vName).CopyTo(Data, Index + 1);

				return Data;
			}
		}
	}
}
