/*
 * Holds chat entries received from the chat server, one read-only record per message, with
 * subclasses that add data for donation requests, kingdom system notices, kingdom battle replays
 * and PVP battle requests. Every field is set in a constructor or by a small setter, and the
 * public getters expose it. The storage that takes a message calls SetChatTargetData and
 * SetRemovedAction on it. After that, SetRemoveData hands the message's channel, server type and
 * sequence back to that storage so it can delete the entry. IsRemoveData is virtual, and the
 * donation and battle-request subclasses also report removal when their count cap is reached; the
 * donation subclass does so once its end time passes as well.
 */
using System;

namespace FENNODEX {
/// <summary>
/// 채팅 메시지 관련 정보 저장용
/// </summary>
public class ChatMessageData
{
    private ulong                           _userNo                         = 0L;
    public ulong                            userNo                          { get { return _userNo; } }


    private string                          _userID                         = string.Empty;
    public string                           userID                          { get { return _userID; } }


    private string                          _nickName                       = string.Empty;
    public string                           nickName                        { get { return _nickName; } }


    private ulong                           _sequence                       = 0L;
    public ulong                            sequence                        { get { return _sequence; } }


    private string                          _message                        = string.Empty;
    public string                           message                         { get { return _message; } }


    private ChatType                        _chatType                       = ChatType.TOTAL;
    public ChatType                         chatType                        { get { return _chatType; } }


    /// <summary>
    /// Stays null when the server sent no positive timestamp, so callers must check HasValue before
    /// using it.
    /// </summary>
    private DateTime?                       _serverTime                     = null;
    public DateTime?                        serverTime                      { get { return _serverTime; } }


    /// <summary>
    /// Defaults to channel 0 and kStart until SetChatTargetData records where the message was
    /// stored.
    /// </summary>
    private int                             _channel                        = 0;
    public int                              channel                         { get { return _channel; } }


    private bool                            _isRemoveData                   = false;


    private StorageChatMessage.ChatServerType  _chatServerType              = StorageChatMessage.ChatServerType.kStart;


    /// <summary>
    /// Callback set by the owning storage; it receives this message's channel, server type and
    /// sequence so the storage can drop the entry.
    /// </summary>
    private Action<int, StorageChatMessage.ChatServerType, UInt64>  _removedAction = null;



    /// <summary>
    /// 채팅 메시지 데이터 보관용
    /// </summary>
    public ChatMessageData(ulong userNo_, string id_, string nickName_, ulong seq_, string message_, ChatType type_, long timeMillisecond_)
    {
        _userNo                             = userNo_;
        _userID                             = id_;
        _nickName                           = nickName_;
        _sequence                           = seq_;
        _message                            = message_;
        _chatType                           = type_;
        
        // A non-positive millisecond value means there is no server time. For example, 0 leaves
        // _serverTime null and skips the Unix conversion.
        if (timeMillisecond_ > 0)
        {
            _serverTime                     = Util.ConvertUnixTimeToDateTime(timeMillisecond_);
        }
        else
        {
            _serverTime                     = null;
        }

        _isRemoveData                       = false;
    }

    /// <summary>
    /// Sets the flag and then, if a callback is registered, invokes it with the stored channel,
    /// server type and sequence. The callback is invoked for either flag value.
    /// </summary>
    public void SetRemoveData(bool isRemoveData_)
    {
        QUADABEX.Debug.LogWarning("[StorageChatMessage] SetRemoved, isRemoveData= " + isRemoveData_);

        _isRemoveData                       = isRemoveData_;
        
        if (_removedAction != null)
        {
            _removedAction(_channel, _chatServerType, _sequence);
        }
    }

    /// <summary>
    /// Base rule: removal depends only on the flag. Subclasses add their own conditions but check
    /// this result first.
    /// </summary>
    public virtual bool IsRemoveData()
    {
        return _isRemoveData;
    }

    /// <summary>
    /// Must be called before the removal callback is useful, because the callback reports these two
    /// values back to the storage.
    /// </summary>
    public void SetChatTargetData(int channel, StorageChatMessage.ChatServerType chatServerType)
    {
        _channel                            = channel;
        _chatServerType                     = chatServerType;
    }

    public void SetRemovedAction(Action<int, StorageChatMessage.ChatServerType, UInt64> action)
    {
        _removedAction                      = action;
    }
}

/// <summary>
/// 기부 메시지 데이터 보관용
/// </summary>
public class DonationMessageData : ChatMessageData
{
    #region 멤버 변수
    
    private CardData                        _donateCardData                 = null;
    public CardData donateCardData          { get { return _donateCardData; } }


