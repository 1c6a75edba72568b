/*
 * Declares a progress callback taking completed and total amounts, plus one static untyped
 * hashtable.
 */
using System.Collections;

namespace SExport
{
	#region DELEGATE

	internal delegate void WriteProgress(long Completed, long TotalAmount);
	#endregion
}

class SharedState
{
	/// <summary>
	/// Starts null; keys and values are untyped objects.
	/// </summary>
	internal static Hashtable Table;
}
