/*
 * Drives the PrimeCalc plug-in through a real host window, as a user would. Hosted builds a
 * temporary database of two sites, opens the host form on it, and offers helpers for tree context
 * items, menu items, grid clicks, dialog answers and a pointer drag, plus reflection access to the
 * window's private fields and handlers. JobTests makes one Hosted per test, and disposing it
 * closes every open form, replaces the module's shared PrimeCalcDataSet and deletes the folder.
 * Forms are found through Application.OpenForms and the data set is static, so the assembly
 * attribute turns test parallelization off. Modal boxes are answered by timers started before the
 * call that opens them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalleRex.CommonData;
using DalleRex.DataBaseLibrary;
using DalleRex.Host;
using DalleRex.PrimePlant;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalleRex.PrimeCalc.Tests
{
	/// <summary>
	/// The example host on a database of two sites, North and South, each with an hourly Inflow
	/// (l/s) and Head (HeadLoss, m) series of six readings from T0, and the PrimeCalc window it
	/// opens. The tests drive the window as a user does: menu items, grid clicks, dialog answers.
	/// </summary>
	public class Hosted : IDisposable
	{
		/// <summary>
		/// Start of every series Series builds; tests read saved readings back at T0 plus whole
		/// intervals.
		/// </summary>
		public static readonly DateTime T0 = new DateTime(2026, 12, 1);
		/// <summary>
		/// A fresh folder under the temp path for each instance, so each test has its own database
		/// and output files; Dispose deletes it with everything in it.
		/// </summary>
		public readonly string Root = Path.Combine(Path.GetTempPath(), "primecalc-" + Guid.NewGuid().ToString("N"));
		public readonly HostForm Host;
		public readonly TreeView Tree;

		/// <summary>
		/// The series are written to disk through DataBase before HostForm opens on the same
		/// folder, so the host's tree lists them when shown.
		/// </summary>
		public Hosted()
		{
			DataBase db = new DataBase(Path.Combine(Root, "Database"));
			foreach (string site in new[] { "North", "South" })
			{
				// North's Inflow runs 10 to 15 l/s and its Head is six readings of 20 m; South's
				// Inflow runs 20 to 25 l/s and its Head is 40 m.
				double first = site == "North" ? 10 : 20;
				db.Save(Series(site, "Inflow", LoggingFunctionEnum.Flow, DataUnitsEnum.ls, TimeSpan.FromHours(1), first, first + 1, first + 2, first + 3, first + 4, first + 5));
				db.Save(Series(site, "Head", LoggingFunctionEnum.HeadLoss, DataUnitsEnum.LevelM, TimeSpan.FromHours(1), first * 2, first * 2, first * 2, first * 2, first * 2, first * 2));
			}
			Host = new HostForm(Path.Combine(Root, "Database"));
			Host.Show();
			// Single fails the test when the host form has no TreeView, or more than one, among
			// its direct controls.
			Tree = Host.Controls.OfType<TreeView>().Single();
		}

		/// <summary>
		/// One block from T0, one reading per value at the interval; NO_VALUE among the values
		/// leaves that slot empty.
		/// </summary>
		public static LoggingFunction Series(string site, string name, LoggingFunctionEnum type, DataUnitsEnum units, TimeSpan interval, params double[] values)
		{
			LoggingFunction lf = new LoggingFunction { SiteName = site, Name = name, DataInterval = interval };
			lf.Type = new LoggingFunctionType(type);
			lf.DataUnits = new DataUnitsType(units);
			// The block's units match DataUnits, so the values are stored as given.
			lf.AddLoggedDataBlock(T0, new ArrayList(values), units);
			return lf;
		}

		public void Dispose()
		{
			// Closes the newest forms first, before the host; ToArray takes a copy because closing
			// a form changes OpenForms.
			foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToArray())
			{
				form.Close();
				form.Dispose();
			}
			// The window and the tests share this static data set; without a fresh one the next
			// test would start with this test's selection and setup rows.
			PrimeCalcModule.PrimeCalcDataSet = new PrimeCalcDataSet();
			Directory.Delete(Root, true);
		}

		public PrimeCalcDataSet Data
		{
			get { return PrimeCalcModule.PrimeCalcDataSet; }
		}

		public frmPrimeCalc Window
		{
			// Null while no PrimeCalc window is open, so Field and Call need the window opened
			// first.
			get { return Application.OpenForms.OfType<frmPrimeCalc>().SingleOrDefault(); }
		}

		public T Field<T>(string name)
		{
			// Reads a private instance field of the open window by name; GetField returns null for
			// a misspelt name and the call then throws, failing the test.
			return (T)typeof(frmPrimeCalc).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window);
		}

		public void Call(string method, params object[] args)
		{
			typeof(frmPrimeCalc).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Window, args);
		}

		public TreeNode Node(string site, string series = null)
		{
			// Sites are the tree's roots and series their child nodes, matched by text; Single
			// throws when none or several match.
			TreeNode node = Tree.Nodes.Cast<TreeNode>().Single(n => n.Text == site);
			return series == null ? node : node.Nodes.Cast<TreeNode>().Single(n => n.Text == series);
		}

		/// <summary>The user opens the PrimeCalc window from the host's menu.</summary>
		public void Open()
		{
			// The host's top-level PrimeCalc menu; its first item opens the window.
			Host.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "PrimeCalc").MenuItems[0].PerformClick();
		}

		/// <summary>The user picks the host tree's context item "PrimeCalc" on a node.</summary>
		public void Send(TreeNode node)
		{
			Tree.SelectedNode = node;
			// The popup is raised first, as a right-click would raise it, so the context menu's
			// popup handling runs before its item is clicked.
			Raise(Tree.ContextMenu, "OnPopup", EventArgs.Empty);
			Tree.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "PrimeCalc").PerformClick();
		}

		public void Menu(string item)
		{
			// Menu items are looked up as the window's private MenuItem fields, whichever menu
			// they hang on.
			Field<MenuItem>(item).PerformClick();
		}

		/// <summary>A left click on a grid cell: mouse down and up over it.</summary>
		public void Click(DataGrid grid, int row, int column)
		{
			// GetCellBounds takes the row first, then the column; the press goes to the cell's
			// centre.
			System.Drawing.Rectangle cell = grid.GetCellBounds(row, column);
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
			// Down then up with the same point, the order a real click gives the grid.
			Raise(grid, "OnMouseDown", e);
			Raise(grid, "OnMouseUp", e);
		}

		/// <summary>
		/// A real drag with the X pointer, as the user makes it: pressed on the node, past the drag
		/// threshold already over the next node, released over the target.
		/// </summary>
		public void Drag(TreeNode node, Control target)
		{
			// The windows side by side, so that neither covers the other's part of the drag
			Host.Location = System.Drawing.Point.Empty;
			// The PrimeCalc form is placed just right of the host, so the pointer's path from tree
			// to grid crosses no other window.
			target.FindForm().Location = new System.Drawing.Point(Host.Width, 0);
			// Lets the moves take effect before screen points are taken from the controls'
			// positions.
			Application.DoEvents();
			System.Drawing.Point from = Tree.PointToScreen(new System.Drawing.Point(node.Bounds.X + 5, node.Bounds.Y + node.Bounds.Height / 2));
			// The second point lies over the node below, so the pointer is past the drag threshold
			// while still in the tree; the dragged node must not be the last visible one.
			System.Drawing.Point next = Tree.PointToScreen(new System.Drawing.Point(node.NextVisibleNode.Bounds.X + 5, node.NextVisibleNode.Bounds.Y + node.Bounds.Height / 2));
			System.Drawing.Point to = target.PointToScreen(new System.Drawing.Point(target.Width / 2, target.Height / 2));
			// An external pointer tool presses on the node, moves to the next node, to the target
			// and a little further so the target sees movement over it, then releases; the sleeps
			// space the steps out.
			System.Diagnostics.Process xdotool = System.Diagnostics.Process.Start("xdotool", string.Format("mousemove {0} {1} mousedown 1 sleep 0.3 mousemove {2} {3} sleep 0.3 mousemove {4} {5} sleep 0.3 mousemove {6} {7} sleep 0.5 mouseup 1 sleep 0.5", from.X, from.Y, next.X, next.Y, to.X, to.Y, to.X + 5, to.Y + 5));
			// Messages are pumped while the tool runs; blocking here would leave the drag's events
			// unhandled until it ended.
			while (!xdotool.HasExited)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			Application.DoEvents();
		}

		/// <summary>Ticks Select on the selection grid's row of the site's series, or clicks another column of it.</summary>
		public void Select(string site, string data, int column = 0)
		{
			// Grid rows follow the DefaultView's sort and filter, not the table's row order, so
			// the row index is looked up in the view.
			DataView view = Data.SelectionDataTable.DefaultView;
			// Exactly one visible row must match both the site and the series name.
			int row = Enumerable.Range(0, view.Count).Single(i => view[i]["Site"].ToString() == site && view[i]["Data"].ToString() == data);
			Click(Field<PrimeCalcDataGrid>("m_objSelectionDataGrid"), row, column);
		}

		public void Calculate()
		{
			// The Calculate button is on the Setup tab, index 1, which is shown first.
			Field<TabControl>("tabPrimeCalc").SelectedIndex = 1;
			Field<Button>("buttonCalculate").PerformClick();
		}

		public static void Raise(object target, string method, EventArgs e)
		{
			// Calls the protected handler that takes exactly this EventArgs type, so the control's
			// own handling runs as if the event came from the system.
			target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(target, new object[] { e });
		}

		/// <summary>
		/// Answers the next modal boxes, in turn, with the buttons named, as the user would click
		/// them.
		/// </summary>
		public static void Answer(params string[] buttons)
		{
			// Must be called before the action that shows the boxes: ShowDialog blocks, and only a
			// timer running on the same message loop can click inside a box.
			Queue<string> queue = new Queue<string>(buttons);
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				// The last visible modal form is taken as the box on top.
				Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
				// Accelerator marks are stripped from the button text; a box without the next
				// named button is left alone and checked again on the next tick.
				Button button = box == null ? null : Controls(box).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == queue.Peek());
				if (button != null)
				{
					queue.Dequeue();
					// Stopped before the last click, so no later tick can Peek an empty queue.
					if (queue.Count == 0)
					{
						timer.Stop();
					}
					button.PerformClick();
				}
			};
			timer.Start();
		}

		static IEnumerable<Control> Controls(Control parent)
		{
			// Depth-first over every descendant, so buttons inside panels of a box are found too.
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in Controls(child))
				{
					yield return grandChild;
				}
			}
		}

		/// <summary>
		/// Save dialogs open in Root: the current directory, and the folder Mono's dialog last saved
		/// in, which it remembers from one test to the next.
		/// </summary>
		public void SaveInRoot()
		{
			Directory.SetCurrentDirectory(Root);
			// When the WinForms assembly has no such type, GetType returns null and only the
			// current directory is set.
			Type config = typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig");
			if (config != null)
			{
				config.GetMethod("SetValue", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { "FileDialog", "LastFolder", Root });
			}
		}

		/// <summary>The readings of a saved series file of the database, by time.</summary>
		public Dictionary<DateTime, double> Saved(string site, string file)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.Load(Path.Combine(Root, "Database", site, file));
			// Each LoggedData element is one reading: the DTG attribute is its time and the inner
			// text its value, both parsed in the current culture; a repeated time makes
			// ToDictionary throw.
			return doc.GetElementsByTagName("LoggedData").Cast<System.Xml.XmlElement>().ToDictionary(e => DateTime.Parse(e.GetAttribute("DTG")), e => double.Parse(e.InnerText));
		}
	}

	/// <summary>
	/// One test for each job of the plug-in, run through the example host.
	/// </summary>
	public class JobTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own Hosted, database and
		/// window.
		/// </summary>
		readonly Hosted h = new Hosted();

		public void Dispose()
		{
			h.Dispose();
		}

		[Fact]
		public void MenuItemOpensTheWindowWithThreeTabs()
		{
			h.Open();

			// Tab indices used by the other tests follow this order: 0 Data Selection, 1 Setup, 2
			// Plant Details.
			Assert.Equal(new[] { "Data Selection", "Setup", "Plant Details" }, h.Field<TabControl>("tabPrimeCalc").TabPages.Cast<TabPage>().Select(p => p.Text));
		}

		[Fact]
		public void ContextItemOnASiteSendsItsSeries()
		{
			h.Send(h.Node("North"));

			Assert.NotNull(h.Window);
			// Sorted, since the order in which the rows arrive is not part of the rule.
			Assert.Equal(new[] { "North/Head", "North/Inflow" }, h.Data.SelectionDataTable.Rows.Cast<DataRow>().Select(r => r["Site"] + "/" + r["Data"]).OrderBy(s => s));
		}

		[Fact]
		public void DraggedTreeNodeAddsItsSeries()
		{
			h.Open();

			// Needs a display and the pointer tool; the drop lands on the selection grid.
			h.Drag(h.Node("North"), h.Field<PrimeCalcDataGrid>("m_objSelectionDataGrid"));

			Assert.Equal(new[] { "North/Head", "North/Inflow" }, h.Data.SelectionDataTable.Rows.Cast<DataRow>().Select(r => r["Site"] + "/" + r["Data"]).OrderBy(s => s));
		}

		[Fact]
		public void AddDatabaseSelectionAddsTheSelectedSeries()
		{
			h.Open();
			// Selecting a tree node adds nothing by itself; the window's menu item takes the
			// host's current selection.
			h.Tree.SelectedNode = h.Node("South", "Inflow");

			h.Menu("menuItemAddDatabaseSelection");

			DataRow row = h.Data.SelectionDataTable.Rows.Cast<DataRow>().Single();
			Assert.Equal("South", row["Site"]);
			// The description joins interval, readings type and series name, as the saved file
			// names do.
			Assert.Equal("1 Hour Measured Inflow", row["FullDescription"]);
		}

		[Fact]
		public void RemoveAndDeselectMenuItems()
		{
			h.Send(h.Node("North"));
			h.Send(h.Node("South"));
			h.Select("North", "Inflow");
			h.Field<TabControl>("tabPrimeCalc").SelectedIndex = 1;
			h.Click(h.Field<PrimeCalcDataGrid>("setupDataGrid"), 0, 1);
			h.Field<TabControl>("tabPrimeCalc").SelectedIndex = 0;
			// Removing an unticked row leaves the setup's inputs; removing a ticked one takes its own
			// input out, whichever row the setup grid has current.
			h.Select("South", "Inflow", 1);
			// Column 1 makes South Inflow the current row without ticking it, so Remove takes an
			// unticked row.
			h.Menu("menuItemRemoveRow");
			Assert.Equal(new[] { "North" }, h.Data.SetupDataTable.Rows.Cast<DataRow>().Select(r => r["Site"]));
			// South's series are sent again, then South Inflow is ticked, joining the setup, and
			// made current for removal.
			h.Send(h.Node("South"));
			h.Select("South", "Inflow");
			h.Select("South", "Inflow", 1);
			h.Menu("menuItemRemoveRow");
			Assert.Equal(new[] { "North" }, h.Data.SetupDataTable.Rows.Cast<DataRow>().Select(r => r["Site"]));
			// The ticked North Inflow narrows the view to series of its kind; with South Inflow
			// gone, North's row is all it lists.
			Assert.Equal(new[] { "North" }, h.Data.SelectionDataTable.DefaultView.Cast<DataRowView>().Select(r => r["Site"]));
			h.Menu("menuItemRemoveUnselected");
			// Only the ticked row is left.
			Assert.Equal(new[] { "Inflow" }, h.Data.SelectionDataTable.Rows.Cast<DataRow>().Select(r => r["Data"]));

			h.Menu("menuItemDeselectAll");
			Assert.False((bool)h.Data.SelectionDataTable.Rows[0]["Select"]);
			// Deselecting every row empties the setup as well.
			Assert.Equal(0, h.Data.SetupDataTable.Rows.Count);

			h.Send(h.Node("South"));
			h.Menu("menuItemRemoveRow");
			// One row from North and two resent from South make three; Remove takes one of them
			// out.
			Assert.Equal(2, h.Data.SelectionDataTable.Rows.Count);

			h.Menu("menuItemRemoveAll");
			Assert.Equal(0, h.Data.SelectionDataTable.Rows.Count);
		}

		[Fact]
		public void TickingSelectSetsUpTheOutputFromIt()
		{
			h.Send(h.Node("North"));
			h.Send(h.Node("South"));

			h.Select("South", "Inflow");

			// The ticked row builds the setup and fills the output from its own site and type.
			Assert.Equal(new[] { "South" }, h.Data.SetupDataTable.Rows.Cast<DataRow>().Select(r => r["Site"]));
			Assert.Equal("South", h.Data.OutputRow["Site"]);
			Assert.Equal("Flow", h.Data.OutputRow["Type"]);
			// A flow in l/s gives a mean in m3/s as the default output units.
			Assert.Equal("m3/s (mean)", h.Data.OutputRow["DataUnits"]);
			// The view now lists only the Inflow series, one per site.
			Assert.Equal(new[] { "Inflow", "Inflow" }, h.Data.SelectionDataTable.DefaultView.Cast<DataRowView>().Select(r => r["Data"]));
		}

		[Fact]
		public void OutputSiteComesFromTheBrowseSelectionAndResets()
		{
			h.Send(h.Node("North", "Inflow"));
			h.Select("North", "Inflow");
			h.Tree.SelectedNode = h.Node("South");

			h.Menu("menuItemSiteDetailsSetDatabaseSelection");
			Assert.Equal("South", h.Data.OutputRow["Site"]);

			h.Data.OutputRow["Gain"] = 3.0;
			// Reset takes the site back from the setup's input and leaves Gain as the user set it.
			h.Menu("menuItemResetSiteDetails");
			Assert.Equal("North", h.Data.OutputRow["Site"]);
			Assert.Equal(3.0, h.Data.OutputRow["Gain"]);
		}

		[Fact]
		public void CalculationSavesTheCalibratedSeries()
		{
			h.Send(h.Node("North"));
			h.Select("North", "Inflow");
			h.Data.SetupDataTable.Rows[0]["Gain"] = 2.0;
			h.Data.OutputRow["Gain"] = 10.0;
			h.Data.OutputRow["Offset"] = 1.0;

			h.Calculate();

			// (10 l/s x 2) = 0.02 m3/s, x 10 + 1 = 1.2 at T0; one more l/s each hour.
			Dictionary<DateTime, double> saved = h.Saved("North", "1 Hour Measured Derived_Flow.log.xml");
			// Six readings in, six out: the output covers the input's whole span.
			Assert.Equal(6, saved.Count);
			Assert.Equal(1.2, saved[Hosted.T0], 9);
			Assert.Equal(1.24, saved[Hosted.T0.AddHours(2)], 9);
			// The host tree gains the new series, so the save went through the host's database.
			Assert.Contains(h.Tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "North").Nodes.Cast<TreeNode>(), n => n.Text == "Derived_Flow");
		}

		[Fact]
		public void HeadLossAnalysisWritesOneLinePerSite()
		{
			h.Send(h.Node("North", "Head"));
			h.Send(h.Node("South", "Head"));
			h.Select("North", "Head");
			// The second Head tick shows a box; OK lets both Heads into the setup.
			Hosted.Answer("OK");
			h.Select("South", "Head");
			Assert.True((bool)h.Data.OutputRow["Select"]);
			foreach (DataRow row in h.Data.SetupDataTable.Rows)
			{
				row["Offset"] = row["Site"].ToString() == "North" ? 5.0 : 7.0;
				row["Distance"] = row["Site"].ToString() == "North" ? 0.0 : 1200.0;
			}
			h.SaveInRoot();

			// The user picks the third time, 02:00, and saves the file
			Timer pick = new Timer { Interval = 100 };
			pick.Tick += delegate
			{
				frmHeadLossAnalysisTimeSelection form = Application.OpenForms.OfType<frmHeadLossAnalysisTimeSelection>().FirstOrDefault(f => f.Visible);
				if (form != null)
				{
					pick.Stop();
					// Index 2 is the third output time, T0 plus two hours for these hourly
					// readings.
					form.Controls.OfType<ComboBox>().Single().SelectedIndex = 2;
					form.Controls.OfType<Button>().Single().PerformClick();
				}
			};
			pick.Start();
			// Both timers poll at once: pick handles the time form, Answer the save dialog.
			Hosted.Answer("Save");
			h.Calculate();
			// and then calculates again, for the first time, and cancels the save
			Hosted.Answer("OK", "Cancel");
			h.Calculate();

			string file = Directory.GetFiles(h.Root, "HeadLoss_North_*.csv").Single();
			// The file name carries the picked time, written as day, month, year, hours, minutes
			// and seconds.
			Assert.Equal("HeadLoss_North_01122026020000.csv", Path.GetFileName(file));
			string[] lines = File.ReadAllLines(file);
			// The first six lines are a header; then the quoted site, Distance, Offset, the
			// reading, and Offset plus reading: 5 + 20 = 25 for North, 7 + 40 = 47 for South.
			Assert.Equal("'North',0,5,20,25", lines[6]);
			Assert.Equal("'South',1200,7,40,47", lines[7]);
		}

		[Fact]
		public void ManualReadingsAreSavedToTheDatabaseAndTheirFile()
		{
			h.Send(h.Node("North", "Inflow"));
			h.Select("North", "Inflow");
			// Save writes the setup under PrimeCalc, the site and a name from readings type and
			// type; the dialog handler, called directly, loads it back.
			h.Menu("menuItemSave");
			h.Call("dlgOpenFile_FileOk", new OpenFileDialog { FileName = Path.Combine(h.Root, "PrimeCalc", "North", "MeasuredFlow.primecalc.xml") });
			PrimeCalcDataGrid setup = h.Field<PrimeCalcDataGrid>("setupDataGrid");
			h.Field<TabControl>("tabPrimeCalc").SelectedIndex = 1;

			// NavigateEventArgs(true) moves the setup grid into the current row's manual readings,
			// false back out; CurrentDataRowID is that row's key.
			h.Call("setupDataGrid_Navigate", setup, new NavigateEventArgs(true));
			DataRow reading = h.Data.ManualReading.NewRow();
			reading["PlantID"] = setup.CurrentDataRowID;
			// The reading at 30 min 42 s is saved at T0 plus 30 min, the start of the one-minute
			// slot it falls in.
			reading["DateTime"] = Hosted.T0.AddMinutes(30).AddSeconds(42);
			reading["Reading"] = 12.5;
			h.Data.ManualReading.Rows.Add(reading);
			// Leaving the readings asks whether to save them; Yes saves them to the database.
			Hosted.Answer("Yes");
			h.Call("setupDataGrid_Navigate", setup, new NavigateEventArgs(false));

			Assert.Equal(12.5, h.Saved("North", "1 Minute Cumulative Total Manual Flow Readings.log.xml")[Hosted.T0.AddMinutes(30)]);
			ArrayList found;
			// The host's browse window finds the series by site and name and returns it as the
			// second item of ArgOut.
			h.Host.ExecuteReturn(new DalleRex.PlugIn.PlugCmd(null, "BrowseWindow", "findpwobject", new ArrayList { "North", "Manual Flow Readings" }), out found);
			DateTime time = Hosted.T0.AddMinutes(30);
			Assert.Equal(12.5, ((LoggingFunction)((ArrayList)((DalleRex.PlugIn.PlugCmd)found[0]).ArgOut)[1]).GetReading(ref time));
			h.Call("setupDataGrid_Navigate", setup, new NavigateEventArgs(true));
			// Going in again loads exactly one reading, not a second copy.
			Assert.Equal(12.5, h.Data.ManualReading.Rows.Cast<DataRow>().Single()["Reading"]);
		}

		[Fact]
		public void SavedSetupOpensAgainAndOtherFilesAreRefused()
		{
			h.Send(h.Node("South"));
			h.Select("South", "Inflow");
			h.Data.OutputRow["Gain"] = 4.0;
			h.Menu("menuItemSave");
			h.Menu("menuItemRemoveAll");

			// After removing everything, opening the saved file restores the setup, the output row
			// and both South series in the selection.
			h.Call("dlgOpenFile_FileOk", new OpenFileDialog { FileName = Path.Combine(h.Root, "PrimeCalc", "South", "MeasuredFlow.primecalc.xml") });
			Assert.Equal(new[] { "Inflow" }, h.Data.SetupDataTable.Rows.Cast<DataRow>().Select(r => r["Data"]));
			Assert.Equal(4.0, h.Data.OutputRow["Gain"]);
			Assert.Equal(2, h.Data.SelectionDataTable.Rows.Count);

			// A file that is not a saved setup brings up the Invalid File box, which Dispose
			// closes.
			h.Call("dlgOpenFile_FileOk", new OpenFileDialog { FileName = Path.Combine(h.Root, "Other.xml") });
			Assert.Contains(Application.OpenForms.Cast<Form>(), f => f.Text == "Invalid File");
		}

		[Fact]
		public void PlantDetailsAreKeptWhenTheWindowCloses()
		{
			h.Open();
			h.Field<TabControl>("tabPrimeCalc").SelectedIndex = 2;
			DataGridTableStyle levelStyle = h.Field<PrimePlantDataGrid>("m_objReservoirLevelDataGrid").TableStyles[PrimeCalcModule.PrimePlantDataSet.ReservoirLevel.TableName];
			// The Shape column offers the three surface-area shapes.
			Assert.Equal(new[] { "Rectangular", "Circular", "User_Defined" }, ((ComboBoxColumn)levelStyle.GridColumnStyles["Shape"]).ComboBox.Items.Cast<string>());
			h.Menu("menuItemNewReservoirSite");
			PrimePlantDataSet plant = PrimeCalcModule.PrimePlantDataSet;
			DataRow tank = plant.ReservoirTank.Rows.Cast<DataRow>().Single();
			tank["Volume"] = 600.0;
			tank["Depth"] = 3.0;
			plant.ReservoirTank.AcceptChanges();
			h.Menu("menuItemAddLevel");
			// 600 m3 over 3 m gives 200 m2, the area the first level takes from its tank.
			Assert.Equal(200.0, plant.ReservoirLevel.Rows.Cast<DataRow>().Single()["SurfaceArea"]);

			h.Window.Close();
			h.Open();
			h.Field<TabControl>("tabPrimeCalc").SelectedIndex = 2;

			PrimePlantDataSet reopened = PrimeCalcModule.PrimePlantDataSet;
			// Reopening builds a new plant data set, yet its rows match, so closing the window
			// kept the plant details.
			Assert.NotSame(plant, reopened);
			Assert.Equal("ReservoirSite1", reopened.Plant.Rows.Cast<DataRow>().Single()["Name"]);
			Assert.Equal(600.0, reopened.ReservoirTank.Rows.Cast<DataRow>().Single()["Volume"]);
			Assert.Equal(200.0, reopened.ReservoirLevel.Rows.Cast<DataRow>().Single()["SurfaceArea"]);
		}
	}
}
