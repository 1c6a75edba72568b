using System;

namespace FentaRio
{
	/// <summary>
	/// The available field types in a DBF file.  
	/// Not all types are readable by the shapefile object and may be converted into a null.
	/// </summary>
	public enum FieldTypes
	{
		/// <summary>
		/// These numbers are written as the field's type code in the attribute table, so changing
		/// them changes the files produced.
		/// </summary>
		Text = 67,
		Date = 68,
		Integer = 78,
		Double = 70,
		Logical = 76
	}
}
