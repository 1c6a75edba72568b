using System;

namespace SDS
{
	/// <summary>
	/// contains an index of a log, used by the SDS.Logs object.
	/// </summary>
	public class LogX
	{
		/// <summary>
		/// The length of most of the information in the serialization of the index.
		/// </summary>
		public const int IndexLength = 20; // ID, Date, Cache ID, Offset

		// The index.
		private int vID;      // Unique ID of the Log_
		private int vCacheID;     // ID of the associated cache object
		private DateTime vDate; // The logging date of the cache
		private int vIOffset;	  // The offset of this logs index within the index file.
		private int vOffset;  // The offset of the corresponding Log_ within the log data file
		private byte vValid; // 0 = Deleted, other = active.
		private Log_ vL; // Report this Log is associated with (this is a reference, not a value).

		/// <summary>
		/// The default constructor (invalid).
		/// </summary>
		public LogX()
		{
			// Throws until some Logs instance has been constructed.
			if (!Logs.Authorized) { throw new SDSAuthorizedException(); }
			vID = -1;
			vDate = DateTime.MinValue;
			vCacheID = -1;
			vIOffset = -1;
			vOffset = -1;
			// Starts active even though the ID is invalid. Add refuses it until SetID gives it a
			// non-negative ID.
			vValid = 1;
			vL = null;
		}

		/// <summary>
		/// Creates a LogX from the 20 bytes after the valid flag of an index entry: ID at 0, date
		/// ticks at 4, cache ID at 12 and record offset at 16.
		/// </summary>
		/// <param name="IndexData">The index entry without its valid flag.</param>
		/// <param name="IndexOffset">The position of the entry within the index file.</param>
		public LogX(byte[] IndexData, int IndexOffset)
		{
			if (!Logs.Authorized) { throw new SDSAuthorizedException(); }
			vID = BitConverter.ToInt32(IndexData, 0);
			vDate = new DateTime(BitConverter.ToInt64(IndexData, 4));
			vCacheID = BitConverter.ToInt32(IndexData, 12);
			vIOffset = IndexOffset;
			vOffset = BitConverter.ToInt32(IndexData, 16);
			vValid = 1;
			vL = null;
		}

		/// <summary>
		/// Sets the ID of this LogX after creation.
		/// </summary>
		/// <param name="TheID">A valid ID.</param>
		public void SetID(int TheID)
		{
			vID = TheID;
		}

		/// <summary>
		/// This logs index ID.
		/// </summary>
		public int ID
		{
			get { return vID; }
		}

		/// <summary>
		/// The ID of the cache this log belongs to.
		/// </summary>
		public int CacheID
		{
			get { return vCacheID; }
			set { vCacheID = value; }
		}

		/// <summary>
		/// This logs date.
		/// </summary>
		public DateTime LogDate
		{
			get { return vDate; }
			set { vDate = value; }
		}

		/// <summary>
		/// This logs validity as a byte (0 if invalid).
		/// </summary>
		public byte Valid
		{
			// Write-only: it is read only through FileString.
			set { vValid = value; }
		}

		/// <summary>
		/// The offset of this logs record within the record file, -1 if it is unknown.
		/// </summary>
		public int Offset
		{
			get { return vOffset; }
			set { vOffset = value; }
		}

		/// <summary>
		/// The offset of this logs index within the index file, -1 if it is unknown.
		/// </summary>
		public int IOffset
		{
			get { return vIOffset; }
			set { vIOffset = value; }
		}

		/// <summary>
		/// This logs record, will be null if the record has not yet been loaded.
		/// Set this property with caution (when you don't want it to be null) 
		/// because the system uses this property as a reference to the record if loaded.
		/// </summary>
		public Log_ Log
		{
			get { return vL; }
			set { vL = value; }
		}

		/// <summary>
		/// The status (Index, Log, or None) of this LogX.
		/// </summary>
		public Logs.LoadStatus Status
		{
			get 
			{ 
				// A loaded record outranks the ID check, so a record attached to an index with a
				// negative ID still reports Log.
				if (vL != null) { return Logs.LoadStatus.Log; }
				if (vID < 0) { return Logs.LoadStatus.None; }
				return Logs.LoadStatus.Index;
			}
		}

		/// <summary>
		/// The binary representation of this index in the index file.
		/// </summary>
		public byte[] FileString
		{
			get 
			{
				// 21 bytes: the valid flag at 0, then ID at 1, date ticks at 5, cache ID at 13 and
				// record offset at 17. BitConverter byte order is the platform's.
				byte[] ind = new byte[LogX.IndexLength + 1];
				ind[0] = vValid;
				BitConverter.GetBytes(vID).CopyTo(ind, 1);
				BitConverter.GetBytes(vDate.Ticks).CopyTo(ind, 5);
				BitConverter.GetBytes(vCacheID).CopyTo(ind, 13);
				BitConverter.GetBytes(vOffset).CopyTo(ind, 17);
				return ind;
			}
		}

		/// <summary>
		/// Reduces the associated record to null without changing the index.  Used for reducing required memory.
		/// </summary>
		public void Reduce()
		{
			// Status falls back to Index (or None for a negative ID). GetLog can load the record
			// again later.
			vL = null;
		}
	}
}
