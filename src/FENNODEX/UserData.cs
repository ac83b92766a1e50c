/*
 * Holds a player's profile (number, nickname, ID, level, current and highest ladder tier, ladder
 * points) and links to the player's private, in-game, league and three kingdom records. The links
 * are plain references set by the link setters; only the kingdom ones have methods that clear
 * them. ConvertToData builds the profile from a response, and UpdateData or the setters refresh it
 * later. Whenever the highest tier rises they raise isChangeMaxTier, which stays set until
 * SetChangedMaxTierComplete clears it. HasKingdom and GetUserKingdomNo depend only on whether the
 * kingdom base link is set.
 */
namespace FENNODEX
{
    using UnityEngine;

    public class UserData : QUADABEX.DataPoolingClassBase
    {
        private ulong _userNo = 0;
        public ulong userNo { get { return _userNo; } }

        private string _nickName = string.Empty;
        public string nickName { get { return _nickName; } }
        public void SetNickName(string nickName_) { _nickName = nickName_; }

        private string _userID = string.Empty;
        public string userID { get { return _userID; } }

        private int _level = 0;
        public int level { get { return _level; } }

        /// <summary>
        /// Holds -1 cast to LadderTier when the constructor receives no max tier.
        /// </summary>
        private QUADABEX.LadderTier _maxTier;
        public QUADABEX.LadderTier maxTier { get { return _maxTier; } }

        private QUADABEX.LadderTier _tier;
        public QUADABEX.LadderTier tier { get { return _tier; } }

        private int _ladderPoint = 0;
        public int ladderPoint { get { return _ladderPoint; } }

        /// <summary>
        /// UpdateData or SetTier raises this when the highest tier goes up; only
        /// SetChangedMaxTierComplete lowers it.
        /// </summary>
        private bool _isChangeMaxTier = false;
        public bool isChangeMaxTier { get { return _isChangeMaxTier; } }

        private bool _isOpenLadderMode = false;
        public bool isOpenLadderMode { get { return _isOpenLadderMode; } set { _isOpenLadderMode = value; } }
        public void SetChangedMaxTierComplete() { _isChangeMaxTier = false; }

        private PrivateUserData _privateUserData = null;
        public PrivateUserData privateUserData { get { return _privateUserData; } }

        private InGameUserData _inGameUserData = null;
        public InGameUserData inGameUserData { get { return _inGameUserData; } }

        private LeagueUserData _leagueUserData = null;
        public LeagueUserData leagueUserData { get { return _leagueUserData; } }

        private KingdomBaseData _kingdomBaseData = null;
        public KingdomBaseData kingdomBaseData { get { return _kingdomBaseData; } }

        private KingdomUserData _kingdomUserData = null;
        public KingdomUserData kingdomUserData { get { return _kingdomUserData; } }

        private KingdomPrivateUserData _kingdomPrivateUserData = null;
        public KingdomPrivateUserData kingdomPrivateUserData { get { return _kingdomPrivateUserData; } }

        /// <summary>
        /// maxTier_ defaults to -1, and UpdateData skips such a value because it only copies max
        /// tiers above 0.
        /// </summary>
        public UserData
        (
            ulong userNo_, string nick_, string userID_, int level_, int tier_, int ladderPoint_, int maxTier_ = -1
        )
        {
            _userNo = userNo_;
            _nickName = nick_;
            _userID = userID_;
            _level = level_;
            _tier = (QUADABEX.LadderTier)tier_;
            _maxTier = (QUADABEX.LadderTier)maxTier_;
            _ladderPoint = ladderPoint_;
        }

        /// <summary>
        /// Stores the caller's reference and only reads the parameter, so this object and the
        /// caller share one PrivateUserData instance.
        /// </summary>
        public void SetPrivateUserDataLink(ref PrivateUserData privateUserData_)
        {
            _privateUserData = privateUserData_;
        }

        public void SetInGameUserDataLink(ref InGameUserData inGameUserData_)
        {
            _inGameUserData = inGameUserData_;
        }

        public void SetLeagueUserDataLink(ref LeagueUserData leagueUserData_)
        {
            _leagueUserData = leagueUserData_;
        }

