/*
 * Sets up a battle against an AI opponent. It runs either stand-alone, with no logged-in user, or
 * for a user in ladder-AI, training or tutorial mode. Initialize chooses the AI table and map tier
 * and lets an AI row with the Select map type override the tier. It then builds the stage, a
 * SINGLE battle manager and the placed units. In tutorial mode it starts tutorial sections whose
 * callbacks script card selection and summoning for specific steps and chain later sections. Card
 * drawing is paused while a tutorial plays.
 */
namespace FENNODEX {
		using System.Collections;
		using System.Collections.Generic;
		using QUADABEX;

		public class SingleBattleFieldRoot : NormalBattleFieldRoot
		{

		/// <summary>
		/// Map tier used only when no user data exists.
		/// </summary>
		public LadderTier standAloneTier;

		public bool isFreeDropMode;
		public int aiTableNo;
		public List<int> myDummyUnitList = new List<int>();
		public List<int> enemyDummyUnitList = new List<int>();


		public float playTime = 180f;

		protected override void Initialize() {
			QUADABEX.LadderTier useTier = QUADABEX.LadderTier.NONE;
			// Without user data, the inspector's standAloneTier and aiTableNo are used.
			if (GSingleton<StorageUser>.instance.userData == null) {
				// standAlone.
				useTier = standAloneTier;
				GSingleton<StorageBattle>.instance.SetAIData(aiTableNo, string.Empty);
			} else {
				// tier unlock 으로 map 선정함.
				useTier = GSingleton<StorageUser>.instance.userData.tier;

				switch( GSingleton<StorageBattle>.instance.battleMode ) {
				// LadderAI keeps whatever AI data StorageBattle already holds.
				case BattleModeType.LadderAI:
					break;
				case BattleModeType.Training:
					GSingleton<StorageBattle>.instance.SetAIData(GetTrainingAITableNo(), string.Empty);
					break;
				// Any mode other than LadderAI and Training is treated as a tutorial battle.
				default:
					GSingleton<StorageBattle>.instance.SetAIData(GetTutorialAITableNo(), string.Empty);
					// 튜토리얼 1 section 영상을 보여야하는데, 지금 진행하는 데이터가 20section이라면.. 스킵이다. 
					int section1BeginTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section1);
					int beginningTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section4);
					if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(beginningTableNo, 0)) {
						// 일반적인 튜토리얼 시작.
						MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(section1BeginTableNo, ProcessTutorialAddtionalAction, TutorialSectionEndAction);
					}
					int section2BeginTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section7);
					if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(section2BeginTableNo, beginningTableNo)) {
						MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(650, ProcessTutorialAddtionalAction, TutorialSectionEndAction);
					}
					int section15BeginTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section15);
					// Once the tutorial has reached section 15's first table number, the battle is
					// switched to Training. The tutorial AI chosen above is then replaced by a
					// training AI.
					if (MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo >= section15BeginTableNo) {
						Debug.LogErrorWithAdditionalData("[SingleBattleFieldRoot] Initialize, Use finished base ai battle. But, single battle enter by tutorialBattle. Temporary change to trainig. userNo= ",  GSingleton<StorageUser>.instance.userNo);
						GSingleton<StorageBattle>.instance.SetBattleModeType(BattleModeType.Training);
						GSingleton<StorageBattle>.instance.SetAIData(GetTrainingAITableNo(), string.Empty);
					}
					break;
				}
			}

			// ai mapdata를 덮어씌워야함.
			TableTutorialAIData aiData = TableTutorialAI.GetData(GSingleton<StorageBattle>.instance.aiTableNo);
			// With no AI row, or a map type other than Select, the tier chosen above is kept.
			if( aiData != null ) {               
				switch( aiData.mapSelectType ) {
				case MapSelectType.Select:
					useTier = aiData.mapData;
					break;
				}
			}
			GSingleton<StageManager>.instance.InitStage ((int)useTier);
			MonoSingleton<BattleController>.instance.SetBattleManager (PlayMode.SINGLE);
			BattleFieldInitialize (); //map사이즈에 맞게 field세팅.
			MonoSingleton<BattleController>.instance.battleManager.LoadingComplete (RenderSummonObj, RenderSummonEffectObj, DrawTile, StartChangeTile, SetChangedTile, myDummyUnitList);
			MonoSingleton<BattleController>.instance.battleManager.SetBattleMana (GSingleton<StageManager>.instance.curStageData.increaseMana, GSingleton<StageManager>.instance.curStageData.burningIncreaseMana);
			SetUnitPreLoad();
			MonoSingleton<BattleController>.instance.battleManager.SetPlacementUnitList ();
		}
			
		/// <summary>
		/// Returns the first AI row, in sheet enumeration order, whose condition is at least the
		/// current tutorial table number. For example, with current 210 and rows with conditions
		/// 200 then 300, the 300 row is chosen. If no row matches, it returns 1.
		/// </summary>
		private int GetTutorialAITableNo() {
			int curTutorialTableNo = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
			IDictionaryEnumerator iteratorAI = (IDictionaryEnumerator)TableTutorialAI.GetSheet().GetEnumerator();
			TableTutorialAIData tempTableAIData = null;

			while (iteratorAI.MoveNext()) {
				tempTableAIData = iteratorAI.Value as TableTutorialAIData;
				if (curTutorialTableNo <= tempTableAIData.tutorialBattleAICondition) {
					return tempTableAIData.no;
				}
			}
			// 이 위치에 다다른다면 오 마이 갓.
			return 1; // continue battle이 첫 번째이긴함.
		}

		/// <summary>
		/// Picks a random AI from the user's tier list, seeded with the current millisecond
		/// (0–999). If the list is empty, the error is logged and the index 0 lookup then throws.
		/// </summary>
		private int GetTrainingAITableNo() {
			int userTier = (int)GSingleton<StorageUser>.instance.userData.tier;
			List<int> aiTableLinkList = TableLadderTier.GetTrainingAILinkList (userTier);
			if( aiTableLinkList.Count == 0 ) {
				Debug.LogErrorWithAdditionalData("[SingleBattleField] GetTrainingAITableNo, aiTableLinkList.Count is 0. tableNo= ", userTier);
			}
			System.Random ran = new System.Random (System.DateTime.UtcNow.Millisecond);
			int index = ran.Next (0, aiTableLinkList.Count);

			return aiTableLinkList[index];
		}			

		/// <summary>
		/// Steps 204 and 207 select hand cards 0 and 1. Steps 205 and 208 summon onto Bottom-line
		/// tiles 3 and 1. Every step, scripted or not, reports finished as true.
		/// </summary>
		private void ProcessTutorialAddtionalAction(int tableNo, System.Action<bool> blockerSettingAction, System.Action<bool> processFinishAction) {
			bool processFinish = true;
			switch(tableNo) {
			case 204 :
				           _userHandUI.SelectCard(0);
				break;
			case 205 :
				_curSelectedTile = _tileListInLine[LineType.Bottom][3];
				SummonSelectedCard();
				break;
			case 207 :
				_userHandUI.SelectCard(1);
				break;
			case 208 :
				_curSelectedTile = _tileListInLine[LineType.Bottom][1];
				SummonSelectedCard();
				break;
			}
			processFinishAction(processFinish);
		}

		/// <summary>
		/// Starts the next section only for table numbers below 300, so the chain stops from 300
		/// on.
		/// </summary>
		private void TutorialSectionEndAction(int nextSectionTutorialTableNo) {
			if (nextSectionTutorialTableNo < 300) {
				MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(nextSectionTutorialTableNo, ProcessTutorialAddtionalAction, TutorialSectionEndAction);
			}
		}

		/// <summary>
		/// Does nothing unless the manager accepts a request now. On success it records the card
		/// and plays its use direction SEC_TO_TICKS_MULTIPLIER ticks after the current play time.
		/// </summary>
		protected	override void SummonSelectedCard() {
			if (!MonoSingleton<BattleController>.instance.battleManager.IsSummonRequestAble()) {
				return;
			}

			bool isSuccuess = MonoSingleton<BattleController>.instance.battleManager.RequestSummon(_curSelectedTile.lineType, _curSelectedTile.tileNo);
			if (isSuccuess) {
				MonoSingleton<BattleController>.instance.battleManager.AddRequestCardData();
				long tick = MonoSingleton<BattleController>.instance.battleManager.battleTimer.playTimeTicks + SystemConst.SEC_TO_TICKS_MULTIPLIER;
				UseCardAndDirection(tick);
			}
		}

		protected override	bool DropAbleAdditionalConditionCheck() {
			return false;
		}

		/// <summary>
		/// No cards are drawn while a tutorial is playing; otherwise the base drawing runs.
		/// </summary>
		protected override void UpdateDrawCard() {
			if(MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial) {
				return;
			}

			base.UpdateDrawCard();
		}
	}
}
