using System;

namespace FentaRio
{
	/// <summary>
	/// A polygon whose parts are rings. The closing vertex is not stored; it is added when written.
	/// </summary>
	public class Polygon : IShape
	{
		ShapeParts							vShapeParts;		// Parts of this polygon
		ShapeSet							vShapeSet;			// Global shapefile that contains this shape
		System.Collections.Hashtable		Values;				// Dbf feature values
		Extent								vExtent;			// Local extent

		internal Polygon(ShapeSet TheShapeSet)
		{
			vShapeParts = new ShapeParts(this);
			Values = new System.Collections.Hashtable();
			vShapeSet = TheShapeSet;
			foreach(Field F in vShapeSet.Fields)
			{
				Values.Add(F.Name,F.DefaultValue);
			}
			vExtent = new Extent();
		}
		~Polygon()
		{
			Values.Clear();
			vShapeParts = null;
			Values = null;
		}
		// Indexers
		public Vertex this[int Index]
		{
			get
			{
				// Cycle through the parts, tracking the count
				int CountSum = 0;
				foreach(Vertices P in vShapeParts)
				{
					int LastSum = CountSum;
					CountSum += P.Count;
					if(Index < CountSum)
					{
						return((Vertex)P[Index-LastSum]);
					}
				}
				return(null);
			}
		}
		// Properties --------------------------------------------------
		public int Count
		{
			get
			{
				int Result = 0;
				foreach(Vertices P in this.ShapeParts)
				{
					Result += P.Count;
				}
				return(Result);
			}
		}
		// Return the number of vertices which are in parts with more than 2 vertices
		// as this is the minimum number of vertices for a polygon
		internal int ValidCount
		{
			get
			{
				int Result = 0;
				foreach(Vertices P in vShapeParts)
				{
					if(P.Count > 2)
					{
						// Each ring needs at least 3 vertices and is written with its first vertex
						// repeated. For example a triangle counts as 4 points.
						Result += P.Count+1;// Add an extra point, the first point again
					}
				}
				return(Result);
			}
		}
		public Extent Extent
		{ 
			get{return(this.vExtent);}
		}
		public Vertex FirstVertex
		{
			get
			{
				if(vShapeParts.Count > 0)
				{
					Vertices V = (Vertices)vShapeParts[0];
					return(V.FirstVertex);
				}
				else
				{
					return(null);
				}
			}
		}
		public Vertex LastVertex
		{
			get
			{
				if(vShapeParts.Count > 0)
				{
					Vertices V = (Vertices)vShapeParts[(vShapeParts.Count-1)];
					return(V.LastVertex);
				}
				else
				{
					return(null);
				}
			}
		}
		public Vertex SecondVertex
		{
			get
			{
				if(vShapeParts.Count > 0)
				{
					Vertices V = (Vertices)vShapeParts[0];
					return(V.SecondVertex);
				}
				else
				{
					return(null);
				}
			}
		}
		public Vertex NextToLastVertex
		{
			get
			{
				if(vShapeParts.Count > 0)
				{
					Vertices V = (Vertices)vShapeParts[(vShapeParts.Count-1)];
					return(V.NextToLastVertex);
				}
				else
				{
					return(null);
				}
			}
		}
		// Methods ------------------------------------------------------------
		public void AddVertex(Vertex NewVertex)
		{
			// Add to last part
			if(vShapeParts.Count > 0)
			{
				Vertices P = (Vertices)vShapeParts[(vShapeParts.Count-1)];
				P.Add(NewVertex);
			}
			else
			{
				throw(new ShapeException("No parts exist for vertex addition."));
			}
		}
		public void AddVertex(Vertex NewVertex, int Index)
		{
			if(vShapeParts.Count > 0)
			{
				int CountSum = 0;
				// Find proper part to put the vertex in
				foreach(Vertices P in vShapeParts)
				{
					int LastSum = CountSum;
					CountSum += P.Count;
					// An index at or past the total vertex count matches no part and the vertex is
					// not added.
					if(Index < CountSum)
					{
						// Found the part, add vertex to it and return
						P.Add(NewVertex,(Index-LastSum));
						return;
					}
				}
			}
			else
			{
				throw(new ShapeException("No parts exist for vertex addition."));
			}
		}
		public void RemoveVertex(int Part, int Index)
		{
			if(vShapeParts.Count > 0)
			{
				Vertices P = (Vertices)vShapeParts[Part];
				P.Remove(P[Index]);
			}
			else
			{
				throw(new ShapeException("No parts exist for vertex addition."));
			}
		}
		public void RemoveVertex(Vertex TheVertex)
		{
			foreach(Vertices P in vShapeParts)
			{
				// Find proper part to remove vertex from
				if(P.Contains(TheVertex))
				{
					// Found the part, remove vertex from it and return
					P.Remove(TheVertex);
					return;
				}
			}
			// Throws only when parts exist; with no parts a missing vertex is ignored.
			if(vShapeParts.Count > 0)
			{
				throw(new ShapeException("Vertex does not exist."));
			}
		}
		// Expose the private wrapped shapeparts
		public ShapeParts ShapeParts
		{ 
			get{return(this.vShapeParts);}
		}
		// Provide access to the attribute list
		public object GetValue(string FieldName)
		{
			if(Values.ContainsKey(FieldName))
			{
				return(Values[FieldName]);
			}
			else
			{
				throw(new FieldException("Field does not exist."));
			}
		}
		public void SetValue(string FieldName, object TheValue)
		{
			if(Values.ContainsKey(FieldName))
			{
				Field F = vShapeSet.Fields[FieldName];
				// Values are rectified to the field's type and width on every set.
				Values[FieldName] = Field.RectifyValue(F.Type, F.Length, TheValue);
			}
			else
			{
				throw(new FieldException("Field does not exist."));
			}
		}
		// Implement the Imember functions for adding and removing dbf fields
		internal void AddField(string FieldName, object DefaultValue)
		{
			Values.Add(FieldName,DefaultValue);
		}
		internal void RemoveField(string FieldName)
		{
			Values.Remove(FieldName);
		}
		// Update pointx field
		internal void UpdateField(string OldName, Field NewField)
		{
			// Save the old value
			object OldValue = Values[OldName];
			// Remove the old field
			RemoveField(OldName);
			// Add the new field
			AddField(NewField.Name,Field.RectifyValue(NewField.Type,NewField.Length,OldValue));
		}
		// Provide access to the length of the shape recordents area
		internal int ContentLength
		{
			get 
			{
				// 2 Bytes ( 4 for type, -2 for record number)
				return(2 + ((ValidCount > 0)?(20 + 2*ShapeParts.ValidCount + 8*ValidCount):0));
			} 
		}
		// Expand extent, for use in updates from vertex access
		internal void ExpandExtent(Extent TheExtent)
		{
			// Expand local extent
			vExtent.Expand(TheExtent.Min);
			vExtent.Expand(TheExtent.Max);
			// Expand global extent
			vShapeSet.ExpandExtent(TheExtent);
		}
		// Calculate the total extent of the polygons
		internal void CalculateExtent()
		{
			// Drop current extent and recalc one
			vExtent = new Extent();
			foreach(Vertices P in vShapeParts)
			{
				vExtent.Expand(P.Extent.Min);
				vExtent.Expand(P.Extent.Max);
			}
			// Update parent extent
			vShapeSet.CalculateExtent();
		}
		// Write the shapefile recordent for this feature
		internal byte[] SHPRecordData(int RecordNumber)
		{
			// Allocate memory for the recordent
			byte[] Result = new byte[8 + ContentLength*2];

			// Stuff the recordnumber
			System.BitConverter.GetBytes(ShapeSet.EndianSwitch(RecordNumber)).CopyTo(Result,0);
			
			// Stuff the content length
			System.BitConverter.GetBytes(ShapeSet.EndianSwitch(ContentLength)).CopyTo(Result,4);
			
			// Stuff the shapetype
			if(this.ValidCount > 0)
			{
				System.BitConverter.GetBytes((int)ShapeTypes.Polygon).CopyTo(Result,8);
			}
			else
			{
				System.BitConverter.GetBytes((int)ShapeTypes.Null).CopyTo(Result,8);
				return(Result);
			}
			// Stuff the bounding box
			System.BitConverter.GetBytes(Extent.Min.X).CopyTo(Result,12);
			System.BitConverter.GetBytes(Extent.Min.Y).CopyTo(Result,20);
			System.BitConverter.GetBytes(Extent.Max.X).CopyTo(Result,28);
			System.BitConverter.GetBytes(Extent.Max.Y).CopyTo(Result,36);

			// Stuff the number of parts
			System.BitConverter.GetBytes(this.ShapeParts.ValidCount).CopyTo(Result,44);
			
			// Stuff the number of points
			System.BitConverter.GetBytes(this.ValidCount).CopyTo(Result,48);

			// Stuff the parts
			int NextPart;
			int CurrentPart = 0;
			NextPart = 52;
			foreach(Vertices P in this.ShapeParts)
			{
				if(P.Count > 2)
				{
					// First indice of vertex is current vertex count
					System.BitConverter.GetBytes(CurrentPart).CopyTo(Result,NextPart);

					// Track the current part
					CurrentPart += P.Count+1;

					// Next indice in bytes
					NextPart += 4;
				}
			}

			// Stuff the vertices		
			foreach(Vertices P in this.ShapeParts)
			{
				if(P.Count > 2)
				{
					foreach(Vertex V in P)
					{
						System.BitConverter.GetBytes(V.Position.X).CopyTo(Result,NextPart);
						System.BitConverter.GetBytes(V.Position.Y).CopyTo(Result,NextPart+8);
						NextPart += 16;
					}

					// Stuff the first vertex as the last point in the part
					System.BitConverter.GetBytes(P.FirstVertex.Position.X).CopyTo(Result,NextPart);
					System.BitConverter.GetBytes(P.FirstVertex.Position.Y).CopyTo(Result,NextPart+8);
					NextPart += 16;

				}
			}

			return(Result);
		}
		// Write the record for this attribute
		internal byte[] DBFRecordData()
		{
			// Determine the length of the recordent
			int RecordLength = 1;//(DeleteBit)
			// Record width is 1 deletion-flag byte plus every field width.
			foreach(Field F in vShapeSet.Fields)
			{
				RecordLength += F.Length;
			}

			// Allocate memory for the byte array
			byte[] Result = new byte[RecordLength];
		
			// Stuff the deletebit
			Result[0] = 32;
			
			// Stuff the other fields
			int NextByte = 1;
			foreach(Field F in vShapeSet.Fields)
			{
				string TheString;
				switch(F.Type)
				{
					case FieldTypes.Date: 
						// Stuff dates in YYYYMMDD format
						DateTime TempDate = (DateTime)Values[F.Name];
						TheString = TempDate.Year.ToString() + TempDate.Month.ToString().PadLeft(2,'0') + TempDate.Day.ToString().PadLeft(2,'0');
						break;
					case FieldTypes.Logical:
						bool TempBool = (bool)Values[F.Name];
						TheString = (TempBool?"T":"F");
						break;
					default:
						TheString = Convert.ToString(Values[F.Name], System.Globalization.CultureInfo.InvariantCulture);
						break;
				}
				// Each value is space-padded to its field width, so fields stay aligned across
				// records.
				if(TheString.Length > F.Length)
				{
					TheString = TheString.Substring(0, F.Length);
				}
				ShapeSet.StringToByte(TheString.PadRight(F.Length)).CopyTo(Result,NextByte);
				NextByte += F.Length;
			}

			return(Result);
		}
	}
}
