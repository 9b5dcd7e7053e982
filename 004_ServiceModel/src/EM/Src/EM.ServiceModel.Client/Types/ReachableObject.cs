/*
 * Ties a reachable object's description to a UniqueGeoID branch node and the RouteInfo for it; all
 * three references may be null.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class ReachableObject {
        private UniqueGeoID _branchNode;
        private ReachableObjectDescr _object;
        private RouteInfo _routeInfo;
        public UniqueGeoID branchNode {
            get => _branchNode;
            set => _branchNode = value;
        }
        /// <summary>
        /// The @ prefix lets the keyword object serve as the property name.
        /// </summary>
        public ReachableObjectDescr @object {
            get => _object;
            set => _object = value;
        }
        public RouteInfo routeInfo {
            get => _routeInfo;
            set => _routeInfo = value;
        }
    }
}
