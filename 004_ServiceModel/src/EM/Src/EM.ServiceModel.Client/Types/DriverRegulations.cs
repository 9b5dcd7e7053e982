/*
 * Groups five rule objects under a RegulationsBase subtype, so an instance can be stored wherever
 * a RegulationsBase is expected, such as TourOptions.regulations.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class DriverRegulations : RegulationsBase {
        /// <summary>
        /// Each rule reference starts null and is kept exactly as assigned; the class never builds
        /// defaults, so readers must check each one for null before use.
        /// </summary>
        private BreakIntervals _breakIntervals;
        private BreakRule _breakRule;
        private DailyRestRule _dailyRestRule;
        private WeeklyRestRule _weeklyRestRule;
        private WorkingRule _workingRule;
        public BreakIntervals breakIntervals {
            get => _breakIntervals;
            set => _breakIntervals = value;
        }
        public BreakRule breakRule {
            get => _breakRule;
            set => _breakRule = value;
        }
        public DailyRestRule dailyRestRule {
            get => _dailyRestRule;
            set => _dailyRestRule = value;
        }
        public WeeklyRestRule weeklyRestRule {
            get => _weeklyRestRule;
            set => _weeklyRestRule = value;
        }
        public WorkingRule workingRule {
            get => _workingRule;
            set => _workingRule = value;
        }
    }
}
