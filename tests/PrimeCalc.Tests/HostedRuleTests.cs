using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalleRex.CommonData;
using DalleRex.PrimePlant;
using Xunit;

namespace DalleRex.PrimeCalc.Tests
{
	/// <summary>
	/// The selection checks, what the grids show, and the calculation's interval change and depth
	/// conversion, in the hosted window.
	/// </summary>
	public class HostedRuleTests : IDisposable
	{
		readonly Hosted h = new Hosted();

		public void Dispose()
		{
			h.Dispose();
		}

		/// <summary>Saves the series in the host's database and sends it to the window.</summary>
		void Add(LoggingFunction lf)
		{
			h.Host.Execute(new DalleRex.PlugIn.PlugCmd(null, "DataBase", "saveloggeddata", lf));
			h.Send(h.Node(lf.SiteName, lf.Name));
		}

		[Fact]
		public void SeriesOutsideTheOutputWindowIsRefused()
		{
			h.Send(h.Node("North", "Inflow"));
			LoggingFunction late = new LoggingFunction { SiteName = "South", Name = "Late", Type = new LoggingFunctionType(LoggingFunctionEnum.Flow), DataInterval = TimeSpan.FromHours(1) };
			late.AddLoggedDataBlock(Hosted.T0.AddHours(6), new ArrayList { 1.0, 2.0 }, DataUnitsEnum.ls);
			Add(late);
			h.Select("North", "Inflow");

			Hosted.Answer("OK");
			h.Select("South", "Late");

			Assert.Equal(new[] { "Inflow" }, h.Data.SetupDataTable.Rows.Cast<DataRow>().Select(r => r["Data"]));
			Assert.False((bool)h.Data.SelectionDataTable.Select("Data = 'Late'")[0]["Select"]);
		}

		[Fact]
		public void SecondSeriesOfATypeReplacesTheFirstWhenConfirmedButFlowsCombine()
		{
			h.Open();
			Add(Hosted.Series("North", "Level", LoggingFunctionEnum.Level, DataUnitsEnum.LevelM, TimeSpan.FromHours(1), 1, 2));
			Add(Hosted.Series("South", "Level", LoggingFunctionEnum.Level, DataUnitsEnum.LevelM, TimeSpan.FromHours(1), 3, 4));
			h.Select("North", "Level");

			Hosted.Answer("OK");
			h.Select("South", "Level");
			Assert.Equal(new[] { "South" }, h.Data.SetupDataTable.Rows.Cast<DataRow>().Select(r => r["Site"]));

			h.Menu("menuItemDeselectAll");
			h.Send(h.Node("North", "Inflow"));
			h.Send(h.Node("South", "Inflow"));
			h.Select("North", "Inflow");
			h.Select("South", "Inflow");
			Assert.Equal(new[] { "North", "South" }, h.Data.SetupDataTable.Rows.Cast<DataRow>().Select(r => r["Site"]).OrderBy(s => s));
		}

		/// <summary>The grid draws every row of its table's view, from the first.</summary>
		static void ShowsTheView(DataGrid grid, DataTable table)
		{
			System.Drawing.Rectangle first = grid.GetCellBounds(0, 1);
			Assert.Equal(0, grid.HitTest(first.X + 1, first.Y + 1).Row);
			Assert.Equal(table.DefaultView.Count, grid.VisibleRowCount);
		}

		[Fact]
		public void SelectionGridShowsItsWholeViewAfterTicksAndDeselectAll()
		{
			h.Send(h.Node("North"));
			h.Send(h.Node("South"));
			PrimeCalcDataGrid grid = h.Field<PrimeCalcDataGrid>("m_objSelectionDataGrid");
			h.Select("North", "Inflow");
			h.Select("South", "Inflow");
			ShowsTheView(grid, h.Data.SelectionDataTable);

			h.Menu("menuItemDeselectAll");
			Assert.Equal(4, h.Data.SelectionDataTable.DefaultView.Count);
			ShowsTheView(grid, h.Data.SelectionDataTable);
		}

