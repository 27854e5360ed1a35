/*
 * Keeps four tables for a calculation: a selection table of candidate logging functions, a setup
 * table of the ticked ones, an output table with three fixed rows keyed 0, 1 and 2, and manual
 * readings. PopulateSetupTable copies ticked selection rows into the setup table and narrows the
 * output row's date window to the span they all share. Save writes the whole set with its schema
 * to an XML file in a folder per site. Read loads such a file back and relinks manual readings to
 * setup rows. OutputRow, MasterSiteRow and ManualReadingRow find rows 0, 1 and 2 by key, and most
 * methods go through them.
 */
using System;
using System.IO;
using System.Data;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using DalleRex.CommonLib;
using DalleRex.CommonData;

namespace DalleRex.PrimeCalc
{
  public class PrimeCalcDataSet : DataSet
  {
    /// <summary>
    /// Supplies the localised message-box texts and the relation name used in Read.
    /// </summary>
    private static ResourceManager resourceManager = new ResourceManager("PrimeCalc.Language", Assembly.GetExecutingAssembly());

    #region Fields

    private PrimeCalcDataTable selectionDataTable;
    private PrimeCalcDataTable setupDataTable;
    private PrimeCalcDataTable outputDataTable;
    private ManualReadingDataTable manualReadings;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates new PrimeCalcDataSet
    /// </summary>
    public PrimeCalcDataSet()
    {
      selectionDataTable = new PrimeCalcDataTable();
      selectionDataTable.TableName = "SelectionDataTable";

      setupDataTable = new PrimeCalcDataTable();
      // Auto-increment is off so rows copied from the selection table or a file keep their own
      // IDs, which Find and the manual-readings relation match against.
      setupDataTable.Columns["ID"].AutoIncrement = false;
      setupDataTable.TableName = "LoggedData";

      outputDataTable = new PrimeCalcDataTable();
      outputDataTable.TableName = "OutputDataTable";
      // Rows 0, 1 and 2 are the output, master site and manual reading rows. The properties below
      // look them up, and ShowOutputRow and ShowManualReadingsRow filter the view down to one of
      // them.
      DataRow objRow = outputDataTable.NewRow();
      objRow["ID"] = 0;
      outputDataTable.Rows.Add(objRow);
      objRow = outputDataTable.NewRow();
      objRow["ID"] = 1;
      outputDataTable.Rows.Add(objRow);
      objRow = outputDataTable.NewRow();
      objRow["ID"] = 2;
      outputDataTable.Rows.Add(objRow);

      manualReadings = new ManualReadingDataTable();
      manualReadings.TableName = "ManualReading";

      // Table names become element names in the file written by Save, and Read looks up tables by
      // these names. Renaming a table stops files already saved from loading.
      this.Tables.Add(selectionDataTable);
      this.Tables.Add(setupDataTable);
      this.Tables.Add(outputDataTable);
      this.Tables.Add(manualReadings);
    }

    #endregion

    #region Methods

    public void Save()
    {
      // Commits pending edits so every row is in the Unchanged state before the file is written.
      AcceptChanges();
      outputDataTable.AcceptChanges();
      setupDataTable.AcceptChanges();
      selectionDataTable.AcceptChanges();
      AcceptChanges();
      outputDataTable.AcceptChanges();
      setupDataTable.AcceptChanges();
      selectionDataTable.AcceptChanges();

      // The output row's Site picks the folder, and row 0 must exist here. An empty site shows a
      // message and writes nothing.
      string strSiteName = OutputRow["Site"].ToString();
      string strMessage;
      string strCaption;

      if (strSiteName != "")
      {
        // create site directory if it doesn't exist
        DirectoryInfo dir = new DirectoryInfo(PrimeCalcModule.GetDatabaseDirectory());
        // The folder is a sibling of the database directory. For example, a database directory of
        // X\DB and the site North give X\PrimeCalc\North\.
        string strSiteDir = dir.Parent.FullName + "\\" + "PrimeCalc" + "\\" + strSiteName + "\\";
        DirectoryInfo d = new DirectoryInfo(strSiteDir);
        if (!d.Exists)
        {
          // DirectoryInfo.Create also makes any missing parent folders, such as PrimeCalc itself
          // on first save.
          d.Create();
        }
        string strType = OutputRow["Type"].ToString();
        // The name is the readings type followed by the type, with spaces stripped. For example,
        // readings type "A B" and type "C" give "ABC.primecalc.xml". Saving the same site and
        // types again overwrites that file.
        string strFileName = OutputRow["ReadingsType"].ToString() + strType + ".primecalc.xml";
        strFileName = strFileName.Replace(" ", "");
        strFileName = strSiteDir + strFileName;
        // The embedded schema lets Read, using ReadSchema, restore the column types instead of
        // treating every value as a string.
        WriteXml(strFileName, XmlWriteMode.WriteSchema);
        strMessage = resourceManager.GetString("srCalculationSaved");
        strCaption = resourceManager.GetString("srInformation");
        ModelessMessageBox.Show(null, strMessage, strCaption, MessageBoxButtons.OK,
          MessageBoxIcon.Information);
      }
      else
      {
        strMessage = resourceManager.GetString("srAnOutputSiteName");
        strCaption = resourceManager.GetString("srNoOutput");
        ModelessMessageBox.Show(null, strMessage, strCaption, MessageBoxButtons.OK,
          MessageBoxIcon.Information);
      }
    }

