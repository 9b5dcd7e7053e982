/*
 * Lists four geometry encodings numbered 0 to 3. PLAIN is the zero default.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum GeometryEncoding
	{
		PLAIN = 0x0,
		WKB = 0x1,
		WKT = 0x2,
		KML = 0x3,
	};
}
