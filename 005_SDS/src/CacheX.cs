using System;
using System.Text;
using System.IO;
using STool;
using static STool.stool;

namespace SDS
{
	/// <summary>
	/// Cache_ describes the main contents of a cache. CacheX contains the
	/// Cache_, the database management information for the cache, such as file
	/// offsets for the main record or detail, and also contains the position
	/// of the cache.
	/// </summary>
	public class CacheX
	{
		/// <summary>
		/// This is the record length for the cache index file, following
		/// the valid flag byte.
		/// 
		/// Format (0-95 total):
		///   0- 3: CacheID
		///   4- 7: File offset
		///   8-15: Last update (in Ticks since 1/1/0001)
		///  16-23: Position X
		///  24-31: Position Y
		///  32-95: Owner of cache
		/// </summary>
		public const int IndexLength = 96;

		// ID set when read from index file, and not updated normally thereafter.
		int vID;	
		// Time that this was last updated
		DateTime vLastUpdate;
		// File offset for this CacheX in index file
		int vIOffset;
		// File offset for the Cache_ part of this CacheX in the cache record file
		int vOffset;
		// 1 for active cache, 0 for inactive cache.
		byte vValid;
		// Owner of cache
		string vOwner;
		// Location of the cache.
		DoublePoint vPosition;
		// Cache_ contains the main information for the cache.
		Cache_ vC;
		/// <summary>
		/// Create a CacheX object with default properties.
		/// </summary>
		public CacheX()
		{
			// A CacheX can only be created after a Caches object has been constructed from an
			// allowed assembly.
			if (!Caches.Authorized) throw new SDSAuthorizedException();
			// -1 marks values not yet assigned. A negative ID gives status None, and a negative
			// IOffset makes the next index update append a new entry.
			vID = -1;
			vLastUpdate = DateTime.MinValue;
			vIOffset = -1;
			vOffset = -1;
			vValid = 1;
			vOwner = "";
			vC = null;
		}
		/// <summary>
		/// Create a CacheX from the 96 bytes of an index entry that follow the valid byte,
		/// in the layout of IndexLength. Padding NULs are trimmed from the owner.
		/// IndexOffset is the position of the entry in the index file.
		/// </summary>
		public CacheX(byte[] IndexData, int IndexOffset)
		{
			if (!Caches.Authorized) throw new SDSAuthorizedException();
			vID = BitConverter.ToInt32(IndexData,0);
			vOffset = BitConverter.ToInt32(IndexData,4);
			vLastUpdate = new DateTime(BitConverter.ToInt64(IndexData,8));
			vPosition.X = BitConverter.ToDouble(IndexData,16);
			vPosition.Y = BitConverter.ToDouble(IndexData,24);
			vOwner = Encoding.ASCII.GetString(IndexData,32,64).Trim('\0');
			vIOffset = IndexOffset;
			vValid = 1;
			vC = null;
		}
		/// <summary>
		/// Set the ID with this method. Once the ID is set, this cache must be
		/// added to the Caches object vCs in order to use the ReadWrite for 
		/// records, details, logs, bugs, visits.
		/// </summary>
		/// <param name="TheID"></param>
		public void SetID(int TheID)
		{
			// No check is made here; Caches.Add later rejects negative IDs.
			vID = TheID;
		}
		/// <summary>
		/// Get cache ID.
		/// </summary>
		public int ID
		{
			get {return vID;}
		}
		/// <summary>
		/// Get/Set the time of the last update of this cache.
		/// </summary>
		public DateTime LastUpdate
		{
			get {return vLastUpdate;}
			set {vLastUpdate = value;}
		}
		/// <summary>
		/// Set Valid flag for this cache. Set it to 1 for a valid cache and
		/// set it to 0 for an invalid cache. 
		/// </summary>
		public byte Valid
		{
			set {vValid = value;}
		}
		/// <summary>
		/// Get/Set the offset in the record file for this cache.
		/// </summary>
		public int Offset
		{
			get {return vOffset;}
			set {vOffset = value;}
		}
		/// <summary>
		/// Get/Set the offset in the index file for this cache.
		/// </summary>
		public int IOffset
		{
			get {return vIOffset;}
			set {vIOffset = value;}
		}
		/// <summary>
		/// Get/Set the owner of the cache.
		/// </summary>
		public string Owner
		{
			get {return vOwner;}
			set {vOwner = value;}
		}
		/// <summary>
		/// Load status of the cache.
		/// </summary>
		public Caches.LoadStatus Status
		{
			get 
			{
				// A loaded Cache_ decides the status. Otherwise a non-negative ID means only the
				// index data is present.
				if (vC != null) return vC.Status;
				if (vID < 0) return Caches.LoadStatus.None;
				return Caches.LoadStatus.Index;
			}
		}
		/// <summary>
		/// Test if this cache is still current with respect to DaysStale.
		/// </summary>
		/// <param name="DaysStale">Number of days considered stale.</param>
		/// <returns>True if stale, false otherwise.</returns>
		public bool IsStale(int DaysStale)
		{
			// With LastUpdate at DateTime.MinValue, any positive DaysStale reports stale, and a
			// DaysStale of 0 or less is always stale.
			return DateTime.Now.Subtract(vLastUpdate).TotalDays >= DaysStale;
		}
		/// <summary>
		/// Get/Set the position of this cache.
		/// </summary>
		public DoublePoint Position
		{
			get {return vPosition;}
			set {vPosition = value;}
		}
		/// <summary>
		/// Get/Set the Cache_ part of this cache.
		/// </summary>
		public Cache_ Cache
		{
			get {return vC;}
			set {vC = value;}
		}
		/// <summary>
		/// Byte array that represents the index record for this cache.
		/// </summary>
		public byte[] FileString
		{
			get 
			{
				// 97 bytes: the valid byte followed by the 96-byte layout of IndexLength, so every
				// field in that layout sits one byte later here.
				Byte[] rb = new Byte[97];
				rb[0] = vValid;
				BitConverter.GetBytes(vID).CopyTo(rb,1);
				BitConverter.GetBytes(vOffset).CopyTo(rb,5);
				BitConverter.GetBytes(vLastUpdate.Ticks).CopyTo(rb,9);
				BitConverter.GetBytes(vPosition.X).CopyTo(rb,17);
				BitConverter.GetBytes(vPosition.Y).CopyTo(rb,25);
				// The owner is padded with NULs or cut to exactly 64 characters. Non-ASCII
				// characters are encoded as '?'.
				Encoding.ASCII.GetBytes(vOwner.PadRight(64,'\0').Substring(0,64)).CopyTo(rb,33);
				return rb;
			}
		}
		/// <summary>
		/// Frees the cache object, leaving just the index information in
		/// this cache. This function will remove a cache from memory.
		/// </summary>
		public void Reduce()
		{
			if (vC != null) vC.Reduce();
			// Afterwards Status falls back to Index, so the next read loads the record from the
			// file again.
			vC = null;
		}
	}
}
