/*
 * Holds the parts of a Line or Polygon, each part a Vertices list, and hands extent upkeep to the
 * owning shape. Adding an existing part, removing one or clearing makes the owner recalculate its
 * extent, while Add() with no argument creates an empty part and skips that step. The owner's type
 * decides the result of Type, the validity rule and which cast is used.
 */
using System;
using System.Collections;

namespace FentaRio
{
	public class ShapeParts: IEnumerable
	{
		private ArrayList AL;
		private Object vOwner;
		
		internal ShapeParts(Object TheOwner)
		{
			AL = new ArrayList();
			vOwner = TheOwner;
		}
		
		~ShapeParts()
		{
			AL.Clear();
			AL = null;
		}
		
		public IEnumerator GetEnumerator()
		{
			return AL.GetEnumerator();
		}
		
		public void Add(Vertices NewPart)
		{
			if (! AL.Contains(NewPart))
			{
				AL.Add(NewPart);
				this.CalculateExtent();
			}
		}
		
		public Vertices Add()
		{
			Vertices NewItem = new Vertices(this);
			
			AL.Add(NewItem);
			return NewItem;
		}
		
		public void Remove(Vertices ThePart)
		{
			if (AL.Contains(ThePart))
			{
				AL.Remove(ThePart);
				this.CalculateExtent();
			}
		}
		
		public void Clear()
		{
			AL.Clear();
			this.CalculateExtent();
		}
		
		public int Count
		{
			get
			{
				return AL.Count;
			}
		}
		
		public ShapeTypes Type
		{
			get
			{
				if (vOwner is Line) return ShapeTypes.Line;
				else return ShapeTypes.Polygon;
			}
		}
		
		/// <summary>
		/// Counts parts with enough vertices for their shape: more than 1 for a Line, more than 2
		/// for a Polygon; parts of 3, 2 and 4 vertices on a Polygon give 2.
		/// </summary>
		internal int ValidCount
		{
			get
			{
				int Found = 0;
				
				foreach (Vertices Part in AL)
				{
					if (vOwner is Line)
					{
						if (Part.Count > 1) Found ++;
					}
					else if (vOwner is Polygon && Part.Count > 2) Found ++;
				}
				
				return Found;
			}
		}
		
		public Vertices this[int Index]
		{
			get 
			{ 
				if (Index >= 0 && Index < AL.Count)
					return (Vertices) AL[Index]; 
				else
					return null;					
			}
		}
		
		public int IndexOf(Vertices ThePart)
		{
			return AL.IndexOf(ThePart);
		}
		
		/// <summary>
		/// Any owner that is not a Line is cast to Polygon.
		/// </summary>
		internal void ExpandExtent(Extent TheExtent)
		{
			if (this.Type == ShapeTypes.Line) ((Line)vOwner).ExpandExtent(TheExtent);
			else ((Polygon)vOwner).ExpandExtent(TheExtent);
		}
		
		internal void CalculateExtent()
		{
			if (this.Type == ShapeTypes.Line) ((Line)vOwner).CalculateExtent();
			else ((Polygon)vOwner).CalculateExtent();
		}
	}
	
}
