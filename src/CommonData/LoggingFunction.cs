using System;
using System.Collections;

namespace DalleRex.CommonData
{
	/// <summary>
	/// One regular logged series: reading k stands in the slot DataStart + k x DataInterval. A slot
	/// without a reading holds NO_VALUE.
	/// </summary>
	public class LoggingFunction
	{
		public const double NO_VALUE = double.MinValue;

		public string Name = "";
		public string SiteName = "";
		public LoggingFunctionType Type = new LoggingFunctionType(LoggingFunctionEnum.Unknown);
		public ReadingsType ReadingsType = new ReadingsType(ReadingsTypeEnum.Measured);
		public DataUnitsType DataUnits = new DataUnitsType(DataUnitsEnum.ls);
		public TimeSpan DataInterval = TimeSpan.Zero;

		private DateTime m_dtStart = DateTime.MinValue;
		private ArrayList m_arlValues = new ArrayList();
		private int m_intCursor = -1;

		public static bool IsNoValueReading(double a_dblValue)
		{
			return a_dblValue == NO_VALUE;
		}

		#region Properties

		public DateTime DataStart
		{
			get { return m_dtStart; }
		}

		/// <summary>
		/// The end of the last slot's interval, so that t &lt; DataFinish takes every slot.
		/// </summary>
		public DateTime DataFinish
		{
			get { return m_dtStart.AddTicks(DataInterval.Ticks * m_arlValues.Count); }
		}

		public int NumPoints
		{
			get
			{
				int intCount = 0;
				foreach (double dblValue in m_arlValues)
				{
					if (!IsNoValueReading(dblValue))
					{
						intCount++;
					}
				}
				return intCount;
			}
		}

		public double RangeAverage
		{
			get
			{
				double dblTotal = 0;
				foreach (double dblValue in m_arlValues)
				{
					if (!IsNoValueReading(dblValue))
					{
						dblTotal += dblValue;
					}
				}
				return NumPoints > 0 ? dblTotal / NumPoints : NO_VALUE;
			}
		}

		public double RangeMax
		{
			get
			{
				double dblMax = NO_VALUE;
				foreach (double dblValue in m_arlValues)
				{
					dblMax = Math.Max(dblMax, dblValue);
				}
				return dblMax;
			}
		}

		public double RangeMin
		{
			get
			{
				double dblMin = NO_VALUE;
				foreach (double dblValue in m_arlValues)
				{
					if (!IsNoValueReading(dblValue) && (IsNoValueReading(dblMin) || dblValue < dblMin))
					{
						dblMin = dblValue;
					}
				}
				return dblMin;
			}
		}

		/// <summary>
		/// The interval in the largest whole unit of time: 900 s gives 15 (Minute), 3600 s gives 1
		/// (Hour).
		/// </summary>
		public double MostAppropriateDataIntervalUnits
		{
			get
			{
				double dblSeconds = DataInterval.TotalSeconds;
				return dblSeconds % 86400 == 0 && dblSeconds > 0 ? dblSeconds / 86400
					: dblSeconds % 3600 == 0 && dblSeconds > 0 ? dblSeconds / 3600
					: dblSeconds % 60 == 0 && dblSeconds > 0 ? dblSeconds / 60 : dblSeconds;
			}
		}

		public string MostAppropriateDataIntervalUnitsDesc
		{
			get
			{
				double dblSeconds = DataInterval.TotalSeconds;
				return dblSeconds % 86400 == 0 && dblSeconds > 0 ? "Day"
					: dblSeconds % 3600 == 0 && dblSeconds > 0 ? "Hour"
					: dblSeconds % 60 == 0 && dblSeconds > 0 ? "Minute" : "Second";
			}
		}

		/// <summary>
		/// For example "1 Minute Cumulative Total Manual Flow Readings"; the database names the
		/// series' file after it.
		/// </summary>
		public string FullDescription
		{
			get
			{
				return String.Format("{0} {1} {2} {3}", MostAppropriateDataIntervalUnits, MostAppropriateDataIntervalUnitsDesc,
					ReadingsType, Name);
			}
		}

