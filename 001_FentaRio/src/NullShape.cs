using System;

namespace FentaRio
{
	/// <summary>
	/// A shape with no geometry that still carries a full attribute record, so the shp and dbf
	/// files keep matching record counts.
	/// </summary>
	public class NullShape : IShape
	{
		ShapeSet	vShapeSet;
		System.Collections.Hashtable Values;	// Dbf feature values

		internal NullShape(ShapeSet TheShapeSet)
		{
			Values = new System.Collections.Hashtable();
			vShapeSet = TheShapeSet;
			foreach(Field F in vShapeSet.Fields)
			{
				// Starts with each field's default value, the same as the geometric shapes.
				Values.Add(F.Name,F.DefaultValue);
			}
		}
		~NullShape()
		{
			Values.Clear();
			vShapeSet = null;
			Values = null;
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
		// Update shapingpoints field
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
			get{return(2);} // No shape data other than the 4 type bytes
		}
		// Write the shapefile recordent for this feature
		internal byte[] SHPRecordData(int RecordNumber)
		{
			// Allocate memory for the recordent
			byte[] Result = new byte[12];

			// Stuff the recordnumber
			System.BitConverter.GetBytes(ShapeSet.EndianSwitch(RecordNumber)).CopyTo(Result,0);
						
			// Stuff the content length
			System.BitConverter.GetBytes(ShapeSet.EndianSwitch(ContentLength)).CopyTo(Result,4);
			
			// Stuff the shapetype
			System.BitConverter.GetBytes((int)ShapeTypes.Null).CopyTo(Result,8);

			return(Result);
		}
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
				// The pad keeps each value at exactly its field width, so fields stay aligned
				// across records.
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
