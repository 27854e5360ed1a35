using System;
using System.Data;
using System.Data.SqlClient;

namespace DalleRex.CommonData
{
	/// <summary>
	/// A base class that all PrimeCalc Tables inherit from.
	/// This class is used to share functionality and thereby simplify GUI.
	/// </summary>
	public class DalleRexDataTable : System.Data.DataTable
	{
		#region public methods
		#region constructors
		public DalleRexDataTable()
		{

		}
		#endregion
		#endregion


		#region protected methods
		protected void SetPrimaryKey(string dataMember)
		{
            // Constraint name drops every "ID" and "id" in the column name; "SiteID" gives
            // PK_Site, and plain "ID" gives "PK_".
            string constraintName = dataMember.Replace("ID", "");
            constraintName = constraintName.Replace("id", "");

			DataColumn[] column = new DataColumn[1];
			column[0] = this.Columns[dataMember];
            this.Constraints.Add(new UniqueConstraint("PK_" + constraintName, column[0]));
			this.PrimaryKey = column;
		}

		/// <summary>
		/// New key is one above the largest existing key, starting at 0 for an empty table; the key
		/// column must hold ints.
		/// </summary>
		public DataRow AddDataRow(string primaryKey)
		{
			DataRow newRow = null;
			int newRowID = -1;

			//Establish a rowID for the table.
			foreach(DataRow row in this.Rows)
			{
				if ((int) row[primaryKey] > newRowID)
				{
					newRowID = (int) row[primaryKey];
				}
			}

			//Create the new row and assign an ID.
			newRow = this.NewRow();
			newRow[primaryKey] = newRowID = newRowID + 1;
			this.Rows.Add(newRow);

			return newRow;
		}

		//This function returns a data row that matches the key parameter passed.
		public DataRow GetDataRow(int rowID)
		{
			DataRow row = null;

			try
			{
				// Find needs a primary key; with none, or no match, null is returned.
				row = this.Rows.Find(rowID);
			}
			catch{}

			return row;
		}

		//Removes a row from a DataTable.
		public void RemoveRow(DataRow dataRow)
		{
			try
			{
				if (dataRow != null)
				{
					this.Rows.Remove(dataRow);
				}
			}
			catch
			{

			}
		}

		//Removes a row from a DataTable.
		public void RemoveRow(int ID)
		{
			try
			{
				DataRow rowToRemove = this.GetDataRow(ID);
				
				if (rowToRemove != null)
				{
					this.Rows.Remove(rowToRemove);
				}
			}
			catch
			{

			}
		}

		#endregion
	}
}
