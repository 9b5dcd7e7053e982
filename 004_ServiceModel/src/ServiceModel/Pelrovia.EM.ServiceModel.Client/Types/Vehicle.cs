/*
 * Holds only a vehicle profile id. RegisterTour substitutes the user's default vehicle when this
 * id is null or empty.
 */
namespace Pelrovia.EM.ServiceModel.Types {
    public class Vehicle {
        private string _vehicleProfileID;
        public string VehicleProfileID {
            get => _vehicleProfileID;
            set => _vehicleProfileID = value;
        }
    }
}
