/*
 * Fills the league page of a profile popup. Initialize looks up the labels, textures, trophies and
 * kingdom widgets once by integer child ids from TREE.GetChildList, using the two enums below for
 * the ids. RefreshUI then writes the current _profileData into them: overall ladder stats, the
 * best and previous league with a placeholder when no tier was reached, and kingdom stats that
 * fall back to zeros and a table string when the user has no kingdom. ProfileBase.OpenProfile
 * calls Initialize before the first RefreshUI.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class ProfileLeagueUI : ProfileBase
    {
        /// <summary>
        /// These ids are resolved in the kingdom stats parent's own child map, not in the page's
        /// top-level map.
        /// </summary>
        private enum ProfileKingdomLeagueParts
        {
            kBestRoundScore = 1,
            kTotalWinningCount = 2,
            kPrivateCurrentRoundScore = 3,
            kPrivateTotalDonationCount = 4,
            kBestSeasonScore = 5,
            kWinningCount = 6,
            kPrivateBestRoundScore = 7,
            kKingdomDonationCount = 8,
        }

        /// <summary>
        /// Ids resolved in the page's top-level child map; kNormalPlayStatParent and
        /// kKingdomPlayStatParent are parents whose own children are looked up through a second
        /// map.
        /// </summary>
        private enum ProfileLeagueParts
        {
            kNormalPlayStatParent = 30,
            kBestLeagueTexture = 31,
            kBestLeagueLabel = 32,
            kBestLeagueTrophy = 33,
            kLastLeagueSeasonLabel = 34,
            kLastLeagueTexture = 35,
            kLastLeagueLabel = 36,
            kLastLeagueTrophy = 37,
            kKingdomPlayStatParent = 40,
            kKingdomMemberIcon = 41,
            kKingdomMarkItemParent = 42,
            kKingdomName = 43,
            kKingdomMemberGrade = 44,
            kKingdomLevel = 45,
        }

        /// <summary>
        /// Ladder stat labels; their ids come from ProfilePopup.PlayStatParts under the normal
        /// stats parent.
        /// </summary>
        private UILabel   _statsLadderWinsLabel;
        private UILabel   _statsLadderLosesLabel;
        private UILabel   _coldGameWinsCount;
        private UILabel   _favoriteCard;
        private UILabel   _winningPercentage;

        private UITexture         _bestLeagueIconTexture;
        private UILabel           _bestLeagueNameLabel;
        private TrophyUIComponent _bestLeagueTrophyUIComponent;

        private UILabel           _lastLeagueSeasonLabel;
        private UITexture         _lastLeagueIconTexture;
        private UILabel           _lastLeagueNameLabel;
        private TrophyUIComponent _lastLeagueTrophyUIComponent;

        /// <summary>
        /// Kingdom stat labels, filled from the profile only when the user belongs to a kingdom and
        /// set to "0" otherwise.
        /// </summary>
        private UILabel _kingdomBestRoundScore;
        private UILabel _kingdomTotalWinningCount;
        private UILabel _kingdomPrivateCurrentRoundScore;
        private UILabel _kingdomPrivateDonationCount;

        private UILabel _kingdomBestSeasonScore;
        private UILabel _kingdomPrivateRoundWins;
        private UILabel _kingdomPrivateRoundBestScore;
        private UILabel _kingdomTotalDonationCount;

        /// <summary>
        /// Kingdom header widgets; the member-grade and level labels are hidden when the user has
        /// no kingdom.
        /// </summary>
        private UISprite         _kingdomMemberIconSprite;
        private KingdomMarkItem  _kingdomMarkItem;
        private UILabel          _kingdomNameLabel;
        private UILabel          _kingdomMemberGradeLabel;
        private UILabel          _kingdomLevelLabel;

        public override void Initialize()
        {
            // Each lookup below indexes this dictionary directly, so a missing child id throws
            // KeyNotFoundException rather than leaving a field null.
            Dictionary<int, GameObject> childMap = TREE.GetChildList<GameObject>(gameObject);

            GameObject     normalPlayStatParent = childMap[(int)ProfileLeagueParts.kNormalPlayStatParent];
            // A second map is needed because the stat labels are keyed by ids local to their
            // parent.
            Dictionary<int, GameObject> normalPlayStatMap = TREE.GetChildList<GameObject>(normalPlayStatParent);

            _statsLadderWinsLabel     = normalPlayStatMap[(int)ProfilePopup.PlayStatParts.kWins].GetComponent<UILabel>();
            _statsLadderLosesLabel    = normalPlayStatMap[(int)ProfilePopup.PlayStatParts.kLoses].GetComponent<UILabel>();
            _coldGameWinsCount        = normalPlayStatMap[(int)ProfilePopup.PlayStatParts.kColdGame].GetComponent<UILabel>();
            _favoriteCard             = normalPlayStatMap[(int)ProfilePopup.PlayStatParts.kFavoriteCards].GetComponent<UILabel>();
            _winningPercentage        = normalPlayStatMap[(int)ProfilePopup.PlayStatParts.kWinPercentage].GetComponent<UILabel>();

            _bestLeagueIconTexture       = childMap[(int)ProfileLeagueParts.kBestLeagueTexture].GetComponent<UITexture>();
            _bestLeagueNameLabel         = childMap[(int)ProfileLeagueParts.kBestLeagueLabel].GetComponent<UILabel>();
            _bestLeagueTrophyUIComponent = childMap[(int)ProfileLeagueParts.kBestLeagueTrophy].GetComponent<TrophyUIComponent>();
            // Each trophy component is initialized here, once, before RefreshUI calls SetData on
            // it.
            _bestLeagueTrophyUIComponent.Initialize();

            _lastLeagueSeasonLabel       = childMap[(int)ProfileLeagueParts.kLastLeagueSeasonLabel].GetComponent<UILabel>();
            _lastLeagueIconTexture       = childMap[(int)ProfileLeagueParts.kLastLeagueTexture].GetComponent<UITexture>();
            _lastLeagueNameLabel         = childMap[(int)ProfileLeagueParts.kLastLeagueLabel].GetComponent<UILabel>();
            _lastLeagueTrophyUIComponent = childMap[(int)ProfileLeagueParts.kLastLeagueTrophy].GetComponent<TrophyUIComponent>();
            _lastLeagueTrophyUIComponent.Initialize();

            GameObject     kingdomPlayStatParent = childMap[(int)ProfileLeagueParts.kKingdomPlayStatParent];
            Dictionary<int, GameObject> kingdomPlayStatMap = TREE.GetChildList<GameObject>(kingdomPlayStatParent);

            _kingdomBestRoundScore          = kingdomPlayStatMap[(int)ProfileKingdomLeagueParts.kBestRoundScore].GetComponent<UILabel>();
            _kingdomTotalWinningCount       = kingdomPlayStatMap[(int)ProfileKingdomLeagueParts.kTotalWinningCount].GetComponent<UILabel>();
            _kingdomPrivateCurrentRoundScore= kingdomPlayStatMap[(int)ProfileKingdomLeagueParts.kPrivateCurrentRoundScore].GetComponent<UILabel>();
            _kingdomPrivateDonationCount    = kingdomPlayStatMap[(int)ProfileKingdomLeagueParts.kPrivateTotalDonationCount].GetComponent<UILabel>();

            _kingdomBestSeasonScore         = kingdomPlayStatMap[(int)ProfileKingdomLeagueParts.kBestSeasonScore].GetComponent<UILabel>();
            _kingdomPrivateRoundWins        = kingdomPlayStatMap[(int)ProfileKingdomLeagueParts.kWinningCount].GetComponent<UILabel>();
            _kingdomPrivateRoundBestScore   = kingdomPlayStatMap[(int)ProfileKingdomLeagueParts.kPrivateBestRoundScore].GetComponent<UILabel>();
            _kingdomTotalDonationCount      = kingdomPlayStatMap[(int)ProfileKingdomLeagueParts.kKingdomDonationCount].GetComponent<UILabel>();

            _kingdomMemberIconSprite = childMap[(int)ProfileLeagueParts.kKingdomMemberIcon].GetComponent<UISprite>();
            // Searched with GetComponentInChildren, so the KingdomMarkItem may sit on the parent
            // itself or on any descendant of it.
            _kingdomMarkItem         = childMap[(int)ProfileLeagueParts.kKingdomMarkItemParent].GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel        = childMap[(int)ProfileLeagueParts.kKingdomName].GetComponent<UILabel>();
            _kingdomMemberGradeLabel = childMap[(int)ProfileLeagueParts.kKingdomMemberGrade].GetComponent<UILabel>();
            _kingdomLevelLabel       = childMap[(int)ProfileLeagueParts.kKingdomLevel].GetComponent<UILabel>();

            // ProfileBase.OpenProfile also sets this after Initialize returns; setting it here
            // keeps the flag true when Initialize is called outside OpenProfile.
            _isInitialize = true;
        }

        /// <summary>
        /// Assumes Initialize has run and _profileData is not null; every widget is rewritten on
        /// each call, so switching profiles leaves no values from the previous one.
        /// </summary>
        public override void RefreshUI()
        {
            //総合戦績
            _statsLadderWinsLabel.text       = _profileData.leagueWinCount.ToString();
            _statsLadderLosesLabel.text      = _profileData.leagueLoseCount.ToString();
            _coldGameWinsCount.text          = _profileData.leagueCastleWinCount.ToString();

            //勝率
            _winningPercentage.text = _profileData.leagueWinningRate.ToString("0") + "%";

            // A null lookup result shows "-" instead of a card name.
            TableCardData favoriteCardData = TableCard.GetData(_profileData.favotiteCardTableNo);
            _favoriteCard.text               = favoriteCardData != null ? favoriteCardData.name : "-";

            //最高到達リーグ
            string iconPath = string.Empty;
            // Tiers below kBronze1 count as no record, relying on the enum's numeric order;
            // hasRecord also goes to the icon path lookup alongside the user tier.
            bool hasRecord = (_profileData.ladderLeagueData.maxLeagueTier >= LeagueTier.kBronze1);
            iconPath = FENNODEXUtil.GetLeagueIconTexturePath(_profileData.userTier, _profileData.ladderLeagueData.maxLeagueTier, hasRecord);
            _bestLeagueIconTexture.mainTexture = ResourceLoader.LoadResource<Texture>(iconPath, true);
            // Without a record the name shows "-" and the trophy gets score 0 instead of
            // maxSeasonScore.
            if (hasRecord) {
                _bestLeagueNameLabel.text = FENNODEXUtil.GetTierName(_profileData.ladderLeagueData.maxLeagueTier);
                _bestLeagueTrophyUIComponent.SetData(_profileData.ladderLeagueData.maxSeasonScore, string.Empty);
            } else {
                _bestLeagueNameLabel.text = "-";
                _bestLeagueTrophyUIComponent.SetData(0, string.Empty);
            }

            //前期リーグ
            hasRecord = (_profileData.ladderLeagueData.prevLeagueTier >= LeagueTier.kBronze1);
            // Same check for the previous season, reusing hasRecord; a prevLeagueTier below
            // kBronze1 leaves the season label empty and the name "-".
            iconPath = FENNODEXUtil.GetLeagueIconTexturePath(_profileData.userTier, _profileData.ladderLeagueData.prevLeagueTier, hasRecord);
            _lastLeagueIconTexture.mainTexture = ResourceLoader.LoadResource<Texture>(iconPath, true);
            if (hasRecord) {
                // The season label is a UI table string followed by a space and prevLeagueNo, so
                // season number 12 is appended as " 12".
                _lastLeagueSeasonLabel.text = TableUIString.GetUIString(1091) + " " + _profileData.ladderLeagueData.prevLeagueNo;
                _lastLeagueNameLabel.text = FENNODEXUtil.GetTierName(_profileData.ladderLeagueData.prevLeagueTier);
                _lastLeagueTrophyUIComponent.SetData(_profileData.ladderLeagueData.prevSeasonScore, string.Empty);
            } else {
                _lastLeagueSeasonLabel.text = string.Empty;
                _lastLeagueNameLabel.text = "-";
                _lastLeagueTrophyUIComponent.SetData(0, string.Empty);
            }


            // A kingdom number of 0 means the user has no kingdom.
            bool isBelongKingdom = (_profileData.userKingdomNo != 0ul);

            // The member icon is set from the member type whether or not the user is in a kingdom.
            _kingdomMemberIconSprite.spriteName = FENNODEXUtil.GetKingdomMemberTypeLogoSpriteName(_profileData.userKingdomMemberType);
            if (isBelongKingdom)
            {
                // The mark is built from the profile's dictionary of mark table numbers.
                _kingdomMarkItem.SetData(_profileData.kingdomMarkTableNoDictionary);
                _kingdomNameLabel.text = _profileData.userKingdomName;

                _kingdomBestRoundScore.text = _profileData.kingdomMaxRoundScore.ToString();
                _kingdomTotalWinningCount.text = _profileData.kingdomTotalWinCount.ToString();
                _kingdomPrivateCurrentRoundScore.text = _profileData.kingdomMemberRoundScore.ToString();
                _kingdomPrivateDonationCount.text = _profileData.indivisualDonationQuantity.ToString();

                _kingdomBestSeasonScore.text = _profileData.kingdomMaxSeasonScore.ToString();
                _kingdomPrivateRoundWins.text = _profileData.kingdomMemberWinCount.ToString();
                _kingdomPrivateRoundBestScore.text = _profileData.kingdomMemberMaxRoundScore.ToString();
                _kingdomTotalDonationCount.text = _profileData.kingdomDonationQuantity.ToString();
            }
            else
            {
                // With no kingdom the mark shows its no-kingdom object, the name takes a UI table
                // string and all eight stats read "0".
                _kingdomMarkItem.SetNoKingdomMarkObjectActive();
                _kingdomNameLabel.text = TableUIString.GetUIString(102);
                _kingdomBestRoundScore.text = "0";
                _kingdomTotalWinningCount.text = "0";
                _kingdomPrivateCurrentRoundScore.text = "0";
                _kingdomPrivateDonationCount.text = "0";

                _kingdomBestSeasonScore.text = "0";
                _kingdomPrivateRoundWins.text = "0";
                _kingdomPrivateRoundBestScore.text = "0";
                _kingdomTotalDonationCount.text = "0";
            }

            //キングダム戦績
            _kingdomMemberGradeLabel.text = FENNODEXUtil.GetKingdomUserMemberTypeName(_profileData.userKingdomMemberType);
            // Grade and level text is written even with no kingdom, but both labels are hidden in
            // that case.
            _kingdomMemberGradeLabel.gameObject.SetActive(isBelongKingdom);
            // The UI table string is used as a format pattern with userKingdomLevel as its single
            // argument.
            _kingdomLevelLabel.text = string.Format(TableUIString.GetUIString(432), _profileData.userKingdomLevel);
            _kingdomLevelLabel.gameObject.SetActive(isBelongKingdom);
        }
    }
}
