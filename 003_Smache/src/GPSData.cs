using System;
using System.Windows.Forms;
using System.Collections;
using System.Threading;	// to perform background comm
using System.IO;			// file handling
using System.Text;

namespace Smache
{
	public class GPSData
	{
		public event PositionEventHandler NewPosition;
		public event StatusEventHandler NewStatus;
		public event AltitudeEventHandler NewAltitude;

		public enum PositionFixTypes
		{
			Invalid = 0,
			ValidSPS = 1,
			ValidDGPS = 2,
			ValidPPS = 3
		}

		public enum GPSStatusTypes
		{
			NoFix = 0,
			TwoDFix = 1,
			ThreeDFix = 2,
			Off = 3,
			Connecting = 4,
			Closing = 5
		}

		public GPSData()
		{
		} //sub new

		// reads NMEA stream from GPS
		public void ReadGPS()
		{
			byte[] B;
			string InStr;
			string Buffer = "";

			if (MapController.SerialPort == null)
				return;

			Bail = false;

			while (MapController.SerialPort.IsOpen)
			{
				try
				{
					// Read at most 512 bytes per pass, even when more are waiting.
					MapController.SerialPort.InputLen = Math.Min(MapController.SerialPort.InBufferCount, 512);
					B = MapController.SerialPort.Input;
					InStr = ASCIIEncoding.ASCII.GetString(B, 0, B.Length);

					string[] SentPieces = InStr.Split('$');
					GPGGA M1;
					GPGSA M2;
					GPRMC M3;
					int i;

					// store up pieces of sentences until they're complete:
					if (SentPieces.Length > 0)
					{
						// The last piece may be a partial sentence, so it is held back and joined
						// to the first piece of the next read.
						SentPieces[0] = Buffer + SentPieces[0];
						Buffer = SentPieces[SentPieces.Length - 1];
					}

					for (i = 0; i < SentPieces.Length - 1; i++)
					{
						string[] Words = SentPieces[i].Split(',');
						if (Words.Length > 0)
						{
							try
							{
								// IsInterned returns null for strings not in the intern pool,
								// which no case matches; the sentence names here are literals and
								// therefore interned.
								switch (string.IsInterned(Words[0]))
								{
									case "GPGGA":
										M1 = new GPGGA(Words);
										if ((M1 != null) && (NewAltitude != null))
											NewAltitude(M1.Altitude);
										break;
									case "GPGSA":
										M2 = new GPGSA(Words);
										if ((M2 != null) && (NewStatus != null))
											NewStatus(M2.PDOP, M2.HDOP, M2.VDOP, M2.SatsUsed.Count, M2.ModeStatus);
										break;
									case "GPRMC":
										M3 = new GPRMC(Words);
										if ((M3 != null) && (NewPosition != null))
											NewPosition(M3.Latitude, M3.Longitude, M3.Speed, M3.Azimuth, M3.GPSDate);
										break;
								} //switch
							} //trycatch
							catch
							{
							} //trycatch
						} //if any pieces
					} //while not parsed
					
					// Bail is only checked once per read, so Abort takes effect after the current
					// batch and before the 100 ms sleep.
					if (Bail)
						break;

					Thread.Sleep(100);
				} //try
				catch
				{
				} //trycatch
			} //while not bail
		}

		/// <summary>
		/// Static, so Abort stops every reader, and ReadGPS clears it when it starts.
		/// </summary>
		static bool Bail = false;

		public static void Abort()
		{
			Bail = true;
		}
	} //class gpsdata


	public class SV
	{
		private byte vID;
		private double vElevation;
		private double vAzimuth;
		private double vSNR;
		
		public SV(byte NewID, double NewElevation, double NewAzimuth, double NewSNR)
		{
			vID = NewID;
			vElevation = NewElevation;
			vAzimuth = NewAzimuth;
			vSNR = NewSNR;
		} //sub new

		public byte ID
		{
			get {return vID;}
		} //prop id


		public double Elevation
		{
			get {return vElevation;}
		}


		public double Azimuth
		{
			get {return vAzimuth;}
		}


		public double SNR
		{
			get {return vSNR;}
		}
	} //class sv


	public class GPGGA
	{
		// based on global positioning system fix data:

		private DateTime vTime;
		private double vLat;
		private double vLon;
		private GPSData.PositionFixTypes vPosFix;
		private byte vUsedSVCount;
		private double vHDOP;
		private double vAltitude;