    public void Read(string fileName)
    {
      DataSet dataSet = new DataSet();
      // The file is parsed into a separate set first, so a file that fails to parse throws before
      // any current rows are cleared.
      dataSet.ReadXml(fileName, XmlReadMode.ReadSchema);

      selectionDataTable.Rows.Clear();
      outputDataTable.Rows.Clear();
      setupDataTable.Rows.Clear();
      manualReadings.Rows.Clear();
      // The file must contain all four table names. Columns are copied by position up to this
      // table's column count, so the file's column order must match and it must have at least as
      // many columns.
      foreach (DataRow objRow in dataSet.Tables[selectionDataTable.TableName].Rows)
      {
        DataRow objNewRow = selectionDataTable.NewRow();
        for (int i = 0; i < selectionDataTable.Columns.Count; i++)
        {
          objNewRow[i] = objRow[i];
        }
        selectionDataTable.Rows.Add(objNewRow);
      }

      // The output rows come back with their saved IDs, so OutputRow and the other row properties
      // work only if the file holds rows 0, 1 and 2.
      foreach (DataRow objRow in dataSet.Tables[outputDataTable.TableName].Rows)
      {
        DataRow objNewRow = outputDataTable.NewRow();
        for (int i = 0; i < outputDataTable.Columns.Count; i++)
        {
          objNewRow[i] = objRow[i];
        }
        outputDataTable.Rows.Add(objNewRow);
      }

      // Setup rows keep their saved IDs because auto-increment is off, so manual readings' PlantID
      // values still match them.
      foreach (DataRow objRow in dataSet.Tables[setupDataTable.TableName].Rows)
      {
        DataRow objNewRow = setupDataTable.NewRow();
        for (int i = 0; i < setupDataTable.Columns.Count; i++)
        {
          objNewRow[i] = objRow[i];
        }
        setupDataTable.Rows.Add(objNewRow);
      }

      foreach (DataRow objRow in dataSet.Tables[manualReadings.TableName].Rows)
      {
        DataRow objNewRow = manualReadings.NewRow();
        for (int i = 0; i < manualReadings.Columns.Count; i++)
        {
          objNewRow[i] = objRow[i];
        }
        manualReadings.Rows.Add(objNewRow);
      }

      // The relation is rebuilt after loading so each manual reading's PlantID points at a setup
      // row's ID. It holds no constraint, so the setup table can be cleared and rebuilt, here and
      // in PopulateSetupTable, while readings of its rows are loaded.
      Relations.Clear();
      // Clearing the relations first lets Read run more than once without adding a second relation
      // under the same name.
      Relations.Add(resourceManager.GetString("srManualReadings"), setupDataTable.Columns["ID"], manualReadings.Columns["PlantID"], false);

      try
      {
        // Marks the loaded rows Unchanged. Any exception is ignored, and the loaded rows stay as
        // they are.
        selectionDataTable.AcceptChanges();
        outputDataTable.AcceptChanges();
        setupDataTable.AcceptChanges();
        manualReadings.AcceptChanges();
      }
      catch
      {
        // Do nothing
      }
    }

