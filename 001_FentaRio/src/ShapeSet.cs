using System;
using System.Collections;
using System.IO;

namespace FentaRio
{
	// Delegate for event handler
	public delegate void ShapefileProgressEventHandler(long Progress, long Goal);

	/// <summary>
	/// A set of shapes of one type sharing one field list, projection text and overall extent, read
	/// from or written to .shp/.shx/.dbf/.prj files.
	/// </summary>
	public class ShapeSet: IEnumerable
	{
		// Defines a shapefile	
		private ArrayList AL;
		private FieldSet vFields;
		private ShapeTypes vType;
		private string vPrjText;
		private Extent vExtent;
		
		// Events
		public event ShapefileProgressEventHandler ReadProgress;
		public event ShapefileProgressEventHandler WriteProgress;
		
		// Constructors
		public ShapeSet()
		{
			// Create array list for storing shapes
			AL = new ArrayList();
			
			// Create fields
			vFields = new FieldSet(this);
			
			// Initialize variables
			vType = ShapeTypes.Null;
			vPrjText = "";
			vExtent = new Extent();
		}
		
		public ShapeSet(ShapeTypes ShapeType)
		{
			// Create array list for storing shapes
			AL = new ArrayList();
			
			// Create fields
			vFields = new FieldSet(this);
			
			// Initialize variables
			vType = ShapeType;
			vPrjText = "";
			vExtent = new Extent();
		}
		
		
		public void ReadFromFile(String FileName)
		{
			FileStream fsSHP, fsDBF;
			BinaryReader brSHP, brDBF;
			String SHPFileName, DBFFileName, prjFileName;
			int Dummy, i, j, HeaderLength, FieldCount, ShapeType;
			char[] FieldNameChar;
			String FieldNameString;
			long Goal;
			FieldTypes FType;
			ArrayList PartsAL;
			
			Vertices Part = null;
			
			// Create array list for storing shapes
			AL = new ArrayList();
			
			// Create fields
			vFields = new FieldSet(this);
			
			// Initialize variables
			vPrjText = "";
			vExtent = new Extent();
			
			// Check that file exists
			if (FileName.ToLower().EndsWith(".shp")) FileName = FileName.Substring(0, FileName.Length - 4) + ".shp";
			if (FileName.EndsWith(".shp"))
			{
				SHPFileName = FileName;
				// Replace swaps every ".shp" in the path, not only the final extension.
				DBFFileName = FileName.Replace(".shp", ".dbf");
			}
			else
			{
				SHPFileName = FileName + ".shp";
				DBFFileName = FileName + ".dbf";
			}
			// Both the geometry file and the attribute table are required; the projection file is
			// optional.
			if (!File.Exists(SHPFileName) || !File.Exists(DBFFileName)) throw(new FileNotFoundException("Unable to read Shapefile."));
			
			// Read shapefile
			try
			{
				fsDBF = new FileStream(DBFFileName, FileMode.Open);
				// Text is read one byte per character (ISO-8859-1), as StringToByte writes it
				brDBF = new BinaryReader(fsDBF, System.Text.Encoding.GetEncoding(28591));
				fsSHP = new FileStream(SHPFileName, FileMode.Open);
				brSHP = new BinaryReader(fsSHP);
			
				// Obtain goal for progress
				Goal = fsDBF.Length + fsSHP.Length;
				
				// Initialize progress
				if (ReadProgress != null) ReadProgress(0, Goal);

				// *** DBF FILE HEADER ***
				brDBF.ReadBytes(4);
				// Number of records
				brDBF.ReadInt32();
				// Length of header
				HeaderLength = brDBF.ReadInt16();
				// Length of each record and reserved
				brDBF.ReadBytes(22);
						
				// Field parameter block
				FieldCount = (HeaderLength - 33)/32;
				for(i = 0; i < FieldCount; i ++)
				{
					// Name of field
					FieldNameChar = brDBF.ReadChars(10);
					FieldNameString = CharArrayToString(FieldNameChar);
					FieldNameString = FieldNameString.Trim(new char[]{' ', '\0'});
					// Skip field name null terminater
					brDBF.ReadByte();
					// Field type
					FType = (FieldTypes) brDBF.ReadByte();
					// Reserved
					brDBF.ReadInt32();
					// Length of field
					Dummy = brDBF.ReadByte();
					// Reserved
					brDBF.ReadBytes(15);
			
					// Add the field
					vFields.Add(FieldNameString, FType, Dummy, null);
					
					// Update progress
					if (ReadProgress != null) ReadProgress(fsDBF.Position, Goal);
				}
			
				// DBF Field Header field terminator
				brDBF.ReadByte();
			
				// *** SHP FILE HEADER ***
				brSHP.ReadBytes(32);
				// Type of shape
				Dummy = brSHP.ReadInt32();
			
				// Only types 1, 3 and 5 are accepted, so vType can be cast directly to ShapeTypes.
				if (Dummy != 1 && Dummy != 3 && Dummy != 5)
					throw(new ShapefileException("Shapefile must be of type point, line, or polygon."));
				else
					vType = (ShapeTypes) Dummy;
			
				// Skip the 64 characters that control the shape bounds
				brSHP.ReadBytes(64);
	
				// Read in records from SHP file
				while (brSHP.PeekChar() >= 0)
				{
					// Skip to end of record header
					brSHP.ReadBytes(8);
					
					// Find out shape type
					Dummy = brSHP.ReadInt32();
					ShapeType = Dummy;
					
					switch((ShapeTypes)ShapeType)
					{
						case ShapeTypes.Point:
							// NewShape(false) creates no empty first part, because the parts are
							// built from the part index table below.
							Point NewPoint = (Point) NewShape(false);
							
							// Add coordinates
							NewPoint.Position = new XY(brSHP.ReadDouble(), brSHP.ReadDouble());
						
							// Add attributes from DBF
							brDBF.ReadByte();
							foreach (Field TheField in vFields)
							{
								NewPoint.SetValue(TheField.Name, CharArrayToString(brDBF.ReadChars(TheField.Length)).Trim());
							}
						
							break;
						
						case ShapeTypes.Line:
							Line NewLine = (Line) NewShape(false);

							// Skip to start of parts and points
							brSHP.ReadBytes(32);
							
							// Read number of parts and points in this shape
							i = brSHP.ReadInt32();
							j = brSHP.ReadInt32();
							// Each part index takes 4 bytes and each point 16, so counts that
							// would need more bytes than remain are rejected before any
							// allocation; the long casts keep the product from overflowing.
							if (i < 0 || j < 0 || (long) i * 4 + (long) j * 16 > fsSHP.Length - fsSHP.Position)
								throw(new InvalidDataException("Invalid part or point count."));
							
							// Read indexes of first point of each part
							PartsAL = new ArrayList();
							for (Dummy = 0; Dummy < i; Dummy ++)
							{
								PartsAL.Add(brSHP.ReadInt32());
							}
		
							// Read in all points (including first points again)								
							Part = null;
							for (Dummy = 0; Dummy < j; Dummy ++)
							{
								// A new part starts at every point index listed in the part table;
								// a first index that is not 0 leaves leading points without a
								// part, which is rejected.
								if (PartsAL.Contains(Dummy)) Part = NewLine.ShapeParts.Add();
								if (Part == null) throw(new InvalidDataException("Point does not belong to a part."));
								
								XY TheVertex = new XY(brSHP.ReadDouble(), brSHP.ReadDouble());
								Part.Add(new Vertex(TheVertex));
							}
							
							// Add attributes from DBF
							brDBF.ReadByte();
							foreach (Field TheField in vFields)
							{
								NewLine.SetValue(TheField.Name, CharArrayToString(brDBF.ReadChars(TheField.Length)).Trim());
							}
						
							break;
						
						case ShapeTypes.Polygon:
							Polygon NewPolygon = (Polygon) NewShape(false);
						
							// Skip to start of parts and points
							brSHP.ReadBytes(32);
							
							// Read number of parts and points in this shape
							i = brSHP.ReadInt32();
							j = brSHP.ReadInt32();
							if (i < 0 || j < 0 || (long) i * 4 + (long) j * 16 > fsSHP.Length - fsSHP.Position)
								throw(new InvalidDataException("Invalid part or point count."));
							
							// Read indexes of first point of each part
							PartsAL = new ArrayList();
							for (Dummy = 0; Dummy < i; Dummy ++)
							{
								PartsAL.Add(brSHP.ReadInt32());
							}
				
							// Read in all points
							Part = null;
							for (Dummy = 0; Dummy < j; Dummy ++)
							{
								if (PartsAL.Contains(Dummy)) Part = NewPolygon.ShapeParts.Add();
								if (Part == null) throw(new InvalidDataException("Point does not belong to a part."));
								
								XY TheVertex = new XY(brSHP.ReadDouble(), brSHP.ReadDouble());
								// The last point of each polygon ring, the one just before the
								// next part start or the final point, is dropped because it
								// repeats the ring's first point.
								if (Dummy != j-1 && !PartsAL.Contains(Dummy+1)) Part.Add(new Vertex(TheVertex));
							}
							
							// Add attributes from DBF
							brDBF.ReadByte();
							foreach (Field TheField in vFields)
							{
								NewPolygon.SetValue(TheField.Name, CharArrayToString(brDBF.ReadChars(TheField.Length)).Trim());
							}

							break;
						
						default:
							// Null or unrecognised record types still add a shape so record
							// positions stay aligned with DBF rows. Their attribute row is read
							// like any other, but none of their shape bytes past the type.
							IShape NewNull = NewShape(false);
							brDBF.ReadByte();
							foreach (Field TheField in vFields)
							{
								NewNull.SetValue(TheField.Name, CharArrayToString(brDBF.ReadChars(TheField.Length)).Trim());
							}
							break;
					}
					
					// Update progress
					if (ReadProgress != null) ReadProgress((long) (fsDBF.Position + fsSHP.Position), Goal);
				}
			
				// Close files
				fsSHP.Close();
				fsDBF.Close();
				
				// Read projection file if it exists
				prjFileName = SHPFileName.Replace(".shp", ".prj");
				if (File.Exists(prjFileName))
				{
					FileStream fsPRJ = new FileStream(prjFileName, FileMode.Open);
					StreamReader srPRJ = new StreamReader(fsPRJ);
					vPrjText = srPRJ.ReadToEnd();
					fsPRJ.Close();
				}
				
				// Update progress
				if (ReadProgress != null) ReadProgress(-1, Goal);
			}
			catch (Exception ex)
			{
				// Any failure, including file-not-found inside the block, is rewrapped as a
				// ShapefileException that keeps only the message; streams opened before the
				// failure are not closed here.
				throw(new ShapefileException(ex.Message));
			}
		}
		
