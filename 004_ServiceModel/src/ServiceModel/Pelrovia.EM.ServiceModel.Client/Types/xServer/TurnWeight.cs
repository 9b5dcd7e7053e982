/*
 * Defines three turn strengths numbered 0 to 2. An unset value reads as NORMAL.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum TurnWeight 
	{
		NORMAL = 0x0,
		HALF = 0x1,
		STRONG = 0x2,
	};
}
