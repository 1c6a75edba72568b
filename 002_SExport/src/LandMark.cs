using System;
namespace SExport
{

	#region LandMark

	/// <summary>
	/// Represents a single Garmin LandMark. These are used to create PDB files which are written to the Garmin GPSMap
	/// to display additional data. LandMarks are added to Blocks, then written to a file using the Maplet class.
	/// </summary>
	public class LandMark
	{
		#region Constructors

		/// <summary>
		/// Creates a new LandMark
		/// </summary>
		public LandMark()
		{
			// Every LandMark checks the static flag that only the MPL constructor sets, so an MPL
			// must be created first or this throws SExportAuthorizeException.
			if (!MPL.Authorized) {throw new SExportAuthorizeException();}
		}

		/// <summary>
		/// Creates a new LandMark, using values in all the properties.
		/// </summary>
		/// <param name="TheLat">Latitude</param>
		/// <param name="TheLong">Longitude</param>
		/// <param name="TheCategory">Name of LandMark category</param>
		/// <param name="TheTitle">Title of landmark to displayed</param>
		/// <param name="TheInfo">Text data to be displayed</param>
		public LandMark(double TheLat, double TheLong, string TheCategory, string TheTitle, string TheInfo)
		{
			if (!MPL.Authorized) {throw new SExportAuthorizeException();}
			this.Lat = TheLat;
			this.Long = TheLong;
			this.Info = TheInfo;
			this.Category = TheCategory;
			this.Title = TheTitle;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Latitude of this landmark.
		/// </summary>
		public double Lat;
		/// <summary>
		/// Longitude of this landmark.
		/// </summary>
		public double Long;

		/// <summary>
		/// Text info to be dispayed within the LandMark. Up to 8k. Two lines of 18 characters each can be displayed
		/// on the simplest GPS unit.
		/// </summary>
		public String Info="";

		/// <summary>
		/// Category of the LandMark. Must match (at least the first 4 characters) a two-digit number between 00 and 59.
		/// For example: "05 Geocaching" would be a valid description of a landmark in category 05. A category must
		/// be created for every landmark.
		/// </summary>
		public String Category="Geocache";

		/// <summary>
		/// Title of the LandMark, displayed above the Info (if displayed at all).
		/// </summary>
		public String Title="";
		
		/// <summary>
		/// Icon number representing the icon displayed for the LandMark. This represents the index into a zero-based array
		/// of icons. Index 28 displays a small orange flag.
		/// </summary>
		public byte Icon=28; // Indexed zero based
		#endregion

		#region Private Properties
		private byte vShow;
		#endregion

		#region Public Methods

		/// <summary>
		/// Indicates the length of the byte array to be created for this landmark. Useful
		/// for setting aside proper byte array space.
		/// </summary>
		public short Length
		{
			get
			{
				// The 27 extra bytes are the 26 header bytes written by ByteString plus the
				// trailing zero. For example, Category "05 Geo", Title "A" and Info "" give Data
				// "05 Geo|A|" (9 chars), so Length is 36.
				return (short)(27 + Data.Length); // Category | Title | Info
			}
		}

		/// <summary>
		/// Gets or sets whether the landmark displays itself on the GPS or not. When setting,
		/// valid values are "true" showing icons, or "false" being invisible.
		/// </summary>
		public Boolean Show
		{
			// Only 43 counts as shown. A new LandMark has vShow 0, so Show reads false until it is
			// set.
			get { return this.vShow == (byte)43; }
			set { vShow = (value) ? (byte)43 : (byte)41; }		// Hex 2B = Dec 43 = Show
		}

		/// <summary>
		/// Returns the text to be displayed by the landmark. This is the Category,
		/// Title, and Info separaated by a "|" character.
		/// </summary>
		public String Data
		{
			get { return this.Category + "|" + this.Title + "|" + this.Info; }
		}

		/// <summary>
		/// Represents another mysterious chunk of the LandMark Block. This byte array
		/// is used by the Maplet object when creating the Block to be written to file.
		/// </summary>
		/// <param name="XOrigin">Center of the block on the Longitude</param>
		/// <param name="YOrigin">Center of the block on the Latitude</param>
		/// <returns>Byte representation of this LandMark</returns>
		public byte[] ByteString(double XOrigin, double YOrigin)
			// XOrigin & YOrigin are center of the block. They represent their standard geographic equivalents.
		{
			byte[] Val = new byte[this.Length];
			// Byte 1 holds the record length modulo 256. A 36-byte record gives 0 in byte 0 and 36
			// in byte 1.
			Val[1] = (byte) (this.Length % 256);
			Val[0] = (this.Length > 255) ? (byte) (this.Length / 256) : (byte) 0;
			// The same X and Y values are written twice, as two-byte pairs at offsets 2-5 and
			// again at 6-9, and later as three-byte forms at 19-24.
			Bytes(this.XByteValue(XOrigin), false).CopyTo(Val, 2);
			Bytes(this.YByteValue(YOrigin), false).CopyTo(Val, 4);

			Bytes(this.XByteValue(XOrigin), false).CopyTo(Val, 6);
			Bytes(this.YByteValue(YOrigin), false).CopyTo(Val, 8);
			Val[10] = this.vShow; // Landmark represented: Hex 2B = Dec 43, Hex 29 = Dec 41 = not displayed
			Val[11] = 2; // Hex 02 = Dec 02, Hex 04 = Dec 04 = A BMP graphic
			Val[12] = 0;
			
			// A1-P, 12 = icon type, icon index; 15 = scale at which display initiates
			Val[13] = 1;
			Val[14] = 0;
			Val[15] = 12;

			// Marks the lower left corner and top right corner of the visible area. These values often equal the above values
			Val[16] = 163; // Hex A3 = Dec 163
			Val[17] = 9; // Hex 09 = Dec 9
			Val[18] = 0; // Hex 00 = Dec 0
			Bytes(this.XByteValue(XOrigin), true).CopyTo(Val, 19);
			Bytes(this.YByteValue(YOrigin), true).CopyTo(Val, 22);
			
			// Location of actual icon on Map (A1-N F2-F9 specifies the width of the icon)
			Val[25] = this.Icon; // Hex 1C Arrows = Dec 28
			// Data starts at offset 26 and fills up to the final byte, which stays zero as the
			// terminator counted in Length.
			this.StringToByte(this.Data).CopyTo(Val, 26);
			Val[Val.Length - 1] = 0;
			return Val;
		}

		/// <summary>
		/// Takes a string and converts to a byte array, ignoring the high byte of each char. This
		/// is used to turn the Data (or some other string) into byte data.
		/// </summary>
		/// <param name="Val">The string to convert</param>
		/// <returns>Byte array</returns>
		private byte[] StringToByte(String Val)
		{
			byte[] Ary = new byte[Val.Length];
			for (int i=0; i < Val.Length; i++)
			{
				// Only the low byte of each char is kept. Characters above 255 lose their high
				// byte instead of failing.
				Ary[i] = (byte) Val[i];
			}
			return Ary;
		}

		/// <summary>
		/// Converts this LandMark's Longitude to a number used in the Maplet. These numbers represent the position of the LandMark compared
		/// with the center of the Maplet Block.
		/// </summary>
		/// <param name="XOrigin">The center of the maplet block</param>
		/// <returns>Representation of the LandMark Long</returns>
		private double XByteValue(double XOrigin)
		{
			double FCenter = 0x3F00; // Vertical/Horizontal center of block
			double P1 = 0xFF;
			double P2 = (double) 0xFF / 0x100; // 255 / 256
			double D = Long - XOrigin;
			double M = 332.4845610049219; // Longitude Multiplier
			double Fixed = FCenter + P1 + P2;
			double Math = D * M;
			// The centre is 0x3F00 + 0xFF + 255/256 = 16383.99609375. A landmark 0.01 degrees east
			// of XOrigin gives about 16383.996 + 3.325 = 16387.32.
			double Result = FCenter + P1 + P2 + (double)((Long - XOrigin) * 332.4845610049219);
			return Result;
		}

		/// <summary>
		/// Converts this LandMark's Latitude to a number used in the Maplet. These numbers represent the position of the LandMark compared
		/// with the center of the Maplet Block.
		/// </summary>
		/// <param name="YOrigin">The center of the maplet block</param>
		/// <returns>Representation of the LandMark Lat</returns>
		private double YByteValue(double YOrigin)
		{
			double FCenter = 0x3F00;
			double P1 = 0xFF;
			double P2 = (double) 0xFF / 0x100; // 255 / 256
			// A landmark 0.01 degrees north of YOrigin gives about 16383.996 + 4.340 = 16388.34.
			return FCenter + P1 + P2 + (double)((Lat - YOrigin) * 434.0277186396875); // no longitude multiplier
		}

		/// <summary>
		/// Takes a double number in (range of -511 to 511) and converts it to an array
		/// of bytes to be written to the GPS. This takes the least significant digits, and
		/// places them in the last byte. The next two significant digits are placed in the second
		/// byte.
		/// </summary>
		/// <param name="Val">The number to convert.</param>
		/// <param name="ThreeBytes">Whether to return 3 bytes (the second one having 128 added to it) or two bytes</param>
		/// <returns>The converted bytes.</returns>
		public static byte[] Bytes(double Val, bool ThreeBytes)
		{
			// The value is split into whole units (high and middle byte) and a fraction scaled to
			// 1/256 (low byte). For example, 16383.5 gives fraction 0.5 and whole 16383 = 63*256 +
			// 255, so two bytes {63,255}, or three bytes {191,255,128}.
			double DeciLower = Val % 1;
			double DecLower = Val - DeciLower;
			double OLower = (DecLower % 256);
			byte Byte3 = (byte) ((DecLower - OLower) / 256);
			double IntLower = DeciLower * 256;
			// A fraction that scales to 256 carries into the middle byte, and a middle byte of 256
			// carries into the high byte, so no byte is left holding 256.
			if (System.Math.Round(IntLower, 0) == 256)
			{
				OLower = OLower + 1;
				IntLower = 0;
			}
			if (System.Math.Round(OLower, 0) == 256)
			{
				Byte3 = (byte) (Byte3 + 1);
				OLower = 0;
			}
			byte Byte2 = (byte) OLower;
			byte Byte1 = (byte) IntLower;
			// In the three-byte form the high byte has 128 added, and the fraction byte comes
			// last.
			return ThreeBytes ? (new byte[]{((byte) (Byte3 + 128)), Byte2, Byte1}) : (new byte[]{Byte3, Byte2});
		}

		#endregion
	}
	#endregion
}