		~ShapeSet()
		{
			// Clear array list
			AL.Clear();
			AL = null;
			
			// Clear fields
			vFields = null;
		}
		
		public IEnumerator GetEnumerator()
		{
			return AL.GetEnumerator();
		}
		
		public IShape this[int Index]
		{
			get 
			{ 
				if (Index >= 0 && Index < AL.Count)
					return (IShape) AL[Index]; 
				else
					return null;					
			}
		}

		public int Count
		{
			get
			{
				return AL.Count;
			}
		}
		
		public FieldSet Fields
		{
			get
			{
				return vFields;
			}
		}
		
		public ShapeTypes ShapeType
		{
			get
			{
				return vType;
			}
			set
			{
				// The type is fixed once shapes exist, because every per-type loop casts all
				// shapes to a single class.
				if (AL.Count > 0) throw(new ShapeTypeException("Cannot change type of existing Shapes."));
				
				vType = value;
			}
		}
		
		public String ProjectionText
		{
			get
			{
				return vPrjText;
			}
			set
			{
				vPrjText = value;
			}
		}
		
		public Extent Extent
		{
			get
			{
				return vExtent;
			}
		}
		
		/// <summary>
		/// Called when a field is renamed; the hashtable key is rebuilt and every shape moves its
		/// stored value to the new name.
		/// </summary>
		internal void Field_NameChanged(string OldName, string NewName)
		{
			Field TheField;
			
			// Renaming onto an existing name throws before any key or shape is touched.
			if (vFields.ContainsKey(NewName)) throw(new FieldException("Field already exists."));
			
			// Fix key
			TheField = vFields.RemoveOnly(OldName);
			vFields.AddOnly(TheField);
			
			// Fix all shapes with this field defined
			switch (vType)
			{
				case ShapeTypes.Point:
					foreach (Point TheShape in AL)
					{
						TheShape.UpdateField(OldName, vFields[NewName]);
					}
					break;
				
				case ShapeTypes.Line:
					foreach (Line TheShape in AL)
					{
						TheShape.UpdateField(OldName, vFields[NewName]);
					}
					break;
				
				case ShapeTypes.Polygon:
					foreach (Polygon TheShape in AL)
					{
						TheShape.UpdateField(OldName, vFields[NewName]);
					}
					break;
				
				case ShapeTypes.Null:
					foreach (NullShape TheShape in AL)
					{
						TheShape.UpdateField(OldName, vFields[NewName]);
					}
					break;
			}
		}		