    private int                             _currentCount                   = 0;
    public int currentCount                 { get { return _currentCount; } }


    private int                             _maxCount                       = 0;
    public int maxCount                     { get { return _maxCount; } }


    /// <summary>
    /// The last raw end time passed to SetEndTime. SetEndTime compares against it so it converts
    /// only when the value changes.
    /// </summary>
    private long                            _endTime                        = 0L;

    /// <summary>
    /// Keeps default(DateTime) until SetEndTime receives a value that differs from _endTime, which
    /// starts at 0.
    /// </summary>
    private DateTime                        _endDateTime;
    public DateTime endDateTime             { get { return _endDateTime; } } // 채널 시간기준.


    /// <summary>
    /// True once the current count reaches the cap. A cap of 0 makes it true at once, since 0 &gt;=
    /// 0.
    /// </summary>
    private bool                            isCountMax                      { get { return _currentCount >= _maxCount; } }

    #endregion

    /// <summary>
    /// The current count starts at 0 and is set later through SetCounting.
    /// </summary>
    public DonationMessageData(ulong userNo_, string id_, string nickName_, ulong seq_, string message_, ChatType type_, long timeMillisecond_, int maxCount_, CardData cardData_) : base(userNo_, id_, nickName_, seq_, message_, type_, timeMillisecond_)
    {
        _maxCount                           = maxCount_;
        _donateCardData                     = cardData_;
    }

    /// <summary>
    /// Replaces the count rather than adding to it, and returns whether the cap is now reached.
    /// With maxCount 5, SetCounting(5) returns true and SetCounting(4) returns false.
    /// </summary>
    public bool SetCounting(int value)
    {
        _currentCount                       = value;
        return isCountMax;
    }

    /// <summary>
    /// Calling again with the same raw value does nothing, so repeated updates skip the conversion.
    /// </summary>
    public void SetEndTime(System.Int64 endTime_)
    {
        if (_endTime != endTime_)
        {
            _endTime                        = endTime_;
            _endDateTime                    = Util.ConvertUnixTimeToDateTime(_endTime);
            
        }
    }

    /// <summary>
    /// The instance owns this list; SetDonationProgressList copies entries into it instead of
    /// keeping the caller's list.
    /// </summary>
    private System.Collections.Generic.List<MessageProtocol.DonationProgress> _donationProgressList = new System.Collections.Generic.List<MessageProtocol.DonationProgress>();

    public System.Collections.Generic.List<MessageProtocol.DonationProgress> donationProgressList { get { return _donationProgressList; } }

    /// <summary>
    /// Clear followed by AddRange replaces the contents, so later changes to the argument list do
    /// not affect this message.
    /// </summary>
    public void SetDonationProgressList(System.Collections.Generic.List<MessageProtocol.DonationProgress> donationProgressList_)
    {
        _donationProgressList.Clear();

        _donationProgressList.AddRange(donationProgressList_);
    }

    /// <summary>
    /// Linear scan that returns the quantity of the first entry whose UserNo matches, or 0 when the
    /// user has no entry.
    /// </summary>
    public int GetDonationQuantity(System.UInt64 userNo)
    {
        MessageProtocol.DonationProgress currDonationProgress = null;

        for (int i = 0; i < _donationProgressList.Count; ++i)
        {
            currDonationProgress = _donationProgressList[i];
            if (currDonationProgress.UserNo == userNo)
            {
                return currDonationProgress.Quantity;
            }
        }

        return 0;
    }

    /// <summary>
    /// Removal is due if the flag is set, if lobby server time has passed _endDateTime, or if the
    /// donation count has reached its cap. The checks run in that order and the first true one
    /// returns.
    /// </summary>
    public override bool IsRemoveData()
    {
        if (base.IsRemoveData())
        {
            return true;
        }

        // 로비서버 타임을 기준으로 보이게 되므로 10분 시간제한 처리는 로비채팅에서 한다.
        if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _endDateTime))
        {
            return true;
        }

        if (isCountMax)
        {
            return true;
        }

        return false;
    }
}

/// <summary>
/// 전체채팅에 입장 및 퇴장 메시지 데이터 보관용
/// </summary>
public class KingdomSystemMessageData : ChatMessageData
{
    /// <summary>
    /// Second user involved in the entry or exit notice, kept apart from the message's own user.
    /// </summary>
    private System.UInt64                   _otherUserNo = 0L;
    public System.UInt64 otherUserNo          { get { return _otherUserNo; } }

    private string                          _otherUserNick = string.Empty;
    public string otherUserNick             { get { return _otherUserNick; } }

