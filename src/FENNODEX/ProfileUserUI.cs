/*
 * Fills a user profile panel from the record held in _profileData and lets kingdom leaders act on
 * the shown member. Initialize must run first: it finds every widget by child index and hooks up
 * the button handlers. RefreshUI then writes the labels, textures and visibility from the record
 * and from the two flags stored by SetKingdomFlag. The elevate, demote and banish buttons each
 * open a yes/no popup, and on confirmation they pass the user number to the callbacks given to
 * SetKingdomLeaderAction. The owner reports the result through UpdateUserMemberType, which changes
 * the record and redraws the panel.
 */
using QUADABEX;
using System;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class ProfileUserUI : ProfileBase
    {
        /// <summary>
        /// Each value is an index into the child list that Initialize reads. Missing numbers (for
        /// example 4 and 7 to 9) are children this class does not use, so reordering the hierarchy
        /// changes which widget each field gets.
        /// </summary>
        enum ProfileUserParts
        {
            kUserName = 2,
            kUserID = 3,
            kUserIDCopyBtn = 5,
            kBestNormalTrophyScore = 6,
            kNormalDioramaMap = 10,
            kNormalShowName = 11,
            kNormalTrophy = 12,
            kLeagueImage = 13,
            kLeagueTierName = 14,
            kLeagueTrophy = 15,
            kEmoticonImage = 16,
            kEmoticonChangeButton = 17,
            kBuffName = 18,
            kBuffImage = 19,
            kKingdomMemberIcon = 20,
            kKingdomMarkItemParent = 21,
            kKingdomName = 22,
            kKingdomMemberGrade = 23,
            kKingdomLevel = 24,
            kKingdomButton = 25,
            kKingdomElevateButton = 26,
            kKingdomDemotionButton = 27,
            kKingdomBanishButton = 28,
            kNormalPlayStatParent = 30,
            kWinGamePlayStatParent = 40,
        }

        // user info
        UILabel _userNickName;
        UILabel _userID;
        UIButton _userIdCopyBtn;

        // normal mode data
        UITexture _normalDioramaMap;
        UILabel _normalShowName;
        TrophyUIComponent _currnetNormalTrophyUIComponent;

        //league mod data
        UITexture _leagueBattleImage;
        UILabel _leagueTierName;
        TrophyUIComponent _currnetLeagueTrophyUIComponent;

        //emotion data
        UIButton _emoticonSelectButton;
        UISprite _emoticonMainSprite;

        UILabel _buffLabel;
        UITexture _buffImageTexture;

        UISprite _kingdomMemberIconSprite;
        KingdomMarkItem _kingdomMarkItem;
        UILabel _kingdomNameLabel;
        UILabel _kingdomMemberGradeLabel;
        UILabel _kingdomLevelLabel;
        UIButton _kingdomButton;
        UIButton _kingdomElevateButton;
        UIButton _kingdomDemotionButton;
        UIButton _kingdomBanishButton;

        //user play stat normal and win game
        TrophyUIComponent _statsBestTrophyUIComponent;
        UILabel _normalWinsLabel;
        UILabel _normalLosesLabel;
        UILabel _normalColdGameWinsCount;
        UILabel _normalWinningPercentage;
        UILabel _normalFavoriteCard;
        UILabel _plunderWinsLabel;
        UILabel _plunderLosesLabel;
        UILabel _plunderColdGameWinsCount;
        UILabel _plunderWinningPercentage;
        UILabel _plunderFavoriteCard;
        UILabel _plunderTakenCard;
        /// <summary>
        /// Set by SetKingdomFlag. When true, RefreshUI hides the kingdom button even for kingdom
        /// members.
        /// </summary>
        bool _isKingdomButtonHide;

        // Action
        System.Action<ulong, int> _kingdomMemberSetTypeAction;
        System.Action<ulong> _kingdomMemberBanishAction;
        /// <summary>
        /// Controls whether RefreshUI may show any of the three leader buttons. It is set by
        /// SetKingdomFlag and also replaced by UpdateUserMemberType.
        /// </summary>
        bool _isKingdomLeaderActionButtonActive;

        public override void Initialize()
        {
            // A child missing at any index used below throws out of range, so the hierarchy must
            // have at least as many children as the largest enum value.
            var parts = TREE.GetChildList<GameObject>(this.gameObject);

            //user info     
            _userNickName = parts[(int)ProfileUserParts.kUserName].GetComponent<UILabel>();
            _userID = parts[(int)ProfileUserParts.kUserID].GetComponent<UILabel>();
            _userIdCopyBtn = parts[(int)ProfileUserParts.kUserIDCopyBtn].GetComponent<UIButton>();
            EventDelegate.Add(_userIdCopyBtn.onClick, UserIdCopyButtonClick);

            // normal mode data
            _normalDioramaMap = parts[(int)ProfileUserParts.kNormalDioramaMap].GetComponent<UITexture>();
            _normalShowName = parts[(int)ProfileUserParts.kNormalShowName].GetComponent<UILabel>();
            _currnetNormalTrophyUIComponent = parts[(int)ProfileUserParts.kNormalTrophy].GetComponent<TrophyUIComponent>();
            _currnetNormalTrophyUIComponent.Initialize();

            //league mod data
            _leagueBattleImage = parts[(int)ProfileUserParts.kLeagueImage].GetComponent<UITexture>();
            _leagueTierName = parts[(int)ProfileUserParts.kLeagueTierName].GetComponent<UILabel>();
            _currnetLeagueTrophyUIComponent = parts[(int)ProfileUserParts.kLeagueTrophy].GetComponent<TrophyUIComponent>();
            _currnetLeagueTrophyUIComponent.Initialize();

            //emotion data
            _emoticonSelectButton = parts[(int)ProfileUserParts.kEmoticonChangeButton].GetComponent<UIButton>();
            EventDelegate.Add(_emoticonSelectButton.onClick, OpenEmoticonPopup); 
            _emoticonMainSprite = parts[(int)ProfileUserParts.kEmoticonImage].GetComponent<UISprite>();

            // buff data
            _buffLabel = parts[(int)ProfileUserParts.kBuffName].GetComponent<UILabel>();
            _buffImageTexture = parts[(int)ProfileUserParts.kBuffImage].GetComponent<UITexture>();

            // kingdom data
            _kingdomMemberIconSprite = parts[(int)ProfileUserParts.kKingdomMemberIcon].GetComponent<UISprite>();
            // The mark component sits below its numbered child rather than on it, hence the search
            // in children.
            _kingdomMarkItem = parts[(int)ProfileUserParts.kKingdomMarkItemParent].GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = parts[(int)ProfileUserParts.kKingdomName].GetComponent<UILabel>();
            _kingdomMemberGradeLabel = parts[(int)ProfileUserParts.kKingdomMemberGrade].GetComponent<UILabel>();
            _kingdomLevelLabel = parts[(int)ProfileUserParts.kKingdomLevel].GetComponent<UILabel>();
            _kingdomButton    = parts[(int)ProfileUserParts.kKingdomButton].GetComponent<UIButton>();
            EventDelegate.Add( _kingdomButton.onClick, KingdomButtonClick);
            _kingdomElevateButton = parts[(int)ProfileUserParts.kKingdomElevateButton].GetComponent<UIButton>();
            EventDelegate.Add(_kingdomElevateButton.onClick, KingdomElevateButtonClick);
            _kingdomDemotionButton = parts[(int)ProfileUserParts.kKingdomDemotionButton].GetComponent<UIButton>();
            EventDelegate.Add(_kingdomDemotionButton.onClick, KingdomDemotionButtonClick);
            _kingdomBanishButton = parts[(int)ProfileUserParts.kKingdomBanishButton].GetComponent<UIButton>();
            EventDelegate.Add(_kingdomBanishButton.onClick, KingdomBanishButtonClick);

            //user play stat normal and win game
            _statsBestTrophyUIComponent = parts[(int)ProfileUserParts.kBestNormalTrophyScore].GetComponent<TrophyUIComponent>();
            _statsBestTrophyUIComponent.Initialize();

            // The stat labels are taken by position inside each group's own label list, and
            // position 0 is not read. The normal group uses positions 1 to 5, and the plunder
            // group uses 1 to 6, where 6 is the taken-card count.
            var normalPlayStatLabel = TREE.GetChildList<UILabel>(parts[(int)ProfileUserParts.kNormalPlayStatParent]);
            _normalWinsLabel = normalPlayStatLabel[1];
            _normalLosesLabel = normalPlayStatLabel[2];
            _normalColdGameWinsCount = normalPlayStatLabel[3];
            _normalFavoriteCard = normalPlayStatLabel[4];
            _normalWinningPercentage = normalPlayStatLabel[5];
            Debug.LogWarning(" Initialize _statsLadderWinsLabel : " + _normalWinsLabel);

            var winGamePlayStatLabel = TREE.GetChildList<UILabel>(parts[(int)ProfileUserParts.kWinGamePlayStatParent]);
            _plunderWinsLabel = winGamePlayStatLabel[1];
            _plunderLosesLabel = winGamePlayStatLabel[2];
            _plunderColdGameWinsCount = winGamePlayStatLabel[3];
            _plunderFavoriteCard = winGamePlayStatLabel[4];
            _plunderWinningPercentage = winGamePlayStatLabel[5];
            _plunderTakenCard = winGamePlayStatLabel[6];

            _isInitialize = true;
        }

        /// <summary>
        /// Only stores the flags. They take effect at the next RefreshUI, so call this before the
        /// panel is drawn.
        /// </summary>
        public void SetKingdomFlag(bool isKingdomButtonHide, bool isKingdomLeaderActionButtonActive)
        {
            _isKingdomButtonHide = isKingdomButtonHide;
            _isKingdomLeaderActionButtonActive = isKingdomLeaderActionButtonActive;
        }

        /// <summary>
        /// Redraws the whole panel from _profileData, so Initialize must have run and the record
        /// must be set before this is called.
        /// </summary>
        public override void RefreshUI()
        {
            // The tier row supplies the folder and file name of the diorama map texture.
            TableLadderTierData tierData = TableLadderTier.GetData((int)_profileData.userTier);

            // 2. normalData
            string normalDioramaMapPath = tierData.dioramaMapResourceRoute + tierData.dioramaMapResourceName;
            _normalDioramaMap.mainTexture = ResourceLoader.LoadResource<Texture>(normalDioramaMapPath);

            // 4. leagueData
            string leagueTexturePath = FENNODEXUtil.GetLeagueIconTexturePath(_profileData.userTier, _profileData.ladderLeagueData.leagueTier, _profileData.isInLeague);
            _leagueBattleImage.mainTexture = ResourceLoader.LoadResource<Texture>(leagueTexturePath);

            // 4. bestRecord
            _statsBestTrophyUIComponent.SetData(_profileData.userMaxLadderPoint);
            _normalWinsLabel.text = _profileData.userWinCount.ToString();
            _normalLosesLabel.text = _profileData.userLoseCount.ToString();
            _normalColdGameWinsCount.text = _profileData.castleWinCount.ToString();
            // If no card row matches the favorite card number, the label shows "-".
            var cardData = TableCard.GetData(_profileData.favotiteCardTableNo);
            _normalFavoriteCard.text = cardData != null ? cardData.name : "-";
            // The "0" format shows no decimals, so a rate of 66.7 is shown as "67%".
            _normalWinningPercentage.text = _profileData.winningRate.ToString("0") + "%";

            _plunderWinsLabel.text = _profileData.plunderWinCount.ToString();
            _plunderLosesLabel.text = _profileData.plunderLoseCount.ToString();
            _plunderColdGameWinsCount.text = _profileData.plunderCastleWinCount.ToString();
            cardData = TableCard.GetData(_profileData.plunderFavoriteCardTableNo);
            _plunderFavoriteCard.text = cardData != null ? cardData.name : "-";
            _plunderWinningPercentage.text = _profileData.plunderWinningRate.ToString("0") + "%";
            _plunderTakenCard.text = _profileData.plunderCardCount.ToString();


            // 1. userInfo
            string userLevelText = string.Format(TableUIString.GetUIString(139), _profileData.userLevel);
            _userNickName.text = userLevelText + " " + _profileData.userNickName;


            _userID.text = _profileData.userID;

            // normalTier
            _normalShowName.text = FENNODEXUtil.GetTierName(_profileData.userTier);
            _currnetNormalTrophyUIComponent.SetData(_profileData.userLadderPoint);

            // leagueData
            if (_profileData.isInLeague)
            {
                _leagueTierName.text = FENNODEXUtil.GetTierName(_profileData.ladderLeagueData.leagueTier);
                _currnetLeagueTrophyUIComponent.SetData(_profileData.ladderLeagueData.seasonScore);
            }
            else
            {
                _leagueTierName.text = "-";
                _currnetLeagueTrophyUIComponent.SetData(0);
            }

            // 3. buff
            var buffData = _profileData.GetAppliedBuff();
            string buffName = TableUIString.GetUIString(196);
            if (buffData != null)
            {
                // The buff's display name comes from the shop item row, not from the buff row.
                var shopTableData = TableShopItem.GetData(buffData.shopItemTableData.no);
                buffName = shopTableData.name;

                var buffTableData = buffData.buffTableData;
                string buffImagePath = buffTableData.buffUIRoute + buffTableData.buffIconName;
                _buffImageTexture.mainTexture = ResourceLoader.LoadResource<Texture>(buffImagePath);
                _buffImageTexture.enabled = true;
            }
            else
            {
                _buffImageTexture.enabled = false;
            }
            _buffLabel.text = buffName;

            // emoticonData
            bool isMyUserProfile = (_profileData.userNo == StorageUser.instance.userNo);
            _emoticonSelectButton.gameObject.SetActive(isMyUserProfile);
            _emoticonMainSprite.spriteName = TableEmoticon.GetTitleEmotiocnResourceName(_profileData.GetUsingEmoticonTableNo());

            // A kingdom number of 0 means the user has no kingdom. KingdomButtonClick refuses the
            // same value.
            bool isInKingdom = _profileData.userKingdomNo != 0;

            // 5. kingdomData
            _kingdomMemberIconSprite.spriteName = FENNODEXUtil.GetKingdomMemberTypeLogoSpriteName(_profileData.userKingdomMemberType);

            if (isInKingdom)
            {
                _kingdomMarkItem.SetData(_profileData.kingdomMarkTableNoDictionary);
                _kingdomNameLabel.text = _profileData.userKingdomName;
            }
            else
            {
                _kingdomMarkItem.SetNoKingdomMarkObjectActive();
                _kingdomNameLabel.text = TableUIString.GetUIString(102);
            }

            _kingdomMemberGradeLabel.text = FENNODEXUtil.GetKingdomUserMemberTypeName(_profileData.userKingdomMemberType);
            _kingdomMemberGradeLabel.gameObject.SetActive(isInKingdom);
            _kingdomLevelLabel.text = string.Format(TableUIString.GetUIString(432), _profileData.userKingdomLevel);
            _kingdomLevelLabel.gameObject.SetActive(isInKingdom);
            // Shown only for a kingdom member, and only when SetKingdomFlag did not ask to hide
            // it.
            _kingdomButton.gameObject.SetActive(isInKingdom && !_isKingdomButtonHide);

            // Each button compares the member's rank by enum order, so one rank can allow several
            // buttons at once. Elevate appears up to Duke, demotion from EliteKnight upward, and
            // banish up to ReserveKnight.
            if (!_isKingdomLeaderActionButtonActive)
            {
                _kingdomElevateButton.gameObject.SetActive(false);
                _kingdomDemotionButton.gameObject.SetActive(false);
                _kingdomBanishButton.gameObject.SetActive(false);
            }
            else
            {
                _kingdomElevateButton.gameObject.SetActive(!isMyUserProfile && _profileData.userKingdomMemberType <= KingdomMemberType.Duke);
                _kingdomDemotionButton.gameObject.SetActive(!isMyUserProfile && _profileData.userKingdomMemberType >= KingdomMemberType.EliteKnight);
                _kingdomBanishButton.gameObject.SetActive(!isMyUserProfile && _profileData.userKingdomMemberType <= KingdomMemberType.ReserveKnight);
            }
        }

        public override void OpenProfile(ProfileData profileData)
        {
            base.OpenProfile(profileData);

            // The preference key adds the local user's number, not the profile's user number, and
            // a missing key reads as false. When it is true, the emoticon popup opens as soon as
            // the profile opens.
            bool newEmoticon = PJPlayerPrefs.GetBool(PJConst.NEW_EMOTICON + StorageUser.instance.userNo.ToString(), false);
            if (newEmoticon == true)
            {
                OpenEmoticonPopup();
            }
        }

        void UserIdCopyButtonClick()
        {            
            // The toast passes 0.75 as its duration argument. The clipboard receives the label
            // text, which RefreshUI set from the record's user ID.
            MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(793), 0.75f);
            PlatformBridge.CopyToClipboard(_userID.text);
        }

        public void OpenEmoticonPopup()
        {
            EmoticonSelectPopup popup = PopupBase.GetPopup<EmoticonSelectPopup>(UIPopupNo.kEmoticonSelectPopup);
            popup.OpenPopup(true, false, false);
            // UpdateEmoticon is registered as the end action, so the profile redraws once the
            // emoticon choice is finished.
            popup.SetEmoticonSettingEndAction(UpdateEmoticon);
        }

        void KingdomButtonClick()
        {
            // Opening the kingdom info view requires a real kingdom number, and 0 means none.
            if(_profileData.userKingdomNo == 0)
            {
                Debug.LogError("[ProfilePopup] KingdomButtonClick, kingdomNo is 0. Can't Open KingdomInfoView");
                return;
            }

            // This popup is closed before the kingdom info view opens for the member's kingdom.
            ClosePopup(false);

            var kingdomInfoView = ContentsUIBase.GetView<KingdomInfoListView>(UIViewNo.kKingdomInfoView);
            kingdomInfoView.OpenViewWithSetData(_profileData.userKingdomNo);
        }

        void UpdateEmoticon()
        {
            if (_profileData == null)
            {
                Debug.LogError("[ProfilePopup] UpdateEmoticon, _profileData is null");
                return;
            }

            // Emoticon data is rebuilt only from the local user's owned list, so this only makes
            // sense on the viewer's own profile.
            if (_profileData.userNo != StorageUser.instance.userNo)
            {
                Debug.LogError("[ProdilePopup] UpdateEmoticon, _prodileData.userNo not equal to StorageUser.instance.userNo");
                return;
            }

            _profileData.UpdateEmoticonDataList(StorageUser.instance.ownedEmoticonList);

            RefreshUI();
        }

        // kingdom leader action
        void KingdomElevateButtonClick()
        {
            if (_profileData == null)
                return;

            string message = string.Empty;
            // Because RefreshUI shows this button only for ranks up to Duke, this branch is
            // reached only at Duke itself and uses message 76. Lower ranks use message 77. Both
            // popups confirm through RequestKingdomElevate.
            if (_profileData.userKingdomMemberType >= KingdomMemberType.Duke)
            {
                message = string.Format(TableUIString.GetUIString(76), _profileData.userNickName);
                GlobalMessagePopup.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(80), message, TableUIString.GetUIString(311), RequestKingdomElevate);
            }
            else
            {
                message = string.Format(TableUIString.GetUIString(77), _profileData.userNickName);
                GlobalMessagePopup.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(80), message, TableUIString.GetUIString(311), RequestKingdomElevate);
            }
        }

        /// <summary>
        /// Both callbacks are read only after a confirmation, so they can be set at any time before
        /// the user confirms.
        /// </summary>
        public void SetKingdomLeaderAction(System.Action<ulong, int> kingdomMemberSetTypeAction, System.Action<ulong> kingdomMemberBanishAction)
        {
            _kingdomMemberSetTypeAction = kingdomMemberSetTypeAction;
            _kingdomMemberBanishAction = kingdomMemberBanishAction;
        }

        void RequestKingdomElevate()
        {
            if (_profileData == null)
                return;

            // The new rank is the current enum value plus one, so a member at value 3 is requested
            // as 4. The record is not changed here; UpdateUserMemberType applies the result and
            // rejects values outside 1 to 6.
            int changeMemberType = (int)_profileData.userKingdomMemberType + 1;
            if (_kingdomMemberSetTypeAction != null)
                _kingdomMemberSetTypeAction(_profileData.userNo, changeMemberType);
        }

        void KingdomDemotionButtonClick()
        {
            if (_profileData == null)
                return;

            // Ranks at or below ReserveKnight cannot be demoted. RequestKingdomDemotion checks
            // this again because the rank can change through UpdateUserMemberType while the popup
            // is open.
            if (_profileData.userKingdomMemberType <= KingdomMemberType.ReserveKnight)
                return;

            string message = string.Format(TableUIString.GetUIString(78), _profileData.userNickName);
            GlobalMessagePopup.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(80), message, TableUIString.GetUIString(311), RequestKingdomDemotion);
        }

        void RequestKingdomDemotion()
        {
            if (_profileData == null)
                return;

            if (_profileData.userKingdomMemberType <= KingdomMemberType.ReserveKnight)
                return;

            // The requested rank is the current enum value minus one.
            int changeMemberType = (int)_profileData.userKingdomMemberType - 1;
            if (_kingdomMemberSetTypeAction != null)
                _kingdomMemberSetTypeAction(_profileData.userNo, changeMemberType);
        }

        void KingdomBanishButtonClick()
        {
            if (_profileData == null)
                return;

            string message = string.Format(TableUIString.GetUIString(79), _profileData.userNickName);
            GlobalMessagePopup.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(80), message, TableUIString.GetUIString(311), RequestKingdomBanish);
        }

        void RequestKingdomBanish()
        {
            if (_profileData == null)
                return;

            // The profile popup closes before the banish callback runs. The callback is called
            // with the record's user number.
            ClosePopup(true);

            if (_kingdomMemberBanishAction != null)
                _kingdomMemberBanishAction(_profileData.userNo);
        }

        /// <summary>
        /// Applies a rank change reported by the owner for the displayed user only. It then
        /// replaces the leader-button flag and redraws the panel.
        /// </summary>
        public void UpdateUserMemberType(ulong userNo, int changeMemberType, bool isKingdomLeaderActionButtonActive)
        {
            if (_profileData == null)
                return;

            if (_profileData.userNo != userNo)
            {
                Debug.LogErrorWithAdditionalData("[ProfilePopup] UpdateUserMemberType, _userData.userNo not equal to userNo. userNo= ", userNo);
                return;
            }

            // Only ranks 1 to 6 inclusive are accepted, so 0 or 7 is logged and dropped without
            // touching the record.
            if (changeMemberType <= 0 || changeMemberType > 6)
            {
                Debug.LogErrorWithAdditionalData("[ProfilePopup] UpdateUserMemberType, changeMemberType is not correct value. changeMemberType= ", changeMemberType);
                return;
            }

            _profileData.SetKingdomMemberType((KingdomMemberType)changeMemberType);
            _isKingdomLeaderActionButtonActive = isKingdomLeaderActionButtonActive;
            RefreshUI();
        }
    }
}
