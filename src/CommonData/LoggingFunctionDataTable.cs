/*
 * Extends the site-and-data table with one column for each logged-data property and fills those
 * columns from a LoggingFunction. The base constructor runs first, so ID, the hierarchy columns
 * and the primary key come before these fifteen columns. AddRow lets the base table create and
 * number the row, then copies the logged-data values into it. The ColumnStyle properties build
 * grid column styles with headers from the language resources, for a form to put into its table
 * styles.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace DalleRex.CommonData
{
	public class LoggingFunctionDataTable : PWObjectDataTable
	{
		/// <summary>
		/// Header texts come from the "PrimeCalc.Language" resources in the running assembly; a key
		/// missing from them gives a null header.
		/// </summary>
		private static ResourceManager resourceManager = new ResourceManager("PrimeCalc.Language", Assembly.GetExecutingAssembly());

		public LoggingFunctionDataTable() : base()
		{
			this.InitialiseColumns();
		}

		/// <summary>
		/// Calls the parameterless base constructor and sets the name afterwards, so the table is
		/// still unnamed while the base adds its columns.
		/// </summary>
		public LoggingFunctionDataTable(string tableName) : base()
		{
			this.TableName = tableName;
			this.InitialiseColumns();
		}

		private void InitialiseColumns()
		{
			Columns.Add("Name", typeof(System.String));
			Columns.Add("FullDescription", typeof(System.String));
			Columns.Add("Type", typeof(System.String));
			Columns.Add("ReadingsType", typeof(System.String));
			Columns.Add("ShortDescription", typeof(System.String));
			Columns.Add("DataUnits", typeof(System.String));
			Columns.Add("DataStart", typeof(System.DateTime));
			Columns.Add("DataFinish", typeof(System.DateTime));
			Columns.Add("DataInterval", typeof(System.TimeSpan));
			Columns.Add("MostAppropriateDataIntervalUnits", typeof(System.Double));
			Columns.Add("MostAppropriateDataIntervalUnitsDesc", typeof(System.String));
			Columns.Add("NumPoints", typeof(System.Int32));
			Columns.Add("RangeAverage", typeof(System.Double));
			Columns.Add("RangeMax", typeof(System.Double));
			Columns.Add("RangeMin", typeof(System.Double));
		}

		/// <summary>
		/// Returns null and writes nothing when the base finds a row with the same site and data
		/// names, so callers must check for null. A new row is already in the table before these
		/// values are set, so each assignment below raises its own row-change events.
		/// </summary>
		public virtual DataRow AddRow(PWObject objPW, LoggingFunction objLoggedData)
		{
			DataRow dataRow=base.AddRow(objPW);
			if (dataRow != null)
			{
				dataRow["Name"] = objLoggedData.Name;
				dataRow["FullDescription"] = objLoggedData.FullDescription;
				dataRow["Type"] = objLoggedData.Type;
				dataRow["ReadingsType"] = objLoggedData.ReadingsType;
				dataRow["ShortDescription"] = objLoggedData.ShortDescription;
				dataRow["DataUnits"] = objLoggedData.DataUnits;
				dataRow["DataStart"] = objLoggedData.DataStart;
				dataRow["DataFinish"] = objLoggedData.DataFinish;
				dataRow["DataInterval"] = objLoggedData.DataInterval;
				dataRow["MostAppropriateDataIntervalUnits"] = objLoggedData.MostAppropriateDataIntervalUnits;
				dataRow["MostAppropriateDataIntervalUnitsDesc"] = objLoggedData.MostAppropriateDataIntervalUnitsDesc;
				dataRow["NumPoints"] = objLoggedData.NumPoints;
				dataRow["RangeAverage"] = objLoggedData.RangeAverage;
				dataRow["RangeMax"] = objLoggedData.RangeMax;
				dataRow["RangeMin"] = objLoggedData.RangeMin;
			}
			return dataRow;
		}

		public System.Windows.Forms.DataGridTextBoxColumn ColumnStyleFullDescription
		{
			get
			{
				// Each read builds a new style, so every read gives a separate object that can go
				// into its own table style; this one is 160 wide and read-only.
				System.Windows.Forms.DataGridTextBoxColumn colStyle = new System.Windows.Forms.DataGridTextBoxColumn();
				colStyle.MappingName = "FullDescription";
				colStyle.HeaderText = resourceManager.GetString("strLoggedData");
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 160;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}

		/// <summary>
		/// The combo box starts with no items and the caller fills them; since DataInterval holds
		/// TimeSpan values and the column selects only a cell value found among its items, the
		/// items must be TimeSpan values too.
		/// </summary>
		public ComboBoxColumn ColumnStyleDataInterval
		{
			get
			{
				ComboBoxColumn colStyle = new ComboBoxColumn();
				colStyle.MappingName = "DataInterval";
				colStyle.HeaderText = resourceManager.GetString("strInterval");
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 110;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}

		/// <summary>
		/// Type and ReadingsType hold strings, so their combo box items must be those same strings
		/// for a row's value to be selected.
		/// </summary>
		public ComboBoxColumn ColumnStyleType
		{
			get
			{
				ComboBoxColumn colStyle = new ComboBoxColumn();
				colStyle.MappingName = "Type";
				colStyle.HeaderText = resourceManager.GetString("strType");
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 110;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}

		public ComboBoxColumn ColumnStyleReadingsType
		{
			get
			{
				ComboBoxColumn colStyle = new ComboBoxColumn();
				colStyle.MappingName = "ReadingsType";
				colStyle.HeaderText = resourceManager.GetString("strReadings");
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 110;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}

		public System.Windows.Forms.DataGridTextBoxColumn ColumnStyleDataUnits
		{
			get
			{
				System.Windows.Forms.DataGridTextBoxColumn colStyle = new System.Windows.Forms.DataGridTextBoxColumn();
				colStyle.MappingName = "DataUnits";
				colStyle.HeaderText = resourceManager.GetString("strUnits");
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 110;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}

		/// <summary>
		/// An alternative to the text style above for the same DataUnits column, with a combo box
		/// in place of free text.
		/// </summary>
		public ComboBoxColumn ColumnStyleComboBoxDataUnits
		{
			get
			{
				ComboBoxColumn colStyle = new ComboBoxColumn();
				colStyle.MappingName = "DataUnits";
				colStyle.HeaderText = resourceManager.GetString("strUnits");
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 110;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}

		public System.Windows.Forms.DataGridTextBoxColumn ColumnStyleDataStart
		{
			get
			{
				System.Windows.Forms.DataGridTextBoxColumn colStyle = new System.Windows.Forms.DataGridTextBoxColumn();
				colStyle.MappingName = "DataStart";
				colStyle.HeaderText = resourceManager.GetString("strStart");
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 115;
				colStyle.ReadOnly = true;
				colStyle.NullText = "";
				// Day, month, four-digit year, then 24-hour time, matching the date picker
				// column's custom format.
				colStyle.Format = "dd/MM/yyyy HH:mm";
				return colStyle;
			}
		}

		public DateTimePickerColumn ColumnStyleDateTimePickerDataStart
		{
			get
			{
				// Same mapping, header, width and format as the text DataStart style, with a date
				// picker laid over the edit box.
				DateTimePickerColumn colStyle = new DateTimePickerColumn();
				colStyle.MappingName = "DataStart";
				colStyle.HeaderText = resourceManager.GetString("strStart");
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 115;
				colStyle.ReadOnly = true;
				colStyle.NullText = "";
				colStyle.Format = "dd/MM/yyyy HH:mm";
				return colStyle;
			}
		}

		public System.Windows.Forms.DataGridTextBoxColumn ColumnStyleDataFinish
		{
			get
			{
				System.Windows.Forms.DataGridTextBoxColumn colStyle = new System.Windows.Forms.DataGridTextBoxColumn();
				colStyle.MappingName = "DataFinish";
				colStyle.HeaderText = resourceManager.GetString("strEnd");
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 115;
				colStyle.ReadOnly = true;
				colStyle.NullText = "";
				colStyle.Format = "dd/MM/yyyy HH:mm";
				return colStyle;
			}
		}

		public DateTimePickerColumn ColumnStyleDateTimePickerDataFinish
		{
			get
			{
				// The DataFinish counterpart of the DataStart picker style.
				DateTimePickerColumn colStyle = new DateTimePickerColumn();
				colStyle.MappingName = "DataFinish";
				colStyle.HeaderText = resourceManager.GetString("strEnd");
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 115;
				colStyle.ReadOnly = true;
				colStyle.NullText = "";
				colStyle.Format = "dd/MM/yyyy HH:mm";
				return colStyle;
			}
		}
	}
}
