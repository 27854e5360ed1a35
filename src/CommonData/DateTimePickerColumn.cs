/*
 * Lays a date-and-time picker over a grid text column's edit box and keeps the two in step. Once
 * the column belongs to a grid, that grid's current-cell changes and forward navigation copy the
 * current cell's DateTime into the picker. Closing the picker's calendar or releasing a key in it
 * writes the picker's value back into the grid's current cell. The picker's custom format is the
 * same one the date column styles use.
 */
using System;
using System.Windows.Forms;

namespace DalleRex.CommonData
{
	public class DateTimePickerColumn : DataGridTextBoxColumn
	{
		private DateTimePicker dateTimePicker;
		/// <summary>
		/// The grid whose events are hooked, kept so those hooks can be released when the column is
		/// moved to another grid.
		/// </summary>
		private DataGrid grid;

		public DateTimePickerColumn() : base() 
		{
			dateTimePicker = new DateTimePicker();
			// The picker is a child of the edit box, and its width is kept 6 pixels more than the
			// box's, here and on every resize.
			TextBox.Resize += new EventHandler(TextBox_Resize);
			TextBox.Controls.Add(dateTimePicker);
			dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			dateTimePicker.Cursor = Cursors.Arrow;
			dateTimePicker.CustomFormat = "dd/MM/yyyy HH:mm";
			dateTimePicker.Width = TextBox.Width + 6;
			dateTimePicker.Top = TextBox.Top - 4;
			dateTimePicker.Left = TextBox.Left - 4;
			dateTimePicker.CloseUp += new EventHandler(dateTimePicker_CloseUp);
			dateTimePicker.KeyUp +=new KeyEventHandler(dateTimePicker_KeyUp);

			this.PropertyDescriptorChanged += new EventHandler(DateTimePickerColumn_PropertyDescriptorChanged);
		}

		private void DateTimePickerColumn_PropertyDescriptorChanged(object sender, EventArgs e)
		{
			if (this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null)
			{
				// The events of a grid hooked before are released, so each grid is hooked once.
				if (grid != null)
				{
					grid.CurrentCellChanged -= new EventHandler(DataGrid_CurrentCellChanged);
					grid.Navigate -= new NavigateEventHandler(DataGrid_Navigate);
				}
				grid = this.DataGridTableStyle.DataGrid;
				this.DataGridTableStyle.DataGrid.CurrentCellChanged += new EventHandler(DataGrid_CurrentCellChanged);
				this.DataGridTableStyle.DataGrid.Navigate += new NavigateEventHandler(DataGrid_Navigate);
			}
		}

		private void DataGrid_CurrentCellChanged(object sender, System.EventArgs e)
		{
			SetToColumnValue();
		}

		private void DataGrid_Navigate(object sender, NavigateEventArgs e)
		{
			if (e.Forward)
			{
				SetToColumnValue();
			}
		}

		private void TextBox_Resize(object sender, EventArgs e)
		{
			dateTimePicker.Width = TextBox.Width + 6;
		}

		public DateTimePicker DateTimePicker
		{
			get
			{
				return dateTimePicker;
			}
		}

		/// <summary>
		/// Closing the drop-down calendar stores the picked value in whichever cell is current; any
		/// exception is swallowed.
		/// </summary>
		public void dateTimePicker_CloseUp(object sender, EventArgs e)
		{
			try
			{
				if (this.DataGridTableStyle.DataGrid.Visible)
				{
						this.DataGridTableStyle.DataGrid[this.DataGridTableStyle.DataGrid.CurrentCell.RowNumber, this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber] = dateTimePicker.Value;
				}
			}
			catch{}
		}

		public void dateTimePicker_KeyUp(object sender, KeyEventArgs e)
		{
			// Runs after every released key, so a date changed from the keyboard reaches the cell
			// without the calendar being opened.
			if (this.DataGridTableStyle.DataGrid.Visible)
			{
				this.DataGridTableStyle.DataGrid[this.DataGridTableStyle.DataGrid.CurrentCell.RowNumber, this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber] = dateTimePicker.Value;
			}
		}

		/// <summary>
		/// A cell holding a DateTime is shown in the picker, while a value of any other type,
		/// DBNull included, leaves the picker as it was; any exception, such as GetType on a null
		/// cell, sets the picker to the current time.
		/// </summary>
		private void SetToColumnValue()
		{
			try
			{
				if(this.DataGridTableStyle.DataGrid[this.DataGridTableStyle.DataGrid.CurrentCell.RowNumber, this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber].GetType() == typeof(System.DateTime))
				{
					if (this.DataGridTableStyle != null)
					{
						if (this.DataGridTableStyle.DataGrid != null)
						{
							if (this.DataGridTableStyle.DataGrid[this.DataGridTableStyle.DataGrid.CurrentCell.RowNumber, this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber] != System.DBNull.Value)
							{
								dateTimePicker.Value = (DateTime) this.DataGridTableStyle.DataGrid[this.DataGridTableStyle.DataGrid.CurrentCell.RowNumber, this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber];
							}
						}
					}
					else
					{
						dateTimePicker.Value = DateTime.Now;
					}

				}
			}
			catch
			{

				dateTimePicker.Value = DateTime.Now;
			}
		}
	}
}