		internal void Field_TypeChanged(string TheName, FieldTypes NewType, int NewLength)
		{
			switch (vType)
			{
				case ShapeTypes.Point:
					foreach (Point TheShape in AL)
					{
						TheShape.UpdateField(TheName, vFields[TheName]);
					}
					break;
				
				case ShapeTypes.Line:
					foreach (Line TheShape in AL)
					{
						TheShape.UpdateField(TheName, vFields[TheName]);
					}
					break;
				
				case ShapeTypes.Polygon:
					foreach (Polygon TheShape in AL)
					{
						TheShape.UpdateField(TheName, vFields[TheName]);
					}
					break;
				
				case ShapeTypes.Null:
					foreach (NullShape TheShape in AL)
					{
						TheShape.UpdateField(TheName, vFields[TheName]);
					}
					break;
			}
		}
		
		internal void AddField(Field TheField)
		{			
			switch (vType)
			{
				case ShapeTypes.Point:
					foreach (Point TheShape in AL)
					{
						TheShape.AddField(TheField.Name, TheField.DefaultValue);
					}
					break;
				
				case ShapeTypes.Line:
					foreach (Line TheShape in AL)
					{
						TheShape.AddField(TheField.Name, TheField.DefaultValue);
					}
					break;
				
				case ShapeTypes.Polygon:
					foreach (Polygon TheShape in AL)
					{
						TheShape.AddField(TheField.Name, TheField.DefaultValue);
					}
					break;
				
				case ShapeTypes.Null:
					foreach (NullShape TheShape in AL)
					{
						TheShape.AddField(TheField.Name, TheField.DefaultValue);
					}
					break;
			}
		}
		
