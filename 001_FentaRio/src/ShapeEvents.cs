namespace FentaRio
{
	/// <summary>
	/// Defines the event wireup for shapefile progression reading and writing.
	/// </summary>
	public delegate void ShapefileProgressEventHandler(long Completed, long TotalAmount);

	/// <summary>
	/// Event handler for the changing of a field's name.
	/// </summary>
	internal delegate void NameChangedEventHandler(string OldName, string NewName);

	/// <summary>
	/// Event handler for the changing of a field type or length.
	/// </summary>
	internal delegate void TypeChangedEventHandler(string TheName, FieldTypes NewType, int NewLength);

}
