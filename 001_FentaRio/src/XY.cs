namespace FentaRio
{
	/// <summary>
	/// A simple class to contain X and Y pairs.
	/// </summary>
	public class XY
	{
		/// <summary>
		/// Both coordinates default to 0.0.
		/// </summary>
		private double vX;

		private double vY;

		public XY()
		{
			vX = 0.0;
			vY = 0.0;
		}

		/// <summary>
		/// Creates a new instance of XY.
		/// </summary>
		/// <param name="NewX"></param>
		/// <param name="NewY"></param>
		public XY(double NewX, double NewY)
		{
			vX = NewX;
			vY = NewY;
		}

		/// <summary>
		/// Gets or sets the X value in the XY pairing.
		/// </summary>
		public double X
		{
			get
			{
				return vX;
			}
			set
			{
				vX = value;
			}
		}

		/// <summary>
		/// Gets or sets the Y value in the XY pairing.
		/// </summary>		
		public double Y
		{
			get
			{
				return vY;
			}
			set
			{
				vY = value;
			}
		}

		/// <summary>
		/// Copies this point into a new instance of XY.
		/// </summary>
		/// <returns></returns>
		public XY Copy()
		{
			// A new instance is returned, so changes to the copy never move the original point,
			// which shares nothing with it.
			return new XY(vX, vY);
		}
	}
}
