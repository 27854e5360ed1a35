using System;
using System.Windows.Forms;
using System.Data;
using System.Reflection;

namespace DalleRex.CommonData
{
	/// <summary>
	/// A base class that all PrimeCalc DataGrids inherit from.
	/// This class is used to share functionality and thereby simplify GUI.
	/// </summary>
	public class DalleRexDataGrid : System.Windows.Forms.DataGrid
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		protected System.Data.DataSet dataSet;
		/// <summary>
		/// Hidden text box bound to the table's primary key column; its text always shows the key
		/// of the current row and is used to find rows by key.
		/// </summary>
		protected System.Windows.Forms.TextBox txtPrimaryKey;
		private System.ComponentModel.Container components = null;
		private DataTable boundTable;
		private Control visibleParent;

		public DalleRexDataGrid()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataSet = new System.Data.DataSet();
			this.txtPrimaryKey = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// dataSet
			// 
			this.dataSet.DataSetName = "NewDataSet";
			this.dataSet.Locale = new System.Globalization.CultureInfo("en-GB");
			// 
			// txtPrimaryKey
			// 
			this.txtPrimaryKey.BackColor = System.Drawing.Color.LawnGreen;
			this.txtPrimaryKey.Location = new System.Drawing.Point(106, 17);
			this.txtPrimaryKey.Name = "txtPrimaryKey";
			this.txtPrimaryKey.ReadOnly = true;
			this.txtPrimaryKey.TabIndex = 0;
			this.txtPrimaryKey.Text = "";
			this.txtPrimaryKey.Visible = false;
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion

		/// <summary>
		/// Every DataSource set here must be a DataTable; new rows cannot be added through the
		/// grid.
		/// </summary>
		protected override void OnDataSourceChanged(System.EventArgs e)
		{
			base.OnDataSourceChanged(e);
			DataTable table = (DataTable) this.DataSource;
			// A cleared data source has no table; Mono's grid also raises this while no table is
			// set yet
			if (table == null)
			{
				return;
			}
			table.DefaultView.AllowNew = false;
			if (table != boundTable)
			{
				table.RowChanging += new DataRowChangeEventHandler(Table_RowChanged);
				table.RowChanged += new DataRowChangeEventHandler(Table_RowChanged);
			}
			// The key binding must exist before derived classes build their table style.
			this.InitializePrimaryKey();
	
			// Mono's grid raises this again for the same table when its handle is made; the styles
			// built before stay, with what was put in their combo boxes.
			if (table != boundTable)
			{
				boundTable = table;
				this.SetTableStyle();
			}
		}

