/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace DalleRex.PrimePlant
{
	public delegate void ReservoirLevelAddedEventHandler();
}
