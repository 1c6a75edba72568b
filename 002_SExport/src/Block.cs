using System;
using System.Collections;

namespace SExport
{
	/// <summary>
	/// Holds a collection of Landmarks which are to be displayed on the GPSMap. Maplets combine blocks into one PDB file.
	/// Though Blocks can hold more than 1024 bytes of data, they are always written to the file as 1024 byte chunks.
	/// </summary>
	public class Block: System.Collections.IEnumerable
	{
		#region Constructors

		/// <summary>
		/// Creates a new Block object with an empty collecton of Landmarks.
		/// </summary>
		public Block()
		{
			// Creating a Block needs the same prior MPL authorization as a LandMark.
			if (!MPL.Authorized) {throw new SExportAuthorizeException();}
			this.AL = new ArrayList();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Adds a LandMark to the block if the LandMark will fit within 1024 bytes. If there is not room, the method
		/// returns false; in this case, a new Block should be created for the set of LandMarks.
		/// </summary>
		/// <param name="TheLandMark">LandMark to be added to the Block if there is room. If there is not room, make
		/// a new block, and add this LandMark to that new Block.</param>
		/// <returns>True if the LandMark was added, False if there was no room to add to this block.</returns>
		public bool Add(LandMark TheLandMark)
		{
			// The limit keeps the sum of landmark lengths within one 1024-byte chunk. A landmark
			// longer than 1024 bytes on its own is never accepted, even by an empty block.
			if (this.Length + TheLandMark.Length > 1024)
			{
				return false;
			}
			this.AL.Add(TheLandMark);
			return true;
		}

		/// <summary>
		/// Indicates the number of LandMarks within this block. Returns a byte because the number of LandMarks in a block
		/// must be less than 256.
		/// </summary>
		public byte Count
		{
			get
			{
				// The cast to byte keeps only the low 8 bits of the list count.
				return (byte) this.AL.Count;
			}
		}
			
		/// <summary>
		/// Indicates the length in bytes of all the LandMarks in this block.
		/// </summary>
		public int Length
		{
			get
			{
				int TheLength=0;
				foreach (LandMark TheLandMark in this.AL)
					{
						TheLength += TheLandMark.Length;
					}
				return TheLength;
			 }
		}

		/// <summary>
		/// Returns an enumerator of all landmarks in this block.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			return this.AL.GetEnumerator();
		}

		/// <summary>
		/// Returns the bytes of data which represent this block, for writing to DataBlock.PDB file. A block
		/// is 1024 bytes in length, so this End Block will not return a byte array with a length greater
		/// than 1024.
		/// </summary>
		/// <param name="XOrigin">Horizontal center of the block. Used to position the items on the GPS. Can
		/// be calculated by Maplet.</param>
		/// <param name="YOrigin">Vertical center of block. Can be calcualted by Maplet</param>
		/// <returns>Byte array of the bytes which represent the data in this block.</returns>
		public byte[] ByteString(double XOrigin, double YOrigin)
		{
			byte[] Ary = new byte[1024];
			int TheIndex= 0;
			foreach (LandMark TheLandMark in this.AL)
			{
				TheLandMark.ByteString(XOrigin, YOrigin).CopyTo(Ary, TheIndex);
				// Landmarks are packed back to back in insertion order, each advancing the offset
				// by its own Length.
				TheIndex = TheIndex + TheLandMark.Length;
			}
			// The rest of the 1024 bytes is zero-filled, so every block is exactly 1024 bytes
			// long.
			MPL.NullString("", 1024 - TheIndex).CopyTo(Ary, TheIndex);
			return Ary;
		}

		/// <summary>
		/// Returns the distance the furthest West landmark in the block is from the balance point of the block, in a number
		/// which is used to represent the Longitude on the GPS.
		/// </summary>
		public double MinXCoord
		{
			get
			{
				// The values returned are plain Long/Lat degrees. On an empty block the starting
				// sentinel 1024 (or -1024 for the max) is returned unchanged.
				double MinX = 0x400;
				foreach (LandMark TheLandMark in this.AL)
				{
					MinX = System.Math.Min(MinX, TheLandMark.Long);
				}
				return MinX;
			}
		}

		/// <summary>
		/// Returns the distance the furthest East landmark in the block is from the balance point of the block, in a number
		/// which is used to represent the Longitude on the GPS.
		/// </summary>
		public double MaxXCoord
		{
			get
			{
				double MaxX = -0x400;
				foreach (LandMark TheLandMark in this.AL)
				{
					MaxX= System.Math.Max(MaxX, TheLandMark.Long);
				}
				return MaxX;
			}
		}

		/// <summary>
		/// Returns the distance the furthest South landmark in the block is from the balance point of the block, in a number
		/// which is used to represent the Latitude on the GPS.
		/// </summary>
		public double MinYCoord
		{
			get
			{
				double MinY = 0x400;
				foreach (LandMark TheLandMark in this.AL)
				{
					MinY = System.Math.Min(MinY, TheLandMark.Lat);
				}
				return MinY;
			}
		}
		/// <summary>
		/// Returns the distance the furthest North landmark in the block is from the balance point of the block, in a number
		/// which is used to represent the Latitude on the GPS.
		/// </summary>
		public double MaxYCoord
		{
			get
			{
				double MaxY = -0x400;
				foreach (LandMark TheLandMark in this.AL)
				{
					MaxY = System.Math.Max(MaxY, TheLandMark.Lat);
				}
				return MaxY;
			}
		}

		#endregion

		#region Fields

		private System.Collections.ArrayList AL; // ArrayList containing the LandMarks
			
		#endregion
	}
}
