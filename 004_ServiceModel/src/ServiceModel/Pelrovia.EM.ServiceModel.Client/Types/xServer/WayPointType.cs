/*
 * Gives a waypoint's role in a route: START 0, VIA 1, DEST 2. START is the default.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum WayPointType
	{
		START = 0x0,
		VIA = 0x1,
		DEST = 0x2,
	};
}
