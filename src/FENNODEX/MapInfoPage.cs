/*
 * Runs a lobby page that previews one ladder tier at a time: its name, trophy requirement, logo,
 * diorama texture and card list, plus buttons for map information, the tier's story and saving the
 * tier as the player's lobby map. Initialize must run first; it caches every child widget and
 * creates the card slots. OpenPage and ClosePage animate the page and the lobby camera. The left
 * and right buttons step _currentInfoTier with wraparound and then call the refresh callback given
 * to Initialize, while SetUI redraws everything for the current tier. Tiers above the player's own
 * tier are drawn gray.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class MapInfoPage : MonoBehaviour
    {
        private enum Parts
        {
            kLeftInfoButton = 1,
            kRightInfoButton,
            kWorldNameLabel = 10,
            kTrophyUIComponent,
            kLogoSprite,
            kMapDioramaTexture,
            kOpenCardListParent = 20,
            kMaxTrophyLabel,
            kMaxTrophyEntryInfoLabel,
            kMapInformationPopupButton = 30,
            kWatchingStoryButton,
            kSaveMapButton = 90,
            kCloseButton = 98,
            kCloseBackground,
        }

        /// <summary>
        /// Measured in DateTime ticks of 100 nanoseconds, so 10,000,000 ticks is one second between
        /// accepted tier changes.
        /// </summary>
        private const long MAP_INFO_CHANGE_GAP = 10000000;

        public LadderTier currentInfoTier { get { return _currentInfoTier; } }
        public bool isOpen { get { return _isOpen; } }

        /// <summary>
        /// Taken from this page's own GameObject in Initialize and played at the end of SetUI to
        /// animate the card list.
        /// </summary>
        private UIPlayTween _openCardPlayTween;

        private UILabel _worldNameLabel;
        private TrophyUIComponent _trophyUIComponent;
        private UISprite _logoSprite;
        private UITexture _mapDioramaTexture;
        private UIGrid _openCardListGrid;
        private UILabel _maxTrophyLabel;
        private UILabel _maxTrophyEntryInfoLabel;

        private UIButton _mapInformationPopupOpenButton;
        private UIButton _watchingStoryButton;
        /// <summary>
        /// Holds every widget under the story button, so the whole button can be tinted gray or
        /// white together.
        /// </summary>
        private UIWidget[] _watchingStoryButtonWidgetArray;
        private UIButton _saveMapButton;
        
        /// <summary>
        /// Keyed by the grid child's key; each value is a card created under that grid cell.
        /// </summary>
        private Dictionary<int, InGameCard> _openCardDictionary = new Dictionary<int, InGameCard>();

        private const string SAVE_MAP_BUTTON_SELECTED = "world_leader_icon_select";
        private const string SAVE_MAP_BUTTON = "world_leader_icon";

        /// <summary>
        /// The earliest UtcNow tick at which the next left or right change is accepted. It starts
        /// at zero, so the first press always passes.
        /// </summary>
        private long _mapInfoChangePossibleTimeTicks;
        /// <summary>
        /// The highest tier the arrows reach. Stepping past it wraps to Prologue, and stepping
        /// below Prologue wraps back to it.
        /// </summary>
        private LadderTier _limitTier;
        private LadderTier _currentInfoTier;
        private Action _refreshLobbyDataAction;
        private Action _closeAction;

        private bool _isOpen = false;
        private bool _isInitialize;

        public void Initialize(Action refreshLobbyDataAction, Action closeAction)
        {
            // Repeat calls return here, so the callbacks passed on the first call stay in use.
            if (_isInitialize)
                return;

            this._openCardPlayTween = this.gameObject.GetComponent<UIPlayTween>();

            Dictionary<int, GameObject> childList;
            UIButton uiButton;

            childList = TREE.GetChildList<GameObject>(this.gameObject);

            // 좌측 정보 버튼
            uiButton = childList[(int)Parts.kLeftInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, ChangeToPrevInfo);

            // 우측 정보 버튼
            uiButton = childList[(int)Parts.kRightInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, ChangeToNextInfo);

            // 제목
            this._worldNameLabel = childList[(int)Parts.kWorldNameLabel].GetComponent<UILabel>();

            // 옆 트로피 UI
            this._trophyUIComponent = childList[(int)Parts.kTrophyUIComponent].GetComponent<TrophyUIComponent>();
            this._trophyUIComponent.Initialize();

            // 로고 스프라이트
            this._logoSprite = childList[(int)Parts.kLogoSprite].GetComponent<UISprite>();

            // 맵 텍스쳐
            this._mapDioramaTexture = childList[(int)Parts.kMapDioramaTexture].GetComponent<UITexture>();

            // 오픈 카드 리스트 그리드
            this._openCardListGrid = childList[(int)Parts.kOpenCardListParent].GetComponent<UIGrid>();

            Dictionary<int, GameObject> gridChildesDictionary = TREE.GetChildList<GameObject>(this._openCardListGrid.gameObject);
            IDictionaryEnumerator iter = gridChildesDictionary.GetEnumerator();

            int iterKey = 0;
            GameObject iterCellGameObject = null;

            while (iter.MoveNext())
            {
                iterKey = (int)iter.Key;
                iterCellGameObject = iter.Value as GameObject;
                
                // One SummonCard prefab is created under each grid cell and kept hidden until
                // SetUI assigns it a card.
                InGameCard iterInGameCard = ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", iterCellGameObject.transform).GetComponent<InGameCard>();
                iterInGameCard.gameObject.SetActive(false);
                _openCardDictionary.Add(iterKey, iterInGameCard);
            }

            // 최대 트로피 레이블
            this._maxTrophyLabel = childList[(int)Parts.kMaxTrophyLabel].GetComponent<UILabel>();

            // 진입시 트로피 레이블
            this._maxTrophyEntryInfoLabel = childList[(int)Parts.kMaxTrophyEntryInfoLabel].GetComponent<UILabel>();
            // The entry label shows GetMaxLadderPoint(1). It is set only once here, not in SetUI.
            this._maxTrophyEntryInfoLabel.text = TableInitTable.GetMaxLadderPoint(1).ToString();

            // 정보 보기 버튼
            this._mapInformationPopupOpenButton = childList[(int)Parts.kMapInformationPopupButton].GetComponent<UIButton>();
            EventDelegate.Add(this._mapInformationPopupOpenButton.onClick, OpenMapInformationPopup);

            // 이야기 감상 버튼
            this._watchingStoryButton = childList[(int)Parts.kWatchingStoryButton].GetComponent<UIButton>();
            this._watchingStoryButtonWidgetArray = this._watchingStoryButton.GetComponentsInChildren<UIWidget>();
            EventDelegate.Add(this._watchingStoryButton.onClick, OpenWatchingStoryMessagePopup);

            // 내 맵 설정 버튼
            this._saveMapButton = childList[(int)Parts.kSaveMapButton].GetComponent<UIButton>();
            EventDelegate.Add(this._saveMapButton.onClick, this.SaveMapButtonClick);
            
            // 닫기 버튼
            uiButton = childList[(int)Parts.kCloseButton].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, this.ClosePage);

            // 각 종 배경을 눌렀을 때 닫히게 하는 버튼
            uiButton = childList[(int)Parts.kCloseBackground].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, this.ClosePage);

            // 보고 있는 티어
            this._limitTier = TableInitTable.GetLadderTierLimit(1);
            // The starting tier is the one SaveMapButtonClick saved under SAVE_MAP_TIER plus the
            // user number, falling back to the player's current tier when nothing is saved.
            this._currentInfoTier = (LadderTier)PJPlayerPrefs.GetInt(PJConst.SAVE_MAP_TIER + GSingleton<StorageUser>.instance.userNo, (int)GSingleton<StorageUser>.instance.userData.tier);

            this._refreshLobbyDataAction = refreshLobbyDataAction;
            this._closeAction = closeAction;

            // The page starts hidden; OpenPage activates it.
            this.gameObject.SetActive(false);

            this._isInitialize = true;
        }

        public void OpenPage()
        {
            if (this._isOpen)
                return;

            this._isOpen = true;
            
            this.gameObject.SetActive(true);

            // Stopping tweens first cancels any closing ScaleTo still running, so its
            // SetActiveFalse callback cannot hide the page that was just reopened.
            iTween.Stop(this.gameObject);
            // Grows from 1% scale to full size over 0.5 seconds. Meanwhile the camera moves to
            // (450, -40, 0) and zooms to an orthographic size of 200 over 0.3 seconds.
            this.transform.localScale = Vector3.one * 0.01f;
            iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.one, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine));

            MonoSingleton<LobbyMain>.instance.SetLobbyCameraPosition(new Vector3(450, -40, 0), 0.3f);
            MonoSingleton<LobbyMain>.instance.SetLobbyCameraOrthographicSize(200f, 0.3f);
        }

        public void ClosePage()
        {
            if (!_isOpen)
                return;

            this._isOpen = false;

            iTween.Stop(this.gameObject);
            this.transform.localScale = Vector3.one;
            // Shrinks to 1% over 0.25 seconds. iTween then sends the SetActiveFalse message by
            // name to this GameObject, so that method name must stay as written.
            iTween.ScaleTo(this.gameObject, iTween.Hash(
                "scale", Vector3.one * 0.01f, 
                "islocal", true, 
                "time", 0.25f, 
                "easetype", iTween.EaseType.easeOutSine,
                "onCompleteTarget", this.gameObject,
                "onComplete", "SetActiveFalse"));
            MonoSingleton<LobbyMain>.instance.SetLobbyCameraPositionToOrigin(0.5f);
            MonoSingleton<LobbyMain>.instance.SetLobbyCameraOrthographicSizeToOrigin(0.5f);

            // The close callback runs at once, while the shrink animation is still playing.
            if (this._closeAction != null)
                this._closeAction();
        }

        void SetActiveFalse()
        {
            this.gameObject.SetActive(false);
        }

        public void SetUI()
        {
            LadderTier currentHaveTier = GSingleton<StorageUser>.instance.userData.tier;
            TableLadderTierData infoLadderTierTableData = TableLadderTier.GetData((int)_currentInfoTier);
            // A tier without table data is logged, and the page is closed instead of drawn.
            if (infoLadderTierTableData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[MapInfoPage] SetUI, ladderTierTableData is null. tableNo= ", Convert.ToInt32(_currentInfoTier));
                ClosePage();
                return;
            }

            // 맵 이름
            _worldNameLabel.text = FENNODEXUtil.GetTierName(_currentInfoTier);

            // 트로피 UI
            _trophyUIComponent.SetData(infoLadderTierTableData.needLadderPoint, "+");
            // The trophy requirement is hidden for Prologue and shown for every tier after it.
            _trophyUIComponent.gameObject.SetActive(_currentInfoTier > LadderTier.Prologue);

            // 로고 스프라이트
            _logoSprite.spriteName = infoLadderTierTableData.lobbyResourceIPIcon;

            // 맵 텍스쳐
            string mapDioramaTexturePath = infoLadderTierTableData.dioramaMapResourceRoute + infoLadderTierTableData.dioramaMapResourceName;
            QUADABEX.Debug.LogWarning("texturePath : " + mapDioramaTexturePath);
            _mapDioramaTexture.mainTexture = ResourceLoader.LoadResource<Texture>(mapDioramaTexturePath);
            // The diorama is gray when the viewed tier is above the player's current tier, and
            // white otherwise.
            _mapDioramaTexture.color = currentHaveTier < _currentInfoTier ? Color.gray : Color.white;

            // 오픈 카드 리스트
            List<int> cardListList = infoLadderTierTableData.dioramaCardListList;
            int cardIndex = 0;
            IDictionaryEnumerator iter = _openCardDictionary.GetEnumerator();
            InGameCard iterInGameCard = null;
            int iterTableNo = 0;
            TableCardData iterCardDataTable = null;
            // Walks the slots in the dictionary's enumeration order and pairs each slot with the
            // next table entry. Every slot is hidden first. The index advances even when an entry
            // is skipped, so a missing or Close card leaves its slot empty. Example: entries [A,
            // B(Close), C] over three slots give A, an empty slot, then C. Slots beyond the list
            // length stay hidden.
            while (iter.MoveNext())
            {
                iterInGameCard = iter.Value as InGameCard;
                iterInGameCard.gameObject.SetActive(false);

                if (cardIndex >= cardListList.Count)
                    continue;

                iterTableNo = cardListList[cardIndex];
                iterCardDataTable = TableCard.GetData(iterTableNo);

                cardIndex++;

                // 지금 시도할려는 데이터가 없거나 기획적으로 보이면 안되는 카드이면 패스한다.
                if (iterCardDataTable == null)
                    continue;

                if (iterCardDataTable.cardPublicType == CardPublicType.Close)
                    continue;

                // cardIndex has already been advanced, so the number passed here starts at 1.
                iterInGameCard.SetDataForTableNo((ulong)cardIndex, iterTableNo, 1, OpenCardInfoPopup);
                iterInGameCard.gameObject.SetActive(true);

                // Cards of a locked tier, or of Prearranged type, show the progress area instead
                // of the cost.
                bool isActive = currentHaveTier < _currentInfoTier || iterCardDataTable.cardPublicType == CardPublicType.Prearranged;

                iterInGameCard.SetCostActive(!isActive);
                iterInGameCard.SetProgressParentActive(isActive);
            }
            // Repositions the grid after slots were shown or hidden, then replays the card tween
            // forward.
            this._openCardListGrid.Reposition();
            this._openCardPlayTween.Play(true);

            // 최대 트로피와 진입시 트로피 UI 활성화 조절
            bool isShowMaxTrophyUI = this._trophyUIComponent.isMaxTrophy;
            // Reads isMaxTrophy after SetData has run for this tier; both max-trophy labels are
            // shown or hidden together.
            _maxTrophyLabel.gameObject.SetActive(isShowMaxTrophyUI);
            _maxTrophyEntryInfoLabel.gameObject.SetActive(isShowMaxTrophyUI);

            // 정보 보기 버튼 활성화 조절
            _mapInformationPopupOpenButton.gameObject.SetActive(currentHaveTier >= LadderTier.Show1);

            // 이야기 감상 버튼 활성화 조절
            bool isActiveWatch = false;
            // Prologue always gets the story button; other tiers get it only when their table
            // names a scenario prefab. For a locked tier, every widget and all three button color
            // states turn gray, so hover and press do not bring back white.
            if (_currentInfoTier == LadderTier.Prologue)
                isActiveWatch = true;
            else
                isActiveWatch = infoLadderTierTableData.scenarioPrefab.HasStringValue();

            if (isActiveWatch)
            {
                Color color = currentHaveTier < _currentInfoTier ? Color.gray : Color.white;

                for (int i = 0; i < this._watchingStoryButtonWidgetArray.Length; i++)
                    this._watchingStoryButtonWidgetArray[i].color = color;

                this._watchingStoryButton.defaultColor = this._watchingStoryButton.hover = this._watchingStoryButton.pressed = color;
            }
            _watchingStoryButton.gameObject.SetActive(isActiveWatch);

            // 내 맵 설정 버튼
            bool isActiveSaveMapButton = _currentInfoTier <= GSingleton<StorageUser>.instance.userData.maxTier;
            // Only tiers up to the player's highest reached tier can be saved. The button shows
            // the selected sprite when this tier equals the saved one.
            if (isActiveSaveMapButton)
            {
                int prefsValue = PJPlayerPrefs.GetInt(PJConst.SAVE_MAP_TIER + GSingleton<StorageUser>.instance.userNo);
                this._saveMapButton.normalSprite = (int)_currentInfoTier == prefsValue ? SAVE_MAP_BUTTON_SELECTED : SAVE_MAP_BUTTON;
            }
            _saveMapButton.gameObject.SetActive(isActiveSaveMapButton);
        }

        private void ChangeToPrevInfo()
        {
            long currentTicks = System.DateTime.UtcNow.Ticks;
            // Presses within one second of the last accepted change are ignored.
            if (currentTicks < this._mapInfoChangePossibleTimeTicks)
                return;

            this._mapInfoChangePossibleTimeTicks = currentTicks + MAP_INFO_CHANGE_GAP;

            this._currentInfoTier--;

            // Stepping below Prologue wraps to _limitTier; for example, pressing left on Prologue
            // shows the limit tier.
            if (this._currentInfoTier  < LadderTier.Prologue)
                this._currentInfoTier = this._limitTier;

            // Only the tier index changes here; the page itself is not redrawn in this method.
            if (this._refreshLobbyDataAction != null)
                this._refreshLobbyDataAction();
        }

        private void ChangeToNextInfo()
        {
            long currentTicks = System.DateTime.UtcNow.Ticks;
            if (currentTicks < this._mapInfoChangePossibleTimeTicks)
                return;

            this._mapInfoChangePossibleTimeTicks = currentTicks + MAP_INFO_CHANGE_GAP;

            this._currentInfoTier++;
            // Stepping past _limitTier wraps back to Prologue.
            if (this._currentInfoTier > this._limitTier)
                this._currentInfoTier = LadderTier.Prologue;

            if (this._refreshLobbyDataAction != null)
                this._refreshLobbyDataAction();
        }

        private void OpenMapInformationPopup()
        {
            MapInfomationPopup popup = PopupBase.GetPopup<MapInfomationPopup>(UIPopupNo.kMapInfomation);
            // The popup is opened before SetPopup receives the tier being viewed.
            popup.OpenPopup(false, true, true);
            popup.SetPopup(_currentInfoTier);
        }

        private void OpenCardInfoPopup()
        {
            // UIButton.current is the clicked card's button. Close cards do nothing, and
            // Prearranged cards only show a failure toast.
            InGameCard card = UIButton.current.GetComponent<InGameCard>();
            if (card == null)
            {
                QUADABEX.Debug.LogError("[ContensMainView] OpenCardInfoPopup, inGameCard is null");
                return;
            }

            if (card.cardData.cardTableData.cardPublicType == CardPublicType.Close)
                return;

            if (card.cardData.cardTableData.cardPublicType == CardPublicType.Prearranged)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(401), "Sound/Se/", "failure_sound");
                return;
            }

            UserCardInfoPopup popup = PopupBase.GetPopup<UserCardInfoPopup>(UIPopupNo.kUserCardInfoPopupWithoutButton);
            popup.OpenPopup(false, true, true);
            popup.SetData(card.cardData, DeckInfoItem.CardInfoItemType.kInfo);
        }

        private void SaveMapButtonClick()
        {
            LadderTier prefsValue = (LadderTier)PJPlayerPrefs.GetInt(PJConst.SAVE_MAP_TIER + GSingleton<StorageUser>.instance.userNo);
            // Saving the tier that is already saved only shows a failure toast. Otherwise a
            // success toast names the tier and its lobby resource name.
            if (_currentInfoTier == prefsValue)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(941), "Sound/Se/", "failure_sound");
                return;
            }

            TableLadderTierData ladderTierData = TableLadderTier.GetData((int)_currentInfoTier);
            string messageFormat = string.Format(TableUIString.GetUIString(939), FENNODEXUtil.GetTierName(_currentInfoTier), ladderTierData.lobbyResourceName);
            FENNODEXUtil.OnToastMessageAndEffectSound(messageFormat, "Sound/Se/", "success_sound");


            // Stores the tier under the same per-user key that Initialize reads, then runs SetUI
            // so the save button switches to the selected sprite.
            PJPlayerPrefs.SetInt(PJConst.SAVE_MAP_TIER + GSingleton<StorageUser>.instance.userNo, (int)_currentInfoTier);
            SetUI();
        }

        private void OpenWatchingStoryMessagePopup()
        {
            // The story of a tier above the player's current tier is refused with a toast.
            // Otherwise a yes/no popup asks first, with WatchingStory as its confirm callback.
            if (GSingleton<StorageUser>.instance.userData.tier < _currentInfoTier)
            {
                string warnningMessage = string.Format(TableUIString.GetUIString(932), FENNODEXUtil.GetTierName(_currentInfoTier));
                FENNODEXUtil.OnToastMessageAndEffectSound(warnningMessage, "Sound/Se/", "failure_sound");
                return;
            }

            string messageString = string.Format(TableUIString.GetUIString(906), FENNODEXUtil.GetTierName(_currentInfoTier));

            GlobalMessagePopup globalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
            globalMessagePopup.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                                         TableUIString.GetUIString(404),
                                         messageString,
                                         TableUIString.GetUIString(311),
                                         this.WatchingStory,
                                         TableUIString.GetUIString(312));
        }

        private void WatchingStory()
        {
            // Prologue sets Lobby as the next scene and then switches to the Synopsis scene. Every
            // other tier plays in a SynopsisPlayPopup opened over the lobby.
            if (_currentInfoTier == LadderTier.Prologue)
            {
                SynopsisView.SetNextScene(SceneList.Lobby);
                SceneChanger.ChangeScene(SceneList.Synopsis);
                return;
            }

            SynopsisPlayPopup synopsisPopup = PopupBase.GetPopup<SynopsisPlayPopup>(UIPopupNo.kSynopsisPlayPopup);
            synopsisPopup.SetDataWithOpenPopup(_currentInfoTier);
        }
    }
}