    /// <summary>
    /// Populate the SetupDataTable from the selections made in the Selection grids
    /// </summary>
    public void PopulateSetupTable()
    {
      // Clearing the window lets the first ticked row set it. Each later ticked row can only
      // narrow it.
      OutputRow["DataStart"] = DBNull.Value;
      OutputRow["DataFinish"] = DBNull.Value;
      setupDataTable.Rows.Clear();
      foreach (DataRow dataRow in selectionDataTable.Rows)
      {
        // The cast needs Select to hold a bool, which its default of false gives every new row.
        if ((bool)dataRow["Select"])
        {
          DataRow selectedRow = setupDataTable.NewRow();
          for (int i = 0; i < selectionDataTable.Columns.Count; i++)
          {
            selectedRow[i] = dataRow[i];
          }
          setupDataTable.AddDataRow(selectedRow);

          // Both ends are still null only for the first ticked row.
          if ((OutputRow["DataStart"] == DBNull.Value)
            && (OutputRow["DataFinish"] == DBNull.Value))
          {
            // Ticked rows must have DataStart and DataFinish set, or the casts throw.
            OutputRow["DataStart"] = (DateTime)selectedRow["DataStart"];
            OutputRow["DataFinish"] = (DateTime)selectedRow["DataFinish"];
          }
          else
          {
            // The window keeps the latest start and the earliest finish, which is the span every
            // ticked row covers. For example, ticked spans 1 to 10 and 5 to 20 give 5 to 10.
            if ((DateTime)selectedRow["DataStart"] > (DateTime)OutputRow["DataStart"])
            {
              OutputRow["DataStart"] = (DateTime)selectedRow["DataStart"];
            }
            if ((DateTime)selectedRow["DataFinish"] < (DateTime)OutputRow["DataFinish"])
            {
              OutputRow["DataFinish"] = (DateTime)selectedRow["DataFinish"];
            }
          }

          // Use rainfall readings if site is a rain site
          if ((selectedRow["Type"].ToString() == 
            new LoggingFunctionType(LoggingFunctionEnum.Rain).ToString()) && 
            selectedRow["ReadingsType"].ToString() == 
            new ReadingsType(ReadingsTypeEnum.TipCount).ToString())
          {
            // Only a rain row read as tip counts changes the readings type. Any other row leaves
            // the value set by InitializeDataRow.
            OutputRow["ReadingsType"] = selectedRow["ReadingsType"];
          }
          // Set Data Interval for dips, and pressures
          if (selectedRow["DataInterval"] != DBNull.Value)
          {
            try
            {
              // The output keeps the largest interval among ticked rows. For example, 00:05:00 and
              // then 00:15:00 give 00:15:00. If either value fails to parse, the catch leaves the
              // output interval unchanged, so an empty output interval is never filled here.
              TimeSpan intervalNew = TimeSpan.Parse(selectedRow["DataInterval"].ToString());
              TimeSpan intervalCurrent = TimeSpan.Parse(OutputRow["DataInterval"].ToString());
              if (intervalNew > intervalCurrent)
              {
                OutputRow["DataInterval"] = selectedRow["DataInterval"];
              }
            }

            catch
            {
              // Do nothing
            }
          }
        }
        else
        {
          // For an unticked row, a setup row with the same key is removed if one exists.
          DataRow currentRow = setupDataTable.Rows.Find(dataRow["ID"]);
          if (currentRow != null)
          {
            setupDataTable.RemoveRow(currentRow);
          }
        }
      }
    }

    /// <summary>
    /// Copies data from a DataRow to the output and master rows 
    /// </summary>
    public void InitializeDataRow(DataRow dataRow)
    {
      // The chosen row is copied whole into the output row and the master site row; the master
      // copy is what ResetOutputDataSettings later restores from. The manual reading row takes
      // only site, description, units and types, and its interval and dates are left empty.
      if (dataRow != null)
      {
        if (OutputRow != null)
        {
          DataRow row = OutputRow;
          row["Select"] = false;
          row["Site"] = dataRow["Site"];
          row["FullDescription"] = dataRow["FullDescription"];
          row["DataInterval"] = dataRow["DataInterval"];
          row["DataStart"] = dataRow["DataStart"];
          row["DataFinish"] = dataRow["DataFinish"];
          row["DataUnits"] = dataRow["DataUnits"];
          row["Type"] = dataRow["Type"];
          row["ReadingsType"] = dataRow["ReadingsType"];
        }
        if (MasterSiteRow != null)
        {
          DataRow row = MasterSiteRow;
          row["Select"] = false;
          row["Site"] = dataRow["Site"];
          row["FullDescription"] = dataRow["FullDescription"];
          row["DataInterval"] = dataRow["DataInterval"];
          row["DataStart"] = dataRow["DataStart"];
          row["DataFinish"] = dataRow["DataFinish"];
          row["DataUnits"] = dataRow["DataUnits"];
          row["Type"] = dataRow["Type"];
          row["ReadingsType"] = dataRow["ReadingsType"];
        }
        if (ManualReadingRow != null)
        {
          DataRow row = ManualReadingRow;
          row["Select"] = false;
          row["Site"] = dataRow["Site"];
          row["FullDescription"] = dataRow["FullDescription"];
          row["DataInterval"] = DBNull.Value;
          row["DataStart"] = DBNull.Value;
          row["DataFinish"] = DBNull.Value;
          row["DataUnits"] = dataRow["DataUnits"];
          row["Type"] = dataRow["Type"];
          row["ReadingsType"] = dataRow["ReadingsType"];
        }
      }
      // Switches the view to row 0 even when no row was passed.
      ShowOutputRow();
    }

