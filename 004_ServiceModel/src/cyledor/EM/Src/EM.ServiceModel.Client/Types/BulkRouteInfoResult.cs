/*
 * Pairs a RouteInfo with an ErrorCode and an error description string; nothing links the three, so
 * callers must check each one they rely on.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class BulkRouteInfoResult {
        private RouteInfo _routeInfo;
        private ErrorCode _errorCode;
        private string _errorDescription;
        public RouteInfo routeInfo {
            get => _routeInfo;
            set => _routeInfo = value;
        }
        public ErrorCode errorCode {
            get => _errorCode;
            set => _errorCode = value;
        }
        public string errorDescription {
            get => _errorDescription;
            set => _errorDescription = value;
        }
    }
}
