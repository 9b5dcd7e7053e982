/*
 * Pairs an optional departure time with an integer travel time; departureTime stays null when
 * unset, whereas travelTime reads 0.
 */
using System;
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class CommuterTravelTrend {
        private DateTimeOffset? _departureTime;
        private int _travelTime;
        public DateTimeOffset? departureTime {
            get => _departureTime;
            set => _departureTime = value;
        }
        public int travelTime {
            get => _travelTime;
            set => _travelTime = value;
        }
    }
}
