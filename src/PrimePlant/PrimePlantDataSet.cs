/*
 * Keeps the plant, reservoir tank and reservoir level tables in one DataSet, linked by the Tanks
 * relation on PlantID and the Levels relation on TankID. Add methods return the new row's key, or
 * -1 on failure, and generate unique default names. Remove methods delete child rows before their
 * parent. Save and Read move all three tables through one XML file with its schema, and Read
 * rebuilds the relations after loading. SetArea and SetDimensions convert a level row between its
 * surface area and its shape's dimensions, each working from the other.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;

using DalleRex.CommonLib;

namespace DalleRex.PrimePlant
{
	/// <summary>
	/// PrimePlantDataSet stores the PLANT, RESERVOIR TANK and RESERVOIR TANK LEVEL tables.
	/// </summary>
	public class PrimePlantDataSet : DataSet
	{
		#region Data Members
		private PrimePlantDataTable plantGroup;
		private PrimePlantListDataTable plantList;
		private PrimePlantDataTable plant;
		private ReservoirTankDataTable reservoirTank;
		private ReservoirLevelDataTable reservoirLevel;
		#endregion

		#region Property accessors
		public PrimePlantDataTable PlantGroup 
		{
			get
			{
				return plantGroup;
			}
			set
			{
				plantGroup = value;
			}
		}

		public PrimePlantListDataTable PlantList 
		{
			get
			{
				return plantList;
			}
			set
			{
				plantList = value;
			}
		}

		public PrimePlantDataTable Plant 
		{
			get
			{
				return plant;
			}
			set
			{
				plant = value;
			}
		}
		
	
		public ReservoirTankDataTable ReservoirTank 
		{
			get
			{
				return reservoirTank;
			}
			set
			{
				reservoirTank = value;
			}
		}

	
		public ReservoirLevelDataTable ReservoirLevel 
		{
			get
			{
				return reservoirLevel;
			}
			set
			{
				reservoirLevel = value;
			}
		}

		#endregion

		public PrimePlantDataSet()
		{
			plant				= new PrimePlantDataTable("Plant");
			reservoirLevel		= new ReservoirLevelDataTable("ReservoirLevel");
			reservoirTank		= new ReservoirTankDataTable("ReservoirTank");

			// Tables are added before the relations because a relation's columns must belong to
			// tables in the same DataSet. Each Relations.Add also creates constraints, so a tank's
			// PlantID and a level's TankID must match an existing parent row or be null.
			this.Tables.Add(plant);
			this.Tables.Add(reservoirLevel);
			this.Tables.Add(reservoirTank);

			this.Relations.Add("Levels",this.reservoirTank.Columns["TankID"],this.reservoirLevel.Columns["TankID"]);
			this.Relations.Add("Tanks",this.plant.Columns["PlantID"],this.reservoirTank.Columns["PlantID"]);
		}
		#region Public Functions
		/// <summary>
		/// Save data to xml text file.
		/// </summary>
		/// <param name="fileName">Name of file to write to.</param>
		public bool Save(string fileName)
		{
			try
			{
				DataSet masterDataSet = new DataSet();
				
				// Each table is copied and its constraints cleared before it goes into a new
				// DataSet. The file therefore holds columns and rows without this set's relations,
				// and Read adds them back.
				DataTable plant = this.plant.Copy();
				plant.Constraints.Clear();
				masterDataSet.Tables.Add(plant);

				DataTable reservoirTank = this.reservoirTank.Copy();
				reservoirTank.Constraints.Clear();
				masterDataSet.Tables.Add(reservoirTank);

				DataTable reservoirLevel = this.reservoirLevel.Copy();
				reservoirLevel.Constraints.Clear();
				masterDataSet.Tables.Add(reservoirLevel);

				// The schema is written inline so that Read can restore the column types with
				// ReadSchema.
				masterDataSet.WriteXml(fileName,XmlWriteMode.WriteSchema);

				return true;
			}
			catch
			{
				// Any exception, such as a failed write, is turned into false.
				return false;
			}
		}

		/// <summary>
		/// Read data from xml text file and update table contents.
		/// All data in current tables are lost.
		/// </summary>
		/// <param name="fileName">Name of file to read from.</param>
		public void Read(string fileName)
		{	
			DataSet	masterDataSet = new DataSet();

			// A file that cannot be read throws here, before any current row is cleared.
			masterDataSet.ReadXml(fileName,XmlReadMode.ReadSchema);
			
			// Children are cleared before parents, so no parent row is cleared while rows still
			// refer to it.
			this.reservoirLevel.Rows.Clear();
			this.reservoirTank.Rows.Clear();
			this.plant.Rows.Clear();
			
			foreach (DataRow row in masterDataSet.Tables[this.plant.TableName].Rows)
			{
				DataRow newRow = this.plant.NewRow();
				// Values are copied by column position, so the file's columns must be in this
				// table's order. Plants load before tanks and tanks before levels, so each child's
				// parent key already exists when the child is added.
				for (int i = 0; i < this.plant.Columns.Count; i++)
				{
					newRow[i] = row[i];
				}
				this.plant.Rows.Add(newRow);
			}

			foreach (DataRow row in masterDataSet.Tables[this.reservoirTank.TableName].Rows)
			{
				DataRow newRow = this.reservoirTank.NewRow();
				for (int i = 0; i < this.reservoirTank.Columns.Count; i++)
				{
					newRow[i] = row[i];
				}
				this.reservoirTank.Rows.Add(newRow);
			}

			foreach (DataRow row in masterDataSet.Tables[this.reservoirLevel.TableName].Rows)
			{
				DataRow newRow = this.reservoirLevel.NewRow();
				for (int i = 0; i < this.reservoirLevel.Columns.Count; i++)
				{
					newRow[i] = row[i];
				}
				this.reservoirLevel.Rows.Add(newRow);
			}
			
			// The relations are rebuilt only after all rows are in, so their constraints are
			// checked against the loaded data.
			this.Relations.Clear();
			this.Relations.Add("Tanks",this.plant.Columns["PlantID"],this.reservoirTank.Columns["PlantID"]);
			this.Relations.Add("Levels",this.reservoirTank.Columns["TankID"],this.reservoirLevel.Columns["TankID"]);
		}
		#region Add new rows to tables
		public int AddPlant(PlantType type)
		{
			// Stays -1 if anything fails, including adding the row itself.
			int plantID = -1;

			try
			{
				DataRow newRow = this.plant.NewRow();
				newRow["Type"] = ((int)type).ToString();
				
				//Generate a name that does not exist yet
				try
				{
					string name = type.ToString();
					// Numbering starts one past the plant view's row count and rises until the
					// name is free. With two plants in view, the first try is the type name
					// followed by 3, then 4 if that is taken.
					int index = this.plant.DefaultView.Count + 1;

					string indexStr = index.ToString();
					
					while (PlantExists(name + indexStr))
					{
						index++;
						indexStr = index.ToString();
					}

					//Initialize name
					newRow["Name"] = name + indexStr;
				}
				catch {}

				// A naming failure is swallowed, and the row is still added without a name.
				this.plant.Rows.Add(newRow);
				plantID = (int)newRow["PlantID"];				
			}
			catch {}

			return plantID;
		}

		public int AddReservoirTank(int plantID)
		{
			int tankID = -1;
			string name = "";

			try
			{
				DataRow newRow = this.reservoirTank.NewRow();
				newRow["PlantID"] = plantID;

				//Generate a name that does not exist yet

				try
				{
					// Committing the plant table first ends any pending edit, so the name read
					// below is the one shown in the grid.
					this.plant.AcceptChanges();
					// Names are the plant name, a space, "Tank " and a number. A plant named North
					// with one tank in view gives North Tank 2, and an empty plant name gives Tank
					// 2. The number counts all tanks in the view, not only this plant's.
					name = this.plant.Rows.Find(plantID)["Name"].ToString();
					if (name != "")
						name += " ";
					name += "Tank ";
					
					int index = this.reservoirTank.DefaultView.Count + 1;
					
					string indexStr = index.ToString();
					
					while (TankExists(plantID,name + indexStr))
					{
						index++;
						indexStr = index.ToString();
					}

					//Initialize name
					newRow["TankName"] = name + indexStr;
				}
				catch (Exception ex)
				{
					// Naming errors are shown to the user but do not stop the row from being
					// added. An unknown plantID fails the lookup here and then fails the Tanks
					// constraint when the row is added, so -1 is returned.
					ModelessMessageBox.Show(ex.Message);
				}
				
				this.reservoirTank.Rows.Add(newRow);
				tankID = (int)newRow["TankID"];				
			}
			catch {}

			return tankID;
		}

		public int AddReservoirLevel(int tankID)
		{
			int levelID = -1;

			try
			{
				bool validLevel = true;
				
				double depth = 0;
				double sArea = 0;
				
				if (this.reservoirTank.Rows.Find(tankID)["Volume"] == DBNull.Value || this.reservoirTank.Rows.Find(tankID)["Depth"] == null)
					validLevel = false;

				if (validLevel)
				{
					// The area is volume over depth, so a volume of 500 and a depth of 5 give 100.
					// A depth of zero makes the area infinite, but the depth check below still
					// rejects it.
					double volume = (double)(this.reservoirTank.Rows.Find(tankID))["Volume"];
					depth = (double)(this.reservoirTank.Rows.Find(tankID))["Depth"];
					sArea = volume / depth;
					
					if (sArea <= 0 || depth <= 0)
						validLevel = false;
				}
					
				if (validLevel)
				{
					// No level is added while any existing level of the same tank still lacks a
					// Depth or a SurfaceArea.
					foreach (DataRow row in this.reservoirLevel.Rows)
					{
						if (row["TankID"] != DBNull.Value)
						{
							if ((int)row["TankID"] == tankID)
							{
								if (row["Depth"] == DBNull.Value || row["SurfaceArea"] == DBNull.Value)
									validLevel = false;
							}
						}
					}
				}

				if (validLevel)
				{
					
					DataRow newRow = this.reservoirLevel.NewRow();
					newRow["TankID"] = tankID;
					
					// Only the very first level in the view gets the tank's depth; later levels
					// get the area but no depth.
					if (this.reservoirLevel.DefaultView.Count == 0)
						newRow["Depth"] = depth;
					
					newRow["SurfaceArea"] = sArea;
					newRow["SubtractArea"] = 0;
					
					this.reservoirLevel.Rows.Add(newRow);


					levelID = (int)newRow["LevelID"];
					// The level table is committed at once, so the new row does not stay in the
					// Added state.
					this.reservoirLevel.AcceptChanges();
				}
			}
			catch {}

			return levelID;
		}
		#endregion
		#region Remove existing rows
		public void RemoveReservoirLevel(int levelID)
		{
			DataRow row = this.reservoirLevel.Rows.Find(levelID);

			if (row != null)
			{
				// An unknown levelID is ignored.
				this.reservoirLevel.Rows.Remove(row);
			}
		}

		public void RemoveReservoirTank(int tankID)
		{
			if (tankID != -1)
			{
				DataRow row = this.reservoirTank.Rows.Find(tankID);

				if (row != null)
				{
					// Levels are removed first, so the tank is never removed while it still has
					// child levels.
					RemoveAllChildLevels(tankID);
					this.reservoirTank.Rows.Remove(row);
				}
			}
		}

		public void RemoveAllChildTanks(int plantID)
		{
			ArrayList	removeList = new ArrayList();

			if (plantID != -1)
			{
				// Matching IDs are collected before any removal, because removing rows while
				// enumerating the same Rows collection would break the loop.
				foreach (DataRow row in this.reservoirTank.Rows)
				{
					if ((int)row["PlantID"] == plantID)
					{
						int tankID = (int)row["TankID"];
						removeList.Add(tankID);
					}
				}

				foreach (int tankID in removeList)
				{
					RemoveReservoirTank(tankID);
				}
			}
		}

		public void RemoveAllChildLevels(int tankID)
		{
			ArrayList	removeList = new ArrayList();

			if (tankID != -1)
			{
				foreach (DataRow row in this.reservoirLevel.Rows)
				{
					if ((int)row["TankID"] == tankID)
					{
						int levelID = (int)row["LevelID"];
						removeList.Add(levelID);
					}
				}

				foreach (int levelID in removeList)
				{
					RemoveReservoirLevel(levelID);
				}
			}
		}

		public void RemovePlant(int plantID)
		{
			if (plantID != -1)
			{
				DataRow row = this.plant.Rows.Find(plantID);

				if (row != null)
				{
					// Removes the plant's tanks, and through them their levels, before the plant
					// row itself.
					RemoveAllChildTanks(plantID);
					this.plant.Rows.Remove(row);
				}
			}
		}
		#endregion
		
		public void SetArea(int levelID)
		{
			// levelID must name an existing row, because the lookup result is used without a
			// check.
			DataRow row = this.ReservoirLevel.Rows.Find(levelID);
			
			string  shape	= row["Shape"].ToString();
			double subArea	= 0;
			double surfArea = 0;

			double area	= 0;
						
			// Empty or non-numeric cells make these casts throw. Those exceptions are caught, and
			// the value stays 0.
			try
			{
				subArea = (double)row["SubtractArea"];
			}
			catch {}
			
			try
			{
				surfArea = (double)row["SurfaceArea"] - subArea;
			}
			catch {}
			
			double dim1 = 0;
			double dim2 = 0;

			try
			{
				dim1 = (double)row["Dimension1"];
			}
			catch {}

			try
			{
				dim2 = (double)row["Dimension2"];
			}
			catch {}

			// A rectangle's area is length times width minus the subtract area, so 4 by 5 with 2
			// subtracted gives 18.
			if (dim1 > 0 && dim2 > 0)
			{
				if (shape == ReservoirSurfaceArea.Rectangular.ToString())
				{
					if ((dim1 * dim2) != surfArea)
					{
						area = dim1 * dim2 - subArea;
					}
				}
			}

			// Circular and conical shapes treat Dimension1 as a diameter and clear Dimension2. A
			// diameter of 10 with nothing subtracted gives about 78.54.
			if (dim1 > 0)
			{
				if (shape == ReservoirSurfaceArea.Circular.ToString() || shape == ReservoirSurfaceArea.Conical.ToString())
				{
					row["Dimension2"] = DBNull.Value;

					if ((Math.PI * Math.Pow((dim1/2),2)) != surfArea)
					{
						area = Math.PI * Math.Pow((dim1/2),2) - subArea;
					}
				}
			}

			// A user-defined shape has no dimensions, so both are cleared and the stored area is
			// kept.
			if (shape == ReservoirSurfaceArea.User_Defined.ToString())
			{
				row["Dimension1"] = DBNull.Value;
				row["Dimension2"] = DBNull.Value;
			}

			// A zero or negative result leaves the stored SurfaceArea untouched.
			if (area > 0)
			{
				row["SurfaceArea"] = area;
			}
		}

		public void SetDimensions(int levelID)
		{
			DataRow row = this.ReservoirLevel.Rows.Find(levelID);
			
			string  shape	= row["Shape"].ToString();
			double subArea	= 0;
			double surfArea = 0;
						
			try
			{
				subArea = (double)row["SubtractArea"];
			}
			catch {}
			
			try
			{
				// SetArea stores the net area, the subtract area already taken off, so this adds it
				// back for the shape's whole area. Dimensions are derived only when it is positive.
				surfArea = (double)row["SurfaceArea"] + subArea;
			}
			catch {}
			
			double dim1 = 0;
			double dim2 = 0;

			try
			{
				dim1 = (double)row["Dimension1"];
			}
			catch {}

			try
			{
				dim2 = (double)row["Dimension2"];
			}
			catch {}

			// Nothing changes when the whole area is zero or negative. Dimensions are recomputed
			// only when they do not already give that area.
			if (surfArea > 0)
			{
				if (shape == ReservoirSurfaceArea.Rectangular.ToString())
				{
					if ((dim1 * dim2) != surfArea)
					{
						// A rectangle is turned into a square of equal area. For example, a whole
						// area of 49 gives 7 by 7.
						row["Dimension1"] = Math.Sqrt(surfArea);
						row["Dimension2"] = Math.Sqrt(surfArea);
					}
				}
				else if (shape == ReservoirSurfaceArea.Circular.ToString() || shape == ReservoirSurfaceArea.Conical.ToString())
				{
					if ((Math.PI * Math.Pow((dim1/2),2)) != surfArea)
					{
						// The diameter is worked back from the area. For example, a whole area of
						// 78.54 gives about 10.
						row["Dimension1"] = 2 * Math.Sqrt(surfArea / Math.PI);
						row["Dimension2"] = DBNull.Value;
					}
				}
				else
				{
					// Any other shape, such as user-defined, has both dimensions cleared.
					row["Dimension1"] = DBNull.Value;
					row["Dimension2"] = DBNull.Value;
				}
			}
		}

		public bool PlantExists(string name)
		{
			bool exists = false;

			try
			{
				// The match is exact and case-sensitive across all plants.
				foreach (DataRow row in this.plant.Rows)
				{
					if (row["Name"].ToString() == name)
					{
						exists = true;
					}
				}
			}
			catch {}

			return exists;
		}

		public bool TankExists(int plantID, string tankName)
		{
			bool exists = false;

			try
			{
				// Names are checked within one plant only, so two plants may each have a tank with
				// the same name.
				foreach (DataRow row in this.reservoirTank.Rows)
				{
					if ((int)row["PlantID"] == plantID)
					{
						if (row["TankName"].ToString() == tankName)
						{
							exists = true;
						}
					}
				}
			}
			catch {}

			return exists;
		}

		
		
		public bool LevelExists(int tankID, double level)
		{
			bool exists = false;

			try
			{
				foreach (DataRow row in this.reservoirLevel.Rows)
				{
					if ((int)row["TankID"] == tankID)
					{
						if ((double)row["Level"] == level)
						{
							exists = true;
						}
					}
				}
			}
			catch {}

			return exists;
		}
		#endregion
	}
}
