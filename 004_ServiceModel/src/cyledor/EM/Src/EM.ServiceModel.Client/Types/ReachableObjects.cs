/*
 * Wraps an array of ReachableObject entries, which stays null until assigned.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class ReachableObjects {
        private ReachableObject[] _reachableObject;
        public ReachableObject[] reachableObject {
            get => _reachableObject;
            set => _reachableObject = value;
        }
    }
}
