/*
 * Defines ten node categories numbered 0 to 9. An unset value reads as NORMAL.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum InfoNodeType
	{
		NORMAL = 0x0,
		AE = 0x1,
		AS = 0x2,
		AD = 0x3,
		AK = 0x4,
		BORDER = 0x5,
		BUILT_UP = 0x6,
		FERRY = 0x7,
		TOLL_ROAD = 0x8,
		SIGN = 0x9,
	};
}
