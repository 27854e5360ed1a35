/*
 * Builds one derived logged series, or a head-loss CSV file, from the input series listed in a
 * shared setup table, and saves the result through a caller-supplied delegate. Calculate copies
 * the output row's window, interval, type and readings type into fields. It then fetches each
 * setup row's series through GetLoggedData and calibrates it: depth-to-volume conversion from
 * reservoir tables, resampling to the output interval, day alignment for cumulative output, input
 * gain, offset and unit conversion. The calibrated series are then summed (m3), exported (HeadLoss
 * with Select set) or scaled and offset one by one, and passed to SaveLoggedData. Both datasets
 * and both flags are static and shared by every instance, while the per-run fields belong to the
 * instance and are cleared again in Calculate's finally block.
 */
using System;
using System.Data;
using System.Resources;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.IO;

using DalleRex.CommonData;
using DalleRex.CommonLib;
using DalleRex.PrimePlant;

using Microsoft.Win32;

namespace DalleRex.PrimeCalc {
	/// <summary>
	/// Each instance carries its own load and save delegates and per-run settings. The datasets it
	/// reads and the Overwrite and SaveSetup flags are class-wide, so every instance sees the same
	/// values.
	/// </summary>
	public class PrimeCalcModule {
		/// <summary>
		/// Holds SetupDataTable, with one row per input giving Site, Data, Gain, Function and
		/// Offset, plus OutputRow and OutputDataTable. Every calculation step reads its settings
		/// from here.
		/// </summary>
		private static PrimeCalcDataSet m_objPrimeCalcDataSet           = new PrimeCalcDataSet();
		/// <summary>
		/// Starts as null and must be assigned before a Depth input is converted. ConvertDepth and
		/// SetPlantAndTankIds read its Plant, ReservoirTank and ReservoirLevel tables. A null here
		/// throws inside ConvertDepth's try block, so it shows the reservoir error and the input
		/// fails.
		/// </summary>
		private static PrimePlantDataSet m_objPrimePlantDataSet         = null;
		/// <summary>
		/// When true, SaveOutput names the result with the bare type string. When false, it
		/// prefixes the localized srDerived text.
		/// </summary>
		private static bool m_blnOverwrite                              = false;
		/// <summary>
		/// When true, a successful Calculate also calls PrimeCalcDataSet.Save after the outputs are
		/// written.
		/// </summary>
		private static bool m_blnSaveSetup                              = false;

        /// <summary>
        /// Called with a setup row's Site and Data text to fetch that input's series. A null result
        /// makes CalibrateInputData return null, which counts as a failed input.
        /// </summary>
        private delegateGetLoggedData GetLoggedData;
        /// <summary>
        /// Receives each finished output series from SaveOutput. An exception thrown here is
        /// wrapped as a "Save Error".
        /// </summary>
        private delegateSaveLoggedData SaveLoggedData;

        /// <summary>
        /// Filter string for the save dialog used by the head-loss export.
        /// </summary>
        private string CSVFILE                                          = "CSV (comma delimeted)(*.csv)|*.csv";
        /// <summary>
        /// Output interval copied from OutputRow by SetPrimeCalcParameters. Between runs it holds
        /// TimeSpan.MinValue, so every stepping loop that uses it depends on Calculate having set
        /// it first.
        /// </summary>
        private TimeSpan m_tsInterval                                   = TimeSpan.MinValue;

		/// <summary>
		/// Window bounds used only by the head-loss path. They are reset to MinValue and MaxValue
		/// after each run.
		/// </summary>
		private DateTime m_objPrimeCalcDataStart                        = DateTime.MinValue;
		private DateTime m_objPrimeCalcDataEnd                          = DateTime.MaxValue;

