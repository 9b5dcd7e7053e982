/*
 * Picks node-based (0) or tile-based (1) polygon calculation. NODE_BASED is the default.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum PolygonCalculationMode
	{
		NODE_BASED = 0x0,
		TILE_BASED = 0x1,
	};
}
