/*
 * Wraps an array of BulkRouteInfoResult entries; the array stays null until a caller assigns one.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class BulkRouteInfo {
        private BulkRouteInfoResult[] _bulkRouteInfoResult;
        public BulkRouteInfoResult[] bulkRouteInfoResult {
            get => _bulkRouteInfoResult;
            set => _bulkRouteInfoResult = value;
        }
    }
}
