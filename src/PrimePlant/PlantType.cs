/*
 * Lists four plant kinds, numbered 0 to 3 in the order declared.
 */
namespace DalleRex.PrimePlant
{
	public enum PlantType
	{
		ReservoirSite,
		ReservoirTank,
		Meter,
		PressurePoint
	}
}
