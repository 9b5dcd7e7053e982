/*
 * Gives turn direction as STRAIGHT 0, LEFT 1 and RIGHT 2. STRAIGHT is the default.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum TurnOrient 
	{
		STRAIGHT = 0x0,
		LEFT = 0x1,
		RIGHT = 0x2,
	};
}
