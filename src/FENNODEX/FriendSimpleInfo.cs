/*
 * Carries one friend entry from the friend list reply and draws it in a SimpleInfoBase view.
 * FriendSimpleInfoData is a read-only record set once by its constructor. FriendSimpleInfo caches
 * its labels and kingdom mark item in OnInitialize and writes the record into them in
 * OnSetSimpleInfo. The part fields stay null until OnInitialize has run, so OnSetSimpleInfo
 * depends on it running first.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A friend as the friend list reply gives them, with their place in it (orderNo, from 1).
    /// </summary>
    public class FriendSimpleInfoData : DataStructBase
    {
        private int _orderNo = 0;
        private bool _onlineState = false;
        /// <summary>
        /// Kingdom mark table numbers keyed by logo part, handed as they are to
        /// KingdomMarkItem.SetData; the reference passed in is kept, not copied.
        /// </summary>
        private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary = null;
        private ulong _userNo = 0;
        private int _level = 0;
        private string _nickName = string.Empty;
        private ulong _kingdomNo = 0;
        private string _kingdomName = string.Empty;
        private int _ladderPoint = 0;

        public FriendSimpleInfoData(string facebookID_, string picture_, int orderNo_, bool onlineState_, Dictionary<LogoType, int> kingdomMarkTableNoDictionary_, ulong userNo_, int level_, string nickName_, ulong kingdomNo_, string kingdomName_, int ladderPoint_)
        {
            _orderNo = orderNo_;
            _onlineState = onlineState_;
            _kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;
            _userNo = userNo_;
            _level = level_;
            _nickName = nickName_;
            _kingdomNo = kingdomNo_;
            _kingdomName = kingdomName_;
            _ladderPoint = ladderPoint_;
        }

        public int orderNo { get { return _orderNo; } }
        public bool onlineState { get { return _onlineState; } }
        public Dictionary<LogoType, int> kingdomMarkTableNoDictionary { get { return _kingdomMarkTableNoDictionary; } }
        public ulong userNo { get { return _userNo; } }
        public int level { get { return _level; } }
        public string nickName { get { return _nickName; } }
        public ulong kingdomNo { get { return _kingdomNo; } }
        public string kingdomName { get { return _kingdomName; } }
        public int ladderPoint { get { return _ladderPoint; } }
    }

    /// <summary>
    /// A friend's entry: nickname, level, ladder points and their kingdom's mark and name (the
    /// no-kingdom mark and UI string 102 without one).
    /// </summary>
    public class FriendSimpleInfo : SimpleInfoBase
    {
        /// <summary>
        /// Values are part numbers passed to the base GetPart, so they must match the view's part
        /// layout.
        /// </summary>
        private enum Parts
        {
            kNickNameLabel = 1,
            kLevelLabel = 2,
            kLadderPointLabel = 3,
            kKingdomMarkParent = 4,
            kKingdomNameLabel = 5,
        }

        private UILabel _nickNameLabel = null;
        private UILabel _levelLabel = null;
        private UILabel _ladderPointLabel = null;
        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomNameLabel = null;

        protected override void OnInitialize()
        {
            _nickNameLabel = GetPart<UILabel>(Parts.kNickNameLabel);
            _levelLabel = GetPart<UILabel>(Parts.kLevelLabel);
            _ladderPointLabel = GetPart<UILabel>(Parts.kLadderPointLabel);
            // The mark item is looked up from that part downward rather than taken as the part
            // itself.
            _kingdomMarkItem = GetPart<UnityEngine.GameObject>(Parts.kKingdomMarkParent).GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = GetPart<UILabel>(Parts.kKingdomNameLabel);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            FriendSimpleInfoData infoData = data as FriendSimpleInfoData;
            // Data of any other type leaves every label as it was.
            if (infoData == null)
            {
                return;
            }

            _nickNameLabel.text = infoData.nickName;
            // Level and ladder points are shown as plain integer text.
            _levelLabel.text = infoData.level.ToString();
            _ladderPointLabel.text = infoData.ladderPoint.ToString();

            // A kingdom number of 0 means no kingdom; the mark dictionary is read only in this
            // branch.
            if (infoData.kingdomNo > 0)
            {
                _kingdomMarkItem.SetData(infoData.kingdomMarkTableNoDictionary);
                _kingdomNameLabel.text = infoData.kingdomName;
            }
            else
            {
                // Both branches set the mark and the name, so a reused entry never keeps the
                // previous friend's kingdom.
                _kingdomMarkItem.SetNoKingdomMarkObjectActive();
                _kingdomNameLabel.text = TableUIString.GetUIString(102);
            }
        }
    }
}
