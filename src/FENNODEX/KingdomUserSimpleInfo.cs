/*
 * Shows one kingdom member in a list: a data wrapper around the user's UserData, and the entry
 * that draws it. OnInitialize looks up the four parts by key. OnSetSimpleInfo casts the given data
 * to KingdomUserSimpleInfoData and keeps it for kingdomUserSimpleData. It then fills the nickname
 * and level, followed by the member-type sprite and name taken from the user's kingdom data. The
 * detail subclass reads the kept data after calling this method.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A kingdom member for a member list: the user's pooled data, which may be null when the user
    /// is not in the pool.
    /// </summary>
    public class KingdomUserSimpleInfoData : DataStructBase
    {
        private UserData _userData = null;
        public UserData userData { get { return _userData; } }

        /// <summary>
        /// Returns 0 when there is no user data.
        /// </summary>
        public ulong userNo { get { return _userData == null ? 0 : _userData.userNo; } }

        public KingdomUserSimpleInfoData(UserData userData_)
        {
            _userData = userData_;
        }
    }

    /// <summary>
    /// A member's entry: nickname, level and kingdom rank. An entry without user data is left
    /// blank.
    /// </summary>
    public class KingdomUserSimpleInfo : SimpleInfoBase
    {
        private enum Parts
        {
            kNickNameLabel = 1,
            kLevelLabel = 2,
            kMemberTypeSprite = 3,
            kMemberTypeLabel = 4,
        }

        private UILabel _nickNameLabel = null;
        private UILabel _levelLabel = null;
        private UISprite _memberTypeSprite = null;
        private UILabel _memberTypeLabel = null;

        private KingdomUserSimpleInfoData _kingdomUserSimpleData = null;
        public KingdomUserSimpleInfoData kingdomUserSimpleData { get { return _kingdomUserSimpleData; } }

        public static new KingdomUserSimpleInfo current
        {
            get { return _current as KingdomUserSimpleInfo; }
        }

        protected override void OnInitialize()
        {
            _nickNameLabel = GetPart<UILabel>(Parts.kNickNameLabel);
            _levelLabel = GetPart<UILabel>(Parts.kLevelLabel);
            _memberTypeSprite = GetPart<UISprite>(Parts.kMemberTypeSprite);
            _memberTypeLabel = GetPart<UILabel>(Parts.kMemberTypeLabel);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            // Data of another type casts to null and is kept as null. The entry is then drawn
            // blank instead of throwing.
            _kingdomUserSimpleData = data as KingdomUserSimpleInfoData;
            UserData userData = _kingdomUserSimpleData == null ? null : _kingdomUserSimpleData.userData;
            _nickNameLabel.text = userData == null ? string.Empty : userData.nickName;
            _levelLabel.text = userData == null ? string.Empty : userData.level.ToString();

            KingdomUserData kingdomUserData = userData == null ? null : userData.kingdomUserData;
            // The sprite is shown only when kingdom data exists. The label is cleared before the
            // check, so an entry reused for a member without kingdom data does not keep the
            // previous member's rank name.
            _memberTypeSprite.gameObject.SetActive(kingdomUserData != null);
            _memberTypeLabel.text = string.Empty;
            if (kingdomUserData != null)
            {
                _memberTypeSprite.spriteName = FENNODEXUtil.GetKingdomMemberTypeLogoSpriteName(kingdomUserData.memberType);
                _memberTypeLabel.text = FENNODEXUtil.GetKingdomUserMemberTypeName(kingdomUserData.memberType);
            }
        }
    }
}
