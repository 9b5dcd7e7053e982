/*
 * Holds three integer settings, two break periods and a driving period, as plain properties with
 * no checks, so each reads 0 until set.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class BreakRule {
        private int _breakPeriod1;
        private int _breakPeriod2;
        private int _drivingPeriod;
        public int breakPeriod1 {
            get => _breakPeriod1;
            set => _breakPeriod1 = value;
        }
        public int breakPeriod2 {
            get => _breakPeriod2;
            set => _breakPeriod2 = value;
        }
        public int drivingPeriod {
            get => _drivingPeriod;
            set => _drivingPeriod = value;
        }
    }
}
