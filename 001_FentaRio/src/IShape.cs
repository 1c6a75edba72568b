namespace FentaRio
{
	/// <summary>
	/// IShape is an interface that a developer uses to implement many
	/// features of conversion from an external environment into a Shape
	/// file.
	/// </summary>
	public interface IShape
	{
		/// <summary>
		/// This method should return the value of a database column by some
		/// name given in the string FieldName.
		/// </summary>
		/// <param name="FieldName">The field name.</param>
		/// <returns></returns>
		object GetValue(string FieldName);

		/// <summary>
		/// This method should accept the value of a database column by some
		/// name given in the string FieldName and store it into an internal
		/// database structure for retrieval with GetValue
		/// </summary>
		/// <param name="FieldName">The field name.</param>
		/// <param name="TheValue">The value to set.</param>
		void SetValue(string FieldName, object TheValue);
	}
}
