/*
 * Lists four surface area kinds, numbered 0 to 3 in the order declared.
 */
namespace DalleRex.PrimePlant
{
	public enum ReservoirSurfaceArea
	{
		User_Defined,
		Rectangular,
		Circular,
		Conical
	}
}
