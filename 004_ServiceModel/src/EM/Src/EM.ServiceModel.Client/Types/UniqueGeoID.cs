/*
 * Holds five numeric parts, iuCode, n, tID, xOff and yOff, with tID the only long. The class keeps
 * default reference equality, so two instances with equal parts still compare unequal.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer {
    public class UniqueGeoID {
        private int _iuCode;
        private int _n;
        private long _tID;
        private int _xOff;
        private int _yOff;
        public int iuCode {
            get => _iuCode;
            set => _iuCode = value;
        }
        public int n {
            get => _n;
            set => _n = value;
        }
        public long tID {
            get => _tID;
            set => _tID = value;
        }
        public int xOff {
            get => _xOff;
            set => _xOff = value;
        }
        public int yOff {
            get => _yOff;
            set => _yOff = value;
        }
    }
}
