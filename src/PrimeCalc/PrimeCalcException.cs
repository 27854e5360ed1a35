using System;

namespace DalleRex.PrimeCalc
{
	/// <summary>
	/// Summary description for PrimeCalcException.
	/// </summary>
	public class PrimeCalcException : ApplicationException
	{
		#region Constructors

		/// <summary>
		/// Constructor for PrimeCalcException Class
		/// </summary>
		public PrimeCalcException(string strMessage) : 
		base(strMessage)
		{}

		/// <summary>
		/// Another Constructor for PrimeCalcException Class
		/// </summary>
		public PrimeCalcException(string strMessage, Exception innerException) : 
		base(strMessage, innerException)
		{}

		#endregion
	}
}
