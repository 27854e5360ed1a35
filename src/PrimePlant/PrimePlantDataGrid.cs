/*
 * Shows one of the plant, reservoir tank or reservoir level tables of a shared PrimePlantDataSet,
 * which must be assigned before the grid handles input because every handler reads its tables.
 * SetTableStyle and each handler pick a branch by comparing DataSource by reference with those
 * three tables. Navigation keys, cell changes, leaving the grid and clicks outside a cell commit
 * the shown table with AcceptChanges, but the plant table is committed only on the navigation
 * keys. Committing the tank table can create a first level row and raise ReservoirLevelAdded, and
 * committing the level table always raises ReservoirLevelChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DalleRex.CommonData;
using DalleRex.CommonLib;

namespace DalleRex.PrimePlant
{
	/// <summary>
	/// Provides method and behaviour for displaying plant, reservoir tank
	/// and reservoir level table data
	/// </summary>
	public class PrimePlantDataGrid : DalleRexDataGrid
	{
		#region Class variables
		/// <summary>
		/// Holds the tables that DataSource is compared against; this grid only stores it and never
		/// builds it.
		/// </summary>
		private PrimePlantDataSet		primePlantDataSet;
		/// <summary>
		/// Created in InitializeComponent and released in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Events
		/// <summary>
		/// Raised without arguments, and only when committing the tank table actually added a level
		/// row.
		/// </summary>
		public event ReservoirLevelAddedEventHandler	ReservoirLevelAdded;
		/// <summary>
		/// Raised without arguments after every commit of the level table, even when nothing in it
		/// changed.
		/// </summary>
		public event ReservoirLevelChangedEventHandler	ReservoirLevelChanged;

		#endregion
		#region Properties
		public PrimePlantDataSet PrimePlantDataSet 
		{
			get
			{
				return primePlantDataSet;
			}
			set
			{
				primePlantDataSet = value;
			}
		}
	
		public string PlantName
		{
			get
			{
				string name = "";

				try
				{
					// The current row's key is taken as its place in the plant default view, so
					// it follows any sort or filter on that view. With no current row the name
					// stays empty.
					if (this.CurrentDataRowID != -1)
					{
						name = primePlantDataSet.Plant.DefaultView[this.CurrentDataRowID]["Name"].ToString();
					}
				}
				catch{}
				
				// Any failure while reading the row, such as an index past the end of the view, is
				// swallowed and leaves the name empty.
				return name;
			}
		}
		#endregion
		#region Constructors
		public PrimePlantDataGrid()
		{
			InitializeComponent();
			
			this.txtPrimaryKey.TextChanged += new System.EventHandler(this.txtPrimaryKey_TextChanged);
		}
		#endregion
		#region Class Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on explicit disposal, while the base grid is
			// disposed in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		#endregion
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		#region Public Functions
		/// <summary>
		/// Set the table style for the table currently bound to the grid.
		/// </summary>
		public override void SetTableStyle()
		{
			if (this.primePlantDataSet != null)
			{
				#region Table Styles
				// Styles are cleared first, so only the style for the current source remains. If
				// DataSource is none of the three tables, the grid ends up with no custom style.
				this.TableStyles.Clear();
				// This is a reference comparison, so a DataView over the same table matches no
				// branch.
				if (this.DataSource == this.primePlantDataSet.Plant)
				{
					DataGridTableStyle plantTableStyle = new DataGridTableStyle();
					plantTableStyle.GridLineColor = System.Drawing.SystemColors.ControlDark;
					plantTableStyle.MappingName = this.primePlantDataSet.Plant.TableName;
					// Each ColumnStyle getter builds a new column object, so one style is never
					// shared between grids or between calls.
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.Plant.ColumnStyleName);
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.Plant.ColumnStyleSite);
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.Plant.ColumnStyleDescription);

					this.TableStyles.Add(plantTableStyle);
					// The extra 20 is added after SetDataGridWidth in every branch, so all three
					// tables get the same added width.
					this.SetDataGridWidth(plantTableStyle, 100);
					this.Width += 20;
				}
				else if (this.DataSource == this.primePlantDataSet.ReservoirTank)
				{
					DataGridTableStyle plantTableStyle = new DataGridTableStyle();
					plantTableStyle.GridLineColor = System.Drawing.SystemColors.ControlDark;
					plantTableStyle.MappingName = this.primePlantDataSet.ReservoirTank.TableName;
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.ReservoirTank.ColumnStyleTankName);
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.ReservoirTank.ColumnStyleInService);
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.ReservoirTank.ColumnStyleVolume);
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.ReservoirTank.ColumnStyleDepth);

					this.TableStyles.Add(plantTableStyle);
					this.SetDataGridWidth(plantTableStyle, 100);
					this.Width += 20;
				}
				else if (this.DataSource == this.primePlantDataSet.ReservoirLevel)
				{
					DataGridTableStyle plantTableStyle = new DataGridTableStyle();
					plantTableStyle.GridLineColor = System.Drawing.SystemColors.ControlDark;
					plantTableStyle.MappingName = this.primePlantDataSet.ReservoirLevel.TableName;
					// Six level columns are shown, and Interpolate is left out.
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.ReservoirLevel.ColumnStyleDepth);
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.ReservoirLevel.ColumnStyleSurfaceArea);
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.ReservoirLevel.ColumnStyleSubtractArea);
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.ReservoirLevel.ColumnStyleShape);
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.ReservoirLevel.ColumnStyleDimension1);
					plantTableStyle.GridColumnStyles.Add(this.primePlantDataSet.ReservoirLevel.ColumnStyleDimension2);

					this.TableStyles.Add(plantTableStyle);
					this.SetDataGridWidth(plantTableStyle, 100);
					this.Width += 20;
				}
				#endregion
			}
		}
		#endregion
		#region Event Functions
		protected override void OnCurrentCellChanged(EventArgs e)
		{
			// The base handler runs first, so the grid is already on the new cell when the commit
			// happens.
			base.OnCurrentCellChanged (e);

			if (this.DataSource == this.primePlantDataSet.ReservoirTank)
			{
				ReservoirTankAcceptChanges();
			}
			else if (this.DataSource == this.primePlantDataSet.ReservoirLevel)
			{
				ReservoirLevelAcceptChanges();
			}
		}

		/// <summary>
		/// Keys are compared exactly, so a key pressed with a modifier, such as Shift+Tab, does not
		/// commit. The commit runs before the base handler acts on the key, and the base result is
		/// returned so the key still works as usual.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Return
				|| keyData == Keys.Tab
				|| keyData == Keys.Back
				|| keyData == Keys.Up
				|| keyData == Keys.Down
				|| keyData == Keys.Left
				|| keyData == Keys.Right
				)
			{
				if (this.DataSource == this.primePlantDataSet.Plant)
				{
					// This is the only place the plant table is committed; cell changes, leaving
					// and clicks do not commit it.
					this.primePlantDataSet.Plant.AcceptChanges();
				}
				else if (this.DataSource == this.primePlantDataSet.ReservoirTank)
				{
					ReservoirTankAcceptChanges();
				}
				else if (this.DataSource == this.primePlantDataSet.ReservoirLevel)
				{
					ReservoirLevelAcceptChanges();
				}
			}

			return base.ProcessCmdKey (ref msg, keyData);
		}

		/// <summary>
		/// Leaving the grid commits the tank or level table in the same way as a cell change.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave (e);

			if (this.DataSource == this.primePlantDataSet.ReservoirTank)
			{
				ReservoirTankAcceptChanges();
			}
			else if (this.DataSource == this.primePlantDataSet.ReservoirLevel)
			{
				ReservoirLevelAcceptChanges();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			DataGrid.HitTestInfo hitTestInfo = this.HitTest(e.X, e.Y);

			// Clicks inside a cell do not commit, while clicks on headers, borders or empty space
			// do.
			if (hitTestInfo.Type != DataGrid.HitTestType.Cell)
			{
				if (this.DataSource == this.primePlantDataSet.ReservoirTank)
				{
					ReservoirTankAcceptChanges();
				}
				else if (this.DataSource == this.primePlantDataSet.ReservoirLevel)
				{
					ReservoirLevelAcceptChanges();
				}
			}
		}

		
		private void txtPrimaryKey_TextChanged(object sender, System.EventArgs e)
		{
			
		}
		#endregion
		#region Private Functions
		/// <summary>
		/// When user makes changes to the reservoir tank table these changes should be
		/// accepted, and if this is the first tank added then a level should also be created
		/// </summary>
		private void ReservoirTankAcceptChanges()
		{
			// AcceptChanges also ends any pending row edit, so the edited Volume and Depth are
			// current before AddReservoirLevel reads them.
			this.primePlantDataSet.ReservoirTank.AcceptChanges();

			// The test covers the whole level view, not one tank. Once any level is visible, no
			// level is added here, whichever tank is current.
			if (this.primePlantDataSet.ReservoirLevel.DefaultView.Count == 0)
			{
				// CurrentDataRowID is the current row's key, its TankID. A returned -1 means no
				// level was added, and then no event is raised.
				if (this.primePlantDataSet.AddReservoirLevel(
						this.CurrentDataRowID) != -1)
				{
					if (this.ReservoirLevelAdded != null)
					{
						this.ReservoirLevelAdded();
					}
				}
			}			
		}

		private void ReservoirLevelAcceptChanges()
		{
			// The event is raised after the commit, so handlers see the level rows already
			// accepted.
			this.primePlantDataSet.ReservoirLevel.AcceptChanges();

			if (this.ReservoirLevelChanged != null)
			{
				this.ReservoirLevelChanged();
			}
		}
		#endregion
	}

}