		internal void RemoveField(Field TheField)
		{
			switch (vType)
			{
				case ShapeTypes.Point:
					foreach (Point TheShape in AL)
					{
						TheShape.RemoveField(TheField.Name);
					}
					break;
				
				case ShapeTypes.Line:
					foreach (Line TheShape in AL)
					{
						TheShape.RemoveField(TheField.Name);
					}
					break;
				
				case ShapeTypes.Polygon:
					foreach (Polygon TheShape in AL)
					{
						TheShape.RemoveField(TheField.Name);
					}
					break;
				
				case ShapeTypes.Null:
					foreach (NullShape TheShape in AL)
					{
						TheShape.RemoveField(TheField.Name);
					}
					break;
			}
		}
		
		public IShape NewShape(bool AddFirstPart)
		{
			switch (vType)
			{
				case ShapeTypes.Point:
					Point Pnt = new Point(this);
					AL.Add(Pnt);
					return Pnt;
				case ShapeTypes.Line:
					Line Ln = new Line(this);
					AL.Add(Ln);
					// AddFirstPart gives new lines and polygons one empty part ready for vertices.
					if (AddFirstPart) Ln.ShapeParts.Add();
					return Ln;
				case ShapeTypes.Polygon:
					Polygon Pg = new Polygon(this);
					AL.Add(Pg);
					if (AddFirstPart) Pg.ShapeParts.Add();
					return Pg;
				case ShapeTypes.Null:
					NullShape Nll = new NullShape(this);
					AL.Add(Nll);
					return Nll;
				default:
					return null;
			}
		}
		
