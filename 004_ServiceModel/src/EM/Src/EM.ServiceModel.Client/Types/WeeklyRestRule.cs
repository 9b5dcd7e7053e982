/*
 * Empty class with no members, so an instance carries no data.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class WeeklyRestRule {
    }
}
