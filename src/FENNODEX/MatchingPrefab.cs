/*
 * Shows and drives the matchmaking wait popup: it counts up elapsed wait time, shows the server's
 * estimated wait, the deck's cards, the season or round titles, the deck name and a background
 * picked by battle mode. Initialize must run once first, because it finds the child widgets,
 * builds the card slots and wires the cancel button. Each SetData call then refreshes every
 * section for the given match data and restarts the one-second counter. The elapsed seconds in
 * _matchingProgressTime are shared by the counter, the cancel handler, SuccessMatching's vibration
 * check and the analytics calls, and OnDisable resets them.
 */
namespace FENNODEX
{
    using QUADABEX;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class MatchingPrefab : MonoBehaviour
    {
        private const string MATCHING_PREFAB_CARD_LIST_PATH = "ListItem/DeckCardInfoForMatchingPopup";
        /// <summary>
        /// One cached one-second wait, reused on every loop of UpdateFont instead of allocating a
        /// new one each tick.
        /// </summary>
        private static WaitForSeconds WAIT_FOR_SECOND = new WaitForSeconds(1f);
        /// <summary>
        /// One card display per child of the card-list parent, built once in Initialize and
        /// refilled by SetCardListUI.
        /// </summary>
        private List<DeckInfoItem> _deckCardList = new List<DeckInfoItem>();
        private UILabel _deckNameLabel;
        /// <summary>
        /// Background instances cached per battle mode, so each mode's prefab is created at most
        /// once and later only toggled.
        /// </summary>
        private Dictionary<QUADABEX.BattleModeType, GameObject> _matchingBackgroundDictionary = new Dictionary<QUADABEX.BattleModeType, GameObject>();
        private UILabel _matchingEstimateTimeLabel;
        /// <summary>
        /// Seconds of waiting after which a successful match triggers vibration; 15 unless
        /// Initialize finds the init table row.
        /// </summary>
        private float _matchingAlertTime = 15f;
        private UIButton _matchingAlertOptionButton;
        private GameObject _matchingAlertOptionSelectedObject;
        private UIButton _matchingCancelButton;
        private UILabel _matchingProgressTimeLabel;
        private Transform _matchingBackgroundParent;
        /// <summary>
        /// Whole seconds counted by UpdateFont, not measured clock time.
        /// </summary>
        private float _matchingProgressTime;
        private QUADABEX.BattleModeType _battleModeType;
        private MatchmakingManager.MatchingData _matchingDataReference;
        private Action _disappearAction;
        private UILabel _seasonNameLabel;
        private UILabel _seasonTitleLabel;
        private bool _isInitialize;

        /// <summary>
        /// Cancel handler wired to the cancel button in Initialize.
        /// </summary>
        private void MatchingCancel()
        {
            QUADABEX.Debug.Log("[MatchingPrefab] MatchingCancel");
            // The button is disabled only when the manager accepts the cancel request, which
            // blocks repeated requests; SetData turns it back on.
            if (MonoSingleton<MatchmakingManager>.instance.RequestCurrentMatchingCancel())
            {
                _matchingCancelButton.isEnabled = false;
            }
            // The cancel analytics are sent whether or not the request was accepted, with the
            // seconds waited so far.
            GSingleton<UnityAnalyticsManager>.instance.SendBattleCancelLog(this._battleModeType, this._matchingProgressTime);
        }

        private void OnDisable()
        {
            // Stopping by name only stops a coroutine that was started by name, which is why
            // SetData starts UpdateFont with a string.
            base.StopCoroutine("UpdateFont");
            // Resets the count so a later SuccessMatching or cancel does not see time left over
            // from an earlier wait.
            _matchingProgressTime = 0f;
            if (_disappearAction != null)
            {
                _disappearAction.Invoke();
            }
        }

        /// <summary>
        /// Shows elapsed wait time as mm:ss and ticks once per second until stopped by name.
        /// </summary>
        protected System.Collections.IEnumerator UpdateFont()
        {
            _matchingProgressTime = 0;
            while (true)
            {
                // Minutes are not capped at 59: for example, 75 seconds shows "01:15" and 3600
                // seconds shows "60:00".
                int matchingProgressTimeMin = (int)_matchingProgressTime / 60;
                int matchingProgressTimeSec = (int)_matchingProgressTime % 60;
                _matchingProgressTimeLabel.text = string.Format("{0:D2}:{1:D2}", matchingProgressTimeMin, matchingProgressTimeSec);
                yield return WAIT_FOR_SECOND;
                // Incremented after the wait, so the first frame shows "00:00".
                _matchingProgressTime += 1;
            }
        }

        /// <summary>
        /// Reports a finished match, first vibrating the device if the wait lasted longer than the
        /// alert threshold.
        /// </summary>
        public void SuccessMatching(QUADABEX.BattleModeType battleModeType)
        {
            // Vibration needs both a wait strictly longer than _matchingAlertTime and the vibrate
            // option on; the option is read as false when it is not set.
            if (this._matchingProgressTime > this._matchingAlertTime && GSingleton<GameOptionController>.instance.GetSettingBoolean(GameOptionController.OptionFlag.VIBRATE, false))
            {
                Handheld.Vibrate();
                QUADABEX.Debug.Log("[MatchingPrefab] SuccessMatching. VIBRATE----------");
            }
            GSingleton<UnityAnalyticsManager>.instance.SendBattleLog(battleModeType, this._matchingProgressTime);
            GSingleton<UnityAnalyticsManager>.instance.SendBattleCardLog(battleModeType, this._deckCardList);
        }

        /// <summary>
        /// Binds the child widgets and builds the card slots. It returns at once after the first
        /// successful call, so the disappear callback from a later call is ignored.
        /// </summary>
        public void Initialize(Action disappearAction)
        {
            if (this._isInitialize)
            {
                return;
            }
            // The integer keys used below (1, 2, 11, 12, 21, 22, 30, 99) are the values of the
            // Parts enum.
            Dictionary<int, GameObject> childGameObjectDictionary = TREE.GetChildList<GameObject>(base.gameObject);
            this._matchingProgressTimeLabel = childGameObjectDictionary[1].GetComponent<UILabel>();
            this._matchingEstimateTimeLabel = childGameObjectDictionary[2].GetComponent<UILabel>();
            this._seasonTitleLabel = childGameObjectDictionary[11].GetComponent<UILabel>();
            this._seasonNameLabel = childGameObjectDictionary[12].GetComponent<UILabel>();
            Dictionary<int, GameObject> cardListParentDictionary = TREE.GetChildList<GameObject>(childGameObjectDictionary[21]);
            // A card display prefab is created under each child of part 21, so the number of card
            // slots equals that child count.
            foreach (KeyValuePair<int, GameObject> objectMap in cardListParentDictionary)
            {
                GameObject go = objectMap.Value;
                DeckInfoItem cardPrefab = ResourceLoader.CreatePrefab("ListItem/DeckCardInfoForMatchingPopup", go.transform, false).GetComponent<DeckInfoItem>();
                this._deckCardList.Add(cardPrefab);
            }
            this._deckNameLabel = childGameObjectDictionary[22].GetComponent<UILabel>();
            this._matchingBackgroundParent = childGameObjectDictionary[30].transform;
            this._matchingCancelButton = childGameObjectDictionary[99].GetComponent<UIButton>();
            EventDelegate.Add(this._matchingCancelButton.onClick, new EventDelegate.Callback(this.MatchingCancel));
            this._disappearAction = disappearAction;
            // Row 1 of the init table overrides the default vibration threshold when that row
            // exists.
            TableInitTableData tableData = TableInitTable.GetData(1);
            if (tableData != null)
            {
                _matchingAlertTime = tableData.inGameStartVibration;
            }
            this._isInitialize = true;
        }

        /// <summary>
        /// Refreshes the whole popup from new match data and restarts the elapsed counter.
        /// </summary>
        public void SetData(ref MatchmakingManager.MatchingData matchingData)
        {
            // The reference is stored before validation, so null or unusable data is still kept
            // while the labels keep their previous contents.
            this._matchingDataReference = matchingData;
            if (this._matchingDataReference == null)
            {
                return;
            }
            else if (!this._matchingDataReference.IsUsableData())
            {
                return;
            }
            this._battleModeType = matchingData.battleModeType;
            {
                // The estimate arrives in milliseconds: 95000 gives 95 seconds, which shows as
                // "01:35".
                float remainTime = matchingData.matchingEstimatedTime / 1000f;
                int min = (int)remainTime / 60;
                int sec = (int)remainTime % 60;
                this._matchingEstimateTimeLabel.text = string.Format("{0:D2}:{1:D2}", min, sec);
            }
            this.SetCardListUI();
            this.SetTitleAndDeckNameUI();
            this.SetMatchingBackground();
            this._matchingCancelButton.isEnabled = true;
            // A coroutine cannot be started on an inactive object, so the counter only restarts
            // when the popup is active in the hierarchy.
            if (base.gameObject.activeInHierarchy)
            {
                // Stopping first ensures only one counter runs, and UpdateFont itself resets the
                // elapsed time to zero.
                base.StopCoroutine("UpdateFont");
                base.StartCoroutine("UpdateFont");
            }
        }

        /// <summary>
        /// Collects the current deck's cards for the battle mode and pushes them into the card
        /// slots in order.
        /// </summary>
        public void SetCardListUI()
        {
            List<CardData> cardList = new List<CardData>();
            switch (this._battleModeType)
            {
                // Every mode except KingdomBattle shows the player's current deck, looked up card
                // by card from stored user data.
                default:
                    {
                        OutGameDeckData deckData = GSingleton<StorageUser>.instance.userData.privateUserData.currentDeckData;
                        ulong cardUnitNo = 0;
                        for (int loop1 = 0; loop1 < deckData.cardUnitNoList.Count; loop1++)
                        {
                            cardUnitNo = deckData.cardUnitNoList[loop1];
                            CardData ownCardData = GSingleton<StorageUser>.instance.GetCardData(cardUnitNo);
                            cardList.Add(ownCardData);
                        }
                    }
                    break;
                // Kingdom battles use the kingdom's deck stored under key 1, with card data taken
                // from the kingdom itself.
                case QUADABEX.BattleModeType.KingdomBattle:
                    {
                        KingdomData currentKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());
                        if (currentKingdomData == null)
                        {
                            QUADABEX.Debug.LogError("[MatchingPrefab] SetCardListUI, kingdomData is null");
                            return;
                        }
                        KingdomDeckData deckDataKingdom = currentKingdomData.kingdomDeckDataDictionary[1];
                        if (deckDataKingdom == null)
                        {
                            QUADABEX.Debug.LogError("[MatchingPrefab] SetCardListUI, kingdomDeckData is null");
                            return;
                        }
                        ulong cardUnitNo = 0;
                        for (int loop1 = 0; loop1 < deckDataKingdom.cardUnitNoList.Count; loop1++)
                        {
                            cardUnitNo = deckDataKingdom.cardUnitNoList[loop1];
                            CardData kingdomCardData = currentKingdomData.GetKingdomCardData(cardUnitNo);
                            cardList.Add(kingdomCardData);
                        }

                    }
                    break;
            }

            // Fills the smaller of the slot count and the card count; for example, with 8 slots
            // and 6 cards, slots 7 and 8 keep whatever they showed before.
            for (int loop1 = 0; loop1 < this._deckCardList.Count; loop1++)
            {
                if (loop1 >= cardList.Count)
                {
                    break;
                }
                this._deckCardList[loop1].SetData(cardList[loop1], DeckInfoItem.CardInfoItemType.kNone, 0);
                // Gauges are hidden for every filled slot.
                this._deckCardList[loop1].SetCardInfoGaugeParentActive(false);
            }
        }

