/*
 * Holds one waypoint in two layers. CacheWaypointX is the small fixed-size index entry (ID,
 * 12-character code, record offset and a valid flag) kept for every waypoint. CacheWaypoint_ is
 * the optional detail record (position, comment, description, type), loaded on demand. Creating a
 * CacheWaypoint_ links it into its index entry, so Status reports how far an entry is loaded and
 * Reduce drops the detail again. Both classes refuse construction until CacheWaypoints has set its
 * Authorized flag, and each FileString produces the byte layout that the byte-array constructors
 * read back.
 */
using System;
using STool;

namespace SDS
{
	/// <summary>
	/// Summary description for CacheWaypoint.
	/// </summary>
	public class CacheWaypointX
	{
        /// <summary>
        /// Bytes of an index entry after its leading valid byte: ID (4), code (12) and record
        /// offset (4). The entry in the file is one byte longer.
        /// </summary>
        public const int IndexLength = 20;

        /// <summary>
        /// -1 marks an entry without an ID; Status treats any negative ID as not indexed.
        /// </summary>
        private int vID;
        private string vCode;        

        /// <summary>
        /// Position in the index file of this entry's valid byte. -1 means the entry has not been
        /// written yet, so the index update appends it and stores the new position here.
        /// </summary>
        private int vIOffset;

        /// <summary>
        /// Position in the record file of this waypoint's length-prefixed detail record.
        /// </summary>
        private int vOffset;
        /// <summary>
        /// Written as the first byte of FileString. 1 marks a live entry, and the index reader
        /// skips any entry whose byte is not 1.
        /// </summary>
        private byte vValid;

        /// <summary>
        /// Loaded detail record, or null when only the index entry is in memory. The CacheWaypoint_
        /// constructors set it.
        /// </summary>
        private CacheWaypoint_ vC;
        private int vCacheInteger;

        /// <summary>
        /// Builds an unsaved entry with no ID, an empty code and both offsets at -1. Prefix, Suffix
        /// and CacheID need a code of at least two characters, so set Code before adding the entry
        /// to a CacheWaypoints table.
        /// </summary>
        public CacheWaypointX()
        {
            if (!CacheWaypoints.Authorized)
            {
                throw new SDSAuthorizedException();
            }
            vID = -1;
            vCode = "";
            vIOffset = -1;
            vOffset = -1;
            vValid = 1;
            vCacheInteger = -1;
            vC = null;
        }

        /// <summary>
        /// IndexData holds the 20 bytes that follow the valid byte: ID at 0, ASCII code at 4 padded
        /// with nulls that Trim removes, and record offset at 16. IndexOffset is where the valid
        /// byte sits in the file, so a later index update rewrites this same slot.
        /// </summary>
        public CacheWaypointX(byte[] IndexData, int IndexOffset)
        {
            if (!CacheWaypoints.Authorized)
            {
                throw new SDSAuthorizedException();
            }
            vID = BitConverter.ToInt32(IndexData,0);
            vCode = System.Text.Encoding.ASCII.GetString(IndexData,4,12).Trim('\0');
            vOffset = BitConverter.ToInt32(IndexData,16);

            vIOffset = IndexOffset;
            vValid = 1;
            vCacheInteger = -1;
            vC = null;
        }


        #region Time to define some accessible properties
        public void SetID(int TheID)
        {
            vID = TheID;
        }

        
		public int ID
		{
            get{return vID;}
		}

   
        public byte Valid
        {
            set{vValid = value;}
        }

        /// <summary>
        /// Everything after the two-character prefix. For example, code "WP1A2B" gives prefix "WP",
        /// suffix "1A2B" and CacheID "GC1A2B". Codes with different prefixes but the same suffix
        /// therefore share one CacheID.
        /// </summary>
        public string Suffix
        {
            get{return vCode.Substring(2);}
        }

        public string Prefix
        {
            get{return vCode.Substring(0,2);}
        }

        public string CacheID
        {
            get{return "GC"+Suffix;}
        }

        public string Code
        {
            get{return vCode;}
            set{vCode = value;}
        }

