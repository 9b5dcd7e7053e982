/*
 * Defines three speed kinds numbered 0 to 2. An unset value reads as FREE_FLOW.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum NormSpeedType
	{
		FREE_FLOW = 0x0,
		MAX_DYNAMIC = 0x1,
		STATIC = 0x2,
	};
}
