using System;

namespace FentaRio
{
	/// <summary>
	/// Extent is an object that describes a bounding box.
	/// </summary>
	public class Extent
	{
		private XY vMin;

		private XY vMax;

		public Extent()
		{
			// A new extent is empty until its first point arrives, and both corners stay null
			// until then.
			vMin = null;
			vMax = null;
		}

		public Extent(XY NewMin, XY NewMax)
		{
			Min = NewMin.Copy();
			Max = NewMax.Copy();
		}

		/// <summary>
		/// Gets or sets the minimum x, y pairing for this extent.
		/// </summary>
		public XY Min
		{
			get
			{
				return vMin;
			}
			set
			{
				// The value is copied so that later changes to the caller's point cannot move this
				// box.
				vMin = value.Copy();
				if(vMax != null)
				{
					// The corners are swapped per axis so that Min stays less than or equal to
					// Max. For example, Min(5,1) with Max(2,3) becomes Min(2,1) and Max(5,3).
					if(vMin.X > vMax.X)
					{
						double Temp = vMin.X;
						vMin.X = vMax.X;
						vMax.X = Temp;
					}
					if(vMin.Y > vMax.Y)
					{
						double Temp = vMin.Y;
						vMin.Y = vMax.Y;
						vMax.Y = Temp;
					}
				}
				else
				{
					// When the first corner is set on an empty extent, both corners take that
					// point, giving a zero-size box.
					vMax = value.Copy();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum x, y pairing for this extent.
		/// </summary>
		public XY Max
		{
			get
			{
				return vMax;
			}
			set
			{
				vMax = value.Copy();
				if(vMin != null)
				{
					if(vMin.X > vMax.X)
					{
						double Temp = vMin.X;
						vMin.X = vMax.X;
						vMax.X = Temp;
					}
					if(vMin.Y > vMax.Y)
					{
						double Temp = vMin.Y;
						vMin.Y = vMax.Y;
						vMax.Y = Temp;
					}
				}
				else
				{
					vMin = value.Copy();
				}
			}
		}

		/// <summary>
		/// Expands the extent to include a given point.
		/// </summary>
		/// <param name="NewXY">The point to expand the bounding box to.</param>
		public void Expand(XY NewXY)
		{
			// An empty part or shape has no corners and adds nothing.
			if(NewXY == null) return;
			if(vMin == null)
			{
				// The first point fills both corners through the Min setter, so the Max branch is
				// reached only if Max alone is null.
				Min = NewXY;
			}
			else if(vMax == null)
			{
				Max = NewXY;
			}
			else
			{
				vMin.X = Math.Min(vMin.X, NewXY.X);
				vMin.Y = Math.Min(vMin.Y, NewXY.Y);
				vMax.X = Math.Max(vMax.X, NewXY.X);
				vMax.Y = Math.Max(vMax.Y, NewXY.Y);
			}
		}

		/// <summary>
		/// Creates a copy of this extent without linking the two.
		/// </summary>
		/// <returns></returns>
		public Extent Copy()
		{
			// An empty extent copies as empty instead of throwing on null corners.
			if(vMin == null || vMax == null)
			{
				return new Extent();
			}
			else
			{
				return new Extent(vMin.Copy(), vMax.Copy());
			}
		}
	}
}
