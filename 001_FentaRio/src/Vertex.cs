namespace FentaRio
{
	/// <summary>
	/// A single position in a shape, linked to its incoming and outgoing segments.
	/// </summary>
	public class Vertex
	{
		/// <summary>
		/// The position is held by reference, so changing the XY moves the vertex without updating
		/// any extent.
		/// </summary>
		private XY vPosition;

		/// <summary>
		/// Segments are assigned by the owning Vertices collection, which keeps the in- and
		/// out-links consistent.
		/// </summary>
		private Segment vInSegment;

		private Segment vOutSegment;


		public Vertex()
		{
			vPosition = new XY();
			vInSegment = null;
			vOutSegment = null;
		}

		public Vertex(XY NewPosition)
		{
			vPosition = NewPosition;
			vInSegment = null;
			vOutSegment = null;
		}


		~Vertex()
		{
			vPosition = null;
			vInSegment = null;
			vOutSegment = null;
		}

		public XY Position
		{
			get
			{
				return vPosition;
			}
			set
			{
				vPosition = value;
			}
		}

		public Segment InSegment
		{
			get
			{
				return vInSegment;
			}
			set
			{
				vInSegment = value;
			}
		}

		public Segment OutSegment
		{
			get
			{
				return vOutSegment;
			}
			set
			{
				vOutSegment = value;
			}
		}

		/// <summary>
		/// Creates an exact copy of this vertex object without linking.
		/// </summary>
		/// <returns></returns>
		public Vertex Copy()
		{
			// Only the position is copied, so the copy starts unlinked and can be added to another
			// part.
			return new Vertex(vPosition.Copy());
		}
	}
}