    /// <summary>
    /// Passes an empty user ID to the base class, so userID is always empty for this type.
    /// </summary>
    public KingdomSystemMessageData(System.UInt64 userNo_, string nickName_, System.UInt64 seq_, string message_, ChatType type_, System.Int64 timeMillisecond_, System.UInt64 otherUserNo_, string otherUserNick_) : base(userNo_, string.Empty, nickName_, seq_, message_, type_, timeMillisecond_)
    {
        _otherUserNo                        = otherUserNo_;
        _otherUserNick                      = otherUserNick_;
    }
}

/// <summary>
/// 왕국전 리플레이 데이터 보관용
/// </summary>
public class KingdomReplayMessageData : ChatMessageData
{
    private RecordData                      _replayRecordData = null;
    public RecordData replayRecordData      { get { return _replayRecordData; } }

    private QUADABEX.TeamColor                    _winTeamColor = QUADABEX.TeamColor.Red;
    public QUADABEX.TeamColor winTeamColor        { get { return _winTeamColor; } }

    /// <summary>
    /// Like the other kingdom types, it stores an empty user ID. The replay record and the winning
    /// team colour are set only here.
    /// </summary>
    public KingdomReplayMessageData(System.UInt64 userNo_, string nickName_, System.UInt64 seq_, string message_, ChatType type_, System.Int64 timeMillisecond_, RecordData recordData_, QUADABEX.TeamColor winTeamColor_) : base(userNo_, string.Empty, nickName_, seq_, message_, type_, timeMillisecond_)
    {
        _replayRecordData = recordData_;
        _winTeamColor = winTeamColor_;
    }
}

/// <summary>
/// PVP 배틀 요청 메세지 데이터
/// </summary>
public class RequestBattleMessageData : ChatMessageData
{
    private QUADABEX.BattleModeType               _battleModeType     = QUADABEX.BattleModeType.NONE;
    public QUADABEX.BattleModeType battleModeType { get { return _battleModeType; } }

    private int                             _currentCount       = 0;
    public int currentCount                 { get { return _currentCount; } }

    private int                             _battleEntryCount   = 0;
    public int battleEntryCount             { get { return _battleEntryCount; } }

    /// <summary>
    /// Reached when the current count is at least the entry count, for example 2 of 2.
    /// </summary>
    private bool                            isCountMax          { get { return _currentCount >= _battleEntryCount; } }

    private string                          _battleToken        = string.Empty;
    public string battleToken               { get { return _battleToken; } }

    /// <summary>
    /// The current count starts at 0 and is updated only by SetCounting.
    /// </summary>
    public RequestBattleMessageData(ulong userNo_, string userId_, string nickName_, ulong seq_, string message_, ChatType type_, long timeMillisecond_, QUADABEX.BattleModeType battleModeType_, int battleEntryCount_, string battleToken_) : base(userNo_, userId_, nickName_, seq_, message_, type_, timeMillisecond_)
    {
        _battleModeType                     = battleModeType_;
        _battleEntryCount                   = battleEntryCount_;
        _battleToken                        = battleToken_;
    }

    /// <summary>
    /// Overwrites the count and returns whether the entry count is now met, which also makes
    /// IsRemoveData true.
    /// </summary>
    public bool SetCounting(int value)
    {
        _currentCount                       = value;
        return isCountMax;
    }

    /// <summary>
    /// Removal is due when the base flag is set or when the battle entry count is filled.
    /// </summary>
    public override bool IsRemoveData()
    {
        if (base.IsRemoveData())
        {
            return true;
        }

        if (isCountMax)
        {
            return true;
        }

        return false;
    }

}

/// <summary>
/// 시간 및 메시지 카운트 관련 시스템 메시지
/// </summary>
public class KingdomSystemMessageMessageData : ChatMessageData
{
    private System.UInt64                   _otherUserNo = 0L;
    public System.UInt64 otherUserNo        { get { return _otherUserNo; } }

    private string                          _otherUserNick = string.Empty;
    public string otherUserNick             { get { return _otherUserNick; } }

    /// <summary>
    /// Same shape as KingdomSystemMessageData: the user ID is empty and the second user's number
    /// and nickname are stored alongside the message.
    /// </summary>
    public KingdomSystemMessageMessageData(System.UInt64 userNo_, string nickName_, System.UInt64 seq_, string message_, ChatType type_, System.Int64 timeMillisecond_, System.UInt64 otherUserNo_, string otherUserNick_) : base(userNo_, string.Empty, nickName_, seq_, message_, type_, timeMillisecond_)
    {
        _otherUserNo                        = otherUserNo_;
        _otherUserNick                      = otherUserNick_;
    }
}
}
