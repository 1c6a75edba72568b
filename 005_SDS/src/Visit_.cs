/*
 * Full visit record (type, date and notes) attached to a VisitX index entry, which supplies its
 * ID, cache ID and logged flag. Both constructors link themselves into the index by setting its
 * Visit property, so creating one is what moves the index's Status to Visit. FileString builds the
 * length-prefixed bytes that the visit store appends to the record file and later parses with the
 * FileData constructor.
 */
using System;
using System.Text;
using STool;

namespace SDS
{
	public class Visit_
	{
		public struct AbrevVisit
		{
			public Visits.VisitTypes Type;
			public DateTime VisitDate;

			public AbrevVisit(Visits.VisitTypes TheType, DateTime TheDate)
			{
				Type = TheType;
				VisitDate = TheDate;
			}
		}

		private Visits.VisitTypes vType;
		private DateTime vDate;
		private string vNotes;
		private VisitX vIndex;

		public Visit_(VisitX TheIndex)
		{
			if (!Visits.Authorized)
			{
				throw new SDSAuthorizedException();
			}

			vIndex = TheIndex;
			TheIndex.Visit = this;	

			vType = Visits.VisitTypes.None;
			vDate = DateTime.MinValue;
			vNotes = "";
		}

		/// <summary>
		/// FileData is the record without its two-byte length: ID at 0 (the ID comes from the
		/// index), type byte at 4, date ticks at 5, notes length at 13, ASCII notes from 15.
		/// </summary>
		public Visit_(VisitX TheIndex, byte[] FileData)
		{
			if (!Visits.Authorized)
			{
				throw new SDSAuthorizedException();
			}

			vIndex = TheIndex;
			TheIndex.Visit = this;

			vType = (Visits.VisitTypes)FileData[4];
			vDate = new DateTime(BitConverter.ToInt64(FileData, 5));
			// Notes go through ASCII both ways, so only ASCII text comes back unchanged.
			vNotes = Encoding.ASCII.GetString(FileData, 15, BitConverter.ToInt16(FileData, 13));
		}

		public Visits.VisitTypes Type
		{
			set { vType = value; }
			get { return vType; }
		}

		public string TypeText
		{
			// Unrecognised text becomes Unknown, and the empty string becomes None.
			set { vType = Visits.TypeFromText(value); }
			get { return Visits.TypeToText(vType); }
		}

		public DateTime VisitDate
		{
			set { vDate = value; }
			get { return vDate; }
		}


		public string Notes
		{
			set { vNotes = value; }
			get { return vNotes; }
		}


		public bool Logged
		{
			get { return vIndex.Logged; }
		}

		public int ID
		{
			get { return vIndex.ID; }
		}


		public int CacheID
		{
			get { return vIndex.CacheID; }
		}


		public VisitX Index
		{
			get { return vIndex; }
		}

		public byte[] FileString
		{
			get
			{
				// Size is 2 (length) + 4 (ID) + 1 (type) + 8 (ticks) + 2 (notes length) + the
				// notes, which is 17 + n, written as IndexLength + 4 + n. For notes "abc" the
				// array is 20 bytes and the prefix records 18.
				byte[] Out = new byte[VisitX.IndexLength + 4 + vNotes.Length];
				BitConverter.GetBytes((short)Out.Length - 2).CopyTo(Out, 0);
				BitConverter.GetBytes(ID).CopyTo(Out, 2);
				Out[6] = (byte)vType;
				BitConverter.GetBytes(vDate.Ticks).CopyTo(Out, 7);
				BitConverter.GetBytes((short)vNotes.Length).CopyTo(Out, 15);
				Encoding.ASCII.GetBytes(vNotes).CopyTo(Out, 17);

				return Out;
			}
		}

        /// <summary>
        /// V must already have an attached record. Type, date and notes go to that record and the
        /// logged flag to V itself, but ID and cache ID are left as they are.
        /// </summary>
        public void CopyTo(VisitX V)
        {
            V.Visit.Type = vType;
            V.Visit.VisitDate = vDate;
            V.Visit.Notes = vNotes;
            V.Logged = Logged;
        }


        /// <summary>
        /// The constructor attaches the copy to TheIndex. Logged is not copied because it lives on
        /// the index entry.
        /// </summary>
        public Visit_ Copy(VisitX TheIndex)
		{
			Visit_ v = new Visit_(TheIndex);

			v.Type = vType;
			v.VisitDate = vDate;
			v.Notes = vNotes;
			
			return v;
		}
	}
}
