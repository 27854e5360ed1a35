using System.Data;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using DalleRex.CommonData;
using DalleRex.DataBaseLibrary;

namespace DalleRex.PrimeCalc
{
  /// <summary>
  /// Adds the columns used for combining series to the logging-function columns: weighting,
  /// calibration, the combining operator and plant links. It also supplies grid column styles for
  /// them.
  /// </summary>
  public class PrimeCalcDataTable : LoggingFunctionDataTable
  {
    private static ResourceManager resLanManager = new ResourceManager("PrimeCalc.Language", 
      Assembly.GetExecutingAssembly());

    #region Constructors

    /// <summary>
    /// Creates a new PrimeCalcDataTable without specifying a table name
    /// </summary>
    public PrimeCalcDataTable()
    {
      InitialiseColumns();
    }

    /// <summary>
    /// Creates a new PrimeCalcDataTable with the given table name
    /// </summary>
    /// <param name="tableName">the name that's assigned to the table</param>
    public PrimeCalcDataTable(string tableName)
    {
      this.TableName = tableName;
      InitialiseColumns();
    }
    #endregion

    #region Methods

    /// <summary>
    /// Method to customise the column style of a LoggingFunctionDataTable
    /// </summary>
    private void InitialiseColumns()
    {
      // An exception here, such as a column already defined by the base table, stops the remaining
      // columns from being added. The error is swallowed.
      try
      {
        this.Columns.Add("Select", typeof(bool));
        this.Columns["Select"].DefaultValue = false;
        this.Columns.Add("Gain", typeof(double));
        this.Columns.Add("Offset", typeof(double));
        this.Columns.Add("PCal", typeof(double));
        this.Columns.Add("FCal", typeof(double));
        this.Columns.Add("Function", typeof(string));
        // "+" is the default operator, so a newly added series adds to the result unless changed.
        this.Columns["Function"].DefaultValue = "+";
        this.Columns.Add("Distance", typeof(double));
        this.Columns.Add("PlantDB", typeof(string));
        this.Columns.Add("PlantID", typeof(int));
      }
      catch
      {
        // Do nothing
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Method to get the style applied to table columns of a 
    /// LoggingFunctionDataGrid Select type
    /// </summary>
    public DataGridBoolColumn ColumnStyleSelect
    {
      // Each read builds a new style object, so a grid gets separate instances rather than a
      // shared one.
      get
      {
        DataGridBoolColumn style = new DataGridBoolColumn();
        style.MappingName = "Select";
        style.HeaderText = resLanManager.GetString("srSelect");
        style.Alignment = HorizontalAlignment.Center;
        style.Width = 50;
        style.ReadOnly = false;
        style.NullText = "";
        
        return style;
      }
    }

    /// <summary>
    /// Method to get the style applied to table columns of a 
    /// LoggingFunctionDataGrid Gain type
    /// </summary>
    public DataGridTextBoxColumn ColumnStyleGain
    {
      get
      {
        // The header text is looked up by a key equal to the caption. A missing resource gives a
        // null header.
        return PopulateColumn("Gain", resLanManager.GetString("Gain"), 
          HorizontalAlignment.Center, 110, false);
      }
    }

    /// <summary>
    /// Method to get the style applied to table columns of a 
    /// LoggingFunctionDataGrid Offset type
    /// </summary>
    public DataGridTextBoxColumn ColumnStyleOffset
    {
      get
      {
        return PopulateColumn("Offset", resLanManager.GetString("Offset"), 
          HorizontalAlignment.Center, 110, false);
      }
    }

    /// <summary>
    /// Method to get the style applied to table columns of a 
    /// LoggingFunctionDataGrid FCal type
    /// </summary>
    public DataGridTextBoxColumn ColumnStyleFCal
    {
      get
      {
        return PopulateColumn("FCal", resLanManager.GetString("FCal"), 
          HorizontalAlignment.Center, 110, false);
      }
    }

    /// <summary>
    /// Method to get the style applied to table columns of a 
    /// LoggingFunctionDataGrid PCal type
    /// </summary>
    public DataGridTextBoxColumn ColumnStylePCal
    {
      get
      {
        return PopulateColumn("PCal", resLanManager.GetString("PCal"), 
          HorizontalAlignment.Center, 110, false);
      }
    }

    /// <summary>
    /// Method to get the style applied to table columns of a 
    /// LoggingFunctionDataGrid Distance (dip sites) type
    /// </summary>
    public DataGridTextBoxColumn ColumnStyleDistance
    {
      get
      {
        return PopulateColumn("Distance", resLanManager.GetString("Distance"), 
          HorizontalAlignment.Center, 110, false);
      }
    }

    /// <summary>
    /// Method to get the style applied to table columns of a 
    /// LoggingFunctionDataGrid PlantDB (Plant DataBase) type
    /// </summary>
    public DataGridTextBoxColumn ColumnStylePlantDB
    {
      get
      {
        return PopulateColumn("PlantDB", resLanManager.GetString("Plant DB"), 
          HorizontalAlignment.Left, 100, false);
      }
    }

    /// <summary>
    /// Method to get the style applied to table columns of a 
    /// LoggingFunctionDataGrid Function (+, -, x, /) type
    /// </summary>
    public ComboBoxColumn ColumnStyleFunction
    {
      get
      {
        // Read-only, so the operator is changed through the combo list rather than typed in.
        ComboBoxColumn style = new ComboBoxColumn();
        style.MappingName = "Function";
        style.HeaderText = resLanManager.GetString("Function");
        style.Alignment = HorizontalAlignment.Center;
        style.Width = 55;
        style.ReadOnly = true;
        style.NullText = "";
        return style;
      }
    }

    /// <summary>
    /// Populates a column style witn the given details
    /// </summary>
    /// <param name="a_strMappingName">the name of the datatable column</param>
    /// <param name="a_strHeaderText">the text to be displayed as the header text of the column</param> 
    /// <param name="a_objHorizontalAlignment">the alignment of the text within the column</param>
    /// <param name="a_intWidth">the width of the column in pixels</param>
    /// <param name="a_blnReadOnly">whether the column is to be read only or not</param>
    /// <returns>The DataGridTextBoxColumn that has just been populated</returns>
    private DataGridTextBoxColumn PopulateColumn(string a_strMappingName, 
      string a_strHeaderText, 
      HorizontalAlignment a_objHorizontalAlignment,
      int a_intWidth,
      bool a_blnReadOnly)
    {
      DataGridTextBoxColumn style = new DataGridTextBoxColumn();
      style.MappingName = a_strMappingName;
      style.HeaderText = a_strHeaderText;
      style.Alignment = a_objHorizontalAlignment;
      style.Width = a_intWidth;
      style.ReadOnly = a_blnReadOnly;
      style.NullText = "";
      
      return style;
    }
    #endregion

    /// <summary>
    /// This method  are used to Add a row to a DataTable with LoggedData type objects.
    /// </summary>
    /// <param name="objPW">the PWObject with the logged data</param> 
    /// <param name="objLoggedData">the LoggedData to be added to the table</param>
    /// <returns>the table row that has just been added to the table</returns>
    public override DataRow AddRow(PWObject objPW, LoggingFunction objLoggedData)
    {
      // Rows added through the base class get the same defaults as the column defaults, set
      // explicitly here. A null row from the base is passed through.
      DataRow objRow = base.AddRow(objPW, objLoggedData);
      if (objRow != null)
      {
        objRow["Select"] = false;
        objRow["Function"] = "+";
      }
      return objRow;
    }
  }
}
