/*
 * Chooses polygons, segments or both for isochrone detail. The zero default is POLYS_ONLY.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum IsochroneDetail 
	{
		POLYS_ONLY = 0x0,
		SEGMENTS_ONLY = 0x1,
		POLY_AND_SEGMENTS = 0x2,
	};
}