		[Fact]
		public void OutputSiteCellShowsTheSiteJustSet()
		{
			h.Send(h.Node("North", "Inflow"));
			h.Select("North", "Inflow");
			h.Field<TabControl>("tabPrimeCalc").SelectedIndex = 1;
			PrimeCalcDataGrid grid = h.Field<PrimeCalcDataGrid>("m_objOutputDataGrid");
			// The user right-clicks the Site cell for its context menu
			System.Drawing.Rectangle cell = grid.GetCellBounds(0, 0);
			Hosted.Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, cell.X + 5, cell.Y + 5, 0));
			h.Tree.SelectedNode = h.Node("South");

			h.Menu("menuItemSiteDetailsSetDatabaseSelection");

			Assert.Equal("South", ((DataGridTextBoxColumn)grid.TableStyles[0].GridColumnStyles["Site"]).TextBox.Text);
		}

		[Fact]
		public void FinerInputIsAveragedToTheOutputInterval()
		{
			h.Open();
			Add(Hosted.Series("North", "Fine", LoggingFunctionEnum.Flow, DataUnitsEnum.ls, TimeSpan.FromMinutes(15), 4, 8, 12, 16, 4, LoggingFunction.NO_VALUE, 12, 16));
			h.Select("North", "Fine");
			h.Data.OutputRow["DataInterval"] = TimeSpan.FromHours(1);

			h.Calculate();

			// The in-force readings of the hour, 8, 12, 16 and 4 l/s, average 10 l/s = 0.01 m3/s;
			// the missing reading that follows them belongs to the next hour.
			Assert.Equal(0.01, h.Saved("North", "1 Hour Measured Derived_Flow.log.xml")[Hosted.T0.AddHours(1)], 9);
		}

		/// <summary>
		/// A tank of North's reservoir site (made with the first tank), its levels added as the user
		/// adds them and set to the depths and surface areas given.
		/// </summary>
		static void NorthTank(double[] depths, double[] areas)
		{
			PrimePlantDataSet plant = PrimeCalcModule.PrimePlantDataSet;
			DataRow site = plant.Plant.Rows.Cast<DataRow>().SingleOrDefault();
			int plantID = site != null ? (int)site["PlantID"] : plant.AddPlant(PlantType.ReservoirSite);
			plant.Plant.Rows.Find(plantID)["Site"] = "North";
			int tankID = plant.AddReservoirTank(plantID);
			plant.ReservoirTank.Rows.Find(tankID)["Volume"] = areas[0];
			plant.ReservoirTank.Rows.Find(tankID)["Depth"] = 1.0;
			for (int i = 0; i < depths.Length; i++)
			{
				DataRow level = plant.ReservoirLevel.Rows.Find(plant.AddReservoirLevel(tankID));
				level["Depth"] = depths[i];
				level["SurfaceArea"] = areas[i];
			}
		}

		[Fact]
		public void DepthBecomesVolumeFromThePlantLevels()
		{
			h.Open();
			NorthTank(new[] { 0.0, 2.5 }, new[] { 50.0, 20.0 });
			NorthTank(new[] { 0.0 }, new[] { 10.0 });
			Add(Hosted.Series("North", "Depth", LoggingFunctionEnum.Depth, DataUnitsEnum.LevelM, TimeSpan.FromHours(1), 2, 3, LoggingFunction.NO_VALUE, 2));
			h.Select("North", "Depth");
			h.Data.OutputRow["Type"] = "cmh";
			h.Data.OutputRow["DataUnits"] = "m3";

			h.Calculate();

			// Each tank's full bands below the depth, then the depth above its band's start x the
			// band's area: 2 m x 50 m2 + 2 m x 10 m2, then 2.5 m x 50 m2 + 0.5 m x 20 m2 + 3 m x
			// 10 m2; a missing depth stays missing.
			var saved = h.Saved("North", "1 Hour Measured Derived_cmh.log.xml");
			Assert.Equal(120, saved[Hosted.T0], 9);
			Assert.Equal(165, saved[Hosted.T0.AddHours(1)], 9);
			Assert.False(saved.ContainsKey(Hosted.T0.AddHours(2)));
			Assert.Equal(120, saved[Hosted.T0.AddHours(3)], 9);
		}

		[Fact]
		public void DepthChangeBecomesFlowThroughTheAreaAtTheDepth()
		{
			h.Open();
			NorthTank(new[] { 0.0, 2.0, 4.0 }, new[] { 10.0, 20.0, 40.0 });
			Add(Hosted.Series("North", "Depth", LoggingFunctionEnum.Depth, DataUnitsEnum.LevelM, TimeSpan.FromHours(1), 3, 3.5));
			h.Select("North", "Depth");
			h.Data.OutputRow["Type"] = "m3";
			h.Data.OutputRow["DataUnits"] = "l/s";

			h.Calculate();

			// At 3 m, halfway between the levels of 20 m2 (2 m) and 40 m2 (4 m), 30 m2: 0.5 m more
			// in the hour is 15 m3 over 3600 s.
			Assert.Equal(15 / 3600.0, h.Saved("North", "1 Hour Measured Derived_m3.log.xml")[Hosted.T0.AddHours(1)], 9);
		}

		[Fact]
		public void DailyAverageFlowAddsUpToACumulativeVolume()
		{
			h.Open();
			LoggingFunction daily = Hosted.Series("North", "Daily", LoggingFunctionEnum.Flow, DataUnitsEnum.ls, TimeSpan.FromDays(1), 1, 2, 3);
			daily.ReadingsType = new ReadingsType(ReadingsTypeEnum.Average);
			Add(daily);
			h.Select("North", "Daily");
			h.Data.OutputRow["ReadingsType"] = new ReadingsType(ReadingsTypeEnum.Cumulative).ToString();
			h.Data.OutputRow["DataUnits"] = "m3";

			h.Calculate();

			// From the first whole day after the start: 2 l/s for a day is 172.8 m3, and 3 l/s more
			var saved = h.Saved("North", Path.GetFileName(Directory.GetFiles(Path.Combine(h.Root, "Database", "North"), "*Derived_Flow.log.xml").Single()));
			Assert.Equal(172.8, saved[Hosted.T0.AddDays(1)], 9);
			Assert.Equal(432, saved[Hosted.T0.AddDays(2)], 9);
		}

		[Fact]
		public void CalculationThatCannotSaveOrCalibrateSaysSoAndSavesNothing()
		{
			h.Send(h.Node("North", "Inflow"));
			h.Select("North", "Inflow");
			string target = Path.Combine(h.Root, "Database", "North", "1 Hour Measured Derived_Flow.log.xml");
			Directory.CreateDirectory(target);

			h.Calculate();
			Assert.Single(Application.OpenForms.Cast<Form>(), f => f.Text == "Calculation Not Saved");
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Text == "Calculation Saved");
			Directory.Delete(target);

			// A second input that the host's database no longer holds
			h.Send(h.Node("South", "Inflow"));
			h.Select("South", "Inflow");
			h.Data.SetupDataTable.Select("Site = 'South'")[0]["Data"] = "Removed";
			h.Calculate();
			Assert.Equal(2, Application.OpenForms.Cast<Form>().Count(f => f.Text == "Calculation Not Saved"));
			Assert.False(File.Exists(target));
		}

		[Fact]
		public void HeadLossReadingsOffTheOutputTimesAreLeftOut()
		{
			h.Send(h.Node("North", "Head"));
			LoggingFunction late = new LoggingFunction { SiteName = "South", Name = "Late Head", Type = new LoggingFunctionType(LoggingFunctionEnum.HeadLoss), DataUnits = new DataUnitsType(DataUnitsEnum.LevelM), DataInterval = TimeSpan.FromHours(1) };
			late.AddLoggedDataBlock(Hosted.T0.AddMinutes(30), new ArrayList { 30.0, 30.0, 30.0 }, DataUnitsEnum.LevelM);
			Add(late);
			h.Select("North", "Head");
			Hosted.Answer("OK");
			h.Select("South", "Late Head");
			foreach (DataRow row in h.Data.SetupDataTable.Rows)
			{
				row["Offset"] = 0.0;
				row["Distance"] = 0.0;
			}
			h.SaveInRoot();

			Hosted.Answer("OK", "Save");
			h.Calculate();

			// The output times start with the later series, at 00:30; North's readings on the hour
			// fall on none of them.
			string[] lines = File.ReadAllLines(Directory.GetFiles(h.Root, "HeadLoss_North_*.csv").Single());
			Assert.Equal("'South',0,0,30,30", lines[6]);
			Assert.Equal(7, lines.Length);
		}
	}
}
