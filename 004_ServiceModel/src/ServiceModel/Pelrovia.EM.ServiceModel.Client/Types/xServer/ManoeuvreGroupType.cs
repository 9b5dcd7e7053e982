/*
 * Defines two manoeuvre group kinds, with MG_TYPE1 as 0 and MG_TYPE2 as 1.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum ManoeuvreGroupType
	{
		MG_TYPE1 = 0x0,
		MG_TYPE2 = 0x1,
	};
}
