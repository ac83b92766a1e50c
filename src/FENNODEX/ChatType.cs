namespace FENNODEX
{
    /// <summary>
    /// What a chat entry is: a line someone wrote, a notice, a battle or card request, a kingdom
    /// event (join, leave, rank change, banish, king change), a nickname change or a replay.
    /// TOTAL marks an entry not yet typed.
    /// </summary>
    public enum ChatType
    {
        kChat,
        kNotice,
        kRequestBattle,
        kDonation,
        kJoin,
        kLeft,
        kPromote,
        kDemote,
        kBanish,
        kDelegation,
        kJoinAccept,
        kJoinReject,
        kChangeNick,
        kKingdomReplay,
        TOTAL,
    }
}
