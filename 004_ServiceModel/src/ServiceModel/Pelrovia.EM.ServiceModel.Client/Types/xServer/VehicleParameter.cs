/*
 * Lists 22 vehicle properties, each commented with a vp_ name and numbered implicitly from 0 by
 * its position.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum VehicleParameter 
	{
		/// <summary>
		/// No values are written out, so TYPE is 0 and each following member adds one, ending at
		/// YEAR_OF_MANUFACTURE = 21. Inserting, removing or reordering a line renumbers every
		/// member after it and changes the integer any stored value maps to.
		/// </summary>
		TYPE,                          // vp_type
		TOTAL_WEIGHT,                  // vp_total_weight
		TRAILER_WEIGHT,                // vp_trailer_weight
		AXLE_WEIGHT,                   // vp_axle_weight
		NUMBER_OF_AXLES,               // vp_number_of_axles
		EMISSION_CLASS,                // vp_emission_class
		HEIGHT,                        // vp_height
		LENGTH,                        // vp_length
		WIDTH,                         // vp_width
		CYLINDER_CAPACITY,             // vp_cylinder_capacity
		NUMBER_OF_PASSENGERS,          // vp_number_of_passengers
		TRAILER_HAS_BREAKS,            // vp_trailer_has_breaks
		FUEL_TYPE,                     // vp_fuel_type
		EMPTY_WEIGHT,                  // vp_empty_weight
		EMISSION_TECHNOLOGY,           // vp_emission_technology
		LOAD_WEIGHT,                   // vp_load_weight
		AVERAGE_FUEL_CONSUMPTION,      // vp_average_fuel_consumption
		BIO_FUEL_RATIO,                // vp_bio_fuel_ratio
		PARTICLE_FILTER_TYPE,          // vp_particle_filter_type
		HEIGHT_ABOVE_FRONT_AXLE,       // vp_height_above_front_axle
		PARTICLE_REDUCTION_CLASS,      // vp_particle_reduction_class
		YEAR_OF_MANUFACTURE            // vp_year_of_manufacture
	};
}
