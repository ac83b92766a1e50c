/*
 * Keeps per-battle data in a singleton: play mode, battle mode, room number, a random seed derived
 * from the room, the players split into allies and enemies, emoticon choices, AI data and a
 * counter for clone sequence numbers. SetTeamDirectionData has to run before SetRoomData, because
 * SetRoomData sorts players into the ally and enemy lists by comparing against the stored ally
 * direction. SetRoomData resets the room state, registers non-observer players, derives the seed
 * and preloads every unit resource those players' decks refer to. Lookups by user number then read
 * from the shared dictionary, and some of them index it directly, so an unknown key throws.
 */
using System.Collections.Generic;
using Protocol;
using QUADABEX;

using ResourceLoader = QUADABEX.ResourceLoader;

namespace FENNODEX {
/// <summary>
/// 임시적으로 배틀씬까지만 들고 있는
/// 배틀 정보 데이터 클래스.
/// </summary>
public class StorageBattle : GSingleton<StorageBattle>
{
    #region 멤버 변수

    private PlayMode                        _playMode;   // 게임 시작 되면 초기화
    public PlayMode playMode { get { return _playMode; } }


    private QUADABEX.BattleModeType               _battleMode;
    public QUADABEX.BattleModeType battleMode { get { return _battleMode; } }


    /// <summary>
    /// Set only by SetRoomData from its roomNo argument.
    /// </summary>
    private ulong _roomNo                   = 0; // 왕국전의 경우 AppMain.kingdomRoomNo 참조

    public ulong roomNo { get { return _roomNo; } }


    /// <summary>
    /// Room number plus the sum of all non-observer user numbers, computed in SetRoomData.
    /// </summary>
    private ulong                           _roomSeedID             = 0L;
    public ulong roomSeedID                 { get { return _roomSeedID; } }


    private ulong                           _myUserNo               = 0L;
    public ulong myUserNo                   { get { return _myUserNo; } }


    private QUADABEX.LadderTier                    _ladderTier;
    public QUADABEX.LadderTier ladderTier            { get { return _ladderTier; } }


    /// <summary>
    /// Holds only players, never observers, keyed by user number. Dictionary.Add means a repeated
    /// user number in one room throws.
    /// </summary>
    private Dictionary<ulong, UserData>     _usersDataList          = new Dictionary<ulong, UserData>(); // NOTE : key:: userGlobalNo(Server)
    

    /// <summary>
    /// Filled by SetUserList and, if still empty, refilled lazily by GetAlliesUserList. Entries
    /// come from _usersDataList.
    /// </summary>
    private List<UserData>                  _alliesUserData         = new List<UserData>();
    

    private List<UserData>                  _enemiesUserData        = new List<UserData>();
    

    private TeamDirection                   _alliesTeamDirection    = TeamDirection.NONE_TD;
    public TeamDirection alliesTeamDirection { get { return _alliesTeamDirection; } }


    private TeamDirection                   _enemiesTeamDirection   = TeamDirection.NONE_TD;
    public TeamDirection enemiesTeamDirection { get { return _enemiesTeamDirection; } }


    /// <summary>
    /// Only this client's own choice is written here, by SetMyEmoticonTableNo; other users read 0
    /// until set.
    /// </summary>
    private Dictionary<ulong, int>          _userUsingEmoticonTableNoDictionary = new Dictionary<ulong, int>();


    private bool                            _isEndDirection         = false;

    public bool isEndDirection { get { return _isEndDirection; } set { _isEndDirection = value; } }


    /// <summary>
    /// Counts observers in the last SetRoomData call; they are excluded from the player dictionary.
    /// </summary>
    private int                             _watchingUserCount      = 0;


    private int                             _aiTableNo              = 0;

    public int aiTableNo                    { get { return _aiTableNo; } }


    private string                          _aiBattleToken          = string.Empty;

    public string aiBattleToken             { get { return _aiBattleToken; } }


    /// <summary>
    /// Counter appended to clone sequence numbers. It is reset to 0 per room and can be overwritten
    /// by SetCloneSeqNo.
    /// </summary>
    private int                             _cloneNo                = 0;

    public int cloneNo                      { get { return _cloneNo; } }


    #endregion

    #region 메서드 (public)

    public void SetPlayMode(PlayMode playMode_)
    {
        _playMode                           = playMode_;

        QUADABEX.Debug.Log("[StorageBattle] SetPlayMode, Mode= " + _playMode);
    }