    /// <summary>
    /// Blanks all three fixed rows. Only the output row also loses Gain and Offset. Each row
    /// accepts its changes so that the cleared values become its baseline rather than pending
    /// edits.
    /// </summary>
    public void ClearOutputRow()
    {
      if (OutputRow != null)
      {
        OutputRow["Select"] = false;
        OutputRow["Site"] = null;
        OutputRow["FullDescription"] = null;
        OutputRow["DataInterval"] = DBNull.Value;
        OutputRow["DataStart"] = DBNull.Value;
        OutputRow["DataFinish"] = DBNull.Value;
        OutputRow["DataUnits"] = null;
        OutputRow["Type"] = null;
        OutputRow["ReadingsType"] = null;
        OutputRow["Gain"] = DBNull.Value;
        OutputRow["Offset"] = DBNull.Value;
        OutputRow.AcceptChanges();
      }
      if (MasterSiteRow != null)
      {
        MasterSiteRow["Select"] = false;
        MasterSiteRow["Site"] = null;
        MasterSiteRow["FullDescription"] = null;
        MasterSiteRow["DataInterval"] = DBNull.Value;
        MasterSiteRow["DataStart"] = DBNull.Value;
        MasterSiteRow["DataFinish"] = DBNull.Value;
        MasterSiteRow["DataUnits"] = null;
        MasterSiteRow["Type"] = null;
        MasterSiteRow["ReadingsType"] = null;
        MasterSiteRow.AcceptChanges();
      }
      if (ManualReadingRow != null)
      {
        ManualReadingRow["Select"] = false;
        ManualReadingRow["Site"] = null;
        ManualReadingRow["FullDescription"] = null;
        ManualReadingRow["DataInterval"] = DBNull.Value;
        ManualReadingRow["DataStart"] = DBNull.Value;
        ManualReadingRow["DataFinish"] = DBNull.Value;
        ManualReadingRow["DataUnits"] = null;
        ManualReadingRow["Type"] = null;
        ManualReadingRow["ReadingsType"] = null;
        ManualReadingRow.AcceptChanges();
      }
    }

    /// <summary>
    /// Undoes edits to the output row by copying back the values stored in the master site row by
    /// InitializeDataRow. Gain and Offset are left as they are.
    /// </summary>
    public void ResetOutputDataSettings()
    {
      if ((OutputRow != null) && (MasterSiteRow != null))
      {
        DataRow row = OutputRow;
        DataRow site = MasterSiteRow;
        row["Select"] = false;
        row["Site"] = site["Site"];
        row["FullDescription"] = site["FullDescription"];
        row["DataInterval"] = site["DataInterval"];
        row["DataStart"] = site["DataStart"];
        row["DataFinish"] = site["DataFinish"];
        row["DataUnits"] = site["DataUnits"];
        row["Type"] = site["Type"];
        row["ReadingsType"] = site["ReadingsType"];
      }
    }

    /// <summary>
    /// The check covers only rows 0 and 1, so row 2 must also exist or the second assignment
    /// throws.
    /// </summary>
    public void ResetSiteDetails()
    {
      if ((OutputRow != null) && (MasterSiteRow != null))
      {
        OutputRow["Site"] = MasterSiteRow["Site"];
        ManualReadingRow["Site"] = MasterSiteRow["Site"];
      }
    }

    /// <summary>
    /// Unticks rows in the selection table of the set held by PrimeCalcModule.PrimeCalcDataSet. It
    /// then empties this set's manual readings and setup rows, drops the selection filter and
    /// blanks the fixed rows. The selection rows themselves remain.
    /// </summary>
    public void ClearSelection()
    {
      foreach (DataRow item in PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.Rows)
      {
        item["Select"] = false;
      }
      manualReadings.Rows.Clear();
      selectionDataTable.DefaultView.RowFilter = "";
      setupDataTable.Rows.Clear();
      ClearOutputRow();
    }

