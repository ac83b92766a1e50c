/*
 * Holds a kingdom as a search lists it and shows it as one row of a kingdom list. ConvertToData
 * has KingdomBaseData read the number, name and mark from a response, then reads level, member
 * count and join type itself. The row finds its mark item and three labels by part key in
 * OnInitialize, and OnSetSimpleInfo later writes a data object's mark, name, level and member
 * count into them, so OnInitialize must have run first. The row does not show join type.
 */
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A kingdom as a kingdom search lists it: its number, name and mark, its level, its member
    /// count and how it takes new members.
    /// </summary>
    public class KingdomSimpleInfoData : DataStructBase
    {
        private KingdomBaseData _kingdomBaseData = null;
        private int _kingdomLevel = 0;
        private int _memberCount = 0;
        private KingdomJoinType _joinType = KingdomJoinType.NONE;

        /// <summary>
        /// Reads through _kingdomBaseData, so it needs an object made by ConvertToData, not one
        /// fresh from the constructor.
        /// </summary>
        public ulong kingdomNo { get { return _kingdomBaseData.kingdomNo; } }
        public KingdomBaseData kingdomBaseData { get { return _kingdomBaseData; } }
        public int kingdomLevel { get { return _kingdomLevel; } }
        public int memberCount { get { return _memberCount; } }
        public KingdomJoinType joinType { get { return _joinType; } }

        /// <summary>
        /// Reads "kingdomNo" and the name and mark fields as KingdomBaseData does, "kingdomLevel",
        /// "memberCount" and "joinType".
        /// </summary>
        public static KingdomSimpleInfoData ConvertToData(HTTPResponse res)
        {
            KingdomSimpleInfoData data = new KingdomSimpleInfoData();
            data._kingdomBaseData = KingdomBaseData.ConvertToData(res);
            data._kingdomLevel = res.DecodeInt("kingdomLevel");
            data._memberCount = res.DecodeInt("memberCount");
            // The raw number is cast without a range check, so an unlisted value becomes an
            // unnamed KingdomJoinType.
            data._joinType = (KingdomJoinType)res.DecodeInt("joinType");
            return data;
        }
    }

    /// <summary>
    /// A kingdom's entry in a kingdom list (ListViewerBase's KingdomSimpleInfo): its mark, name,
    /// level and member count.
    /// </summary>
    public class KingdomSimpleInfo : SimpleInfoBase
    {
        private enum Parts
        {
            kKingdomMarkParent = 1,
            kKingdomNameLabel = 2,
            kKingdomLevelLabel = 3,
            kMemberCountLabel = 4,
        }

        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _kingdomLevelLabel = null;
        private UILabel _memberCountLabel = null;

        private KingdomSimpleInfoData _kingdomSimpleInfoData = null;
        public KingdomSimpleInfoData kingdomSimpleInfoData { get { return _kingdomSimpleInfoData; } }

        /// <summary>
        /// Hides the base current; `as` gives null when the current entry is another kind of row.
        /// </summary>
        public static new KingdomSimpleInfo current
        {
            get { return _current as KingdomSimpleInfo; }
        }

        protected override void OnInitialize()
        {
            // The mark item is a component found below the part's GameObject, not the part itself.
            _kingdomMarkItem = GetPart<GameObject>(Parts.kKingdomMarkParent).GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = GetPart<UILabel>(Parts.kKingdomNameLabel);
            _kingdomLevelLabel = GetPart<UILabel>(Parts.kKingdomLevelLabel);
            _memberCountLabel = GetPart<UILabel>(Parts.kMemberCountLabel);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            // Kept so kingdomSimpleInfoData returns the data the row is showing.
            _kingdomSimpleInfoData = data as KingdomSimpleInfoData;

            _kingdomMarkItem.SetData(_kingdomSimpleInfoData.kingdomBaseData.kingdomMarkTableNoDictionary);
            _kingdomNameLabel.text = _kingdomSimpleInfoData.kingdomBaseData.kingdomName;
            // Plain ToString, so a level of 7 shows as "7".
            _kingdomLevelLabel.text = _kingdomSimpleInfoData.kingdomLevel.ToString();
            _memberCountLabel.text = _kingdomSimpleInfoData.memberCount.ToString();
        }
    }
}
