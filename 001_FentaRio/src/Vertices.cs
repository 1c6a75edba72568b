using System;
using System.Collections;

namespace FentaRio
{
	/// <summary>
	/// This class holds a list of vertices held by an owning ShapeParts collection.
	/// </summary>
	public class Vertices : IEnumerable
	{
		private ArrayList AL;
		private Extent vExtent;

		private ShapeParts vOwner;

		internal Vertices(ShapeParts TheOwner)
		{
			AL = new ArrayList();
			vExtent = new Extent();
			vOwner = TheOwner;
		}

		~Vertices()
		{
			AL.Clear();
			AL = null;
		}

		public IEnumerator GetEnumerator()
		{
			return AL.GetEnumerator();
		}

		/// <summary>
		/// Adds a new vertex to the part.
		/// </summary>
		/// <param name="NewVertex">The vertex to add to the part.</param>
		public void Add(Vertex NewVertex)
		{
			// Vertices are matched by reference, so the same object cannot appear twice in a part,
			// but an equal copy can.
			if(AL.Contains(NewVertex) == false)
			{
				AL.Add(NewVertex);
				// Links are cleared first because the vertex may still hold segments from an
				// earlier part or position.
				NewVertex.InSegment = null;
				NewVertex.OutSegment = null;
				// A segment needs two ends, so the first vertex gets no links. For example, after
				// adding A and B, one segment A→B exists.
				if(AL.Count > 1)
				{
					AddSegment(this.NextToLastVertex, NewVertex);
					// Polygons stay closed: the newest vertex is linked back to the first one,
					// replacing the closing segment of the previous last vertex.
					if(vOwner.Type == ShapeTypes.Polygon)
					{
						AddSegment(NewVertex, this.FirstVertex);
					}
				}

				// The part's box is widened here, then the owner is asked to include it, so the
				// owner's extent stays at least as large as every part.
				vExtent.Expand(NewVertex.Position);
				vOwner.ExpandExtent(vExtent);
			}
			else
			{
				throw new ShapeException("Vertex already exists.");
			}
		}

		/// <summary>
		/// Adds a vertex to the part at the given index.
		/// </summary>
		/// <param name="NewVertex">The vertex to add to the part.</param>
		/// <param name="Index">The index where the vertex is to be added.</param>
		public void Add(Vertex NewVertex, int Index)
		{
			if(AL.Contains(NewVertex) == false)
			{
				// Any index at or below zero inserts at the front, and any index at or beyond
				// Count appends, so out-of-range indexes never throw.
				if(Index <= 0)
				{
					if(AL.Count > 0)
					{
						AL.Insert(0, NewVertex);
						NewVertex.InSegment = null;
						NewVertex.OutSegment = null;
						// After the insert the old first vertex is now at index 1, which is why
						// SecondVertex is used.
						AddSegment(NewVertex, this.SecondVertex);
						if(vOwner.Type == ShapeTypes.Polygon)
						{
							// The closing segment of a polygon must now end at the new first
							// vertex.
							AddSegment(this.LastVertex, NewVertex);
						}
					}
					else
					{
						this.Add(NewVertex);
					}
				}
				else if(Index >= AL.Count)
				{
					this.Add(NewVertex);
				}
				else if(AL.Count > 0)
				{
					// The neighbours are read before the insert so that their positions refer to
					// the list as it was.
					Vertex vFirst = (Vertex) AL[Index - 1];
					Vertex vSecond = (Vertex) AL[Index];
					AL.Insert(Index, NewVertex);
					NewVertex.InSegment = null;
					NewVertex.OutSegment = null;
					AddSegment(vFirst, NewVertex);
					AddSegment(NewVertex, vSecond);
				}
				else
				{
					this.Add(NewVertex);
				}
				vExtent.Expand(NewVertex.Position);
				vOwner.ExpandExtent(vExtent);
			}
			else
			{
				throw new ShapeException("Vertex already exists.");
			}
		}

		// This method does not change the bounding box, because the two final verts already should have been there
		private void AddSegment(Vertex FirstVertex, Vertex SecondVertex)
		{
			Segment TheSegment = new Segment();
			TheSegment.FromVertex = FirstVertex;
			FirstVertex.OutSegment = TheSegment;
			TheSegment.ToVertex = SecondVertex;
			SecondVertex.InSegment = TheSegment;
		}