		public GPGGA(string[] Words)
		{
			try
			{
				vTime = System.DateTime.Parse(Words[1].Substring(0, 2) + ":" + Words[1].Substring(2, 2) + ":" + Words[1].Substring(4));
			}
			catch
			{
				vTime = System.DateTime.Parse("12:00:00 AM");
			} //otherwise time = midnight

			try
			{
				// Value is ddmm.mmmm: everything before the last two integer digits is degrees and
				// the rest is minutes, e.g. 4807.038 gives 48 + 07.038/60 = 48.1173.
				vLat = double.Parse(Words[2].Substring(0, Words[2].IndexOf(".") - 2)) + (double.Parse(Words[2].Substring(Words[2].IndexOf(".") - 2)) / (double)60);
				if (Words[3] =="S")
				{
					vLat = vLat * -1;
				} //if below equator
			}
			catch
			{
				vLat = 0;
			}

			try
			{
				vLon = double.Parse(Words[4].Substring(0, Words[4].IndexOf(".") - 2)) + (double.Parse(Words[4].Substring(Words[4].IndexOf(".") - 2)) / (double)60);
				if (Words[5] == "W")
				{
					vLon = vLon * -1;
				} //if west of prime meridian
			}
			catch
			{
				vLon = 0;
			}

			try
			{
				vPosFix = (GPSData.PositionFixTypes)int.Parse(Words[6]);
			}
			catch
			{
				vPosFix = GPSData.PositionFixTypes.Invalid;
			}

			try
			{
				vUsedSVCount = (byte)int.Parse(Words[7]);
			}
			catch
			{
				vUsedSVCount = 0;
			}

			try
			{
				vHDOP = double.Parse(Words[8]);
			}
			catch
			{
				// 50 is the fallback DOP when the field is missing or bad.
				vHDOP = (double)50;
			}

			try
			{
				// Altitude arrives in metres and is kept in feet.
				vAltitude = double.Parse(Words[9]) * 3.28083;			// metres to feet
			}
			catch
			{
				vAltitude = 0;
			}
		} //sub new


		public DateTime GPSTime
		{
			get {return vTime;}
		} //prop GPStime

		public double Latitude
		{
			get {return vLat;}
		} //prop lat

		public double Longitude
		{
			get {return vLon;}
		} //prop long

		public GPSData.PositionFixTypes FixType
		{
			get {return vPosFix;}
		} //prop postitionfix

		public byte UsedSVCount
		{
			get {return vUsedSVCount;}
		} //prop usedsvcount

		public double HDOP
		{
			get {return vHDOP;}
		} //prop gethdop

		public double Altitude
		{
			get {return vAltitude;}
		} //prop getaltitude
	} //class gpgga



	// based on gps dop and active satellites:
	public class GPGSA
	{
		private bool vForced;
		private GPSData.GPSStatusTypes vModeStatus;
		private ArrayList vSatsUsed = new ArrayList();
		private double vPDOP;
		private double vHDOP;
		private double vVDOP;

		public GPGSA(string[] Words)
		{

			try
			{
				vForced = (Words[1] == "M");
			}
			catch
			{
				vForced = false;
			} //trycatch

			try
			{
				// Mode 1, 2 or 3 maps to NoFix, TwoDFix or ThreeDFix by subtracting one.
				vModeStatus = (GPSData.GPSStatusTypes)(int.Parse(Words[2]) - 1);
			}
			catch
			{
				vModeStatus = GPSData.GPSStatusTypes.NoFix;
			} //trycatch

			// Fields 3 to 14 hold up to twelve satellite IDs; empty slots are skipped.
			for (int i = 3; i <= 14; i++)
			{
				try
				{
					if (Words[i].Length > 0)
						vSatsUsed.Add(int.Parse(Words[i]));
				}
				catch
				{
				} //trycatch
			} //for

			try
			{
				vPDOP = double.Parse(Words[15]);
			}
			catch
			{
				vPDOP = 50;
			}

			try
			{
				vHDOP = double.Parse(Words[16]);
			}
			catch
			{
				vHDOP = 50;
			}

			try
			{
				// The last field carries the "*" checksum suffix, which is cut off before parsing;
				// with no "*", IndexOf gives -1, Substring throws, and VDOP falls back to 50.
				vVDOP = double.Parse(Words[17].Substring(0, Words[17].IndexOf("*")));
			}
			catch
			{
				vVDOP = 50;
			}
		} //sub new


		public bool Forced
		{
			get {return vForced;}
		}

		public GPSData.GPSStatusTypes ModeStatus
		{
			get {return vModeStatus;}
		}

		public ArrayList SatsUsed
		{
			get {return vSatsUsed;}
		}

		public double PDOP
		{
			get {return vPDOP;}
		}

		public double HDOP
		{
			get { return vHDOP; }
		}

		public double VDOP
		{
			get {return vVDOP;}
		}
	} //class gpgsa


	// based on gps satellite data:
	public class GPGSV
	{
		private byte vSatsInView;
		private byte[] vMsgCnt = new byte[4];
		private ArrayList vSats = new ArrayList();


		public GPGSV(string[] Words)
		{
			int i;

			// vMsgCnt[0] holds the total message count and slots 1 to 3 record which parts
			// arrived, so at most three parts fit.
			for (i = 0; i <= 3; i++)
				vMsgCnt[i] = (byte)0;
		} //sub new


