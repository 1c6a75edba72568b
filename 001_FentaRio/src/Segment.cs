namespace FentaRio
{
	/// <summary>
	/// A link between two vertices.
	/// </summary>
	public class Segment
	{
		private Vertex vFromVertex;

		private Vertex vToVertex;

		/// <summary>
		/// Segments are only created inside the library, where both ends are set together.
		/// </summary>
		internal Segment()
		{
			vFromVertex = null;
			vToVertex = null;
		}

		~Segment()
		{
			vFromVertex = null;
			vToVertex = null;
		}

		/// <summary>
		/// Gets the extent of the two vertices contained in this segment.
		/// </summary>
		public Extent Extent
		{
			get
			{
				// Copies are passed in so the returned box shares no points with the vertices.
				// Both ends must be set, or this throws.
				return new Extent(vFromVertex.Position.Copy(), vToVertex.Position.Copy());
			}
		}

		/// <summary>
		/// Gets or sets the vertex that this segment ends at.
		/// </summary>
		public Vertex ToVertex
		{
			get
			{
				return vToVertex;
			}
			set
			{
				vToVertex = value;
			}
		}

		/// <summary>
		/// Gets or sets the vertex that this segement starts at.
		/// </summary>
		public Vertex FromVertex
		{
			get
			{
				return vFromVertex;
			}
			set
			{
				vFromVertex = value;
			}
		}
	}
}
