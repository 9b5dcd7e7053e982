/*
 * Sorts tolls into twelve kinds numbered 0 to 0xB, each commented with a tt_ name. Some tt_ names
 * split words with underscores where the member names do not, as with SPECIALCHARGEBRIDGE and
 * tt_specialcharge_bridge.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	public enum TollType
	{
		SPECIALCHARGE = 0x0,               // tt_specialcharge
		NATIONALTOLL = 0x1,                // tt_nationaltoll
		CITYTOLL = 0x2,                    // tt_citytoll
		SPECIALCHARGEBRIDGE = 0x3,         // tt_specialcharge_bridge
		SPECIALCHARGETUNNEL = 0x4,         // tt_specialcharge_tunnel
		SPECIALCHARGEFERRY = 0x5,          // tt_specialcharge_ferry
		SPECIALCHARGEINTERNATIONALFERRY = 0x6, // tt_specialcharge_international_ferry
		SPECIALCHARGEMOUNTAINPASS = 0x7,   // tt_specialcharge_mountainpass
		NATIONALNAMEDTOLL = 0x8,           // tt_nationalnamedtoll
		NATIONALSECTIONBASED = 0x9,        // tt_nationalsectionbased
		NATIONALDISTANCEBASED = 0xA,       // tt_nationaldistancebased
		/// <summary>
		/// NONE sits at 0xB (11), not at 0. A default-initialized TollType therefore reads as
		/// SPECIALCHARGE rather than NONE.
		/// </summary>
		NONE = 0xB                         // tt_none
	};
}
