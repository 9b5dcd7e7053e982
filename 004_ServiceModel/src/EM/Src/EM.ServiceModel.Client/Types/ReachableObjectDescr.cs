/*
 * Identifies a reachable object by a string id and a Point coordinate, both null until assigned.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class ReachableObjectDescr {
        private Point _coord;
        private string _id;
        public Point coord {
            get => _coord;
            set => _coord = value;
        }
        public string id {
            get => _id;
            set => _id = value;
        }
    }
}