		public IShape NewShape()
		{
			return NewShape(true);
		}
		
		public void RemoveShape(Object TheShape)
		{
			// Check that this Shape belongs in this ShapeSet
			if (AL.Contains(TheShape))
			{
				AL.Remove(TheShape);
				this.CalculateExtent();
			}
		}
		
		internal void ExpandExtent(Extent TheExtent)
		{
			// Square off extent to include parameter
			vExtent.Expand(TheExtent.Min);
			vExtent.Expand(TheExtent.Max);
		}

		internal void CalculateExtent()
		{
			vExtent = new Extent();
			
			// Null shapes add nothing, so a Null set keeps an empty extent.
			switch (vType)
			{
				case ShapeTypes.Point:
					foreach (Point TheShape in AL)
					{
						vExtent.Expand(TheShape.Position);
					}
					break;
				
				case ShapeTypes.Line:
					foreach (Line TheShape in AL)
					{
						vExtent.Expand(TheShape.Extent.Min);
						vExtent.Expand(TheShape.Extent.Max);
					}
					break;
				
				case ShapeTypes.Polygon:
					foreach (Polygon TheShape in AL)
					{
						vExtent.Expand(TheShape.Extent.Min);
						vExtent.Expand(TheShape.Extent.Max);
					}
					break;
			}
		}
		
