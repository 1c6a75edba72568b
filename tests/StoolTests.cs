/*
 * Tests the static stool helpers with literal inputs and exact expected values. They cover the
 * letter-rotating hint cipher, decimal degrees written as degree-minute or degree-minute-second
 * text and read back, coordinate parsing, heading angles and distance in each unit. Doubles are
 * compared either exactly or to the number of decimals given as the third argument.
 */
using STool;
using Xunit;

namespace Smache.Tests
{
	public class StoolTests
	{
		[Fact]
		public void HintEncryptRotatesLettersOnly()
		{
			// Each letter moves 13 places round the alphabet (U to H, a to n), keeping its case,
			// while spaces and digits pass through unchanged.
			Assert.Equal("Haqre n ebpx 12", stool.HintEncrypt("Under a rock 12"));
		}

		[Fact]
		public void DecimalDegreesSplitIntoMinutesAndSeconds()
		{
			// 0.508333 * 60 = 30.49998 minutes; 0.49998 * 60 = 29.9988 seconds
			Assert.Equal("47 30.5", stool.DDtoDM(47.508333, 2, false));
			// With no decimals the 29.9988 seconds round to 30. A false last argument gives bare
			// space-separated fields, and true adds the degree, minute and second marks seen
			// below.
			Assert.Equal("47 30 30", stool.DDtoDMS(47.508333, 0, false));
			// West keeps its sign on the degrees only: 0.5125 * 60 = 30.75', 0.75 * 60 = 45"
			Assert.Equal("-122° 30.75'", stool.DDtoDM(-122.5125, 3, true));
			Assert.Equal("-122° 30' 45\"", stool.DDtoDMS(-122.5125, 1, true));
		}

		[Fact]
		public void MinutesAndSecondsJoinIntoDecimalDegrees()
		{
			// 47 + 30.5 / 60 = 47.508333; 122 + (30 + 45 / 60) / 60 = 122.5125
			Assert.Equal("47.508333", stool.DMtoDD("N47 30.5", 6, false));
			// 122 + 15 / 60 = 122.25 keeps the minus sign, and in the next line a W prefix makes
			// the result negative just as a minus does.
			Assert.Equal("-122.25°", stool.DMtoDD("-122 15", 2, true));
			Assert.Equal("47.508333", stool.DMStoDD("N47 30 30", 6, false));
			Assert.Equal("-122.5125°", stool.DMStoDD("W122° 30' 45\"", 4, true));
		}

		[Fact]
		public void TextToDegreeReadsEachForm()
		{
			Assert.Equal(47.5, stool.TextToDegree("47.5"));
			Assert.Equal(47.508333, stool.TextToDegree("N47° 30.5'"), 6);
			Assert.Equal(-33.87, stool.TextToDegree("S33 52.2"), 6);
			Assert.Equal(-122.5125, stool.TextToDegree("W122 30 45"), 6);
			// Four numbers fit none of the forms, and the result comes back as -181.
			Assert.Equal(-181, stool.TextToDegree("1 2 3 4"));
			// Text written by DDtoDM and DDtoDMS parses back to the same value, including a minus
			// standing on zero degrees.
			Assert.Equal(-0.5, stool.TextToDegree(stool.DDtoDM(-0.5, 4, true)), 6);
			Assert.Equal(-0.508333, stool.TextToDegree(stool.DDtoDMS(-0.508333, 2, true)), 6);
		}

		[Fact]
		public void AngleIsTheHeadingPlus90OnTheAxesAsInTheQuadrants()
		{
			// North 90, east 180, south 270, west 0; just north of east stays near 180
			Assert.Equal(new double[] { 90, 180, 270, 0 }, new[] { stool.GetAngle(0, 0, 1, 0), stool.GetAngle(0, 0, 0, 1), stool.GetAngle(1, 0, 0, 0), stool.GetAngle(0, 1, 0, 0) });
			// The exact comparison shows that a 0.001 northward offset from due east still gives
			// an angle of exactly 180.
			Assert.Equal(180, stool.GetAngle(0, 0, 0.001, 1));
			Assert.Equal(0, stool.GetAngle(0, 1, 0.001, 0));
		}

		[Fact]
		public void LatLongDistGivesEachUnit()
		{
			// One degree of arc on a 6372 km sphere: 6372 * pi / 180 = 111.21238 km
			Assert.Equal(111212.38, stool.LatLongDist(0, 0, 1, 0), 2);
			// With no unit given, the result equals the Meters value.
			Assert.Equal(111212.38, stool.LatLongDist(0, 0, 0, 1, stool.DistanceUnits.Meters), 2);
			Assert.Equal(111.2124, stool.LatLongDist(0, 0, 1, 0, stool.DistanceUnits.Kilometers), 4);
			// Feet, yards and miles are the meter figure divided by 0.3048, 0.9144 and 1609.344:
			// 111212.38 / 0.3048 = 364870.01.
			Assert.Equal(364870.01, stool.LatLongDist(0, 0, 1, 0, stool.DistanceUnits.Feet), 2);
			Assert.Equal(121623.34, stool.LatLongDist(0, 0, 1, 0, stool.DistanceUnits.Yards), 2);
			Assert.Equal(69.1042, stool.LatLongDist(0, 0, 1, 0, stool.DistanceUnits.Miles), 4);
		}
	}
}
