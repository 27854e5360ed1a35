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
			return s_strTexts[(int)m_enType];
		}
	}
}