		public void WriteToFile(String FileName)
		{
			FileStream fsSHP, fsDBF, fsSHX, fsPRJ;
			BinaryWriter bwSHP, bwDBF, bwSHX;
			StreamWriter swPRJ;
			String SHPFileName, DBFFileName, SHXFileName, PRJFileName;
			int TotalRecordLengthDBF, i, CurrPos;
			long Goal;
			
			if (FileName.ToLower().EndsWith(".shp")) FileName = FileName.Substring(0, FileName.Length - 4) + ".shp";
			if (FileName.EndsWith(".shp"))
			{
				SHPFileName = FileName;
				SHXFileName = FileName.Replace(".shp", ".shx");
				DBFFileName = FileName.Replace(".shp", ".dbf");
				PRJFileName = FileName.Replace(".shp", ".prj");
			}
			else
			{
				SHPFileName = FileName + ".shp";
				SHXFileName = FileName + ".shx";
				DBFFileName = FileName + ".dbf";
				PRJFileName = FileName + ".prj";
			}

			try
			{
				fsSHP = new FileStream(SHPFileName, FileMode.Create);
				bwSHP = new BinaryWriter(fsSHP);
				fsSHX = new FileStream(SHXFileName, FileMode.Create);
				bwSHX = new BinaryWriter(fsSHX);
				fsDBF = new FileStream(DBFFileName, FileMode.Create);
				bwDBF = new BinaryWriter(fsDBF);
			
				// Obtain goal for progress
				Goal = AL.Count + 3;
				
				// Initialize progress
				if (WriteProgress != null) WriteProgress(0, Goal);

				// *** SHP/SHX FILE HEADERS ***
				bwSHP.Write(EndianSwitch(9994));
				bwSHX.Write(EndianSwitch(9994));
				// Write unused and file length place holders
				bwSHP.Write(Zeros(20));
				bwSHX.Write(Zeros(20));
			
				// Calculate file length
				TotalRecordLengthDBF = 50;
				switch (vType)
				{
					case ShapeTypes.Line:
						foreach (Line TheShape in AL)
						{
							TotalRecordLengthDBF = TotalRecordLengthDBF + 4 + TheShape.ContentLength;
						}
						break;
					case ShapeTypes.Point:
						foreach (Point TheShape in AL)
						{
							TotalRecordLengthDBF = TotalRecordLengthDBF + 4 + TheShape.ContentLength;
						}
						break;
					case ShapeTypes.Polygon:
						foreach (Polygon TheShape in AL)
						{
							TotalRecordLengthDBF = TotalRecordLengthDBF + 4 + TheShape.ContentLength;
						}
						break;
				}
			
				// Write actual file length
				bwSHP.Write(EndianSwitch(TotalRecordLengthDBF));
				bwSHX.Write(EndianSwitch(50 + (4 * AL.Count))); // SHX length in 16-bit words: 50 for header and 4 for each record
			
				// Write version
				bwSHP.Write(1000);
				bwSHX.Write(1000);
			
				// Write shapefile type
				bwSHP.Write((int) vType);
				bwSHX.Write((int) vType);
				
				// Write bounding box
				bwSHP.Write(vExtent.Min.X);
				bwSHX.Write(vExtent.Min.X);
				bwSHP.Write(vExtent.Min.Y);
				bwSHX.Write(vExtent.Min.Y);
				bwSHP.Write(vExtent.Max.X);
				bwSHX.Write(vExtent.Max.X);
				bwSHP.Write(vExtent.Max.Y);
				bwSHX.Write(vExtent.Max.Y);
			
				// Write unused bounds
				bwSHP.Write(Zeros(32));
				bwSHX.Write(Zeros(32));
				
				// Update progress
				if (WriteProgress != null) WriteProgress(1, Goal);

				// *** DBF FILE HEADER ***
				// Version number
				bwDBF.Write((byte) 3); 
				// Date of last update
				bwDBF.Write(Convert.ToByte(System.DateTime.Now.Year - 1900));
				bwDBF.Write(Convert.ToByte(System.DateTime.Now.Month));
				bwDBF.Write(Convert.ToByte(System.DateTime.Now.Day));
				// Number of records
				bwDBF.Write(this.Count);
				// Length of header structure
				bwDBF.Write( (short) (33 + (32 * vFields.Count)) );
				// Length of each record
				TotalRecordLengthDBF = 1;
				foreach (Field TheField in vFields)
				{
					TotalRecordLengthDBF = TotalRecordLengthDBF + TheField.Length;
				}
				bwDBF.Write((short) Math.Min(TotalRecordLengthDBF, Int16.MaxValue));
				// Reserved
				bwDBF.Write(Zeros(20));
					
				// Field parameter block
				foreach (Field TheField in vFields)
				{
					bwDBF.Write(TheField.HeaderRecord);
				}
			
				// DBF Field Header field terminator
				bwDBF.Write((byte) 13);
				
				// Update progress
				if (WriteProgress != null) WriteProgress(2, Goal);
		
			
				// Write shapes to files
				CurrPos = 50;
				i = 0;
				switch (vType)
				{
					case ShapeTypes.Line:
						foreach (Line TheShape in AL)
						{
							// Write Shape
							bwSHP.Write(TheShape.SHPRecordData(i + 1));
							
							// Write SHX record length
							bwSHX.Write(BitConverter.GetBytes(EndianSwitch(CurrPos)));
							bwSHX.Write(BitConverter.GetBytes(EndianSwitch(TheShape.ContentLength)));
							
							// Write DBF fields
							bwDBF.Write(TheShape.DBFRecordData());
						
							// Update progress
							i ++;
							CurrPos = CurrPos + 4 + TheShape.ContentLength;
							if (WriteProgress != null) WriteProgress(i + 3, Goal);
						}
						break;
					
					case ShapeTypes.Point:
						foreach (Point TheShape in AL)
						{
							// Write Shape
							bwSHP.Write(TheShape.SHPRecordData(i + 1));
							
							// Write SHX record length
							bwSHX.Write(BitConverter.GetBytes(EndianSwitch(CurrPos)));
							bwSHX.Write(BitConverter.GetBytes(EndianSwitch(TheShape.ContentLength)));

							// Write DBF fields
							bwDBF.Write(TheShape.DBFRecordData());
						
							// Update progress
							i ++;
							CurrPos = CurrPos + 4 + TheShape.ContentLength;
							if (WriteProgress != null) WriteProgress(i + 3, Goal);
						}
						break;
					
					case ShapeTypes.Polygon:
						foreach (Polygon TheShape in AL)
						{
							// Write Shape
							bwSHP.Write(TheShape.SHPRecordData(i + 1));
							
							// Write SHX record length
							bwSHX.Write(BitConverter.GetBytes(EndianSwitch(CurrPos)));
							bwSHX.Write(BitConverter.GetBytes(EndianSwitch(TheShape.ContentLength)));

							// Write DBF fields
							bwDBF.Write(TheShape.DBFRecordData());
						
							// Update progress
							i ++;
							CurrPos = CurrPos + 4 + TheShape.ContentLength;
							if (WriteProgress != null) WriteProgress(i + 3, Goal);
						}
						break;
				}
			
				// Flush everything and close files
				bwSHP.Flush();
				fsSHP.Close();
				bwSHX.Flush();
				fsSHX.Close();
				bwDBF.Flush();
				fsDBF.Close();
				
				// Write projection file if necessary
				if (vPrjText != "")
				{
					fsPRJ = new FileStream(PRJFileName, FileMode.Create);
					swPRJ = new StreamWriter(fsPRJ);
					swPRJ.Write(vPrjText);
					swPRJ.Flush();
					fsPRJ.Close();
				}
				
				// Update progress
				if (WriteProgress != null) WriteProgress(-1, Goal);
			}
			catch (Exception ex)
			{
				throw(new ShapefileException(ex.Message));
			}
		}

