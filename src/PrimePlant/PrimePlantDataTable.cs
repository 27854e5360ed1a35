/*
 * Defines the plant table's columns, keyed by an auto-increment PlantID, and supplies grid column
 * styles for them. Each style getter builds a fresh column on every call, with header text looked
 * up by key in a resource manager shared by all instances. PrimePlantDataSet creates this table by
 * name, relates it to the tank table through PlantID and finds rows by that key.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Globalization;

using DalleRex.CommonData;

namespace DalleRex.PrimePlant
{
	/// <summary>
	/// Stores data, has column styles, adds and validates data for PLANT table
	/// </summary>
	public class PrimePlantDataTable : DalleRexDataTable
	{
		#region Variable declarations
		/// <summary>
		/// Shared by all instances. GetString returns null for a missing key, which leaves that
		/// header blank.
		/// </summary>
		static ResourceManager resourceManager = new ResourceManager("PrimeCalc.Language" , Assembly.GetExecutingAssembly());
		#endregion

		#region Constructors
		/// <summary>
		/// Sets the UI culture for every later lookup on the current thread, so headers follow the
		/// regional culture. The named constructor leaves the culture unchanged.
		/// </summary>
		public PrimePlantDataTable()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
			
			InitialiseColumns();
		}

		public PrimePlantDataTable(string tableName)
		{
			// Save writes the table under this name, and Read looks for the same name in the file.
			this.TableName = tableName;

			InitialiseColumns();
		}
		#endregion

		private void InitialiseColumns()
		{
			//Create columns for the dataset
			this.Columns.Add("PlantID",typeof(int));
			// PlantID numbers itself as rows are added and is made the key below, which the data
			// set's Rows.Find calls depend on.
			this.Columns["PlantID"].AutoIncrement = true;
			// Column order matters because Read copies loaded values by position.
			this.Columns.Add("Type",typeof(PlantType));
			this.Columns.Add("Site",typeof(string));
			this.Columns.Add("LoggedData",typeof(string));
			this.Columns.Add("Name",typeof(string));
			this.Columns.Add("Description",typeof(string));
			this.Columns.Add("Location",typeof(string));
			this.Columns.Add("Easting",typeof(int));
			this.Columns.Add("Northing",typeof(int));
			this.Columns.Add("OD",typeof(double));

			//Create primary key columns
			this.SetPrimaryKey("PlantID");
		}

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}

		//Column Styles
		public DataGridTextBoxColumn ColumnStyleName
		{
			get
			{
				return 	new DataGridTextBoxColumn()
				{
					MappingName = "Name",
					HeaderText = resourceManager.GetString("srName"),
					Alignment = HorizontalAlignment.Left,
					Width = 170,
					ReadOnly = false,
					NullText = ""
				};
			}
		}

		public ComboBoxColumn ColumnStyleType
		{
			get
			{
				ComboBoxColumn comboBoxColumn = new ComboBoxColumn();
				comboBoxColumn.MappingName	= "Type";
				comboBoxColumn.HeaderText = resourceManager.GetString("srType");
				comboBoxColumn.Alignment = HorizontalAlignment.Left;
				comboBoxColumn.Width = 170;
				comboBoxColumn.NullText = "";
				comboBoxColumn.ReadOnly = false;

				return comboBoxColumn;
			}
		}
		
		/// <summary>
		/// Site is read-only in the grid, and so is LoggedData.
		/// </summary>
		public DataGridTextBoxColumn ColumnStyleSite
		{
			get
			{
				return 	new DataGridTextBoxColumn()
				{
					MappingName = "Site",
					HeaderText = resourceManager.GetString("srSite"),
					Alignment = HorizontalAlignment.Left,
					Width = 170,
					ReadOnly = true,
					NullText = ""
				};
			}
		}

		public DataGridTextBoxColumn ColumnStyleLoggedData
		{
			get
			{
				return 	new DataGridTextBoxColumn()
				{
					MappingName = "LoggedData",
					HeaderText = resourceManager.GetString("srLoggedData"),
					Alignment = HorizontalAlignment.Left,
					Width = 170,
					ReadOnly = true,
					NullText = ""
				};
			}
		}

		public DataGridTextBoxColumn ColumnStyleDescription
		{
			get
			{
				return 	new DataGridTextBoxColumn()
				{
					MappingName = "Description",
					HeaderText = resourceManager.GetString("srDescription"),
					Alignment = HorizontalAlignment.Left,
					Width = 170,
					ReadOnly = false,
					NullText = ""
				};
			}
		}

		public DataGridTextBoxColumn ColumnStyleLocation
		{
			get
			{ 
				return	new DataGridTextBoxColumn()
				{
					MappingName = "Location",
					HeaderText = resourceManager.GetString("srLocation"),
					Alignment = HorizontalAlignment.Left,
					Width = 100,
					ReadOnly = false,
					NullText = ""
				};
			}
		}

		/// <summary>
		/// Numeric columns are right-aligned and narrower than the text columns.
		/// </summary>
		public DataGridTextBoxColumn ColumnStyleEasting
		{
			get
			{ 
				return 	new DataGridTextBoxColumn()
				{
					MappingName = "Easting",
					HeaderText = resourceManager.GetString("srEasting"),
					Alignment = HorizontalAlignment.Right,
					Width = 60,
					ReadOnly = false,
					NullText = ""
				};
			}
		}

		public DataGridTextBoxColumn ColumnStyleNorthing
		{
			get
			{ 
				return 	new DataGridTextBoxColumn()
				{
					MappingName = "Northing",
					HeaderText = resourceManager.GetString("srNorthing"),
					Alignment = HorizontalAlignment.Right,
					Width = 60,
					ReadOnly = false,
					NullText = ""
				};
			}
		}

		public DataGridTextBoxColumn ColumnStyleOD
		{
			get
			{ 
				return 	new DataGridTextBoxColumn()
				{
					MappingName = "OD",
					HeaderText = resourceManager.GetString("srOD"),
					Alignment = HorizontalAlignment.Right,
					Width = 50,
					ReadOnly = false,
					NullText = ""
				};
			}
		}
	}
}
