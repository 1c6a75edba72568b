using System;
using System.IO;
using System.Reflection;
using System.Collections;

namespace SExport
{
	/// <summary>
	/// One of two ways to write LandMarks to a Garmin device. This supplies the two data files necessary to display
	/// landmarks, EmptyBase.PDB and DataBlock.PDB. EmptyBase specifies a maximum 
	/// rectangle within which the landmarks are valid, while DataBlock provides the points within those grids.
	/// </summary>
	public class MPL
	{
		#region Constructors
		/// <summary>
		/// Returns an object which can create the data files for a Maplet, Created from a PDB file.
		/// </summary>
		public MPL()
		{
			// This sets the static flag that LandMark and Block check. A calling assembly whose
			// name starts with none of the listed prefixes makes the constructor throw.
			vAuthorized = Authorize(Assembly.GetCallingAssembly().FullName);
			this.Blocks = new ArrayList();
			this.Title = "";
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Indicates whether this Assembly was called by a legitimate Assembly
		/// </summary>
		public static bool Authorized
		{
			get { return (MPL.vAuthorized); }
		}

		/// <summary>
		/// Title for this Maplet.
		/// </summary>
		public string Title;

		internal event WriteProgress Progress;

		#endregion

		#region Private Properties
		private static bool vAuthorized = false;

		private ArrayList Blocks;
		#endregion

		#region Private Methods
		private static bool Authorize(string AssemblyName)
		{
			// This never returns false. A rejected name always throws.
			if ((!AssemblyName.StartsWith("Smache,")) 
				&& (!AssemblyName.StartsWith("SDS,")) 
				&& (!AssemblyName.StartsWith("SExport,"))
				&& (!AssemblyName.StartsWith("STool,")))
			{
				throw new SExportAuthorizeException();
			}
			else
			{
				return true;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds a LandMark to a Block for the asset map.
		/// </summary>
		/// <param name="TheLandMark">LandMark to add to a block</param>
		public void AddToBlock(LandMark TheLandMark)
		{
			Block TheBlock;
			// New landmarks always go into the last block. A fresh block is opened when there is
			// none yet or the last one is full, so blocks fill in order.
			if (this.Blocks.Count == 0)
			{
				TheBlock = new Block();
				this.Blocks.Add(TheBlock);
			}
			else
			{
				TheBlock = (Block) this.Blocks[this.Blocks.Count - 1];
			}
			if (!TheBlock.Add(TheLandMark))
			{
				TheBlock = new Block();
				// The result is ignored, so a landmark too big even for an empty block leaves a
				// new, empty block in the list.
				TheBlock.Add(TheLandMark);
				this.Blocks.Add(TheBlock);
			}
		}

		/// <summary>
		/// Allows to set a string to a specified length. If there are not enough characters to meet
		/// the length requirement, nulls are added to the end. Characters ending the string beyond the
		/// specified length are excluded. Note that "Length" refers to array length, rather than non-null
		/// strings.
		/// </summary>
		/// <param name="Val">String to be returned</param>
		/// <param name="Length">Length to which the string should be set</param>
		/// <returns>Byte representation of now-sized string</returns>
		public static byte[] NullString(string Val, int Length)
		{
			// Returns a byte array of the string, len characters in length
			byte[] Ary = new byte[Length];
			// The output is always exactly Length bytes. Longer strings are cut off and shorter
			// ones are zero-padded, and each char keeps only its low byte.
			for (int i=0; i < Length; i++)
			{
				if (i < Val.Length)
				{
					Ary[i] = (byte) Val[i];
				} 
				else
				{
					Ary[i] = (byte) 0;
				}
			}
			return Ary;
		}

		/// <summary>
		/// Takes an 8-bit String and turns it into its byte equivalent.
		/// </summary>
		/// <param name="Val">String to be converted to a byte array.</param>
		/// <returns>Byte array of the string.</returns>
		private byte[] StringToByte(string Val)
		{
			byte[] Ary = new byte[Val.Length];
			for (int i=0; i < Val.Length; i++)
			{
				Ary[i] = (byte) Val[i];
			}
			return Ary;
		}

		/// <summary>
		/// Takes an x-axis value in geographic terms and returns it in the byte-array terms
		/// that the GPS uses.
		/// </summary>
		/// <param name="XOrigin">X origin of the Maplet</param>
		/// <param name="Long">Long to be matched</param>
		/// <returns>Value of the longitude in the byte-array terms</returns>
		private double XByteValue(double XOrigin, double Long)
		{
			// The offset from the origin is truncated to an integer before subtracting from
			// 0x3FFF. A Long 0.01 west of XOrigin gives 0x3FFF - 3 = 16380.
			return 0x3FFF - (int) ((XOrigin - Long) * 332.4845610049219);
		}

		/// <summary>
		/// Takes a y-axis value in geographic terms and returns in in the terms that
		/// the GPS uses, used in displaying the LandMarks on the GPS.
		/// </summary>
		/// <param name="YOrigin">Y origin of the maplet</param>
		/// <param name="Lat">Latitude to be matched</param>
		/// <returns>Value of the longitude in the byte-array terms</returns>
		private double YByteValue(double YOrigin, double Lat)
		{
			return 0x3FFF - (int) ((YOrigin - Lat) * 434.0277186396875);
		}

		/// <summary>
		/// Writes the Maplet to a file. This file will have a PDB extension.
		/// </summary>
		/// <param name="ThePath">Path to write to.</param>
		public void WriteFile(string ThePath)
		{
			// FileMode
			// Append = 6 - Append only
			// Create = 2 - Start with blank file
			// CreateNew = 1 - Start with blank file. No overwrite
			// Open = 3 - Open existing
			// OpenOrCreate = 4 - Open or create if necessary
			// Truncate = 5 - Open, but clear out old file

			FileStream TheFile = new FileStream((string) ThePath, FileMode.Create);
			BinaryWriter TheBinaryFile = new BinaryWriter(TheFile);

			// Name of this Maplet. This name is all right on the GPS
			TheBinaryFile.Write(NullString("Maplet-" + this.Title, 36));

			// Same date set twice, don't know the second one's significance. Creation Date / Modified Date
			TheBinaryFile.Write(new byte[]{0xA7, 0x6F, 0x64, 0x0F, 0xA7, 0x6F, 0x64, 0x0F });
			
			// Strange data
			TheBinaryFile.Write(NullString("", 18));
				
			// Type: All Firmware Garmin PDB. This Garmin Device Creator info
			TheBinaryFile.Write(NullString("CALTETIA", 14));

			// 255 Type, Creator, Unique ID
			TheBinaryFile.Write(LandMark.Bytes(2 + this.Blocks.Count, false));

			// Garmin PDB-ID Record List
			TheBinaryFile.Write(NullString("", 2));

			// Number of additional records in this file
			TheBinaryFile.Write(LandMark.Bytes(8 * (2 + this.Blocks.Count) + 0x50, false));
			TheBinaryFile.Write(NullString("", 6));

			// Index where Data Blocks start
			TheBinaryFile.Write(LandMark.Bytes(8 * (2 + this.Blocks.Count) + 0x15F, false));
			TheBinaryFile.Write(NullString("", 6));
			
			// Block data starts at 0x171 plus 20 bytes per block header. Each block then occupies
			// 0x400 bytes, so with 2 blocks the offsets are 0x199 and 0x599.
			int TheIndex= this.Blocks.Count * 20 + 0x171; // 20 bytes per block listing

			// Indexes of PDB file locations
			for (int i=0; i < this.Blocks.Count; i++)
			{
				TheBinaryFile.Write(LandMark.Bytes(TheIndex, false));
				TheBinaryFile.Write(NullString("", 6));
				TheIndex = TheIndex + 0x400;
			}

			// Median value = Void Block
			double MinX= 0x400, MinY=0x400, MaxX=-0x400, MaxY=-0x400;

			// Determine the center of the eventual nav.
			foreach (Block TheBlock in this.Blocks)
			{
				MinX = System.Math.Min(MinX, TheBlock.MinXCoord);
				MinY = System.Math.Min(MinY, TheBlock.MinYCoord);
				MaxX = System.Math.Max(MaxX, TheBlock.MaxXCoord);
				MaxY = System.Math.Max(MaxY, TheBlock.MaxYCoord);
			}

			// The overall centre is the midpoint of the extremes across all blocks. With no blocks
			// it comes out as (1024 + -1024) / 2 = 0.
			double MidX = (MinX + MaxX) / 2;
			double MidY = (MinY + MaxY) / 2;

			TheBinaryFile.Write(new byte[]{0, 0x3C, 0xB9, 0xC4, 0, 0x5F});

			// Distance from center calculations

			TheBinaryFile.Write(FourBytes(0x10000 + (MidX * 332.4845610049219) - ((double) 0x3FFF + (double) 0xFF / 0x100)));
			TheBinaryFile.Write(FourBytes(0x10000 + (MidY * 434.0277186396875) - ((double) 0x3FFF + (double) 0xFF / 0x100)));
			TheBinaryFile.Write(FourBytes(0x10000 + (MidX * 332.4845610049219) + ((double) 0x3FFF + (double) 0xFF / 0x100)));
			TheBinaryFile.Write(FourBytes(0x10000 + (MidY * 434.0277186396875) + ((double) 0x3FFF + (double) 0xFF / 0x100)));
			TheBinaryFile.Write(NullString("", 8));

			// Currently called Maplet-(name)
			TheBinaryFile.Write(NullString("Maplet-" + this.Title, (System.Int32) 44)); // 44 Bytes

			// Strange always 0 0x10000 constants
			TheBinaryFile.Write(new byte[]{0, 1, 0, 1, 0, 1});
			
			// Null data. Probably junk.
			TheBinaryFile.Write(NullString("", 20));

			// Map Headers
			// Mostly *IDs*
			TheBinaryFile.Write(NullString(this.Title, 146));
			TheBinaryFile.Write(NullString("CALTETIA", 25));
			TheBinaryFile.Write(LandMark.Bytes(this.Blocks.Count,false));
			int Count = 0;
			foreach (Block TheBlock in this.Blocks)
			{
				// The last byte is the landmark count for this block, which matches what
				// Block.ByteString later writes.
				TheBinaryFile.Write(new byte[]{0x3, 0, 0, TheBlock.Count}); // 3 = "Block", byte = Count of LandMarks in Block

				// Block Limits; byte is identity of block
				TheBinaryFile.Write(LandMark.Bytes(XByteValue(MidX, TheBlock.MinXCoord), false));
				TheBinaryFile.Write(LandMark.Bytes(YByteValue(MidY, TheBlock.MinYCoord), false));
				byte[] Ary = LandMark.Bytes(XByteValue(MidX, TheBlock.MaxXCoord), false);
				// The upper limits are raised by one in both bytes before writing.
				Ary[0] = (byte) (Ary[0] + 1);
				Ary[1] = (byte) (Ary[1] + 1);
				TheBinaryFile.Write(Ary);
				Ary = LandMark.Bytes(YByteValue(MidY, TheBlock.MaxYCoord), false);
				Ary[0] = (byte) (Ary[0] + 1);
				Ary[1] = (byte) (Ary[1] + 1);
				TheBinaryFile.Write(Ary);
				Count++;
				// Headers report 1..N and data blocks N+1..2N, with 2N as the total.
				if (this.Progress!=null) {this.Progress(Count, this.Blocks.Count * 2);}
			}

			// Data
			foreach (Block TheBlock in this.Blocks)	
			{
				TheBinaryFile.Write(TheBlock.ByteString(MidX,MidY));
				Count++;
				if (this.Progress!=null) {this.Progress(Count, this.Blocks.Count * 2);}
			}

			if (this.Progress!=null) {this.Progress(-1L, this.Blocks.Count * 2);}

			TheBinaryFile.Flush();
			// The stream is closed only on the success path. An exception before this leaves it
			// open.
			TheFile.Close();
		}

		public static byte[] FourBytes(double Val)
		{
			// The output order is {Byte1, Byte0, lowest whole byte, fraction byte}. For example,
			// 65600.5 gives whole 65600 = 256*256 + 64 and fraction 128. Since the upper part is
			// over 255, it becomes 0 and Byte1 becomes 0, so the result is {0,0,64,128}.
			double DecLower, LowerByte, OriginUpperByte, LowestByte;
			double DecimalLower = Val % 1;
			DecLower = Val - DecimalLower;
			LowerByte = (DecLower % 256);
			int UpperByte = (int) ((DecLower - LowerByte) / 256);
			double IntLower = DecimalLower * 256;
			if (System.Math.Round(IntLower, 0) == 256)
			{
				LowerByte = LowerByte + 1;
				IntLower = 0;
			}
			if (System.Math.Round(LowerByte, 0) == 256)
			{
				UpperByte = UpperByte + 1;
				LowerByte = 0;
			}
			LowestByte = LowerByte;
			OriginUpperByte = IntLower;
			byte Byte3 = (byte) LowestByte;
			byte Byte2 = (byte) OriginUpperByte;
			byte Byte1;
			if (UpperByte>255) 
			{
				UpperByte = UpperByte - 256;
				Byte1 = (byte) 0;
			}
			else
			{
				// When the upper part is 255 or less, Byte1 is set to 0xFF and the upper part is
				// written unchanged.
				Byte1 = (byte) 0xFF;
			}
			byte Byte0 = (byte) UpperByte;
			return (new byte[]{Byte1, Byte0, Byte3, Byte2});
 		}

		#endregion
	}
}