		public void ExportTable(String FileName)
		{
			FileStream fsDBF;
			BinaryWriter bwDBF;
			String DBFFileName;
			int TotalRecordLengthDBF, i;
			long Goal;
			
			if (FileName.ToLower().EndsWith(".dbf")) FileName = FileName.Substring(0, FileName.Length - 4) + ".dbf";
			if (FileName.EndsWith(".dbf"))
			{
				DBFFileName = FileName;
			}
			else
			{
				DBFFileName = FileName + ".dbf";
			}

			try
			{
				fsDBF = new FileStream(DBFFileName, FileMode.Create);
				bwDBF = new BinaryWriter(fsDBF);
			
				// Obtain goal for progress
				Goal = AL.Count + 2;
				
				// Initialize progress
				if (WriteProgress != null) WriteProgress(0, Goal);

				// *** DBF FILE HEADER ***
				// Version number
				bwDBF.Write((byte) 3); 
				// Date of last update
				bwDBF.Write(Convert.ToByte(System.DateTime.Now.Year - 1900));
				bwDBF.Write(Convert.ToByte(System.DateTime.Now.Month));
				bwDBF.Write(Convert.ToByte(System.DateTime.Now.Day));
				// Number of records
				bwDBF.Write(this.Count);
				// Length of header structure
				bwDBF.Write( (Int16) (33 + (32 * vFields.Count)) );
				// Length of each record
				TotalRecordLengthDBF = 1;
				foreach (Field TheField in vFields)
				{
					TotalRecordLengthDBF = TotalRecordLengthDBF + TheField.Length;
				}
				bwDBF.Write((short) Math.Min(TotalRecordLengthDBF, Int16.MaxValue));
				// Reserved
				bwDBF.Write(Zeros(20));
					
				// Field parameter block
				foreach (Field TheField in vFields)
				{
					bwDBF.Write(TheField.HeaderRecord);
				}
			
				// DBF Field Header field terminator
				bwDBF.Write((byte) 13);
				
				// Update progress
				if (WriteProgress != null) WriteProgress(1, Goal);
		
			
				// Write shapes to files
				i = 0;
				switch (vType)
				{
					case ShapeTypes.Line:
						foreach (Line TheShape in AL)
						{
							// Write DBF fields
							bwDBF.Write(TheShape.DBFRecordData());
						
							// Update progress
							i ++;
							if (WriteProgress != null) WriteProgress(i + 2, Goal);
						}
						break;
					
					case ShapeTypes.Point:
						foreach (Point TheShape in AL)
						{
							// Write DBF fields
							bwDBF.Write(TheShape.DBFRecordData());
						
							// Update progress
							i ++;
							if (WriteProgress != null) WriteProgress(i + 2, Goal);
						}
						break;
					
					case ShapeTypes.Polygon:
						foreach (Polygon TheShape in AL)
						{
							// Write DBF fields
							bwDBF.Write(TheShape.DBFRecordData());
						
							// Update progress
							i ++;
							if (WriteProgress != null) WriteProgress(i + 2, Goal);
						}
						break;
				}
			
				// Flush and close file
				bwDBF.Flush();
				fsDBF.Close();
				
				// Update progress
				if (WriteProgress != null) WriteProgress(-1, Goal);
			}
			catch (Exception ex)
			{
				throw(new ShapefileException(ex.Message));
			}
		}
		
