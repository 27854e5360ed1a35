using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Threading;
using DalleRex.CommonData;


namespace DalleRex.PrimeCalc
{
	/// <summary>
	/// Summary description for ManualReadingDataTable.
	/// </summary>
	public class ManualReadingDataTable : DalleRexDataTable
	{
		#region Private Members
		/// <summary>
		/// Shared by all instances; header texts are looked up in the current UI culture each time
		/// a column style is built.
		/// </summary>
		private static ResourceManager resourceManager = new ResourceManager("PrimeCalc.Language", Assembly.GetExecutingAssembly());
		#endregion

		public ManualReadingDataTable()
		{
			// Only the parameterless constructor aligns the UI culture with the current culture,
			// so header text from the named constructor follows whatever UI culture the thread
			// already has.
			Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
			InitialiseColumns();
		}
		
		public ManualReadingDataTable(String tableName)
		{
			TableName = tableName;
			InitialiseColumns();
		}

		private void InitialiseColumns()
		{
			//define new columns
			Columns.Add("ReadingID",typeof(int));
			// ReadingID is generated and read-only, so it stays a stable primary key while
			// readings are edited in the grid.
			Columns["ReadingID"].AutoIncrement = true;
			Columns["ReadingID"].ReadOnly = true;
			Columns.Add("PlantID",typeof(int));
 			// DateTime and Reading are the columns the column styles below map to by name;
 			// renaming either breaks the grid binding.
 			Columns.Add("DateTime",typeof(DateTime));
			Columns.Add("Reading", typeof(double));
			//set primary key
			SetPrimaryKey("ReadingID");
		}

		#region Properties

		/// <summary>
		/// Property to provide a valid MS DataGridControlColumn
		/// containing the date and time of each manual reading for display in DalleRexDataGrid
		/// </summary>
		public DateTimePickerColumn ColumnStyleDate
		{
			get
			{
				// A new column style is built on each get, so each table style holds its own
				// instance. The fixed dd/MM/yyyy HH:mm format does not follow the culture.
				return new DateTimePickerColumn() { MappingName  = "DateTime"	,
												HeaderText   = resourceManager.GetString( "srDateTime")	,
												NullText     = ""				,
												Alignment    = HorizontalAlignment.Left		,
												Width        = 160				,
												ReadOnly     = false          ,
												Format       = "dd/MM/yyyy HH:mm"             };									 


			}
		}

		/// <summary>
		/// Property to provide a valid MS DataGridControlColumn
		/// containing the manual reading values for display in DalleRexDataGrid
		/// </summary>
		public DataGridTextBoxColumn ColumnStyleReading
		{
			get
			{
				// Right alignment suits numeric readings; an empty NullText shows missing readings
				// as blank cells.
				return new DataGridTextBoxColumn() { MappingName  = "Reading"	,
												 HeaderText   = resourceManager.GetString("srReading")			,
												 NullText     = ""				,
                                                 Alignment    = HorizontalAlignment.Right         ,
												 Width        = 160				,
												 ReadOnly     = false            };						  
            }
		}

		#endregion
	}
}