        public void SetKingdomBaseDataLink(ref KingdomBaseData kingdomBaseData_)
        {
            _kingdomBaseData = kingdomBaseData_;
        }

        public void SetKingdomUserDataLink(ref KingdomUserData kingdomUserData_)
        {
            _kingdomUserData = kingdomUserData_;
        }

        public void SetKingdomPrivateUserDataLink(ref KingdomPrivateUserData kingdomPrivateUserData_)
        {
            _kingdomPrivateUserData = kingdomPrivateUserData_;
        }

        /// <summary>
        /// Drops only this reference; the kingdom object itself is untouched, and HasKingdom
        /// returns false afterwards.
        /// </summary>
        public void ClearKingdomBaseDataLink()
        {
            _kingdomBaseData = null;
        }

        public void ClearKingdomUserDataLink()
        {
            _kingdomUserData = null;
        }

        public void ClearKingdomPrivateUserDataLink()
        {
            _kingdomPrivateUserData = null;
        }

        public static UserData ConvertToData(HTTPResponse res)
        {
            if (null == res)
            {
                return null;
            }
            ulong userNo = res.DecodeUInt64("userNo");
            string nick = res.DecodeStr("nick");
            string userID = res.DecodeStr("id");
            int level = res.DecodeInt("level");
            // -1 is kept when the response has no maxTier value, which makes UpdateData leave the
            // stored maximum as it is.
            int maxTier = -1;
            if (false == res.IsEmpty("maxTier"))
            {
                maxTier = res.DecodeInt("maxTier");
            }
            int tier = res.DecodeInt("tier");
            int ladderPoint = res.DecodeInt("ladderPoint");

            UserData returnValue = new UserData(userNo, nick, userID, level, tier, ladderPoint, maxTier);
            return returnValue;
        }

        /// <summary>
        /// Requires the same user number; otherwise it logs and returns unchanged. Nickname and
        /// user ID are not copied. The max tier is copied only when it is above 0, so it can also
        /// go down, but the flag is raised only when it rises. Example: stored max 5 and incoming 7
        /// set the flag and max 7, while incoming 3 sets max 3 without the flag.
        /// </summary>
        public void UpdateData(UserData userData)
        {
            if (userNo != userData.userNo)
            {
                QUADABEX.Debug.LogError("[UserData] UpdateData, userNo is not equal.");
                return;
            }

            if ((int)userData.maxTier > 0)
            {
                if (_maxTier < userData.maxTier)
                {
                    _isChangeMaxTier = true;
                    QUADABEX.Debug.LogWarning("_isChangeMaxTier : " + _isChangeMaxTier);
                }
                _maxTier = userData.maxTier;
            }
            _level = userData.level;
            _tier = userData.tier;
            _ladderPoint = userData.ladderPoint;
        }

        /// <summary>
        /// Accepts only values from 1 to 109 and ignores the rest. When the new tier is above the
        /// stored maximum, the maximum follows it and the flag is raised. Example: tier 12 with max
        /// 10 sets both to 12 and raises the flag, while tier 8 changes only the current tier.
        /// </summary>
        public void SetTier(int tier_)
        {
            if (tier_ <= 0 || tier_ >= 110)
            {
                return;
            }

            _tier = (QUADABEX.LadderTier)tier_;

            if (_maxTier < _tier)
            {
                _isChangeMaxTier = true;
                _maxTier = _tier;

                QUADABEX.Debug.Log("[UserData] SetTier, _maxTier up. tier= " + _maxTier);
            }
        }

        /// <summary>
        /// Negative points are ignored; zero is accepted.
        /// </summary>
        public void SetLadderPoint(int ladderPoint_)
        {
            if (ladderPoint_ < 0)
            {
                return;
            }

            _ladderPoint = ladderPoint_;
        }

        public void SetLevel(int level_)
        {
            _level = level_;
        }

        /// <summary>
        /// Returns 0 when no kingdom base data is linked, so 0 also means no kingdom.
        /// </summary>
        public ulong GetUserKingdomNo()
        {
            if (null == _kingdomBaseData)
            {
                return 0;
            }

            return _kingdomBaseData.kingdomNo;
        }

        public bool HasKingdom()
        {
            return (null != _kingdomBaseData);
        }
    }
}
