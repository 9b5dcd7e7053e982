/*
 * Defines four via kinds numbered 0 to 3. An unset value reads as VIA.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum ViaTypeEnum 
	{
		VIA = 0x0,
		VIA_STOP = 0x1,
		FUZZY = 0x2,
		COMBINED_TRANSPORT = 0x3,
	};
}