		internal static int EndianSwitch(Int32 Value)
		{
			byte[] TempBytes = BitConverter.GetBytes(Value);
			byte[] RevBytes = new byte[4];
			int i;
			
			for (i = 0; i < 4; i ++)
			{
				RevBytes[i] = TempBytes[3 - i];
			}
			
			return BitConverter.ToInt32(RevBytes, 0);
		}

		internal static byte[] Zeros(int ZeroCount)
		{
			byte[] Value = new byte[ZeroCount];
			int i;
			
			for (i = 0; i < ZeroCount; i ++)
			{
				Value[i] = 0;
			}
			
			return Value;
		}

		internal static byte[] StringToByte(String Value)
		{
			byte[] NewArray = new byte[Value.ToCharArray().Length];
			int i;
			
			for (i = 0; i < Value.ToCharArray().Length; i ++)
			{
				try
				{
					// Characters above 255 cannot fit a byte and are replaced with an underscore.
					NewArray[i] = Convert.ToByte(Value.ToCharArray()[i]);
				}
				catch (OverflowException)
				{
					NewArray[i] = (byte) '_';
				}
			}
					
			return NewArray;
		}
		
		internal static string CharArrayToString(char[] Value)
		{
			String NewString = "";
			
			foreach (char ch in Value)
			{
				NewString = NewString + ch.ToString();
			}
			
			return NewString;
		}
	}
	
	public class FieldException: Exception
	{
		public FieldException(): base("Field already exists in shape set.")
		{}
		public FieldException(string auxMessage): base("Field already exists in shape set.  " + auxMessage)
		{}
	}
	
	public class ShapeException: Exception
	{
		public ShapeException(): base("Shape build error.")
		{}
		public ShapeException(string auxMessage): base("Shape build error.  " + auxMessage)
		{}
	}
	
	public class ShapefileException: Exception
	{
		public ShapefileException(): base("Error processing Shapefile.")
		{}
		public ShapefileException(string auxMessage): base("Error processing Shapefile.  " + auxMessage)
		{}
	}

	public class ShapeTypeException: Exception
	{
		public ShapeTypeException(): base("Shape type error.")
		{}
		public ShapeTypeException(string auxMessage): base("Shape type error.  " + auxMessage)
		{}
	}
}
