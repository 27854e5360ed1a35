/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace DalleRex.PrimeCalc
{
	public delegate void DataSelectedEventHandler();
}
