/*
 * Writes ShapeSets of points, lines and polygons to shapefiles in a temporary folder and reads
 * them back with a fresh ShapeSet. The checks cover positions, attribute values after they are cut
 * to their field widths, the first record's number, and decimal points written under a comma
 * culture. xUnit creates a new instance for each test, so the constructor and Dispose give every
 * test a folder of its own and delete it afterwards.
 */
using System;
using System.IO;
using System.Text;
using FentaRio;
using Xunit;

namespace Smache.Tests
{
	public class ShapeSetTests : IDisposable
	{
		// A folder with capitals in its path, as a user's folders have
		readonly string Folder = Path.Combine(Path.GetTempPath(), "FentaRio Test " + Guid.NewGuid().ToString("N"));

		public ShapeSetTests()
		{
			Directory.CreateDirectory(Folder);
		}

		public void Dispose()
		{
			Directory.Delete(Folder, true);
		}

		// Record number of the first record in a .shp file (big-endian, just after the 100-byte header)
		static int FirstRecordNumber(string ShpFile)
		{
			byte[] B = File.ReadAllBytes(ShpFile);
			// The four bytes are combined most significant first, so bytes 00 00 00 01 give 1.
			return (B[100] << 24) | (B[101] << 16) | (B[102] << 8) | B[103];
		}

		[Fact]
		public void PointsKeepTheirAttributesAcrossANullShape()
		{
			ShapeSet Set = new ShapeSet(ShapeTypes.Point);
			Set.Fields.Add("NAME", FieldTypes.Text, 10, null);
			Set.Fields.Add("COUNT", FieldTypes.Integer, 4, null);
			Set.Fields.Add("SIZE", FieldTypes.Double, 6, null);
			Set.Fields.Add("PLACED", FieldTypes.Date, 8, null);
			Set.Fields.Add("FOUND", FieldTypes.Logical, 1, null);
			// A Point set's NewShape returns a Point, so the cast holds.
			Point First = (Point) Set.NewShape();
			First.Position = new XY(-122.5, 47.25);
			First.SetValue("NAME", "Café");
			First.SetValue("COUNT", "123456");	// wider than 4: cut to 1234
			First.SetValue("SIZE", 3.14159);	// wider than 6: cut to 3.1415
			First.SetValue("PLACED", new DateTime(2004, 7, 15));
			First.SetValue("FOUND", true);
			Set.NewShape().SetValue("NAME", "Nowhere");	// no position: a Null record
			Point Last = (Point) Set.NewShape();
			Last.Position = new XY(10, 20);
			Last.SetValue("NAME", "Last");
			Last.SetValue("COUNT", 42);
			string FileName = Path.Combine(Folder, "Caches.shp");
			Set.WriteToFile(FileName);
			// The table is exported as Table.DBF but read as Table.dbf below. On Windows both
			// names reach the same file.
			Set.ExportTable(Path.Combine(Folder, "Table.DBF"));

			ShapeSet Read = new ShapeSet();
			Read.ReadFromFile(FileName);

			// WriteToFile also writes Caches.dbf beside the .shp, and it must match the exported
			// table byte for byte.
			Assert.Equal(File.ReadAllBytes(Path.Combine(Folder, "Caches.dbf")), File.ReadAllBytes(Path.Combine(Folder, "Table.dbf")));
			Assert.Equal(1, FirstRecordNumber(FileName));
			Assert.Equal(3, Read.Count);
			Point P = (Point) Read[0];
			Assert.Equal(-122.5, P.Position.X);
			Assert.Equal(47.25, P.Position.Y);
			Assert.Equal("Café", P.GetValue("NAME"));
			// Integer fields read back as long, so the expected value is 1234L.
			Assert.Equal(1234L, P.GetValue("COUNT"));
			Assert.Equal(3.1415, P.GetValue("SIZE"));
			Assert.Equal(new DateTime(2004, 7, 15), P.GetValue("PLACED"));
			Assert.Equal(true, P.GetValue("FOUND"));
			// The Null record has no position but keeps its NAME.
			Assert.Null(((Point) Read[1]).Position);
			Assert.Equal("Nowhere", Read[1].GetValue("NAME"));
			Assert.Equal("Last", Read[2].GetValue("NAME"));
			Assert.Equal(42L, Read[2].GetValue("COUNT"));
			// FOUND was never set on the last shape and reads back as false.
			Assert.Equal(false, Read[2].GetValue("FOUND"));
		}

		[Fact]
		public void NumbersAreWrittenWithAPointAndReadBackInACommaCulture()
		{
			// No Do call is made here, so the ShapeSet is written and read on the test thread
			// under de-DE.
			ProgramHost.InCommaCulture(() =>
			{
				ShapeSet Set = new ShapeSet(ShapeTypes.Point);
				Set.Fields.Add("SIZE", FieldTypes.Double, 6, null);
				Point First = (Point) Set.NewShape();
				First.Position = new XY(1, 2);
				First.SetValue("SIZE", 3.25);
				string FileName = Path.Combine(Folder, "Comma.shp");
				Set.WriteToFile(FileName);

				ShapeSet Read = new ShapeSet();
				Read.ReadFromFile(FileName);

				// The six-wide field holds "3.25" with two trailing spaces, written with a point
				// even under de-DE.
				Assert.Contains("3.25  ", Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(Folder, "Comma.dbf"))));
				Assert.Equal(3.25, Read[0].GetValue("SIZE"));
			});
		}

		[Theory]
		[InlineData(ShapeTypes.Line)]
		[InlineData(ShapeTypes.Polygon)]
		public void LinesAndPolygonsKeepVerticesAndText(ShapeTypes Type)
		{
			ShapeSet Set = new ShapeSet(Type);
			Set.Fields.Add("NAME", FieldTypes.Text, 12, null);
			IShape Shape = Set.NewShape();
			Vertices Part = (Type == ShapeTypes.Line) ? ((Line) Shape).ShapeParts[0] : ((Polygon) Shape).ShapeParts[0];
			Part.Add(new Vertex(new XY(0, 0)));
			Part.Add(new Vertex(new XY(4, 0)));
			Part.Add(new Vertex(new XY(4, 3)));
			Shape.SetValue("NAME", "Forêt");
			// No extension is given; WriteToFile adds ".shp", which FirstRecordNumber relies on
			// below.
			string FileName = Path.Combine(Folder, "Tracks");
			Set.WriteToFile(FileName);

			ShapeSet Read = new ShapeSet();
			Read.ReadFromFile(FileName);

			Assert.Equal(1, FirstRecordNumber(FileName + ".shp"));
			Assert.Equal(Type, Read.ShapeType);
			Vertices ReadPart = (Type == ShapeTypes.Line) ? ((Line) Read[0]).ShapeParts[0] : ((Polygon) Read[0]).ShapeParts[0];
			Assert.Equal(3, ReadPart.Count);
			// The third vertex added was (4, 3).
			Assert.Equal(4.0, ReadPart[2].Position.X);
			Assert.Equal(3.0, ReadPart[2].Position.Y);
			Assert.Equal("Forêt", Read[0].GetValue("NAME"));
		}
	}
}
