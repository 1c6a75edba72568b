/*
 * Holds one visit's type, date and notes in memory and ties them to a VisitX1000 index entry,
 * which supplies the ID, CacheID and Logged values. The constructor requires Visits.Authorized and
 * sets the index's Visit to the new object, so the entry and the visit refer to each other.
 * FileString packs the visit into a length-prefixed byte record. CopyTo and Copy move the editable
 * fields onto another index entry's visit.
 */
using System;
using System.Text;

namespace SDS
{
	public class Visit_1000
	{
		public struct AbrevVisit
		{
			public Visits.VisitTypes Type;
			public DateTime VisitDate;
			public AbrevVisit( Visits.VisitTypes TheType, DateTime TheDate )
			{
				Type = TheType;
				VisitDate = TheDate;
			}
		}

		private Visits.VisitTypes vType;
		private DateTime vDate;
		private string vNotes;
		private VisitX1000 vIndex;

		public Visit_1000( VisitX1000 TheIndex )
		{
			if (!Visits.Authorized)
			{
				throw new SDSAuthorizedException();
			}

			vIndex = TheIndex;
			vIndex.Visit = this;
			vType = Visits.VisitTypes.None;
			vDate = DateTime.MinValue;
			vNotes = "";
		}

		public Visits.VisitTypes Type
		{
			get
			{
				return vType;
			}
			set
			{
				vType = value;
			}
		}

		public string TypeText
		{
			get
			{
				return Visits.TypeToText( vType );
			}
			set
			{
				vType = Visits.TypeFromText( value );
			}
		}

		public DateTime VisitDate
		{
			get
			{
				return vDate;
			}
			set
			{
				vDate = value;
			}
		}

		public string Notes
		{
			get
			{
				return vNotes;
			}
			set
			{
				vNotes = value;
			}
		}

		public bool Logged
		{
			get
			{
				return vIndex.Logged;
			}
		}

		public int ID
		{
			get
			{
				return vIndex.ID;
			}
		}

		public int CacheID
		{
			get
			{
				return vIndex.CacheID;
			}
		}

		public VisitX1000 Index
		{
			get
			{
				return vIndex;
			}
		}

		public byte[] FileString
		{
			get
			{
				// Layout: Int16 count of the bytes that follow it, Int32 ID at 2, type byte at 6,
				// Int64 date ticks at 7, Int16 notes length at 15, then ASCII notes from 17. For
				// notes "abc" the array is 20 bytes and the prefix is 18.
				byte[] FileData = new byte[17 + vNotes.Length];

				BitConverter.GetBytes( (Int16)(FileData.Length - 2) ).CopyTo( FileData, 0 );
				BitConverter.GetBytes( ID ).CopyTo( FileData, 2 );
				FileData[6] = (byte)vType;
				BitConverter.GetBytes( vDate.Ticks ).CopyTo( FileData, 7 );
				BitConverter.GetBytes( (Int16)vNotes.Length ).CopyTo( FileData, 15 );
				Encoding.ASCII.GetBytes( vNotes ).CopyTo( FileData, 17 );

				return FileData;
			}
		}

		public void CopyTo( VisitX1000 V )
		{
			V.Visit.Type = vType;
			V.Visit.VisitDate = vDate;
			V.Visit.Notes = vNotes;
			V.Logged = Logged;
		}

		public Visit_1000 Copy( VisitX1000 TheIndex )
		{
			Visit_1000 V;

			V = new Visit_1000( TheIndex );
			V.Type = vType;
			V.VisitDate = vDate;
			V.Notes = vNotes;

			return V;
		}
	}
}
