using System;

namespace DalleRex.CommonData
{
	/// <summary>
	/// What a logged series measures. The text of a member is its name with "_" shown as a space.
	/// </summary>
	public enum LoggingFunctionEnum
	{
		Unknown,
		General,
		Flow,
		// The standard function is flow: its inputs combine with a +/- function.
		Standard = Flow,
		Depth,
		Level,
		Volume,
		Rain,
		Rainfall,
		Wind,
		Temperature,
		Pressure,
		Relative_Humidity,
		Vapour_Pressure,
		Solar_Radiation,
		Barometric_Pressure,
		Water_Quality,
		Conductivity,
		Maintenance_Date,
		HeadLoss,
		m3,
		cmh
	}

	/// <summary>
	/// Wraps a LoggingFunctionEnum; ToString gives the text stored in the tables and Parse reads it
	/// back.
	/// </summary>
	public class LoggingFunctionType
	{
		private LoggingFunctionEnum m_enType;

		public LoggingFunctionType(LoggingFunctionEnum a_enType)
		{
			m_enType = a_enType;
		}

		public LoggingFunctionEnum LoggingFunctionEnum
		{
			get { return m_enType; }
		}

		public static explicit operator LoggingFunctionEnum(LoggingFunctionType a_objType)
		{
			return a_objType.m_enType;
		}

		public static LoggingFunctionEnum Parse(string a_strText)
		{
			return (LoggingFunctionEnum)Enum.Parse(typeof(LoggingFunctionEnum), a_strText.Replace(' ', '_'));
		}

		/// <summary>
		/// Equal to anything with the same text, such as the text a table row holds, so that a
		/// combo box finds its item for a row's value.
		/// </summary>
		public override bool Equals(object a_objOther)
		{
			return a_objOther != null && a_objOther.ToString() == ToString();
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public override string ToString()
		{
			return m_enType == LoggingFunctionEnum.Flow ? "Flow" : m_enType.ToString().Replace('_', ' ');
		}
	}
}