		public void Add(string[] Words)
		{
			int i;

			// for use by multi-sentence packets ony:
			try
			{
				vMsgCnt[0] = (byte)int.Parse(Words[1]);
				vMsgCnt[int.Parse(Words[2])] = (byte)1;
			}
			catch
			{
			} //trycatch

			try
			{
				vSatsInView = (byte)int.Parse(Words[3]);
			}
			catch
			{
				vSatsInView = (byte)0;
			}

			// read sat data:
			for (i = 4; i <= 16; i += 4)
			{
				if (Words.Length >= i + 4)
				{
					try
					{
						int j = Words[i + 3].IndexOf("*");
						// Only the final field can carry "*"; without it the whole field is used.
						if (j == -1) j = Words[i + 3].Length;
						SV N = new SV((byte)int.Parse(Words[i]), double.Parse(Words[i + 1]), double.Parse(Words[i + 2]), double.Parse(Words[i + 3].Substring(0, j)));
						vSats.Add(N);
					}
					catch
					{
					} //trycatch
				} //if can parse
			} //for each sat
		} //sub add

		public bool Complete
		{
			get
			{
				// Complete once every part from 1 up to the total has been seen; with a total of 0
				// it is true.
				if (vMsgCnt[0] >= vMsgCnt.Length) return false;
				for (int i = 1; i <= vMsgCnt[0]; i++)
					if (vMsgCnt[i] == 0) return false;
				return true;
			}
		}

		public ArrayList Sats
		{
			get
			{
				// Returns a copy so callers cannot change the internal list.
				ArrayList N = new ArrayList();
				foreach (SV SSV in vSats)
					N.Add(SSV);
				return N;
			}
		} //prop sats


		public byte SatsInView
		{
			get {return vSatsInView;}
		} //prop SatsInView
	} //class gpgsv


	// based on recommended minimum GPS data:
	public class GPRMC
	{
		// GPS defines time and date in UTC, just as aviators and sailors use zulu time

		private DateTime vDate;
		private bool vStatus;
		private double vLat;
		private double vLon;
		private double vSpeed;	// in mph
		private double vAzimuth;	// from true north
		private double vMagVar;	// deviation of compass north from true north

		public GPRMC(string[] Words)
		{
			try
			{
				// Field 9 is ddmmyy and field 1 hhmmss(.sss), both UTC.
				vDate = new DateTime(2000 + int.Parse(Words[9].Substring(4, 2)), int.Parse(Words[9].Substring(2, 2)), int.Parse(Words[9].Substring(0, 2)),
					int.Parse(Words[1].Substring(0, 2)), int.Parse(Words[1].Substring(2, 2)), int.Parse(Words[1].Substring(4, 2)));
			}
			catch
			{
				vDate = DateTime.MinValue;
			}

			// A is a valid fix, V a warning.
			vStatus = (Words.Length > 2 && Words[2] == "A");

			try
			{
				// ddmm.mmmm, as in GPGGA.
				vLat = double.Parse(Words[3].Substring(0, Words[3].IndexOf(".") - 2)) + (double.Parse(Words[3].Substring(Words[3].IndexOf(".") - 2)) / (double)60);
				if (Words[4] == "S")
				{
					vLat = vLat * -1;
				}
			}
			catch
			{
				vLat = 0;
			}

			try
			{
				vLon = double.Parse(Words[5].Substring(0, Words[5].IndexOf(".") - 2)) + (double.Parse(Words[5].Substring(Words[5].IndexOf(".") - 2)) / (double)60);
				if (Words[6] == "W")
				{
					vLon = vLon * -1;
				}
			}
			catch
			{
				vLon = 0;
			}

			try
			{
				// Knots arrive and miles per hour are kept, as the position tab shows them.
				vSpeed = double.Parse(Words[7]) * 1.150779;
			}
			catch
			{
				vSpeed = 0;
			}

			try
			{
				vAzimuth = double.Parse(Words[8]);
			}
			catch
			{
				vAzimuth = 0;
			}

			try
			{
				vMagVar = double.Parse(Words[10]);
				if (Words[11].StartsWith("W"))
				{
					vMagVar = vMagVar * -1;
				}
			}
			catch
			{
				vMagVar = 0;
			}
		} //sub new

		public DateTime GPSDate
		{
			get {return vDate;}
		} //prop date

		public bool Status
		{
			get {return vStatus;}
		} //prop status

		public double Latitude
		{
			get {return vLat;}
		} //prop lat

		public double Longitude
		{
			get {return vLon;}
		} //prop lon

		public double Speed
		{
			get {return vSpeed;}
		} //prop speed

		public double Azimuth
		{
			get {return vAzimuth;}
		} //prop azimuth

		public double MagVar
		{
			get {return vMagVar;}
		} //prop magvar
	} //class gprmc
}
