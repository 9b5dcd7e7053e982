/*
 * Empty abstract base class; Point in the service model derives from it and adds nothing.
 */
namespace Pelrovia.EM.Common.Dto.xServer
{
    public abstract class EncodedGeometry
    {
    }
}
