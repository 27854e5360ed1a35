using System;

namespace DalleRex.CommonData
{
	/// <summary>
	/// How the readings of a series were taken.
	/// </summary>
	public enum ReadingsTypeEnum
	{
		Measured,
		Average,
		Cumulative,
		Totals,
		TipCount
	}

	/// <summary>
	/// Wraps a ReadingsTypeEnum; ToString gives the text stored in the tables and in file names, and
	/// Parse reads it back.
	/// </summary>
	public class ReadingsType
	{
		private static readonly string[] s_strTexts = { "Measured", "Average", "Cumulative", "Cumulative Total", "Tip Count" };
		private ReadingsTypeEnum m_enType;

		public ReadingsType(ReadingsTypeEnum a_enType)
		{
			m_enType = a_enType;
		}

		public ReadingsTypeEnum ReadingsTypeEnum
		{
			get { return m_enType; }
		}

		public static explicit operator ReadingsTypeEnum(ReadingsType a_objType)
		{
			return a_objType.m_enType;
		}

		public static ReadingsTypeEnum Parse(string a_strText)
		{
			int intIndex = Array.IndexOf(s_strTexts, a_strText);
			if (intIndex < 0)
			{
				throw new FormatException("Unknown readings type: " + a_strText);
			}
			return (ReadingsTypeEnum)intIndex;
		}

		public override string ToString()
		{
			return s_strTexts[(int)m_enType];
		}
	}
}
