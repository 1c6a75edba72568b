using System;
using System.IO;
using System.Reflection;
using System.Collections;

namespace SExport
{
	/// <summary>
	/// Represents a PSP Pushpin waypoint.
	/// </summary>
	public class Pushpin
	{
		/// <summary>
		/// dX and dY are held in radians. Lat and Lon convert through this factor, so 1 radian
		/// reads as 57.2958 degrees.
		/// </summary>
		private const double MULT = 57.29577951308232; // Degrees per radian

		#region Constructors
		/// <summary>
		/// Creates a new read or write object for a .psp file
		/// </summary>
		public Pushpin()
		{
			// These defaults (2, note status 20, symbol 0) apply to pushpins built with the
			// parameterless constructor, including those being read in before their fields are
			// overwritten.
			this.Byte2 = 2;
			this.NoteStat = 20;
			this.Symbol = 0;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Represents the byte chunk of the pushpin itself
		/// </summary>
		public byte[] DateBytes
		{
			get
			{
				try 
				{
					if (this.Title == null) {this.Title = "";}
					if (this.Note == null) {this.Note = "";}
					// The layout is a 29-byte fixed part, a title length byte, 2 bytes per title
					// char, a note length byte, 2 bytes per note char and a trailing zero. Title
					// "AB" with an empty note gives 32 + 4 = 36 bytes.
					byte[] Ary = new byte[32 + (2 * this.Title.Length) + (2 * this.Note.Length)];
					byte[] Ints; // represents data in an integer form;
					byte[] Dubs; // doubles

					// Pushpin bytes
					Ints = BitConverter.GetBytes(this.ID);
					Ints.CopyTo(Ary, 0); // pp counter

					Ary[4] = this.Byte2; // icon type: Value = 2; Symbol Number = 0; Note Status = 20; Icon Color = 0
					Dubs = BitConverter.GetBytes(this.dY);
					Dubs.CopyTo(Ary, 5); // coordinates

					Dubs = BitConverter.GetBytes(this.dX);
					Dubs.CopyTo(Ary, 13); // more coordinates

					Ints = BitConverter.GetBytes(this.NoteStat);
					Ints.CopyTo(Ary, 21);

					Ints = BitConverter.GetBytes(this.Symbol);
					Ints.CopyTo(Ary, 25);
					// The length is stored in one byte, so titles longer than 255 chars have their
					// length byte wrapped.
					Ary[29] = (byte) this.Title.Length;
					// for each actual Title char, there is an additional zero char.
					short TCounter = 30; // starting index
					short TLength = (short) (30 - 1 + (this.Title.Length * 2));
					short ICounter =0;
					for (int i=TCounter; i <= TLength; i++)
					{
						// Title chars land on even offsets with a zero after each, because the
						// title starts at offset 30.
						if (i % 2 == 0)
						{
							Ary[i] = (byte) this.Title[ICounter];
							ICounter++;
						}
						else
						{
							Ary[i] = (byte) 0;
						}
					}
					Ary[TLength + 1] = (byte) this.Note.Length;
					TCounter = (short) (TLength + 2);
					TLength = (short) (TCounter - 1 + (this.Note.Length * 2));
					ICounter =0;
					for (int i=TCounter; i <= TLength; i++)
					{
						// The note starts at 31 + 2*title length, which is always odd, so its
						// chars are placed on odd offsets and zeros on even ones.
						if (i % 2 != 0)
						{
							Ary[i] = (byte) this.Note[ICounter];
							ICounter++;
						}
						else
						{
							Ary[i] = (byte) 0;
						}
					}
					Ary[TLength + 1]=0;

					return Ary;
				}
				catch (Exception e)
				{
					throw new SExportException(e, "Error creating waypoint record.");
				}
			}
		}

		/// <summary>
		/// Latitude of this Pushpin
		/// </summary>
		public double Lat
		{
			get { return (this.dY * MULT); }
			set { this.dY = value / MULT; }
		}

		/// <summary>
		/// Longitude of this Pushpin
		/// </summary>
		public double Lon
		{
			get { return (this.dX * MULT); }
			set { this.dX = value / MULT; }
		}
		#endregion


		#region Private Methods
		static bool Authorize(string AssemblyName)
		{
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
		/// LQT title of this Pushpin, maximum 15 chars
		/// </summary>
		public string Title="";

		/// <summary>
		/// Note that accompanies this pushpin
		/// </summary>
		public string Note="";

		/// <summary>
		/// Index number of this Pushpin. Unknown whether in use.
		/// </summary>
		public int ID;

		/// <summary>
		/// Unknown what this does. Should be "2"
		/// </summary>
		public byte Byte2;
		
		/// <summary>
		/// X-Coordinate of this Pusphin
		/// </summary>
		public double dX;
		/// <summary>
		/// Y-Coorindate of this Pushpin
		/// </summary>
		public double dY;

		/// <summary>
		/// Whether to display the text of this Pushpin
		/// </summary>
		public int NoteStat;
		/// <summary>
		/// Symbol displayed for this Pushpin
		/// </summary>
		public int Symbol;

		/// <summary>
		/// Reads the pushpins from a file
		/// </summary>
		/// <param name="FName">File name from which to read</param>
		/// <returns>Array of pushpins created from file</returns>
		public static ArrayList ReadPSPFile(string FName)
		{
			int PPCount; // Found in record 12-15, tells how many pushpins there are
			
			System.IO.FileStream fs = null;
			ArrayList Ary = new ArrayList();
			Authorize(Assembly.GetCallingAssembly().FullName);

			try
			{
				System.IO.FileInfo fi = new System.IO.FileInfo(FName);
				// Files shorter than the 32-byte header yield an empty list rather than an error.
				if (fi.Length<32) {return new ArrayList();}

				System.IO.BinaryReader br;
				fs = new System.IO.FileStream(FName, FileMode.Open);
				br = new System.IO.BinaryReader(fs);
				fs.Position = 12;
				// The pushpin count sits at offset 12, where WritePSPFile writes Ary.Count.
				// Records are then read until near the end of the file rather than by this count.
				PPCount = br.ReadInt32();
				
				// These pushpins start after the 32 byte header
				if (PPCount > 0)
				{
					fs.Position = 32;
					// Reading stops once 10 or fewer bytes remain, so trailing bytes of that size
					// are ignored.
					while (fs.Position < fs.Length - 10)
					{
						Pushpin Curr = new Pushpin();
						Curr.ID = br.ReadInt32();
						Curr.Byte2 = br.ReadByte();
						// THe coordinate system itself. Doesn't seem especially important, though.
						Curr.dY = br.ReadDouble();
						Curr.dX = br.ReadDouble();
						Curr.NoteStat = br.ReadInt32();
						Curr.Symbol = br.ReadInt32();

						// Read 1/0, 1/0
						byte Count = br.ReadByte();
						string s = "";
						for (int j=1; j <= Count * 2; j++)
						{
							if (j % 2 != 0)
							{
								// One byte per char, as DateBytes writes it, and the following
								// byte is skipped as the zero pad.
								s += (char) br.ReadByte();
							}
							else
							{
								br.ReadByte();
							}
						}
						Curr.Title = s;

						Count = br.ReadByte();
						s = "";
						for (int j=1; j <= Count * 2; j++)
						{
							if (j % 2 != 0)
							{
								s += (char) br.ReadByte();
							}
							else
							{
								br.ReadByte();
							}
						}
						Curr.Note = s;

						// This consumes the trailing zero byte that DateBytes writes after each
						// note.
						br.ReadByte();
						Ary.Add(Curr);
					}
				}
				fs.Close();
				return Ary;
			}
			catch (Exception e)
			{
				throw new SExportException(e, "Error on PSP read.");
			}
			finally 
			{
				try {fs.Close();}
				catch{}
			}
		}

		/// <summary>
		/// Puts a pushpin into a .psp file
		/// </summary>
		/// <param name="FName">File to write to</param>
		/// <param name="Ary">Array of Pushpins to write into file</param>
		public static void WritePSPFile(string FName, ArrayList Ary)
		{
			System.IO.FileStream fs = null;
			Authorize(Assembly.GetCallingAssembly().FullName);

			try
			{
				fs = new System.IO.FileStream(FName, FileMode.Create);
				System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
				
				// Record header
				int MapFileMapPoint = 1349086769; // File signature
				bw.Write(MapFileMapPoint);
				bw.Write(32);
				// The header is 4+4+4+4 bytes followed by two doubles, 32 bytes in total, which
				// matches the offset where ReadPSPFile starts reading records.
				bw.Write(8);
				
				bw.Write(Ary.Count);
				bw.Write((double) 0); bw.Write((double) 0);
				
				int Counter = 0;
				foreach (Pushpin s in Ary)
				{
					bw.Write(s.DateBytes);
					Counter++;
					if (Progress !=null) {Progress(Counter, Ary.Count);}
				}
				if (Progress !=null) {Progress(-1L, Ary.Count);}

				bw.Flush();
				fs.Close();
			}
			catch (Exception e)
			{
				throw new SExportException(e, "Error writing PSP file.");
			}
			finally 
			{
				try {fs.Close();}
				catch{}
			}
		}

		/// <summary>
		/// Overwrites the file to include just Pushpins from a Waypoint file
		/// </summary>
		/// <param name="NewPPs">New Pushpins to add to file</param>
		/// <param name="FName">File in which to save the new pushpins.</param>
		public static void RecreatePSPFile(ArrayList NewPPs, string FName)
		{
			try
			{
				// An unreadable file surfaces as an SExportException wrapped a second time here.
				ArrayList OldPPs = ReadPSPFile(FName);
				ArrayList NewTitles = new ArrayList();
				foreach (Pushpin P in NewPPs)
				{
					NewTitles.Add(P.Title);
				}
				// New pushpins keep their own IDs and come first. Any old pushpin that is carried
				// over is numbered on after them.
				ArrayList Final = new ArrayList(NewPPs);
				int Counter = Final.Count;
				// Remove permanently added pushpins
				foreach (Pushpin P in OldPPs)
				{
					if (!NewTitles.Contains(P.Title))
					{
						Counter++;
						P.ID = Counter;
						Final.Add(P);
					}
				}
				WritePSPFile(FName, Final);
			}
			catch (Exception e)
			{
				throw new SExportException(e, "Error rewriting pushpin file.");
			}
		}

		/// <summary>
		/// Returns the Pushpin which represents the given cache.
		/// </summary>
		/// <param name="Ca">CacheX to represent</param>
		/// <param name="RecNum">Number to appear on the map, to identify it</param>
		/// <returns>Pushpin representation of the cache</returns>
		public static Pushpin SetPushpin(SDS.CacheX Ca, int RecNum)
		{
			Pushpin P;
			try
			{
				string Titl = Ca.Cache.CacheID;
				string Note;
				if (Ca.Cache.AbrevVisits.Count>0) 
				{
					// A cache with no visits gets an empty status, which selects symbol 10 below
					// whatever the last visit type reports.
					Note= Ca.Cache.LastVisitType + " on " + Ca.Cache.LastVisitDate.ToString(STool.stool.DATEFORMAT); 
				}
				else
				{
					Note= "";
				}
				SDS.Visit_.AbrevVisit TheAbrevVisit = Ca.Cache.LastVisit();
				SDS.Visits.VisitTypes Type = TheAbrevVisit.Type;
				int Symb;
				if (Note == "")
				{
					Symb = 10;
				}
				else if (Type == SDS.Visits.VisitTypes.DidNotFind) 
				{
					Symb=36;
				}
				else if (Type == SDS.Visits.VisitTypes.WriteNote)
				{
					Symb=15;
				}
				else if (Type == SDS.Visits.VisitTypes.FirstToFind || Type == SDS.Visits.VisitTypes.Attended || Type == SDS.Visits.VisitTypes.Found)
				{
					Symb = 38;
				}
				else
				{
					Symb=10;
				}
				// The note reads type; size; difficulty/terrain; last-visit text, and it ends in
				// "; " when there has been no visit.
				Note = Ca.Cache.Type + "; " + Ca.Cache.Size + "; " + Ca.Cache.Difficulty + "/" + Ca.Cache.Terrain + "; " + Note;

				// Position.Y is passed as latitude and Position.X as longitude. The note status 20
				// shows the note on the GPS.
				P = Pushpin.SetPushpin(RecNum, Ca.Position.Y, Ca.Position.X, Titl, Note, Symb, 20);
			}
			catch (Exception e)
			{
				throw new SExportException(e, "Error creating pushpin from cache.");
			}
			return P;
		}

		/// <summary>
		/// Returns the Pushpin which is represented by the given parameters.
		/// </summary>
		/// <param name="RecNum">Number to display on the GPS</param>
		/// <param name="Lat">Latitude in most commonly known terms</param>
		/// <param name="Lon">Longitude in most commonly known terms</param>
		/// <param name="Title">Title to display on the GPS</param>
		/// <param name="Note">Note to display on the GPS</param>
		/// <param name="Symbol">Which symbol to display on the GPS</param>
		/// <param name="NoteStat">Display Note on GPS (20) or not display Note on GPS(140)</param>
		/// <returns>A Pushpin based solely upon passed parameters</returns>
		public static Pushpin SetPushpin(int RecNum, double Lat, double Lon, string Title, string Note,
			int Symbol, int NoteStat)
		{
			Pushpin P = new Pushpin();
			try
			{
				P.ID = RecNum;
				// Lat and Lon setters store radians in dY and dX.
				P.Lat = Lat;
				P.Lon = Lon;
				P.Title = Title;
				P.NoteStat = NoteStat;
				P.Symbol = Symbol;
				P.Note = Note;
				return P;
			}
			catch (Exception e)
			{
				throw new SExportException(e, "Error creating pushpin.");
			}
		}

		/// <summary>
		/// Returns the Pushpins that represent the supplied waypoints
		/// </summary>
		/// <param name="Ws">Waypoints which will be represented as Pushpins.</param>
		/// <returns>Arraylist of Pushpins</returns>
		public static ArrayList CreateWaypointPushpins(SDS.Waypoints Ws)
		{
			int Counter = 0;
			int Symb = 0;
			int NStat = 20;
			Pushpin P = null;
			ArrayList Ary = new ArrayList();
			Authorize(Assembly.GetCallingAssembly().FullName);
			try
			{
				foreach (SDS.WaypointX WX in Ws)
				{
					try
					{
						if (WX.Waypoint.Type == SDS.Waypoints.WaypointTypes.Waypoint)
						{
							// The counter is incremented before SetPushpin, so a waypoint that
							// throws still uses up a number. Its exception is swallowed and it is
							// left out of the list.
							Counter++;
							P = Pushpin.SetPushpin(
								Counter, 
								WX.Waypoint.Position.Y, 
								WX.Waypoint.Position.X, 
								WX.Waypoint.Name,
								WX.Waypoint.Note,
								Symb,
								NStat
								);
							Ary.Add(P);
						}
					}
					catch {}
				}
			}
			catch (Exception e)
			{
				throw new SExportException(e,"Error getting waypoint pushpin records.");
			}
			return Ary;
		}

		internal static event WriteProgress Progress;
		#endregion
	}
}
