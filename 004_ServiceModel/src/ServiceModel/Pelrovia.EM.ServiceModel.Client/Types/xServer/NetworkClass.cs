/*
 * Defines eight road classes numbered 0 to 7, from MOTORWAY to CYCLE_AND_WALKWAY. The zero default
 * is MOTORWAY.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum NetworkClass 
	{
		MOTORWAY = 0x0,
		HIGHWAY = 0x1,
		TRUNK_ROAD = 0x2,
		COUNTRY_ROAD = 0x3,
		CITY_ROAD = 0x4,
		RESIDENTIAL_ROAD = 0x5,
		SPECIAL_ROAD = 0x6,
		CYCLE_AND_WALKWAY = 0x7,
	};
}
