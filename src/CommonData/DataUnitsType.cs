using System;
using System.Collections;

namespace DalleRex.CommonData
{
	/// <summary>
	/// Units of a series.
	/// </summary>
	public enum DataUnitsEnum
	{
		ls,
		lh,
		m3h,
		m3s,
		CumecsMean,
		CumecsMax,
		CumecsMin,
		l,
		m3,
		CubicMetres,
		TotalisedM3,
		TotalisedML,
		VolumeM3,
		LevelM,
		M,
		Km,
		Miles,
		RainfallMM,
		RainfallInch,
		MMHG,
		PSI,
		Degree,
		Percent,
		W_m2,
		NTU,
		MicroSiemens
	}

	/// <summary>
	/// Wraps a DataUnitsEnum. Each unit has a unique text, a kind (flow, volume, length, pressure
	/// or a kind of its own) and a factor to the base unit of its kind (m3/s, m3, m, Pa), so units
	/// of one kind convert into each other.
	/// </summary>
	public class DataUnitsType
	{
		private static readonly string[] s_strTexts = { "l/s", "l/h", "m3/h", "m3/s", "m3/s (mean)", "m3/s (max)", "m3/s (min)",
			"l", "m3", "m^3", "m3 (total)", "Ml (total)", "m3 (volume)",
			"m", "Metres", "Kilometres", "Miles", "mm", "in",
			"mmHg", "psi", "deg C", "%", "W/m2", "NTU", "uS/cm" };
		private static readonly int[] s_intKinds = { 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 4, 4, 5, 6, 7, 8, 9 };
		private static readonly double[] s_dblFactors = { 0.001, 1 / 3600000.0, 1 / 3600.0, 1, 1, 1, 1,
			0.001, 1, 1, 1, 1000, 1, 1, 1, 1000, 1609.344, 0.001, 0.0254, 133.322387415, 6894.757293168, 1, 1, 1, 1, 1 };
		private DataUnitsEnum m_enUnits;

		public DataUnitsType(DataUnitsEnum a_enUnits)
		{
			m_enUnits = a_enUnits;
		}

		public DataUnitsEnum DataUnitsEnum
		{
			get { return m_enUnits; }
		}

		public static explicit operator DataUnitsEnum(DataUnitsType a_objUnits)
		{
			return a_objUnits.m_enUnits;
		}

		public static DataUnitsEnum Parse(string a_strText)
		{
			int intIndex = Array.IndexOf(s_strTexts, a_strText);
			if (intIndex < 0)
			{
				throw new FormatException("Unknown units: " + a_strText);
			}
			return (DataUnitsEnum)intIndex;
		}

		/// <summary>
		/// Converts a value between two units of one kind; units of different kinds throw.
		/// </summary>
		public static double ConvertUnits(double a_dblValue, DataUnitsEnum a_enFrom, DataUnitsEnum a_enTo)
		{
			if (s_intKinds[(int)a_enFrom] != s_intKinds[(int)a_enTo])
			{
				throw new ArgumentException("Units " + a_enFrom + " cannot be converted to " + a_enTo);
			}
			return a_dblValue * s_dblFactors[(int)a_enFrom] / s_dblFactors[(int)a_enTo];
		}

		/// <summary>
		/// The other units of the same kind that a series of the given function in these units can
		/// be converted to.
		/// </summary>
		public DataUnitsType[] GetConvertableUnits(LoggingFunctionEnum a_enFunction)
		{
			ArrayList arlUnits = new ArrayList();
			for (int i = 0; i < s_strTexts.Length; i++)
			{
				if (i != (int)m_enUnits && s_intKinds[i] == s_intKinds[(int)m_enUnits])
				{
					arlUnits.Add(new DataUnitsType((DataUnitsEnum)i));
				}
			}
			return (DataUnitsType[])arlUnits.ToArray(typeof(DataUnitsType));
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
			return s_strTexts[(int)m_enUnits];
		}

		/// <summary>
		/// The heading form of the units: powers as superscripts, and optionally in brackets.
		/// </summary>
		public string ToString(bool a_blnSuperscript, bool a_blnBrackets)
		{
			string strText = ToString();
			if (a_blnSuperscript)
			{
				strText = strText.Replace("^3", "\u00B3").Replace("m3", "m\u00B3").Replace("m2", "m\u00B2");
			}
			return a_blnBrackets ? "(" + strText + ")" : strText;
		}
	}
}