        /// <summary>
        /// Chooses the season title, the season or round name and the deck name for the current
        /// mode, then writes all three labels.
        /// </summary>
        private void SetTitleAndDeckNameUI()
        {
            string seasonTitle = string.Empty;
            string seasonName = string.Empty;
            string deckName = string.Empty;
            switch (this._battleModeType)
            {
                // Ladder and all plunder modes show the player's tier name as the title, with the
                // tier table's lobby resource name as the subtitle.
                case QUADABEX.BattleModeType.Ladder:
                case QUADABEX.BattleModeType.Plunder:
                case QUADABEX.BattleModeType.PlunderNormal:
                case QUADABEX.BattleModeType.PlunderHard:
                case QUADABEX.BattleModeType.PlunderHell:
                    LadderTier tierData = GSingleton<StorageUser>.instance.userData.tier;
                    TableLadderTierData tableData = TableLadderTier.GetData((int)tierData);
                    if (tableData != null)
                    {
                        seasonName = tableData.lobbyResourceName;
                    }
                    seasonTitle = FENNODEXUtil.GetTierName(GSingleton<StorageUser>.instance.userData.tier);
                    // A deck name the player edited is stored in encrypted prefs under the prefix
                    // plus deck number; when it is missing, UI string 741 is formatted with the
                    // deck number.
                    string key = PJConst.DECK_NAME_PREFIX + GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo;
                    string editedDeckName = EncryptedPlayerPrefs.GetString(key);
                    if (string.IsNullOrEmpty(editedDeckName))
                    {
                        editedDeckName = string.Format(TableUIString.GetUIString(741), GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo);
                    }
                    deckName = editedDeckName;
                    break;
                case QUADABEX.BattleModeType.KingdomBattle:
                    {
                        KingdomScheduleData seasonScheduleData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomScheduleData(KingdomBattleScheduleType.Season);
                        List<KingdomScheduleData> roundScheduleDataList = GSingleton<KingdomDataPoolManager>.instance.GetKingdomScheduleDataList(KingdomBattleScheduleType.Round);
                        // Without a season schedule, both the title and the subtitle stay empty
                        // for kingdom battles.
                        if (seasonScheduleData != null)
                        {
                            DateTime seasonStartTime = Util.ConvertUnixTimeToDateTime(seasonScheduleData.startTime);
                            DateTime seasonEndTime = Util.ConvertUnixTimeToDateTime(seasonScheduleData.endTime);
                            seasonTitle = string.Format(TableUIString.GetUIString(387), seasonScheduleData.no);
                            // Uses the first round whose start has passed on lobby server time and
                            // whose end has not; if no round matches, the subtitle stays empty.
                            for (int loop = 0; loop < roundScheduleDataList.Count; loop++)
                            {
                                DateTime roundStartTime = Util.ConvertUnixTimeToDateTime(roundScheduleDataList[loop].startTime);
                                DateTime roundEndTime = Util.ConvertUnixTimeToDateTime(roundScheduleDataList[loop].endTime);
                                bool isStartTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, roundStartTime);
                                bool isEndTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, roundEndTime);
                                if (isStartTimeOver == true && isEndTimeOver != true)
                                {
                                    seasonName = string.Format(TableUIString.GetUIString(388), roundScheduleDataList[loop].kingdomBattleRoundIndex);
                                    break;
                                }
                            }
                        }
                        deckName = TableUIString.GetUIString(742);
                    }
                    break;
                case QUADABEX.BattleModeType.FriendshipBattle:
                    seasonTitle = TableUIString.GetUIString(95);
                    seasonName = string.Empty;
                    string keyFriend = PJConst.DECK_NAME_PREFIX + GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo;
                    string editedDeckNameFriend = EncryptedPlayerPrefs.GetString(keyFriend);
                    if (string.IsNullOrEmpty(editedDeckNameFriend))
                    {
                        editedDeckNameFriend = string.Format(TableUIString.GetUIString(741), GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo);
                    }
                    deckName = editedDeckNameFriend;
                    break;
                case QUADABEX.BattleModeType.KingdomFriendshipBattle:
                    seasonTitle = TableUIString.GetUIString(96);
                    seasonName = string.Empty;
                    string keyKingdomFriend = PJConst.DECK_NAME_PREFIX + GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo;
                    string editedDeckNameKingdomFriend = EncryptedPlayerPrefs.GetString(keyKingdomFriend);
                    if (string.IsNullOrEmpty(editedDeckNameKingdomFriend))
                    {
                        editedDeckNameKingdomFriend = string.Format(TableUIString.GetUIString(741), GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo);
                    }
                    deckName = editedDeckNameKingdomFriend;
                    break;
                // Unlisted modes leave all three strings empty, so the labels below are cleared.
                default:
                    break;
            }
            this._seasonTitleLabel.text = seasonTitle;
            this._seasonNameLabel.text = seasonName;
            this._deckNameLabel.text = deckName;
        }

        /// <summary>
        /// Shows only the background belonging to the current battle mode, creating it on first
        /// use.
        /// </summary>
        private void SetMatchingBackground()
        {
            GameObject currentMatchingBackground = null;

            // The prefab is created and cached only once per mode; if the name is empty or
            // creation fails, nothing is cached and the next call tries again.
            if (!this._matchingBackgroundDictionary.ContainsKey(this._battleModeType))
            {
                string prefabName = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData).GetBattleModeMatchingPrefabName(this._battleModeType);
                if (FENNODEXUtil.HasStringValue(prefabName))
                {
                    currentMatchingBackground = ResourceLoader.CreatePrefab(prefabName, this._matchingBackgroundParent, false);
                    if (currentMatchingBackground != null)
                    {
                        this._matchingBackgroundDictionary.Add(this._battleModeType, currentMatchingBackground);
                    }
                }
            }

            // Every cached background is turned off except the current mode's, so a mode without a
            // background leaves none visible.
            foreach (KeyValuePair<QUADABEX.BattleModeType, GameObject> batkgroundInfo in this._matchingBackgroundDictionary)
            {
                QUADABEX.BattleModeType currentModeType = batkgroundInfo.Key;
                currentMatchingBackground = batkgroundInfo.Value;
                currentMatchingBackground.SetActive((currentModeType == this._battleModeType));
            }
        }


        /// <summary>
        /// Child indices that TREE.GetChildList keys the popup's children by in Initialize.
        /// </summary>
        private enum Parts
        {
            kMatchingProgressTimeLabel = 1,
            kMatchingEstimateTimteLabel = 2,

            kSeasonTitleLabel = 11,
            kSeasonNameLabel = 12,

            kCardListParent = 21,
            kDeckNameLabel = 22,

            kMatchingBackgroundParent = 30,

            kMatchingAlertButton = 41,
            kMatchingCancelButton = 99,
        }

        private enum MatchingAlertButtonParts
        {
            kSelected = 1,
        }

    }
}
