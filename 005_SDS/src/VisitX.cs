/*
 * Index entry for one visit. It holds the visit ID, cache ID, record-file offset, logged flag, the
 * entry's own position in the index file, and optionally an attached Visit_ record. The byte
 * constructor parses a 13-byte entry, and FileString writes it back behind a leading valid byte,
 * so each entry takes 14 bytes on disk. Status reports how far the visit is loaded, and Reduce
 * drops the record but keeps the index data.
 */
using System;

namespace SDS
{
	public class VisitX
	{
		/// <summary>
		/// 4-byte ID, 4-byte cache ID, 4-byte record offset and 1 logged byte; the valid byte is
		/// not counted.
		/// </summary>
		public const int IndexLength = 13;

		private int vID;
		private int vCacheID;
		private byte vLogged;		// forced bool behavior
		private int vIOffset;
		private int vOffset;
		private byte vValid;

		private Visit_ vV;

		public VisitX()
		{
			if (!Visits.Authorized)
			{
				throw new SDSAuthorizedException();
			}

			vID = -1;
			vCacheID = -1;
			vIOffset = -1;
			vOffset = -1;
			vLogged = 0;
            vValid = 1;
			vV = null;
		}


		/// <summary>
		/// IndexData starts at the ID, without the valid byte. IndexOffset is where that valid byte
		/// sits in the index file, which is where the entry is later rewritten.
		/// </summary>
		public VisitX(byte[] IndexData, int IndexOffset)
		{
			if (!Visits.Authorized)
			{
				throw new SDSAuthorizedException();
			}

			vID = BitConverter.ToInt32(IndexData, 0);
			vCacheID = BitConverter.ToInt32(IndexData, 4);
			vIOffset = IndexOffset;
			vOffset = BitConverter.ToInt32(IndexData, 8);
			vLogged = IndexData[12];

            vValid = 1;

            vV = null;
		}


		public void SetID(int TheID)
		{
			vID = TheID;
		}

		public int ID
		{
			get { return vID; }
		}


		public int CacheID
		{
			set { vCacheID = value; }
			get { return vCacheID; }
		}


		public bool Logged
		{
			set 
			{ 
				vLogged = value ? (byte)1 : (byte)0; 
			}

			// Only a stored 1 reads as true; any other byte reads false.
			get { return (vLogged == 1); }
		}


        public byte Valid
        {
            set { vValid = value; }
        }

        
		public int Offset
		{
			set { vOffset = value; }
			get { return vOffset; }
		}


		public int IOffset
		{
			set { vIOffset = value; }
			get { return vIOffset; }
		}


		public Visit_ Visit
		{
			set { vV = value; }
			get { return vV; }
		}


		/// <summary>
		/// A default-constructed entry has ID -1 and reports None until SetID gives it a
		/// non-negative ID. An attached record gives Visit whatever the ID.
		/// </summary>
		public Visits.LoadStatus Status
		{
			get 
			{ 
				if (vV != null)
				{
					return Visits.LoadStatus.Visit;
				}
				else if (vID >= 0)
				{
					return Visits.LoadStatus.Index;
				}
				else
				{
					return Visits.LoadStatus.None;
				}
			}
		}

        public byte[] FileString
        {
            get
            {
                // Byte 0 is the valid flag, then ID at 1, cache ID at 5, record offset at 9 and
                // the logged byte at 13.
                byte [] Out = new byte[14];

                Out[0] = vValid;
                BitConverter.GetBytes(vID).CopyTo(Out, 1);
                BitConverter.GetBytes(vCacheID).CopyTo(Out, 5);
                BitConverter.GetBytes(vOffset).CopyTo(Out, 9);
                Out[IndexLength] = vLogged;

                return Out;
            }
        }


        public void Reduce()
        {
            vV = null;
        }
    }
}
