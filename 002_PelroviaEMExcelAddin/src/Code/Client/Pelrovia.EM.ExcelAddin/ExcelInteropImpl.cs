using System;
using System.Linq;

using Excel = Microsoft.Office.Interop.Excel;

using Pelrovia.EM.ServiceModel.Types;
using static Pelrovia.EM.ExcelAddin.Common.Logging;


namespace Pelrovia.EM.ExcelAddin
{
  /// <summary>
  /// It is the implementation of excel for import and export.
  /// </summary>
  internal partial class ExcelInteropImpl
  {
    #region CheckVehicle
    /// <summary>
    /// This function will check the vehicle information.
    /// </summary>
    /// <param name="tour">contains stop and tour information</param>
    /// <returns>true if vehicle data is correct otherwise false</returns>
    public bool CheckVehicle (Tour tour)
    {
      try
      {
        var tourVehicleList = from i in Enumerable.Range (tour.ExcelRow, (tour.TourStops.Count ()))
                              select new 
                              {
                                Index = i,
                                Vehicle = tour.ExcelWorksheet.Cells[i, Columns.Vehicle].Value,
                                TourId = tour.ExcelWorksheet.Cells[i, Columns.TourId].Value
                              };

        var vehicleList = from x in tourVehicleList
                          where tour.TourId == x.TourId.ToString ()
                          select x;

        string vehId = string.Empty;

        foreach(var vehList in vehicleList)
        {
          if(!string.IsNullOrEmpty (vehList.Vehicle))
          {
            if((vehList.Vehicle.ToString () != vehId) && (vehId != string.Empty))
            {
              return false;
            }
            vehId = vehList.Vehicle.ToString();
          }
        }
        tour.Vehicle               = new Vehicle ();
        tour.Vehicle.VehicleProfileID = vehId;
      }
      catch (Exception e)
      {
        Log.Error ("CheckVehicle : " + e.Message);
        return false;
      }
      return true;
    }
    #endregion
  }
}