    public void SetBattleModeType(QUADABEX.BattleModeType battleModeType_)
    {
        _battleMode                         = battleModeType_;

        QUADABEX.Debug.Log("[StorageBattle] SetBattleModeType, Mode= " + _battleMode);
    }

    /// <summary>
    /// Needs SetTeamDirectionData to have run first; otherwise SetUserList logs an error and the
    /// ally and enemy lists stay empty until the lazy getters fill them.
    /// </summary>
    public void SetRoomData(ulong myUserNo, ulong roomNo, List<UserData> users, LadderTier ladderTier)
    {
        _isEndDirection                     = false;
        // The seed starts from the room number and each player's number is added below. Example:
        // room 100 with players 5 and 7 gives 112. ulong addition wraps silently when unchecked.
        ulong resultSeed                    = roomNo;
        _myUserNo                           = myUserNo;
        _roomNo                             = roomNo;

        _usersDataList.Clear();
        _alliesUserData.Clear();
        _enemiesUserData.Clear();
        _userUsingEmoticonTableNoDictionary.Clear();
        _watchingUserCount                  = 0;
        _cloneNo                            = 0;

        _ladderTier                         = ladderTier;

        // Observers only raise _watchingUserCount and are left out of both the dictionary and the
        // seed.
        for (int i = 0; i < users.Count; ++i)
        {
            if (UserType.OBSERVER != users[i].inGameUserData.userType)
            {
                _usersDataList.Add(users[i].userNo, users[i]);
                resultSeed                  += users[i].userNo;
            }
            else
            {
                ++_watchingUserCount;
            }
        }
        // Runs after the dictionary is built because it sorts its entries into the ally and enemy
        // lists.
        SetUserList();

        _roomSeedID                         = resultSeed;  // RandomSeed = sum( PlayerNo. in room)

        QUADABEX.Debug.Log("[StorageBattle] SetRoomData, RoomSeedID : " + _roomSeedID + " / RoomNo : " + roomNo);


        #region Preload Resource

        // BattleScene.Preload 함수를 사용 하지 못 하는 이유.
        // XmlManager, ResourceManger는 GameRoot에 있는데, 그 부분에 영향을 주는건 위험하다 판단함.

        System.Collections.IDictionaryEnumerator dictionaryEnumerator = _usersDataList.GetEnumerator();

        // Preloads the resource of each unit linked from every card in every player's deck, so
        // units are loaded before the battle scene uses them.
        while (dictionaryEnumerator.MoveNext())
        {
            List<CardData> cardDataList         = ((UserData)dictionaryEnumerator.Value).inGameUserData.inGameDeckData.cardListInDeck;

            for (int cardIndex = 0; cardIndex < cardDataList.Count; ++cardIndex)
            {
                // resourceName 얻기
                TableCardData tableCardData     = TableCard.GetData(cardDataList[cardIndex].tableNo);

                // A card can link several units, and each linked unit's resource is loaded under
                // the ingameunit/ path.
                for (int tableCardIndex = 0; tableCardIndex < tableCardData.unitLinkList.Count; ++tableCardIndex)
                {
                    // object 얻기
                    TableUnitData tableUnitData = TableUnit.GetData(tableCardData.unitLinkList[tableCardIndex]);

                    // preload
                    ResourceLoader.LoadResource<UnityEngine.Object>("ingameunit/" + tableUnitData.resourceName, true);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// MonoSingleton<ObjectManager>.instance.isMyTeamFlip 좌우 반전 하기 떄문에 아군, 적군 리스트로 보관한다.
    /// </summary>
    private void SetUserList()
    {
        // Without an ally direction nothing can be sorted, so the method logs and returns early.
        if (_alliesTeamDirection == TeamDirection.NONE_TD)
        {
            QUADABEX.Debug.LogError("[StorageBattle] SetUserList, _alliesTeamDirection is TeamDirection.NONE_TD");
            return;
        }

        if (_usersDataList == null)
        {
            QUADABEX.Debug.LogError("[StorageBattle] SetUserList, _usersDataList is null.");
            return;
        }

        System.Collections.IDictionaryEnumerator dictionaryEnumerator   = _usersDataList.GetEnumerator();

        while (dictionaryEnumerator.MoveNext())
        {
            UserData currUserData = (UserData) dictionaryEnumerator.Value;

            // Any player whose direction differs from the ally direction becomes an enemy,
            // including players with NONE_TD.
            if (_alliesTeamDirection == currUserData.inGameUserData.teamDirection)
            {
                _alliesUserData.Add(currUserData);
                continue;
            }

            _enemiesUserData.Add(currUserData);
        }
    }

    /// <summary>
    /// 서버에게서 받아온 아군 플레이어 리스트를 반환합니다.
    /// UI 표기시 참조, 새로 생성하지는 않는다.
    /// </summary>
    public List<UserData> GetAlliesUserList()
    {
        // Returns null rather than an empty list when the direction is unset, so callers must
        // handle null.
        if (_alliesTeamDirection == TeamDirection.NONE_TD)
        {
            QUADABEX.Debug.Log("[StorageBattle] SetUserList, _alliesTeamDirection is TeamDirection.NONE_TD");
            return null;
        }

        // Lazy fill for when SetUserList ran before the team direction was known; the returned
        // list is the stored instance, not a copy.
        if (_alliesUserData.Count <= 0)
        {
            System.Collections.IDictionaryEnumerator dictionaryEnumerator = _usersDataList.GetEnumerator();

            while (dictionaryEnumerator.MoveNext())
            {
                UserData currUserData = (UserData)dictionaryEnumerator.Value;

                if (_alliesTeamDirection == currUserData.inGameUserData.teamDirection)
                {
                    _alliesUserData.Add(currUserData);
                }
            }
        }

        return _alliesUserData;
    }

    /// <summary>
    /// 서버에게서 받아온 적군 플레이어 리스트를 반환합니다.
    /// UI 표기시 참조, 새로 생성하지는 않는다.
    /// </summary>
    public List<UserData> GetEnemiesList()
    {
        if (_alliesTeamDirection == TeamDirection.NONE_TD)
        {
            QUADABEX.Debug.LogError("[StorageBattle] SetUserList, _alliesTeamDirection is TeamDirection.NONE_TD");
            return null;
        }

        // Same lazy fill as the ally list, using the inverse direction test.
        if (_enemiesUserData.Count <= 0)
        {
            System.Collections.IDictionaryEnumerator dictionaryEnumerator = _usersDataList.GetEnumerator();

            while (dictionaryEnumerator.MoveNext())
            {
                UserData currUserData = (UserData)dictionaryEnumerator.Value;

                if (_alliesTeamDirection != currUserData.inGameUserData.teamDirection)
                {
                    _enemiesUserData.Add(currUserData);
                }
            }
        }

        return _enemiesUserData;
    }
    
    /// <summary>
    /// Builds a new list of the player keys, which excludes observers.
    /// </summary>
    public List<ulong> GetUserNoList()
    {
        List<ulong> userNoList                  = new List<ulong>();

        System.Collections.IDictionaryEnumerator dictionaryEnumerator   = _usersDataList.GetEnumerator();

        while (dictionaryEnumerator.MoveNext())
        {
            userNoList.Add((ulong)dictionaryEnumerator.Key);
        }
        
        return userNoList;
    }

    /// <summary>
    /// userNo를 입력 해서 UserData를 얻어온다.
    /// SetRoomData 되고 나서 호출..
    /// userNo 서버에서 가져온 값(세션 arg2_)
    /// </summary>
    /// <param name="userNo"></param>
    /// <returns></returns>
    public UserData GetUserData(ulong userNo)
    {
        // Logs and returns null for unknown users instead of throwing, unlike GetMyUserData and
        // GetDeckData.
        if (_usersDataList.ContainsKey((userNo)) == false)
        {
            QUADABEX.Debug.LogErrorOnLocal("[StoragBattle] GetUserData, userData not contain. userNo= " + userNo, null);
            return null;
        }

        return _usersDataList[userNo];
    }
    
    /// <summary>
    /// Indexes directly, so it throws KeyNotFoundException if SetRoomData did not include this
    /// client's user number as a player.
    /// </summary>
    public UserData GetMyUserData()
    {
        return _usersDataList[_myUserNo];
    }

    /// <summary>
    /// 인자로 받은 user에 대한 정보가 _alliesUserData가 가진 정보와 일치 하는 지 여부를 반환합니다.
    /// </summary>
    public bool IsAlly(ulong userNo)
    {
        // Checks only the cached ally list, so it returns false for everyone while that list is
        // empty.
        for (int i = 0; i < _alliesUserData.Count; ++i)
        {
            if (_alliesUserData[i].userNo == userNo)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// TS_LOGIN_GAMESERVER() Result로 받은 값을 저장하여 활용 해야 하는데,
    /// Storage - Manager, Facade 등이 엉켜버려서 일부 해소 하기 위해 StorageBattle에서 저장.
    /// 실제 활용 부분은 어쩔 수 없이 ObjectManager에 넘겨주어서 활용해주고. -_-;;
    /// </summary>
    /// <param name="teamDirection"></param>
    public void SetTeamDirectionData(TeamDirection teamDirection)
    {
        QUADABEX.Debug.LogWarning("[StorageBattle] SetTeamDirectionData, alliesTeamDirection= " + teamDirection);

        _alliesTeamDirection                = teamDirection;
        // Enemies face the opposite way: TEAM_LEFT gives TEAM_RIGHT, and any other value,
        // including NONE_TD, gives TEAM_LEFT.
        _enemiesTeamDirection               = teamDirection == TeamDirection.TEAM_LEFT ? TeamDirection.TEAM_RIGHT : TeamDirection.TEAM_LEFT;
    }
    
    public CardData GetCardData(ulong userNo, ulong cardNo)
    {
        // Unknown users are logged and give null; an unknown card is left to the deck's GetCard.
        if (_usersDataList.ContainsKey(userNo) == false)
        {
            // NOTE : 잘못된 유저정보를 참조하려했다.
            QUADABEX.Debug.LogErrorWithAdditionalData("[StorageBattle] GetCardData, Can't find userData in _userDataList. userNo= ", userNo);
            return null;
        }

        return _usersDataList[userNo].inGameUserData.inGameDeckData.GetCard(cardNo);
    }

    /// <summary>
    /// No key check, so an unknown user number throws.
    /// </summary>
    public InGameDeckData GetDeckData(ulong userNo)
    {
        return _usersDataList[userNo].inGameUserData.inGameDeckData;
    }

    public void SetMyEmoticonTableNo(int emoticonTableNo)
    {
        // Inserts the key or overwrites it, so repeated calls keep only the latest choice.
        if (_userUsingEmoticonTableNoDictionary.ContainsKey(_myUserNo) == false)
        {
            _userUsingEmoticonTableNoDictionary.Add(_myUserNo, emoticonTableNo);
        }
        else
        {
            _userUsingEmoticonTableNoDictionary[_myUserNo] = emoticonTableNo;
        }
    }

    /// <summary>
    /// UserNo에 해당하는 EmoticonTableNo를 반환.
    /// 아직 설정된 이모티콘이 없다면 Default Emoticon을 의미하는 0을 반환한다.
    /// </summary>
    public int GetUserEmoticonTableNo(ulong userNo)
    {
        if (_userUsingEmoticonTableNoDictionary.ContainsKey(userNo) == false)
        {
            return 0;
        }

        return _userUsingEmoticonTableNoDictionary[userNo];
    }
    #endregion

    #region AI

    /// <summary>
    /// Stores the AI table number and token for later reads through the getters.
    /// </summary>
    public void SetAIData(int aiTableNo_, string aiBattleToken_)
    {
        _aiTableNo                          = aiTableNo_;

        _aiBattleToken                      = aiBattleToken_;

        QUADABEX.Debug.Log("[StorageBattle] SetAIData, AI TableNo= " + _aiTableNo + ", Token= " + _aiBattleToken);
    }
    
    /// <summary>
    /// Builds a number as the digit 1, then the unit sequence padded to 8 digits, then the clone
    /// counter padded to 8 digits. Example: sequence 42 with counter 3 gives 10000004200000003, and
    /// the counter becomes 4.
    /// </summary>
    public System.UInt64 GetCloneSeqNo(System.UInt64 unitSequenceNo, System.UInt64 userNo, System.Int32 unitTableNo, System.Int64 playTimeTicks)
    {
        string digit1                       = "1";
        // The 00000000 format pads to at least 8 digits but does not truncate, so longer sequence
        // numbers make a longer string.
        string temp1                        = unitSequenceNo.ToString("00000000");
        string temp2                        = (_cloneNo++).ToString("00000000");
        string CloneSeqNoString             = digit1 + temp1 + temp2;    // 맨 앞에 1은 복제체 표시 정보

        // NOTE : 디버깅
        if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
        {
            string debuggingText                = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tGetCloneSeq-" + CloneSeqNoString + "\tuserNo : ", userNo.ToString(), "\tunitTableNo : " + unitTableNo);
            QUADABEX.Debug.LogSave(debuggingText);
        }

        // Parses the concatenated digits back into a UInt64; Convert throws OverflowException if
        // the string exceeds the UInt64 range.
        return System.Convert.ToUInt64(CloneSeqNoString);
    }

    /// <summary>
    /// Overwrites the counter so the next clone number continues from the given value.
    /// </summary>
    public void SetCloneSeqNo(System.Int32 cloneNo_)
    {
        _cloneNo                            = cloneNo_;
    }
    #endregion
}
}
