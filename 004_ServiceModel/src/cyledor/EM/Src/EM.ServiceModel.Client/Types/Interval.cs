/*
 * Stores the from and till bounds as raw strings; nothing here parses them or compares their
 * order.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class Interval {
        private string _from;
        private string _till;
        public string from {
            get => _from;
            set => _from = value;
        }
        public string till {
            get => _till;
            set => _till = value;
        }
    }
}
