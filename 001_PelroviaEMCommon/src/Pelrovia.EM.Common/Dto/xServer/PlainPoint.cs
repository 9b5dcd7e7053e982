/*
 * Concrete subclass of the empty PlainGeometryBase; it holds no coordinates or other data.
 */
namespace Pelrovia.EM.Common.Dto.xServer
{
    public class PlainPoint : PlainGeometryBase
    {
    }
}
