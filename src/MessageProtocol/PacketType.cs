/*
 * Numbers the packet kinds carried as a varint in Request's first field. Latency is 0, the value
 * Request's readers assign before that field is parsed.
 */
#pragma warning disable 1591, 0612, 3021
namespace MessageProtocol
{
	public enum PacketType
	{
		latency = 0,
		join = 1,
		chatting = 2,
		individualDonationUpdate = 3,
		login = 4,
		logout = 5,
		kingdomJoin = 6,
		kingdomLeave = 7,
		kingdomMemberPromote = 8,
		kingdomMemberDemote = 9,
		kingdomJoinAccept = 10,
		kingdomJoinReject = 11,
		kingdomMasterDelegation = 12,
		kingdomBanish = 13,
		notice = 14,
		changeNickname = 15,
		newKingdomReplay = 16,
	}
}
#pragma warning restore 1591, 0612, 3021
