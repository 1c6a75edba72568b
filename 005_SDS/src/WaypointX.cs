/*
 * Holds one waypoint index entry: its ID, where the entry sits in the index file (IOffset), where
 * its record sits in the record file (Offset), a valid flag and, once loaded, the record itself.
 * Status reports how far the entry is loaded. Reduce drops the record, so Status falls back to
 * Index, or to None when ID is negative.
 */
using System;

namespace SDS
{
	public class WaypointX
	{
        public const int IndexLength = 8;

		private int vID;
		private int vIOffset;
		private int vOffset;
		private byte vValid;
		private Waypoint_ vW;

		public WaypointX()
		{
			if (!Waypoints.Authorized)
			{
				throw new SDSAuthorizedException();
			}

			vID = -1;
			vIOffset = -1;
			vOffset = -1;
			vValid = 0x01;
			vW = null;
		}

		public WaypointX( byte[] IndexData, int IndexOffset )
		{
			if (!Waypoints.Authorized)
			{
				throw new SDSAuthorizedException();
			}

			vID = BitConverter.ToInt32( IndexData, 0 );
			vIOffset = IndexOffset;
			vOffset = BitConverter.ToInt32( IndexData, 4 );
			vValid = 0x01;
			vW = null;
		}

		public void SetID( int TheID )
		{
			vID = TheID;
		}

		public int ID
		{
			get
			{
				return vID;
			}
		}

		public byte Valid
		{
			set
			{
				vValid = value;
			}
		}

		public int Offset
		{
			get
			{
				return vOffset;
			}
			set
			{
				vOffset = value;
			}
		}

		public int IOffset
		{
			get
			{
				return vIOffset;
			}
			set
			{
				vIOffset = value;
			}
		}

		public Waypoint_ Waypoint
		{
			get
			{
				return vW;
			}
			set
			{
				vW = value;
			}
		}

		public Waypoints.LoadStatus Status
		{
			get
			{
				if (vW != null)
				{
					return vW.Status;
				}
				else if (vID < 0)
				{
					return Waypoints.LoadStatus.None;
				}
				else
				{
					return Waypoints.LoadStatus.Index;
				}
			}
		}

		public byte[] FileString
		{
			get
			{
				// Nine bytes: the flag, then ID and Offset. The flag is the byte ReadIndexFile
				// tests, and the other eight are what the second constructor parses.
				byte[] IndexData = new byte[9];

				IndexData[0] = vValid;
				BitConverter.GetBytes( vID ).CopyTo( IndexData, 1 );
				BitConverter.GetBytes( vOffset ).CopyTo( IndexData, 5 );

				return IndexData;
			}
		}

		public void Reduce()
		{
			if (vW != null)
			{
				vW.Reduce();
			}

			vW = null;
		}
	}
}