		public string ShortDescription
		{
			get { return Name; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Puts a_arlValues[i] in the slot at a_dtStart + i x DataInterval, converted from the given
		/// units to the series' units, and widens the series with empty slots where needed.
		/// </summary>
		public void AddLoggedDataBlock(DateTime a_dtStart, ArrayList a_arlValues, DataUnitsEnum a_enUnits)
		{
			if (m_arlValues.Count == 0)
			{
				m_dtStart = a_dtStart;
			}
			long lngFirst = SlotIndex(a_dtStart);
			for (long i = lngFirst; i < 0; i++)
			{
				m_arlValues.Insert(0, NO_VALUE);
				m_dtStart = m_dtStart.Subtract(DataInterval);
			}
			lngFirst = SlotIndex(a_dtStart);
			for (int i = 0; i < a_arlValues.Count; i++)
			{
				while (m_arlValues.Count <= lngFirst + i)
				{
					m_arlValues.Add(NO_VALUE);
				}
				double dblValue = Convert.ToDouble(a_arlValues[i]);
				if (!IsNoValueReading(dblValue) && a_enUnits != DataUnits.DataUnitsEnum)
				{
					dblValue = DataUnitsType.ConvertUnits(dblValue, a_enUnits, DataUnits.DataUnitsEnum);
				}
				m_arlValues[(int)(lngFirst + i)] = dblValue;
			}
		}

		/// <summary>
		/// The reading in the slot that starts at a_dtTime, or NO_VALUE when no slot starts there.
		/// </summary>
		public double GetReading(ref DateTime a_dtTime)
		{
			return GetReading(ref a_dtTime, false);
		}

		/// <summary>
		/// With a_blnInForce the reading in force at a_dtTime: the last slot that starts at or
		/// before it, within one interval.
		/// </summary>
		public double GetReading(ref DateTime a_dtTime, bool a_blnInForce)
		{
			if (DataInterval.Ticks <= 0 || a_dtTime < m_dtStart)
			{
				return NO_VALUE;
			}
			long lngTicks = (a_dtTime - m_dtStart).Ticks;
			long lngIndex = lngTicks / DataInterval.Ticks;
			if ((!a_blnInForce && lngTicks % DataInterval.Ticks != 0) || lngIndex >= m_arlValues.Count)
			{
				return NO_VALUE;
			}
			return (double)m_arlValues[(int)lngIndex];
		}

		/// <summary>
		/// The first slot at or after a_dtFrom; false when the data ends before it.
		/// </summary>
		public bool GetFirstReading(out double a_dblValue, out DateTime a_dtTime, DateTime a_dtFrom)
		{
			m_intCursor = 0;
			if (DataInterval.Ticks > 0 && a_dtFrom > m_dtStart)
			{
				long lngTicks = (a_dtFrom - m_dtStart).Ticks;
				m_intCursor = (int)Math.Min(int.MaxValue, (lngTicks + DataInterval.Ticks - 1) / DataInterval.Ticks);
			}
			return ReadCursor(out a_dblValue, out a_dtTime, DateTime.MaxValue);
		}

		public bool GetNextReading(out double a_dblValue, out DateTime a_dtTime, DateTime a_dtEnd)
		{
			bool blnValid = true;
			return GetNextReading(out a_dblValue, out a_dtTime, a_dtEnd, ref blnValid);
		}

		/// <summary>
		/// Moves on one slot; false once that slot reaches a_dtEnd or the end of the data.
		/// a_blnValid tells whether the slot holds a reading.
		/// </summary>
		public bool GetNextReading(out double a_dblValue, out DateTime a_dtTime, DateTime a_dtEnd, ref bool a_blnValid)
		{
			m_intCursor++;
			bool blnFound = ReadCursor(out a_dblValue, out a_dtTime, a_dtEnd);
			a_blnValid = blnFound && !IsNoValueReading(a_dblValue);
			return blnFound;
		}

		private bool ReadCursor(out double a_dblValue, out DateTime a_dtTime, DateTime a_dtEnd)
		{
			a_dblValue = NO_VALUE;
			a_dtTime = m_dtStart;
			if (m_intCursor >= m_arlValues.Count)
			{
				return false;
			}
			a_dtTime = m_dtStart.AddTicks(DataInterval.Ticks * m_intCursor);
			if (a_dtTime >= a_dtEnd)
			{
				return false;
			}
			a_dblValue = (double)m_arlValues[m_intCursor];
			return true;
		}

		private long SlotIndex(DateTime a_dtTime)
		{
			return DataInterval.Ticks > 0 ? (long)Math.Floor((double)(a_dtTime - m_dtStart).Ticks / DataInterval.Ticks) : m_arlValues.Count;
		}

		#endregion
	}
}
