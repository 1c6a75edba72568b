namespace FentaRio
{
	/// <summary>
	/// Simple enumeration for possible Shap file types.
	/// </summary>
	public enum ShapeTypes
	{
		/// <summary>
		/// A shape without geometry.
		/// </summary>
		Null = 0,

		/// <summary>
		/// A point only shape, which is just a single vertex.
		/// </summary>
		Point = 1,

		/// <summary>
		/// A poly-line segment shape.  Could be an elevation contour, or
		/// a road or similar, only the edges are drawn for this shape.
		/// </summary>
		Line = 3,

		/// <summary>
		/// A polygon shape that typically has an open center so it can be
		/// filled with something.  Polygons are always strictly enclosed.
		/// </summary>
		Polygon = 5,
	}

}
