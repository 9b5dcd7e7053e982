/*
 * Pairs an array of Interval entries with an integer break period; both are plain get/set
 * properties over private fields.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class BreakIntervals {
        private Interval[] _intervals;
        private int _breakPeriod;
        public Interval[] intervals {
            get => _intervals;
            set => _intervals = value;
        }
        public int breakPeriod {
            get => _breakPeriod;
            set => _breakPeriod = value;
        }
    }
}
