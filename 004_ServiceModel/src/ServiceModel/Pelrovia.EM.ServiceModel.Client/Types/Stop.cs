/*
 * Data object for one stop as exchanged with the service. RegisterTour fills every property except
 * SCEMID and later reads SCEMID from the service's answer. The properties only store values:
 * nothing checks that EarliestArrivalTime comes before LatestDepartureTime or that
 * ServiceTimeAtStop is not negative, and a new instance has null Id, SCEMID and Coordinate.
 */
using System;
namespace Pelrovia.EM.ServiceModel.Types {
    public class Stop {
        private string _id;
        private string _sCEMID;
        private Coordinate _coordinate;
        private DateTime _earliestArrivalTime;
        private DateTime _latestDepartureTime;
        private long _serviceTimeAtStop;
        private bool _useServicePeriodForRecreation;
        public string Id {
            get => _id;
            set => _id = value;
        }
        public string SCEMID {
            get => _sCEMID;
            set => _sCEMID = value;
        }
        public Coordinate Coordinate {
            get => _coordinate;
            set => _coordinate = value;
        }
        public DateTime EarliestArrivalTime {
            get => _earliestArrivalTime;
            set => _earliestArrivalTime = value;
        }
        public DateTime LatestDepartureTime {
            get => _latestDepartureTime;
            set => _latestDepartureTime = value;
        }
        /// <summary>Seconds of service at the stop.</summary>
        public long ServiceTimeAtStop {
            get => _serviceTimeAtStop;
            set => _serviceTimeAtStop = value;
        }
        public bool UseServicePeriodForRecreation {
            get => _useServicePeriodForRecreation;
            set => _useServicePeriodForRecreation = value;
        }
    }
}
