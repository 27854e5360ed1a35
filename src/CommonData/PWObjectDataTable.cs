/*
 * Keeps one row per logged-data object, keyed by an integer ID, with the names of the object and
 * up to four ancestors plus its data range. Rows are matched by their Site and Data text both when
 * adding, so a second object with the same site and name is skipped, and when looking up an ID.
 * New IDs come from the base table, one above the largest in use. The ColumnStyle properties give
 * read-only text styles whose headers are read when the table is made.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace DalleRex.CommonData
{
	public class PWObjectDataTable : DalleRexDataTable
	{
		private string strRoot=resourceManager.GetString("srRoot");
		private string strGroup=resourceManager.GetString("srGroup");
		private string strSubGroup=resourceManager.GetString("srSubGroup");
		private string strSite=resourceManager.GetString("srSite");
		private string strLoggedData=resourceManager.GetString("srLoggedData");
		/// <summary>
		/// Being static, this is set before any instance exists, so the instance fields above can
		/// read it although they are declared first.
		/// </summary>
		private static ResourceManager resourceManager = new ResourceManager("PrimeCalc.Language", Assembly.GetExecutingAssembly());


		public PWObjectDataTable() : base()
		{
			this.InitialiseColumns();
		}

		public PWObjectDataTable(string tableName) : base()
		{
			this.TableName = tableName;
			this.InitialiseColumns();
		}

		private void InitialiseColumns()
		{
			Columns.Add("ID", typeof(System.Int32));
			Columns.Add("Root", typeof(System.String));
			Columns.Add("Group", typeof(System.String));
			Columns.Add("SubGroup", typeof(System.String));
			Columns.Add("Site", typeof(System.String));
			Columns.Add("Data", typeof(System.String));
			Columns.Add("RangeStart", typeof(System.DateTime));
			Columns.Add("RangeEnd", typeof(System.DateTime));

			// Makes ID unique, so Rows.Find and GetDataRow can look rows up by it.
			this.SetPrimaryKey("ID");
		}


		public void AddDataRow(DataRow newRow)
		{
			bool duplicate = false;

			foreach (DataRow tableRow in this.Rows)
			{
				// Both columns are compared as text, so DBNull counts as an empty string; a match
				// leaves the table unchanged without telling the caller.
				if (tableRow["Site"].ToString() == newRow["Site"].ToString() && tableRow["Data"].ToString() == newRow["Data"].ToString())
				{
					duplicate = true;
				}
			}

			if (!duplicate)
			{
				this.Rows.Add(newRow);
			}
		}

		//Add row to data table, where the data row already exists.
		public void AddRow(PWObject objPW, DataRow dataRow)
		{
			// Fills the given row in place, with no duplicate check, and does not add it to the
			// table.
			this.PopulateDataRow(objPW, dataRow);
		}

		//Create a new data row and add to the data table.
		public DataRow AddRow(PWObject objPW)
		{
			bool duplicate = false;
			DataRow dataRow = null;

			foreach (DataRow tableRow in this.Rows)
			{
				// objPW must have a Parent, since its name is compared with Site; every row is
				// checked, with no early exit.
				if (tableRow["Site"].ToString() == objPW.Parent.Name && tableRow["Data"].ToString() == objPW.Name)
				{
					duplicate = true;
				}
			}

			if (!duplicate)
			{
				// The row gets the next ID and joins the table before being filled; with IDs 0, 1
				// and 4 in use it gets 5, and an empty table gives 0.
				dataRow = this.AddDataRow("ID");
				this.PopulateDataRow(objPW, dataRow);
			}
			return dataRow;
		}

		private void PopulateDataRow(PWObject objPW, DataRow dataRow)
		{
			// Names fill upward from the parent: Site, then SubGroup, Group and Root; levels that
			// do not exist keep what the row held, DBNull for a new row.
			dataRow["Data"] = objPW.Name;
			if (objPW.Parent != null)
			{
				dataRow["Site"] = objPW.Parent.Name;

				if (objPW.Parent.Parent != null)
				{
					dataRow["SubGroup"] = objPW.Parent.Parent.Name;

					if (objPW.Parent.Parent.Parent != null)
					{
						dataRow["Group"] = objPW.Parent.Parent.Parent.Name;

						if (objPW.Parent.Parent.Parent.Parent != null)
						{
							dataRow["Root"] = objPW.Parent.Parent.Parent.Parent.Name;
						}
					}
				}
			}

			dataRow["RangeStart"] = objPW.DataStart;
			dataRow["RangeEnd"] = objPW.DataEnd;

		}

		//Gets the dataRow with the current site and data name.
		public DataRow GetDataRow(string site, string data)
		{
			// With no match the ID is -1, which Find matches only if some row has ID -1.
			int rowID = this.GetRowID(site, data);

			return this.GetDataRow(rowID);
		}

		//Gets the RowID for the corresponding Site and Data paramaters, as they exist in the data table.
		public int GetRowID(string site, string data)
		{
			int rowID = -1;
			foreach (DataRow tableRow in this.Rows)
			{
				// The scan does not stop at a match, so when several rows share the site and data
				// the last one's ID is returned; -1 means none.
				if (tableRow["Site"].ToString() == site && tableRow["Data"].ToString() == data)
				{
					rowID = (int) tableRow["ID" ];
				}
			}
			return rowID;
		}

		public System.Windows.Forms.DataGridTextBoxColumn ColumnStyleRoot
		{
			get
			{
				System.Windows.Forms.DataGridTextBoxColumn colStyle = new System.Windows.Forms.DataGridTextBoxColumn();
				colStyle.MappingName = "Root";
				colStyle.HeaderText = strRoot;
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 70;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}

		public System.Windows.Forms.DataGridTextBoxColumn ColumnStyleGroup
		{
			get
			{
				System.Windows.Forms.DataGridTextBoxColumn colStyle = new System.Windows.Forms.DataGridTextBoxColumn();
				colStyle.MappingName = "Group";
				colStyle.HeaderText = strGroup;
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 70;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}

		public System.Windows.Forms.DataGridTextBoxColumn ColumnStyleSubGroup
		{
			get
			{
				System.Windows.Forms.DataGridTextBoxColumn colStyle = new System.Windows.Forms.DataGridTextBoxColumn();
				colStyle.MappingName = "SubGroup";
				colStyle.HeaderText = strSubGroup;
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 70;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}

		public System.Windows.Forms.DataGridTextBoxColumn ColumnStyleSiteName
		{
			get
			{
				System.Windows.Forms.DataGridTextBoxColumn colStyle = new System.Windows.Forms.DataGridTextBoxColumn();
				colStyle.MappingName = "Site";
				colStyle.HeaderText = strSite;
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 125;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}

		public System.Windows.Forms.DataGridTextBoxColumn ColumnStyleData
		{
			get
			{
				System.Windows.Forms.DataGridTextBoxColumn colStyle = new System.Windows.Forms.DataGridTextBoxColumn();
				colStyle.MappingName = "Data";
				colStyle.HeaderText = strLoggedData;
				colStyle.NullText = "";
				colStyle.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
				colStyle.Width = 170;
				colStyle.ReadOnly = true;
				return colStyle;
			}
		}
	}
}
