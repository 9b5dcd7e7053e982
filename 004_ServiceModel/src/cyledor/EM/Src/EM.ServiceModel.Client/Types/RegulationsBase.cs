/*
 * Empty abstract base that DriverRegulations derives from and TourOptions.regulations is typed as.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public abstract class RegulationsBase {
    }
}
