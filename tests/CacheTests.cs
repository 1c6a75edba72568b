using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Smache.Tests
{
	/// <summary>Locations, the cache list and its views, filters and sort, details and visits.</summary>
	public class CacheTests
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A fresh database holding pq.gpx: GC1001 (27.5, -82.5) and GC1002 (27.6, -82.4).</summary>
		static string Fresh()
		{
			string dir = ProgramHost.NewDatabase();
			ProgramHost.ImportGpx(ProgramHost.Data("pq.gpx"));
			return dir;
		}

		static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, All).Invoke(o, args);
		}

		static void Set(object o, string field, object value)
		{
			o.GetType().GetField(field, All).SetValue(o, value);
		}

		/// <summary>Selects a row of the Locations tab and activates it.</summary>
		static void Activate(frmMain f, string name)
		{
			Set(f, "SelMapName", name);
			ProgramHost.Click(f, "mnuActivate");
		}

		/// <summary>Cache IDs (first column) of the cache list, top to bottom.</summary>
		static List<string> Listed()
		{
			List<string> ids = new List<string>();
			ProgramHost.Do(f =>
			{
				foreach (ListViewItem i in ProgramHost.Field<ListView>(f, "lvCaches").Items) ids.Add(i.Text);
			});
			return ids;
		}

		static void NewLocation(Action<frmMap> fill)
		{
			ProgramHost.AnswerForm<frmMap>(m => { fill(m); m.Close(); });
			ProgramHost.Do(f => Call(f, "pbNewLocation_MouseUp", null, null));
		}

		[Fact]
		public void LocationsHoldTheCachesInTheirAreaAndCanBeEditedAndDeleted()
		{
			Fresh();
			NewLocation(m =>
			{
				ProgramHost.Field<RadioButton>(m, "radFromSquare").Checked = true;
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "South";
				ProgramHost.Field<TextBox>(m, "txtNorthLat").Text = "27.55";
				ProgramHost.Field<TextBox>(m, "txtSouthLat").Text = "27.45";
				ProgramHost.Field<TextBox>(m, "txtWestLong").Text = "-82.55";
				ProgramHost.Field<TextBox>(m, "txtEastLong").Text = "-82.45";
			});
			NewLocation(m =>
			{
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "Fort";
				ProgramHost.Field<TextBox>(m, "txtLat").Text = "27.6";
				ProgramHost.Field<TextBox>(m, "txtLong").Text = "-82.4";
				ProgramHost.Field<TextBox>(m, "txtDistance").Text = "1";
			});
			Assert.Empty(ProgramHost.Messages);
			Assert.Equal(SDS.Locations.Types.FromRect, MapController.sLocations["South"].Type);
			Assert.Equal(SDS.Locations.Types.FromPoint, MapController.sLocations["Fort"].Type);

			ProgramHost.Do(f => Activate(f, "South"));
			Assert.Equal(new[] { "1001" }, Listed());
			ProgramHost.Do(f => Activate(f, "Fort"));
			Assert.Equal(new[] { "1002" }, Listed());
			ProgramHost.Do(f => Activate(f, "Total Caches"));
			Assert.Equal(new[] { "1001", "1002" }, Listed().OrderBy(x => x));

			// Edit: the Fort area moved onto GC1001 and renamed.
			ProgramHost.AnswerForm<frmMap>(m =>
			{
				ProgramHost.Field<TextBox>(m, "txtLocationName").Text = "Walk";
				ProgramHost.Field<TextBox>(m, "txtLat").Text = "27.5";
				ProgramHost.Field<TextBox>(m, "txtLong").Text = "-82.5";
				m.Close();
			});
			ProgramHost.Do(f => { Set(f, "SelMapName", "Fort"); ProgramHost.Click(f, "mnuEditLocation"); Activate(f, "Walk"); });
			Assert.Null(MapController.sLocations["Fort"]);
			Assert.Equal(new[] { "1001" }, Listed());

			ProgramHost.AnswerMessage("Yes");
			ProgramHost.Do(f => { Set(f, "SelMapName", "Walk"); ProgramHost.Click(f, "mnuDeleteLocation"); });
			Assert.Null(MapController.sLocations["Walk"]);
			Assert.Equal(new[] { "Delete the Walk location?" }, ProgramHost.Messages);
		}

		[Fact]
		public void EveryOfferedVisitTypeIsStoredAndReadBack()
		{
			string dir = Fresh();
			string[] types = null;
			ProgramHost.Do(f => Activate(f, "Total Caches"));
			for (int n = 0; ; n++)
			{
				int index = n;
				ProgramHost.AnswerForm<frmVisit>(v =>
				{
					ComboBox type = ProgramHost.Field<ComboBox>(v, "cmbType");
					if (types == null)
					{
						types = new string[type.Items.Count];
						type.Items.CopyTo(types, 0);
					}
					Call(v, "btnNewVisit_Click", null, null);
					type.SelectedIndex = index;
					ProgramHost.Field<TextBox>(v, "txtDate").Text = new DateTime(2020, 1, 1 + index).ToString("M/d/yyyy");
					v.Close();
				});
				ProgramHost.Do(f => { Set(f, "SelCacheID", 1001); ProgramHost.Click(f, "mnuVisits"); });
				Assert.Empty(ProgramHost.Messages);
				if (n == types.Length - 1) break;
			}
			Assert.Equal(new[] { "First to Find", "Found", "Did Not Find", "Write Note", "Maintenance", "Unknown" }, types);

			// Read back as the next Open Database does, and shown again in the dialog's visit list.
			ProgramHost.AnswerFile(Path.Combine(dir, "GCDB.smdb"));
			ProgramHost.Do(f => ProgramHost.Click(f, "mnuOpenDB"));
			List<string> shown = new List<string>();
			ProgramHost.AnswerForm<frmVisit>(v =>
			{
				foreach (object o in ProgramHost.Field<ComboBox>(v, "cmbVisit").Items) shown.Add(o.ToString());
				Set(v, "DoCancel", true);
				v.Close();
			});
			ProgramHost.Do(f => { Activate(f, "Total Caches"); Set(f, "SelCacheID", 1001); ProgramHost.Click(f, "mnuVisits"); });
			for (int i = 0; i < types.Length; i++)
			{
				Assert.Contains(new DateTime(2020, 1, 1 + i).ToString(STool.stool.DATEFORMAT) + "; " + types[i], shown);
			}
		}
	}
}