    public void ClearPrimeCalcDataSet()
    {
      // Unticks and resets first, then removes the selection rows as well.
      ClearSelection();
      selectionDataTable.Rows.Clear();
    }
    #region Methods related to the OutputRow in the PrimeCalcDataTable
    /// <summary>
    /// Method to Show the output row only
    /// </summary>
    public void ShowOutputRow()
    {
      // Grids bound to the default view then show only the output row. Neither this filter nor the
      // next ever shows row 1.
      outputDataTable.DefaultView.RowFilter = "ID = 0";
    }

    /// <summary>
    /// Method to Show the manual readings row only
    /// </summary>
    public void ShowManualReadingsRow()
    {
      outputDataTable.DefaultView.RowFilter = "ID = 2";
    }

    /// <summary>
    /// Method to filter out a specific row from the DataTable
    /// </summary>
    public void SetRowFilter()
    {
      // An empty filter shows every selection row. Otherwise only rows whose Type text equals the
      // output row's logging function are shown.
      string strDefaultView = "";            // default (show all rows)
      if (this.OutputLoggingFunction != LoggingFunctionEnum.Unknown)
      {
        strDefaultView = "Type = '" + 
          new LoggingFunctionType(this.OutputLoggingFunction).ToString() + "'";
      }
      selectionDataTable.DefaultView.RowFilter = strDefaultView;
    }
    #endregion
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the selection data table objects of the PrimeCalcDataSet
    /// </summary>
    public PrimeCalcDataTable SelectionDataTable
    {
      get
      {
        return selectionDataTable;
      }
      set
      {
        selectionDataTable = value;
      }
    }

    /// <summary>
    /// Gets or sets the setup data table objects of the PrimeCalcDataSet
    /// </summary>
    public PrimeCalcDataTable SetupDataTable
    {
      get
      {
        return setupDataTable;
      }
      set
      {
        setupDataTable = value;
      }
    }

    /// <summary>
    /// Gets or sets the output data table objects of the PrimeCalcDataSet
    /// </summary>
    public PrimeCalcDataTable OutputDataTable
    {
      get
      {
        return outputDataTable;
      }
      set
      {
        outputDataTable = value;
      }
    }

    /// <summary>
    /// Gets or sets the manual reading data table objects of the PrimeCalcDataSet
    /// </summary>
    public ManualReadingDataTable ManualReading
    {
      get
      {
        return manualReadings;
      }
      set
      {
        manualReadings = value;
      }
    }

    /// <summary>
    /// Find looks the row up by the table's primary key and returns null when no row has ID 0, as
    /// after reading a file without one.
    /// </summary>
    public DataRow OutputRow
    {
      get
      {
        return outputDataTable.Rows.Find(0);
      }
    }

    public DataRow MasterSiteRow
    {
      get
      {
        return outputDataTable.Rows.Find(1);
      }
    }

    public DataRow ManualReadingRow
    {
      get
      {
        return outputDataTable.Rows.Find(2);
      }
    }

    /// <summary>
    /// Returns "Unknown" only when the lookup throws, such as when row 0 is missing. An empty Type
    /// gives "", because DBNull converts to an empty string.
    /// </summary>
    public string OutputApplicationType
    {
      get
      {
        string strApplicationType = "Unknown";

        try
        {
          if (OutputRow["Type"] != null)
          {
            strApplicationType = OutputRow["Type"].ToString();
          }
        }
        catch
        {
          // Do nothing
        }
        
        return strApplicationType;
      }
    }

    /// <summary>
    /// Falls back to Unknown when row 0 is missing, Type is empty, or parsing throws. SetRowFilter
    /// treats Unknown as no filter.
    /// </summary>
    public LoggingFunctionEnum OutputLoggingFunction
    {
      get
      {
        LoggingFunctionEnum outputLoggingFunction = LoggingFunctionEnum.Unknown;
        try
        {
          if ((OutputRow != null) && (OutputRow["Type"] != DBNull.Value) 
            && (OutputRow["Type"] != null) && (OutputRow["Type"].ToString() != ""))
          {
            outputLoggingFunction = 
              LoggingFunctionType.Parse(OutputRow["Type"].ToString());
          }
        }
        catch
        {
          // Do nothing
        }
        return outputLoggingFunction;
      }
    }
    #endregion
  }
}
