using System;

namespace FentaRio
{
	 public delegate void	TypeChangedEventHandler (string FieldName,FieldTypes NewType,int NewLength);
	 public delegate void	NameChangedEventHandler (string OldName,string NewName);

	/// <summary>
	/// A dbf column definition: name, type, width and a default kept valid for that type and width.
	/// Once attached to a FieldSet it reports renames and retypes upward so every shape's values
	/// can be rekeyed or re-rectified.
	/// </summary>
	public class Field
	{
		FieldTypes		vType;			// Type of field
		string			vName;			// Name of field
		int				vLength;		// Length of field
		object			vDefault;		// Default value of field

		FieldSet		vFields;		// Reference to parent fieldset

		internal event TypeChangedEventHandler TypeChanged;
		internal event NameChangedEventHandler NameChanged;

		// New fields
		public Field(string NewName, FieldTypes NewType, int NewLength, object NewDefaultValue)
		{
			vName = NewName;
			vType = NewType;

			// Check for valid length/type
			vLength = RectifyLength(vType, NewLength);

			// Check for valid default value
			vDefault = RectifyValue(vType, vLength, NewDefaultValue);

			// Initially drop reference to fieldset
			vFields = null;
		}
		~Field()
		{
			vName = null;
			vDefault = null;
		}
		// Properties =======================================================
		internal FieldSet Fields
		{ 
			get{return(this.vFields);}
			set{this.vFields=value;}
		}
		public FieldTypes Type
		{ 
			get{return(this.vType);}
		}
		public int Length
		{
			get{return(this.vLength);}
		}
		public string Name
		{
			get{return(this.vName);}
			// Throws NullReferenceException if the field is not yet in a FieldSet, since vFields
			// is null until attached.
			set
			{
				// Change the key in the hashtable in the parent fieldset
				if(vFields.ContainsKey(value))
				{
					throw new FieldException("Cannot have duplicate field names.");
				}
				string SaveName = vName;
				vName = value;
				// Check for nameupdate event
				if(this.NameChanged != null)
				{
					// Old name is passed first; listeners use it to find the existing value under
					// the old key.
					this.NameChanged(SaveName,this.vName);
				}

			}
		}
		public object DefaultValue
		{
			get{return(this.vDefault);}
			set
			{
				// Truncate/Default to proper type
				vDefault = RectifyValue(vType, vLength, value);
			}
		}
		// Methods ======================================================================
		// Set the field type and length, provided the length is valid
		public void SetType(FieldTypes TheType, int TheLength)
		{
			// Type, then length, then default, in that order: each step depends on the one before,
			// and the old default is carried over only if it survives conversion to the new type.
			vType = TheType;
			vLength = RectifyLength(vType, TheLength);
			vDefault = RectifyValue(vType, vLength, vDefault);

			// Check for type-changed event, passing it up the chain to where DBF file resize
			// will take place
			if(TypeChanged != null)
			{
				this.TypeChanged(vName, vType, vLength);
			}
		}
		// Write the field out as its dbf header record, used for writing dbf files
		internal byte[] HeaderRecord
		{
			get
			{
				byte[] Result = new byte[32];

				// Name is padded to 10 characters plus a NUL terminator, filling bytes 0 to 10. A
				// name longer than 10 characters is cut to its first 10.
				ShapeSet.StringToByte(Name.PadRight(10).Substring(0,10) + "\0").CopyTo(Result,0);
				
				Result[11] = (byte)((int)Type);
				ShapeSet.Zeros(4).CopyTo(Result,12);
				// Lengths never exceed 254 because RectifyLength caps them, so this byte cast does
				// not wrap.
				Result[16] = (byte)Length;
				// Decimal count is the length less 2 for doubles, so a width of 32 gives 30
				// decimals. Other types get 0.
				Result[17] = (byte)(((this.Type == FieldTypes.Double) && (this.Length > 1))?Length-2:0);
				ShapeSet.Zeros(14).CopyTo(Result,18);

				return(Result);
			}
		}
		// Input default value, return valid default value
		internal static object RectifyValue(FieldTypes TheType, int TheLength, object Value)
		{
			// Check type
			if(TheType == FieldTypes.Text)
			{
				return(Field.ValidString(Value,TheLength));
			}
			else if(TheType == FieldTypes.Date)
			{
				return(Field.ValidDate(Value));
			}
			else if(TheType == FieldTypes.Integer)
			{
				return(Field.ValidInteger(Value,TheLength));
			}
			else if(TheType == FieldTypes.Double)
			{
				return(Field.ValidDouble(Value,TheLength));
			}
			else
			{
				// Any type not matched above is treated as Logical.
				return(Field.ValidLogical(Value));
			}
		}
		// Truncate length if too long, sub in default if too small
		internal static int RectifyLength(FieldTypes TheType, int TheLength)
		{
			// Ensure length is valid, ie, between 1 and default for the type
			if(TheType == FieldTypes.Text)
			{
				// Zero or negative lengths fall back to a per-type default; too-long ones are
				// capped. For example Text 0 becomes 30 and Text 300 becomes 254.
				if(TheLength <= 0)
				{
					return(30);
				}
				else
				{
					return(System.Math.Min(TheLength,254));
				}
			}
			else if(TheType == FieldTypes.Date)
			{
				// Dates are always 8 wide to hold YYYYMMDD.
				return(8);
			}
			else if(TheType == FieldTypes.Integer)
			{
				if(TheLength <= 0)
				{
					return(12);
				}
				else
				{
					return(System.Math.Min(TheLength,32));
				}
			}
			else if(TheType == FieldTypes.Double)
			{
				if(TheLength <= 0)
				{
					return(32);
				}
				else
				{
					return(System.Math.Min(TheLength,64));
				}
			}
			else
			{
				return(1);
			}
		}
		// Input default string, return valid default string
		internal static string ValidString(object Value, int TheLength)
		{
			string Result;
			if(Value == null)
			{
				Result = "";
			}
			else
			{
				// Any object is accepted through ToString, then cut to the field width.
				Result = Value.ToString();
			}
			// Check length
			if(Result.Length > TheLength)
			{
				Result = Result.Substring(0,TheLength);
			}
			
			return(Result);
		}
		// Input default date, return valid default date
		internal static DateTime ValidDate(object Value)
		{
			DateTime Result;
			if(Value == null)
			{
				// Null and unparseable input both give 1 January of year 1, which writes out as
				// "10101", not the full 8 digits.
				Result = new DateTime(1,1,1);
			}
			else
			{
				try
				{
					// Dates come back from the dbf as YYYYMMDD, the form the shapes write; other
					// text and DateTime values are parsed as before
					if(!DateTime.TryParseExact(Value.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out Result))
					{
						Result = DateTime.Parse(Value.ToString());
					}
				}
				catch
				{
					Result = new DateTime(1,1,1);
				}
			}
			return(Result);
		}
		// Input default int, return valid default int
		internal static long ValidInteger(object Value, int TheLength)
		{
			long Result = 0;
			if(Value == null)
			{
				Result = 0;
			}
			else
			{
				// A value wider than the field is shortened, then parsed. For example
				// "1234567890123" into width 12 yields 123456789012.
				if(Value.ToString().Length > TheLength)
				{
					Value = Value.ToString().Substring(0,TheLength);
				}
				{
					try
					{
						Result = long.Parse(Value.ToString());
					}
					catch
					{
						Result = 0;
					}
				}

			}
			return(Result);
		}
		// Input default double, return valid default double
		internal static double ValidDouble(object Value, int TheLength)
		{
			double Result = 0;
			if(Value == null)
			{
				Result = 0;
			}
			else
			{
				// As with integers, an over-wide value is cut to the field width before parsing.
				// The text is culture-independent, as the dbf stores it.
				Value = Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
				if(Value.ToString().Length > TheLength)
				{
					Value = Value.ToString().Substring(0,TheLength);
				}
				{
					try
					{
						Result = double.Parse(Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
					}
					catch
					{
						Result = 0;
					}
				}
				
			}
			return(Result);
		}
		// Input default bool, return valid default boolean
		internal static bool ValidLogical(object Value)
		{
			bool Result;
			if(Value == null)
			{
				Result = false;
			}
			else
			{
				// Accepts true, yes, t, y in any case, or any integer above 0. Everything else,
				// including parse failures, is false.
				if(Value.ToString().ToLower() == "true")
				{
					Result = true;
				}
				else if(Value.ToString().ToLower() == "yes")
				{
					Result = true;
				}
				else if(Value.ToString().ToLower() == "t")
				{
					Result = true;
				}
				else if(Value.ToString().ToLower() == "y")
				{
					Result = true;
				}
				else
				{
					try
					{
						if(long.Parse(Value.ToString()) > 0)
						{
							Result = true;
						}
						else
						{
							Result = false;
						}
					}
					catch
					{
						Result = false;
					}
				}
			}
			return(Result);
		}
	}
}
