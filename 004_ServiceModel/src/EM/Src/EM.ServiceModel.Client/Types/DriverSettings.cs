/*
 * Carries four nullable switches for the break, daily rest, weekly rest and working rules, plus a
 * remainingPeriods string, all as plain properties.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class DriverSettings {
        /// <summary>
        /// The flags are bool?, so an unset flag (null) stays distinct from an explicit false, and
        /// callers have to handle all three states.
        /// </summary>
        private bool? _breakRuleDisabled;
        private bool? _dailyRestRuleDisabled;
        private string _remainingPeriods;
        private bool? _weeklyRestRuleDisabled;
        private bool? _workingRuleDisabled;
        public bool? breakRuleDisabled {
            get => _breakRuleDisabled;
            set => _breakRuleDisabled = value;
        }
        public bool? dailyRestRuleDisabled {
            get => _dailyRestRuleDisabled;
            set => _dailyRestRuleDisabled = value;
        }
        public string remainingPeriods {
            get => _remainingPeriods;
            set => _remainingPeriods = value;
        }
        public bool? weeklyRestRuleDisabled {
            get => _weeklyRestRuleDisabled;
            set => _weeklyRestRuleDisabled = value;
        }
        public bool? workingRuleDisabled {
            get => _workingRuleDisabled;
            set => _workingRuleDisabled = value;
        }
    }
}
