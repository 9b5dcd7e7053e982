/*
 * Summarizes one route with integer cost, distance and time, an optional violations flag and an
 * array of CommuterTravelTrend entries.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class RouteInfo {
        private CommuterTravelTrend[] _travelTrend;
        private int _cost;
        private int _distance;
        /// <summary>
        /// Nullable so an absent flag differs from false; the int totals instead read 0 when unset,
        /// which looks the same as a real zero.
        /// </summary>
        private bool? _hasViolations;
        private int _time;
        public CommuterTravelTrend[] travelTrend {
            get => _travelTrend;
            set => _travelTrend = value;
        }
        public int cost {
            get => _cost;
            set => _cost = value;
        }
        public int distance {
            get => _distance;
            set => _distance = value;
        }
        public bool? hasViolations {
            get => _hasViolations;
            set => _hasViolations = value;
        }
        public int time {
            get => _time;
            set => _time = value;
        }
    }
}
