/*
 * Extends the kingdom member entry with two score labels. OnInitialize and OnSetSimpleInfo each
 * call the base first. The base parts and kingdomUserSimpleData are therefore set before the score
 * labels are looked up and filled.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A member's entry in the player's own kingdom: the member entry with the member's round and
    /// total kingdom battle scores.
    /// </summary>
    public class KingdomUserDetailSimpleInfo : KingdomUserSimpleInfo
    {
        private enum DetailParts
        {
            /// <summary>
            /// Part keys start at 11, which keeps them apart from the base class's part keys 1 to
            /// 4.
            /// </summary>
            kRoundScoreLabel = 11,
            kTotalScoreLabel = 12,
        }

        private UILabel _roundScoreLabel = null;
        private UILabel _totalScoreLabel = null;

        public static new KingdomUserDetailSimpleInfo current
        {
            get { return _current as KingdomUserDetailSimpleInfo; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _roundScoreLabel = GetPart<UILabel>(DetailParts.kRoundScoreLabel);
            _totalScoreLabel = GetPart<UILabel>(DetailParts.kTotalScoreLabel);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            base.OnSetSimpleInfo(data);

            // Each step of the chain may be null. If any step is missing, both labels show "-"
            // instead of a score.
            UserData userData = kingdomUserSimpleData == null ? null : kingdomUserSimpleData.userData;
            KingdomUserData kingdomUserData = userData == null ? null : userData.kingdomUserData;
            _roundScoreLabel.text = kingdomUserData == null ? "-" : kingdomUserData.kingdomBattleRoundScore.ToString();
            _totalScoreLabel.text = kingdomUserData == null ? "-" : kingdomUserData.kingdomBattleTotalScore.ToString();
        }
    }
}
