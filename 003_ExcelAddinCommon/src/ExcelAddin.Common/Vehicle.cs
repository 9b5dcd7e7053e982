/*
 * A vehicle's ID and name, and the list type that UserSettings reads and writes as JSON.
 */
using System;
using System.Collections.Generic;

namespace Pelrovia.EM.ExcelAddin.Common
{
    public class Vehicle
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public Vehicle(int id, string name)
        {
            ID = id;
            Name = name;
        }
    }

    [Serializable]
    public class VehiclesList: List<Vehicle>
    {
    }
}