		/// <summary>
		/// Removes a vertex from the part.
		/// </summary>
		/// <param name="TheVertex">The vertex to be removed.</param>
		public void Remove(Vertex TheVertex)
		{
			if(AL.Contains(TheVertex))
			{
				// A lone vertex has no segments to repair.
				if(AL.Count == 1)
				{
					AL.Clear();
				}
				else
				{
					Vertex vFirst;
					Vertex vSecond;
					if(TheVertex == AL[0])
					{
						vSecond = (Vertex) AL[1];
						// In a line the first vertex has no predecessor, so its successor loses
						// its in-link. Otherwise the closing segment from the last vertex is
						// reused.
						if(vOwner.Type == ShapeTypes.Line)
						{
							vSecond.InSegment = null;
						}
						else
						{
							vSecond.InSegment = this.LastVertex.OutSegment;
							if(vSecond.InSegment != null)
							{
								vSecond.InSegment.ToVertex = vSecond;
							}
						}
						AL.Remove(TheVertex);
					}
					else if(TheVertex == AL[AL.Count - 1])
					{
						vFirst = (Vertex) AL[AL.Count - 2];
						if(vOwner.Type == ShapeTypes.Line)
						{
							vFirst.OutSegment = null;
						}
						else
						{
							vFirst.OutSegment = this.FirstVertex.InSegment;
							if(vFirst.OutSegment != null)
							{
								vFirst.OutSegment.FromVertex = vFirst;
							}
						}
						AL.Remove(TheVertex);
					}
					else
					{
						// For a middle vertex the incoming segment is stretched to skip it, and
						// its outgoing segment is dropped.
						vFirst = TheVertex.InSegment.FromVertex;
						vSecond = TheVertex.OutSegment.ToVertex;
						vFirst.OutSegment.ToVertex = vSecond;
						vSecond.InSegment = vFirst.OutSegment;
						AL.Remove(TheVertex);
					}
				}
				// Removal can shrink the box, so it is rebuilt from all remaining vertices and not
				// just adjusted.
				this.CalculateExtent();
			}
			else
			{
				throw new ShapeException("Vertex does not exist.");
			}
		}

		/// <summary>
		/// Removes a vertex from the part at the given index
		/// </summary>
		/// <param name="Index">The index of the vertex to remove.</param>
		public void Remove(int Index)
		{
			// An out-of-range index is ignored silently, unlike removing a vertex that is not in
			// the part.
			if(Index >= 0 && Index < AL.Count)
			{
				this.Remove((Vertex) AL[Index]);
			}	
		}

		/// <summary>
		/// Gets a given vertex in the part at the given index.
		/// </summary>
		public Vertex this[int Index]
		{
			get
			{
				// Out-of-range reads return null instead of throwing.
				if(Index >= 0 && Index < AL.Count)
				{
					return (Vertex) AL[Index];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Gets the number of vertices in this part.
		/// </summary>
		public int Count
		{
			get
			{
				return AL.Count;
			}
		}

		/// <summary>
		/// Clears the vertex collection out.
		/// </summary>
		public void Clear()
		{
			AL.Clear();
			this.CalculateExtent();
		}

		/// <summary>
		/// Gets the extent of the vertices of this part.
		/// </summary>
		public Extent Extent
		{
			get
			{
				return vExtent;
			}
		}

		/// <summary>
		/// Returns true if the vertices collection contains the given vertex.
		/// </summary>
		/// <param name="TheVertex">The vertex to test for.</param>
		/// <returns></returns>
		public bool Contains(Vertex TheVertex)
		{
			return AL.Contains(TheVertex);
		}

		/// <summary>
		/// Completely reverses the rotation of the object
		/// </summary>
		public void Flip()
		{
			ArrayList ALTemp = new ArrayList();
			// The order is reversed into a temporary list, then re-added, so Add rebuilds every
			// segment in the new direction.
			for(int i = AL.Count - 1 ; i >= 0; i--)
			{
				ALTemp.Add(AL[i]);
			}
			AL.Clear();
			foreach(Vertex TheVert in ALTemp)
			{
				this.Add(TheVert);
			}
		}

		/// <summary>
		/// Gets the first vertex in the vertices collection.
		/// </summary>
		public Vertex FirstVertex
		{
			get
			{
				// This throws when the part is empty.
				return (Vertex) AL[0];
			}
		}

		/// <summary>
		/// Gets the last vertex in the vertices collection.
		/// </summary>
		public Vertex LastVertex
		{
			get
			{
				return (Vertex) AL[AL.Count - 1];
			}
		}

		/// <summary>
		/// Gets the second vertex in the vertices collection.
		/// </summary>
		public Vertex SecondVertex
		{
			get
			{
				if(AL.Count > 1)
				{
					return (Vertex) AL[1];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Gets the next to last vertex in the vertices collection.
		/// </summary>
		public Vertex NextToLastVertex
		{
			get
			{
				if(AL.Count > 1)
				{
					return (Vertex) AL[AL.Count - 2];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Gets the index of the matching vertex in this part.
		/// </summary>
		/// <param name="TheVertex"></param>
		/// <returns></returns>
		public int IndexOf(Vertex TheVertex)
		{
			return AL.IndexOf(TheVertex);
		}

		internal void CalculateExtent()
		{
			// A fresh extent is started so points that were removed no longer count, and the owner
			// then recomputes from its parts.
			vExtent = new Extent();
			foreach(Vertex TheVertex in AL)
			{
				vExtent.Expand(TheVertex.Position);
			}
			vOwner.CalculateExtent();
		}
	}
}
