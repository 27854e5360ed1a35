/*
 * Declares a callback type that takes a site and a name and returns a LoggingFunction.
 */
using DalleRex.CommonData;	
namespace DalleRex.PrimeCalc
{
	public delegate LoggingFunction delegateGetLoggedData(string site, string name);
}
