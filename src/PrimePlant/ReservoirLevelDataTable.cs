/*
 * Defines the reservoir level table: an auto-increment LevelID key, the owning tank's TankID,
 * depth, surface and subtract areas, an interpolate flag, a shape name and two dimensions. Shape
 * holds the text of a ReservoirSurfaceArea value, and SetArea and SetDimensions compare it with
 * that same ToString text. Each style getter returns a new grid column, most with localised
 * headers.
 */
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
	/// Stores data, has column styles, adds and validates data for RESERVOIR TANK LEVEL table
	/// </summary>
	public class ReservoirLevelDataTable : DalleRexDataTable
	{
		#region Variable declarations
		static ResourceManager resourceManager = new ResourceManager("PrimeCalc.Language" , Assembly.GetExecutingAssembly());
		#endregion

		#region Constructors
		public ReservoirLevelDataTable()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
			
			InitialiseColumns();
		}

		public ReservoirLevelDataTable(string tableName)
		{
			this.TableName = tableName;

			InitialiseColumns();
		}
		#endregion

		private void InitialiseColumns()
		{
			//Create columns for the dataset
			this.Columns.Add("LevelID",typeof(int));
			this.Columns["LevelID"].AutoIncrement = true;
			this.Columns.Add("TankID",typeof(int));
			this.Columns.Add("Depth",typeof(double));
			this.Columns.Add("SurfaceArea",typeof(double));
			this.Columns.Add("SubtractArea",typeof(double));
			this.Columns.Add("Interpolate",typeof(bool));
			// Interpolate may never be null, so new rows start as false.
			this.Columns["Interpolate"].AllowDBNull = false;
			this.Columns["Interpolate"].DefaultValue = false;
			this.Columns.Add("Shape",typeof(string));
			this.Columns["Shape"].ReadOnly = false;
			// New levels default to the user-defined shape, which SetArea treats as having no
			// dimensions.
			this.Columns["Shape"].DefaultValue = ReservoirSurfaceArea.User_Defined.ToString();
			this.Columns.Add("Dimension1",typeof(double));
			this.Columns.Add("Dimension2",typeof(double));

			//Create primary key columns
			this.SetPrimaryKey("LevelID");
		}

		public void AddLevel()
		{
			this.AddDataRow("LevelID");
		}

		//Column Styles
		public DataGridTextBoxColumn ColumnStyleDepth
		{
			get
			{
				// Shows one to three decimals, so 2.5 shows as 2.5 and 2.12345 as 2.123.
				return	new DataGridTextBoxColumn()
				{
					MappingName = "Depth",
					HeaderText = resourceManager.GetString("srDepth"),
					NullText = "",
					Alignment = HorizontalAlignment.Center,
					Width = 85,
					ReadOnly = false,
					Format = "0.0##"
				};
			}
		}

		public DataGridTextBoxColumn ColumnStyleSurfaceArea
		{
			get
			{ 
				// Shows one or two decimals, so 100 shows as 100.0.
				return 	new DataGridTextBoxColumn()
				{
					MappingName = "SurfaceArea",
					HeaderText = resourceManager.GetString("srSurfaceArea"),
					NullText = "",
					Alignment = HorizontalAlignment.Center,
					Width = 85,
					ReadOnly = false,
					Format = "0.0#"
				};
			}
		}

		public DataGridTextBoxColumn ColumnStyleSubtractArea
		{ 
			get
			{
				return	new DataGridTextBoxColumn()
				{
					MappingName = "SubtractArea",
					HeaderText = resourceManager.GetString("srSubtract"),
					NullText = "",
					Alignment = HorizontalAlignment.Center,
					Width = 85,
					ReadOnly = false,
					Format = "0.0#"
				};
			}
		}

		public DataGridBoolColumn ColumnStyleInterpolate
		{ 
			get
			{ 
				return	new DataGridBoolColumn()
				{
					MappingName = "Interpolate",
					HeaderText = resourceManager.GetString("srInterpolate"),
					AllowNull = false,
					Alignment = HorizontalAlignment.Center,
					Width = 85,
					ReadOnly = false
				};
			}
		}

		public ComboBoxColumn ColumnStyleShape
		{ 
			get
			{ 
				return	new ComboBoxColumn()
				{
					MappingName = "Shape",
					HeaderText = resourceManager.GetString("srShape"),
					NullText = "",
					Alignment = HorizontalAlignment.Center,
					Width = 85,
					ReadOnly = false
				};
			}
		}

		public DataGridTextBoxColumn ColumnStyleDimension1
		{ 
			get
			{ 
				// These headers are fixed text, not resource lookups. For circular and conical
				// shapes, SetDimensions puts the diameter in a and clears b.
				return	new DataGridTextBoxColumn()
				{
					MappingName = "Dimension1",
					HeaderText = "a (m)",
					NullText = "",
					Alignment = HorizontalAlignment.Center,
					Width = 85,
					ReadOnly = false,
					Format = "0.0##"
				};
			}
		}

		public DataGridTextBoxColumn ColumnStyleDimension2
		{ 
			get
			{ 
				return	new DataGridTextBoxColumn()
				{
					MappingName = "Dimension2",
					HeaderText = "b (m)",
					NullText = "",
					Alignment = HorizontalAlignment.Center,
					Width = 85,
					ReadOnly = false,
					Format = "0.0##"
				};
			}
		}
		
	}
}
