/*
 * Defines four toll manoeuvres numbered 0 to 3. ENTER is the zero default.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum TollManoeuvreType 
	{
		ENTER = 0x0,
		EXIT = 0x1,
		FURTHER = 0x2,
		CHANGE = 0x3,
	};
}
