/*
 * Data object for a tour. RegisterTour copies Stops[i].SCEMID from the answer to the i-th stop on
 * the sheet, so the answer must keep the order of the stops.
 */
namespace Pelrovia.EM.ServiceModel.Types {
    public class Tour {
        private string _id;
        private string _sCEMID;
        private Vehicle _vehicle;
        private Stop[] _stops;
        public string Id {
            get => _id;
            set => _id = value;
        }
        public string SCEMID {
            get => _sCEMID;
            set => _sCEMID = value;
        }
        public Vehicle Vehicle {
            get => _vehicle;
            set => _vehicle = value;
        }
        public Stop[] Stops {
            get => _stops;
            set => _stops = value;
        }
    }
}
