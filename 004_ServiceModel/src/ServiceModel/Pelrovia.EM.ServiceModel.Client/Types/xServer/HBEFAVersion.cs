/*
 * Chooses one of two HBEFA versions or none. NO_HBEFA is 2, so a zero default means HBEFA_2_1.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum HBEFAVersion 
	{
		HBEFA_2_1 = 0x0,
		HBEFA_3_1 = 0x1,
		NO_HBEFA = 0x2,
	};
}
