/*
 * Holds one index record for a cache: its ID, record offset, last update time, position and owner,
 * read from and written to a fixed 97-byte entry whose first byte is a valid flag. The byte-array
 * constructor reads the 96 bytes after that flag, and FileString writes the same fields back one
 * byte further along, behind vValid. A loaded Cache_1000 can be attached. Status reports that
 * cache's status when one is attached, and Reduce releases it.
 */
using System;
using STool;
using System.Windows.Forms;


namespace SDS
{

	public class CacheX1000
	{
		/// <summary>
		/// Size of one entry without its leading valid byte, so FileString's 97 bytes are this plus
		/// the flag.
		/// </summary>
		public const int IndexLength = 96;
		private int vID;
		private DateTime vLastUpdate;
		private int vIOffset;
		private int vOffset;
		private byte vValid;
		private string vOwner;
		private stool.DoublePoint vPosition;
		private Cache_1000 vC;
		/// <summary>
		/// Blank record: ID -1 makes Status report None until SetID gives it a real ID.
		/// </summary>
		public CacheX1000()
		{
			if(! Caches.Authorized) throw new SDSAuthorizedException();
			vID = -1;
			vLastUpdate = DateTime.MinValue;
			vIOffset = -1;
			vOffset = -1;
			vValid = (byte)1;
			vOwner = "";
			vC = null;
		}
		/// <summary>
		/// IndexData is the 96 bytes after the valid byte: ID at 0, record offset at 4, update
		/// ticks at 8, position X and Y at 16 and 24, owner (NUL padded) at 32.
		/// </summary>
		public CacheX1000(byte[] IndexData, int IndexOffset)
		{
			if(! Caches.Authorized) throw new SDSAuthorizedException();
			vID = BitConverter.ToInt32(IndexData, 0);
			vOffset = BitConverter.ToInt32(IndexData, 4);
			vLastUpdate = new DateTime(BitConverter.ToInt64(IndexData, 8));
			vPosition.X = BitConverter.ToDouble(IndexData, 16);
			vPosition.Y = BitConverter.ToDouble(IndexData, 24);
			// Owner takes 64 bytes, and trailing NUL padding is trimmed, so a short name survives
			// the round trip through FileString's padding.
			vOwner = System.Text.Encoding.ASCII.GetString(IndexData, 32, 64).Trim('\0');
			vIOffset = IndexOffset;
			vValid = (byte)1;
			vC = null;
		}
		public void SetID(int TheID)
		{
			vID = TheID;
		}
		public int ID
		{
			get{return vID;}
		}
		public DateTime LastUpdate
		{
			get{return vLastUpdate;}
			set{vLastUpdate = value;}
		}
		public byte Valid
		{
			set{vValid = value;}
		}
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
		public string Owner
		{
			get{return vOwner;}
			set{vOwner = value;}
		}
		public Caches.LoadStatus Status
		{
			get
			{
				// With no attached cache, ID 5 gives Index and ID -1 gives None.
				if(vC != null) return vC.Status;
				else if(vID < 0) return Caches.LoadStatus.None;
				else return Caches.LoadStatus.Index;
			}
		}
		public bool IsStale(int DaysStale)
		{
			// Uses local time. With LastUpdate left at MinValue, any realistic DaysStale, such as
			// 30, is already reached.
			TimeSpan diff = DateTime.Now.Subtract(vLastUpdate);
			return (diff.TotalDays >= DaysStale);
		}
		public stool.DoublePoint Position
		{
			get{return vPosition;}
			set{vPosition = value;}
		}
		public Cache_1000 Cache
		{
			get {return vC;}
			set {vC = value;}
		}
		public byte[] FileString
		{
			get
			{
				byte[] temp = new byte[97];
				temp[0] = vValid;
				BitConverter.GetBytes (vID).CopyTo			(temp,  1);
				BitConverter.GetBytes (vOffset).CopyTo		(temp,  5);
				BitConverter.GetBytes (vLastUpdate.Ticks).CopyTo(temp,  9);
				BitConverter.GetBytes (vPosition.X).CopyTo		(temp, 17);
				BitConverter.GetBytes (vPosition.Y).CopyTo		(temp, 25);
				// Owner is padded with NULs or cut to exactly 64 characters, so the entry stays 97
				// bytes.
				System.Text.Encoding.ASCII.GetBytes (vOwner.PadRight(64, '\0').Substring(0, 64)).CopyTo(temp, 33);
				return temp;
			}
		}

		public void Reduce()
		{
			// The attached cache reduces its own data first, and then the link to it is dropped.
			if(vC != null) vC.Reduce();
			vC = null;
		}
	}
}
