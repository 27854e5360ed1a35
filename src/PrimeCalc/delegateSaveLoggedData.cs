/*
 * Declares a callback type that takes one LoggingFunction and returns nothing.
 */
using DalleRex.CommonData;	
namespace DalleRex.PrimeCalc
{
	public delegate void delegateSaveLoggedData(LoggingFunction a_objLoggingFunction);
}
