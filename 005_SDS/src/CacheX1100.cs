namespace SDS
{
	using System;
	using System.Text;
	using ST=STool.stool;

	/// <summary>
	/// An index record of one cache: ID, data file offset, update stamp, position, cache ID and
	/// owner.
	/// </summary>
	public class CacheX1100
	{
		/// <summary>
		/// The constant says 108, while FileString builds 109 bytes: one valid byte, then 108 more
		/// (4+4+8+8+8+12+64).
		/// </summary>
		public const int IndexLength=108;
		private int vID, vIOffset, vOffset;					// Int index stuff
		private DateTime vLastUpdate;						// System structure stuff
		private byte vValid;								// Datafile stuff
		private string vOwner, vCacheID;
		private ST.DoublePoint vPosition;
		private Cache_1100 vC;

		public CacheX1100()
		{
			if(!Caches.Authorized) throw new SDSAuthorizedException();
			vID = -1;										// Set defaults
			vLastUpdate = DateTime.MinValue;
			vIOffset = -1;
			vOffset = -1;
			vValid = 1;
			vOwner = "";
			vCacheID = "";
			vC = null;
		}

		public void SetID(int TheID){vID = TheID;}

		public int ID{get{return vID;}}						// Interelatedness ID

		public DateTime LastUpdate							// System structure time/date stamp
		{
			get {return vLastUpdate;}
			set {vLastUpdate = value;}
		}

		public byte Valid{set{vValid = value;}}				// Datafile valid flag

		public int Offset									// Offset in data file
		{
			get {return vOffset;}
			set {vOffset = value;}
		}

		public int IOffset									// Reference to old index
		{
			get {return vIOffset;}
			set {vIOffset = value;}
		}

		public string Owner									// Owner
		{
			get {return vOwner;}
			set {vOwner = value;}
		}

		public string CacheID								// Cache ID
		{
			get {return vCacheID;}
			set {vCacheID = value;}
		}

		public Caches.LoadStatus Status						// Load status
		{
			get
			{
				if(vC != null) return vC.Status;			// If there's a child return it's status
				else
				{
					// A negative ID means not yet assigned; the constructor sets -1.
					if(vID < 0) return Caches.LoadStatus.None;	// If no id, we are uninitialized
					else return Caches.LoadStatus.Index;		// Otherwise we at least have an id
				}
			}
		}

		/// <summary>
		/// Counts from the last update; at MinValue it is always stale for any reasonable
		/// DaysStale.
		/// </summary>
		public bool IsStale(int DaysStale)					// Determines if cache is stale
		{
			return DateTime.Now.Subtract(vLastUpdate).TotalDays >= DaysStale;
		}

		public ST.DoublePoint Position						// Position
		{
			get{return vPosition;}
			set{vPosition = value;}
		}

		public Cache_1100 Cache								// Cache controller
		{
			get{return vC;}
			set{vC = value;}
		}

		public byte[] FileString							// Index file structure
		{
			get
			{
				byte[] Record = new byte[109];											// Create read buffer
				Record[0] = vValid;														// Valid byte
				BitConverter.GetBytes(vID).CopyTo(Record, 1);							// ID int
				BitConverter.GetBytes(vOffset).CopyTo(Record, 5);						// Data file offset int
				BitConverter.GetBytes(vLastUpdate.Ticks).CopyTo(Record, 9);				// Date/time stamp
				BitConverter.GetBytes(vPosition.X).CopyTo(Record, 17);					// Lon double
				BitConverter.GetBytes(vPosition.Y).CopyTo(Record, 25);					// Lat double
				// Fixed width: padded with NULs and cut to 12 characters, so longer IDs lose their
				// ending; the owner is likewise fit to 64.
				Encoding.ASCII.GetBytes(vCacheID.PadRight(12,(char)0).Substring(0,12)).CopyTo(Record, 33);		// Cache ID 
				Encoding.ASCII.GetBytes(vOwner.PadRight(64,(char)0).Substring(0,64)).CopyTo(Record, 45);		// Owner
				return Record;															// Return record
			}
		}

		/// <summary>
		/// Drops the cache link even when the cache's own Reduce runs first.
		/// </summary>
		public void Reduce()
		{
			if(vC != null) vC.Reduce();
			vC = null;												// Reduce cache if needed
		}
	}
}
