namespace Pelrovia.EM.ExcelAddin
{
    /// <summary>
    /// Columns of the Drive&amp;Arrive sheet: headers in row 3, one stop a row from row 4 on.
    /// </summary>
    public static class Columns
    {
        public const int TourId = 1;
        public const int Vehicle = 2;
        public const int StopId = 3;
        public const int Description = 4;
        public const int LocationX = 5;
        public const int LocationY = 6;
        public const int EarliestArrival = 7;
        public const int LatestDeparture = 8;
        public const int ServiceTimeAtStop = 9;
        public const int UseAsRest = 10;
        public const int CurrentEta = 11;
        public const int LastUpdate = 12;
        public const int TourScemId = 13;
        public const int StopScemId = 14;
    }
}
