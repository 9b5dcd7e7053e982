/*
 * A service-model point derived from the empty EncodedGeometry; neither class adds a member.
 */
using Pelrovia.EM.Common.Dto.xServer;
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class Point : EncodedGeometry {
    }
}