		/// <summary>
		/// Mono's grid has its check box editor write the value it started with back into a row,
		/// even one that has since changed; and when a first row arrives it throws inside its
		/// current-cell setter, keeps no rows and from then on ignores every move of the current
		/// cell, while its key box misses the row. So around every row change the check box edits
		/// are dropped, and after an added row the grid's rows are made again, the grid set going
		/// and the key read.
		/// </summary>
		private void Table_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			BindingFlags enFlags = BindingFlags.NonPublic | BindingFlags.Instance;
			FieldInfo objSetting = typeof(DataGrid).GetField("setting_current_cell", enFlags);
			FieldInfo objEditingRow = typeof(DataGridBoolColumn).GetField("editing_row", enFlags);
			if (objSetting == null || objEditingRow == null)
			{
				return;
			}
			foreach (DataGridTableStyle objStyle in TableStyles)
			{
				foreach (DataGridColumnStyle objColumn in objStyle.GridColumnStyles)
				{
					if (objColumn is DataGridBoolColumn)
					{
						objEditingRow.SetValue(objColumn, -1);
					}
				}
			}
			if (e.Action == DataRowAction.Add && e.Row.RowState != DataRowState.Detached)
			{
				typeof(DataGrid).GetMethod("RecreateDataGridRows", enFlags).Invoke(this, new object[] { true });
				objSetting.SetValue(this, false);
				foreach (Binding objBinding in txtPrimaryKey.DataBindings)
				{
					objBinding.ReadValue();
				}
			}
			// Mono's currency manager tells the grid of a changed row only while it has an edit of
			// its current row open, and the cell editor keeps the text it opened with; as the Windows
			// grid does, the change shows at once, in the editor too unless the user has typed in it.
			DataGridTableStyle objTableStyle = TableStyles[((DataTable)sender).TableName];
			if (e.Action == DataRowAction.Change && objTableStyle != null && CurrentCell.ColumnNumber < objTableStyle.GridColumnStyles.Count && CurrentCell.RowNumber < ListManager.Count && ((DataRowView)ListManager.List[CurrentCell.RowNumber]).Row == e.Row)
			{
				DataGridTextBoxColumn objColumn = objTableStyle.GridColumnStyles[CurrentCell.ColumnNumber] as DataGridTextBoxColumn;
				if (objColumn != null && ((DataGridTextBox)objColumn.TextBox).IsInEditOrNavigateMode)
				{
					objColumn.TextBox.Text = (string)typeof(DataGridTextBoxColumn).GetMethod("GetFormattedValue", enFlags, null, new Type[] { typeof(CurrencyManager), typeof(int) }, null).Invoke(objColumn, new object[] { ListManager, CurrentCell.RowNumber });
					((DataGridTextBox)objColumn.TextBox).IsInEditOrNavigateMode = true;
				}
			}
			Invalidate();
		}

		public virtual void InitializePrimaryKey()
		{
			try
			{
				// Uses only the first primary key column, so a table with no key columns makes the
				// index throw and is skipped.
				if (((DataTable) this.DataSource).PrimaryKey != null)
				{
					PrimaryKey.DataBindings.Clear();
					string columnName = ((DataTable) this.DataSource).PrimaryKey[0].ColumnName;
			
					//Bind the ID field of DataTable.
					PrimaryKey.DataBindings.Add(new System.Windows.Forms.Binding("Text", (DataTable) this.DataSource, columnName));
					
					// The key box is moved onto the parent and placed under the grid, where it
					// follows the grid's position and visibility.
					if (txtPrimaryKey.Parent != null)
					{
						txtPrimaryKey.Parent.Controls.Remove(txtPrimaryKey);
					}

					if (this.Parent != null)
					{
						txtPrimaryKey.Visible = false;
						this.Parent.Controls.Add(txtPrimaryKey);
						txtPrimaryKey.SendToBack();
						txtPrimaryKey.Location = this.Location;
						txtPrimaryKey.Visible = true;
					}

				}
			}
			catch{}
		}

		public virtual void SetTableStyle()
		{
		}

		/// <summary>
		/// Sizes the grid to the sum of its column widths, adding the row header width only when
		/// that sum exceeds minWidth; otherwise minWidth is used.
		/// </summary>
		public void SetDataGridWidth(DataGridTableStyle tableStyle, int minWidth)
		{
			int totalWidth = 0;

			for (int i = 0; i < tableStyle.GridColumnStyles.Count; i++)
			{
				totalWidth = totalWidth + tableStyle.GridColumnStyles[i].Width;
			}

			if (totalWidth > minWidth)
			{
				if (tableStyle.RowHeadersVisible)
				{
					totalWidth = totalWidth + tableStyle.RowHeaderWidth;
				}
				this.Width = totalWidth;
			}
			else
			{
				this.Width = minWidth; 
			}	
		}

		/// <summary>
		/// Accepts only subclasses of DataTable as source; a plain DataTable does nothing.
		/// </summary>
		public void MoveToRow(string primaryKey)
		{
			if (this.VisibleRowCount > 0 && this.DataSource != null && this.DataSource.GetType().IsSubclassOf(typeof(DataTable)))
			{
				this.MoveToRow(primaryKey, (DataTable) this.DataSource);
			}
		}

		public void MoveToRow(int intPrimaryKey)
		{
			if (this.VisibleRowCount > 0 && this.DataSource != null)
			{
				if (intPrimaryKey >=0)
				{
					string primaryKey = intPrimaryKey.ToString();
					if (this.DataSource.GetType().IsSubclassOf(typeof(DataTable)))
					{
						this.MoveToRow(primaryKey, (DataTable) this.DataSource);
					}
				}
			}
		}

		public void MoveToRow(int intPrimaryKey, DataTable table)
		{
			string primaryKey = intPrimaryKey.ToString();
			this.MoveToRow(primaryKey, table);
		}

		/// <summary>
		/// Steps the current row forward until the bound key text matches; with no match it returns
		/// to the first row. Cost grows with the number of rows.
		/// </summary>
		public void MoveToRow(string primaryKey, DataTable table)
		{
			try
			{
				if (this.VisibleRowCount > 0)
				{
					this.CurrentRowIndex = 0;
					while (this.PrimaryKey.Text != primaryKey && this.CurrentRowIndex < table.DefaultView.Count-1)
					{
						this.CurrentRowIndex += 1;
					}
					if (this.PrimaryKey.Text != primaryKey)
					{
						this.CurrentRowIndex = 0;
					}
					this.ScrollToRow(this.CurrentRowIndex);
				}
			}
			catch{}
		}

		public void ScrollToRow(int row)
		{
			// LargeIncrement with the target row as new value makes the grid scroll so that row is
			// shown.
			ScrollEventArgs scrollEvent = new ScrollEventArgs(ScrollEventType.LargeIncrement, row);
			
			this.GridVScrolled(this, scrollEvent);
		}

		/// <summary>
		/// As the Windows grid does, a scroll goes no further than the row that shows the last page
		/// in full; Mono's grid would put any row at the top, even when every row fits and no scroll
		/// bar is shown to bring the rows above it back.
		/// </summary>
		protected override void GridVScrolled(object sender, ScrollEventArgs se)
		{
			se.NewValue = Controls.Contains(VertScrollBar) ? Math.Min(se.NewValue, VertScrollBar.Maximum - VertScrollBar.LargeChange + 1) : 0;
			base.GridVScrolled(sender, se);
		}

		//If click on boolean field - toggle its value in the DataGrid.
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			bool runBase = true;
			try
			{
				//Get the row/column offset of the mouse postition and store in a hit test info object. The position	of the hit test object is within the actual DataGrid, it is not relative to the top left of the form - thus preventing you from using the offset of the mouse event args.
				DataGrid.HitTestInfo hitTestInfo = this.HitTest(e.X, e.Y);

				//Capture the row/column offsets.
				int row = hitTestInfo.Row;
				int column = hitTestInfo.Column;
				
				// A left click on a boolean cell flips it at once and accepts the change; the base
				// handler is then skipped so the click does not also begin an edit.
				if(hitTestInfo.Type == DataGrid.HitTestType.Cell && this[row, column] != null && this[row, column].GetType() == typeof(bool))
				{
					if (this.DataSource != null && e.Button == MouseButtons.Left && this.DataSource.GetType().IsSubclassOf(typeof(DataTable)))
					{
						if (((bool) this[row, column]) == false)
						{
							this[row, column] = true;
						}
						else
						{
							this[row, column] = false;
						}
						DataTable table = (DataTable) this.DataSource;
						table.AcceptChanges();
						
						//Flag that would prevent base type event being called.
						runBase = false;
					}
				}
			}
			catch
			{}
			
			if (runBase)
			{
				base.OnMouseDown(e);
			}
		}

		protected override void OnParentChanged(System.EventArgs e)
		{
			base.OnParentChanged(e);
			if (this.Visible == true)
			{
				txtPrimaryKey.Visible = true;
			}
			else
			{
				txtPrimaryKey.Visible = false;
			}
			// The handler follows the grid from the parent it leaves to the one it joins.
			if (visibleParent != null)
			{
				visibleParent.VisibleChanged-=new EventHandler(Parent_VisibleChanged);
			}
			visibleParent = this.Parent;
			if (this.Parent != null)
			{
				this.Parent.VisibleChanged+=new EventHandler(Parent_VisibleChanged);
			}
		}

		protected override void OnLocationChanged(System.EventArgs e)
		{
			if (txtPrimaryKey != null)
			{
				txtPrimaryKey.Location = this.Location;
			}
			base.OnLocationChanged (e);
		}

		protected override void OnVisibleChanged(System.EventArgs e)
		{
			Generic_VisibleChanged();
			base.OnVisibleChanged (e);
		}

		private void Parent_VisibleChanged(object sender, EventArgs e)
		{
			Generic_VisibleChanged();
		}

		private void Generic_VisibleChanged()
		{
			if (this.Visible == true)
			{
				txtPrimaryKey.Visible = true;
			}
			else
			{
				txtPrimaryKey.Visible = false;
			}
		}

		#region Public Members

		/// <summary>
		/// Setting a cell first makes its row current, as the Windows grid does; Mono's grid leaves
		/// the current row where it was.
		/// </summary>
		public new object this[int rowIndex, int columnIndex]
		{
			get
			{
				return base[rowIndex, columnIndex];
			}
			set
			{
				if (ListManager.Position != rowIndex)
				{
					ListManager.Position = rowIndex;
				}
				base[rowIndex, columnIndex] = value;
			}
		}

		// The TextBox will be hidden. It will be used in this and derived
		// classes to store ID's abd decpendant on relationships.
		public System.Data.DataSet DataSet
		{
			get
			{
				return dataSet;
			}
			set
			{
				dataSet = value;
			}
		}

		public System.Windows.Forms.TextBox PrimaryKey
		{
			get
			{
				return this.txtPrimaryKey;
			}
		}

		/// <summary>
		/// Key of the current row parsed as an integer, or -1 when the key text is empty or not a
		/// number.
		/// </summary>
		public int CurrentDataRowID
		{
			get
			{
				int rowID = -1;
				
				try
				{
					if (this.PrimaryKey.Text != "")
					{
						rowID = int.Parse(this.PrimaryKey.Text);
					}
				}
				catch{}

				return rowID;

			}
		}
		#endregion
	}
}
