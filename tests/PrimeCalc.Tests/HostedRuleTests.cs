using System;
using System.Collections;
using System.Data;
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
			Add(Hosted.Series("North", "Fine", LoggingFunctionEnum.Flow, DataUnitsEnum.ls, TimeSpan.FromMinutes(15), 4, 8, 12, 16, 4, 8, 12, 16));
			h.Select("North", "Fine");
			h.Data.OutputRow["DataInterval"] = TimeSpan.FromHours(1);

			h.Calculate();

			// The in-force readings of the hour, 8, 12, 16 and 4 l/s, average 10 l/s = 0.01 m3/s.
			Assert.Equal(0.01, h.Saved("North", "1 Hour Measured Derived_Flow.log.xml")[Hosted.T0.AddHours(1)], 9);
		}

		[Fact]
		public void DepthBecomesVolumeFromThePlantLevels()
		{
			h.Open();
			PrimePlantDataSet plant = PrimeCalcModule.PrimePlantDataSet;
			int plantID = plant.AddPlant(PlantType.ReservoirSite);
			plant.Plant.Rows.Find(plantID)["Site"] = "North";
			int tankID = plant.AddReservoirTank(plantID);
			plant.ReservoirTank.Rows.Find(tankID)["Volume"] = 100.0;
			plant.ReservoirTank.Rows.Find(tankID)["Depth"] = 2.0;
			plant.ReservoirLevel.Rows.Find(plant.AddReservoirLevel(tankID))["Depth"] = 0.0;
			Add(Hosted.Series("North", "Depth", LoggingFunctionEnum.Depth, DataUnitsEnum.LevelM, TimeSpan.FromHours(1), 2, 3));
			h.Select("North", "Depth");
			h.Data.OutputRow["Type"] = "cmh";
			h.Data.OutputRow["DataUnits"] = "m3";

			h.Calculate();

			// Depth x area of the band it stands in: 2 m x 50 m2 and 3 m x 50 m2.
			var saved = h.Saved("North", "1 Hour Measured Derived_cmh.log.xml");
			Assert.Equal(100, saved[Hosted.T0], 9);
			Assert.Equal(150, saved[Hosted.T0.AddHours(1)], 9);
		}
	}
}
