/*
 * Defines the columns of a reservoir tank table and supplies matching DataGrid column styles. Each
 * style property builds a new column object every time it is read, with a header looked up in the
 * "PrimeCalc.Language" resources under the thread's current UI culture. Both constructors call
 * InitialiseColumns, but only the parameterless one also sets the UI culture.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Globalization;

namespace DalleRex.PrimePlant
{
	/// <summary>
	/// Summary description for ReservoirTankDataTable.
	/// </summary>
	public class ReservoirTankDataTable : DalleRex.CommonData.DalleRexDataTable
	{
		// Instantiate the ResourceManager
		private static ResourceManager resourceManager = 
			new ResourceManager("PrimeCalc.Language", Assembly.GetExecutingAssembly());
		
		/// <summary>
		/// Each MappingName must match a column name added in InitialiseColumns for the grid to
		/// bind the style.
		/// </summary>
		public DataGridTextBoxColumn ColumnStyleTankName
		{
			get
			{
				return new DataGridTextBoxColumn
					{
					MappingName = "TankName",
					HeaderText = resourceManager.GetString("srTankName"),
					NullText = "",
					Alignment = HorizontalAlignment.Left,
					Width = 170,
					ReadOnly = false
					};
			}
		}

		public DataGridBoolColumn ColumnStyleInService
		{
			get
			{
				return new DataGridBoolColumn
					{
					MappingName = "InService",
					HeaderText = resourceManager.GetString("srInService"),
					NullText = "",
					Alignment = HorizontalAlignment.Center,
					Width = 85,
					ReadOnly = false
					};
			}
		}
				
		/// <summary>
		/// "0.0###" shows one to four decimals; 3 shows as "3.0" and 1.23456 as "1.2346".
		/// </summary>
		public DataGridTextBoxColumn ColumnStyleTWL
		{
			get
			{
				return new DataGridTextBoxColumn
					{
					MappingName = "TWL",
					HeaderText = resourceManager.GetString("srTWL"),
					NullText = "",
					Alignment = HorizontalAlignment.Center,
					Width = 85,
					ReadOnly = false,
					Format = "0.0###"
					};
			}
		}

		public DataGridTextBoxColumn ColumnStyleDepth
		{
			get
			{
				return new DataGridTextBoxColumn
					{
					MappingName = "Depth",
					HeaderText = resourceManager.GetString("srDepth"),
					NullText = "",
					Alignment = HorizontalAlignment.Center,
					Width = 127,
					ReadOnly = false,
					Format = "0.0###"
					};
			}
		}

		public DataGridTextBoxColumn ColumnStyleVolume
        {
			get
			{
				// The cubic-metre unit text fills the placeholder in the localized srVolume
				// header.
				DalleRex.CommonData.DataUnitsType volumeType = new DalleRex.CommonData.DataUnitsType(DalleRex.CommonData.DataUnitsEnum.CubicMetres);
				return new DataGridTextBoxColumn
					{
					MappingName = "Volume",
					HeaderText = String.Format(resourceManager.GetString("srVolume"),volumeType.ToString(true,false)),
					NullText = "",
					Alignment = HorizontalAlignment.Center,
					Width = 128,
					ReadOnly = false,
					Format = "0.0###"
					};
			}
		}
		
		public ReservoirTankDataTable() 
			: base() 
		{
			// Affects later header lookups on this thread, because GetString reads the current UI
			// culture each time it is called.
			Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
			InitialiseColumns();
		}

		public ReservoirTankDataTable(string tableName) : base()
		{
			TableName = tableName;
			InitialiseColumns();
		}

		private void InitialiseColumns()
		{
			Columns.Add("TankID", typeof(Int32));
			// New rows receive TankID values automatically; TankID is then made the primary key.
			Columns["TankID"].AutoIncrement = true;
			Columns.Add("PlantID",typeof(Int32));
			Columns.Add("TankName",typeof(string));
			Columns.Add("InService",typeof(bool));
			// Non-null and defaulting to true, so a new row counts as in service unless it is
			// changed.
			Columns["InService"].AllowDBNull = false;
            Columns["InService"].DefaultValue = true;
			Columns.Add("TWL",typeof(double));
			Columns.Add("Depth",typeof(double));
			Columns.Add("Volume",typeof(double));	
			SetPrimaryKey("TankID");
		}

	}
}
