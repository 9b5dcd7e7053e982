/*
 * Defines two expansion kinds, time (0) and distance (1). An unset value reads as EXP_TIME.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum ExpansionType
	{
		EXP_TIME = 0x0,
		EXP_DIST = 0x1,
	};
}