        /// <summary>
        /// Supplies every user-facing message and title, looked up by key at display time.
        /// </summary>
        private static ResourceManager resourceManager                  = new ResourceManager("PrimeCalc.Language", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Both strings are empty outside a run. While m_strType is empty, Calculate calibrates the
        /// inputs but saves nothing and shows no message.
        /// </summary>
        private string m_strReadingsType                                = "";
        private string m_strType 										= "";

        /// <summary>
        /// Only stores the two delegates. Nothing is fetched or checked until Calculate runs.
        /// </summary>
        public PrimeCalcModule( delegateGetLoggedData getLoggedData, delegateSaveLoggedData saveLoggedData )
		{
            GetLoggedData = getLoggedData;
            SaveLoggedData = saveLoggedData;			
		}
			
        public static bool Overwrite
        {
            get
            {
                return m_blnOverwrite;
            }
            set
            {
                m_blnOverwrite = value;
            }
        }

		public static bool SaveSetup {
			get {
				return m_blnSaveSetup;
			}

			set {
				m_blnSaveSetup = value;
			}
		}

        public static PrimeCalcDataSet PrimeCalcDataSet
        {
            get
            {
                return m_objPrimeCalcDataSet;
            }
            set
            {
                m_objPrimeCalcDataSet = value;
            }
        }

        public static PrimePlantDataSet PrimePlantDataSet
        {
            get
            {
                return m_objPrimePlantDataSet;
            }
            set
            {
                m_objPrimePlantDataSet = value;
            }
        }

        /// <summary>
        /// Calculation based on info previously configured in the dataset
        /// </summary>
        public void Calculate()
        {
            // Stays true only if every setup row calibrates. The loop still visits every row after
            // a failure, so each input is fetched and calibrated before the throw below.
            bool blnCalculate = true;
            try
            {
                // Marks the output table's pending edits as accepted before the run reads the
                // output row.
                PrimeCalcDataSet.OutputDataTable.AcceptChanges();

                // Must run before any step below, because AddFlowData, ChangeInterval,
                // ApplyOutputOffset and SaveOutput all read the copied interval and type fields.
                // If it throws, for example when a DataStart cell does not cast to DateTime, the
                // catch below reports the failure.
                SetPrimeCalcParameters(false);

                ArrayList arlLoggingFunctions = new ArrayList();
                foreach (DataRow row in PrimeCalcDataSet.SetupDataTable.Rows)
                {
                    LoggingFunction objLoggingFunction = null;
                    // The fetched series goes straight into calibration. A null from either the
                    // fetch or the calibration leaves this input out of the list and marks the run
                    // as failed.
                    if ((objLoggingFunction = CalibrateInputData(GetLoggedData(row["Site"].ToString(), row["Data"].ToString()),row)) != null)
                    {
                        arlLoggingFunctions.Add(objLoggingFunction);
                    }
                    else
                    {
                        blnCalculate = false;
                    }
                }
                
                // A failed input stops the calculation: nothing is saved without it, and the user
                // is told.
                if (!blnCalculate)
                {
                    throw new PrimeCalcException("Input Data Error");
                }
                // An empty type string skips all output work, so nothing is saved and no message
                // is shown.
                if(m_strType != "")
                {
                    LoggingFunction objLoggingFunction = null;
                    // m3 output sums every input into a single series. Each input is first scaled
                    // by the output gain, then the sum is shifted by the output offset once, and
                    // only that one series is saved.
                    if (m_strType == new LoggingFunctionType(LoggingFunctionEnum.m3).ToString())
                    {
                        ArrayList objLoggingFunctions = new ArrayList();
                        foreach (LoggingFunction obj in arlLoggingFunctions)
                        {
                            LoggingFunction objLF = null;

                            if ((objLF = ApplyOutputGain(obj)) != null)
                            {
                                objLoggingFunctions.Add(objLF);
                            }
                        }
                        objLoggingFunction = AddFlowData(objLoggingFunctions);
                        objLoggingFunction = ApplyOutputOffset(objLoggingFunction);

                        SaveOutput(objLoggingFunction);
                    }

                    else if (m_strType == new LoggingFunctionType(LoggingFunctionEnum.HeadLoss).ToString()
                        && (bool)PrimeCalcDataSet.OutputRow["Select"])
                    {
                        // This path saves no logged series; it writes a CSV file chosen by the
                        // user. HeadLossAnalysis catches its own errors and shows its own message,
                        // so the saved message below still follows it.
                        HeadLossAnalysis(m_objPrimeCalcDataStart, m_objPrimeCalcDataEnd, m_tsInterval.TotalSeconds);
                    }

                    else
                    {
                        // Every other type, including HeadLoss with Select cleared, saves one
                        // output per input. If a later save throws, the outputs saved earlier in
                        // this loop stay saved.
                        foreach (LoggingFunction obj in arlLoggingFunctions)
                        {
                            objLoggingFunction = ApplyOutputGain(obj);
                            objLoggingFunction = ApplyOutputOffset(objLoggingFunction);

                            SaveOutput(objLoggingFunction);
                        }
                    }

                    // Saving the setup happens only after every output above has been passed to
                    // SaveLoggedData.
                    if (SaveSetup)
                    {
                        PrimeCalcDataSet.Save();
                    }
                
                    ModelessMessageBox.Show(resourceManager.GetString("srSaved"), resourceManager.GetString("srCalculationSaved"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);                    
                }
            }
            catch
            {
                // Catches the input-error exception, the wrapped save errors and any other failure
                // alike, and replaces them with one localized message.
                ModelessMessageBox.Show(resourceManager.GetString("srCalculationFailed"), resourceManager.GetString("srCalculationNotSaved"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
			finally {
				// Runs on success and failure alike. The reset branch never reads OutputRow, so it
				// cannot fail on a bad row.
				SetPrimeCalcParameters(true);
			}
        }

        private LoggingFunction AddFlowData(ArrayList a_objLoggingFunctionList)
        {
            ArrayList arlValues = new ArrayList();
            
            // The summing window is the overlap of the output window and every input. Example:
            // output 00:00–12:00 with inputs starting at 01:00 and 02:00 and finishing at 11:00
            // and 10:00 gives 02:00–10:00.
            DateTime objDataStart   = (DateTime)PrimeCalcDataSet.OutputRow["DataStart"]; 
            DateTime objDataEnd     = (DateTime)PrimeCalcDataSet.OutputRow["DataFinish"];

            foreach (LoggingFunction objLog in a_objLoggingFunctionList)
            {
                if (objLog.DataStart > objDataStart)
                {
                    objDataStart = objLog.DataStart;
                }

                if (objLog.DataFinish < objDataEnd)
                {
                    objDataEnd = objLog.DataFinish;
                }
            }

            DateTime objDateTime = objDataStart;
            // Pre-fills one zero per output step, so the count is the window length divided by the
            // interval, rounded up. Example: 02:00–10:00 at 900 s gives 32 slots.
            while (objDateTime < objDataEnd)
            {
                arlValues.Add(0.0);
                objDateTime = objDateTime.AddSeconds(m_tsInterval.TotalSeconds);
            }

            foreach (LoggingFunction objLog in a_objLoggingFunctionList)
            {
                // Each input is walked over the same steps from the same start, so index
                // intTotalCount refers to the same time for every input.
                objDateTime = objDataStart;
                int intTotalCount = 0;

                while (objDateTime < objDataEnd)
                {
                    try
                    {
                        // A slot holding NO_VALUE stays NO_VALUE for every later input. Example:
                        // inputs reading 5 and NO_VALUE at one step leave that step NO_VALUE,
                        // while 5 and 3 give 8.
                        if (LoggingFunction.IsNoValueReading(objLog.GetReading(ref objDateTime))
                            || LoggingFunction.IsNoValueReading((double)arlValues[intTotalCount]))
                        {
                            arlValues[intTotalCount] = LoggingFunction.NO_VALUE;
                        }
                        else
                        {
                            arlValues[intTotalCount] = (double)arlValues[intTotalCount] + objLog.GetReading(ref objDateTime);
                        }
                    }
                    catch
                    {
                        // A reading that throws, for example past an input's data, marks only its
                        // own slot as missing.
                        arlValues[intTotalCount] = LoggingFunction.NO_VALUE;
                    }
                    
                    objDateTime = objDateTime.AddSeconds(m_tsInterval.TotalSeconds);
                    intTotalCount++;
                }
            }

            // The sum takes its labels from the output row, not from the inputs. Per-property and
            // per-km units are mapped to their base units, and the values are stored from the
            // window start.
            LoggingFunction objLoggingFunction  = new LoggingFunction();
            objLoggingFunction.Type             = new LoggingFunctionType(LoggingFunctionType.Parse(m_strType));
            objLoggingFunction.ReadingsType     = new ReadingsType(ReadingsType.Parse(m_strReadingsType));
            objLoggingFunction.DataInterval     = m_tsInterval;
            objLoggingFunction.DataUnits        = new DataUnitsType(DataUnitsType.Parse(ReturnOutputUnits(PrimeCalcDataSet.OutputRow["DataUnits"].ToString())));
            objLoggingFunction.SiteName         = PrimeCalcDataSet.OutputRow["Site"].ToString();
            objLoggingFunction.AddLoggedDataBlock(objDataStart, arlValues, (DataUnitsEnum)objLoggingFunction.DataUnits);

            return objLoggingFunction;
        }

        private LoggingFunction ConvertDepth(LoggingFunction a_objLoggingFunction)
        {
            // Returns null when no plant or in-service tank is found, or when any step throws.
            // CalibrateInputData then treats the input as failed.
            LoggingFunction objLoggingFunction = null;
            try
            {
                double dblConvertedFromLtoCubicm = 1;
                ArrayList arlDepthValues = new ArrayList();
                ArrayList arlTankIds = new ArrayList();

                DateTime objDataStart = a_objLoggingFunction.DataStart;
                DateTime objDataEnd = a_objLoggingFunction.DataFinish;
                DateTime objEndOfInterval = objDataStart.Add(m_tsInterval);

                LoggingFunctionType objType = new LoggingFunctionType(LoggingFunctionType.Parse(PrimeCalcDataSet.OutputRow["Type"].ToString()));

                if (objType.ToString() == new LoggingFunctionType(LoggingFunctionEnum.cmh).ToString()
                    && PrimeCalcDataSet.OutputRow["DataUnits"].ToString() == new DataUnitsType(DataUnitsEnum.m3s).ToString())
                {
                    dblConvertedFromLtoCubicm = 0.001; // 0.001 m3 in a L
                }

                // SetPlantAndTankIds has already shown the reservoir message when it returns
                // false.
                if (!SetPlantAndTankIds(ref arlTankIds))
                {
                    return null;
                }

                // An m3 value is the change between two depth readings, so its first value belongs
                // to the end of the first interval. A cmh value is the volume at one depth, so it
                // starts at the data start.
                if (objType.LoggingFunctionEnum == LoggingFunctionEnum.m3)
                {
                    objEndOfInterval = objDataStart.Add(m_tsInterval);
                }
                else
                {
                    objEndOfInterval = objDataStart;
                }

                // Sets the slot count that every tank adds into. Example: 00:00–01:00 at 900 s
                // gives 3 slots for m3 (starting at 00:15) and 4 for cmh (starting at 00:00).
                while (objEndOfInterval < objDataEnd)
                {
                    objEndOfInterval = objEndOfInterval.AddSeconds(m_tsInterval.TotalSeconds);
                    arlDepthValues.Add(0.0);
                }


                for (int intCount = 0; intCount < arlTankIds.Count; intCount++)
                {
                    ArrayList arlLevelIDList = new ArrayList();
                    ArrayList arlDepthList = new ArrayList();
                    ArrayList arlAreaList = new ArrayList();
                    int intLevelID = -1;

                    // Builds parallel depth and area lists for one tank. A level row whose
                    // SurfaceArea minus SubtractArea is zero or less is left out, so it takes no
                    // part in any band.
                    foreach (DataRow objRow in PrimePlantDataSet.ReservoirLevel.Rows)
                    {
                        double dblArea = 0;
                        if ((int)objRow["TankID"] == (int)arlTankIds[intCount])
                        {
                            dblArea = (double)objRow["SurfaceArea"];
                            dblArea = dblArea - (double)objRow["SubtractArea"];

                            if (dblArea > 0)
                            {
                                intLevelID = (int)objRow["LevelID"];

                                arlDepthList.Add((double)objRow["Depth"]);
                                arlLevelIDList.Add(intLevelID);
                                arlAreaList.Add(dblArea);
                            }
                        }
                    }

                    // The band lookup scans from the last entry down and assumes the depths are
                    // ascending, so the areas are reordered with them.
                    SortDepths(arlDepthList, arlAreaList);

                    objDataStart = a_objLoggingFunction.DataStart;
                    objDataEnd = a_objLoggingFunction.DataFinish;
                    DateTime objReadingTime = objDataStart;
                    DateTime objFirstReadingTime;
                    objEndOfInterval = objDataStart;

                    if (objType.LoggingFunctionEnum == LoggingFunctionEnum.m3)
                    {
                        objEndOfInterval = objDataStart.Add(m_tsInterval);
                    }

                    int intTotalCounter = 0;
                    double dblValue = 0.0;

                    // For m3, the first value read is the later depth of the first pair, while
                    // objReadingTime starts at the data start and supplies the earlier depth. Both
                    // then advance one interval per value.
                    if (a_objLoggingFunction.GetFirstReading(out dblValue, out objFirstReadingTime, objEndOfInterval))
                    {
                        bool blnValid = true;
                        do
                        {
                            if ((dblValue != LoggingFunction.NO_VALUE)
                                && blnValid)
                            {
                                if (objType.LoggingFunctionEnum == LoggingFunctionEnum.m3)
                                {
                                    double outFlowDepth = 0;
                                    double inFlowDepth = 0;

                                    // The earlier depth picks the band, and the depth change times
                                    // that band's area gives the interval volume. Example: 2.0 to
                                    // 2.1 in a top band of area 450 gives 45, which divided by 900
                                    // s gives 0.05.
                                    if ((outFlowDepth = a_objLoggingFunction.GetReading(ref objReadingTime)) != LoggingFunction.NO_VALUE)
                                    {
                                        inFlowDepth = outFlowDepth;
                                        outFlowDepth = (dblValue - outFlowDepth) * dblConvertedFromLtoCubicm;

                                        if ((dblValue = GetIntervalVolume(arlDepthList, arlAreaList, inFlowDepth, outFlowDepth)) != LoggingFunction.NO_VALUE)
                                        {
                                            dblValue = dblValue / m_tsInterval.TotalSeconds;
                                        }
                                    }
                                    else
                                    {
                                        dblValue = LoggingFunction.NO_VALUE;
                                    }

                                    objReadingTime = objReadingTime.AddSeconds(m_tsInterval.TotalSeconds);
                                }
                                else if (objType.LoggingFunctionEnum == LoggingFunctionEnum.cmh)
                                {
                                    // Stores the whole volume held at this depth rather than a
                                    // change.
                                    dblValue = GetTotalVolume(arlDepthList, arlAreaList, dblValue);
                                }
                            }
                            // A slot becomes NO_VALUE as soon as any tank lacks a value there and
                            // stays NO_VALUE for the remaining tanks.
                            if (LoggingFunction.IsNoValueReading(dblValue)
                                || LoggingFunction.IsNoValueReading((double)arlDepthValues[intTotalCounter]))
                            {
                                arlDepthValues[intTotalCounter] = LoggingFunction.NO_VALUE;
                            }
                            else
                            {
                                arlDepthValues[intTotalCounter] = (double)arlDepthValues[intTotalCounter] + dblValue;
                            }

                            intTotalCounter++;
                        }
                        while (a_objLoggingFunction.GetNextReading(out dblValue, out objEndOfInterval, objDataEnd, ref blnValid));
                    }
                }

                // The result keeps the input's name, site and readings type. Its units and start
                // come from the output type: ls from one interval after the input's start for m3,
                // and m3 from the start itself for cmh.
                objLoggingFunction = new LoggingFunction();

                objLoggingFunction.DataInterval = m_tsInterval;
                objLoggingFunction.Name = a_objLoggingFunction.Name;
                objLoggingFunction.ReadingsType = a_objLoggingFunction.ReadingsType;
                objLoggingFunction.SiteName = a_objLoggingFunction.SiteName;
                objLoggingFunction.Type = objType;

                if (objLoggingFunction.Type.LoggingFunctionEnum == LoggingFunctionEnum.m3)
                {
                    objLoggingFunction.DataUnits = new DataUnitsType(DalleRex.CommonData.DataUnitsEnum.ls);
                    objLoggingFunction.AddLoggedDataBlock(objDataStart.Add(m_tsInterval), arlDepthValues, (DataUnitsEnum)objLoggingFunction.DataUnits);
                }
                else if (objLoggingFunction.Type.LoggingFunctionEnum == LoggingFunctionEnum.cmh)
                {
                    objLoggingFunction.DataUnits = new DataUnitsType(DalleRex.CommonData.DataUnitsEnum.m3);
                    objLoggingFunction.AddLoggedDataBlock(objDataStart, arlDepthValues, (DataUnitsEnum)objLoggingFunction.DataUnits);
                }
            }
            catch
            {
                // Any failure while building the series shows the reservoir message and returns
                // the null set above.
                PrimePlantErrorMessage();
            }
	    return objLoggingFunction;
        }

        private bool SetPlantAndTankIds(ref ArrayList a_arlTankList)
        {
            // The plant is the Plant row whose Site matches the output site; if several match, the
            // last one wins. Every in-service tank of that plant is appended to the caller's list.
            int intPlantId = -1;
            int intTankId = -1;
            bool blnIdsFound = true;

            foreach (DataRow row in PrimePlantDataSet.Plant.Rows)
            {
                if (row["Site"].ToString() == PrimeCalcDataSet.OutputRow["Site"].ToString())
                {
                    intPlantId = (int)row["PlantID"];
                }
            }

            if (intPlantId != -1)
            {
                foreach (DataRow row in PrimePlantDataSet.ReservoirTank.Rows)
                {
                    if (((int)row["PlantID"] == intPlantId)
                        && ((bool)row["InService"] == true))
                    {
                        intTankId = (int)row["TankID"];
                        a_arlTankList.Add(intTankId);
                    }
                }
            }

            // intTankId stays -1 only when no in-service tank was found, so either check failing
            // shows the message and reports false.
            if ((intPlantId == -1)
                || (intTankId == -1))
            {
                PrimePlantErrorMessage();
                blnIdsFound = false;
            }

            return blnIdsFound;
        }

        private void SortDepths(ArrayList a_arlDepthList, ArrayList a_arlAreaList)
        {
            int intCount = 0;
            // Array.Sort with a second array reorders the areas by the same moves as the depths.
            // Example: depths {3, 1, 2} with areas {30, 10, 20} become {1, 2, 3} and {10, 20, 30}.
            double[] arrDoubleDepths = new double[a_arlDepthList.Count];
            double[] arrDoubleAreas = new double[a_arlAreaList.Count];

            for (intCount = 0; intCount < a_arlDepthList.Count; intCount++)
            {
                arrDoubleDepths[intCount] = Convert.ToDouble(a_arlDepthList[intCount]);
                arrDoubleAreas[intCount] = Convert.ToDouble(a_arlAreaList[intCount]);
            }

            Array.Sort(arrDoubleDepths, arrDoubleAreas, 0, a_arlDepthList.Count);

            // Writes the sorted values back into the caller's lists, so the sort takes effect
            // through the parameters.
            for (intCount = 0; intCount < a_arlDepthList.Count; intCount++)
            {
                a_arlDepthList[intCount] = arrDoubleDepths[intCount];
                a_arlAreaList[intCount] = arrDoubleAreas[intCount];
            }
        }

        private double GetTotalVolume(ArrayList a_arlDepthList, ArrayList a_arlAreaList, double a_dblDepth)
        {
            double dblVolume = 0.0;
            try
            {
                // A reading at or below the lowest listed depth gives index -1. The band lookup
                // below then throws, the catch ignores it, and the result is 0.
                int intCount = a_arlDepthList.Count;
                // The index is the highest band whose start depth lies below the reading. Every
                // full band beneath it adds (next depth - start depth) * area.
                int intIndex = GetIndexToArrayList(intCount, a_dblDepth, a_arlDepthList);

                for (int intCounter = 0; intCounter < intIndex; intCounter++)
                {
                    dblVolume += ((double)a_arlDepthList[intCounter + 1] - (double)a_arlDepthList[intCounter]) * (double)a_arlAreaList[intCounter];
                }
                // The band holding the reading adds the part of the reading above the band's start
                // times that band's area. Example: depths {0, 2}, areas {10, 5}, reading 3 gives
                // 2*10 + 1*5 = 25.
                dblVolume += (a_dblDepth - (double)a_arlDepthList[intIndex]) * (double)a_arlAreaList[intIndex];
            }
            catch
            {
            }
            return dblVolume;
        }

        private double GetIntervalVolume(ArrayList a_arlDepthList, ArrayList a_arlAreaList, double a_dblDepth, double a_dblDifference)
        {
            // Starts as NO_VALUE, so any reading the lookup cannot place, including one at or
            // below the lowest depth, returns NO_VALUE through the empty catch.
            double dblVolume = LoggingFunction.NO_VALUE;
            try
            {
                int intCount = a_arlDepthList.Count;
                int intIndex = GetIndexToArrayList(intCount, a_dblDepth, a_arlDepthList);

                // In the lowest or highest band the band's own area scales the depth change.
                // Between the two, the area is interpolated between the band's start and end.
                if ((intIndex == 0)
                    || (intIndex == intCount - 1))
                {
                    dblVolume = a_dblDifference * (double)a_arlAreaList[intIndex];
                }
                else
                {
                    dblVolume = a_dblDifference * CalculateAreaRatio(a_dblDepth, Convert.ToDouble(a_arlDepthList[intIndex]), Convert.ToDouble(a_arlDepthList[intIndex + 1]), Convert.ToDouble(a_arlAreaList[intIndex]), Convert.ToDouble(a_arlAreaList[intIndex + 1]));
                }
            }
            catch
            {
            }

            return dblVolume;
        }

        private void PrimePlantErrorMessage()
        {
            // The message names the output site, which is the site every reservoir lookup matched
            // against.
            string strTitle = resourceManager.GetString("srNoReservoirData");
            string strMsg = String.Format("{0} {1} {2}", resourceManager.GetString("srNoValidReservoirData"),
                PrimeCalcDataSet.OutputRow["Site"].ToString(), resourceManager.GetString("srInTheDataBase"));

            ModelessMessageBox.Show(null, strMsg, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private LoggingFunction CalibrateInputData(LoggingFunction a_objLoggedData, DataRow a_objRow)
        {
            // Returns null for a null input or a failed conversion. Steps run in a fixed order:
            // depth conversion in the input's own interval, then resampling, then day alignment,
            // then gain, offset and units.
            LoggingFunction objNewLoggingFunction = null;
            
            if (a_objLoggedData != null)
            {
                // Only Depth inputs feeding m3 or cmh outputs are converted. All other inputs
                // continue unchanged.
                if (a_objLoggedData.Type.ToString() == new LoggingFunctionType(LoggingFunctionEnum.Depth).ToString())
                {
                    if (PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.m3).ToString()
                        || PrimeCalcDataSet.OutputRow["Type"].ToString() == new LoggingFunctionType(LoggingFunctionEnum.cmh).ToString())
                    {
                        a_objLoggedData = ConvertDepth(a_objLoggedData);
                        if (a_objLoggedData == null)
                        {
                            return a_objLoggedData;
                        }
                    }
                }

                DateTime objStartTime = (DateTime)PrimeCalcDataSet.OutputRow["DataStart"];
                DateTime objEndTime = (DateTime)PrimeCalcDataSet.OutputRow["DataFinish"];

                // ChangeInterval's result starts one output interval after the window start, so
                // the read start is moved by the same amount to match it.
                if (a_objLoggedData.DataInterval != (TimeSpan)PrimeCalcDataSet.OutputRow["DataInterval"])
                {
                    objStartTime = objStartTime.AddSeconds(m_tsInterval.TotalSeconds);
                    a_objLoggedData = ChangeInterval(a_objLoggedData);
                    if (a_objLoggedData == null)
                    {
                        return a_objLoggedData;
                    }
                }

                // Cumulative outputs run whole days. A start of 06:30 moves to the next midnight
                // and then one more day, and a start already at midnight still moves one day. An
                // end of 18:00 moves back to that day's midnight.
                if (PrimeCalcDataSet.OutputRow["ReadingsType"].ToString() == new ReadingsType(ReadingsTypeEnum.Cumulative).ToString())
                {
                    SnapToMidnight(ref objStartTime, 1);
                    SnapToMidnight(ref objEndTime, 0);
                    objStartTime = objStartTime.AddDays(1.0);
                }

                ArrayList arlNewValues  = new ArrayList();
                double dblInputGain     = 1.0;
                double dblOffset        = 0.0;

                try
                {
                    // Defaults give gain 1 and offset 0, and a Function of "-" negates the gain.
                    // If a cast throws, the settings not yet read keep their defaults.
                    if (a_objRow["Gain"] != null
                        && a_objRow["Gain"] != DBNull.Value)
                    {
                        dblInputGain = (double)a_objRow["Gain"];
                    }

                    if (a_objRow["Function"].ToString() == "-")
                    {
                        dblInputGain = -dblInputGain;
                    }

                    if (a_objRow["Offset"] != null
                        && a_objRow["Offset"] != DBNull.Value)
                    {
                        dblOffset = (double)a_objRow["Offset"];
                    }
                }
                catch
                {
                }

                DateTime objCurrentTime;
                double dblReading = 0.0;
                double dblValue = 0.0;

                // Checked once per input: conversion happens only when the mapped output units
                // differ from the input's units and appear in the input's convertible list for its
                // type.
                bool blnIsConvertableLoggedData = ConvertableUnits(a_objLoggedData);

                DateTime objFirstTime = a_objLoggedData.DataStart;
                // With no reading from objStartTime on, the list stays empty and the new series
                // keeps the input's own start.
                if (a_objLoggedData.GetFirstReading(out dblReading, out objCurrentTime, objStartTime))
                {
                    bool blnValid = true;
                    // The new series starts at the first reading taken, which is later than the
                    // input's start when the output's window starts later.
                    objFirstTime = objCurrentTime;
                    
                    do
                    {
                        dblValue = dblReading;
                        if (dblReading != LoggingFunction.NO_VALUE)
                        {
                            if (blnValid)
                            {
                                //converts into cubic m's from average flow
                                if (a_objLoggedData.ReadingsType.ReadingsTypeEnum == ReadingsTypeEnum.Average
                                    && PrimeCalcDataSet.OutputRow["ReadingsType"].ToString() == new ReadingsType(ReadingsTypeEnum.Cumulative).ToString())
                                {
                                    double dblPrevValue = 0;
                                    if (arlNewValues.Count > 0)
                                    {
                                        dblPrevValue = (double)arlNewValues[arlNewValues.Count - 1];
                                    }

                                    if (dblPrevValue != LoggingFunction.NO_VALUE)
                                    {
                                        dblValue = dblPrevValue + (dblReading * dblInputGain) + dblOffset;
                                    }
                                    else
                                    {
                                        dblValue = LoggingFunction.NO_VALUE;
                                    }
                                }
                                else
                                {
                                    // Gain and offset are skipped at their neutral values. A
                                    // negated gain of -1 is still applied.
                                    if (dblInputGain != 1.0)
                                    {
                                        dblValue = dblReading * dblInputGain;
                                    }
                                    if (dblOffset != 0)
                                    {
                                        dblValue = dblValue + dblOffset;
                                    }
                                }
                            }
                            else
                            {
                                dblValue = LoggingFunction.NO_VALUE;
                            }
                        }
                        else
                        {
                            dblValue = LoggingFunction.NO_VALUE;
                        }

                        // ApplyConversion passes NO_VALUE through unchanged, so missing readings
                        // stay recognisable after conversion.
                        arlNewValues.Add(blnIsConvertableLoggedData ? ApplyConversion(dblValue, a_objLoggedData.DataUnits.DataUnitsEnum,
                            DataUnitsType.Parse(PrimeCalcDataSet.OutputRow["DataUnits"].ToString())) : dblValue);
                    }
                    while (a_objLoggedData.GetNextReading(out dblReading, out objCurrentTime, objEndTime, ref blnValid));
                }
                // The new series keeps the input's units label and interval and starts at the
                // first reading taken.
                objNewLoggingFunction = CreateNewLoggingFunction(a_objLoggedData, arlNewValues, a_objLoggedData.DataUnits, a_objLoggedData.DataInterval, objFirstTime);
            }
	    return objNewLoggingFunction;
        }

        private LoggingFunction ApplyOutputGain(LoggingFunction a_objLoggingFunction)
        {
            double dblGain = 1.0;

            ArrayList arlNewValues = new ArrayList();
            DateTime objDataStart = a_objLoggingFunction.DataStart;
            DateTime objDataEnd = a_objLoggingFunction.DataFinish;

			string strOutputUnits = PrimeCalcDataSet.OutputRow["DataUnits"].ToString();

            // May set a fixed daily gain and switch the series to Cumulative. A Gain value in the
            // output row replaces that daily gain in the block below.
            AverageFlowToCumulativeConversion(ref a_objLoggingFunction, ref dblGain);

            try
            {
                if (PrimeCalcDataSet.OutputRow["Gain"] != null
                    && PrimeCalcDataSet.OutputRow["Gain"] != DBNull.Value)
                {
                    dblGain = (double)PrimeCalcDataSet.OutputRow["Gain"];
                }

                if (PrimeCalcDataSet.OutputRow["Function"] != null
                    && PrimeCalcDataSet.OutputRow["Function"] != DBNull.Value
                    && PrimeCalcDataSet.OutputRow["Function"].ToString() == "-")
                {
                    dblGain = -dblGain;
                }
            }
            catch
            {
            }

			// Per-property and per-km outputs divide by the gain instead. Example: a gain of 250
			// becomes a factor of 0.004, and the units text is mapped to its base unit.
			if (strOutputUnits.IndexOf("prop") >= 0
				|| strOutputUnits.IndexOf("km") >= 0)
			{
				dblGain = 1 / dblGain;
				SetOutputUnits(ref strOutputUnits);
			}

            double dblValue = 0.0;
            // Steps from the series start by the output interval, producing one value per step up
            // to the finish.
            while (objDataStart < objDataEnd)
            {
                dblValue = a_objLoggingFunction.GetReading(ref objDataStart);
                arlNewValues.Add(ApplyOutputGain(dblValue, dblGain));
                objDataStart = objDataStart.AddSeconds(((TimeSpan)PrimeCalcDataSet.OutputRow["DataInterval"]).TotalSeconds);
            }
            return CreateNewLoggingFunction(a_objLoggingFunction, arlNewValues, new DataUnitsType(DataUnitsType.Parse(strOutputUnits)));
        }

        private LoggingFunction ApplyOutputOffset(LoggingFunction a_objLoggingFunction)
        {
            // Only the output row's Offset is used. A value that fails the cast resets the offset
            // to 0, leaving readings unchanged.
            DateTime objDataEnd = a_objLoggingFunction.DataFinish;
            DateTime objDataStart = a_objLoggingFunction.DataStart;

            double dblReading = 0.0;
            double dblOffset = 0.0;
            DateTime objCurrentTime = objDataStart;

            ArrayList arlNewValues = new ArrayList();

            try
            {
                if (PrimeCalcDataSet.OutputRow["Offset"] != null
                    && PrimeCalcDataSet.OutputRow["Offset"] != DBNull.Value)
                {
                    dblOffset = dblOffset + (double)PrimeCalcDataSet.OutputRow["Offset"];
                }
            }
            catch
            {
                dblOffset = 0;
            }

            // Steps by m_tsInterval, which holds the output row's interval during a run, so the
            // step count matches the series built by ApplyOutputGain.
            while (objCurrentTime < objDataEnd)
            {
                dblReading = a_objLoggingFunction.GetReading(ref objCurrentTime);
                arlNewValues.Add(ApplyOutputOffset(dblReading, dblOffset));
                objCurrentTime = objCurrentTime.AddSeconds(m_tsInterval.TotalSeconds);
            }
            return CreateNewLoggingFunction(a_objLoggingFunction, arlNewValues);
        }

        private void HeadLossAnalysis(DateTime a_objDataStart, DateTime a_objDataEnd, double a_dblIntervalSeconds)
        {
            StreamWriter sw = null;
            try
            {
                // The analysis DataSet holds one site table plus one data table per output step.
                // Each table is named by its time text, and readings are later filed into the
                // table whose name matches their own time.
                DataSet dataSet = new DataSet();

                HeadLossSiteTable objHeadLossSiteTable = new HeadLossSiteTable();
                objHeadLossSiteTable.TableName = "HeadLossSiteTable";
                dataSet.Tables.Add(objHeadLossSiteTable);
                objHeadLossSiteTable.PopulateWithRowData(PrimeCalcDataSet.SetupDataTable);

                // Example: 00:00–01:00 at 900 s creates four tables, for 00:00, 00:15, 00:30 and
                // 00:45.
                for (DateTime objValue = a_objDataStart; objValue < a_objDataEnd;
                    objValue = objValue.AddSeconds(a_dblIntervalSeconds))
                {
                    HeadLossDataTable objHeadLossDataTable = new HeadLossDataTable();
                    objHeadLossDataTable.TableName = objValue.ToString("dd/MM/yyyy HH:mm:ss");
                    dataSet.Tables.Add(objHeadLossDataTable);
                }

                int intCount = 0;
                foreach (DataRow row in PrimeCalcDataSet.SetupDataTable.Rows)
                {
                    double dblData;
                    DateTime objDateTime;

                    // A null series here throws on the next line, and the catch below shows the
                    // cancelled message.
                    LoggingFunction objLoggingFunction = GetLoggedData(row["Site"].ToString(), row["Data"].ToString());

                    if (objLoggingFunction.GetFirstReading(out dblData, out objDateTime, a_objDataStart))
                    {
                        do
                        {
                            // The lookup uses the tables' name format. A reading at a time that
                            // has no table, off the output's steps, is left out.
                            HeadLossDataTable table = (HeadLossDataTable)dataSet.Tables[objDateTime.ToString("dd/MM/yyyy HH:mm:ss")];
                            if (table == null)
                            {
                                continue;
                            }
                            DataRow rowData = table.NewRow();
                            rowData["SiteID"] = intCount;

                            rowData["Data"] = dblData;

                            table.Rows.Add(rowData);
                        }
                        while (objLoggingFunction.GetNextReading(out dblData, out objDateTime, a_objDataEnd));
                    }
                    // SiteID follows the setup rows, as the HeadLossSiteTable keys do
                    intCount++;
                }

                // The form picks one time. Its HeadLossComboDescription is used as a table name
                // below, and a name with no table writes nothing.
                frmHeadLossAnalysisTimeSelection frmHeadLossAnalysisTimeSelection = new frmHeadLossAnalysisTimeSelection(dataSet);
                frmHeadLossAnalysisTimeSelection.ShowDialog();

                SaveFileDialog dlgFile = new SaveFileDialog();
                dlgFile.Filter = CSVFILE;
                // Slashes, spaces and colons are stripped, so a time in the dd/MM/yyyy HH:mm:ss
                // pattern becomes ddMMyyyyHHmmss in the suggested file name.
                dlgFile.FileName = RemoveFileNameCharacters("HeadLoss_" + PrimeCalcDataSet.OutputRow["Site"].ToString()
                    + "_" + frmHeadLossAnalysisTimeSelection.HeadLossComboDescription + ".csv");

                // Cancelling the dialog leaves the suggested file name in place, so the answer
                // itself is checked.
                if (dlgFile.ShowDialog() == DialogResult.OK && dlgFile.FileName != "")
                {
                    HeadLossDataTable selectedDataTable = (HeadLossDataTable)dataSet.Tables[frmHeadLossAnalysisTimeSelection.HeadLossComboDescription];
                    if (selectedDataTable != null)
                    {
                        sw = new StreamWriter(dlgFile.FileName);
                        WriteHeadLossFile(sw, frmHeadLossAnalysisTimeSelection.HeadLossComboDescription, selectedDataTable, objHeadLossSiteTable);
                    }
                }
            }
            catch
            {
                ModelessMessageBox.Show(resourceManager.GetString("srCalculationFailed"), resourceManager.GetString("srAnalysisCancelled"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The writer is closed here whether the export finished or threw.
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        private void WriteHeadLossFile(StreamWriter a_objStreamWriter, string a_strTime, HeadLossDataTable a_objHeadLossDataTable, HeadLossSiteTable a_objHeadLossSiteTable)
        {
            try
            {
                string strOutputUnits = PrimeCalcDataSet.OutputRow["DataUnits"].ToString();

                // The distance and ground-level columns use m or mm when the output units are one
                // of those, and m otherwise. The head columns always use the output units.
                string strDistanceUnits = strOutputUnits;
                if ((strDistanceUnits != "m")
                    && (strDistanceUnits != "mm"))
                {
                    strDistanceUnits = "m";
                }

                a_objStreamWriter.WriteLine("'text','Title: PrimeCalc HeadLoss Analysis'");
                a_objStreamWriter.WriteLine("'text','Site: " + PrimeCalcDataSet.OutputRow["Site"].ToString() + "'");
                a_objStreamWriter.WriteLine("'text','Note:'");

                a_objStreamWriter.WriteLine("'ch',0,'Pressure','" + strOutputUnits + "'");
                a_objStreamWriter.WriteLine("'time','" + a_strTime + "'");

                a_objStreamWriter.WriteLine("'Site','Distance (" + strDistanceUnits + ")','Ground Level (" + strDistanceUnits + ")','Head (" + strOutputUnits + ")','Total Head (" + strOutputUnits + ")'");

                foreach (DataRow objRow in a_objHeadLossDataTable.Rows)
                {
                    // Rows.Find works on the table's primary key, so each reading's SiteID must
                    // equal a key in the site table. Total head is the reading plus the ground
                    // level. Example: a head of 25 at ground level 10 gives 35.
                    DataRow row = a_objHeadLossSiteTable.Rows.Find(Convert.ToInt32(objRow["SiteID"]));
                    double dblTotalHead = (double)objRow["Data"] + (double)row["GroundLevel"];

                    // The first argument is empty, so each line starts with the quoted site name
                    // and then the comma-separated numbers.
                    String strLine = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}",
                        "", "'" + row["Site"].ToString() + "'", ",", row["Distance"].ToString(), ",", row["GroundLevel"].ToString(), ",",
                        objRow["Data"].ToString(), ",", dblTotalHead.ToString());

                    a_objStreamWriter.WriteLine(strLine);
                }
            }
            catch
            {
            }
        }

        private LoggingFunction ChangeInterval(LoggingFunction a_objLoggingFunction)
        {
            bool blnNoValue = false;
            ArrayList arlNewValues = new ArrayList();

            // Resamples to the output interval at one-second resolution. Each source reading is
            // counted once per second until the source interval has passed, and each second adds
            // reading / target seconds to the running total. Example: a 60 s reading of 6
            // resampled to 900 s contributes 60 * 6 / 900 = 0.4.
            int intSourceIntervalSeconds = (int)a_objLoggingFunction.DataInterval.TotalSeconds;
            // The target interval comes from the output row's interval text and the source
            // interval from the input. Both are truncated to whole seconds.
            int intTargetIntervalSeconds = (int)TimeSpan.Parse(PrimeCalcDataSet.OutputRow["DataInterval"].ToString()).TotalSeconds;
            int intSecondsIntervalCount = 0;
            int intTargetIntervalSecondsCount = 0;
            int intTimeCounter = 1;
            // For cumulative output the window is snapped to whole days, just as in
            // CalibrateInputData. Without that, the buckets would not line up with the read start
            // used there.
            DateTime objStartDateTime = (DateTime)PrimeCalcDataSet.OutputRow["DataStart"];
            DateTime objEndDateTime = (DateTime)PrimeCalcDataSet.OutputRow["DataFinish"];

            if (PrimeCalcDataSet.OutputRow["ReadingsType"].ToString() == new ReadingsType(ReadingsTypeEnum.Cumulative).ToString())
            {
                SnapToMidnight(ref objStartDateTime, 1);
                SnapToMidnight(ref objEndDateTime, 0);
            }

            TimeSpan tsDistanceInTime = objEndDateTime - objStartDateTime;
            // The loop processes whole seconds from counter 1 up to one less than the window
            // length. Buckets are emitted only when complete, so a 3600 s window at 900 s gives
            // three values.
            int intNumberOfValues = (int)tsDistanceInTime.TotalSeconds;

            DateTime objDateTime = objStartDateTime.AddSeconds(intSourceIntervalSeconds);
            // The first reading is taken one source interval after the start.
            double dblReading = a_objLoggingFunction.GetReading(ref objDateTime, true);
            double dblNewValue = 0.0;

            while (intTimeCounter < intNumberOfValues)
            {
                intSecondsIntervalCount++;
                intTargetIntervalSecondsCount++;
                intTimeCounter++;

                if (!LoggingFunction.IsNoValueReading(dblReading))
                {
                    dblNewValue += dblReading / intTargetIntervalSeconds;
                }
                else
                {
                    // One missing second makes the whole bucket NO_VALUE, because the flag is
                    // cleared only when a bucket is emitted.
                    blnNoValue = true;
                    dblNewValue = LoggingFunction.NO_VALUE;
                }

                if (intSecondsIntervalCount == intSourceIntervalSeconds)
                {
                    // Reads the input's next reading at the start plus the seconds consumed plus
                    // one source interval.
                    objDateTime = objStartDateTime.AddSeconds(intTimeCounter + intSourceIntervalSeconds);
                    dblReading = a_objLoggingFunction.GetReading(ref objDateTime, true);

                    // A missing next reading marks the bucket only when it falls inside it, not
                    // when the bucket ends here.
                    if (LoggingFunction.IsNoValueReading(dblReading) && intTargetIntervalSecondsCount != intTargetIntervalSeconds)
                    {
                        blnNoValue = true;
                    }
                    intSecondsIntervalCount = 0;
                }

                if (intTargetIntervalSecondsCount == intTargetIntervalSeconds)
                {
                    if (blnNoValue)
                    {
                        arlNewValues.Add(LoggingFunction.NO_VALUE);
                    }
                    else
                    {
                        arlNewValues.Add(dblNewValue);
                    }
                    blnNoValue = false;

                    dblNewValue = 0.0;
                    intTargetIntervalSecondsCount = 0;
                }
            }
            // The result is stamped from the end of its first bucket, one target interval after
            // the window start, and takes the output row's interval.
            return CreateNewLoggingFunction(a_objLoggingFunction, arlNewValues, a_objLoggingFunction.DataUnits, TimeSpan.Parse(PrimeCalcDataSet.OutputRow["DataInterval"].ToString()), objStartDateTime.AddSeconds(intTargetIntervalSeconds));
        }

        private void SaveOutput(LoggingFunction a_objLoggingFunction)
        {
            // Any failure, including one inside SaveLoggedData, is rethrown as a
            // PrimeCalcException. Calculate catches it and reports it.
            try
            {
                string strOutputUnits = PrimeCalcDataSet.OutputRow["DataUnits"].ToString();

                // Example: for type text T, the name is the srDerived text and T joined by "_", or
                // just T when Overwrite is set.
                if (!Overwrite)
                {
                    a_objLoggingFunction.Name = String.Format("{0}_{1}", resourceManager.GetString("srDerived"), 
                        m_strType);
                }
                else
                {
                    a_objLoggingFunction.Name = m_strType;
                }

                string strGain = PrimeCalcDataSet.OutputRow["Gain"].ToString();
                // Per-property and per-km units add a suffix to the name, and the gain text too
                // when present. Example: units containing prop with gain 250 add " Per Property
                // (250)".
                if (strOutputUnits.IndexOf("prop") >= 0)
                {
                    a_objLoggingFunction.Name += " Per Property";
                    if (strGain != "")
                    {
                        a_objLoggingFunction.Name = a_objLoggingFunction.Name + " (" + strGain + ")";
                    }
                }

                if (strOutputUnits.IndexOf("km") >= 0)
                {
                    a_objLoggingFunction.Name += " Per km Length";
                    if (strGain != "")
                    {
                        a_objLoggingFunction.Name = a_objLoggingFunction.Name + " (" + strGain + ")";
                    }
                }

                // The units are mapped only after the name is built, because the suffix checks
                // need the original per-property or per-km text.
                SetOutputUnits(ref strOutputUnits);

                // Type, readings type, interval, units and site are all overwritten from the
                // output settings, whatever the series carried before.
                a_objLoggingFunction.Type = new LoggingFunctionType(LoggingFunctionType.Parse(m_strType));
                a_objLoggingFunction.ReadingsType = new ReadingsType(ReadingsType.Parse(m_strReadingsType));
                a_objLoggingFunction.DataInterval = TimeSpan.Parse(PrimeCalcDataSet.OutputRow["DataInterval"].ToString());
                a_objLoggingFunction.DataUnits = new DataUnitsType(DataUnitsType.Parse(strOutputUnits));
                a_objLoggingFunction.SiteName = PrimeCalcDataSet.OutputRow["Site"].ToString();

                SaveLoggedData(a_objLoggingFunction);
            }
            catch (Exception ex)
            {
                throw new PrimeCalcException("Save Error", ex);
            }
        }

		private void SetOutputUnits(ref string a_strOutputUnits) {
			a_strOutputUnits = ReturnOutputUnits(a_strOutputUnits);		
		}

		private string ReturnOutputUnits(string a_strOutputUnits) {
            // Exact "l/prop/h" and "l/km/h" map to lh, any other text containing prop or km maps
            // to m3h, and anything else is returned as given. The exact tests come first because
            // the substring tests would otherwise send them to m3h.
            string strOutputUnits = a_strOutputUnits;

            if (a_strOutputUnits == "l/prop/h") {
                strOutputUnits = new DataUnitsType(DataUnitsEnum.lh).ToString();
            }
            else if (a_strOutputUnits.IndexOf("prop") >= 0) {
				strOutputUnits = new DataUnitsType(DataUnitsEnum.m3h).ToString();
            }
            else if (a_strOutputUnits == "l/km/h") {
				strOutputUnits = new DataUnitsType(DataUnitsEnum.lh).ToString();
            }
            else if (a_strOutputUnits.IndexOf("km") >= 0) {
				strOutputUnits = new DataUnitsType(DataUnitsEnum.m3h).ToString();
			}
			return strOutputUnits;
		}

        /// <summary>
        /// Reset each variable that has caching ability
        /// So that each dataset is updated on each repeat of the same calculation
        /// </summary>
		private void SetPrimeCalcParameters(bool a_blnReset)
		{
			// Each field reads OutputRow only when not resetting, so a reset cannot throw on a bad
			// row. A set can throw on a DBNull or mistyped cell.
			m_objPrimeCalcDataStart = a_blnReset ? DateTime.MinValue : (DateTime)PrimeCalcDataSet.OutputRow["DataStart"];
			m_objPrimeCalcDataEnd = a_blnReset ? DateTime.MaxValue : (DateTime)PrimeCalcDataSet.OutputRow["DataFinish"];
			m_tsInterval = a_blnReset ? TimeSpan.MinValue : (TimeSpan)PrimeCalcDataSet.OutputRow["DataInterval"];
			m_strType = a_blnReset ? "" : PrimeCalcDataSet.OutputRow["Type"].ToString();
			m_strReadingsType = a_blnReset ? "" : PrimeCalcDataSet.OutputRow["ReadingsType"].ToString();
		}

        private void SnapToMidnight(ref DateTime a_objDateTime, int a_intDays)
        {
            // A time exactly at midnight is left alone with no days added. Otherwise the time is
            // cut to that day's midnight and then moved by a_intDays. Example: 06:30 with 1 gives
            // the next day's 00:00, and with 0 gives the same day's 00:00.
            if (a_objDateTime.Hour != 0
                || a_objDateTime.Minute != 0
                || a_objDateTime.Second != 0)
            {
                a_objDateTime = new DateTime(a_objDateTime.Year, a_objDateTime.Month, a_objDateTime.Day,
                    0, 0, 0);

                a_objDateTime = a_objDateTime.AddDays(a_intDays);
            }
        }

        private LoggingFunction CreateNewLoggingFunction(LoggingFunction a_objLoggingFunction, ArrayList a_arlReadings)
        {
            // Each shorter overload fills the missing values from the source series: first its
            // units, then its interval and start.
            return CreateNewLoggingFunction(a_objLoggingFunction, a_arlReadings, a_objLoggingFunction.DataUnits);
        }

        private LoggingFunction CreateNewLoggingFunction(LoggingFunction a_objLoggingFunction, ArrayList a_arlReadings, DataUnitsType a_enDataUnitsType)
        {
            return CreateNewLoggingFunction(a_objLoggingFunction, a_arlReadings, a_enDataUnitsType, a_objLoggingFunction.DataInterval, a_objLoggingFunction.DataStart);
        }

        private LoggingFunction CreateNewLoggingFunction(LoggingFunction a_objLoggingFunction, ArrayList a_arlReadings, DataUnitsType a_enDataUnitsType, TimeSpan a_objTimeSpan, DateTime a_objStartTime)
        {
            LoggingFunction objNewLoggingFunction = null;
            // A null source gives a null result. Otherwise name, readings type, type and site are
            // copied, and the readings are stored from the given start under the given units.
            if (a_objLoggingFunction != null)
            {
                objNewLoggingFunction = new LoggingFunction();

                objNewLoggingFunction.DataInterval = a_objTimeSpan;
                objNewLoggingFunction.DataUnits = a_enDataUnitsType;
                objNewLoggingFunction.Name = a_objLoggingFunction.Name;
                objNewLoggingFunction.ReadingsType = a_objLoggingFunction.ReadingsType;
                objNewLoggingFunction.Type = a_objLoggingFunction.Type;
                objNewLoggingFunction.SiteName = a_objLoggingFunction.SiteName;
                objNewLoggingFunction.AddLoggedDataBlock(a_objStartTime, a_arlReadings, (DataUnitsEnum)objNewLoggingFunction.DataUnits);
            }
            return objNewLoggingFunction;
        }

        private void AverageFlowToCumulativeConversion(ref LoggingFunction a_objLoggingFunction, ref double a_dblGain)
        {
            // Average input for a Cumulative output gets a fixed daily gain and becomes
            // Cumulative. Each gain scales a per-second or per-hour rate to a one-day total.
            // Example: 1 l/s for 86400 s is 86.4 m3.
            if (a_objLoggingFunction.ReadingsType.ReadingsTypeEnum == ReadingsTypeEnum.Average
                && PrimeCalcDataSet.OutputRow["ReadingsType"].ToString() == new ReadingsType(ReadingsTypeEnum.Cumulative).ToString())
            {
                // Only m3 and l outputs from ls, lh or m3h inputs set a gain. Any other pair keeps
                // the caller's gain, but the series is still relabelled Cumulative below.
                if (PrimeCalcDataSet.OutputRow["DataUnits"].ToString() == new DataUnitsType(DataUnitsEnum.m3).ToString())
                {
                    if (a_objLoggingFunction.DataUnits.DataUnitsEnum == DataUnitsEnum.ls)
                    {
                        a_dblGain = 86.4;
                    }
                    else if (a_objLoggingFunction.DataUnits.DataUnitsEnum == DataUnitsEnum.lh)
                    {
                        a_dblGain = 0.024;
                    }
                    else if (a_objLoggingFunction.DataUnits.DataUnitsEnum == DataUnitsEnum.m3h)
                    {
                        a_dblGain = 24;
                    }
                }
                else if (PrimeCalcDataSet.OutputRow["DataUnits"].ToString() == new DataUnitsType(DataUnitsEnum.l).ToString())
                {
                    if (a_objLoggingFunction.DataUnits.DataUnitsEnum == DataUnitsEnum.ls)
                    {
                        a_dblGain = 86400;
                    }
                    else if (a_objLoggingFunction.DataUnits.DataUnitsEnum == DataUnitsEnum.lh)
                    {
                        a_dblGain = 24;
                    }
                    else if (a_objLoggingFunction.DataUnits.DataUnitsEnum == DataUnitsEnum.m3h)
                    {
                        a_dblGain = 24000;
                    }
                }
                a_objLoggingFunction.ReadingsType = new ReadingsType(ReadingsTypeEnum.Cumulative);
            }
        }

        //Calculates the output gain
        private double ApplyOutputGain(double a_dblValue, double a_dblGain)
        {
            double dblReturnValue = a_dblValue;
            // NO_VALUE passes through unscaled, and a gain of exactly 1 leaves the value as it is.
            if (a_dblValue != LoggingFunction.NO_VALUE
                && a_dblGain != 1.0)
            {
                dblReturnValue = dblReturnValue * a_dblGain;
            }
            return dblReturnValue;
        }

        //Calculates the output offset
        private double ApplyOutputOffset(double a_dblValue, double a_dblOffset)
        {
            double dblReturnValue = a_dblValue;
            // NO_VALUE passes through unshifted, and an offset of 0 leaves the value as it is.
            if (a_dblValue != LoggingFunction.NO_VALUE
                && a_dblOffset != 0)
            {
                dblReturnValue = dblReturnValue + a_dblOffset;
            }
            return dblReturnValue;
        }

        private bool ConvertableUnits(LoggingFunction a_objLoggingFunction)
        {
            bool blnConvertableUnits = false;
            string strOutputUnits = PrimeCalcDataSet.OutputRow["DataUnits"].ToString();

            // Per-property and per-km outputs are compared by their mapped base unit. Example: an
            // ls input with output "l/prop/h" is checked against lh in the input's convertible
            // list.
            if (strOutputUnits.IndexOf("prop") >= 0
				|| strOutputUnits.IndexOf("km") >= 0)
            {
                SetOutputUnits(ref strOutputUnits);
            }

            // Matching units return false, so no conversion is applied when input and output
            // already agree.
            if (strOutputUnits != a_objLoggingFunction.DataUnits.ToString())
            {
                foreach (DataUnitsType objUnits in a_objLoggingFunction.DataUnits.GetConvertableUnits((LoggingFunctionEnum)a_objLoggingFunction.Type))
                {
                    if (objUnits.ToString() == strOutputUnits)
                    {
                        blnConvertableUnits = true;
                    }
                }
            }

            return blnConvertableUnits;
        }

        private double ApplyConversion(double a_dblValue, DataUnitsEnum a_enInputUnits, DataUnitsEnum a_enOutputUnits)
        {
            double dblReturnValue = a_dblValue;
            // Missing readings are never converted, so the NO_VALUE marker keeps its exact value.
            if (a_dblValue != LoggingFunction.NO_VALUE)
            {
                dblReturnValue = DataUnitsType.ConvertUnits(a_dblValue, a_enInputUnits, a_enOutputUnits);
            }
            return dblReturnValue;
        }

        private string RemoveFileNameCharacters(string a_strFileName)
        {
            // Only slashes, spaces and colons are removed. All other characters are kept as given.
            return a_strFileName.Replace("/", "").Replace(" ", "").Replace(":", "");
        }

        private double CalculateAreaRatio(double a_dblDepth, double a_dblDepth1, double a_dblDepth2, double a_dblArea1, double a_dblArea2)
        {
            // This is linear interpolation of the area between the two bracketing depths. At
            // a_dblDepth1 it returns a_dblArea1, and at a_dblDepth2 it returns a_dblArea2.
            double dblDiffDepth = a_dblDepth2 - a_dblDepth1;
            double dblTotalDepth1 = (a_dblDepth - a_dblDepth1);
            double dblTotalDepth2 = (a_dblDepth - a_dblDepth2);
            // Weights the areas at the two bracketing depths by how near the reading sits to each
            // one. Example: a reading of 3 between 2 (area 20) and 4 (area 40) gives
            // (1/2)*40 + (1/2)*20 = 30.
            return (dblTotalDepth1 / dblDiffDepth) * a_dblArea2 - (dblTotalDepth2 / dblDiffDepth) * a_dblArea1;
        }

        private int GetIndexToArrayList(int a_intCount, double a_dblDepth, ArrayList a_arlDepthList)
        {
            // Scans from the deepest entry down and returns the highest index whose depth is
            // strictly below the reading. Example: with depths {0, 2, 5}, reading 3 gives 1,
            // reading 2 gives 0, and reading 0 gives -1.
            int intIndex = a_intCount - 1;

            while (intIndex >= 0)
            {
                if (a_dblDepth > Convert.ToDouble(a_arlDepthList[intIndex]))
                {
                    break;
                }
                intIndex--;
            }
            return intIndex;
        }

        public static string GetDatabaseDirectory()
        {
            // Opens a key under the current user's registry hive and returns its Location value as
            // a string. The using block disposes the key after the read.
            using (RegistryKey objKey = Registry.CurrentUser.OpenSubKey("Software\\Valmebex\\DalleRex\\Database"))
            {
                return (string)objKey.GetValue("Location");
            }
        }
    }
}
