namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum ManoeuvreType
	{
		FURTHER = 0x0,            // mv_type_further
		KEEP = 0x1,               // mv_type_keep
		TURN = 0x2,               // mv_type_turn
		UTURN = 0x3,              // mv_type_uturn
		ENTER = 0x4,              // mv_type_enter
		EXIT = 0x5,               // mv_type_exit
		ENTER_RA = 0x6,           // mv_type_enter_ra
		STAY_RA = 0x7,            // mv_type_stay_ra
		EXIT_RA = 0x8,            // mv_type_exit_ra
		CHANGE = 0x9,             // mv_type_change
		ENTER_FERRY = 0xA,        // mv_type_enter_ferry
		EXIT_FERRY = 0xB,         // mv_type_exit_ferry
		EXIT_RA_ENTER = 0xC,      // mv_type_exit_ra_enter
		EXIT_RA_ENTER_FERRY = 0xD // mv_type_exit_ra_enter_ferry
	};
}
