/*
 * Shows one kingdom's deck cards, castle and guardian levels and stats, and kingdom scores, and
 * limits deck setting to a server-time window. OpenViewWithSetData requests the kingdom info; a
 * banished user is sent to the kingdom view with a toast, otherwise the returned KingdomData is
 * stored and OpenView runs SetData and then SetUI. SetUI is the single refresh point: it is also
 * the end action of both timers and the success callback of a castle or guardian upgrade. Each run
 * rebuilds the card list, the stat panels and the deck-setting button state from _kingdomData.
 * Upgrade and deck-setting controls show only when the kingdom is the user's own and the user is
 * its king.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class KingdomBattleInfoView : ContentsUIBase
	{
		/// <summary>
		/// Resource path of the card item prefab that CreateCardInfoItem instantiates under the
		/// card grid.
		/// </summary>
		private const string CARD_INFO_ITEM = "ListItem/DeckCardInfoForKingdom";

		/// <summary>
		/// The sub-enums below are keys into the dictionaries that TREE.GetChildList builds from a
		/// part's children, so their values must match those child keys.
		/// </summary>
		private enum Parts : int
		{
			kBattleInfoViewButton = 1,
			kCardViewButton = 2,

			kKingdomDeckNameLabel = 3,
			kDeckParent = 10,

			kDeckSettingRemainingTime = 11,

			kKingdomCastleStatsParent = 12,
			kKingdomGuardianStatsParent = 13,

			kKingdomStatsParent = 20,

			kBackButton = 99
		}
		private enum DeckParts : int
		{
			kGrid = 1,

			kDeckSettingButton = 2
		}
		private enum DeckSettingButtonParts : int
		{
			kIcon = 1,
		}
		private enum NonUnitInfoParts : int
		{
			kLv = 1,
			kUpgradeButton = 2,

			kStatsParent = 10
		}
		private enum NonUnitStats : int
		{
			kHp = 1,
			kDamage = 2,
			kAttackSpeed = 3,
			kDamagePerSecond = 4
		}
		private enum NonUnitStatsParts : int
		{
			kValue = 1
		}
		/// <summary>
		/// These values are both the child keys under the kingdom stats part and the keys of
		/// _kingdomStatsDictionary, which SetUI indexes directly; a missing child makes that lookup
		/// throw.
		/// </summary>
		private enum KingdomStats : int
		{
			kKingdomLv = 1,
			kCastleLv = 2,
			kGuardianLv = 3,
			kRoundRanking = 4,
			kRoundScore = 5,
			kSeasonRanking = 6,
			kSeasonScore = 7
		}
		private enum KingdomStatsParts : int
		{
			kValue = 1
		}

		#region UI 항목

		// 카드 정보 리스트
		private UILabel _kingdomDeckNameLabel;
		private UIGrid _kingdomCardListGrid;
		/// <summary>
		/// Pool of card items: SetDeckCardList adds items and hides surplus ones but never destroys
		/// them, so Count is the largest deck shown so far.
		/// </summary>
		private List<KingdomCardInfoItem> _kingdomCardInfoItemList = new List<KingdomCardInfoItem>();

		private UIButton _kingdomDeckSettingButton;
		private UISprite _kingdomDeckSettingButtonIconSprite;
		private UILabel _deckSettingRemainingTimeLabel;

		private GameObject _kingdomCastleStatsParent;
		private UILabel _kingdomCastleLvLabel;
		private UIButton _kingdomCastleUpgradeButton;
		/// <summary>
		/// SetUI indexes this by 0 up to Count - 1, so the stat children must be keyed from 0
		/// without gaps.
		/// </summary>
		private Dictionary<int, CardInfoSingleStatItem> _kingdomCastleStatsDictionary;

		private GameObject _kingdomGuardianStatsParent;
		private UILabel _kingdomGuardianLvLabel;
		private UIButton _kingdomGuaridanUpgradeButton;
		private Dictionary<int, CardInfoSingleStatItem> _kingdomGuardianStatsDictionary;

		private Dictionary<int, UILabel> _kingdomStatsDictionary = new Dictionary<int, UILabel>();
		#endregion UI 항목

		private TableKingdomData _kingdomTableData;
		private TableKingdomInfoData _kingdomInfoTableData;

		private KingdomData _kingdomData;


		// 데이터 설정 시기
		private bool _isKingdomDeckSettingTime;
		/// <summary>
		/// The window times and the flag are left as the last SetUI computed them, and
		/// DeckSettingButtonClick reads them from there.
		/// </summary>
		private DateTime? _kingdomDeckSettingStartTime;
		private DateTime? _kingdomDeckSettingEndTime;

		/// <summary>
		/// The start timer waits for the window to open and the end timer counts down to its close;
		/// both finish by calling SetUI, which recomputes the window and arms whichever timer then
		/// applies.
		/// </summary>
		private FENNODEXTimer _kingdomDeckSettingStartTimer;
		private FENNODEXTimer _kingdomDeckSettingEndTimer;

		protected override void OnInitialize()
		{
			#region UI 할당
			UIButton cardViewButton = parts[(int)Parts.kCardViewButton].GetComponent<UIButton>();
			EventDelegate.Add(cardViewButton.onClick, CardViewButtonClick);

			///////////////////////////////////////////////////////////////////////
			// 카드 정보
			this._kingdomDeckNameLabel = parts[(int)Parts.kKingdomDeckNameLabel].GetComponent<UILabel>();

			Dictionary<int, GameObject> tempChildren = TREE.GetChildList<GameObject>(parts[(int)Parts.kDeckParent]);
			this._kingdomCardListGrid = tempChildren[(int)DeckParts.kGrid].GetComponent<UIGrid>();
			this._kingdomDeckSettingButton = tempChildren[(int)DeckParts.kDeckSettingButton].GetComponent<UIButton>();
			EventDelegate.Add(this._kingdomDeckSettingButton.onClick, DeckSettingButtonClick);

			tempChildren = TREE.GetChildList<GameObject>(this._kingdomDeckSettingButton.gameObject);
			this._kingdomDeckSettingButtonIconSprite = tempChildren[(int)DeckSettingButtonParts.kIcon].GetComponent<UISprite>();

			this._deckSettingRemainingTimeLabel = parts[(int)Parts.kDeckSettingRemainingTime].GetComponent<UILabel>();

			// 성 스탯
			this._kingdomCastleStatsParent = parts[(int)Parts.kKingdomCastleStatsParent];

			tempChildren = TREE.GetChildList<GameObject>(this._kingdomCastleStatsParent);
			this._kingdomCastleLvLabel = tempChildren[(int)NonUnitInfoParts.kLv].GetComponent<UILabel>();
			this._kingdomCastleUpgradeButton = tempChildren[(int)NonUnitInfoParts.kUpgradeButton].GetComponent<UIButton>();
			EventDelegate.Add(this._kingdomCastleUpgradeButton.onClick, KingdomCastleUpgradeButtonClick);

			GameObject tempGoParent = tempChildren[(int)NonUnitInfoParts.kStatsParent];
			// Castle stat items are keyed by child key, and SetUI pairs key i with the i-th
			// unitInfoList entry.
			this._kingdomCastleStatsDictionary = TREE.GetChildList<CardInfoSingleStatItem>(tempGoParent);

			// 수호 골렘 스탯
			this._kingdomGuardianStatsParent = parts[(int)Parts.kKingdomGuardianStatsParent];

			tempChildren = TREE.GetChildList<GameObject>(this._kingdomGuardianStatsParent);
			this._kingdomGuardianLvLabel = tempChildren[(int)NonUnitInfoParts.kLv].GetComponent<UILabel>();
			this._kingdomGuaridanUpgradeButton = tempChildren[(int)NonUnitInfoParts.kUpgradeButton].GetComponent<UIButton>();
			EventDelegate.Add(this._kingdomGuaridanUpgradeButton.onClick, KingdomGuardianUpgradeButtonClick);

			tempGoParent = tempChildren[(int)NonUnitInfoParts.kStatsParent];
			tempChildren = TREE.GetChildList<GameObject>(tempGoParent);
			this._kingdomGuardianStatsDictionary = TREE.GetChildList<CardInfoSingleStatItem>(tempGoParent);

			// 왕국 스탯
			tempChildren = TREE.GetChildList<GameObject>(parts[(int)Parts.kKingdomStatsParent]);
			// Each child key is cast to KingdomStats, and the UILabel of that child's kValue child
			// is stored under it; Add throws on a key already present, so a second OnInitialize
			// would fail here.
			IDictionaryEnumerator ide = tempChildren.GetEnumerator();
			while (ide.MoveNext())
			{
				KingdomStats tempStatName = (KingdomStats)ide.Key;
				tempGoParent = (ide.Value as GameObject);

				UILabel tempKingdomStatValueLabel = TREE.GetChildList<GameObject>(tempGoParent)[(int)KingdomStatsParts.kValue].GetComponent<UILabel>();

				this._kingdomStatsDictionary.Add((int)tempStatName, tempKingdomStatValueLabel);
			}
			#endregion UI 할당

			// Timers are added as components on this view's object and share its lifetime.
			this._kingdomDeckSettingStartTimer = this.gameObject.AddComponent<FENNODEXTimer>();
			this._kingdomDeckSettingStartTimer.SetTimerAction(DeckSettingStartWaitingTimerAction);
			this._kingdomDeckSettingStartTimer.SetTimeEndAction(SetUI);

			this._kingdomDeckSettingEndTimer = this.gameObject.AddComponent<FENNODEXTimer>();
			this._kingdomDeckSettingEndTimer.SetTimerAction(DeckSettingEndTimerAction);
			this._kingdomDeckSettingEndTimer.SetTimeEndAction(SetUI);

			UIButton backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
			EventDelegate.Add(backButton.onClick, BackButtonClick);

			// Row 1 of the kingdom table is used for every kingdom; SetUI reads its castle and
			// guardian card links from it.
			this._kingdomTableData = TableKingdom.GetData(1);
		}

		public void OpenViewWithSetData()
		{
			ulong tempKingdomNo = StorageUser.instance.userData.GetUserKingdomNo();
			GSingleton<GameInfoNetManager>.instance.RequestKingdomInfo(tempKingdomNo, (KingdomData kingdomData, bool isBanishedUser) =>
			{
				// Banished users never reach OpenView; the view stack is reset to the contents
				// main view and the kingdom view is opened with a toast from UI string 412.
				if (isBanishedUser == true)
				{
					// 추방 당했었음
					// BackButton을 관리하는 Singleton에 등록된 View들을 모두 닫는다
					MonoSingleton<BackButton>.instance.CloseAllOpenView();
					// BackButton을 관리하는 Singleton에 특정 View를 넣는다
					MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
					// 왕국 가입
					GetView(UIViewNo.kKingdomView).OpenView();

					MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(412), 0.75f, 0);

				}
				else
				{
					// Stored before OpenView so that SetData and SetUI read this kingdom.
					this._kingdomData = kingdomData;

					this.OpenView();
				}
			}, false);
		}
		/// <summary>
		/// SetData has to run before SetUI, because it loads _kingdomInfoTableData, whose upgrade
		/// limits SetUI reads.
		/// </summary>
		public override void OpenView()
		{
			base.OpenView();

			SetData();
			SetUI();
		}

		public override void CloseView()
		{
			base.CloseView();
		}

		private void SetData()
		{
			if (this._kingdomData == null)
			{
				Debug.LogError("[KingdomBattleInfoView] SetData, _kingdomData is null");
				return;
			}

			// The info row is chosen by kingdom level; a level-3 kingdom reads row 3's camp and
			// guardian upgrade limits.
			this._kingdomInfoTableData = TableKingdomInfo.GetData(this._kingdomData.kingdomLevel);

			// Clears the window left by an earlier open, so stale times are not reused before
			// SetUI reloads them.
			this._isKingdomDeckSettingTime = false;
			this._kingdomDeckSettingStartTime = null;
			this._kingdomDeckSettingEndTime = null;
		}

		// <summary>
		// 시작시 데이터(TableData 또는 호출 시 넘긴 정보) 기반으로 UI 세팅
		// </summary>
		private void SetUI()
		{
			MonoSingleton<FixedUI>.instance.UpdateUISingleData(FixedUI.InfoType.kKingdomPoint);

			// 카드 정보 초기화
			this.SetDeckCardList();

			bool isOwnKingdom = false;
			// Both tests must hold: a member of this same kingdom who is not King gets the same
			// panels, but without any upgrade or deck-setting control.
			if (this._kingdomData.kingdomNo == StorageUser.instance.userData.GetUserKingdomNo() &&
				StorageUser.instance.userData.kingdomUserData.memberType == KingdomMemberType.King)
			{
				isOwnKingdom = true;
			}

			// 덱 설정 가능 시간 세팅 및 남은 시간 갱신
			this._isKingdomDeckSettingTime = false;
			// Stays "-" unless the end timer's tick action writes the remaining time.
			this._deckSettingRemainingTimeLabel.text = "-";
			// The && short-circuits, so for another kingdom GetKingdomSchedule is not called and
			// the stored times keep their earlier values, which are null right after SetData.
			if (isOwnKingdom && GSingleton<KingdomDataPoolManager>.instance.GetKingdomSchedule(KingdomBattleScheduleType.DeckSetting, out this._kingdomDeckSettingStartTime, out this._kingdomDeckSettingEndTime) == true)
			{
				if (this._kingdomDeckSettingStartTime != null && this._kingdomDeckSettingEndTime != null)
				{
					// Inside the window means start passed and end not passed; with start 10:00,
					// end 12:00 and server time 11:00, the flag is true.
					this._isKingdomDeckSettingTime = ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, (DateTime)this._kingdomDeckSettingStartTime) && !ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, (DateTime)this._kingdomDeckSettingEndTime);
				}

				// Outside the window with a known start, the start timer is armed toward that
				// start; its end action reruns SetUI to switch to the end timer.
				if (this._isKingdomDeckSettingTime == false && this._kingdomDeckSettingStartTime != null)
				{
					this._kingdomDeckSettingStartTimer.StartTimer((DateTime)this._kingdomDeckSettingStartTime, 5000);
				}
				else if (this._isKingdomDeckSettingTime == true)
				{
					this._kingdomDeckSettingEndTimer.StartTimer((DateTime)this._kingdomDeckSettingEndTime);
				}
			}

			// Outside the window the button is dimmed to dark grey; all four button colours get
			// the same value so hover and press do not brighten it.
			Color tempColor = (this._isKingdomDeckSettingTime == true) ? Color.white : new Color(0.2f, 0.2f, 0.2f);
			this._kingdomDeckSettingButtonIconSprite.color = tempColor;
			this._kingdomDeckSettingButton.defaultColor = tempColor;
			this._kingdomDeckSettingButton.hover = tempColor;
			this._kingdomDeckSettingButton.pressed = tempColor;

			// 덱 설정 버튼 활성화
			this._kingdomDeckSettingButton.gameObject.SetActive(isOwnKingdom);

			// 성 데이터 설정
			this._kingdomCastleUpgradeButton.gameObject.SetActive(isOwnKingdom);

			// 수호 골렘 데이터 설정
			this._kingdomGuaridanUpgradeButton.gameObject.SetActive(isOwnKingdom);

			int tempLevel = 0;
			int tempDefaultLevelLimit = 0;

			TableCardData tempCardTableData = null;
			TableUnitData tempUnitTableData = null;

			TableUnitStatData tempUnitStatTableData = null;

			TableCardInfoControlData tempCardInfoControlTableData = null;
			TableUnitStatControlData tempUnitStatControlTableData = null;

			// 성
			KingdomNonUnitCardData tempKingdomNonUnitCardData = this._kingdomData.GetKingdomNonUnitCardData(UnitSummonType.Camp);
			if (tempKingdomNonUnitCardData != null)
			{
				// tempLevel is zero-based: unitLevel 1 selects index 0 of statTableLinkList.
				tempLevel = tempKingdomNonUnitCardData.unitLevel - 1;

				// Stats come from a chain: castle card link to card, its unitInfo to the info
				// control row, its baseDataUnit to the unit, and the card's first stat link to the
				// stat control whose list gives the stat row for tempLevel.
				tempCardTableData = TableCard.GetData(this._kingdomTableData.kingdomCastleLink);
				tempCardInfoControlTableData = TableCardInfoControl.GetData(tempCardTableData.unitInfo);
				tempUnitTableData = TableUnit.GetData(tempCardInfoControlTableData.baseDataUnit);
				tempUnitStatControlTableData = TableUnitStatControl.GetData(tempCardTableData.unitLinkStatList[0]);
				tempUnitStatTableData = TableUnitStat.GetData(tempUnitStatControlTableData.statTableLinkList[tempLevel]);

				// 성 Level
				this._kingdomCastleLvLabel.text = string.Format(TableUIString.GetUIString(420), tempKingdomNonUnitCardData.unitLevel);

				// 성 레벨 업그레이드 버튼 활성화
				tempDefaultLevelLimit = this._kingdomInfoTableData.campUpgradeLimit;
				// With a camp limit of 5, a level-5 castle counts as at the limit, and the upgrade
				// button is hidden even for the king.
				bool isKingdomCastleLimitLevelUpgrade = (tempKingdomNonUnitCardData.unitLevel >= tempDefaultLevelLimit);
				this._kingdomCastleUpgradeButton.gameObject.SetActive(isOwnKingdom && !isKingdomCastleLimitLevelUpgrade);

				// 성 스탯
				for (int i = 0; i < tempCardInfoControlTableData.unitInfoList.Count; i++)
				{
					// If there are more info entries than stat items, the extra entries get no
					// item.
					if (i >= this._kingdomCastleStatsDictionary.Count)
					{
						break;
					}

					this._kingdomCastleStatsDictionary[i].gameObject.SetActive(true);

					this._kingdomCastleStatsDictionary[i].SetData(tempLevel, tempCardTableData, tempUnitTableData, tempUnitStatTableData, null, tempCardInfoControlTableData, i, false);
				}

				// Hides items beyond the info entries; with 4 items and 3 entries, item 3 is
				// hidden.
				for (int i = tempCardInfoControlTableData.unitInfoList.Count; i < this._kingdomCastleStatsDictionary.Count; i++)
				{
					this._kingdomCastleStatsDictionary[i].gameObject.SetActive(false);
				}

				// Re-shows the panel if an earlier SetUI hid it because the castle data was null.
				if (this._kingdomCastleStatsParent.activeInHierarchy == false)
				{
					this._kingdomCastleStatsParent.SetActive(true);
				}
			}
			else
			{
				Debug.LogError("[KingdomBattleInfoView] SetUI, tempKingdomNonUnitCardData is null (Camp)");

				this._kingdomCastleStatsParent.SetActive(false);
			}
			// Keeps the castle data before the variable is reused for the guardian, so the kingdom
			// stats below still show the castle's level.
			KingdomNonUnitCardData tempKingdomCastleCardData = tempKingdomNonUnitCardData;

			// 수호 골렘
			tempKingdomNonUnitCardData = this._kingdomData.GetKingdomNonUnitCardData(UnitSummonType.Guardian);
			// Mirrors the castle block, using the guardian card link and guardianUpgradeLimit.
			if (tempKingdomNonUnitCardData != null)
			{
				tempLevel = tempKingdomNonUnitCardData.unitLevel - 1;

				tempCardTableData = TableCard.GetData(this._kingdomTableData.kingdomGuardianLink);
				tempCardInfoControlTableData = TableCardInfoControl.GetData(tempCardTableData.unitInfo);
				tempUnitTableData = TableUnit.GetData(tempCardInfoControlTableData.baseDataUnit);
				tempUnitStatControlTableData = TableUnitStatControl.GetData(tempCardTableData.unitLinkStatList[0]);
				tempUnitStatTableData = TableUnitStat.GetData(tempUnitStatControlTableData.statTableLinkList[tempLevel]);

				// 수호 골렘 Level
				this._kingdomGuardianLvLabel.text = string.Format(TableUIString.GetUIString(420), tempKingdomNonUnitCardData.unitLevel);

				// 수호 골렘 레벨 업그레이드 버튼 활성화
				tempDefaultLevelLimit = this._kingdomInfoTableData.guardianUpgradeLimit;
				bool isKingdomGuardianLimitLevelUpgrade = (tempKingdomNonUnitCardData.unitLevel >= tempDefaultLevelLimit);
				this._kingdomGuaridanUpgradeButton.gameObject.SetActive(isOwnKingdom && !isKingdomGuardianLimitLevelUpgrade);

				// 수호 골렘 스탯
				for (int i = 0; i < tempCardInfoControlTableData.unitInfoList.Count; i++)
				{
					if (i >= this._kingdomGuardianStatsDictionary.Count)
					{
						break;
					}

					this._kingdomGuardianStatsDictionary[i].gameObject.SetActive(true);

					this._kingdomGuardianStatsDictionary[i].SetData(tempLevel, tempCardTableData, tempUnitTableData, tempUnitStatTableData, null, tempCardInfoControlTableData, i, false);
				}

				for (int i = tempCardInfoControlTableData.unitInfoList.Count; i < this._kingdomGuardianStatsDictionary.Count; i++)
				{
					this._kingdomGuardianStatsDictionary[i].gameObject.SetActive(false);
				}

				if (this._kingdomGuardianStatsParent.activeInHierarchy == false)
				{
					this._kingdomGuardianStatsParent.SetActive(true);
				}
			}
			else
			{
				Debug.LogError("[KingdomBattleInfoView] SetUI, tempKingdomNonUnitCardData is null (Guardian)");

				this._kingdomGuardianStatsParent.SetActive(false);
			}

			// 왕국 정보 세팅
			this._kingdomStatsDictionary[(int)KingdomStats.kKingdomLv].text = this._kingdomData.kingdomLevel.ToString();
			// These two lines show "-" when the castle or guardian data is null, as the branches
			// above allow.
			this._kingdomStatsDictionary[(int)KingdomStats.kCastleLv].text = (tempKingdomCastleCardData != null) ? tempKingdomCastleCardData.unitLevel.ToString() : "-";
			this._kingdomStatsDictionary[(int)KingdomStats.kGuardianLv].text = (tempKingdomNonUnitCardData != null) ? tempKingdomNonUnitCardData.unitLevel.ToString() : "-";
			// The ranking fields are always "-" here; only the scores come from KingdomData.
			this._kingdomStatsDictionary[(int)KingdomStats.kRoundRanking].text = "-";
			this._kingdomStatsDictionary[(int)KingdomStats.kRoundScore].text = this._kingdomData.kingdomRoundScore.ToString();
			this._kingdomStatsDictionary[(int)KingdomStats.kSeasonRanking].text = "-";
			this._kingdomStatsDictionary[(int)KingdomStats.kSeasonScore].text = this._kingdomData.kingdomSeasonScore.ToString();
		}

		private void DeckSettingStartWaitingTimerAction(TimeSpan timeSpan)
		{
		}
		/// <summary>
		/// Runs on the end timer's ticks and shows the time left until the window closes.
		/// </summary>
		private void DeckSettingEndTimerAction(TimeSpan timeSpan)
		{
			this._deckSettingRemainingTimeLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
		}

		/// <summary>
		/// Initialize runs before the item is returned, so the caller can call SetData on it at
		/// once.
		/// </summary>
		private KingdomCardInfoItem CreateCardInfoItem(Transform parent)
		{
			GameObject tempGo = ResourceLoader.CreatePrefab(CARD_INFO_ITEM, parent, false);

			KingdomCardInfoItem tempGoScript = tempGo.GetComponent<KingdomCardInfoItem>();
			tempGoScript.Initialize();

			return tempGoScript;
		}

		private void SetDeckCardList()
		{
			// Only deck 01 is listed; the dictionary indexer throws if the kingdom has no such
			// deck.
			KingdomDeckData tempDeckData = this._kingdomData.kingdomDeckDataDictionary[(int)KingdomDeckNo.kDeck_01];

			// With 5 cards and 3 items, gap 2 and max 3: three items are shown and two are
			// created. With 2 cards and 3 items, gap -1 and max 2: two are shown and item 2 is
			// hidden.
			int tempCountGap = tempDeckData.cardUnitNoList.Count - this._kingdomCardInfoItemList.Count;

			int tempMaxCount = (tempCountGap >= 0) ? this._kingdomCardInfoItemList.Count : tempDeckData.cardUnitNoList.Count;
			// 활성화
			for (int i = 0; i < tempMaxCount; i++)
			{
				this._kingdomCardInfoItemList[i].gameObject.SetActive(true);
			}

			if (tempCountGap != 0)
			{
				if (tempCountGap > 0)
				{
					// 추가 생성
					for (int i = 0; i < tempCountGap; i++)
					{
						this._kingdomCardInfoItemList.Add(this.CreateCardInfoItem(this._kingdomCardListGrid.transform));
					}
				}
				else
				{
					// 남은 전광판 비활성화
					for (int i = tempDeckData.cardUnitNoList.Count; i < this._kingdomCardInfoItemList.Count; i++)
					{
						this._kingdomCardInfoItemList[i].gameObject.SetActive(false);
					}
				}
			}

			// 설정
			KingdomCardInfoItem tempGoScript = null;
			ulong tempKingdomCardNo = 0;
			// The pool now holds at least as many items as cards, so index i is valid; each item
			// gets the kingdom's card data looked up by the card number in that slot.
			for (int i = 0; i < tempDeckData.cardUnitNoList.Count; i++)
			{
				tempGoScript = this._kingdomCardInfoItemList[i];
				tempKingdomCardNo = tempDeckData.cardUnitNoList[i];
				tempGoScript.SetData(this._kingdomData.GetKingdomCardData(tempKingdomCardNo), KingdomCardInfoItem.CardInfoItemType.kKingdomInfo);
			}

			// Relays the grid after items were shown, hidden or added.
			this._kingdomCardListGrid.Reposition();
		}

		private void CardViewButtonClick()
		{
			KingdomCardListView tempView = GetView<KingdomCardListView>(UIViewNo.kKingdomCardListView);

			// RemoveBattleInfoView is passed to the card list view as its history action.
			tempView.SetHistoryDataWithOpen(RemoveBattleInfoView);
		}

		/// <summary>
		/// Drops this view from the back-button singleton's list.
		/// </summary>
		private void RemoveBattleInfoView()
		{
			MonoSingleton<BackButton>.instance.RemoveView(UIViewNo.kKingdomBattleInfoView);
		}


		/// <summary>
		/// Checks run in order: no start time (always the case for another kingdom) shows toast
		/// 421, outside the window shows toast 422 with the time until the start, and a passed end
		/// shows toast 423; only when all pass does the deck setting view open.
		/// </summary>
		private void DeckSettingButtonClick()
		{
			if (this._kingdomDeckSettingStartTime == null)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(421), "Sound/Se/", "failure_sound");

				return;
			}

			if (!this._isKingdomDeckSettingTime)
			{
				TimeSpan tempTimeSpan = (DateTime)this._kingdomDeckSettingStartTime - ServerTimeManager.instance.GetServerTime(ServerType.kLobby);

				FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(422),FENNODEXUtil.GetDisplayTimeString(tempTimeSpan)), "Sound/Se/", "failure_sound");

				return;
			}

			// Re-checked against the current server time because the flag reflects the moment of
			// the last SetUI.
			if (this._kingdomDeckSettingEndTime != null && ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, (DateTime)this._kingdomDeckSettingEndTime) == true)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(423), "Sound/Se/", "failure_sound");

				return;
			}


			// 덱 설정 창 열기
			GetView(UIViewNo.kKingdomDeckSettingView).OpenView();
		}

		/// <summary>
		/// The castle and guardian buttons share the popup and the upgrade callback and differ only
		/// in the UnitSummonType they pass.
		/// </summary>
		private void KingdomCastleUpgradeButtonClick()
		{
			KingdomNonUnitUpgradePopup tempPopup = PopupBase.GetPopup<KingdomNonUnitUpgradePopup>(UIPopupNo.kKingdomNonUnitUpgradePopup);
			tempPopup.SetDataWithOpen(this._kingdomData, UnitSummonType.Camp);
			tempPopup.SetUpgradeAction(KingdomNonUnitUpgradeAction);
		}
		private void KingdomGuardianUpgradeButtonClick()
		{
			KingdomNonUnitUpgradePopup tempPopup = PopupBase.GetPopup<KingdomNonUnitUpgradePopup>(UIPopupNo.kKingdomNonUnitUpgradePopup);
			tempPopup.SetDataWithOpen(this._kingdomData, UnitSummonType.Guardian);
			tempPopup.SetUpgradeAction(KingdomNonUnitUpgradeAction);
		}

		/// <summary>
		/// The cost is checked against the kingdom's own stock of that wealth type, with cost cast
		/// to ulong for the comparison.
		/// </summary>
		private void KingdomNonUnitUpgradeAction(UnitSummonType unitSummonType, WealthType wealthType, int cost)
		{
			// 재화 비교 후 부족하면 리턴
			if (this._kingdomData.GetKingdomWealthQuantity(wealthType) < (ulong)cost)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(wealthType)), "Sound/Se/", "failure_sound");
				return;
			}

			// When the kingdom is over its max-level experience limit, a yes/no popup asks first,
			// and only the yes callback sends the request.
			if (FENNODEXUtil.IsKingdomMaxLevelExpOverLimit(this._kingdomData.kingdomLevel, this._kingdomData.kingdomExp) == true)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), TableUIString.GetUIString(765), string.Empty, () =>
				{
					RequestNonUnitUpgrade(unitSummonType, wealthType);
				}, string.Empty, null);

				return;
			}

			RequestNonUnitUpgrade(unitSummonType, wealthType);
		}
		private void RequestNonUnitUpgrade(UnitSummonType unitSummonType, WealthType wealthType)
		{
			// On success, SetUI refreshes every panel and a victory BGM is played.
			GSingleton<GameInfoNetManager>.instance.RequestKingdomNonUnitUpgrade(this._kingdomData.kingdomNo, unitSummonType, () =>
			{	
				SetUI();
				MonoSingleton<BGMController>.instance.SetBgmPlayAfterPreviousPlay(MonoSingleton<BGMController>.instance.WIN_GAME_WIN);
				
			});
		}

		private void BackButtonClick()
		{
			// Back navigation is left to the back-button singleton.
			MonoSingleton<BackButton>.instance.RunBackButton();
		}
	}
}
