/*
 * Names the routing options as 39 members with explicit values from 0x0 to 0x26 and no gaps. Each
 * member's trailing comment pairs it with a lowercase rp_ name. Because every value is written
 * out, reordering lines keeps the numbers. A new member needs the next free value, 0x27, because
 * the compiler accepts a duplicate value without complaint.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum RoutingParameter 
	{
		/// <summary>
		/// Because OPTIMIZATION is zero, a default-initialized RoutingParameter field holds it. An
		/// unset value therefore cannot be told apart from an explicit OPTIMIZATION.
		/// </summary>
		OPTIMIZATION = 0x0,                       // rp_optimization
		SPEED_PROFILE = 0x1,                      // rp_speed_profile
		AVOID_NATIONALNAMEDTOLL_ROADS = 0x2,      // rp_avoid_nationalnamedtoll_roads
		AVOID_TOLLROADS = 0x3,                    // rp_avoid_tollroads
		AVOID_VIGNETTEROADS = 0x4,                // rp_avoid_vignetteroads
		AVOID_HIGHWAYS = 0x5,                     // rp_avoid_highways
		AVOID_FERRIES = 0x6,                      // rp_avoid_ferries
		AVOID_RESIDENTS_ONLY = 0x7,               // rp_avoid_residents_only
		AVOID_URBAN_AREAS = 0x8,                  // rp_avoid_urban_areas
		AVOID_RAMPS = 0x9,                        // rp_avoid_ramps
		AVOID_LOW_EMISSION_ZONES = 0xA,           // rp_avoid_low_emission_zones
		ALLOW_SEGMENT_VIOLATIONS = 0xB,           // rp_allow_segment_violations
		COST_OF_SEGMENT_VIOLATIONS = 0xC,         // rp_cost_of_segment_violations
		EXCLUDE_COUNTRIES = 0xD,                  // rp_exclude_countries
		ROUTING_COUNTRIES = 0xE,                  // rp_routing_countries
		ROUTING_RECTANGLE = 0xF,                  // rp_routing_rectangle
		/// <summary>
		/// The hex values continue past 0xF without a break. 0x10 is 16, so ROUTE_LANGUAGE directly
		/// follows ROUTING_RECTANGLE at 15.
		/// </summary>
		ROUTE_LANGUAGE = 0x10,                    // rp_route_language
		START_TIME = 0x11,                        // rp_start_time
		IS_DESTTIME = 0x12,                       // rp_is_desttime
		DYNAMIC_PROFILE = 0x13,                   // rp_dynamic_profile
		ENABLE_DYNAMIC = 0x14,                    // rp_enable_dynamic
		ENABLE_ROADEDITOR = 0x15,                 // rp_enable_roadeditor
		START_TIME_ROADEDITOR = 0x16,             // rp_start_time_roadeditor
		ROADEDITOR_LAYERNAME = 0x17,              // rp_roadeditor_layername
		ROADEDITOR_ATTRIBUTESET = 0x18,           // rp_roadeditor_attributeset
		ROADEDITOR_ADDITIONAL_OPTIONS = 0x19,     // rp_roadeditor_additional_options
		DISTANCE_MEASURE = 0x1A,                  // rp_distance_measure
		COUNTRY_ENCODING = 0x1B,                  // rp_country_encoding
		GENERATE_EXTWAYPOINTS = 0x1C,             // rp_generate_extwaypoints
		EXPERT_OPTIONS = 0x1D,                    // rp_expert_options
		REQUEST_VERSION = 0x1E,                   // rp_request_version
		LOW_EMISSION_ZONE_TYPE = 0x1F,            // rp_low_emission_zone_type
		DYNAMIC_TIME_ON_STATICROUTE = 0x20,       // rp_dynamic_time_on_staticroute
		DYNAMIC_TRAVEL_TIME_STEP_SIZE = 0x21,     // rp_dynamic_travel_time_step_size
		DYNAMIC_TRAVEL_TIME_STEP_COUNT = 0x22,    // rp_dynamic_travel_time_step_count
		SPEED_INFOS = 0x23,                       // rp_speed_infos
		ENABLE_DYNAMIC_WITH_FREE_FLOW_SPEED = 0x24, // rp_enable_dynamic_with_free_flow_speed
		GEODATASOURCE_LAYER = 0x25,               // rp_geodatasource_layer
		/// <summary>
		/// This is the last member, at 0x26 (38). Casting a larger integer to RoutingParameter
		/// still compiles and yields an unnamed value rather than an error.
		/// </summary>
		REMAINING_DRIVING_TIMES = 0x26,            // rp_remaining_driving_times
	};
}
