/*
 * Holds one position as two doubles behind plain properties. Nothing checks their ranges, and a
 * new instance starts at 0, 0.
 */
namespace Pelrovia.EM.ServiceModel.Types {
    public class Coordinate {
        private double _locationX;
        private double _locationY;
        /// <summary>Longitude in degrees.</summary>
        public double LocationX {
            get => _locationX;
            set => _locationX = value;
        }
        /// <summary>Latitude in degrees.</summary>
        public double LocationY {
            get => _locationY;
            set => _locationY = value;
        }
    }
}
