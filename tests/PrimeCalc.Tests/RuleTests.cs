/*
 * Tests the rules below the window: how LoggingFunction reads and walks its slots, unit conversion
 * and the texts of units and types, how PrimeCalcDataSet builds its setup from a selection and
 * saves and reads it, and PrimePlantDataSet's tank levels, area and dimension rules and file round
 * trip. Series are built directly, one block of values at a fixed interval, with times given as
 * minutes from T0. The PrimeCalcDataSet tests install their data set as PrimeCalcModule's shared
 * one, and Dispose replaces it after each test. The saved-setup test points the database location
 * in the current user's registry at a temporary folder and puts the old value back afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalleRex.CommonData;
using DalleRex.PrimePlant;
using Microsoft.Win32;
using Xunit;

namespace DalleRex.PrimeCalc.Tests
{
	/// <summary>
	/// The rules the jobs rest on: reading a series, units and their texts, the setup table, and the
	/// saved setups and plant details.
	/// </summary>
	public class RuleTests : IDisposable
	{
		const double NV = LoggingFunction.NO_VALUE;
		static readonly DateTime T0 = new DateTime(2026, 1, 12);
		static readonly TimeSpan Hour = TimeSpan.FromHours(1);

		/// <summary>ClearSelection and the grids use the shared data set: leave a fresh one.</summary>
		public void Dispose()
		{
			PrimeCalcModule.PrimeCalcDataSet = new PrimeCalcDataSet();
		}

		/// <summary>
		/// One block from start, one value per slot, in l/s.
		/// </summary>
		static LoggingFunction Series(TimeSpan interval, DateTime start, params double[] values)
		{
			LoggingFunction lf = new LoggingFunction { DataInterval = interval, Name = "S" };
			lf.AddLoggedDataBlock(start, new ArrayList(values), DataUnitsEnum.ls);
			return lf;
		}

		static DateTime At(int minutes)
		{
			return T0.AddMinutes(minutes);
		}

		/// <summary>[(time, value, valid)] from GetFirstReading(from) then GetNextReading(end).</summary>
		static List<Tuple<DateTime, double, bool>> Walk(LoggingFunction lf, DateTime from, DateTime end)
		{
			var seen = new List<Tuple<DateTime, double, bool>>();
			double v;
			DateTime t;
			bool valid = true;
			if (lf.GetFirstReading(out v, out t, from))
			{
				do
				{
					seen.Add(Tuple.Create(t, v, valid));
				}
				while (lf.GetNextReading(out v, out t, end, ref valid));
			}
			return seen;
		}

		#region LoggingFunction

		[Theory]
		[InlineData(60, false, 20.0)]  // a slot starts there
		[InlineData(90, false, NV)]    // between slots: no reading starts there
		[InlineData(90, true, 20.0)]   // in force: the slot begun at 60
		[InlineData(-30, true, NV)]    // before the data
		[InlineData(240, true, NV)]    // after DataFinish (180)
		public void GetReadingTakesTheSlotOrTheReadingInForce(int minutes, bool inForce, double expected)
		{
			// Readings at 0, 60 and 120 minutes; DataFinish is 180, one interval after the last
			// slot.
			LoggingFunction lf = Series(Hour, T0, 10, 20, 30);
			DateTime t = At(minutes);
			Assert.Equal(expected, lf.GetReading(ref t, inForce));
			if (!inForce)
			{
				// Without the flag GetReading gives the same as with false.
				Assert.Equal(expected, lf.GetReading(ref t));
			}
		}

		[Fact]
		public void BlocksWithAHoleOrBeforeTheStartLeaveEmptySlots()
		{
			// Slots run -120: 7, -60 empty, 0: 1, 60: 2, 120 and 180 empty, 240: 5.
			LoggingFunction lf = Series(Hour, T0, 1, 2);
			lf.AddLoggedDataBlock(At(240), new ArrayList { 5.0 }, DataUnitsEnum.ls);   // hole at 120, 180
			lf.AddLoggedDataBlock(At(-120), new ArrayList { 7.0 }, DataUnitsEnum.ls);  // hole at -60

			Assert.Equal(At(-120), lf.DataStart);
			Assert.Equal(At(300), lf.DataFinish);  // last slot (240) + one interval
			double[] expected = { 7, NV, 1, 2, NV, NV, 5 };
			for (int i = 0; i < expected.Length; i++)
			{
				DateTime t = At(-120 + 60 * i);
				Assert.Equal(expected[i], lf.GetReading(ref t));
			}
			DateTime inHole = At(150);
			// Even in force, a time in the hole gives no value, because the slot begun at 120 is
			// empty.
			Assert.Equal(NV, lf.GetReading(ref inHole, true));
			Assert.Equal(4, lf.NumPoints);
			Assert.Equal(1, lf.RangeMin);
			Assert.Equal(7, lf.RangeMax);
			// Empty slots are left out of the statistics: four readings, (7 + 1 + 2 + 5) / 4 =
			// 3.75.
			Assert.Equal(3.75, lf.RangeAverage);
		}

		[Fact]
		public void BlockInOtherUnitsIsConvertedButEmptySlotsStayEmpty()
		{
			LoggingFunction lf = new LoggingFunction { DataInterval = Hour, DataUnits = new DataUnitsType(DataUnitsEnum.ls) };
			// 3.6 m3/h is 1 l/s, since 3.6 m3 over 3600 s is 0.001 m3/s; the empty slot stays
			// NO_VALUE rather than being scaled.
			lf.AddLoggedDataBlock(T0, new ArrayList { 3.6, NV }, DataUnitsEnum.m3h);
			DateTime t0 = T0, t1 = At(60);
			Assert.Equal(1.0, lf.GetReading(ref t0), 9);
			Assert.Equal(NV, lf.GetReading(ref t1));
		}

		[Theory]
		[InlineData(-90, 0)]     // window starts before the data: the first slot
		[InlineData(61, 120)]    // window starts between slots: the next slot
		[InlineData(180, null)]  // window starts at DataFinish: nothing
		public void GetFirstReadingTakesTheFirstSlotAtOrAfterTheWindowStart(int fromMinutes, int? slotMinutes)
		{
			LoggingFunction lf = Series(Hour, T0, 10, 20, 30);
			double v;
			DateTime t;
			bool found = lf.GetFirstReading(out v, out t, At(fromMinutes));
			Assert.Equal(slotMinutes.HasValue, found);
			if (found)
			{
				Assert.Equal(At(slotMinutes.Value), t);
				// The value at slot minute m is 10 + m / 6: minute 0 gives 10, minute 120 gives
				// 30.
				Assert.Equal(10 + slotMinutes.Value / 6.0, v);
			}
		}

		[Theory]
		[InlineData(120, 2)]  // stops before the slot at `end`
		[InlineData(600, 4)]  // stops at the end of the data
		public void GetNextReadingStopsAtEndOrAtTheEndOfTheData(int endMinutes, int count)
		{
			LoggingFunction lf = Series(Hour, T0, 10, 20, 30, 40);
			Assert.Equal(Enumerable.Range(0, count).Select(i => At(60 * i)), Walk(lf, T0, At(endMinutes)).Select(s => s.Item1));
			double v;
			DateTime t;
			bool valid = true;
			// A finished walk returns false again and leaves valid false.
			Assert.False(lf.GetNextReading(out v, out t, At(endMinutes), ref valid));
			Assert.False(valid);
		}

		[Fact]
		public void GetNextReadingGoesOnOverAGapButMarksItInvalid()
		{
			LoggingFunction lf = Series(Hour, T0, 10);
			lf.AddLoggedDataBlock(At(120), new ArrayList { 30.0 }, DataUnitsEnum.ls);
			var seen = Walk(lf, T0, DateTime.MaxValue);
			// Slots 0, 60 and 120 are all returned: the empty one at 60 as NO_VALUE with valid
			// false, and the next one valid again.
			Assert.Equal(new[] { true, false, true }, seen.Select(s => s.Item3));
			Assert.Equal(new[] { 10, NV, 30 }, seen.Select(s => s.Item2));
		}

		#endregion

		#region Units and texts

		[Theory]
		[InlineData(DataUnitsEnum.ls, DataUnitsEnum.m3s, 1500, 1.5)]
		[InlineData(DataUnitsEnum.TotalisedML, DataUnitsEnum.l, 0.002, 2000)]
		[InlineData(DataUnitsEnum.Miles, DataUnitsEnum.Km, 1, 1.609344)]
		public void ConvertUnitsWithinOneKind(DataUnitsEnum from, DataUnitsEnum to, double value, double expected)
		{
			// 1500 l/s is 1.5 m3/s, 0.002 ML is 2000 l, and one mile is 1.609344 km.
			Assert.Equal(expected, DataUnitsType.ConvertUnits(value, from, to), 9);
		}

		[Fact]
		public void ConvertUnitsBetweenKindsThrows()
		{
			// l/s is a flow and cubic metres a volume, so there is no conversion between them.
			Assert.Throws<ArgumentException>(() => DataUnitsType.ConvertUnits(1, DataUnitsEnum.ls, DataUnitsEnum.CubicMetres));
		}

		[Fact]
		public void EveryUnitsTextIsUniqueAndParsesBack()
		{
			foreach (DataUnitsEnum units in Enum.GetValues(typeof(DataUnitsEnum)))
			{
				// Each enum value's text parses back to that value; no text may contain "km" or
				// "prop".
				string text = new DataUnitsType(units).ToString();
				Assert.Equal(units, DataUnitsType.Parse(text));
				Assert.DoesNotContain("km", text);
				Assert.DoesNotContain("prop", text);
			}
		}

		[Theory]
		[InlineData("m^3", DataUnitsEnum.CubicMetres)]  // manual readings
		[InlineData("m", DataUnitsEnum.LevelM)]          // head-loss file
		[InlineData("mm", DataUnitsEnum.RainfallMM)]     // head-loss file
		public void UnitsTextsTheCodeNames(string text, DataUnitsEnum units)
		{
			// These texts must match exactly, since the manual readings and the head-loss file
			// write them.
			Assert.Equal(text, new DataUnitsType(units).ToString());
			Assert.Equal(units, DataUnitsType.Parse(text));
		}

		[Theory]
		[InlineData("Tip Count", ReadingsTypeEnum.TipCount)]
		[InlineData("Cumulative Total", ReadingsTypeEnum.Totals)]
		public void ReadingsTypeTextsTheCodeNames(string text, ReadingsTypeEnum type)
		{
			Assert.Equal(text, new ReadingsType(type).ToString());
			Assert.Equal(type, ReadingsType.Parse(text));
		}

		[Theory]
		[InlineData("Relative Humidity", LoggingFunctionEnum.Relative_Humidity)]
		[InlineData("Rain", LoggingFunctionEnum.Rain)]
		public void LoggingFunctionTypeTextsTheCodeNames(string text, LoggingFunctionEnum type)
		{
			Assert.Equal(text, new LoggingFunctionType(type).ToString());
			Assert.Equal(type, LoggingFunctionType.Parse(text));
		}

		#endregion

		#region PrimeCalcDataSet

		static DataRow AddSeries(PrimeCalcDataSet ds, string site, string name, TimeSpan interval, int startMinutes, int count, bool select)
		{
			// Values run 1 to count; the PWObject pair has the shape a host node gives, a series
			// under a data-source root named after the site.
			LoggingFunction lf = Series(interval, At(startMinutes), Enumerable.Range(1, count).Select(i => (double)i).ToArray());
			lf.Name = name;
			lf.Type = new LoggingFunctionType(LoggingFunctionEnum.Flow);
			PWObject pw = new PWObject { Name = name, DataObjectType = ObjectType.LoggingFunction,
				Parent = new PWObject { Name = site, DataObjectType = ObjectType.DataSourceRoot } };
			DataRow row = ds.SelectionDataTable.AddRow(pw, lf);
			row["Select"] = select;
			return row;
		}

		/// <summary>Selected: 1 h 00:00-12:00, 2 h 02:00-14:00, 1 h 01:00-10:00; not: 3 h 04:00-07:00.</summary>
		static PrimeCalcDataSet SelectThreeOfFour()
		{
			PrimeCalcDataSet ds = new PrimeCalcDataSet();
			PrimeCalcModule.PrimeCalcDataSet = ds;
			DataRow a = AddSeries(ds, "North", "Inflow", Hour, 0, 12, true);
			AddSeries(ds, "South", "Inflow", TimeSpan.FromHours(2), 120, 6, true);
			AddSeries(ds, "West", "Inflow", Hour, 60, 9, true);
			AddSeries(ds, "East", "Inflow", TimeSpan.FromHours(3), 240, 1, false);
			// InitializeDataRow is given North's row, then PopulateSetupTable copies the ticked
			// rows.
			ds.InitializeDataRow(a);
			ds.PopulateSetupTable();
			return ds;
		}

		[Fact]
		public void PopulateSetupTableCopiesTheSelectedRowsAndNarrowsTheWindow()
		{
			PrimeCalcDataSet ds = SelectThreeOfFour();
			Assert.Equal(new[] { "North", "South", "West" }, ds.SetupDataTable.Rows.Cast<DataRow>().Select(r => r["Site"].ToString()));
			Assert.Equal(new[] { 0, 1, 2 }, ds.SetupDataTable.Rows.Cast<DataRow>().Select(r => (int)r["ID"]));
			// Latest start of the ticked series: 0, 120 and 60 give 120.
			Assert.Equal(At(120), ds.OutputRow["DataStart"]);    // latest start
			// Earliest finish: North 0 + 12 h = 720, South 120 + 6 x 120 = 840, West 60 + 9 x 60 =
			// 600, so 600.
			Assert.Equal(At(600), ds.OutputRow["DataFinish"]);   // earliest finish
			// East is unticked, so its 3 h interval is left out and South's 2 h is the largest.
			Assert.Equal(TimeSpan.FromHours(2), ds.OutputRow["DataInterval"]);  // largest interval
		}

		[Fact]
		public void SavedSetupReadsBackWithItsManualReadingsRelation()
		{
			string dir = Path.Combine(Path.GetTempPath(), "RuleTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "Database"));
			// The database location is read from this key, so it is pointed at the test folder and
			// put back in finally.
			RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Valmebex\DalleRex\Database");
			object oldLocation = key.GetValue("Location");
			// Forms already open are kept; any that Save or Read opens are closed in finally.
			Form[] formsBefore = Application.OpenForms.Cast<Form>().ToArray();
			try
			{
				key.SetValue("Location", Path.Combine(dir, "Database"));
				PrimeCalcDataSet ds = SelectThreeOfFour();
				ds.OutputRow["Site"] = "Out";
				ds.OutputRow["Gain"] = 2.5;
				ds.OutputRow["ReadingsType"] = new ReadingsType(ReadingsTypeEnum.TipCount).ToString();
				DataRow reading = ds.ManualReading.NewRow();
				reading["PlantID"] = 1;
				reading["DateTime"] = At(30);
				reading["Reading"] = 4.25;
				ds.ManualReading.Rows.Add(reading);
				ds.Save();

				// Saved beside the database folder, under PrimeCalc and the output site, named
				// from readings type and type: TipCount and Flow.
				string file = Path.Combine(dir, "PrimeCalc", "Out", "TipCountFlow.primecalc.xml");
				Assert.True(File.Exists(file), file);
				PrimeCalcDataSet back = new PrimeCalcDataSet();
				back.Read(file);
				Assert.Equal(4, back.SelectionDataTable.Rows.Count);
				Assert.Equal(new[] { "North", "South", "West" }, back.SetupDataTable.Rows.Cast<DataRow>().Select(r => r["Site"].ToString()));
				Assert.Equal("Out", back.OutputRow["Site"]);
				Assert.Equal(2.5, back.OutputRow["Gain"]);
				Assert.Equal(At(120), back.OutputRow["DataStart"]);
				Assert.Equal(TimeSpan.FromHours(2), back.OutputRow["DataInterval"]);
				Assert.Equal("Flow", back.MasterSiteRow["Type"]);
				DataRelation relation = back.Relations["ManualReadings"];
				Assert.NotNull(relation);
				// The setup row with key 1 is the parent of the reading with PlantID 1 through the
				// ManualReadings relation.
				DataRow[] children = back.SetupDataTable.Rows.Find(1).GetChildRows(relation);
				Assert.Equal(4.25, Assert.Single(children)["Reading"]);
				Assert.Equal(At(30), children[0]["DateTime"]);

				// Read again over the loaded readings, and the setup rebuilt by a selection: the
				// readings stay with their setup row
				back.Read(file);
				back.PopulateSetupTable();
				Assert.Equal(4.25, Assert.Single(back.SetupDataTable.Rows.Find(1).GetChildRows(back.Relations["ManualReadings"]))["Reading"]);
			}
			finally
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Except(formsBefore).ToArray())
				{
					form.Close();
				}
				// The old value is put back, or the value removed when there was none.
				if (oldLocation != null)
				{
					key.SetValue("Location", oldLocation);
				}
				else
				{
					key.DeleteValue("Location", false);
				}
				key.Close();
				Directory.Delete(dir, true);
			}
		}

		#endregion

		#region PrimePlantDataSet

		static int AddTank(PrimePlantDataSet ds, object volume, object depth)
		{
			int tank = ds.AddReservoirTank(ds.AddPlant(PlantType.ReservoirSite));
			// Null becomes DBNull, the column's empty value.
			ds.ReservoirTank.Rows.Find(tank)["Volume"] = volume ?? DBNull.Value;
			ds.ReservoirTank.Rows.Find(tank)["Depth"] = depth ?? DBNull.Value;
			return tank;
		}

		[Theory]
		[InlineData(500.0, 4.0, 125.0)]  // area = volume / depth
		[InlineData(null, 4.0, null)]    // no volume: no level
		[InlineData(500.0, 0.0, null)]   // no depth: no level
		public void AddReservoirLevelTakesTheAreaFromTheTank(double? volume, double depth, double? area)
		{
			PrimePlantDataSet ds = new PrimePlantDataSet();
			int tank = AddTank(ds, volume, depth);
			// 500 m3 over 4 m gives 125 m2; with no volume, or a depth of 0, no level is added and
			// -1 is returned.
			int level = ds.AddReservoirLevel(tank);
			if (area == null)
			{
				Assert.Equal(-1, level);
				Assert.Empty(ds.ReservoirLevel.Rows);
				return;
			}
			DataRow row = ds.ReservoirLevel.Rows.Find(level);
			Assert.Equal(tank, row["TankID"]);
			Assert.Equal(depth, row["Depth"]);
			Assert.Equal(area.Value, row["SurfaceArea"]);
			Assert.Equal(0.0, row["SubtractArea"]);
			DataRow second = ds.ReservoirLevel.Rows.Find(ds.AddReservoirLevel(tank));  // only the first takes the depth
			Assert.Equal(DBNull.Value, second["Depth"]);
			Assert.Equal(area.Value, second["SurfaceArea"]);
			Assert.Equal(-1, ds.AddReservoirLevel(tank));  // none while a level lacks its depth
		}

		static DataRow Level(PrimePlantDataSet ds, ReservoirSurfaceArea shape, double? area, double? dim1, double? dim2, double sub)
		{
			DataRow row = ds.ReservoirLevel.NewRow();
			row["Shape"] = shape.ToString();
			// Nulls become DBNull; LevelID is read from the row once it is added.
			row["SurfaceArea"] = (object)area ?? DBNull.Value;
			row["Dimension1"] = (object)dim1 ?? DBNull.Value;
			row["Dimension2"] = (object)dim2 ?? DBNull.Value;
			row["SubtractArea"] = sub;
			ds.ReservoirLevel.Rows.Add(row);
			return row;
		}

		[Theory]
		[InlineData(ReservoirSurfaceArea.Rectangular, 50.0, 5.0)]            // a x b
		[InlineData(ReservoirSurfaceArea.Circular, 78.539816339, null)]      // pi (a/2)^2, b cleared
		[InlineData(ReservoirSurfaceArea.User_Defined, 1.0, null)]           // area kept, a and b cleared
		public void SetAreaFollowsTheShape(ReservoirSurfaceArea shape, double area, double? dim2After)
		{
			PrimePlantDataSet ds = new PrimePlantDataSet();
			// Dimensions 10 and 5: a rectangle is 10 x 5 = 50; a circle of diameter 10 is pi x 25,
			// about 78.54; user-defined keeps the area of 1.
			DataRow row = Level(ds, shape, 1.0, 10.0, 5.0, 0.0);
			ds.SetArea((int)row["LevelID"]);
			Assert.Equal(area, (double)row["SurfaceArea"], 6);
			Assert.Equal((object)dim2After ?? DBNull.Value, row["Dimension2"]);
			Assert.Equal(shape == ReservoirSurfaceArea.User_Defined, row["Dimension1"] == DBNull.Value);
		}

		static object Rounded(object value)
		{
			return value is double d ? (object)Math.Round(d, 6) : DBNull.Value;
		}

		[Theory]
		[InlineData(ReservoirSurfaceArea.Rectangular, 46.0, 3.0, 7.0, 7.0)]               // square of the net area plus the subtract area
		[InlineData(ReservoirSurfaceArea.Circular, 78.539816339, 0.0, 10.0, null)]        // diameter
		[InlineData(ReservoirSurfaceArea.User_Defined, 49.0, 0.0, null, null)]            // none
		public void SetDimensionsFollowsTheShape(ReservoirSurfaceArea shape, double area, double sub, double? dim1, double? dim2)
		{
			PrimePlantDataSet ds = new PrimePlantDataSet();
			// Rectangular: 46 + 3 = 49, whose square root 7 is both sides; Circular: 78.54 gives a
			// diameter of 10; User_Defined clears both.
			DataRow row = Level(ds, shape, area, 1.0, 1.0, sub);
			ds.SetDimensions((int)row["LevelID"]);
			Assert.Equal(Rounded(dim1), Rounded(row["Dimension1"]));
			Assert.Equal(Rounded(dim2), Rounded(row["Dimension2"]));
		}

		[Fact]
		public void SetDimensionsKeepsTheDimensionsSetAreaTookTheAreaFrom()
		{
			PrimePlantDataSet ds = new PrimePlantDataSet();
			DataRow row = Level(ds, ReservoirSurfaceArea.Rectangular, null, 10.0, 5.0, 8.0);
			// 10 x 5 - 8 = 42, the area net of the subtract area.
			ds.SetArea((int)row["LevelID"]);
			Assert.Equal(42.0, row["SurfaceArea"]);
			ds.SetDimensions((int)row["LevelID"]);
			// The dimensions that gave the area stay 10 and 5.
			Assert.Equal(10.0, row["Dimension1"]);
			Assert.Equal(5.0, row["Dimension2"]);
		}

		[Fact]
		public void PlantSavedToAFileReadsBack()
		{
			PrimePlantDataSet ds = new PrimePlantDataSet();
			int tank = AddTank(ds, 500.0, 4.0);
			int level = ds.AddReservoirLevel(tank);
			ds.Plant.Rows[0]["Site"] = "North";
			ds.ReservoirTank.Rows.Find(tank)["InService"] = false;
			string file = Path.Combine(Path.GetTempPath(), "RuleTests" + Guid.NewGuid().ToString("N") + ".xml");
			try
			{
				// The round trip keeps the IDs and the plant, tank and level rows linked through
				// the Tanks and Levels relations.
				Assert.True(ds.Save(file));
				PrimePlantDataSet back = new PrimePlantDataSet();
				back.Read(file);
				DataRow plant = Assert.Single(back.Plant.Rows.Cast<DataRow>());
				Assert.Equal("North", plant["Site"]);
				Assert.Equal(ds.Plant.Rows[0]["Type"], plant["Type"]);
				DataRow tankRow = Assert.Single(plant.GetChildRows("Tanks"));
				Assert.Equal(tank, tankRow["TankID"]);
				Assert.Equal(false, tankRow["InService"]);
				Assert.Equal(500.0, tankRow["Volume"]);
				DataRow levelRow = Assert.Single(tankRow.GetChildRows("Levels"));
				Assert.Equal(level, levelRow["LevelID"]);
				Assert.Equal(125.0, levelRow["SurfaceArea"]);
				// IDs handed out after Read come after the ones read.
				int newTank = back.AddReservoirTank((int)plant["PlantID"]);  // new IDs follow the read ones
				Assert.True(newTank > tank, "new tank ID " + newTank);
			}
			finally
			{
				// The temporary file is deleted even when an assertion fails.
				File.Delete(file);
			}
		}

		#endregion
	}
}
