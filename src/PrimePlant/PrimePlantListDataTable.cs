/*
 * Defines the plant list table, whose rows pair a ParentID with a ChildID and the child's name,
 * keyed by a read-only auto-increment PlantListID. It has a single grid style, for the name. Its
 * constructors and resource manager follow the same pattern as the plant table.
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
	/// Stores data and has column styles for the PLANT LIST table
	/// </summary>
	public class PrimePlantListDataTable : DalleRexDataTable
	{
		#region Variable declarations
		static ResourceManager resourceManager = new ResourceManager("PrimeCalc.Language" , Assembly.GetExecutingAssembly());
		#endregion

		#region Constructors
		public PrimePlantListDataTable()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
			
			InitialiseColumns();
		}

		public PrimePlantListDataTable(string tableName)
		{
			this.TableName = tableName;

			InitialiseColumns();
		}
		#endregion

		private void InitialiseColumns()
		{
			//Create columns for the dataset
			this.Columns.Add("PlantListID",typeof(int));
			this.Columns["PlantListID"].AutoIncrement = true;
			// Read-only, so a row's key cannot be changed after the row is added.
			this.Columns["PlantListID"].ReadOnly = true;
			this.Columns.Add("ParentID",typeof(int));
			this.Columns.Add("ChildID",typeof(int));
			this.Columns.Add("ChildPlantName",typeof(string));

			//Create primary key columns
			this.SetPrimaryKey("PlantListID");
		}
		
		//Column Styles	
		public DataGridTextBoxColumn ColumnStyleChildPlantName
		{
			// Uses the same srName header key as the plant table's name column.
			get
			{ 
				return 	new DataGridTextBoxColumn()
				{
					MappingName = "ChildPlantName",
					HeaderText = resourceManager.GetString("srName"),
					Alignment = HorizontalAlignment.Left,
					Width = 70,
					NullText = "",
					ReadOnly = false
				};
			}
		}
	}
}
