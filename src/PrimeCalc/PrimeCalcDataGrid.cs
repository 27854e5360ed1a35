/*
 * Shows whichever table of the shared PrimeCalcModule.PrimeCalcDataSet is bound as DataSource, and
 * turns clicks on the boolean "Select" column into selection changes on that data set.
 * SetTableStyle builds the column layout for the selection, setup or output table; for the output
 * table it needs SelectedTableStyle to be set first. OnMouseUp on the selection table checks date
 * overlap with OutputRow, allows one site per non-standard type, then sets up or clears the output
 * row. It then fills the setup table, raises DataSelected and reapplies the row filter. On the
 * output table, unticking Select offers to clear the whole selection.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using System.Reflection;
using Valmebex.Utilities;
using DalleRex.CommonData;
using DalleRex.CommonLib;

namespace DalleRex.PrimeCalc
{
	/// <summary>
	/// Summary description for PrimeCalcDataGrid.
	/// </summary>
	public class PrimeCalcDataGrid : DalleRexDataGrid
	{
		#region Private Members
		/// <summary>
		/// Static, so every grid shares one manager for its localized captions and header texts.
		/// </summary>
		private static ResourceManagerEx resourceManager = new ResourceManagerEx("PrimeCalc.Language", Assembly.GetExecutingAssembly());
		private Container components;
		/// <summary>
		/// Compared only against "OutputData" and "OutputSettings"; any other value, including this
		/// empty default, leaves the output table with no style.
		/// </summary>
		private string selectedTableStyle = "";
		#endregion 

		#region Public Events

		/// <summary>
		/// DataSelected is raised after the setup table has been refilled; DataTypeSelected is
		/// raised when the output row is set up from a row or the selection is cleared.
		/// </summary>
		public event DataSelectedEventHandler DataSelected;
		public event DataTypeSelectedEventHandler DataTypeSelected;
		#endregion

		#region Public Properties

		/// <summary>
		/// Property to return the DataColumns within a PrimeCalcDataTable 
		/// for LoggedData Selection
		/// </summary>
		public PrimeCalcDataTable SelectionDataTable
		{
			get
			{
				// Comes from the module-wide data set, so every grid and caller works on the same
				// table instance.
				return PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable;
			}
		}

		/// <summary>
		/// Property to return the DataColumns within a PrimeCalcDataTable 
		/// for Setup Data
		/// </summary>
		public PrimeCalcDataTable SetupDataTable
		{
			get
			{
				return PrimeCalcModule.PrimeCalcDataSet.SetupDataTable;
			}
		}

		/// <summary>
		/// Only SetTableStyle reads this, so setting it has no effect on the display until
		/// SetTableStyle runs again.
		/// </summary>
		public string SelectedTableStyle
		{
			get	{return selectedTableStyle;}
			set	{selectedTableStyle = value;}
		}
		#endregion

		#region Constructors and Destructors

		public PrimeCalcDataGrid()
		{		
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();			
		}
		#endregion

		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

        #region SetTableStyle()
        /// <summary>
		/// Sets the TableStyle property of the grid according to the datasource. Did this to avoid DesignTime errors
		/// </summary>

		public override void SetTableStyle()        
        {
            // Clearing first means repeated calls replace the styles rather than pile them up; if
            // DataSource matches none of the three tables below, the grid is left with no style.
            TableStyles.Clear();

			//LoggedDataSelection TableStyle
			if(DataSource == PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable)
            {
                DataGridTableStyle tableStyle = new DataGridTableStyle();
                tableStyle.GridLineColor = SystemColors.ControlDark;
				// The grid picks a style by matching MappingName to the bound table's TableName,
				// so this must follow that table's name.
				tableStyle.MappingName = PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.TableName;
				tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleSelect);
				tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleGroup);
				tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleSubGroup);
                tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleSiteName);
				tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleFullDescription);
				tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleDataStart);
				tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleDataFinish);

                TableStyles.Add(tableStyle);
                CaptionText = resourceManager.GetString("srLoggedDataSelection");
            }
			else if(DataSource == PrimeCalcModule.PrimeCalcDataSet.SetupDataTable)
            {
                DataGridTableStyle tableStyle = new DataGridTableStyle();
                tableStyle.GridLineColor = SystemColors.ControlDark;
                tableStyle.MappingName = PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.TableName;
				tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleSiteName);
                tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleFullDescription);
				tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleDataUnits);
				tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleGain);
				tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleOffset);
				// Columns are looked up by MappingName, so "Gain" and "Offset" name the mapped
				// columns, not their header text.
				tableStyle.GridColumnStyles["Gain"].HeaderText = resourceManager.GetString("srMultiplier");
                
				//Add Conversion Functions for standard output functions
				if(PrimeCalcModule.PrimeCalcDataSet.OutputLoggingFunction == LoggingFunctionEnum.Standard)
					tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleFunction);

				//Substitute Gain title and Add Distance for Head Loss ANalysis
				if(PrimeCalcModule.PrimeCalcDataSet.OutputLoggingFunction == LoggingFunctionEnum.HeadLoss)
				{
					// Head loss overrides the multiplier header set above, with a literal rather
					// than a localized text.
					tableStyle.GridColumnStyles["Gain"].HeaderText = "PCal";
					tableStyle.GridColumnStyles["Offset"].HeaderText = resourceManager.GetString("srGroundOffset");
					tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleDistance);
				}
                TableStyles.Add(tableStyle);
                CaptionText = resourceManager.GetString("srInputData");

				SetDataGridWidth(tableStyle,100);

				//Manual Reading Table Style
				DataGridTableStyle tableStyleManual = new DataGridTableStyle();
				tableStyleManual.GridLineColor = SystemColors.ControlDark;
				// This second style maps onto the manual reading table, so that table gets its
				// date and reading columns whenever the grid shows it.
				tableStyleManual.MappingName = PrimeCalcModule.PrimeCalcDataSet.ManualReading.TableName;
				tableStyleManual.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.ManualReading.ColumnStyleDate);
				tableStyleManual.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.ManualReading.ColumnStyleReading);

				TableStyles.Add(tableStyleManual);
			}
			else if(DataSource == PrimeCalcModule.PrimeCalcDataSet.OutputDataTable)
			{
				// Selects one of two layouts over the same output table; both map to its
				// TableName, so only one may be added.
				if(selectedTableStyle=="OutputData")
				{
					CaptionText = resourceManager.GetString("srOutputData");
					DataGridTableStyle tableStyle = new DataGridTableStyle();
					tableStyle.GridLineColor = SystemColors.ControlDark;
					tableStyle.MappingName = PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName;
					// The Site style comes from the selection table but binds by MappingName, so
					// here it shows the output table's column of the same name.
					tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleSiteName);
					tableStyle.GridColumnStyles["Site"].ReadOnly=false;
					tableStyle.GridColumnStyles["Site"].Width=320;
					((DataGridTextBoxColumn)tableStyle.GridColumnStyles["Site"]).TextBox.MaxLength=32;
					((DataGridTextBoxColumn)tableStyle.GridColumnStyles["Site"]).TextBox.KeyPress += new KeyPressEventHandler(SiteName_KeyPress);
					tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.ColumnStyleDataInterval);
					tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.ColumnStyleType);
                    tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.ColumnStyleReadingsType);
					if(PrimeCalcModule.PrimeCalcDataSet.OutputLoggingFunction == LoggingFunctionEnum.HeadLoss)
					{
						// The Select checkbox appears on the output table only for head loss;
						// OnMouseUp watches this column to offer cancelling the analysis.
						tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleSelect);
						tableStyle.GridColumnStyles["Select"].HeaderText = resourceManager.GetString("srHeadLossAnalysis");
						tableStyle.GridColumnStyles["Select"].Width=110;
					}

					TableStyles.Add(tableStyle);
					// Hiding row headers is what makes OnPaint draw its own left border line for
					// this table.
					tableStyle.RowHeadersVisible=false;
					SetDataGridWidth(tableStyle,100);
				}
				else if(selectedTableStyle=="OutputSettings")
				{
					DataGridTableStyle tableStyle = new DataGridTableStyle();
					tableStyle.GridLineColor = SystemColors.ControlDark;
					tableStyle.MappingName = PrimeCalcModule.PrimeCalcDataSet.OutputDataTable.TableName;
					// The date-picker variants are used here so the start and finish of the output
					// can be edited.
					tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleDateTimePickerDataStart);
					tableStyle.GridColumnStyles["DataStart"].Width=160;
					tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleDateTimePickerDataFinish);
					tableStyle.GridColumnStyles["DataFinish"].Width=160;
					tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.ColumnStyleComboBoxDataUnits);
					tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleGain);
					tableStyle.GridColumnStyles["Gain"].HeaderText = resourceManager.GetString("srMultiplier");
					tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleOffset);

					//Add Conversion Functions for standard output functions
					if(PrimeCalcModule.PrimeCalcDataSet.OutputLoggingFunction == LoggingFunctionEnum.Standard)
						tableStyle.GridColumnStyles.Add(PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.ColumnStyleFunction);
					//Substitute Gain title and Add Distance for Head Loss ANalysis
					else if(PrimeCalcModule.PrimeCalcDataSet.OutputLoggingFunction == LoggingFunctionEnum.HeadLoss)
					{
						tableStyle.GridColumnStyles["Gain"].HeaderText = "PCal";
						tableStyle.GridColumnStyles["Offset"].HeaderText = resourceManager.GetString("srGroundOffset");
					}

					TableStyles.Add(tableStyle);
					tableStyle.RowHeadersVisible=false;
					SetDataGridWidth(tableStyle,100);
				}
			}
        }
        #endregion

		#region Private Methods
		/// <summary>
		/// Reapplies the data set's row filter without losing the current row: the key is read
		/// first because the next steps move the current row, and MoveToRow restores it afterwards.
		/// </summary>
		private void SetRowFilter()
		{
			string strPrimaryKey = txtPrimaryKey.Text;
			// Mono's grid keeps stale rows when a filter leaves its current row out of range, and its
			// cell editor would write the old row's value into the row that takes its place
			ListManager.Position = 0;
			// shouldAbort is true, so the pending edit in the current column is discarded rather
			// than written to the row now at position 0.
			EndEdit(TableStyles[((DataTable)DataSource).TableName].GridColumnStyles[CurrentCell.ColumnNumber], 0, true);
			PrimeCalcModule.PrimeCalcDataSet.SetRowFilter();
			MoveToRow(strPrimaryKey,(DataTable)DataSource);
		}
		#endregion

		#region Event Handlers
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);

			try
			{
				//Draw a line around the dataGrid
				string tableName="";
				try
				{
					// A null or non-table DataSource throws here; the empty catch leaves tableName
					// empty, so no line is drawn.
					tableName=((DataTable)DataSource).TableName;
				}
				catch
				{}

				if(TableStyles.Count>0 && tableName!="" && TableStyles[tableName]!=null && TableStyles[tableName].RowHeadersVisible==false)
				{
					// The bottom of the line is 41 pixels plus 19 per visible row, e.g. 5 rows
					// give 41 + 5 * 19 = 136, drawn from y = 20.
					int gridHeight=41;
					int rowCount=VisibleRowCount;

					gridHeight=gridHeight+(rowCount*19);
					e.Graphics.DrawLine(SystemPens.ControlDark,0,20,0,gridHeight);//Draw Left Grid line
				}
			}
			catch(Exception a_exception)
			{
				// Paint errors go to a message box instead of propagating out of the paint call.
				MessageBox.Show(a_exception.Message);
			}
		}
		/// <summary>
		/// A left click on a Select cell flips its value in a single click, and clicks on the
		/// Select header are kept from the grid's default header handling.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			bool bDoDefault=true;
			try
			{
				HitTestInfo hti = this.HitTest(e.X,e.Y);
				int rowNum = hti.Row;
				int iColumn = hti.Column;
				// The Type test comes first and short-circuits, so the column index is only used
				// for header hits; any exception is swallowed and the default handling runs.
				if(hti.Type == HitTestType.ColumnHeader && TableStyles[((DataTable)DataSource).TableName].GridColumnStyles[iColumn].MappingName == "Select")
				{
					bDoDefault = false;
				}
				if(hti.Type == HitTestType.Cell && this[rowNum, iColumn] != null && this[rowNum, iColumn].GetType() == typeof(bool) && DataSource!=null && e.Button == MouseButtons.Left && TableStyles[((DataTable)DataSource).TableName].GridColumnStyles[iColumn].MappingName == "Select" && DataSource.GetType().IsSubclassOf(typeof(DataTable))) 
				{
					if((bool)this[rowNum, iColumn])
					{
						this[rowNum, iColumn] = false;
					}
					else
					{
						this[rowNum, iColumn] = true;
					}

                    ((DataTable)DataSource).AcceptChanges();
					bDoDefault=false;
				}
            }
			catch
			{}
			if(bDoDefault)
			{
				base.OnMouseDown(e);
			}
		}

		/// <summary>
		/// Override OnMouseup so that New Rows will work.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			bool bDoDefault=true;
			HitTestInfo hti = this.HitTest(e.X,e.Y);
			int rowNum=hti.Row;
			int iColumn=hti.Column;
			try
			{
				//If the SelectionTable is being displayed
				if(DataSource==PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable)
				{
					// Only one style exists for the selection table, so index 0 is its style.
					if(hti.Type == HitTestType.Cell && this[rowNum, iColumn].GetType() == typeof(bool) && e.Button == MouseButtons.Left && TableStyles[0].GridColumnStyles[iColumn].MappingName == "Select") 
					{
						// CurrentDataRowID is the current row's key, as Rows.Find takes it.
						DataRow thisRow = PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.Rows.Find(CurrentDataRowID);
						// The type is read before anything changes so that rows of the same type
						// can be matched later.
						string thisType = thisRow["Type"].ToString();

						DialogResult dr=DialogResult.OK;
						// The overlap check applies only when both output bounds are set; dr was
						// just set to OK, so the inner test always runs.
						if(PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataFinish"]!=System.DBNull.Value && PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataStart"]!=System.DBNull.Value)
						{
							if(dr==DialogResult.OK)
							{
								// Rejected when the ranges do not overlap, e.g. output 10:00 to
								// 12:00 and row 12:00 to 14:00: the row start is not before the
								// output finish.
								if((DateTime)thisRow["DataStart"] >= (DateTime)PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataFinish"] || (DateTime)thisRow["DataFinish"] <= (DateTime)PrimeCalcModule.PrimeCalcDataSet.OutputRow["DataStart"])
								{
									string title = resourceManager.GetString("srIncompatibleStartFinishTimes");
									string text = resourceManager.GetString("srDataStartFinishTimesIncompatible");		
									MessageBox.Show(null,text,title,MessageBoxButtons.OK,MessageBoxIcon.Error);
									// The box is unticked and dr is set to Cancel, so all the
									// processing below is skipped.
									this[rowNum, iColumn]=false;
									dr=DialogResult.Cancel;
								}
							}
						}

						// Standard sites skip the one-per-type check; the row found here is the
						// same one as thisRow.
						if(dr==DialogResult.OK && PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.Rows.Find(CurrentDataRowID)["Type"].ToString() != new LoggingFunctionType(LoggingFunctionEnum.Standard).ToString())
						{
							//Check the table for logged data of the same function type, and if the number selected is >1 prompt user
							int iSelectedCount=0;
							ArrayList arrayList = new ArrayList();

							foreach( DataRow row in PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.Rows)
							{
								// The count includes the clicked row if it is now ticked, so two
								// ticked rows of this type give 2 and trigger the prompt.
								if((bool)row["Select"] == true && row["Type"].ToString() == thisType)
								{
									iSelectedCount++;
									arrayList.Add(row);
								}
							}

							if(iSelectedCount > 1)
							{
								//DialogResult=OK means deselect the other sites of this type, Cancel means deselect this site
								string cmsg = "More than one site selected";
								if(thisType == new LoggingFunctionType(LoggingFunctionEnum.HeadLoss).ToString())
								{
									
									// For head loss the prompt appears only while OutputRow Select
									// is false; once it is true, further head-loss sites are added
									// without asking.
									if((bool) PrimeCalcModule.PrimeCalcDataSet.OutputRow["Select"] == false)
									{
										string text = string.Format("{0} {1} {2}", resourceManager.GetString("srMultipleLoggedData"), thisType, resourceManager.GetString("srMultipleLoggedDataTwo"));
										dr = MessageBox.Show(this, text, cmsg, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning); 
										if(dr == DialogResult.Cancel)
										{
											this[rowNum, iColumn]=false;
										}
										else
										{
											this[rowNum, iColumn]=true;
											// OK keeps the other head-loss sites ticked and marks
											// the output row selected.
											PrimeCalcModule.PrimeCalcDataSet.OutputRow["Select"] = true;
										}
									}
								}
								else
								{
									string text = string.Format("{0} {1} {2}",resourceManager.GetString("srSingleLoggedData"), thisType, resourceManager.GetString("srSingleLoggedDataTwo"));
									dr = MessageBox.Show(null, text, cmsg, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning); 

									if(dr == DialogResult.Cancel)
									{
										this[rowNum, iColumn]=false;
									}
									else
									{
										// The list includes the clicked row, so every match is
										// unticked first and the clicked row is re-ticked
										// afterwards; the reverse order would leave it unticked.
										foreach (DataRow row in arrayList)
										{
											row["Select"] = false;
										}
										this[rowNum, iColumn]=true;
									}
								}
							}
						}

						// dr is Cancel after a failed overlap check or a cancelled prompt; then
						// the filter, events and setup refill are all skipped.
						if(dr==DialogResult.OK)
						{
							//Count how many selected datarows there are
							int iRowCount=0;
							foreach( DataRow row in PrimeCalcModule.PrimeCalcDataSet.SelectionDataTable.Rows)
							{
								if((bool)row["Select"] == true)
								{
									iRowCount++;
								}
							}

							// For General output, every click that leaves at least one row ticked
							// sets the output row up again from the clicked row.
							if(PrimeCalcModule.PrimeCalcDataSet.OutputLoggingFunction == LoggingFunctionEnum.General && iRowCount > 0)//Check there is already a row selected
							{
								PrimeCalcModule.PrimeCalcDataSet.InitializeDataRow(thisRow);
								if(DataTypeSelected != null)
								{
									DataTypeSelected();
								}
							}
							//If no rows are selected this indicates the last selected row is being deselected
							else if(PrimeCalcModule.PrimeCalcDataSet.OutputLoggingFunction != LoggingFunctionEnum.General  && iRowCount == 0)
							{
								// Zero ticked rows means the last one was just unticked; the key
								// is saved so the grid returns to the same row after clearing.
								string strPrimaryKey = txtPrimaryKey.Text;
								PrimeCalcModule.PrimeCalcDataSet.ClearSelection();
								MoveToRow(strPrimaryKey,(DataTable)DataSource);

								if(DataTypeSelected != null)
								{
									DataTypeSelected();
								}
							}
							//Change the output type accordingly.
							else if(PrimeCalcModule.PrimeCalcDataSet.OutputLoggingFunction != LoggingFunctionEnum.General && iRowCount == 1)
							{
								PrimeCalcModule.PrimeCalcDataSet.InitializeDataRow(thisRow);
								if(DataTypeSelected != null)
								{
									DataTypeSelected();
								}
							}	

							// The setup table is refilled before DataSelected so that handlers see
							// the new rows, and the filter is applied last.
							PrimeCalcModule.PrimeCalcDataSet.PopulateSetupTable();
							if (DataSelected != null)
							{
								DataSelected();
							}
							SetRowFilter();
						}
					}
				}
				else if(DataSource==PrimeCalcModule.PrimeCalcDataSet.OutputDataTable)
				{
					if(hti.Type == HitTestType.Cell && this[rowNum, iColumn].GetType() == typeof(bool) && e.Button == MouseButtons.Left && TableStyles[((DataTable)DataSource).TableName].GridColumnStyles[iColumn].MappingName == "Select")
					{
						//This logic ensures that if no Sites are selected for Head Loss and the select column is unchecked recalculation is cancelled and all tables are re-initialised.
						if((bool)PrimeCalcModule.PrimeCalcDataSet.OutputRow["Select"] == false && PrimeCalcModule.PrimeCalcDataSet.SetupDataTable.DefaultView.Count > 1)
						{
							string title = resourceManager.GetString("srAnalysisCancelled");
							string text = resourceManager.GetString("srActionWillDeselect");
							if(MessageBox.Show(null, text, title, MessageBoxButtons.YesNo , MessageBoxIcon.Error)==DialogResult.Yes)
							{
								PrimeCalcModule.PrimeCalcDataSet.ClearSelection();
								if(DataTypeSelected != null)
								{
									DataTypeSelected();
								}
								if (DataSelected != null)
								{
									DataSelected();
								}
								// The layout is rebuilt because it depends on
								// OutputLoggingFunction, which SetTableStyle reads afresh.
								SetTableStyle();
								SetRowFilter();
							}
							else
							{
								// No keeps the analysis by ticking the output row's Select again,
								// undoing the click.
								PrimeCalcModule.PrimeCalcDataSet.OutputRow["Select"]=true;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Any failure above is wrapped with the original as inner exception, and the base
				// mouse-up handling does not run.
				throw new PrimeCalcException( "Data Selection Error" , ex);
			}

			// Nothing in this method sets bDoDefault to false, so the base handling runs whenever
			// no exception was thrown.
			if(bDoDefault)
			{
				base.OnMouseUp(e);
			}
		}

		private void SiteName_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Handled set to true drops the key, so only characters ValidateFileName accepts reach
			// the Site box.
			e.Handled = !PWKeyPress.ValidateFileName(e.KeyChar);
		}
		#endregion

		/// <summary>
		/// The txtPrimaryKey setup runs between BeginInit and EndInit on both the data set and the
		/// grid, so neither reacts to the changes until the setup is done.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// txtPrimaryKey
			// 
			this.txtPrimaryKey.Location = new System.Drawing.Point(17, 17);
			this.txtPrimaryKey.Name = "txtPrimaryKey";
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
	}
}
