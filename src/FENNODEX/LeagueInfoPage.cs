/*
 * Lobby page that shows one ladder tier's league info: tier name, trophy requirement, next-season
 * reset trophy, reward box image with a tooltip, and the diorama map. Initialize wires the
 * buttons, caches components, reads the start and end tiers, and hides the page. OpenPage resets
 * the shown tier to the player's own tier, scales the page in, and moves the lobby camera. The
 * left and right buttons step through tiers and wrap between the start and limit tiers. ClosePage
 * scales the page out, restores the camera, hides the tooltip and calls the close action; _isOpen
 * keeps both open and close from running twice.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class LeagueInfoPage : MonoBehaviour
    {
        private enum Parts
        {
            kLeftInfoButton = 1,
            kRightInfoButton,

            kWorldNameLabel = 10,
            kTrophyUIComponent,
            kMapDioramaTexture = 13,
            kRewardImage,
            kInitializeTrophyUIComponent,
            kRewardTooltipParent,
            kOpenCardListParent = 20,
            kMapInformationPopupButton = 30,

            kCloseButton = 98,
            kCloseBackground,
        }


        private const string SAVE_MAP_BUTTON_SELECTED = "world_leader_icon_select";
        private const string SAVE_MAP_BUTTON = "world_leader_icon";


        private UILabel _worldNameLabel;
        private TrophyUIComponent _trophyUIComponent;
        private TrophyUIComponent _nextSeasonInitializeTrophy;
        private UITexture _rewardInfoTexture;
        private UIButton _rewardInfoButton;
        private UITexture _mapDioramaTexture;

        private LeagueRewardDetailInfoTooltip _rewardDetailInfoTooltip;
        private Transform _rewardDetailInfoTooltipParent;

        private UIButton _mapInformationPopupOpenButton;

        /// <summary>
        /// Both bounds come from TableInitTable with argument 1, and the arrow buttons wrap between
        /// them.
        /// </summary>
        private QUADABEX.LadderTier _startTier;
        private QUADABEX.LadderTier _limitTier;
        private QUADABEX.LadderTier _currentInfoTier;
        public QUADABEX.LadderTier currentInfoTier
        {
            get { return this._currentInfoTier; }
        }


        private Action _closeAction;

        /// <summary>
        /// Becomes false at the start of ClosePage, while the shrink tween is still playing.
        /// </summary>
        private bool _isOpen;
        public bool isOpen
        {
            get { return this._isOpen; }
        }
        private bool _isInitialize;


        public void Initialize(Action refreshLobbyDataAction, Action closeAction)
        {
            // Runs once; later calls do nothing, and only the close action passed in is stored.
            if(this._isInitialize)
            {
                return;
            }


            this._closeAction = closeAction;

            UIButton tempButton = null;
            // Each Parts value is a key into this object's child list.
            Dictionary<int, GameObject> tempObjList = TREE.GetChildList<GameObject>(this.gameObject);


            #region 버튼
            tempButton = tempObjList[(int)Parts.kLeftInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(tempButton.onClick, new EventDelegate.Callback(this.ChangeToPrevInfo));

            tempButton = tempObjList[(int)Parts.kRightInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(tempButton.onClick, new EventDelegate.Callback(this.ChangeToNextInfo));
            #endregion

            this._worldNameLabel = tempObjList[(int)Parts.kWorldNameLabel].GetComponent<UILabel>();

            this._trophyUIComponent = tempObjList[(int)Parts.kTrophyUIComponent].GetComponent<TrophyUIComponent>();
            this._trophyUIComponent.Initialize();

            this._rewardInfoTexture = tempObjList[(int)Parts.kRewardImage].GetComponent<UITexture>();
            // The same child serves as both the reward texture and the button that opens the
            // tooltip.
            this._rewardInfoButton = tempObjList[(int)Parts.kRewardImage].GetComponent<UIButton>();
            EventDelegate.Add(this._rewardInfoButton.onClick, new EventDelegate.Callback(this.OpenRewardInfo));

            this._mapDioramaTexture = tempObjList[(int)Parts.kMapDioramaTexture].GetComponent<UITexture>();

            this._rewardDetailInfoTooltipParent = tempObjList[(int)Parts.kRewardTooltipParent].transform;
            // The tooltip parent starts hidden, and its own UIButton closes it, so a tap on it
            // dismisses the tooltip.
            this._rewardDetailInfoTooltipParent.gameObject.SetActive(false);
            // 보상 보기 부분에 추가해준다.
            this._rewardDetailInfoTooltip = ResourceLoader.CreatePrefab("UIPrefab/LeagueRewardInfoTooltip", this._rewardDetailInfoTooltipParent, false).GetComponent<LeagueRewardDetailInfoTooltip>();
            UIButton tooltipCloseButton = this._rewardDetailInfoTooltipParent.GetComponent<UIButton>();
            EventDelegate.Add(tooltipCloseButton.onClick, new EventDelegate.Callback(this.ClosePackDetailTooltip));

            this._nextSeasonInitializeTrophy = tempObjList[(int)Parts.kInitializeTrophyUIComponent].GetComponent<TrophyUIComponent>();
            this._nextSeasonInitializeTrophy.Initialize();

            this._mapInformationPopupOpenButton = tempObjList[(int)Parts.kMapInformationPopupButton].GetComponent<UIButton>();
            EventDelegate.Add(this._mapInformationPopupOpenButton.onClick, new EventDelegate.Callback(this.OpenMapInformationPopup));

            #region 페이지 닫기부
            tempButton = tempObjList[(int)Parts.kCloseButton].GetComponent<UIButton>();
            EventDelegate.Add(tempButton.onClick, new EventDelegate.Callback(this.ClosePage));

            tempButton = tempObjList[(int)Parts.kCloseBackground].GetComponent<UIButton>();
            EventDelegate.Add(tempButton.onClick, new EventDelegate.Callback(this.ClosePage));
            #endregion

            Debug.LogWarning("  _currentInfoTier  : " + this._currentInfoTier);
            this._startTier = TableInitTable.GetStartLeague(1);
            this._limitTier = TableInitTable.GetEndLeague(1);
            // Only an initial value; OpenPage sets it again from the same source every time the
            // page opens.
            this._currentInfoTier = StorageUser.instance.userData.leagueUserData.leagueTier;

            // The page stays hidden until OpenPage.
            this.gameObject.SetActive(false);
            this._isInitialize = true;
        }

        /// <summary>
        /// Renders the tier held in _currentInfoTier, after first clamping it into the range that
        /// TableLadderTier lookups use.
        /// </summary>
        public void SetUI()
        {
            // Tier values below 100 become League1 and values above 110 become EndLeague; for
            // example, 95 shows as League1.
            if ((int)this._currentInfoTier < 100)
            {
                this._currentInfoTier = LadderTier.League1;
            }

            if ((int)this._currentInfoTier > 110)
            {
                this._currentInfoTier = LadderTier.EndLeague;
            }


            TableLadderTierData ladderTierTableData = TableLadderTier.GetData((int)this._currentInfoTier);
            // A tier with no table row closes the page instead of drawing partial data.
            if (null == ladderTierTableData)
            {
                Debug.LogErrorWithAdditionalData("[MapInfoPage] SetUI, ladderTierTableData is null. tableNo= ", (int)this._currentInfoTier);
                this.ClosePage();
                return;
            }

            this._worldNameLabel.text = FENNODEXUtil.GetTierName(this._currentInfoTier);

            // 최상위는 승패에 영향을 끼치지 않는다.
            if (this._currentInfoTier == LadderTier.League7)
            {
                // For League7 the trophy shows no score type and uses UI string 1092 formatted
                // with needLadderPoint, instead of a "+" trophy value.
                this._trophyUIComponent.SetTrophyType(TrophyScoreType.kNone);
                string trophyString = string.Format(TableUIString.GetUIString(1092), ladderTierTableData.needLadderPoint);
                this._trophyUIComponent.SetString(trophyString);
            }
            else
            {
                this._trophyUIComponent.SetData(ladderTierTableData.needLadderPoint, "+");
                // Shown only when the tier number is above 1; the reset trophy below follows the
                // same rule.
                this._trophyUIComponent.gameObject.SetActive((int)this._currentInfoTier > 1);
                this._trophyUIComponent.SetTrophyType(TrophyScoreType.kLeagueTrophy);
            }


            this._nextSeasonInitializeTrophy.SetData(ladderTierTableData.leagueEndCalibrationTrophy, string.Empty);
            this._nextSeasonInitializeTrophy.gameObject.SetActive((int)this._currentInfoTier > 1);


            // The tooltip receives the first reward link (order 0) of the tier's reward pack, and
            // the box image path is route plus image name.
            int rewardPackTableNo = TableLadderTier.GetLeagueTierReward((int)this._currentInfoTier);
            int rewardTableNo = TableItemBox.GetRewardLinkByOrder(rewardPackTableNo, 0);
            string itemBoxImageName = TableItemBox.GetItemBoxRoute(rewardPackTableNo) + TableItemBox.GetItemBoxImageName(rewardPackTableNo);
            Texture rewardImage = ResourceLoader.LoadResource<Texture>(itemBoxImageName, false);
            this._rewardInfoTexture.mainTexture = rewardImage;
            this._rewardDetailInfoTooltip.SetData(rewardTableNo, this._currentInfoTier);


            string miniMapImageName = ladderTierTableData.dioramaMapResourceRoute + ladderTierTableData.dioramaMapResourceName;
            Texture miniMapImage = ResourceLoader.LoadResource<Texture>(miniMapImageName, true);
            this._mapDioramaTexture.mainTexture = miniMapImage;
            // Tiers above the player's own tier are drawn grey. For example, a League3 player
            // browsing League5 sees a grey map.
            this._mapDioramaTexture.color = ((int)this._currentInfoTier > (int)StorageUser.instance.userData.leagueUserData.leagueTier ? Color.gray : Color.white);
        }

        private void OpenRewardInfo()
        {
            this._rewardDetailInfoTooltipParent.gameObject.SetActive(true);
        }

        private void ClosePackDetailTooltip()
        {
            this._rewardDetailInfoTooltipParent.gameObject.SetActive(false);
        }


        /// <summary>
        /// Always starts from the player's current tier, whatever tier was browsed last time.
        /// </summary>
        public void OpenPage()
        {
            if (this._isOpen)
            {
                return;
            }

            this._currentInfoTier = StorageUser.instance.userData.leagueUserData.leagueTier;

            this._isOpen = true;
            this.gameObject.SetActive(true);
            this.SetUI();

            // Stopping a running close tween keeps its SetActiveFalse completion from hiding the
            // page again. The page then grows from 1% to full size over 0.5 s.
            iTween.Stop(this.gameObject);
            this.transform.localScale = Vector3.one*0.01f;
            iTween.ScaleTo(this.gameObject, iTween.Hash(
                "scale", Vector3.one,
                "islocal", true,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutSine));

            // Plays the guide sound for the tier and pans and zooms the lobby camera over 0.3 s.
            MonoSingleton<LobbyMain>.instance.OnGuideCharacterSound(this._currentInfoTier);
            MonoSingleton<LobbyMain>.instance.SetLobbyCameraPosition(new Vector3(450, -40, 0), 0.3f);
            MonoSingleton<LobbyMain>.instance.SetLobbyCameraOrthographicSize(200, 0.3f);
        }

        /// <summary>
        /// The page shrinks to 1% over 0.25 s and is deactivated by the tween's completion
        /// callback; the camera returns to its origin over 0.5 s.
        /// </summary>
        public void ClosePage()
        {
            if (!this._isOpen)
            {
                return;
            }

            this._isOpen = false;

            iTween.Stop(this.gameObject);
            this.transform.localScale = Vector3.one;
            // iTween calls onComplete by method name on the target object, so renaming
            // SetActiveFalse breaks the final hide.
            iTween.ScaleTo(this.gameObject, iTween.Hash(
                "scale", Vector3.one * 0.01f,
                "islocal", true,
                "time", 0.25f,
                "easetype", iTween.EaseType.easeOutSine,
                "onCompleteTarget", this.gameObject,
                "onComplete", "SetActiveFalse"));




            MonoSingleton<LobbyMain>.instance.SetLobbyCameraPositionToOrigin(0.5f);
            MonoSingleton<LobbyMain>.instance.SetLobbyCameraOrthographicSizeToOrigin(0.5f);
            this.ClosePackDetailTooltip();

            // _closeAction is set once in Initialize and may be null.
            if (null != this._closeAction)
            {
                this._closeAction();
            }
        }

        // 리그 정보 팝업을 오픈한다.
        private void OpenMapInformationPopup()
        {
            MapInfomationPopup mapInfomationPopup = PopupBase.GetPopup<MapInfomationPopup>(UIPopupNo.kMapInfomation);
            mapInfomationPopup.OpenPopup(false);
            mapInfomationPopup.SetPopup(this._currentInfoTier);
        }

        private void ChangeToPrevInfo()
        {
            // Steps one tier down, and below the start tier wraps to the limit tier; for example,
            // pressing left on the start tier shows the limit tier.
            this._currentInfoTier = (LadderTier)this._currentInfoTier - 1;
            if((int)this._currentInfoTier < (int)this._startTier)
            {
                this._currentInfoTier = this._limitTier;
            }


            this.SetUI();
        }

        private void ChangeToNextInfo()
        {
            // Steps one tier up, and past the limit tier wraps back to the start tier.
            this._currentInfoTier = (QUADABEX.LadderTier)this._currentInfoTier + 1;
            if ((int)this._currentInfoTier > (int)this._limitTier)
            {
                this._currentInfoTier = this._startTier;
            }


            this.SetUI();
        }

        /// <summary>
        /// Called by name from ClosePage's tween completion.
        /// </summary>
        private void SetActiveFalse()
        {
            this.gameObject.SetActive(false);
        }
    }
}
