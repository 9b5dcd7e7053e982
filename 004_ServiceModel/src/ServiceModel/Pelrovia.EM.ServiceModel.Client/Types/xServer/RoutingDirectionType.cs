/*
 * Sets routing direction, with FORWARD as 0 and BACKWARD as 1. Unset values read as FORWARD.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum RoutingDirectionType
	{
		FORWARD = 0x0,
		BACKWARD = 0x1,
	};
}
