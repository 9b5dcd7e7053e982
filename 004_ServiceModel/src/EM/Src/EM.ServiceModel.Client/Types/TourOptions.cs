/*
 * Collects the settings for a tour: driver settings, operating intervals, a regulations object,
 * tour restrictions and three scalar options. Every member is an independent property, so nothing
 * links them; setting restrictToSingleOperatingInterval, for example, leaves operatingIntervals
 * untouched.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class TourOptions {
        private DriverSettings _driverSettings;
        private Interval[] _operatingIntervals;
        /// <summary>
        /// Typed as the abstract base, so a DriverRegulations or any other subtype can be stored
        /// here.
        /// </summary>
        private RegulationsBase _regulations;
        private TourRestrictions _tourRestrictions;
        private bool _restrictToSingleOperatingInterval;
        /// <summary>
        /// Unlike the non-nullable bool above, which reads false until set, this value can be null.
        /// </summary>
        private int? _startIntervalLength;
        private string _useCase;
        public DriverSettings driverSettings {
            get => _driverSettings;
            set => _driverSettings = value;
        }
        public Interval[] operatingIntervals {
            get => _operatingIntervals;
            set => _operatingIntervals = value;
        }
        public RegulationsBase regulations {
            get => _regulations;
            set => _regulations = value;
        }
        public TourRestrictions tourRestrictions {
            get => _tourRestrictions;
            set => _tourRestrictions = value;
        }
        public bool restrictToSingleOperatingInterval {
            get => _restrictToSingleOperatingInterval;
            set => _restrictToSingleOperatingInterval = value;
        }
        public int? startIntervalLength {
            get => _startIntervalLength;
            set => _startIntervalLength = value;
        }
        public string useCase {
            get => _useCase;
            set => _useCase = value;
        }
    }
}