        public int CacheInteger
        {
            get{return vCacheInteger;}
            set{vCacheInteger = value;}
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

        public CacheWaypoint_ CacheWaypoint
        {
            get{return vC;}
            set{vC = value;}
        }

        /// <summary>
        /// Derived on each read: loaded detail gives CacheWaypoint, otherwise a non-negative ID
        /// gives Index and a negative one gives None. The readers compare these values as bytes,
        /// relying on the declaration order None &lt; Index &lt; CacheWaypoint.
        /// </summary>
        public CacheWaypoints.LoadStatus Status
        {
            get
            {
                if (vC != null)
                {
                    return vC.Status;
                }
                else
                {
                    if (vID < 0)
                    {
                        return CacheWaypoints.LoadStatus.None;
                    }
                    else
                    {
                        return CacheWaypoints.LoadStatus.Index;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 21-byte index-file entry: valid byte, ID at 1, code at 5 (cut or null-padded to exactly
        /// 12 ASCII bytes), record offset at 17. Codes longer than 12 characters are stored
        /// truncated.
        /// </summary>
        public byte[] FileString
        {
            get
            {
                byte[] FileData = new byte[21];

                FileData[0] = vValid;
        
                BitConverter.GetBytes(vID).CopyTo(FileData,1);
                System.Text.Encoding.ASCII.GetBytes(vCode.PadRight(12,'\0').Substring(0,12)).CopyTo(FileData,5);
                BitConverter.GetBytes(vOffset).CopyTo(FileData,17);

                return FileData;
            }
        }

        /// <summary>
        /// Drops the detail so Status falls back to Index. The entry stays in the tables, and a
        /// later read reloads the record from Offset.
        /// </summary>
        public void Reduce()
        {
            vC = null;
        }

    }


    /// <summary>
    /// Detail part of a waypoint. ID and code live only in the linked CacheWaypointX and are read
    /// through it.
    /// </summary>
    public class CacheWaypoint_
    {
        private string vComment;
        private string vDesc;
        private string vType;
        private stool.DoublePoint vPosition;

        private CacheWaypointX vIndex;

        /// <summary>
        /// FileData is a record without its two-byte length prefix: ID (4 bytes, not read here), X
        /// and Y doubles at 4 and 12, a 2-byte comment length with its text at 20, then a 2-byte
        /// description length with its text, then a 1-byte type length with its text. Linking to
        /// TheIndex happens here, so callers may discard the new object.
        /// </summary>
        public CacheWaypoint_(CacheWaypointX TheIndex, byte[] FileData)
        {
            if (!CacheWaypoints.Authorized)
            {
                throw new SDSAuthorizedException();
            }
            vIndex = TheIndex;
            vIndex.CacheWaypoint = this;

            vPosition.X = BitConverter.ToDouble(FileData,4);
            vPosition.Y = BitConverter.ToDouble(FileData,12);

            byte RLen;

            short Length = BitConverter.ToInt16(FileData,20);
            vComment = System.Text.Encoding.ASCII.GetString(FileData,22,Length);

            // Worked example: comment "abc" puts the description length at 25 and its text from
            // 27.
            int offset = 22 + Length;
            Length = BitConverter.ToInt16(FileData,offset);
            vDesc = System.Text.Encoding.ASCII.GetString(FileData,offset+2,Length);

            offset = offset + 2 + Length;
            RLen = FileData[offset];
            vType = System.Text.Encoding.ASCII.GetString(FileData,offset+1,RLen);
        }

        /// <summary>
        /// Links itself to TheIndex like the other constructor, so the entry's Status becomes
        /// CacheWaypoint and the record updates will write it.
        /// </summary>
        public CacheWaypoint_(CacheWaypointX TheIndex)
        {
            if (!CacheWaypoints.Authorized)
            {
                throw new SDSAuthorizedException();
            }
            vIndex = TheIndex;
            vIndex.CacheWaypoint = this;

            vComment = "";
            vDesc = "";
            vType = "";

            vPosition.X = -9999;
            vPosition.Y = -9999;
        }

        public CacheWaypoints.LoadStatus Status
        {
            get{return CacheWaypoints.LoadStatus.CacheWaypoint;}
        }

        public string Comment
        {
            get{return vComment;}
            set{vComment = value;}
        }

        public string Description
        {
            get{return vDesc;}
            set{vDesc = value;}
        }

        public string Type 
        {
            get{return vType;}
            set{vType = value;}
        }

        public stool.DoublePoint Position
        {
            get{return vPosition;}
            set{vPosition = value;}
        }

        public int ID
        {
            get{return vIndex.ID;}
        }

        public string Suffix
        {
            get{return vIndex.Suffix;}
        }

        public string Prefix
        {
            get{return vIndex.Prefix;}
        }

        public string CacheID
        {
            get{return vIndex.CacheID;}
        }

        public string Code
        {
            get{return vIndex.Code;}
        }

        public CacheWaypointX Index
        {
            get{return vIndex;}
        }

        /// <summary>
        /// Builds the full record including its length prefix. The fixed part of 27 bytes is prefix
        /// 2, ID 4, two doubles 16, two 2-byte lengths and one type length byte. Lengths count
        /// characters, so this relies on ASCII giving one byte per character; the type must stay
        /// under 256 characters to fit its length byte.
        /// </summary>
        public byte[] FileString
        {
            get
            {
                int offset;
                byte[] FileData = new byte[27 + vComment.Length + vDesc.Length + vType.Length];

                // The cast applies to FileData.Length before the subtraction, so an int is written
                // and its four bytes fill 0 to 3. The ID written next at 2 replaces the upper two,
                // leaving the 16-bit length in bytes 0 and 1 on a little-endian platform, so keep
                // this order. Example: comment "abc", empty description and type "Tr" give a
                // 32-byte array with prefix 30.
                BitConverter.GetBytes((short)FileData.Length-2).CopyTo(FileData,0);
                BitConverter.GetBytes(ID).CopyTo(FileData,2);
                BitConverter.GetBytes(vPosition.X).CopyTo(FileData,6);
                BitConverter.GetBytes(vPosition.Y).CopyTo(FileData,14);
                BitConverter.GetBytes((short)vComment.Length).CopyTo(FileData,22);
                System.Text.Encoding.ASCII.GetBytes(vComment).CopyTo(FileData,24);
                offset = 24 + vComment.Length;
                BitConverter.GetBytes((short)vDesc.Length).CopyTo(FileData,offset);
                System.Text.Encoding.ASCII.GetBytes(vDesc).CopyTo(FileData,offset+2);
                offset = offset + 2 + vDesc.Length;
                FileData[offset] = (byte)vType.Length;
                System.Text.Encoding.ASCII.GetBytes(vType).CopyTo(FileData,offset+1);

                return FileData;
            }
        }
    }
}
