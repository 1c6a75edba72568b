using System;

namespace FentaRio
{
	/// <summary>
	/// A single-position shape. Until Position is set it writes as a Null shape.
	/// </summary>
	public class Point : IShape
	{
		ShapeSet						vShapeSet;			// Global shapefile that contains this shape
		System.Collections.Hashtable	Values;				// Dbf feature values
		XY								vPosition;			// Shape position

		internal Point(ShapeSet TheShapeSet)
		{
			Values = new System.Collections.Hashtable();
			vShapeSet = TheShapeSet;
			foreach(Field F in vShapeSet.Fields)
			{
				Values.Add(F.Name,F.DefaultValue);
			}
		}
		~Point()
		{
			Values.Clear();
			vShapeSet = null;
			Values = null;
			vPosition = null;
		}
		// Expose position, call extent recalc if position has changed
		public XY Position
		{ 
			get{return(this.vPosition);}
			set
			{
				XY Original = vPosition;
				// The value is copied so later changes to the caller's XY cannot move the point
				// without updating the extent.
				vPosition = value.Copy();
				// Check for initial position
				if(Original == null)
				{
					// The first position can only widen the set's extent.
					vShapeSet.ExpandExtent(new Extent(vPosition,vPosition));
				}
				else
				{
					// Recalc extent if the old position was tangential to the limits
					if((Original.X == vShapeSet.Extent.Min.X)
						|| (Original.X == vShapeSet.Extent.Max.X)
						|| (Original.Y == vShapeSet.Extent.Min.Y)
						|| (Original.Y == vShapeSet.Extent.Max.Y))
					{
						vShapeSet.CalculateExtent();
					}
					else
					{
						// Expand if necessary
						if((vPosition.X < vShapeSet.Extent.Min.X)
							|| (vPosition.X > vShapeSet.Extent.Max.X)
							||(vPosition.Y < vShapeSet.Extent.Min.Y)
							|| (vPosition.Y > vShapeSet.Extent.Max.Y))
						{
							vShapeSet.ExpandExtent(new Extent(vPosition,vPosition));
						}
					}
				}
			}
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
				// In 16-bit words: 2 for the type plus 8 for two doubles, giving 20 bytes; 2 alone
				// when there is no position.
				return(2 + ((vPosition != null)?8:0));
			}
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
			if(this.vPosition != null)
			{
				System.BitConverter.GetBytes((int)ShapeTypes.Point).CopyTo(Result,8);
			}
			else
			{
				System.BitConverter.GetBytes((int)ShapeTypes.Null).CopyTo(Result,8);
				// The 12-byte buffer ends here, so a point with no position is written as a Null
				// record.
				return(Result);
			}

			// Stuff the position
			System.BitConverter.GetBytes(vPosition.X).CopyTo(Result,12);
			System.BitConverter.GetBytes(vPosition.Y).CopyTo(Result,20);

			return(Result);
		}
		// Write the record for this attribute
		internal byte[] DBFRecordData()
		{
			// Determine the length of the recordent
			int RecordLength = 1;//(DeleteBit)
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
