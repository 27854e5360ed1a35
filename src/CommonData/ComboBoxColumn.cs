using System;
using System.Windows.Forms;

namespace DalleRex.CommonData
{
	/// <summary>
	/// Column style that lays a drop-down list over the cell's edit text box, so a value is picked
	/// from the list instead of typed.
	/// </summary>
	public class ComboBoxColumn : DataGridTextBoxColumn
	{
		private ComboBox comboBox;
		private CurrencyManager source;

		public ComboBoxColumn() : base()
		{
			this.comboBox = new ComboBox();
			TextBox.Resize += new EventHandler(TextBox_Resize);
			// The combo box is a child of the edit text box, so it appears and moves only while
			// that cell is being edited.
			TextBox.Controls.Add(comboBox);
			comboBox.SelectedValueChanged += new System.EventHandler(comboBox_SelectedValueChanged);
			
			comboBox.Cursor = Cursors.Arrow;
			// Widened by 6 and shifted up and left by 4 so the combo box covers the text box
			// border; a 100-wide text box gets a 106-wide combo box.
			comboBox.Width = TextBox.Width + 6;
			comboBox.Top = TextBox.Top - 4;
			comboBox.Left = TextBox.Left - 4;

			// DropDownList style keeps free text out, so only items already in the list can be
			// written back to the row.
			ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.PropertyDescriptorChanged += new EventHandler(ComboBoxColumn_PropertyDescriptorChanged);
		}

		/// <summary>
		/// The grid and its data source are only known once the column is mapped into a table
		/// style, so the position hook is made here rather than in the constructor.
		/// </summary>
		private void ComboBoxColumn_PropertyDescriptorChanged(object sender, System.EventArgs e)
		{
			if (this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null)
			{
				DataGrid grid = this.DataGridTableStyle.DataGrid;
				// Assumes the grid's DataSource is a DataTable; any other source makes this cast
				// throw. The hooks made before are released, so each runs once.
				if (source != null)
				{
					source.PositionChanged -= new EventHandler(source_CurrentChanged);
				}
				source = (CurrencyManager) grid.BindingContext[(System.Data.DataTable) grid.DataSource];
				source.PositionChanged += new EventHandler(source_CurrentChanged);
				this.DataGridTableStyle.DataGrid.BindingContextChanged -= new EventHandler(DataGrid_BindingContextChanged);
				this.DataGridTableStyle.DataGrid.BindingContextChanged += new EventHandler(DataGrid_BindingContextChanged);
			}
		}

		private void DataGrid_BindingContextChanged(object sender, System.EventArgs e)
		{
			DataGrid grid = (DataGrid) sender;
			// A new binding context means a new CurrencyManager, so the position hook has to be
			// moved to it.
			source.PositionChanged -= new EventHandler(source_CurrentChanged);
			source = (CurrencyManager) grid.BindingContext[(System.Data.DataTable) grid.DataSource];
			source.PositionChanged += new EventHandler(source_CurrentChanged);
		}

		private void source_CurrentChanged(object sender, System.EventArgs e)
		{
			// A null cell, or a value not in the list, leaves the previous selection showing rather
			// than clearing it, as the Windows combo box does; Mono's would clear it.
			if (comboBox.Items.Contains(this.GetColumnValueAtRow(source, source.Position)))
			{
				comboBox.SelectedItem = this.GetColumnValueAtRow(source, source.Position);
			}
		}

		private void TextBox_Resize(object sender, EventArgs e)
		{
			comboBox.Width = TextBox.Width + 6;
		}

		/// <summary>
		/// Writes the picked item into the current row and accepts it at once, so the table holds
		/// no pending change afterwards.
		/// </summary>
		private void comboBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				DataGrid grid = this.DataGridTableStyle.DataGrid;
				// Skipped while the grid is hidden so filling the list or setting it from the row
				// does not write into the data.
				if (grid.Visible)
				{
					this.SetColumnValueAtRow(source, source.Position, comboBox.SelectedItem);
					
					System.Data.DataTable table = (System.Data.DataTable) grid.DataSource;
					table.AcceptChanges();
				}
			}
			catch{}
		}

		public ComboBox ComboBox
		{
			get
			{
				return comboBox;
			}
		}
	}
}
