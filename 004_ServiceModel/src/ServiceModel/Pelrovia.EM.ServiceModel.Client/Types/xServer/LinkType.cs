/*
 * Defines eight linking modes numbered 0 to 7. An unset value reads as NEXT_NODE, the zero member.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum LinkType 
	{
		NEXT_NODE = 0x0,
		NEXT_SEGMENT = 0x1,
		NEXT_MAIN_NODE = 0x2,
		FUZZY_LINKING = 0x3,
		AUTO_LINKING = 0x4,
		NEXT_MAIN_TOLL_NODE = 0x5,
		TOLL_STATION = 0x6,
		TI_LINKING = 0x7,
	};
}
