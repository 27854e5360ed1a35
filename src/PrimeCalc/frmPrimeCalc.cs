/*
 * Runs the PrimeCalc plug-in window, a three-tab form with three jobs. It gathers logged data
 * series into a selection table, lets the user set up and run a calculation over them, and edits
 * reservoir sites, tanks and levels. The selection, setup and output grids are bound to tables of
 * the shared PrimeCalcModule.PrimeCalcDataSet. The plant grids are bound to a PrimePlantDataSet
 * that Load creates and fills from PrimePlant.xml, and that the Closing handler writes back. All
 * talk with the host goes through PlugCmd objects sent via the source plug-in's Host, both to
 * query the browse window and to save logged data. SetDataGridComboBoxes rebuilds the output
 * grids' lists from the output row, and the combo box handlers it attaches rewrite that row's
 * units and interval choices in turn.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Valmebex.Utilities;
using DalleRex.PlugIn;
using DalleRex.CommonLib;
using DalleRex.CommonData;
using DalleRex.DataBaseLibrary;
using DalleRex.PrimePlant;

namespace DalleRex.PrimeCalc
{
	/// <summary>
	/// Summary description for PrimeCalc.
	/// </summary>
	public class frmPrimeCalc : System.Windows.Forms.Form, IPlugInForm
	{
		#region Instance Variables

		/// <summary>
		/// Holds three pages in this order: data selection, setup and plant details.
		/// tabPrimeCalc_SelectedIndexChanged relays out the grids when the first or second page is
		/// chosen.
		/// </summary>
		private System.Windows.Forms.TabControl tabPrimeCalc;
		private System.Windows.Forms.TabPage tabPageSetup;
		private System.Windows.Forms.TabPage tabPagePlantDetails;
		/// <summary>
		/// Shows OutputDataTable through the "OutputData" table style. Its Type, ReadingsType and
		/// DataInterval columns are combo box columns whose lists SetDataGridComboBoxes and
		/// PopulateDataIntervalComboBox fill.
		/// </summary>
		private PrimeCalcDataGrid m_objOutputDataGrid;
		/// <summary>
		/// Created in Load with this form's GetLoggedData and SaveLoggedData as delegates.
		/// buttonCalculate_Click calls its Calculate, so that button must not be usable before Load
		/// has run.
		/// </summary>
		private PrimeCalcModule m_objPrimeCalcModule;
		/// <summary>
		/// Created in Load and also stored in the static PrimeCalcModule.PrimePlantDataSet, so both
		/// references name the same object. It is null until Load has run, and the Closing handler
		/// saves it.
		/// </summary>
		private PrimePlantDataSet m_objPrimePlantDataSet;
		/// <summary>
		/// The site, tank and level grids form a master-detail chain: a change in one grid's
		/// PrimaryKey text box filters the next table's default view.
		/// </summary>
		private DalleRex.PrimePlant.PrimePlantDataGrid m_objReservoirSiteDataGrid;
		private DalleRex.PrimePlant.PrimePlantDataGrid m_objReservoirTankDataGrid;
		private DalleRex.PrimePlant.PrimePlantDataGrid m_objReservoirLevelDataGrid;
		/// <summary>
		/// Shape preview added to the plant page in Load; its Shape is taken from the current level
		/// row.
		/// </summary>
		private ReservoirProfile m_objProfile;
		/// <summary>
		/// Second view of OutputDataTable using the "OutputSettings" style. It carries the
		/// DataUnits, DataStart, DataFinish, Function and Gain columns that the handlers below look
		/// up by name.
		/// </summary>
		private PrimeCalcDataGrid m_objOutputDateTimeDataGrid;
		/// <summary>
		/// Bound to SetupDataTable in Load. Its Navigate event switches between the setup rows and
		/// the manual readings of the current site.
		/// </summary>
		private PrimeCalcDataGrid setupDataGrid;
		private System.Windows.Forms.ContextMenu contextMenuReservoirSite;
		private System.Windows.Forms.MenuItem menuItemNewReservoirSite;
		private System.Windows.Forms.MenuItem menuItemDeleteReservoirSite;
		private System.Windows.Forms.ContextMenu contextMenuDataSelection;
		private System.Windows.Forms.MenuItem menuItemAddDatabaseSelection;
		private System.Windows.Forms.MenuItem menuItemRemove;

		/// <summary>
		/// Bound to SelectionDataTable. Its DataTypeSelected and DataSelected events drive the
		/// rebuild of the output grids.
		/// </summary>
		private PrimeCalcDataGrid m_objSelectionDataGrid;
		private System.Windows.Forms.TabPage tabPageDataSelection;
		
		private System.Windows.Forms.MenuItem menuItemRemoveRow;
		private System.Windows.Forms.MenuItem menuItemRemoveUnselected;
		private System.Windows.Forms.MenuItem menuItemRemoveAll;
		private System.Windows.Forms.ContextMenu contextMenuOutputDataGrid;
		private System.Windows.Forms.MenuItem menuItemSiteDetails;
		private System.Windows.Forms.MenuItem menuItemSiteDetailsSetDatabaseSelection;
		private System.Windows.Forms.MenuItem menuItemDeselectAll;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.Button buttonCalculate;
		private System.Windows.Forms.ContextMenu contextMenuSetupDataGrid;
		private System.Windows.Forms.MenuItem menuItemReservoirSiteDetails;
		private System.Windows.Forms.MenuItem menuItemClearReservoirSiteDetails;
		private System.Windows.Forms.MenuItem menuItemSetReservoirSiteDetails;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.MenuItem menuItemResetSiteDetails;
		private System.Windows.Forms.MenuItem menuItemResetOutputData;
		private System.Windows.Forms.ContextMenu contextMenuReservoirTank;
		private System.Windows.Forms.MenuItem menuItemAddLevel;
		private System.Windows.Forms.MenuItem menuItemRemoveLevel;
		private System.Windows.Forms.MenuItem menuItemRemoveSelectedLevel;
		private System.Windows.Forms.MenuItem menuItemRemoveAllLevels;
		private System.Windows.Forms.ContextMenu contextMenuReservoirLevel;
		private System.Windows.Forms.MenuItem menuItemRemoveSelectedTank;
		private System.Windows.Forms.MenuItem menuItemRemoveAllTanks;
		private System.Windows.Forms.MenuItem menuItemAddTank;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Plug-in passed to the constructor; every host command is built with it as the source.
		/// </summary>
		private IPlugBI m_objSourcePlugIn;
		/// <summary>
		/// Shared by all instances; supplies the localised captions and messages from the
		/// PrimeCalc.Language resources of this assembly.
		/// </summary>
		private static ResourceManagerEx resourceManager =
			new ResourceManagerEx("PrimeCalc.Language",
			System.Reflection.Assembly.GetExecutingAssembly());

		#endregion // Instance Variables

		#region Class Constructor

		/// <summary>
		/// Stores the source plug-in and builds the controls. Calculate starts disabled;
		/// CheckCalculateEnabledStatus turns it on once setup rows exist. No data is bound here;
		/// Load does that.
		/// </summary>
		public frmPrimeCalc(IPlugBI a_objSourcePlugIn)
		{

			// Set before InitializeComponent so that the resource lookups made there use the UI
			// culture matching the user's regional settings.
			Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;
			m_objSourcePlugIn = a_objSourcePlugIn;
			InitializeComponent();
			buttonCalculate.Enabled = false;
			// Assign the drag and drop events for PWObjects to the form and all of its controls;
			// the designer gave the tab control and the selection grid them already, so those are
			// taken off first and each control runs them once.
			this.tabPrimeCalc.DragDrop -= new System.Windows.Forms.DragEventHandler(m_objSelectionDataGrid_DragDrop);
			this.tabPrimeCalc.DragEnter -= new System.Windows.Forms.DragEventHandler(m_objSelectionDataGrid_DragEnter);
			this.m_objSelectionDataGrid.DragDrop -= new System.Windows.Forms.DragEventHandler(m_objSelectionDataGrid_DragDrop);
			this.m_objSelectionDataGrid.DragEnter -= new System.Windows.Forms.DragEventHandler(m_objSelectionDataGrid_DragEnter);
			FormUtilities.RecursiveEventAssign(this, "DragDrop", new System.Windows.Forms.DragEventHandler(m_objSelectionDataGrid_DragDrop));
			FormUtilities.RecursiveEventAssign(this, "DragEnter", new System.Windows.Forms.DragEventHandler(m_objSelectionDataGrid_DragEnter));
			// WinForms raises DragEnter and DragDrop on a control only when its AllowDrop is true,
			// so the flag is set on every control that received the handlers.
			FormUtilities.RecursivePropertyAssign(this, "AllowDrop", true);
		}
		#endregion // Class Constructor

		#region Dispose

		/// <summary>
		/// The designer container owns the image list and is disposed here; child controls are
		/// disposed by the base Form.
		/// </summary>
		protected override void Dispose( bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion // Dispose

		#region Windows Forms Designer Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPrimeCalc));
			this.tabPrimeCalc = new System.Windows.Forms.TabControl();
			this.tabPageDataSelection = new System.Windows.Forms.TabPage();
			this.m_objSelectionDataGrid = new DalleRex.PrimeCalc.PrimeCalcDataGrid();
			this.contextMenuDataSelection = new System.Windows.Forms.ContextMenu();
			this.menuItemAddDatabaseSelection = new System.Windows.Forms.MenuItem();
			this.menuItemRemove = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveRow = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveUnselected = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAll = new System.Windows.Forms.MenuItem();
			this.menuItemDeselectAll = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.tabPageSetup = new System.Windows.Forms.TabPage();
			this.m_objOutputDataGrid = new DalleRex.PrimeCalc.PrimeCalcDataGrid();
			this.contextMenuOutputDataGrid = new System.Windows.Forms.ContextMenu();
			this.menuItemResetOutputData = new System.Windows.Forms.MenuItem();
			this.menuItemSiteDetails = new System.Windows.Forms.MenuItem();
			this.menuItemResetSiteDetails = new System.Windows.Forms.MenuItem();
			this.menuItemSiteDetailsSetDatabaseSelection = new System.Windows.Forms.MenuItem();
			this.m_objOutputDateTimeDataGrid = new DalleRex.PrimeCalc.PrimeCalcDataGrid();
			this.setupDataGrid = new DalleRex.PrimeCalc.PrimeCalcDataGrid();
			this.buttonCalculate = new System.Windows.Forms.Button();
			this.tabPagePlantDetails = new System.Windows.Forms.TabPage();
			this.m_objReservoirLevelDataGrid = new DalleRex.PrimePlant.PrimePlantDataGrid();
			this.m_objReservoirTankDataGrid = new DalleRex.PrimePlant.PrimePlantDataGrid();
			this.contextMenuReservoirTank = new System.Windows.Forms.ContextMenu();
			this.menuItemAddLevel = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveLevel = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveSelectedLevel = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllLevels = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveSelectedTank = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAllTanks = new System.Windows.Forms.MenuItem();
			this.m_objReservoirSiteDataGrid = new DalleRex.PrimePlant.PrimePlantDataGrid();
			this.contextMenuReservoirSite = new System.Windows.Forms.ContextMenu();
			this.menuItemNewReservoirSite = new System.Windows.Forms.MenuItem();
			this.menuItemDeleteReservoirSite = new System.Windows.Forms.MenuItem();
			this.menuItemAddTank = new System.Windows.Forms.MenuItem();
			this.menuItemReservoirSiteDetails = new System.Windows.Forms.MenuItem();
			this.menuItemClearReservoirSiteDetails = new System.Windows.Forms.MenuItem();
			this.menuItemSetReservoirSiteDetails = new System.Windows.Forms.MenuItem();
			this.contextMenuSetupDataGrid = new System.Windows.Forms.ContextMenu();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuReservoirLevel = new System.Windows.Forms.ContextMenu();
			this.tabPrimeCalc.SuspendLayout();
			this.tabPageDataSelection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_objSelectionDataGrid)).BeginInit();
			this.tabPageSetup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_objOutputDataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_objOutputDateTimeDataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.setupDataGrid)).BeginInit();
			this.tabPagePlantDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_objReservoirLevelDataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_objReservoirTankDataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_objReservoirSiteDataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// tabPrimeCalc
			// 
			this.tabPrimeCalc.AccessibleDescription = resources.GetString("tabPrimeCalc.AccessibleDescription");
			this.tabPrimeCalc.AccessibleName = resources.GetString("tabPrimeCalc.AccessibleName");
			this.tabPrimeCalc.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabPrimeCalc.Alignment")));
			this.tabPrimeCalc.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPrimeCalc.Anchor")));
			this.tabPrimeCalc.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabPrimeCalc.Appearance")));
			this.tabPrimeCalc.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPrimeCalc.BackgroundImage")));
			this.tabPrimeCalc.Controls.Add(this.tabPageDataSelection);
			this.tabPrimeCalc.Controls.Add(this.tabPageSetup);
			this.tabPrimeCalc.Controls.Add(this.tabPagePlantDetails);
			this.tabPrimeCalc.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPrimeCalc.Dock")));
			this.tabPrimeCalc.Enabled = ((bool)(resources.GetObject("tabPrimeCalc.Enabled")));
			this.tabPrimeCalc.Font = ((System.Drawing.Font)(resources.GetObject("tabPrimeCalc.Font")));
			this.tabPrimeCalc.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPrimeCalc.ImeMode")));
			this.tabPrimeCalc.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabPrimeCalc.ItemSize")));
			this.tabPrimeCalc.Location = ((System.Drawing.Point)(resources.GetObject("tabPrimeCalc.Location")));
			this.tabPrimeCalc.Name = "tabPrimeCalc";
			this.tabPrimeCalc.Padding = ((System.Drawing.Point)(resources.GetObject("tabPrimeCalc.Padding")));
			this.tabPrimeCalc.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPrimeCalc.RightToLeft")));
			this.tabPrimeCalc.SelectedIndex = 0;
			this.tabPrimeCalc.ShowToolTips = ((bool)(resources.GetObject("tabPrimeCalc.ShowToolTips")));
			this.tabPrimeCalc.Size = ((System.Drawing.Size)(resources.GetObject("tabPrimeCalc.Size")));
			this.tabPrimeCalc.TabIndex = ((int)(resources.GetObject("tabPrimeCalc.TabIndex")));
			this.tabPrimeCalc.Text = resources.GetString("tabPrimeCalc.Text");
			this.tabPrimeCalc.Visible = ((bool)(resources.GetObject("tabPrimeCalc.Visible")));
			this.tabPrimeCalc.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_objSelectionDataGrid_DragEnter);
			this.tabPrimeCalc.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_objSelectionDataGrid_DragDrop);
			this.tabPrimeCalc.SelectedIndexChanged += new System.EventHandler(this.tabPrimeCalc_SelectedIndexChanged);
			// 
			// tabPageDataSelection
			// 
			this.tabPageDataSelection.AccessibleDescription = resources.GetString("tabPageDataSelection.AccessibleDescription");
			this.tabPageDataSelection.AccessibleName = resources.GetString("tabPageDataSelection.AccessibleName");
			this.tabPageDataSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageDataSelection.Anchor")));
			this.tabPageDataSelection.AutoScroll = ((bool)(resources.GetObject("tabPageDataSelection.AutoScroll")));
			this.tabPageDataSelection.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageDataSelection.AutoScrollMargin")));
			this.tabPageDataSelection.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageDataSelection.AutoScrollMinSize")));
			this.tabPageDataSelection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageDataSelection.BackgroundImage")));
			this.tabPageDataSelection.Controls.Add(this.m_objSelectionDataGrid);
			this.tabPageDataSelection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageDataSelection.Dock")));
			this.tabPageDataSelection.Enabled = ((bool)(resources.GetObject("tabPageDataSelection.Enabled")));
			this.tabPageDataSelection.Font = ((System.Drawing.Font)(resources.GetObject("tabPageDataSelection.Font")));
			this.tabPageDataSelection.ImageIndex = ((int)(resources.GetObject("tabPageDataSelection.ImageIndex")));
			this.tabPageDataSelection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageDataSelection.ImeMode")));
			this.tabPageDataSelection.Location = ((System.Drawing.Point)(resources.GetObject("tabPageDataSelection.Location")));
			this.tabPageDataSelection.Name = "tabPageDataSelection";
			this.tabPageDataSelection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageDataSelection.RightToLeft")));
			this.tabPageDataSelection.Size = ((System.Drawing.Size)(resources.GetObject("tabPageDataSelection.Size")));
			this.tabPageDataSelection.TabIndex = ((int)(resources.GetObject("tabPageDataSelection.TabIndex")));
			this.tabPageDataSelection.Text = resources.GetString("tabPageDataSelection.Text");
			this.tabPageDataSelection.ToolTipText = resources.GetString("tabPageDataSelection.ToolTipText");
			this.tabPageDataSelection.Visible = ((bool)(resources.GetObject("tabPageDataSelection.Visible")));
			// 
			// m_objSelectionDataGrid
			// 
			this.m_objSelectionDataGrid.AccessibleDescription = resources.GetString("m_objSelectionDataGrid.AccessibleDescription");
			this.m_objSelectionDataGrid.AccessibleName = resources.GetString("m_objSelectionDataGrid.AccessibleName");
			this.m_objSelectionDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_objSelectionDataGrid.Anchor")));
			this.m_objSelectionDataGrid.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.m_objSelectionDataGrid.BackgroundColor = System.Drawing.SystemColors.Control;
			this.m_objSelectionDataGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_objSelectionDataGrid.BackgroundImage")));
			this.m_objSelectionDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_objSelectionDataGrid.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.m_objSelectionDataGrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("m_objSelectionDataGrid.CaptionFont")));
			this.m_objSelectionDataGrid.CaptionForeColor = System.Drawing.SystemColors.WindowText;
			this.m_objSelectionDataGrid.CaptionText = resources.GetString("m_objSelectionDataGrid.CaptionText");
			this.m_objSelectionDataGrid.ContextMenu = this.contextMenuDataSelection;
			this.m_objSelectionDataGrid.DataMember = "";
			this.m_objSelectionDataGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_objSelectionDataGrid.Dock")));
			this.m_objSelectionDataGrid.Enabled = ((bool)(resources.GetObject("m_objSelectionDataGrid.Enabled")));
			this.m_objSelectionDataGrid.Font = ((System.Drawing.Font)(resources.GetObject("m_objSelectionDataGrid.Font")));
			this.m_objSelectionDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_objSelectionDataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_objSelectionDataGrid.ImeMode")));
			this.m_objSelectionDataGrid.Location = ((System.Drawing.Point)(resources.GetObject("m_objSelectionDataGrid.Location")));
			this.m_objSelectionDataGrid.Name = "m_objSelectionDataGrid";
			this.m_objSelectionDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_objSelectionDataGrid.RightToLeft")));
			this.m_objSelectionDataGrid.SelectedTableStyle = "";
			this.m_objSelectionDataGrid.Size = ((System.Drawing.Size)(resources.GetObject("m_objSelectionDataGrid.Size")));
			this.m_objSelectionDataGrid.TabIndex = ((int)(resources.GetObject("m_objSelectionDataGrid.TabIndex")));
			this.m_objSelectionDataGrid.Visible = ((bool)(resources.GetObject("m_objSelectionDataGrid.Visible")));
			this.m_objSelectionDataGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_objSelectionDataGrid_DragDrop);
			this.m_objSelectionDataGrid.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_objSelectionDataGrid_DragEnter);
			// 
			// contextMenuDataSelection
			// 
			this.contextMenuDataSelection.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.menuItemAddDatabaseSelection,
																									  this.menuItemRemove,
																									  this.menuItemDeselectAll,
																									  this.menuItemOpen,
																									  this.menuItemSave});
			this.contextMenuDataSelection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuDataSelection.RightToLeft")));
			this.contextMenuDataSelection.Popup += new System.EventHandler(this.contextMenuDataSelection_Popup);
			// 
			// menuItemAddDatabaseSelection
			// 
			this.menuItemAddDatabaseSelection.Enabled = ((bool)(resources.GetObject("menuItemAddDatabaseSelection.Enabled")));
			this.menuItemAddDatabaseSelection.Index = 0;
			this.menuItemAddDatabaseSelection.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemAddDatabaseSelection.Shortcut")));
			this.menuItemAddDatabaseSelection.ShowShortcut = ((bool)(resources.GetObject("menuItemAddDatabaseSelection.ShowShortcut")));
			this.menuItemAddDatabaseSelection.Text = resources.GetString("menuItemAddDatabaseSelection.Text");
			this.menuItemAddDatabaseSelection.Visible = ((bool)(resources.GetObject("menuItemAddDatabaseSelection.Visible")));
			this.menuItemAddDatabaseSelection.Click += new System.EventHandler(this.menuItemAddDatabaseSelection_Click);
			// 
			// menuItemRemove
			// 
			this.menuItemRemove.Enabled = ((bool)(resources.GetObject("menuItemRemove.Enabled")));
			this.menuItemRemove.Index = 1;
			this.menuItemRemove.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemRemoveRow,
																							this.menuItemRemoveUnselected,
																							this.menuItemRemoveAll});
			this.menuItemRemove.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemove.Shortcut")));
			this.menuItemRemove.ShowShortcut = ((bool)(resources.GetObject("menuItemRemove.ShowShortcut")));
			this.menuItemRemove.Text = resources.GetString("menuItemRemove.Text");
			this.menuItemRemove.Visible = ((bool)(resources.GetObject("menuItemRemove.Visible")));
			// 
			// menuItemRemoveRow
			// 
			this.menuItemRemoveRow.Enabled = ((bool)(resources.GetObject("menuItemRemoveRow.Enabled")));
			this.menuItemRemoveRow.Index = 0;
			this.menuItemRemoveRow.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemoveRow.Shortcut")));
			this.menuItemRemoveRow.ShowShortcut = ((bool)(resources.GetObject("menuItemRemoveRow.ShowShortcut")));
			this.menuItemRemoveRow.Text = resources.GetString("menuItemRemoveRow.Text");
			this.menuItemRemoveRow.Visible = ((bool)(resources.GetObject("menuItemRemoveRow.Visible")));
			this.menuItemRemoveRow.Click += new System.EventHandler(this.menuItemRemoveRow_Click);
			// 
			// menuItemRemoveUnselected
			// 
			this.menuItemRemoveUnselected.Enabled = ((bool)(resources.GetObject("menuItemRemoveUnselected.Enabled")));
			this.menuItemRemoveUnselected.Index = 1;
			this.menuItemRemoveUnselected.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemoveUnselected.Shortcut")));
			this.menuItemRemoveUnselected.ShowShortcut = ((bool)(resources.GetObject("menuItemRemoveUnselected.ShowShortcut")));
			this.menuItemRemoveUnselected.Text = resources.GetString("menuItemRemoveUnselected.Text");
			this.menuItemRemoveUnselected.Visible = ((bool)(resources.GetObject("menuItemRemoveUnselected.Visible")));
			this.menuItemRemoveUnselected.Click += new System.EventHandler(this.menuItemRemoveUnselected_Click);
			// 
			// menuItemRemoveAll
			// 
			this.menuItemRemoveAll.Enabled = ((bool)(resources.GetObject("menuItemRemoveAll.Enabled")));
			this.menuItemRemoveAll.Index = 2;
			this.menuItemRemoveAll.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemoveAll.Shortcut")));
			this.menuItemRemoveAll.ShowShortcut = ((bool)(resources.GetObject("menuItemRemoveAll.ShowShortcut")));
			this.menuItemRemoveAll.Text = resources.GetString("menuItemRemoveAll.Text");
			this.menuItemRemoveAll.Visible = ((bool)(resources.GetObject("menuItemRemoveAll.Visible")));
			this.menuItemRemoveAll.Click += new System.EventHandler(this.menuItemRemoveAll_Click);
			// 
			// menuItemDeselectAll
			// 
			this.menuItemDeselectAll.Enabled = ((bool)(resources.GetObject("menuItemDeselectAll.Enabled")));
			this.menuItemDeselectAll.Index = 2;
			this.menuItemDeselectAll.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemDeselectAll.Shortcut")));
			this.menuItemDeselectAll.ShowShortcut = ((bool)(resources.GetObject("menuItemDeselectAll.ShowShortcut")));
			this.menuItemDeselectAll.Text = resources.GetString("menuItemDeselectAll.Text");
			this.menuItemDeselectAll.Visible = ((bool)(resources.GetObject("menuItemDeselectAll.Visible")));
			this.menuItemDeselectAll.Click += new System.EventHandler(this.menuItemDeselectAll_Click);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Enabled = ((bool)(resources.GetObject("menuItemOpen.Enabled")));
			this.menuItemOpen.Index = 3;
			this.menuItemOpen.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemOpen.Shortcut")));
			this.menuItemOpen.ShowShortcut = ((bool)(resources.GetObject("menuItemOpen.ShowShortcut")));
			this.menuItemOpen.Text = resources.GetString("menuItemOpen.Text");
			this.menuItemOpen.Visible = ((bool)(resources.GetObject("menuItemOpen.Visible")));
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Enabled = ((bool)(resources.GetObject("menuItemSave.Enabled")));
			this.menuItemSave.Index = 4;
			this.menuItemSave.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemSave.Shortcut")));
			this.menuItemSave.ShowShortcut = ((bool)(resources.GetObject("menuItemSave.ShowShortcut")));
			this.menuItemSave.Text = resources.GetString("menuItemSave.Text");
			this.menuItemSave.Visible = ((bool)(resources.GetObject("menuItemSave.Visible")));
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// tabPageSetup
			// 
			this.tabPageSetup.AccessibleDescription = resources.GetString("tabPageSetup.AccessibleDescription");
			this.tabPageSetup.AccessibleName = resources.GetString("tabPageSetup.AccessibleName");
			this.tabPageSetup.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageSetup.Anchor")));
			this.tabPageSetup.AutoScroll = ((bool)(resources.GetObject("tabPageSetup.AutoScroll")));
			this.tabPageSetup.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageSetup.AutoScrollMargin")));
			this.tabPageSetup.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageSetup.AutoScrollMinSize")));
			this.tabPageSetup.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageSetup.BackgroundImage")));
			this.tabPageSetup.Controls.Add(this.m_objOutputDataGrid);
			this.tabPageSetup.Controls.Add(this.m_objOutputDateTimeDataGrid);
			this.tabPageSetup.Controls.Add(this.setupDataGrid);
			this.tabPageSetup.Controls.Add(this.buttonCalculate);
			this.tabPageSetup.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageSetup.Dock")));
			this.tabPageSetup.Enabled = ((bool)(resources.GetObject("tabPageSetup.Enabled")));
			this.tabPageSetup.Font = ((System.Drawing.Font)(resources.GetObject("tabPageSetup.Font")));
			this.tabPageSetup.ImageIndex = ((int)(resources.GetObject("tabPageSetup.ImageIndex")));
			this.tabPageSetup.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageSetup.ImeMode")));
			this.tabPageSetup.Location = ((System.Drawing.Point)(resources.GetObject("tabPageSetup.Location")));
			this.tabPageSetup.Name = "tabPageSetup";
			this.tabPageSetup.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageSetup.RightToLeft")));
			this.tabPageSetup.Size = ((System.Drawing.Size)(resources.GetObject("tabPageSetup.Size")));
			this.tabPageSetup.TabIndex = ((int)(resources.GetObject("tabPageSetup.TabIndex")));
			this.tabPageSetup.Text = resources.GetString("tabPageSetup.Text");
			this.tabPageSetup.ToolTipText = resources.GetString("tabPageSetup.ToolTipText");
			this.tabPageSetup.Visible = ((bool)(resources.GetObject("tabPageSetup.Visible")));
			// 
			// m_objOutputDataGrid
			// 
			this.m_objOutputDataGrid.AccessibleDescription = resources.GetString("m_objOutputDataGrid.AccessibleDescription");
			this.m_objOutputDataGrid.AccessibleName = resources.GetString("m_objOutputDataGrid.AccessibleName");
			this.m_objOutputDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_objOutputDataGrid.Anchor")));
			this.m_objOutputDataGrid.BackgroundColor = System.Drawing.SystemColors.Control;
			this.m_objOutputDataGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_objOutputDataGrid.BackgroundImage")));
			this.m_objOutputDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_objOutputDataGrid.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.m_objOutputDataGrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("m_objOutputDataGrid.CaptionFont")));
			this.m_objOutputDataGrid.CaptionForeColor = System.Drawing.SystemColors.WindowText;
			this.m_objOutputDataGrid.CaptionText = resources.GetString("m_objOutputDataGrid.CaptionText");
			this.m_objOutputDataGrid.ContextMenu = this.contextMenuOutputDataGrid;
			this.m_objOutputDataGrid.DataMember = "";
			this.m_objOutputDataGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_objOutputDataGrid.Dock")));
			this.m_objOutputDataGrid.Enabled = ((bool)(resources.GetObject("m_objOutputDataGrid.Enabled")));
			this.m_objOutputDataGrid.Font = ((System.Drawing.Font)(resources.GetObject("m_objOutputDataGrid.Font")));
			this.m_objOutputDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_objOutputDataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_objOutputDataGrid.ImeMode")));
			this.m_objOutputDataGrid.Location = ((System.Drawing.Point)(resources.GetObject("m_objOutputDataGrid.Location")));
			this.m_objOutputDataGrid.Name = "m_objOutputDataGrid";
			this.m_objOutputDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_objOutputDataGrid.RightToLeft")));
			this.m_objOutputDataGrid.SelectedTableStyle = "";
			this.m_objOutputDataGrid.Size = ((System.Drawing.Size)(resources.GetObject("m_objOutputDataGrid.Size")));
			this.m_objOutputDataGrid.TabIndex = ((int)(resources.GetObject("m_objOutputDataGrid.TabIndex")));
			this.m_objOutputDataGrid.Visible = ((bool)(resources.GetObject("m_objOutputDataGrid.Visible")));
			// 
			// contextMenuOutputDataGrid
			// 
			this.contextMenuOutputDataGrid.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									   this.menuItemResetOutputData,
																									   this.menuItemSiteDetails});
			this.contextMenuOutputDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuOutputDataGrid.RightToLeft")));
			// 
			// menuItemResetOutputData
			// 
			this.menuItemResetOutputData.Enabled = ((bool)(resources.GetObject("menuItemResetOutputData.Enabled")));
			this.menuItemResetOutputData.Index = 0;
			this.menuItemResetOutputData.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemResetOutputData.Shortcut")));
			this.menuItemResetOutputData.ShowShortcut = ((bool)(resources.GetObject("menuItemResetOutputData.ShowShortcut")));
			this.menuItemResetOutputData.Text = resources.GetString("menuItemResetOutputData.Text");
			this.menuItemResetOutputData.Visible = ((bool)(resources.GetObject("menuItemResetOutputData.Visible")));
			this.menuItemResetOutputData.Click += new System.EventHandler(this.menuItemResetOutputData_Click);
			// 
			// menuItemSiteDetails
			// 
			this.menuItemSiteDetails.Enabled = ((bool)(resources.GetObject("menuItemSiteDetails.Enabled")));
			this.menuItemSiteDetails.Index = 1;
			this.menuItemSiteDetails.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemResetSiteDetails,
																								 this.menuItemSiteDetailsSetDatabaseSelection});
			this.menuItemSiteDetails.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemSiteDetails.Shortcut")));
			this.menuItemSiteDetails.ShowShortcut = ((bool)(resources.GetObject("menuItemSiteDetails.ShowShortcut")));
			this.menuItemSiteDetails.Text = resources.GetString("menuItemSiteDetails.Text");
			this.menuItemSiteDetails.Visible = ((bool)(resources.GetObject("menuItemSiteDetails.Visible")));
			// 
			// menuItemResetSiteDetails
			// 
			this.menuItemResetSiteDetails.Enabled = ((bool)(resources.GetObject("menuItemResetSiteDetails.Enabled")));
			this.menuItemResetSiteDetails.Index = 0;
			this.menuItemResetSiteDetails.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemResetSiteDetails.Shortcut")));
			this.menuItemResetSiteDetails.ShowShortcut = ((bool)(resources.GetObject("menuItemResetSiteDetails.ShowShortcut")));
			this.menuItemResetSiteDetails.Text = resources.GetString("menuItemResetSiteDetails.Text");
			this.menuItemResetSiteDetails.Visible = ((bool)(resources.GetObject("menuItemResetSiteDetails.Visible")));
			this.menuItemResetSiteDetails.Click += new System.EventHandler(this.menuItemResetSiteDetails_Click);
			// 
			// menuItemSiteDetailsSetDatabaseSelection
			// 
			this.menuItemSiteDetailsSetDatabaseSelection.Enabled = ((bool)(resources.GetObject("menuItemSiteDetailsSetDatabaseSelection.Enabled")));
			this.menuItemSiteDetailsSetDatabaseSelection.Index = 1;
			this.menuItemSiteDetailsSetDatabaseSelection.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemSiteDetailsSetDatabaseSelection.Shortcut")));
			this.menuItemSiteDetailsSetDatabaseSelection.ShowShortcut = ((bool)(resources.GetObject("menuItemSiteDetailsSetDatabaseSelection.ShowShortcut")));
			this.menuItemSiteDetailsSetDatabaseSelection.Text = resources.GetString("menuItemSiteDetailsSetDatabaseSelection.Text");
			this.menuItemSiteDetailsSetDatabaseSelection.Visible = ((bool)(resources.GetObject("menuItemSiteDetailsSetDatabaseSelection.Visible")));
			this.menuItemSiteDetailsSetDatabaseSelection.Click += new System.EventHandler(this.menuItemSiteDetailsSetDatabaseSelection_Click);
			// 
			// m_objOutputDateTimeDataGrid
			// 
			this.m_objOutputDateTimeDataGrid.AccessibleDescription = resources.GetString("m_objOutputDateTimeDataGrid.AccessibleDescription");
			this.m_objOutputDateTimeDataGrid.AccessibleName = resources.GetString("m_objOutputDateTimeDataGrid.AccessibleName");
			this.m_objOutputDateTimeDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_objOutputDateTimeDataGrid.Anchor")));
			this.m_objOutputDateTimeDataGrid.BackgroundColor = System.Drawing.SystemColors.Control;
			this.m_objOutputDateTimeDataGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_objOutputDateTimeDataGrid.BackgroundImage")));
			this.m_objOutputDateTimeDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_objOutputDateTimeDataGrid.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.m_objOutputDateTimeDataGrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("m_objOutputDateTimeDataGrid.CaptionFont")));
			this.m_objOutputDateTimeDataGrid.CaptionForeColor = System.Drawing.SystemColors.WindowText;
			this.m_objOutputDateTimeDataGrid.CaptionText = resources.GetString("m_objOutputDateTimeDataGrid.CaptionText");
			this.m_objOutputDateTimeDataGrid.DataMember = "";
			this.m_objOutputDateTimeDataGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_objOutputDateTimeDataGrid.Dock")));
			this.m_objOutputDateTimeDataGrid.Enabled = ((bool)(resources.GetObject("m_objOutputDateTimeDataGrid.Enabled")));
			this.m_objOutputDateTimeDataGrid.Font = ((System.Drawing.Font)(resources.GetObject("m_objOutputDateTimeDataGrid.Font")));
			this.m_objOutputDateTimeDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_objOutputDateTimeDataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_objOutputDateTimeDataGrid.ImeMode")));
			this.m_objOutputDateTimeDataGrid.Location = ((System.Drawing.Point)(resources.GetObject("m_objOutputDateTimeDataGrid.Location")));
			this.m_objOutputDateTimeDataGrid.Name = "m_objOutputDateTimeDataGrid";
			this.m_objOutputDateTimeDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_objOutputDateTimeDataGrid.RightToLeft")));
			this.m_objOutputDateTimeDataGrid.SelectedTableStyle = "";
			this.m_objOutputDateTimeDataGrid.Size = ((System.Drawing.Size)(resources.GetObject("m_objOutputDateTimeDataGrid.Size")));
			this.m_objOutputDateTimeDataGrid.TabIndex = ((int)(resources.GetObject("m_objOutputDateTimeDataGrid.TabIndex")));
			this.m_objOutputDateTimeDataGrid.Visible = ((bool)(resources.GetObject("m_objOutputDateTimeDataGrid.Visible")));
			// 
			// setupDataGrid
			// 
			this.setupDataGrid.AccessibleDescription = resources.GetString("setupDataGrid.AccessibleDescription");
			this.setupDataGrid.AccessibleName = resources.GetString("setupDataGrid.AccessibleName");
			this.setupDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("setupDataGrid.Anchor")));
			this.setupDataGrid.BackgroundColor = System.Drawing.SystemColors.Control;
			this.setupDataGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("setupDataGrid.BackgroundImage")));
			this.setupDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.setupDataGrid.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.setupDataGrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("setupDataGrid.CaptionFont")));
			this.setupDataGrid.CaptionForeColor = System.Drawing.SystemColors.WindowText;
			this.setupDataGrid.CaptionText = resources.GetString("setupDataGrid.CaptionText");
			this.setupDataGrid.DataMember = "";
			this.setupDataGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("setupDataGrid.Dock")));
			this.setupDataGrid.Enabled = ((bool)(resources.GetObject("setupDataGrid.Enabled")));
			this.setupDataGrid.Font = ((System.Drawing.Font)(resources.GetObject("setupDataGrid.Font")));
			this.setupDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.setupDataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("setupDataGrid.ImeMode")));
			this.setupDataGrid.Location = ((System.Drawing.Point)(resources.GetObject("setupDataGrid.Location")));
			this.setupDataGrid.Name = "setupDataGrid";
			this.setupDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("setupDataGrid.RightToLeft")));
			this.setupDataGrid.SelectedTableStyle = "";
			this.setupDataGrid.Size = ((System.Drawing.Size)(resources.GetObject("setupDataGrid.Size")));
			this.setupDataGrid.TabIndex = ((int)(resources.GetObject("setupDataGrid.TabIndex")));
			this.setupDataGrid.Visible = ((bool)(resources.GetObject("setupDataGrid.Visible")));
			// 
			// buttonCalculate
			// 
			this.buttonCalculate.AccessibleDescription = resources.GetString("buttonCalculate.AccessibleDescription");
			this.buttonCalculate.AccessibleName = resources.GetString("buttonCalculate.AccessibleName");
			this.buttonCalculate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCalculate.Anchor")));
			this.buttonCalculate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCalculate.BackgroundImage")));
			this.buttonCalculate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCalculate.Dock")));
			this.buttonCalculate.Enabled = ((bool)(resources.GetObject("buttonCalculate.Enabled")));
			this.buttonCalculate.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCalculate.FlatStyle")));
			this.buttonCalculate.Font = ((System.Drawing.Font)(resources.GetObject("buttonCalculate.Font")));
			this.buttonCalculate.Image = ((System.Drawing.Image)(resources.GetObject("buttonCalculate.Image")));
			this.buttonCalculate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCalculate.ImageAlign")));
			this.buttonCalculate.ImageIndex = ((int)(resources.GetObject("buttonCalculate.ImageIndex")));
			this.buttonCalculate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCalculate.ImeMode")));
			this.buttonCalculate.Location = ((System.Drawing.Point)(resources.GetObject("buttonCalculate.Location")));
			this.buttonCalculate.Name = "buttonCalculate";
			this.buttonCalculate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCalculate.RightToLeft")));
			this.buttonCalculate.Size = ((System.Drawing.Size)(resources.GetObject("buttonCalculate.Size")));
			this.buttonCalculate.TabIndex = ((int)(resources.GetObject("buttonCalculate.TabIndex")));
			this.buttonCalculate.Text = resources.GetString("buttonCalculate.Text");
			this.buttonCalculate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCalculate.TextAlign")));
			this.buttonCalculate.Visible = ((bool)(resources.GetObject("buttonCalculate.Visible")));
			this.buttonCalculate.Click += new System.EventHandler(this.buttonCalculate_Click);
			// 
			// tabPagePlantDetails
			// 
			this.tabPagePlantDetails.AccessibleDescription = resources.GetString("tabPagePlantDetails.AccessibleDescription");
			this.tabPagePlantDetails.AccessibleName = resources.GetString("tabPagePlantDetails.AccessibleName");
			this.tabPagePlantDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPagePlantDetails.Anchor")));
			this.tabPagePlantDetails.AutoScroll = ((bool)(resources.GetObject("tabPagePlantDetails.AutoScroll")));
			this.tabPagePlantDetails.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPagePlantDetails.AutoScrollMargin")));
			this.tabPagePlantDetails.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPagePlantDetails.AutoScrollMinSize")));
			this.tabPagePlantDetails.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPagePlantDetails.BackgroundImage")));
			this.tabPagePlantDetails.Controls.Add(this.m_objReservoirLevelDataGrid);
			this.tabPagePlantDetails.Controls.Add(this.m_objReservoirTankDataGrid);
			this.tabPagePlantDetails.Controls.Add(this.m_objReservoirSiteDataGrid);
			this.tabPagePlantDetails.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPagePlantDetails.Dock")));
			this.tabPagePlantDetails.Enabled = ((bool)(resources.GetObject("tabPagePlantDetails.Enabled")));
			this.tabPagePlantDetails.Font = ((System.Drawing.Font)(resources.GetObject("tabPagePlantDetails.Font")));
			this.tabPagePlantDetails.ImageIndex = ((int)(resources.GetObject("tabPagePlantDetails.ImageIndex")));
			this.tabPagePlantDetails.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPagePlantDetails.ImeMode")));
			this.tabPagePlantDetails.Location = ((System.Drawing.Point)(resources.GetObject("tabPagePlantDetails.Location")));
			this.tabPagePlantDetails.Name = "tabPagePlantDetails";
			this.tabPagePlantDetails.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPagePlantDetails.RightToLeft")));
			this.tabPagePlantDetails.Size = ((System.Drawing.Size)(resources.GetObject("tabPagePlantDetails.Size")));
			this.tabPagePlantDetails.TabIndex = ((int)(resources.GetObject("tabPagePlantDetails.TabIndex")));
			this.tabPagePlantDetails.Text = resources.GetString("tabPagePlantDetails.Text");
			this.tabPagePlantDetails.ToolTipText = resources.GetString("tabPagePlantDetails.ToolTipText");
			this.tabPagePlantDetails.Visible = ((bool)(resources.GetObject("tabPagePlantDetails.Visible")));
			// 
			// m_objReservoirLevelDataGrid
			// 
			this.m_objReservoirLevelDataGrid.AccessibleDescription = resources.GetString("m_objReservoirLevelDataGrid.AccessibleDescription");
			this.m_objReservoirLevelDataGrid.AccessibleName = resources.GetString("m_objReservoirLevelDataGrid.AccessibleName");
			this.m_objReservoirLevelDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_objReservoirLevelDataGrid.Anchor")));
			this.m_objReservoirLevelDataGrid.BackgroundColor = System.Drawing.SystemColors.Control;
			this.m_objReservoirLevelDataGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_objReservoirLevelDataGrid.BackgroundImage")));
			this.m_objReservoirLevelDataGrid.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.m_objReservoirLevelDataGrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("m_objReservoirLevelDataGrid.CaptionFont")));
			this.m_objReservoirLevelDataGrid.CaptionForeColor = System.Drawing.SystemColors.WindowText;
			this.m_objReservoirLevelDataGrid.CaptionText = resources.GetString("m_objReservoirLevelDataGrid.CaptionText");
			this.m_objReservoirLevelDataGrid.DataMember = "";
			this.m_objReservoirLevelDataGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_objReservoirLevelDataGrid.Dock")));
			this.m_objReservoirLevelDataGrid.Enabled = ((bool)(resources.GetObject("m_objReservoirLevelDataGrid.Enabled")));
			this.m_objReservoirLevelDataGrid.Font = ((System.Drawing.Font)(resources.GetObject("m_objReservoirLevelDataGrid.Font")));
			this.m_objReservoirLevelDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_objReservoirLevelDataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_objReservoirLevelDataGrid.ImeMode")));
			this.m_objReservoirLevelDataGrid.Location = ((System.Drawing.Point)(resources.GetObject("m_objReservoirLevelDataGrid.Location")));
			this.m_objReservoirLevelDataGrid.Name = "m_objReservoirLevelDataGrid";
			this.m_objReservoirLevelDataGrid.PrimePlantDataSet = null;
			this.m_objReservoirLevelDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_objReservoirLevelDataGrid.RightToLeft")));
			this.m_objReservoirLevelDataGrid.Size = ((System.Drawing.Size)(resources.GetObject("m_objReservoirLevelDataGrid.Size")));
			this.m_objReservoirLevelDataGrid.TabIndex = ((int)(resources.GetObject("m_objReservoirLevelDataGrid.TabIndex")));
			this.m_objReservoirLevelDataGrid.Visible = ((bool)(resources.GetObject("m_objReservoirLevelDataGrid.Visible")));
			// 
			// m_objReservoirTankDataGrid
			// 
			this.m_objReservoirTankDataGrid.AccessibleDescription = resources.GetString("m_objReservoirTankDataGrid.AccessibleDescription");
			this.m_objReservoirTankDataGrid.AccessibleName = resources.GetString("m_objReservoirTankDataGrid.AccessibleName");
			this.m_objReservoirTankDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_objReservoirTankDataGrid.Anchor")));
			this.m_objReservoirTankDataGrid.BackgroundColor = System.Drawing.SystemColors.Control;
			this.m_objReservoirTankDataGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_objReservoirTankDataGrid.BackgroundImage")));
			this.m_objReservoirTankDataGrid.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.m_objReservoirTankDataGrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("m_objReservoirTankDataGrid.CaptionFont")));
			this.m_objReservoirTankDataGrid.CaptionForeColor = System.Drawing.SystemColors.WindowText;
			this.m_objReservoirTankDataGrid.CaptionText = resources.GetString("m_objReservoirTankDataGrid.CaptionText");
			this.m_objReservoirTankDataGrid.ContextMenu = this.contextMenuReservoirTank;
			this.m_objReservoirTankDataGrid.DataMember = "";
			this.m_objReservoirTankDataGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_objReservoirTankDataGrid.Dock")));
			this.m_objReservoirTankDataGrid.Enabled = ((bool)(resources.GetObject("m_objReservoirTankDataGrid.Enabled")));
			this.m_objReservoirTankDataGrid.Font = ((System.Drawing.Font)(resources.GetObject("m_objReservoirTankDataGrid.Font")));
			this.m_objReservoirTankDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_objReservoirTankDataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_objReservoirTankDataGrid.ImeMode")));
			this.m_objReservoirTankDataGrid.Location = ((System.Drawing.Point)(resources.GetObject("m_objReservoirTankDataGrid.Location")));
			this.m_objReservoirTankDataGrid.Name = "m_objReservoirTankDataGrid";
			this.m_objReservoirTankDataGrid.PrimePlantDataSet = null;
			this.m_objReservoirTankDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_objReservoirTankDataGrid.RightToLeft")));
			this.m_objReservoirTankDataGrid.Size = ((System.Drawing.Size)(resources.GetObject("m_objReservoirTankDataGrid.Size")));
			this.m_objReservoirTankDataGrid.TabIndex = ((int)(resources.GetObject("m_objReservoirTankDataGrid.TabIndex")));
			this.m_objReservoirTankDataGrid.Visible = ((bool)(resources.GetObject("m_objReservoirTankDataGrid.Visible")));
			// 
			// contextMenuReservoirTank
			// 
			this.contextMenuReservoirTank.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.menuItemAddLevel,
																									  this.menuItemRemoveLevel});
			this.contextMenuReservoirTank.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuReservoirTank.RightToLeft")));
			// 
			// menuItemAddLevel
			// 
			this.menuItemAddLevel.Enabled = ((bool)(resources.GetObject("menuItemAddLevel.Enabled")));
			this.menuItemAddLevel.Index = 0;
			this.menuItemAddLevel.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemAddLevel.Shortcut")));
			this.menuItemAddLevel.ShowShortcut = ((bool)(resources.GetObject("menuItemAddLevel.ShowShortcut")));
			this.menuItemAddLevel.Text = resources.GetString("menuItemAddLevel.Text");
			this.menuItemAddLevel.Visible = ((bool)(resources.GetObject("menuItemAddLevel.Visible")));
			this.menuItemAddLevel.Click += new System.EventHandler(this.menuItemAddLevel_Click);
			// 
			// menuItemRemoveLevel
			// 
			this.menuItemRemoveLevel.Enabled = ((bool)(resources.GetObject("menuItemRemoveLevel.Enabled")));
			this.menuItemRemoveLevel.Index = 1;
			this.menuItemRemoveLevel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemRemoveSelectedLevel,
																								 this.menuItemRemoveAllLevels,
																								 this.menuItemRemoveSelectedTank,
																								 this.menuItemRemoveAllTanks});
			this.menuItemRemoveLevel.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemoveLevel.Shortcut")));
			this.menuItemRemoveLevel.ShowShortcut = ((bool)(resources.GetObject("menuItemRemoveLevel.ShowShortcut")));
			this.menuItemRemoveLevel.Text = resources.GetString("menuItemRemoveLevel.Text");
			this.menuItemRemoveLevel.Visible = ((bool)(resources.GetObject("menuItemRemoveLevel.Visible")));
			// 
			// menuItemRemoveSelectedLevel
			// 
			this.menuItemRemoveSelectedLevel.Enabled = ((bool)(resources.GetObject("menuItemRemoveSelectedLevel.Enabled")));
			this.menuItemRemoveSelectedLevel.Index = 0;
			this.menuItemRemoveSelectedLevel.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemoveSelectedLevel.Shortcut")));
			this.menuItemRemoveSelectedLevel.ShowShortcut = ((bool)(resources.GetObject("menuItemRemoveSelectedLevel.ShowShortcut")));
			this.menuItemRemoveSelectedLevel.Text = resources.GetString("menuItemRemoveSelectedLevel.Text");
			this.menuItemRemoveSelectedLevel.Visible = ((bool)(resources.GetObject("menuItemRemoveSelectedLevel.Visible")));
			this.menuItemRemoveSelectedLevel.Click += new System.EventHandler(this.menuItemRemoveSelectedLevel_Click);
			// 
			// menuItemRemoveAllLevels
			// 
			this.menuItemRemoveAllLevels.Enabled = ((bool)(resources.GetObject("menuItemRemoveAllLevels.Enabled")));
			this.menuItemRemoveAllLevels.Index = 1;
			this.menuItemRemoveAllLevels.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemoveAllLevels.Shortcut")));
			this.menuItemRemoveAllLevels.ShowShortcut = ((bool)(resources.GetObject("menuItemRemoveAllLevels.ShowShortcut")));
			this.menuItemRemoveAllLevels.Text = resources.GetString("menuItemRemoveAllLevels.Text");
			this.menuItemRemoveAllLevels.Visible = ((bool)(resources.GetObject("menuItemRemoveAllLevels.Visible")));
			this.menuItemRemoveAllLevels.Click += new System.EventHandler(this.menuItemRemoveAllLevels_Click);
			// 
			// menuItemRemoveSelectedTank
			// 
			this.menuItemRemoveSelectedTank.Enabled = ((bool)(resources.GetObject("menuItemRemoveSelectedTank.Enabled")));
			this.menuItemRemoveSelectedTank.Index = 2;
			this.menuItemRemoveSelectedTank.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemoveSelectedTank.Shortcut")));
			this.menuItemRemoveSelectedTank.ShowShortcut = ((bool)(resources.GetObject("menuItemRemoveSelectedTank.ShowShortcut")));
			this.menuItemRemoveSelectedTank.Text = resources.GetString("menuItemRemoveSelectedTank.Text");
			this.menuItemRemoveSelectedTank.Visible = ((bool)(resources.GetObject("menuItemRemoveSelectedTank.Visible")));
			this.menuItemRemoveSelectedTank.Click += new System.EventHandler(this.menuItemRemoveSelectedTank_Click);
			// 
			// menuItemRemoveAllTanks
			// 
			this.menuItemRemoveAllTanks.Enabled = ((bool)(resources.GetObject("menuItemRemoveAllTanks.Enabled")));
			this.menuItemRemoveAllTanks.Index = 3;
			this.menuItemRemoveAllTanks.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemoveAllTanks.Shortcut")));
			this.menuItemRemoveAllTanks.ShowShortcut = ((bool)(resources.GetObject("menuItemRemoveAllTanks.ShowShortcut")));
			this.menuItemRemoveAllTanks.Text = resources.GetString("menuItemRemoveAllTanks.Text");
			this.menuItemRemoveAllTanks.Visible = ((bool)(resources.GetObject("menuItemRemoveAllTanks.Visible")));
			this.menuItemRemoveAllTanks.Click += new System.EventHandler(this.menuItemRemoveAllTanks_Click);
			// 
			// m_objReservoirSiteDataGrid
			// 
			this.m_objReservoirSiteDataGrid.AccessibleDescription = resources.GetString("m_objReservoirSiteDataGrid.AccessibleDescription");
			this.m_objReservoirSiteDataGrid.AccessibleName = resources.GetString("m_objReservoirSiteDataGrid.AccessibleName");
			this.m_objReservoirSiteDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_objReservoirSiteDataGrid.Anchor")));
			this.m_objReservoirSiteDataGrid.BackgroundColor = System.Drawing.SystemColors.Control;
			this.m_objReservoirSiteDataGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_objReservoirSiteDataGrid.BackgroundImage")));
			this.m_objReservoirSiteDataGrid.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.m_objReservoirSiteDataGrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("m_objReservoirSiteDataGrid.CaptionFont")));
			this.m_objReservoirSiteDataGrid.CaptionForeColor = System.Drawing.SystemColors.WindowText;
			this.m_objReservoirSiteDataGrid.CaptionText = resources.GetString("m_objReservoirSiteDataGrid.CaptionText");
			this.m_objReservoirSiteDataGrid.ContextMenu = this.contextMenuReservoirSite;
			this.m_objReservoirSiteDataGrid.DataMember = "";
			this.m_objReservoirSiteDataGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_objReservoirSiteDataGrid.Dock")));
			this.m_objReservoirSiteDataGrid.Enabled = ((bool)(resources.GetObject("m_objReservoirSiteDataGrid.Enabled")));
			this.m_objReservoirSiteDataGrid.Font = ((System.Drawing.Font)(resources.GetObject("m_objReservoirSiteDataGrid.Font")));
			this.m_objReservoirSiteDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_objReservoirSiteDataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_objReservoirSiteDataGrid.ImeMode")));
			this.m_objReservoirSiteDataGrid.Location = ((System.Drawing.Point)(resources.GetObject("m_objReservoirSiteDataGrid.Location")));
			this.m_objReservoirSiteDataGrid.Name = "m_objReservoirSiteDataGrid";
			this.m_objReservoirSiteDataGrid.PrimePlantDataSet = null;
			this.m_objReservoirSiteDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_objReservoirSiteDataGrid.RightToLeft")));
			this.m_objReservoirSiteDataGrid.Size = ((System.Drawing.Size)(resources.GetObject("m_objReservoirSiteDataGrid.Size")));
			this.m_objReservoirSiteDataGrid.TabIndex = ((int)(resources.GetObject("m_objReservoirSiteDataGrid.TabIndex")));
			this.m_objReservoirSiteDataGrid.Visible = ((bool)(resources.GetObject("m_objReservoirSiteDataGrid.Visible")));
			// 
			// contextMenuReservoirSite
			// 
			this.contextMenuReservoirSite.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.menuItemNewReservoirSite,
																									  this.menuItemDeleteReservoirSite,
																									  this.menuItemAddTank,
																									  this.menuItemReservoirSiteDetails});
			this.contextMenuReservoirSite.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuReservoirSite.RightToLeft")));
			// 
			// menuItemNewReservoirSite
			// 
			this.menuItemNewReservoirSite.Enabled = ((bool)(resources.GetObject("menuItemNewReservoirSite.Enabled")));
			this.menuItemNewReservoirSite.Index = 0;
			this.menuItemNewReservoirSite.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemNewReservoirSite.Shortcut")));
			this.menuItemNewReservoirSite.ShowShortcut = ((bool)(resources.GetObject("menuItemNewReservoirSite.ShowShortcut")));
			this.menuItemNewReservoirSite.Text = resources.GetString("menuItemNewReservoirSite.Text");
			this.menuItemNewReservoirSite.Visible = ((bool)(resources.GetObject("menuItemNewReservoirSite.Visible")));
			this.menuItemNewReservoirSite.Click += new System.EventHandler(this.menuItemNewReservoirSite_Click);
			// 
			// menuItemDeleteReservoirSite
			// 
			this.menuItemDeleteReservoirSite.Enabled = ((bool)(resources.GetObject("menuItemDeleteReservoirSite.Enabled")));
			this.menuItemDeleteReservoirSite.Index = 1;
			this.menuItemDeleteReservoirSite.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemDeleteReservoirSite.Shortcut")));
			this.menuItemDeleteReservoirSite.ShowShortcut = ((bool)(resources.GetObject("menuItemDeleteReservoirSite.ShowShortcut")));
			this.menuItemDeleteReservoirSite.Text = resources.GetString("menuItemDeleteReservoirSite.Text");
			this.menuItemDeleteReservoirSite.Visible = ((bool)(resources.GetObject("menuItemDeleteReservoirSite.Visible")));
			this.menuItemDeleteReservoirSite.Click += new System.EventHandler(this.menuItemDeleteReservoirSite_Click);
			// 
			// menuItemAddTank
			// 
			this.menuItemAddTank.Enabled = ((bool)(resources.GetObject("menuItemAddTank.Enabled")));
			this.menuItemAddTank.Index = 2;
			this.menuItemAddTank.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemAddTank.Shortcut")));
			this.menuItemAddTank.ShowShortcut = ((bool)(resources.GetObject("menuItemAddTank.ShowShortcut")));
			this.menuItemAddTank.Text = resources.GetString("menuItemAddTank.Text");
			this.menuItemAddTank.Visible = ((bool)(resources.GetObject("menuItemAddTank.Visible")));
			this.menuItemAddTank.Click += new System.EventHandler(this.menuItemAddTank_Click);
			// 
			// menuItemReservoirSiteDetails
			// 
			this.menuItemReservoirSiteDetails.Enabled = ((bool)(resources.GetObject("menuItemReservoirSiteDetails.Enabled")));
			this.menuItemReservoirSiteDetails.Index = 3;
			this.menuItemReservoirSiteDetails.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																										  this.menuItemClearReservoirSiteDetails,
																										  this.menuItemSetReservoirSiteDetails});
			this.menuItemReservoirSiteDetails.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemReservoirSiteDetails.Shortcut")));
			this.menuItemReservoirSiteDetails.ShowShortcut = ((bool)(resources.GetObject("menuItemReservoirSiteDetails.ShowShortcut")));
			this.menuItemReservoirSiteDetails.Text = resources.GetString("menuItemReservoirSiteDetails.Text");
			this.menuItemReservoirSiteDetails.Visible = ((bool)(resources.GetObject("menuItemReservoirSiteDetails.Visible")));
			// 
			// menuItemClearReservoirSiteDetails
			// 
			this.menuItemClearReservoirSiteDetails.Enabled = ((bool)(resources.GetObject("menuItemClearReservoirSiteDetails.Enabled")));
			this.menuItemClearReservoirSiteDetails.Index = 0;
			this.menuItemClearReservoirSiteDetails.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemClearReservoirSiteDetails.Shortcut")));
			this.menuItemClearReservoirSiteDetails.ShowShortcut = ((bool)(resources.GetObject("menuItemClearReservoirSiteDetails.ShowShortcut")));
			this.menuItemClearReservoirSiteDetails.Text = resources.GetString("menuItemClearReservoirSiteDetails.Text");
			this.menuItemClearReservoirSiteDetails.Visible = ((bool)(resources.GetObject("menuItemClearReservoirSiteDetails.Visible")));
			this.menuItemClearReservoirSiteDetails.Click += new System.EventHandler(this.menuItemClearReservoirSiteDetails_Click);
			// 
			// menuItemSetReservoirSiteDetails
			// 
			this.menuItemSetReservoirSiteDetails.Enabled = ((bool)(resources.GetObject("menuItemSetReservoirSiteDetails.Enabled")));
			this.menuItemSetReservoirSiteDetails.Index = 1;
			this.menuItemSetReservoirSiteDetails.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemSetReservoirSiteDetails.Shortcut")));
			this.menuItemSetReservoirSiteDetails.ShowShortcut = ((bool)(resources.GetObject("menuItemSetReservoirSiteDetails.ShowShortcut")));
			this.menuItemSetReservoirSiteDetails.Text = resources.GetString("menuItemSetReservoirSiteDetails.Text");
			this.menuItemSetReservoirSiteDetails.Visible = ((bool)(resources.GetObject("menuItemSetReservoirSiteDetails.Visible")));
			this.menuItemSetReservoirSiteDetails.Click += new System.EventHandler(this.menuItemSetReservoirSiteDetails_Click);
			// 
			// contextMenuSetupDataGrid
			// 
			this.contextMenuSetupDataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuSetupDataGrid.RightToLeft")));
			// 
			// imageList
			// 
			this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// contextMenuReservoirLevel
			// 
			this.contextMenuReservoirLevel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuReservoirLevel.RightToLeft")));
			// 
			// frmPrimeCalc
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.tabPrimeCalc);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "frmPrimeCalc";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PrimeCalcForm_Closing);
			this.Load += new System.EventHandler(this.frmPrimeCalc_Load);
			this.tabPrimeCalc.ResumeLayout(false);
			this.tabPageDataSelection.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_objSelectionDataGrid)).EndInit();
			this.tabPageSetup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_objOutputDataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_objOutputDateTimeDataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.setupDataGrid)).EndInit();
			this.tabPagePlantDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_objReservoirLevelDataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_objReservoirTankDataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_objReservoirSiteDataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion // Windows Forms Designer Generated Code

		#region IPlugInForm Members

		/// <summary>
		/// Returns the plug-in handed to the constructor.
		/// </summary>
		IPlugBI IPlugInForm.SourcePlugIn
		{
			get
			{
				return m_objSourcePlugIn;
			}
		}

		bool IPlugInForm.CloseAfterCreate
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The form supplies no status bar panels, tool bars or property pages; the host receives
		/// null for each.
		/// </summary>
		PWStatusBarPanel[] IPlugInForm.StatusBarPanels
		{
			get
			{
				return null;
			}
		}

		PWToolBar[] IPlugInForm.ToolBars
		{
			get
			{
				return null;
			}
		}

		PWTabPage[] IPlugInForm.PropertyPages
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Implemenation of IPlugInForm.ApplyProperties(Object a_objSender, System.EventArgs e)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void IPlugInForm.ApplyProperties(object sender, PlugInPropertiesEventArgs e)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Adds one selection row for the object and its logged data through the setup grid's
		/// SelectionDataTable. It then brings the data selection page forward so the new row is in
		/// view.
		/// </summary>
		public void CalcData(PWObject objPWObject, LoggingFunction objLoggedData)
		{
			setupDataGrid.SelectionDataTable.AddRow(objPWObject, objLoggedData);
			tabPrimeCalc.SelectedTab = tabPageDataSelection;
		}

		/// <summary>
		/// Asks the host's browse window to find the object with the given site and name, and
		/// returns the LoggingFunction from the reply. Returns null when the host call fails,
		/// returns no items, returns a first item that is not a PlugCmd, or the reply has no
		/// ArgOut. Load hands this method to PrimeCalcModule as its delegateGetLoggedData.
		/// </summary>
		public LoggingFunction GetLoggedData(string site, string name)
		{
			LoggingFunction objLoggingFunction = null;
		
			// Execute a Selected Node Command
			ArrayList objReturned;
			PlugCmd objBrowseWindowCmd = new PlugCmd(m_objSourcePlugIn, "BrowseWindow", "findpwobject", null);
    
			ArrayList objArgsBrowserWindow = new ArrayList();
			// The findpwobject request takes the site first and then the name.
			objArgsBrowserWindow.Add(site);
			objArgsBrowserWindow.Add(name);
			objBrowseWindowCmd.ArgIn = objArgsBrowserWindow;
		
			// The checks short-circuit, so Count and the first item are read only after a
			// successful call. The exact type test rejects any first item that is not a PlugCmd
			// itself.
			if((m_objSourcePlugIn.Host.ExecuteReturn(objBrowseWindowCmd, out objReturned)) &&
				(objReturned.Count != 0) && 
				(objReturned[0].GetType() == typeof(PlugCmd)))
			{
				PlugCmd objBrowseWindowReturnedCmd = (PlugCmd)objReturned[0];

				if(objBrowseWindowReturnedCmd.ArgOut != null)
				{
					// Index 1 of ArgOut holds the LoggingFunction; index 0 is not read here.
					objLoggingFunction = (LoggingFunction)((ArrayList)objBrowseWindowReturnedCmd.ArgOut)[1];
				}
			}

			return objLoggingFunction;
		}
		/// <summary>
		/// Save the logged data.
		/// </summary>
		/// <param name="a_objLoggingFunction"></param>
		public void SaveLoggedData(LoggingFunction a_objLoggingFunction)
		{
			// Sends the series to the host's DataBase handler. No result is read, so a failed save
			// is not reported here. PrimeCalcModule uses this through its delegate, and the manual
			// readings save in setupDataGrid_Navigate calls it directly.
			PlugCmd objDBCmd = new PlugCmd(m_objSourcePlugIn, "DataBase", "saveloggeddata", 
				a_objLoggingFunction);
			m_objSourcePlugIn.Host.Execute(objDBCmd);
		}

		/// <summary>
		/// Same request pattern as GetLoggedData, using getselectedpwobject with no arguments; the
		/// object is at index 0 of ArgOut. Every caller dereferences the result inside a try block,
		/// so a null result ends their work without a message.
		/// </summary>
		public PWObject GetSelectedPWObject()
		{
			PWObject objPWObject = null;
		
			// Execute a Selected Node Command
			ArrayList objReturned;
			PlugCmd objBrowseWindowCmd = new PlugCmd(m_objSourcePlugIn, "BrowseWindow", "getselectedpwobject", null);
    
			if((m_objSourcePlugIn.Host.ExecuteReturn(objBrowseWindowCmd, out objReturned)) &&
				(objReturned.Count != 0) && 
				(objReturned[0].GetType() == typeof(PlugCmd)))
			{
				PlugCmd objBrowseWindowReturnedCmd = (PlugCmd)objReturned[0];

				if(objBrowseWindowReturnedCmd.ArgOut != null)
				{
					objPWObject = (PWObject)((ArrayList)objBrowseWindowReturnedCmd.ArgOut)[0];
				}
			}

			return objPWObject;
		}
		#endregion // Public Methods
		#region Private Methods
 
		private void BuildToolBar()
		{
		}
		/// <summary>
		/// Runs on every close attempt and never sets e.Cancel. After the calculation data is
		/// cleared, the styles are reset and the combo boxes are rebuilt for the emptied output
		/// row. The plant data is then written beside the database directory.
		/// </summary>
		private void PrimeCalcForm_Closing(object sender, System. ComponentModel. CancelEventArgs e)
		{
			// Reset the dataset. In order to get rid of a bit of recursion
			PrimeCalcModule.PrimeCalcDataSet.ClearPrimeCalcDataSet();	
			// Reset the output tables
			ResetOutputTableStyles();
			// Reset the selection grid input is data is removed after calc has taken place
			SetDataGridComboBoxes();
			// Keep the plant details in the file that OpenReservoirData reads
			string sPlantDir = new DirectoryInfo(PrimeCalcModule.GetDatabaseDirectory()).Parent.FullName + "\\PrimeCalc";
			// Example: a database directory of X\Data gives X\PrimeCalc\PrimePlant.xml, the same
			// path OpenReservoirData reads. CreateDirectory does nothing when the folder already
			// exists, so the folder is in place before Save writes the file.
			Directory.CreateDirectory(sPlantDir);
			m_objPrimePlantDataSet.Save(sPlantDir + "\\" + "PrimePlant.xml");
		}
		/// <summary>
		/// Event handler for when the selection data grid has a select from data type.
		/// </summary>
		private void selectionDataGrid_DataTypeSelected()
		{
			// Reset the output tables
			ResetOutputTableStyles();
			// Shows or hides the three setup-page grids and the Calculate button according to
			// whether setup rows remain.
			CheckCalculateEnabledStatus();
		}
		/// <summary>
		/// Event handler for when a data has been selected by the selection data grid
		/// </summary>
		private void selectionDataGrid_DataSelected()
		{
			// A null output row leaves oType null, which takes the clearing branch; a value read
			// from the row rebuilds the lists for its type. Load attaches this handler to both the
			// selection grid and the output grid.
			object oType = null;
			if(PrimeCalcModule.PrimeCalcDataSet.OutputRow != null)
				oType = PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"];
			if(oType == null)
				ClearDataGridComboBoxes();
			else
				SetDataGridComboBoxes();
			CheckCalculateEnabledStatus();
		}
		/// <summary>
		/// Clear all the comboboxes within the output datagrid
		/// </summary>
		private void ClearDataGridComboBoxes()
		{
			((ComboBoxColumn)this.m_objOutputDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["Type"]).ComboBox.Items.Clear();
			((ComboBoxColumn)this.m_objOutputDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["ReadingsType"]).ComboBox.Items.Clear();
			((ComboBoxColumn)this.m_objOutputDateTimeDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["DataUnits"]).ComboBox.Items.Clear();
			((ComboBoxColumn)this.m_objOutputDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["DataInterval"]).ComboBox.Items.Clear();
			
			// Every lookup goes through the table style named after OutputDataTable. The output
			// grids must therefore already carry that style, or the indexer returns null and the
			// following member access fails.
			DateTimePicker dtStart = ((DateTimePickerColumn)this.m_objOutputDateTimeDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["DataStart"]).DateTimePicker;
			DateTimePicker dtEnd = ((DateTimePickerColumn)this.m_objOutputDateTimeDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["DataFinish"]).DateTimePicker;
			// Widening to the control's own limits first keeps a later narrowing to another site's
			// period from conflicting with the previous range.
			dtStart.MinDate = DateTimePicker.MinimumDateTime;
			dtStart.MaxDate = DateTimePicker.MaximumDateTime;
			dtEnd.MinDate = DateTimePicker.MinimumDateTime;
			dtEnd.MaxDate = DateTimePicker.MaximumDateTime;
		}
		/// <summary>
		/// Sets the relevant comboboxes in the output datagrid
		/// </summary>
		private void SetDataGridComboBoxes()
		{
			// Rebuilds the output grids' lists and date ranges from PrimeCalcDataSet.OutputRow.
			// The Type value chooses which types, readings types and units are offered, and the
			// row's stored values are then selected. Starting from cleared lists means each call
			// replaces the entries rather than appending to them.
			ClearDataGridComboBoxes();
			
			// Set the combo boxes
			if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"] != null)
			{
				ComboBox cmbType = ((ComboBoxColumn)this.m_objOutputDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["Type"]).ComboBox;
				ComboBox cmbReadingsType = ((ComboBoxColumn)this.m_objOutputDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["ReadingsType"]).ComboBox;
				ComboBox cmbFunction = null;
				ComboBox cmbDataUnits = ((ComboBoxColumn)this.m_objOutputDateTimeDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["DataUnits"]).ComboBox;
				DateTimePicker dtStart = ((DateTimePickerColumn)this.m_objOutputDateTimeDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["DataStart"]).DateTimePicker;
				DateTimePicker dtEnd = ((DateTimePickerColumn)this.m_objOutputDateTimeDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["DataFinish"]).DateTimePicker;
				// Measured is offered for every type; Totals is added only in the Flow branch.
				cmbReadingsType.Items.Add(new ReadingsType(ReadingsTypeEnum.Measured));

				object minDt = PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataStart"];
				object maxDt = PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataFinish"];
				// The range is narrowed only when both bounds are stored; with either missing, the
				// pickers keep the full range from the clear above. MaxDate is set before MinDate
				// on each picker because MinDate was just widened to its lowest value, so the new
				// maximum cannot fall below it. The values are assigned last, when they already
				// lie inside the range. A DataStart later than DataFinish would be rejected by the
				// picker when MinDate is set.
				if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataStart"] != DBNull.Value && PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataFinish"] != DBNull.Value)
				{
					dtEnd.MaxDate = (DateTime)maxDt;
					dtEnd.MinDate = (DateTime)minDt;
					dtStart.MaxDate = (DateTime)maxDt;
					dtStart.MinDate = (DateTime)minDt;
					dtStart.Value = (DateTime)minDt;
					dtEnd.Value = (DateTime)maxDt;
				}
		
				// Types are compared as display strings: each branch builds a LoggingFunctionType
				// for one enum value and compares its ToString with the stored value's text.
				if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Flow).ToString())
				{
					// Setup Datagrid combobox Function Data
					cmbFunction = ((ComboBoxColumn)this.setupDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.TableName].GridColumnStyles["Function"]).ComboBox ;
					// Both Function columns, in the setup grid and the settings grid, get the same
					// two operators, and only for Flow output.
					cmbFunction.Items.Clear();
					cmbFunction.Items.Add("+");
					cmbFunction.Items.Add("-");

					// OutputData DateTime Function Data
					cmbFunction = ((ComboBoxColumn)this.m_objOutputDateTimeDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["Function"]).ComboBox ;
					cmbFunction.Items.Clear();
					cmbFunction.Items.Add("+");
					cmbFunction.Items.Add("-");

					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Flow));
					cmbReadingsType.Items.Add(new ReadingsType(ReadingsTypeEnum.Totals));
					// Units follow the readings type already stored. Measured offers three cumecs
					// statistics and Totals the two totalised units; any other value leaves the
					// list empty until SetAppropriateFlowUnits below.
					if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["ReadingsType"].ToString() == new ReadingsType(ReadingsTypeEnum.Measured).ToString())
					{
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.CumecsMean));
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.CumecsMax));
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.CumecsMin));
					}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["ReadingsType"].ToString() == new ReadingsType(ReadingsTypeEnum.Totals).ToString())
					{
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.TotalisedM3));
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.TotalisedML));
					}
					
					// May replace the units just added and overwrite OutputRow's DataUnits when
					// the stored unit does not belong to the readings type.
					SetAppropriateFlowUnits();
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Rainfall).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Rainfall));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.VolumeM3));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.LevelM));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.RainfallMM));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.RainfallInch));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Level).ToString())
				{
					// A Level output stays Level only if no setup row is a Flow series. Example:
					// setup rows of types Level and Flow set bLevel to false. The row's Type then
					// becomes Flow, only Flow is offered, and this branch itself adds no units.
					bool bLevel = true;
					foreach(DataRow r in PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.Rows)
					{
						if(r["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Flow).ToString())
							bLevel = false;
					}
					if(bLevel)
					{
						cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Level));
						cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Volume));
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.LevelM));
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.VolumeM3));
					}else{
						PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"] = new LoggingFunctionType(LoggingFunctionEnum.Flow);
					}
					// Flow stays in the type list for a Level output, so the output can be
					// switched to Flow.
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Flow));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Wind).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Wind));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.Km));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.M));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.Miles));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Temperature).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Temperature));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.Degree));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Pressure).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Pressure));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.MMHG));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Relative_Humidity).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Relative_Humidity));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.Percent));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Vapour_Pressure).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Vapour_Pressure));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.PSI));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Solar_Radiation).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Solar_Radiation));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.W_m2));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Barometric_Pressure).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Barometric_Pressure));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.MMHG));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Water_Quality).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Water_Quality));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.NTU));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Conductivity).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Conductivity));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.MicroSiemens));
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Volume).ToString())
				{
					cmbType.Items.Add(new LoggingFunctionType(LoggingFunctionEnum.Volume));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.TotalisedM3));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.TotalisedML));
				}
				// Set the default settings
				if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() != new LoggingFunctionType(LoggingFunctionEnum.Maintenance_Date).ToString())
				{
					// Select the correct data unit
					for(int i = 0; i < cmbDataUnits.Items.Count; i++)
					{
						// The unit is selected by matching display text against the stored
						// DataUnits; with no match, nothing is selected. No branch above handles
						// Maintenance_Date, and the surrounding test skips this whole block for
						// it, so that type gets no selections, handlers or interval list.
						if(cmbDataUnits.Items[ i ].ToString() == PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataUnits"].ToString())
							cmbDataUnits.SelectedItem = cmbDataUnits.Items[ i ];
					}
					// Removing before adding leaves exactly one subscription, although this method
					// runs many times; the other two combo boxes follow the same pattern.
					cmbDataUnits.SelectedIndexChanged-=new EventHandler(cmbDataUnits_SelectedIndexChanged);
					cmbDataUnits.SelectedIndexChanged+=new EventHandler(cmbDataUnits_SelectedIndexChanged);
					
					// Select the correct readings type
					for(int i = 0; i < cmbReadingsType.Items.Count; i++)
					{
						if(cmbReadingsType.Items[ i ].ToString() == PrimeCalcModule.PrimeCalcDataSet.OutputRow["ReadingsType"].ToString())
							cmbReadingsType.SelectedItem = cmbReadingsType.Items[ i ];
					}
					cmbReadingsType.SelectedIndexChanged-=new EventHandler(cmbReadingsType_SelectedIndexChanged);
					cmbReadingsType.SelectedIndexChanged+=new EventHandler(cmbReadingsType_SelectedIndexChanged);
					cmbType.SelectedIndexChanged-=new EventHandler(cmbType_SelectedIndexChanged);
					cmbType.SelectedIndexChanged+=new EventHandler(cmbType_SelectedIndexChanged);
					// The lists were emptied above, so selecting the first type changes the index
					// and raises SelectedIndexChanged. The handler attached just before then runs
					// SetAppropriateFlowUnits for the row's current type.
					if(cmbType.Items.Count > 0)
						cmbType.SelectedItem = cmbType.Items[ 0 ];
					
					// Populate the Data Interval ComboBox based on the data interval information, if there is any.
					
					if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataInterval"] != DBNull.Value)
					{
						// An interval that TimeSpan.Parse rejects, or any failure while filling
						// the list, is caught and ignored. The interval list then stays as it was
						// left.
						try{
							TimeSpan dataInterval = TimeSpan.Parse(PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataInterval"].ToString());
							PopulateDataIntervalComboBox(dataInterval);
						}catch{}
					}

				}
			}
			// Committing the output row makes the values written above count as unchanged rather
			// than as pending edits. These include a Type forced to Flow and units chosen by
			// SetAppropriateFlowUnits.
			PrimeCalcModule.PrimeCalcDataSet.OutputRow.AcceptChanges();
		}
		/// <summary>
		/// Populate the Data Interval combobox based on a TimeSpan passed to this method. Warning: 
		/// Every time an item is added to this combobox it triggers a selected index event - the 
		/// item should always be selected afterwards.
		/// </summary>
		/// <param name="dataInterval"></param>
		private void PopulateDataIntervalComboBox(TimeSpan dataInterval)
		{
			// Offers every standard interval from one second to one day that is no finer than the
			// logged interval, finest first, and selects the finest. Example: a logged interval of
			// 7 minutes fails every test up to 5 minutes. The list then starts at 10 minutes and
			// runs through 15, 20 and 30 minutes, 1, 2, 3, 4, 6 and 12 hours and 1 day, with 10
			// minutes selected.
			ComboBox cmbDataInterval = ((ComboBoxColumn)this.m_objOutputDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["DataInterval"]).ComboBox;
			cmbDataInterval.Items.Clear();

			// Totals readings always get a single one-day interval, whatever the logged interval.
			// The ReadingsType combo box must have a selection, or reading SelectedItem throws;
			// both callers run this inside a try block.
			if(((ComboBoxColumn)this.m_objOutputDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["ReadingsType"]).ComboBox.SelectedItem.ToString() == new ReadingsType(ReadingsTypeEnum.Totals).ToString())
				cmbDataInterval.Items.Add(new TimeSpan(1,0,0,0));
			else
			{
				// Only add those that have at least appropriate resolution, that is one second
				// to the max value of the TimeSpan - These are hardcoded
				if(dataInterval <= new TimeSpan(0,0,0,1))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,0,1));
				if(dataInterval <= new TimeSpan(0,0,0,2))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,0,2));
				if(dataInterval <= new TimeSpan(0,0,0,3))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,0,3));
				if(dataInterval <= new TimeSpan(0,0,0,4))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,0,4));
				if(dataInterval <= new TimeSpan(0,0,0,5))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,0,5));
				if(dataInterval <= new TimeSpan(0,0,0,10))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,0,10));
				if(dataInterval <= new TimeSpan(0,0,0,15))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,0,15));
				if(dataInterval <= new TimeSpan(0,0,0,20))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,0,20));
				if(dataInterval <= new TimeSpan(0,0,0,30))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,0,30));
				if(dataInterval <= new TimeSpan(0,0,1,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,1,0));
				if(dataInterval <= new TimeSpan(0,0,2,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,2,0));
				if(dataInterval <= new TimeSpan(0,0,3,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,3,0));
				if(dataInterval <= new TimeSpan(0,0,4,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,4,0));
				if(dataInterval <= new TimeSpan(0,0,5,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,5,0));
				if(dataInterval <= new TimeSpan(0,0,10,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,10,0));
				if(dataInterval <= new TimeSpan(0,0,15,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,15,0));
				if(dataInterval <= new TimeSpan(0,0,20,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,20,0));
				if(dataInterval <= new TimeSpan(0,0,30,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,0,30,0));
				if(dataInterval <= new TimeSpan(0,1,0,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,1,0,0));
				if(dataInterval <= new TimeSpan(0,2,0,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,2,0,0));
				if(dataInterval <= new TimeSpan(0,3,0,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,3,0,0));
				if(dataInterval <= new TimeSpan(0,4,0,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,4,0,0));
				if(dataInterval <= new TimeSpan(0,6,0,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,6,0,0));
				if(dataInterval <= new TimeSpan(0,12,0,0))
					cmbDataInterval.Items.Add(new TimeSpan(0,12,0,0));
				// The last test compares against 24 hours and adds the equal one-day TimeSpan. A
				// logged interval longer than a day passes none of the tests and leaves the list
				// empty.
				if(dataInterval <= new TimeSpan(0,24,0,0))
					cmbDataInterval.Items.Add(new TimeSpan(1,0,0,0));
			}

			// With an empty list, Items[0] throws, and the callers' catch blocks absorb it.
			cmbDataInterval.SelectedItem = cmbDataInterval.Items[ 0 ];
		}

		/// <summary>
		/// For Flow output only, a new readings type first brings the units into line. It then
		/// rebuilds the interval list from MasterSiteRow's DataInterval, where
		/// SetDataGridComboBoxes reads OutputRow's. Other output types ignore the change.
		/// </summary>
		private void cmbReadingsType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(PrimeCalcModule.PrimeCalcDataSet.OutputLoggingFunction == LoggingFunctionEnum.Flow)
			{
				SetAppropriateFlowUnits();

				if(PrimeCalcModule.PrimeCalcDataSet.MasterSiteRow["DataInterval"] != DBNull.Value)
				{
					try{
						TimeSpan dataInterval = TimeSpan.Parse(PrimeCalcModule.PrimeCalcDataSet.MasterSiteRow["DataInterval"].ToString());
						PopulateDataIntervalComboBox(dataInterval);
					}catch{}
				}
			}
		}

		/// <summary>
		/// Realigns the unit list when the chosen type changes; SetAppropriateFlowUnits reads the
		/// type from OutputRow, not from the combo box.
		/// </summary>
		private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetAppropriateFlowUnits();
		}
		/// <summary>
		/// Event for control on data grid. Updates ratio combobox for different data units combobox selections.
		/// </summary>
		private void cmbDataUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only the header text of the settings grid's Gain column changes, and only for Flow
			// output. The test is a case-sensitive substring search on the selected unit's display
			// text. Text containing "prop" wins over "km", and anything else gets the multiplier
			// caption.
			ComboBox cmbDataUnits = (ComboBox)sender;
			if(PrimeCalcModule.PrimeCalcDataSet.OutputLoggingFunction == LoggingFunctionEnum.Flow)
			{
				if(cmbDataUnits.SelectedItem.ToString().IndexOf("prop") >= 0)
				{	
					// The table style is looked up by the name of the grid's bound DataTable, so
					// DataSource must be a DataTable when this runs.
					m_objOutputDateTimeDataGrid.TableStyles[((DataTable)this.m_objOutputDateTimeDataGrid.DataSource).TableName].GridColumnStyles["Gain"].HeaderText = resourceManager.GetString("srProperties");			
				}else if(cmbDataUnits.SelectedItem.ToString().IndexOf("km") >= 0)
				{
					m_objOutputDateTimeDataGrid.TableStyles[((DataTable)this.m_objOutputDateTimeDataGrid.DataSource).TableName].GridColumnStyles["Gain"].HeaderText = resourceManager.GetString("srLengthKM");
				}else{
					m_objOutputDateTimeDataGrid.TableStyles[((DataTable)this.m_objOutputDateTimeDataGrid.DataSource).TableName].GridColumnStyles["Gain"].HeaderText = resourceManager.GetString("srMultiplier");
				}
			}
		}
		/// <summary>
		/// Sets the data units combobox to the units appropriate for the output type and readings type chosen
		/// </summary>
		private void SetAppropriateFlowUnits()
		{
			// Decides from OutputRow alone, and writes the chosen default back to OutputRow's
			// DataUnits as well as selecting it. For Flow, the list is replaced only when the
			// stored unit does not belong to the readings type. A Totals row holding CumecsMean is
			// switched to TotalisedM3, while one already holding TotalisedML is left as it is.
			ComboBox cmbDataUnits = ((ComboBoxColumn)this.m_objOutputDateTimeDataGrid.TableStyles[PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName].GridColumnStyles["DataUnits"]).ComboBox;
			string dataUnit = PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataUnits"].ToString();
			if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Flow).ToString())
			{
				if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["ReadingsType"].ToString() == new ReadingsType(ReadingsTypeEnum.Totals).ToString())
				{	
					if(dataUnit != new DataUnitsType(DataUnitsEnum.TotalisedM3).ToString() && dataUnit != new DataUnitsType(DataUnitsEnum.TotalisedML).ToString())
					{
						cmbDataUnits.Items.Clear();
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.TotalisedM3));
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.TotalisedML));					
						cmbDataUnits.SelectedItem = cmbDataUnits.Items[ 0 ];
						PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataUnits"] = new DataUnitsType(DataUnitsEnum.TotalisedM3);
					}
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["ReadingsType"].ToString() == new ReadingsType(ReadingsTypeEnum.Measured).ToString())
				{
					if(dataUnit != new DataUnitsType(DataUnitsEnum.CumecsMin).ToString() && 
						dataUnit != new DataUnitsType(DataUnitsEnum.CumecsMax).ToString() && 
						dataUnit != new DataUnitsType(DataUnitsEnum.CumecsMean).ToString())
					{
						cmbDataUnits.Items.Clear();
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.CumecsMean));
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.CumecsMax));
						cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.CumecsMin));						
						cmbDataUnits.SelectedItem = cmbDataUnits.Items[ 0 ];
						PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataUnits"] = new DataUnitsType(DataUnitsEnum.CumecsMean);
					}
				}
			}else{
				// Volume and Level output reset the list and the stored unit on every call, so an
				// earlier choice for these types is replaced by TotalisedM3 or LevelM. Any other
				// non-Flow type leaves the list untouched.
				if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Volume).ToString())
				{
					cmbDataUnits.Items.Clear();
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.TotalisedM3));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.TotalisedML));					
					cmbDataUnits.SelectedItem = cmbDataUnits.Items[ 0 ];
					PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataUnits"] = new DataUnitsType(DataUnitsEnum.TotalisedM3);
				}else if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.Level).ToString())
				{
					cmbDataUnits.Items.Clear();
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.LevelM));
					cmbDataUnits.Items.Add(new DataUnitsType(DataUnitsEnum.VolumeM3));					
					cmbDataUnits.SelectedItem = cmbDataUnits.Items[ 0 ];
					PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataUnits"] = new DataUnitsType(DataUnitsEnum.LevelM);
				}
			}
						
		}

		/// <summary>
		/// Only names ending in .primecalc.xml are read, and the comparison is case-sensitive.
		/// After loading, the styles are reset and the Calculate state refreshed. The combo boxes
		/// are then rebuilt from the loaded output row, and last the output row is displayed.
		/// </summary>
		private void dlgOpenFile_FileOk(OpenFileDialog a_dlgOpenFile)
		{	
			//Check to see if the file chosen is one of the correct structure	
			if(a_dlgOpenFile.FileName.EndsWith(".primecalc.xml"))
			{
				PrimeCalcModule.PrimeCalcDataSet.Read(a_dlgOpenFile.FileName);
				selectionDataGrid_DataTypeSelected();
				selectionDataGrid_DataSelected();
				PrimeCalcModule.PrimeCalcDataSet.ShowOutputRow();
				
			}else
			{
				string caption =  resourceManager.GetString("srInvalidFile");
				string message = resourceManager.GetString("srExtensionOnly");
				ModelessMessageBox.Show(this.Parent, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Loads PrimePlant.xml from the folder the Closing handler writes to. Returns true only
		/// when the file existed and was read. A missing file returns false with no message, while
		/// any exception shows the unreadable-file message. Load ignores the return value.
		/// </summary>
		private bool OpenReservoirData()
		{
			bool bRet = false;
			try
			{
				DirectoryInfo primeCalcDir = new DirectoryInfo(PrimeCalcModule.GetDatabaseDirectory());
				string sFilePath = primeCalcDir.Parent.FullName + "\\PrimeCalc\\" + "PrimePlant.xml";
				FileInfo fi = new FileInfo(sFilePath);
				if(fi.Exists)
				{
					// The tank key binding is removed before the read and cleared again after it,
					// so the key text box is unbound while the tables are replaced and gets at
					// most one Text binding afterwards.
					m_objReservoirTankDataGrid.PrimaryKey.DataBindings.Clear();
					m_objPrimePlantDataSet.Read(sFilePath);
					m_objReservoirTankDataGrid.PrimaryKey.DataBindings.Clear();
					// If no tanks, leave it off
					if(m_objPrimePlantDataSet.ReservoirTank.DefaultView.Count != 0)
					{
						m_objReservoirTankDataGrid.PrimaryKey.DataBindings.Add("Text", m_objReservoirTankDataGrid.DataSource, "TankID");
						m_objReservoirTankDataGrid.Visible = true;
					}
					bRet = true;
				}
				// Runs whether or not the file exists, so the Shape list is filled on every load.
				SetReservoirLevelComboBoxes();
			}catch
			{
				ModelessMessageBox.Show(this.Parent, resourceManager.GetString("srPlantFileUnreadable"), resourceManager.GetString("srInvalidFile"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return bRet;
		}

		/// <summary>
		/// AddPlant returns the new row's position, or -1 on failure. On success the site grid
		/// moves to the new row and AddTank gives the site its first tank.
		/// </summary>
		private void AddReservoirSite()
		{
			// Dont have to worry about creating tank ID's as this is taken care of with the Data Set column type definition
			int newRow = m_objPrimePlantDataSet.AddPlant(DalleRex.PrimePlant.PlantType.ReservoirSite);
			if(newRow != -1)
			{
				// Move to new
				m_objReservoirSiteDataGrid.MoveToRow( newRow, m_objPrimePlantDataSet.Plant );
				AddTank();
			}
		}

		/// <summary>
		/// Needs at least one visible site and a current site row. The new tank's parent is the
		/// integer in the site grid's key text box. Every exception, including an unparsable key,
		/// is swallowed, so a failed add shows nothing.
		/// </summary>
		private void AddTank()
		{
			try
			{
				// No point trying to add a tank until a reservoir has been added
				if(m_objPrimePlantDataSet.Plant.DefaultView.Count > 0)
				{
					int iCurrRow = m_objReservoirSiteDataGrid.CurrentDataRowID;
					if(iCurrRow >= 0)
					{
						int newRow = m_objPrimePlantDataSet.AddReservoirTank(Int32.Parse(m_objReservoirSiteDataGrid.PrimaryKey.Text));
					
						// Rebind
						m_objReservoirTankDataGrid.PrimaryKey.DataBindings.Clear();
						// The tank key binding is rebuilt after every add, but only when the
						// filtered tank view has rows. With no rows the key text is emptied
						// instead, and the tank key handler answers that with a TankID = -1 level
						// filter.
						if(m_objPrimePlantDataSet.ReservoirTank.DefaultView.Count != 0)
						{
							// for displaying tank ID
							m_objReservoirTankDataGrid.PrimaryKey.DataBindings.Add("Text", m_objReservoirTankDataGrid.DataSource, "TankID");
						}else
						{
							m_objReservoirTankDataGrid.PrimaryKey.Text = "";
						}
						if(newRow != -1)
						{
							m_objReservoirTankDataGrid.MoveToRow( newRow, m_objPrimePlantDataSet.ReservoirTank );
						}
						
						m_objReservoirTankDataGrid.Visible = true;
					}
				}else
				{
					ModelessMessageBox.Show(this.Parent,resourceManager.GetString("srMustBelong"));
				}
			}
			catch{}
		}

		/// <summary>
		/// Returns the new level's ID, or -1 after warning the user.
		/// </summary>
		private int AddReservoirLevel()
		{
			// The parent tank is parsed from the tank grid's key text box. An empty or non-numeric
			// text throws, is caught, and leaves newRow at -1, so the warning below is shown.
			// menuItemAddLevel_Click does not use the returned value.
			int newRow = -1;
			try
			{
				int iTankID = Int32.Parse(m_objReservoirTankDataGrid.PrimaryKey.Text);
				newRow = m_objPrimePlantDataSet.AddReservoirLevel(iTankID);
				if(newRow != -1)
				{

					m_objReservoirLevelDataGrid.MoveToRow( newRow, m_objPrimePlantDataSet.ReservoirLevel );
					m_objReservoirLevelDataGrid.Visible = true;
				}

			}catch{}

			// Warning if level data can't be computed.
			if(newRow == -1)
			{
				string caption =  resourceManager.GetString("srInvalidData");
				string message = resourceManager.GetString("srVolumeDataMissing");
				ModelessMessageBox.Show(this.Parent, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return newRow;
		}

		/// <summary>
		/// Load attaches this to the tank grid's ReservoirLevelAdded event. It makes the level grid
		/// visible when the level view has rows and never hides it.
		/// </summary>
		private void reservoirLevelDataGrid_ReservoirLevelAdded()
		{
			// Change visibility
			if(m_objPrimePlantDataSet.ReservoirLevel.DefaultView.Count > 0)
			{
				m_objReservoirLevelDataGrid.Visible = true;
			}
		}

		/// <summary>
		/// Attached in Load to the level grid's ReservoirLevelChanged event; nothing happens while
		/// the grid has no current row.
		/// </summary>
		private void reservoirLevelDataGrid_ReservoirLevelChanged()
		{
			if(m_objReservoirLevelDataGrid.CurrentDataRowID != -1)
			{
				// SetArea receives the current row's key, its LevelID.
				// Set the area
				m_objPrimePlantDataSet.SetArea(m_objReservoirLevelDataGrid.CurrentDataRowID);
			}
		}

		/// <summary>
		/// Changing Dock away and back, and moving each width up and down by one pixel, makes a
		/// newly shown grid lay out its columns again. Neither step changes the final size.
		/// </summary>
		private void tabPrimeCalc_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Resizing the grid to make sure columns are all set to length they need to be.
			if(tabPrimeCalc.SelectedTab == tabPageDataSelection)
			{	
				m_objSelectionDataGrid.Dock = DockStyle.None;
				m_objSelectionDataGrid.Dock = DockStyle.Fill;
			}
			if(tabPrimeCalc.SelectedTab == tabPageSetup)
			{
				// Entering the setup page refreshes grid visibility and Calculate, then commits
				// pending edits in the dataset and in its selection, output and setup tables.
				CheckCalculateEnabledStatus();	
				m_objOutputDataGrid.Width = m_objOutputDataGrid.Width + 1;
				m_objOutputDataGrid.Width = m_objOutputDataGrid.Width - 1;

				m_objOutputDateTimeDataGrid.Width = m_objOutputDateTimeDataGrid.Width + 1;
				m_objOutputDateTimeDataGrid.Width = m_objOutputDateTimeDataGrid.Width - 1;
	
				setupDataGrid.Width = setupDataGrid.Width + 1;
				setupDataGrid.Width = setupDataGrid.Width - 1;
				
				PrimeCalcModule.PrimeCalcDataSet.AcceptChanges();
				PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.AcceptChanges();
				PrimeCalcModule.PrimeCalcDataSet.OutputRow.AcceptChanges();
				PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.AcceptChanges();
				PrimeCalcModule.PrimeCalcDataSet.AcceptChanges();
				PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.AcceptChanges();
				PrimeCalcModule.PrimeCalcDataSet.OutputRow.AcceptChanges();
				PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.AcceptChanges();
			}
		}

		private void CheckCalculateEnabledStatus()
		{
			PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.AcceptChanges();
			// The setup table is committed before its view is counted. No rows hides the three
			// setup-page grids and disables Calculate; one or more shows them and enables it.
			if(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.DefaultView.Count == 0)
			{
				m_objOutputDataGrid.Visible = false;
				m_objOutputDateTimeDataGrid.Visible = false;
				setupDataGrid.Visible = false;
				buttonCalculate.Enabled = false;
			}else
			{
				m_objOutputDataGrid.Visible = true;
				m_objOutputDateTimeDataGrid.Visible = true;
				setupDataGrid.Visible = true;
				buttonCalculate.Enabled = true;
			}
		}

		/// <summary>
		/// Handles text changes in the site grid's key text box. It commits the tank and level
		/// tables and titles the tank grid with the site name. It then filters the tank view to
		/// that PlantID and rebinds the tank key. Example: a site named Site A gives the caption
		/// "Reservoir Tanks - Site A", and an unnamed site gives "Reservoir Tanks". Any exception
		/// is swallowed, leaving the previous filter in place.
		/// </summary>
		private void PlantPrimaryKey_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				m_objPrimePlantDataSet.ReservoirTank.AcceptChanges();
				m_objPrimePlantDataSet.ReservoirLevel.AcceptChanges();

				// Reservoir tank window header
				string sReservoirTankCaption = "Reservoir Tanks";
				if(m_objReservoirSiteDataGrid.PlantName != "")
					sReservoirTankCaption = sReservoirTankCaption + " - ";
				m_objReservoirTankDataGrid.CaptionText = sReservoirTankCaption + m_objReservoirSiteDataGrid.PlantName;


				if(m_objReservoirSiteDataGrid.CurrentDataRowID != -1)
				{
					// The binding is removed before the filter changes and added back only if the
					// filtered view has rows. With no tanks the key text is emptied, and the tank
					// key handler then filters the levels on TankID = -1.
					m_objReservoirTankDataGrid.PrimaryKey.DataBindings.Clear();
					// This sets the current view row to only the ones we want to see
					m_objPrimePlantDataSet.ReservoirTank.DefaultView.RowFilter = "PlantID = " + ((TextBox)sender).Text;
					// If no tanks, leave it off
					if(m_objPrimePlantDataSet.ReservoirTank.DefaultView.Count != 0)
					{
						// for displaying tank ID
						m_objReservoirTankDataGrid.PrimaryKey.DataBindings.Add("Text", m_objReservoirTankDataGrid.DataSource, "TankID");
					}else{
						m_objReservoirTankDataGrid.PrimaryKey.Text = "";
					}
				}
			}catch{}
		}

		/// <summary>
		/// Carries the master-detail filtering one level down. The level view is limited to the
		/// current tank, and the tank and level grids are shown only while their views have rows.
		/// </summary>
		private void ReservoirTankPrimaryKey_TextChanged(object sender, System.EventArgs e)
		{
			// This sets the current view row to only the ones we want to see
			m_objPrimePlantDataSet.ReservoirLevel.AcceptChanges();
			if(((TextBox)sender).Text != "")
			{
				m_objPrimePlantDataSet.ReservoirLevel.DefaultView.RowFilter = "TankID = " + ((TextBox)sender).Text;
			}else{
				// An empty key would make an invalid filter expression, so -1 is used instead.
				m_objPrimePlantDataSet.ReservoirLevel.DefaultView.RowFilter = "TankID = " + -1;
			}

			if(m_objPrimePlantDataSet.ReservoirTank.DefaultView.Count > 0)
			{
				m_objReservoirTankDataGrid.Visible = true;
			}else
			{
				m_objReservoirTankDataGrid.Visible = false;
			}

			if(m_objPrimePlantDataSet.ReservoirLevel.DefaultView.Count > 0)
			{
				m_objReservoirLevelDataGrid.Visible = true;
			}else
			{
				m_objReservoirLevelDataGrid.Visible = false;
			}
		}

		/// <summary>
		/// Keeps the level grid visible only while the level view has rows, then shows the current
		/// level's stored Shape in the profile. A missing row or failed lookup leaves the profile
		/// unchanged.
		/// </summary>
		private void ReservoirLevelPrimaryKey_TextChanged(object sender, System.EventArgs e)
		{
			if(m_objPrimePlantDataSet.ReservoirLevel.DefaultView.Count > 0)
			{
				m_objReservoirLevelDataGrid.Visible = true;
			}else
			{
				m_objReservoirLevelDataGrid.Visible = false;
			}

			try
			{
			
				DataRow levelRow = m_objPrimePlantDataSet.ReservoirLevel.Rows.Find(m_objReservoirLevelDataGrid.CurrentDataRowID);
				if(levelRow != null)
				{
					m_objProfile.Shape = levelRow["Shape"].ToString();
				}
			}catch{}
		}

		/// <summary>
		/// Reads the shape from the current level row rather than from the combo box. It then calls
		/// SetDimensions with that level's ID. Any failure, such as no matching row, is swallowed.
		/// </summary>
		private void ShapeComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			try
			{
				if(m_objReservoirLevelDataGrid.CurrentDataRowID != -1)
				{
					string sShape = m_objPrimePlantDataSet.ReservoirLevel.Rows.Find(m_objReservoirLevelDataGrid.CurrentDataRowID)["Shape"].ToString();
					m_objProfile.Shape = sShape;
					m_objPrimePlantDataSet.SetDimensions(m_objReservoirLevelDataGrid.CurrentDataRowID);
				}
			}catch{}
		}

		private void menuItemNewReservoirSite_Click(object sender, System.EventArgs e)
		{
			AddReservoirSite();
		}

		/// <summary>
		/// Removes the current site row by its ID; nothing happens while the grid has no current
		/// row (-1).
		/// </summary>
		private void menuItemDeleteReservoirSite_Click(object sender, System.EventArgs e)
		{
			if(m_objReservoirSiteDataGrid.CurrentDataRowID != -1)
			{
				m_objPrimePlantDataSet.Plant.RemoveRow(m_objReservoirSiteDataGrid.CurrentDataRowID);
			}
		}

		/// <summary>
		/// Rebuilds the table styles of the three setup-page grids. Callers use it whenever the
		/// selection is cleared or its data type changes.
		/// </summary>
		private void ResetOutputTableStyles()
		{
			m_objOutputDataGrid.SetTableStyle();	
			m_objOutputDateTimeDataGrid.SetTableStyle();
			setupDataGrid.SetTableStyle();
		}

		/// <summary>
		/// Pending edits in the dataset and its selection, output and setup tables are committed
		/// before the module calculates.
		/// </summary>
		private void buttonCalculate_Click(object sender, System.EventArgs e)
		{
			// In order to get rid of a bit of recursion
			PrimeCalcModule.PrimeCalcDataSet.AcceptChanges();
			PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.AcceptChanges();
			PrimeCalcModule.PrimeCalcDataSet.OutputRow.AcceptChanges();
			PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.AcceptChanges();
			m_objPrimeCalcModule.Calculate();
		}

		private void setupDataGrid_Navigate(object sender, System.Windows.Forms.NavigateEventArgs e)
		{
			// When navigating forward, the manual readings already saved for the site are read in from file.
			// When navigating back, the manual readings are written out to the file, overwriting the old one.
			// The readings type, units and interval of the manual readings are fixed.
			LanguageConversion languageConvert = new LanguageConversion();
			// The manual readings file name is built from the current setup row's Site and the
			// output row's Type text. Example: site Site A with output type T gives Site A\1
			// Minute Cumulative Total Manual T Readings.log.xml under the database directory.
			string logFunction = new ReadingsType( ReadingsTypeEnum.Totals ).ToString();
			string units = "m^3";
			TimeSpan ts = TimeSpan.FromSeconds( 60 );
			
			// Rows.Find takes the key of the grid's current row, its ID.
			string siteName = PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.Rows.Find(setupDataGrid.CurrentDataRowID)["Site"].ToString();
			string valueBeingCalculated = PrimeCalcModule.PrimeCalcDataSet.OutputRow["Type"].ToString();
			

			string fileName = PrimeCalcModule.GetDatabaseDirectory() + "\\" + siteName + "\\" + "1 Minute Cumulative Total Manual " + valueBeingCalculated +" Readings.log.xml";
			FileInfo fi = new FileInfo(fileName);
		
			// Read manual data in
			if(e.Forward)
			{
				// Disable calculate button. Therefore, only allows history to be updated one at a time (less recursion!)
				buttonCalculate.Enabled = false;
				// Clear any existing data
				PrimeCalcModule.PrimeCalcDataSet.ManualReading.AcceptChanges();
				// Existing manual rows are committed and then cleared, so the table holds only the
				// readings loaded for this site.
				PrimeCalcModule.PrimeCalcDataSet.ManualReading.Rows.Clear();
				if(fi.Exists)
				{
					XmlDocument doc = new XmlDocument();
					// With no XmlResolver set, loading the file fetches no external resources it
					// refers to.
					doc.XmlResolver = null;
					doc.Load( fileName );
					XmlNodeList xmlNodeListLoggedData = doc.GetElementsByTagName("LoggedData");
					XmlNodeList xmlNodeLoggedDataChildren = doc.GetElementsByTagName("d");

					// Each LoggedData element yields one row. Its DTG attribute is parsed with the
					// current culture's date format, and its first child's text with
					// LanguageConversion's number format. Nothing in this loop catches parse
					// errors.
					for(int i = 0; i < xmlNodeListLoggedData.Count; i++)
					{
						DataRow NewDataRow = PrimeCalcModule.PrimeCalcDataSet.ManualReading.NewRow();
						// Each manual reading is tied to the ID of the setup grid's current row.
						NewDataRow["PlantID"] = setupDataGrid.CurrentDataRowID;
						NewDataRow["DateTime"] = DateTime.Parse( xmlNodeListLoggedData[i].Attributes.GetNamedItem("DTG").Value );
						NewDataRow["Reading"] = Double.Parse(xmlNodeListLoggedData[i].FirstChild.InnerText, languageConvert.NumberFormat );

						PrimeCalcModule.PrimeCalcDataSet.ManualReading.Rows.Add( NewDataRow );
					}
					PrimeCalcModule.PrimeCalcDataSet.ManualReading.AcceptChanges();
				}
				PrimeCalcModule.PrimeCalcDataSet.ShowManualReadingsRow();
			}else
			{
				// Navigating back asks before overwriting. Whatever the answer, the manual rows
				// are then discarded, the combo boxes rebuilt, Calculate re-enabled and the output
				// row shown again.
				string caption = resourceManager.GetString("srSaveManualReadings");
				string message = resourceManager.GetString("srOverwriteExisting");
			
				// Print out to file
				if(ModelessMessageBox.Show(this.Parent, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
								ArrayList objValues = new ArrayList();
								ArrayList objDateTimes = new ArrayList();
				
								LoggingFunction objLoggingFunction = new LoggingFunction();
								DateTime dtTimeNow = DateTime.Now;
								double dblValue;

								// A row whose Reading cannot be cast to double, such as an empty
								// reading, throws inside the try and is skipped.
								foreach(DataRow dr in PrimeCalcModule.PrimeCalcDataSet.ManualReading.Rows)
								{
									if((dr["DateTime"] != DBNull.Value) && (dr["Reading"] != null))
									{
										try
										{
											if((dr["DateTime"] != DBNull.Value) && (dr["Reading"] != null))
											{
												dtTimeNow = (DateTime)dr["DateTime"];
												// Seconds are removed to fit the one-minute
												// interval, so 10:15:42 becomes 10:15:00; fractions
												// of a second are not removed.
												dtTimeNow = dtTimeNow.AddSeconds(-1.0 * dtTimeNow.Second);
												dblValue = (double)dr["Reading"];

												objValues.Add(dblValue);	
												objDateTimes.Add(dtTimeNow);
											}
										}catch{}
									}
								}
								objLoggingFunction.Name = "Manual " + valueBeingCalculated + " Readings";
								// The type, readings type and units are parsed back from the
								// display strings fixed at the top of this handler.
								objLoggingFunction.Type = new LoggingFunctionType(LoggingFunctionType.Parse(valueBeingCalculated));
								objLoggingFunction.ReadingsType = new ReadingsType(ReadingsType.Parse(logFunction));
								objLoggingFunction.DataInterval = ts;
								objLoggingFunction.DataUnits = new DataUnitsType(DataUnitsType.Parse(units));
								objLoggingFunction.SiteName = siteName;		
								// Each gathered reading goes into the series at its own time
								for(int i = 0; i < objValues.Count; i++)
								{
									// The unit passed for each block is the one just assigned, so
									// every reading is stored in m^3.
									objLoggingFunction.AddLoggedDataBlock((DateTime)objDateTimes[i], new ArrayList(new object[] { objValues[i] }), (DataUnitsEnum)objLoggingFunction.DataUnits);
								}

								// Need to save it to the database
								SaveLoggedData(objLoggingFunction);	

								// The series is saved through the host first; then the same
								// readings overwrite the per-site file. A null encoding makes
								// XmlTextWriter write UTF-8. The layout matches what the forward
								// branch reads: one LoggedData element per reading, with a DTG
								// attribute and a d child.
								XmlTextWriter w = new XmlTextWriter(fileName, null);
								w.Formatting = Formatting.Indented;
								w.WriteStartElement("Site");	
								w.WriteAttributeString("ID", siteName);
								w.WriteAttributeString("Cat", "sitename");
																						
								w.WriteStartElement("LoggingFunction");
								w.WriteAttributeString("Name", "Manual Flow Readings");
								w.WriteAttributeString("Type", valueBeingCalculated);
								w.WriteAttributeString("ReadingsType", logFunction);
								// The interval is stored in seconds, which is 60 here.
								w.WriteAttributeString("Interval", ts.TotalSeconds.ToString());
								w.WriteAttributeString("Units", units);
									
								for(int i = 0; i < objValues.Count; i++)
								{
									w.WriteStartElement("LoggedData");
									// DTG is written with DateTime.ToString, so it parses back
									// correctly only under the same culture the forward branch
									// uses.
									w.WriteAttributeString("DTG", objDateTimes[ i ].ToString());
									w.WriteElementString("d", objValues[ i ].ToString());
									w.WriteEndElement();
								}
								w.WriteEndElement();
								w.WriteEndElement();
								w.Flush();
								w.Close();

				}
				PrimeCalcModule.PrimeCalcDataSet.ManualReading.Rows.Clear();
				SetDataGridComboBoxes();
				buttonCalculate.Enabled = true;
				// Set output results
				PrimeCalcModule.PrimeCalcDataSet.ShowOutputRow();
			}
		}

		private void SetReservoirLevelComboBoxes()
		{
			ComboBox cmb;
			cmb = ((ComboBoxColumn)m_objReservoirLevelDataGrid.TableStyles[m_objPrimePlantDataSet.ReservoirLevel.TableName].GridColumnStyles["Shape"]).ComboBox;
			
			// These items are the ReservoirSurfaceArea names, and the shape column stores them as
			// text. Load and OpenReservoirData both call this, so the list is filled afresh.
			cmb.Items.Clear();
			cmb.Items.Add(DalleRex.PrimePlant.ReservoirSurfaceArea.Rectangular.ToString());
			cmb.Items.Add(DalleRex.PrimePlant.ReservoirSurfaceArea.Circular.ToString());

			cmb.Items.Add( DalleRex.PrimePlant.ReservoirSurfaceArea.User_Defined.ToString() );
			// Removing before adding keeps one subscription across the repeated calls.
			cmb.SelectedValueChanged-= new EventHandler(ShapeComboBox_SelectedValueChanged);
			cmb.SelectedValueChanged+= new EventHandler(ShapeComboBox_SelectedValueChanged);
		}

		private void contextMenuDataSelection_Popup(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Allows adding logged data from the database window.
		/// </summary>
		private void menuItemAddDatabaseSelection_Click(object sender, System.EventArgs e)
		{
			// Execute a Selected Node Command
			ArrayList objReturned;
			PlugCmd objBrowseWindowCmd = new PlugCmd(m_objSourcePlugIn, "BrowseWindow", "getselectedloggeddata", null);
			
			// It bubbles through the main module back to this plugin because we are feeding in this plugin as a 
			// parent.
			if( (m_objSourcePlugIn.Host.ExecuteReturn(objBrowseWindowCmd, out objReturned)) &&
				(objReturned.Count != 0) &&
				(objReturned[ 0 ].GetType() == typeof(PlugCmd)))
			{
				PlugCmd objBrowseWindowReturnedCmd = (PlugCmd)objReturned[ 0 ];

				if(objBrowseWindowReturnedCmd.ArgOut != null)
				{
					// ArgOut holds pairs, a PWObject followed by its LoggingFunction, so the loop
					// advances i twice per pass. Example: an ArgOut of four items adds two
					// selection rows.
					for(int i = 0; i < ((ArrayList)objBrowseWindowReturnedCmd.ArgOut).Count; )
					{
						PWObject objReturnedPWObject = (PWObject)((ArrayList)objBrowseWindowReturnedCmd.ArgOut)[i++];
						LoggingFunction objLoggingFunction = (LoggingFunction)((ArrayList)objBrowseWindowReturnedCmd.ArgOut)[i++];
						setupDataGrid.SelectionDataTable.AddRow(objReturnedPWObject, objLoggingFunction);
					}
				}
			}
		}
		/// <summary>
		/// Removes the current row from the selection and setup tables
		/// </summary>
		private void menuItemRemoveRow_Click(object sender, System.EventArgs e)
		{	
			// The current selection row is found by its ID. If its Site and FullDescription match
			// the output row, those two fields are blanked first. The matching setup row is
			// removed next. The output styles are reset when the selection or setup view becomes
			// empty, and in the first case the selection is also cleared.
			if(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.Rows.Count > 0)
			{
				int selectionID = m_objSelectionDataGrid.CurrentDataRowID;
				DataRow selectionRow = PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.Rows.Find( selectionID );
				if(selectionRow != null)
				{
					if(object.Equals(selectionRow["Site"], PrimeCalcModule.PrimeCalcDataSet.OutputRow["Site"]) &&
						object.Equals(selectionRow["FullDescription"], PrimeCalcModule.PrimeCalcDataSet.OutputRow["FullDescription"]))
					{
						PrimeCalcModule.PrimeCalcDataSet.OutputRow["Site"] = "";
						PrimeCalcModule.PrimeCalcDataSet.OutputRow["FullDescription"] = "";
					}

					// Remove row in the data selection table
					PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.RemoveRow( selectionRow ); 
					
					// The setup row keeps the ID of the selection row removed above; an unticked row has none.
					selectionRow = PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.Rows.Find( selectionID );
					// Remove correspinding row in the setup datatable
					PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.RemoveRow( selectionRow ); 
					
					// If selection table now has no rows, clear the selection and reset the output tables.
					if(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.DefaultView.Count == 0)
					{
						// Resets site to default and outputrow to default and clears manual readings
						PrimeCalcModule.PrimeCalcDataSet.ClearSelection();
						// ResetoutputTables
						ResetOutputTableStyles();
	
					}else
					{
						// ResetoutputTables
						if(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.DefaultView.Count == 0)
						{
							ResetOutputTableStyles();
						}
					}
				}
			}
		}

		private void menuItemRemoveUnselected_Click(object sender, System.EventArgs e)
		{	
			// IDs are collected first and the rows removed afterwards, because removing rows while
			// enumerating Rows would break the enumeration. Only the selection table changes here;
			// setup rows and the output row stay as they are.
			ArrayList removedRows = new ArrayList();
			foreach(DataRow selectionRow in PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.Rows)
			{
				if(!(bool)selectionRow["Select"])
				{
					removedRows.Add((int)selectionRow["ID"]);
				}
			}
			foreach(int id in removedRows)
			{
				DataRow selectionRow = PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.Rows.Find( id );
				PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.RemoveRow( selectionRow ); 									
			}
		}

		private void menuItemRemoveAll_Click(object sender, System.EventArgs e)
		{
			// Remove logged data and reset output row to default case
			PrimeCalcModule.PrimeCalcDataSet.ClearPrimeCalcDataSet();
			// ResetoutputTables
			ResetOutputTableStyles();
		}

		private void menuItemDeselectAll_Click(object sender, System.EventArgs e)
		{
			// Resets site to default, outputrow to default and clears manual readings
			PrimeCalcModule.PrimeCalcDataSet.ClearSelection();
			// ResetoutputTables
			ResetOutputTableStyles();
			// Calculate stays disabled until CheckCalculateEnabledStatus runs again, for example
			// when the setup page is entered.
			buttonCalculate.Enabled = false;
		}

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			// The filter only narrows what the dialog lists; dlgOpenFile_FileOk checks the name
			// again before reading.
			OpenFileDialog dlgOpenFile = new OpenFileDialog();
			dlgOpenFile.Filter = "PrimeCalc (*.primecalc.xml)|*.primecalc.xml";
			if(dlgOpenFile.ShowDialog() == DialogResult.OK)
			{
				dlgOpenFile_FileOk(dlgOpenFile);
			}
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			PrimeCalcModule.PrimeCalcDataSet.Save();
		}

		private void menuItemSiteDetailsSetDatabaseSelection_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A DataSourceRoot selection supplies its own name, and a Site selection its
				// parent's name, to both the output row and the manual reading row. Any other type
				// shows a message. A null selection throws and is swallowed, leaving both rows
				// unchanged.
				PWObject objPWObject = GetSelectedPWObject();
				
				if(objPWObject.DataObjectType == ObjectType.DataSourceRoot)
				{
					PrimeCalcModule.PrimeCalcDataSet.OutputRow["Site"] = objPWObject.Name;
					PrimeCalcModule.PrimeCalcDataSet.ManualReadingRow["Site"] = objPWObject.Name;
				}else if(objPWObject.DataObjectType == ObjectType.Site)
				{
					PrimeCalcModule.PrimeCalcDataSet.OutputRow["Site"] = objPWObject.Parent.Name;
					PrimeCalcModule.PrimeCalcDataSet.ManualReadingRow["Site"] = objPWObject.Parent.Name;
				}else
				{
					string caption =  resourceManager.GetString("srIncompatibleSelection");
					string message = resourceManager.GetString("srCurrentSelection") + " " + objPWObject.DataObjectType + " " + resourceManager.GetString("srSelectASite");
					ModelessMessageBox.Show(this.Parent, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}catch{}
		}

		private void menuItemClearReservoirSiteDetails_Click(object sender, System.EventArgs e)
		{
			// Tests the static PrimeCalcModule.PrimePlantDataSet, the same object as
			// m_objPrimePlantDataSet once Load has run, then blanks the site link of the current
			// plant row.
			if((m_objReservoirSiteDataGrid.CurrentDataRowID >= 0) && (PrimeCalcModule.PrimePlantDataSet.Plant.DefaultView.Count > 0))
			{
				m_objPrimePlantDataSet.Plant.Rows.Find(m_objReservoirSiteDataGrid.CurrentDataRowID)["Site"] = "";
			}
		}

		private void menuItemSetReservoirSiteDetails_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Applies the same site-name rule as the output site details to the current plant
				// row; failures, including an empty selection, are swallowed.
				if((m_objReservoirSiteDataGrid.CurrentDataRowID >= 0) && (PrimeCalcModule.PrimePlantDataSet.Plant.DefaultView.Count > 0))
				{
					PWObject objPWObject = GetSelectedPWObject();
				
					if(objPWObject.DataObjectType == ObjectType.DataSourceRoot)
					{
						m_objPrimePlantDataSet.Plant.Rows.Find(m_objReservoirSiteDataGrid.CurrentDataRowID)["Site"] = objPWObject.Name;
					}else if(objPWObject.DataObjectType == ObjectType.Site)
					{
						m_objPrimePlantDataSet.Plant.Rows.Find(m_objReservoirSiteDataGrid.CurrentDataRowID)["Site"] = objPWObject.Parent.Name;
					}else
					{
						string caption =  resourceManager.GetString("srIncompatibleSelection");
						string message = resourceManager.GetString("srCurrentSelection") + " " + objPWObject.DataObjectType + " " + resourceManager.GetString("srSelectASite");
						ModelessMessageBox.Show(this.Parent, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				
				}
			}catch{}
		}

		private void menuItemResetOutputData_Click(object sender, System.EventArgs e)
		{
			// Once the settings are reset, the combo boxes are rebuilt to match the reset output
			// row.
			PrimeCalcModule.PrimeCalcDataSet.ResetOutputDataSettings();
			SetDataGridComboBoxes();
		}
	
		private void menuItemResetSiteDetails_Click(object sender, System.EventArgs e)
		{
			PrimeCalcModule.PrimeCalcDataSet.ResetSiteDetails();
		}

		private void menuItemRemoveSelectedLevel_Click(object sender, System.EventArgs e)
		{
			// Removes the current level by its ID; nothing happens while the level grid has no
			// current row.
			int iCurrRow = m_objReservoirLevelDataGrid.CurrentDataRowID;
			if(iCurrRow != -1)
			{
				m_objPrimePlantDataSet.RemoveReservoirLevel(iCurrRow);
			}
			
		}

		private void menuItemRemoveAllLevels_Click(object sender, System.EventArgs e)
		{
			// Removes every level of the current tank, so the ID comes from the tank grid rather
			// than the level grid.
			int iCurrRow = m_objReservoirTankDataGrid.CurrentDataRowID;
			if(iCurrRow != -1)
			{
				m_objPrimePlantDataSet.RemoveAllChildLevels(iCurrRow);
			}
		}

		private void menuItemRemoveSelectedTank_Click(object sender, System.EventArgs e)
		{
			// Removes the current tank by its ID; nothing happens while the tank grid has no
			// current row.
			int iCurrRow = m_objReservoirTankDataGrid.CurrentDataRowID;
			if(iCurrRow != -1)
			{
				m_objPrimePlantDataSet.RemoveReservoirTank(iCurrRow);
			}
		}

		private void menuItemRemoveAllTanks_Click(object sender, System.EventArgs e)
		{
			// Need to unbind here
			int iCurrRow = m_objReservoirSiteDataGrid.CurrentDataRowID;
			// The tank key binding is removed before the tanks go. It is rebuilt only if the tank
			// view still has rows; otherwise the tank grid keeps its previous visibility.
			m_objReservoirTankDataGrid.PrimaryKey.DataBindings.Clear();
			
			if(iCurrRow != -1)
			{
				m_objPrimePlantDataSet.RemoveAllChildTanks(iCurrRow);
			}

			// Rebind
			if(m_objPrimePlantDataSet.ReservoirTank.DefaultView.Count != 0)
			{
				m_objReservoirTankDataGrid.PrimaryKey.DataBindings.Add("Text", m_objReservoirTankDataGrid.DataSource, "TankID");
				m_objReservoirTankDataGrid.Visible = true;
			}
		}

		private void menuItemAddLevel_Click(object sender, System.EventArgs e)
		{
			AddReservoirLevel();
		}

		private void menuItemAddTank_Click(object sender, System.EventArgs e)
		{
			AddTank();
		}

		/// <summary>
		/// The constructor attaches this to every control. A drag is accepted as a copy only when
		/// it carries a PWObject; anything else gets no drop effect.
		/// </summary>
		private void m_objSelectionDataGrid_DragEnter(object sender, DragEventArgs e) 
		{			
			// Can only copy over logged data.
			if(e.Data.GetDataPresent(typeof(PWObject)))
			{
				e.Effect = DragDropEffects.Copy;
			}else
			{
				e.Effect = DragDropEffects.None;
			}

		}

		private void m_objSelectionDataGrid_DragDrop(object sender, DragEventArgs e) 
		{
			if(e.Data.GetDataPresent(typeof(PWObject))) 
			{
				// The dropped object goes to DataBase.RecurseLoggedData with the host and this
				// plug-in's ID; this handler adds no row directly.
				PWObject objPWObject = (PWObject)e.Data.GetData(typeof(PWObject));
				DalleRex.DataBaseLibrary.DataBase.RecurseLoggedData(m_objSourcePlugIn.Host, objPWObject, m_objSourcePlugIn.PlugID);
			}
		}
 
		private void frmPrimeCalc_Load(object sender, System.EventArgs e)
		{
	 		// Wires the form to its data. The calculation grids are bound to the shared
	 		// PrimeCalcDataSet tables, and the plant grids to a new PrimePlantDataSet that is then
	 		// filled from PrimePlant.xml. Handlers that read these data sets are attached here,
	 		// after the tables are bound.
	 		m_objPrimeCalcModule = new PrimeCalcModule(new delegateGetLoggedData(GetLoggedData),new delegateSaveLoggedData(SaveLoggedData));
			// Table hold formulas for output
			m_objSelectionDataGrid.DataSource = PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable;	
			// Both selection grid events feed the output rebuild, and the output grid's
			// DataSelected below uses the same handler.
			m_objSelectionDataGrid.DataTypeSelected +=new DataTypeSelectedEventHandler(selectionDataGrid_DataTypeSelected);
			m_objSelectionDataGrid.DataSelected +=new DataSelectedEventHandler(selectionDataGrid_DataSelected);
				
			setupDataGrid.DataSource = PrimeCalcModule.PrimeCalcDataSet.SetupDataTable;	
		
			// Two grids show the same OutputDataTable with different table styles, which splits
			// the output settings across them.
			m_objOutputDataGrid.SelectedTableStyle = "OutputData";
			m_objOutputDataGrid.DataSource = PrimeCalcModule.PrimeCalcDataSet.OutputDataTable;
			m_objOutputDataGrid.DataSelected +=new DataSelectedEventHandler(selectionDataGrid_DataSelected);
			
			m_objOutputDateTimeDataGrid.SelectedTableStyle = "OutputSettings";
			m_objOutputDateTimeDataGrid.DataSource = PrimeCalcModule.PrimeCalcDataSet.OutputDataTable;
			
			// Load up plant stuff
			m_objPrimePlantDataSet = new PrimePlantDataSet();
			PrimeCalcModule.PrimePlantDataSet = m_objPrimePlantDataSet;

			// Assuming it will there - focus on reservoir site type only. Filter on the view
			m_objReservoirSiteDataGrid.PrimePlantDataSet = m_objPrimePlantDataSet;
			m_objReservoirSiteDataGrid.DataSource = m_objPrimePlantDataSet.Plant;
			// The site grid shows only reservoir-site plants; the filter compares the Type column
			// with the enum's integer value.
			m_objPrimePlantDataSet.Plant.DefaultView.RowFilter = "Type = " + ((int) PlantType.ReservoirSite).ToString();
			// An event that happens when the text property for the primary key is changed
			m_objReservoirSiteDataGrid.PrimaryKey.TextChanged += new EventHandler(PlantPrimaryKey_TextChanged);
			
			m_objReservoirTankDataGrid.PrimePlantDataSet = m_objPrimePlantDataSet;
			m_objReservoirTankDataGrid.DataSource = m_objPrimePlantDataSet.ReservoirTank;
			// An event that happens when the text property for the primary key is changed
			m_objReservoirTankDataGrid.PrimaryKey.TextChanged += new EventHandler(ReservoirTankPrimaryKey_TextChanged);
			// A calculate volume (wave front) event
			m_objReservoirTankDataGrid.ReservoirLevelAdded += new ReservoirLevelAddedEventHandler(reservoirLevelDataGrid_ReservoirLevelAdded);

			m_objReservoirLevelDataGrid.PrimePlantDataSet = m_objPrimePlantDataSet;
			m_objReservoirLevelDataGrid.DataSource = m_objPrimePlantDataSet.ReservoirLevel;
			// An event that happens when the text property for the primary key is changed
			m_objReservoirLevelDataGrid.PrimaryKey.TextChanged+= new EventHandler(ReservoirLevelPrimaryKey_TextChanged);
			m_objReservoirLevelDataGrid.ReservoirLevelChanged +=new ReservoirLevelChangedEventHandler(reservoirLevelDataGrid_ReservoirLevelChanged);

			// No adding because of dependancies
			m_objPrimePlantDataSet.Plant.DefaultView.AllowNew = false;
			// With AllowNew off on the three views and navigation off on the three grids, the
			// grids offer no new-row line. Rows come only from the context menu actions.
			m_objPrimePlantDataSet.ReservoirTank.DefaultView.AllowNew = false;
			m_objPrimePlantDataSet.ReservoirLevel.DefaultView.AllowNew = false;
			m_objReservoirSiteDataGrid.AllowNavigation = false;
			m_objReservoirTankDataGrid.AllowNavigation = false;
			m_objReservoirLevelDataGrid.AllowNavigation = false;

			m_objProfile = new ReservoirProfile();
			// The profile control sits at a fixed point on the plant page, anchored bottom-left.
			m_objProfile.Location = new System.Drawing.Point(555, 40);
			m_objProfile.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
			tabPagePlantDetails.Controls.Add(m_objProfile);
			SetReservoirLevelComboBoxes();
			
			setupDataGrid.Navigate += new NavigateEventHandler(setupDataGrid_Navigate);
			// Reading the plant file comes after the bindings, key handlers and Shape list are set
			// up, so the loaded rows appear through the bound grids.
			OpenReservoirData();

			// In order to get rid of a bit of recursion
			PrimeCalcModule.PrimeCalcDataSet.AcceptChanges();
			PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.AcceptChanges();
			PrimeCalcModule.PrimeCalcDataSet.OutputRow.AcceptChanges();
			PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.AcceptChanges();
		}
		#endregion // Private Methods
	}	
}
