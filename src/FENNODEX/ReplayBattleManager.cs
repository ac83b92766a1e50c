/*
 * Drives a battle from recorded replay data instead of live input. SetBattleData copies each
 * user's recorded summons and emoticons into per-user lists sorted by tick, registers users, camp
 * units and tiles, and starts the timer. SetPlacementUnitList, which relies on that data, then
 * spawns the placed units. Each UpdateBattle call advances the timer and runs UpdateBattleData in
 * fixed steps of _frameAsyncTicks; each step replays due entries from the front of those lists and
 * refills mana. The replay ends on timeout or when a camp is destroyed, and both paths report the
 * recorded result through the callback set via replayGameResultCallBack.
 */
namespace FENNODEX {

		using System.Collections;
		using System.Collections.Generic;
		using QUADABEX;
		using Protocol;


		public sealed class ReplayBattleManager : BattleManagerBase {
		
		/// <summary>
		/// A recorded summon is replayed once the battle time reaches its spawn tick minus this
		/// many ticks (see UpdateBattleData).
		/// </summary>
		private const long ADJUST_SPAWN_TIME_TICKS = 12000000;

		private ReplayData _replayData = null;
		/// <summary>
		/// Maps the replay's per-user key to that user's userNo. It is rebuilt in SetBattleData and
		/// used to resolve every replayed event and camp list.
		/// </summary>
		private Dictionary<int, ulong> _userIndexList = null;
		/// <summary>
		/// Per-user queues copied from the recorded lists and sorted by tick. Replayed entries are
		/// removed from the front of these copies, not from the recorded lists.
		/// </summary>
		private Dictionary<int, List<ReplayUnitSpawnData>> _playUnitSummonReplayDataList = new Dictionary<int, List<ReplayUnitSpawnData>>();
		private Dictionary<int, List<ReplayEmoticonData>> _playEmoticonReplayDataList = new Dictionary<int, List<ReplayEmoticonData>>();

		/// <summary>
		/// Next sequence number for a SummonUnit. It is reset to 1 in SetBattleData and incremented
		/// once per placement unit and once per unit of each replayed card.
		/// </summary>
		private ulong _unitSeqNo = 1;

		private ReplayBattleManager.OnReplayGameResult _replayGameResultCallBack = null;
		public Dictionary<int, ulong> userIndexList {
			get { return _userIndexList; }
		}

		public ReplayBattleManager.OnReplayGameResult replayGameResultCallBack {
			set {
				_replayGameResultCallBack = value;
			}
		}

		private int SortReplaySpawnDataByTicks(ReplayUnitSpawnData x, ReplayUnitSpawnData y)
		{
			return Sort(x.spawnTimeTicks, y.spawnTimeTicks);
		}
		private int SortReplayEmoticonDataByTicks(ReplayEmoticonData x, ReplayEmoticonData y)
		{
			return Sort(x.useTimeTicks, y.useTimeTicks);
		}
		/// <summary>
		/// Returns -1, 0 or 1 by comparison rather than by subtracting, so large tick values cannot
		/// overflow an int result.
		/// </summary>
		private int Sort(long x, long y) {
			if( x < y ) {
				return -1;
			} else if( x > y ) {
				return 1;
			} else {
				return 0;
			}
		}

		protected override void SetBattleData(List<int> dummyUnits = null) {
			_replayData = GSingleton<StorageReplay>.instance.playBattleReplayData;

			_playUnitSummonReplayDataList.Clear ();
			IDictionaryEnumerator iterator = (IDictionaryEnumerator)_replayData.battleData.unitSpawnDataList.GetEnumerator ();
			while (iterator.MoveNext ()) {
				int key = (int)iterator.Key;
				List<ReplayUnitSpawnData> value = new List<ReplayUnitSpawnData>(iterator.Value as List<ReplayUnitSpawnData>);
				// List.Sort is not stable, so two summons recorded at the same tick may end up in
				// either order.
				value.Sort (SortReplaySpawnDataByTicks);
				_playUnitSummonReplayDataList.Add (key, value);
			}

			_playEmoticonReplayDataList.Clear ();
			iterator = (IDictionaryEnumerator)_replayData.battleData.emoticonDataList.GetEnumerator ();
			while (iterator.MoveNext ()) {
				int key = (int)iterator.Key;
				List<ReplayEmoticonData> value = new List<ReplayEmoticonData>(iterator.Value as List<ReplayEmoticonData>);
				value.Sort (SortReplayEmoticonDataByTicks);
				_playEmoticonReplayDataList.Add (key, value);
			}

			// UpdateBattle does nothing unless the state is PLAYING, so this line is what lets the
			// replay start advancing.
			_playState = PlayState.PLAYING;

			_battleTimer.SetTimerForSingle (GSingleton<StageManager>.instance.curStageData.inGameBattleTime);

			// _userIndexList and _sendUserList are filled in the same pass, so both follow the
			// enumeration order of userList.
			Dictionary<int, ReplayUserData>.Enumerator sendUserDataIterator = _replayData.recordData.userList.GetEnumerator ();
			_userIndexList = new Dictionary<int, ulong>();
			List<ReplayUserData> _sendUserList = new List<ReplayUserData> ();
			while (sendUserDataIterator.MoveNext ()) {
				_userIndexList.Add (sendUserDataIterator.Current.Key, sendUserDataIterator.Current.Value.userNo);
				_sendUserList.Add (sendUserDataIterator.Current.Value);
			}

			Dictionary<ulong, List<Unit>> userUnitList = new Dictionary<ulong, List<Unit>>();
			Dictionary<int, List<ReplayCampData>>.Enumerator iter = _replayData.battleData.campDataList.GetEnumerator();
			List<ReplayCampData> campDataList = null;
			List<Unit> campUnitList = null;
			Unit campUnit = null;
			while(iter.MoveNext()) {
				campUnitList = new List<Unit>();
				campDataList = iter.Current.Value;
				for(int i = 0; i < campDataList.Count; ++i) {
					campUnit = new Unit();
					campUnit.TableNo = campDataList[i].tableNo;
					campUnit.Level = campDataList[i].level;
					campUnit.UnitLinkStat = campDataList[i].unitStatLinkNo;
					campUnit.SummonType = campDataList[i].summonType;
					campUnitList.Add(campUnit);
				}
				// Camp lists are keyed like the user list. The indexer throws KeyNotFoundException
				// for a key with no recorded user, and Add throws if two keys share a userNo.
				userUnitList.Add(_userIndexList[iter.Current.Key], campUnitList);
			}
			List<UserData> userDataList = FENNODEXUtil.MakeInGameUserDataList(_sendUserList, userUnitList);
			for(int i = 0; i < userDataList.Count; ++i) {
				// Every user starts with the recorded starting mana. The recording owner's team
				// direction is stored as this client's direction.
				userDataList[i].inGameUserData.SetManaValue(_replayData.battleData.mana);
				if(userDataList[i].userNo == _replayData.recordData.owner) {
					GSingleton<StorageBattle>.instance.SetTeamDirectionData(userDataList[i].inGameUserData.teamDirection);
				}
			}



			LadderTier tier = GSingleton<StorageReplay>.instance.playBattleReplayData.battleData.roomStageTier;
			GSingleton<StorageBattle>.instance.SetRoomData (_replayData.recordData.owner, 11, userDataList, tier);

			//SetTileData
			if( _tileList.Count <= 0 ) {
				_tileList.Clear ();
				_fixedTileList.Clear ();
				iterator = (IDictionaryEnumerator)_replayData.battleData.lineData.alliesScoreLine.GetEnumerator ();
				while (iterator.MoveNext ()) {
					int key = (int)iterator.Key;
					List<int> value = iterator.Value as List<int>;
					// Recorded line keys start at 0 while LineType is offset by one, so key 0
					// becomes (LineType)1.
					LineType type = (LineType)(key + 1);
					// The enemies' line must have the same key as the allies' line, or the indexer
					// throws.
					List<TeamDirection> typeList = MakeTileState (key, value, _replayData.battleData.lineData.enemiesScoreLine [key]);
					_tileList.Add (type, typeList);
				}

				iterator = (IDictionaryEnumerator)_replayData.battleData.lineData.alliesFixedLine.GetEnumerator ();
				while (iterator.MoveNext ()) {
					int key = (int)iterator.Key;
					List<int> value = iterator.Value as List<int>;
					LineType type = (LineType)(key + 1);
					List<TeamDirection> typeList = MakeTileState (key, value, _replayData.battleData.lineData.enemiesFixedLine [key]);
					_fixedTileList.Add (type, typeList);
				}

				iterator = (IDictionaryEnumerator)_tileList.GetEnumerator ();
				while (iterator.MoveNext ()) {
					LineType line = (LineType)iterator.Key;
					List<TeamDirection> value = iterator.Value as List<TeamDirection>;
					// Every line in _tileList must also exist in _fixedTileList, since the second
					// list is read with the indexer.
					_createTileObjCallback (line, value, _fixedTileList [line]);
				}
			}

			_unitSeqNo = 1;
		}
		/// <summary>
		/// Each deck is shuffled with the replay's seedID before placing. Line i + 1 receives
		/// placement unit i. A camp's sequence number is captured before the post-increment: if a
		/// user's first placement unit is a camp and _unitSeqNo is 1, both the camp seq field and
		/// that SummonUnit get 1.
		/// </summary>
		public override void SetPlacementUnitList() {
			Dictionary<int, ulong>.Enumerator iterator = _userIndexList.GetEnumerator ();
			while (iterator.MoveNext ()) {
				UserData userData = GSingleton<StorageBattle>.instance.GetUserData (iterator.Current.Value);
				userData.inGameUserData.inGameDeckData.ShuffleCard (_replayData.battleData.seedID);
				for (int i = 0; i < userData.inGameUserData.placementUnitList.Count; ++i) {
					UnitSummonType type = (UnitSummonType)userData.inGameUserData.placementUnitList [i].SummonType;
					if(type == UnitSummonType.Camp) {
						if(userData.userNo == GSingleton<StorageBattle>.instance.GetMyUserData().userNo) {
							_alliesCampSeqNo = _unitSeqNo;
						} else {
							_enemiesCampSeqNo = _unitSeqNo;
						}
					}
					CreateCamp (userData, (LineType)(i + 1), new SummonUnit (_unitSeqNo++, userData.inGameUserData.placementUnitList [i].TableNo, userData.inGameUserData.placementUnitList [i].Level, (UnitSummonType)userData.inGameUserData.placementUnitList [i].SummonType, 0f, 0f, userData.inGameUserData.placementUnitList [i].UnitLinkStat), userData.inGameUserData.placementUnitList [i].Level);
				}
			}
		}
		/// <summary>
		/// Replays never send summon requests; recorded summons are injected in UpdateBattleData
		/// instead.
		/// </summary>
		public override bool RequestSummon(LineType lineType, int tileNo, IxviLio.ResponseDelegate summonCallback = null) {
			return true;
		}


		public override void UpdateBattle() {
			if (GSingleton<StorageBattle>.instance.playMode != PlayMode.REPLAY)
				return;
			
			if (_playState != PlayState.PLAYING)
				return;
			
			long deltaTimeTicks = 0;
			long timeTicks = _battleTimer.UpdateTimer(out deltaTimeTicks, true);
			_addedDeltaTimeTicks += deltaTimeTicks;

			// Win passes false and Lose passes true to DestroyLoseFieldUnits. This is the same
			// flag DestroyUnit passes when the enemy camp or the allied camp falls. Any other
			// recorded result skips this step.
			if (_battleTimer.leftTimeTicks <= 0) {
				_playState = PlayState.GAME_RESULT;
				QUADABEX.Debug.LogWarning("-------------------------------Time Out---");
				switch(_replayData.recordData.result)
				{
				case GameResult.Win:
					DestroyLoseFieldUnits(false);
					break;
				case GameResult.Lose:
					DestroyLoseFieldUnits(true);
					break;
				}
				MonoSingleton<FieldSummonObjManager>.instance.DestroyAllSummonObj();
				_replayGameResultCallBack(_replayData.recordData.result, GetStarCount(GSingleton<StorageBattle>.instance.alliesTeamDirection), GetStarCount(GSingleton<StorageBattle>.instance.enemiesTeamDirection), GetPlacementDestroyedCount(GSingleton<StorageBattle>.instance.alliesTeamDirection), GetPlacementDestroyedCount(GSingleton<StorageBattle>.instance.enemiesTeamDirection));
				GSingleton<StorageBattle>.instance.isEndDirection = true;
			} else {
				// Fixed-step catch-up runs while the accumulated time exceeds _frameAsyncTicks.
				// For example, with a step of 100 and 250 accumulated ticks, it runs at timeTicks
				// - 150 and timeTicks - 50 and leaves 50. An exact remainder of 100 waits for the
				// next frame.
				if (_addedDeltaTimeTicks > _frameAsyncTicks) {
					long curTimeTicks = 0;
					while (_addedDeltaTimeTicks > _frameAsyncTicks) {
						_addedDeltaTimeTicks = _addedDeltaTimeTicks - _frameAsyncTicks;
						curTimeTicks = timeTicks - _addedDeltaTimeTicks;
						UpdateBattleData (_frameAsyncTicks, curTimeTicks);
						UpdateTileChangeCallbackList(curTimeTicks);
					}
					// Units queued during all the steps are instantiated once, after the loop.
					InstantiateUnits ();
				}
			}
		}
		protected override bool IsTileChangeAble(LineType line, int tileNo, TeamDirection teamDirection) {
			return true;
		}
		/// <summary>
		/// The visual tile change starts at once. Its completion is queued SEC_TO_TICKS_MULTIPLIER
		/// ticks after the current tick and handled by UpdateTileChangeCallbackList.
		/// </summary>
		protected override void RequestTileChange (ulong userNo, LineType line, int tileNo, TeamDirection teamDirection, long currentTimeTicks)
		{
			_startChangeTileCallback (line, tileNo, teamDirection);
			_tileChangeCallbackList.Add(new ChangeTilePack(0, userNo, line, tileNo, currentTimeTicks + SystemConst.SEC_TO_TICKS_MULTIPLIER));
		}
		/// <summary>
		/// Runs the base simulation step first, then injects recorded summons and emoticons,
		/// advances pending spawns, and refills mana, in that order.
		/// </summary>
		protected override void UpdateBattleData (long deltaTimeTicks, long curTimeTicks, bool onlyData = false)
		{
			base.UpdateBattleData (deltaTimeTicks, curTimeTicks, onlyData);

			IDictionaryEnumerator iterator = (IDictionaryEnumerator)_playUnitSummonReplayDataList.GetEnumerator ();
			int userId = 0;
			List<ReplayUnitSpawnData> userSpawnDataList = null;
			while (iterator.MoveNext ()) {
				userId = (int)iterator.Key;
				userSpawnDataList = iterator.Value as List<ReplayUnitSpawnData>;
				if (userSpawnDataList == null)
					continue;

				if (userSpawnDataList.Count <= 0)
					continue;
				
				// An entry recorded at tick T replays once curTimeTicks >= T -
				// ADJUST_SPAWN_TIME_TICKS. Only the head entry is checked, so at most one summon
				// per user is replayed per step; further due entries wait for later steps.
				if (userSpawnDataList [0].spawnTimeTicks - ADJUST_SPAWN_TIME_TICKS > curTimeTicks)
					continue;

				ulong userNo = _userIndexList [userId];
				ReplayUnitSpawnData unitSpawnData = userSpawnDataList[0];
				// The card is looked up in the user's deck by its table number. One SummonUnit is
				// made per unitLinkList entry, reading returnManaList and unitLinkStatList at the
				// same index.
				CardData cardData = GSingleton<StorageBattle>.instance.GetUserData (userNo).inGameUserData.inGameDeckData.GetCard (unitSpawnData.cardTableNo);
				List<SummonUnit> unitList = new List<SummonUnit> ();
				for (int i = 0; i < cardData.cardTableData.unitLinkList.Count; ++i) {
					unitList.Add (new SummonUnit(_unitSeqNo++, cardData.cardTableData.unitLinkList[i], cardData.level, cardData.cardTableData.unitSummonType, cardData.cardTableData.summonCoolTime, cardData.cardTableData.returnManaList[i], cardData.cardTableData.unitLinkStatList[i]));
				}

				string startSoundName = string.Empty;
				float startDelayTime = 0;
				// Spells use the effect sound and delay; every other summon type uses the unit
				// sound and delay.
				switch (cardData.cardTableData.unitSummonType) {
				case UnitSummonType.Spell:
					startSoundName = cardData.cardTableData.startEffectSound;
					startDelayTime = cardData.cardTableData.startEffectDelayTime;
					break;
				default:
					startSoundName = cardData.cardTableData.startUnitSound;
					startDelayTime = cardData.cardTableData.startUnitDelayTime;
					break;
				}
				// The spawn carries the recorded spawn tick, not curTimeTicks, so its timing
				// follows the recording.
				UnitSpawnData spawnData = new UnitSpawnData(userNo, cardData.cardNo, cardData.tableNo, unitList, unitSpawnData.spawnTimeTicks, cardData.level, unitSpawnData.lineType, 0, startSoundName, startDelayTime, unitSpawnData.tileNo, UnitSpawnType.None, 0);
				PushUnitSpawnData(spawnData);
				// Replaying a summon also uses the card and deducts its summon cost from the
				// user's mana.
				GSingleton<StorageBattle>.instance.GetUserData (userNo).inGameUserData.inGameDeckData.UseCard (cardData);
				float mana = GSingleton<StorageBattle>.instance.GetUserData (userNo).inGameUserData.mana;
				mana -= TableCard.GetSummonCost (cardData.tableNo);
				GSingleton<StorageBattle>.instance.GetUserData (userNo).inGameUserData.SetManaValue (mana);
				// Removing the head makes the next recorded summon the one checked in the next
				// step.
				userSpawnDataList.RemoveAt (0);
			}

			iterator = (IDictionaryEnumerator)_playEmoticonReplayDataList.GetEnumerator ();
			List<ReplayEmoticonData> userEmoticonDataList = null;
			while (iterator.MoveNext ()) {
				userId = (int)iterator.Key;
				userEmoticonDataList = iterator.Value as List<ReplayEmoticonData>;
				if (userEmoticonDataList == null)
					continue;

				if (userEmoticonDataList.Count <= 0)
					continue;

				// Emoticons fire at their recorded tick, with no early adjustment.
				if (userEmoticonDataList [0].useTimeTicks > curTimeTicks)
					continue;

				ulong userNo = _userIndexList [userId];

				_receiveEmoticonCallback (userNo, userEmoticonDataList [0].no, userEmoticonDataList [0].index);
				userEmoticonDataList.RemoveAt (0);
			}

			UpdateUnitSpawnData (deltaTimeTicks, curTimeTicks, false, null);

			iterator = (IDictionaryEnumerator)_userIndexList.GetEnumerator ();
			while (iterator.MoveNext ()) {
				ulong userNo = (ulong)iterator.Value;
				float mana = GSingleton<StorageBattle>.instance.GetUserData (userNo).inGameUserData.mana;
				// Once fewer seconds remain than the stage's burning time, the burning rate
				// applies. The result is capped at 10; for example, 9.8 plus a 0.5 gain becomes
				// 10.
				if (_battleTimer.leftTimeSecond < GSingleton<StageManager>.instance.curStageData.inGameBattleBurningTime) {
					mana += deltaTimeTicks * _increaseManaUnderOneMinRatePerTick;
				} else {
					mana += deltaTimeTicks * _increaseManaRatePerTick;
				}
				if (mana > 10f)
					mana = 10f;
				GSingleton<StorageBattle>.instance.GetUserData (userNo).inGameUserData.SetManaValue (mana);
			}
		}
		/// <summary>
		/// A destroyed camp marks its slot as consumed, marks all of that side's placements
		/// destroyed and removes field units. A destroyed guardian marks its line and sets the
		/// camp-attack flag for its own side. A consumed unit returns its returnMana to its owner.
		/// </summary>
		protected override void DestroyUnit (InGameObjDataBase objData, long playTimeTicks) {
			switch (objData.summonType) {
			case  UnitSummonType.Camp :
				_consumeCheckList[objData.teamDirection][objData.curLine] = true;
				if(GSingleton<StorageBattle>.instance.IsAlly(objData.userNo)) {
					SetAllPlacementDestroyed(GSingleton<StorageBattle>.instance.alliesTeamDirection);
					DestroyLoseFieldUnits(true);
				} else {
					SetAllPlacementDestroyed(GSingleton<StorageBattle>.instance.enemiesTeamDirection);
					DestroyLoseFieldUnits(false);
				}
				break;
			case UnitSummonType.Guardian :
				_consumeCheckList[objData.teamDirection][objData.curLine] = true;
				SetPlacementDestroyed (objData.teamDirection, objData.curLine);
				if(GSingleton<StorageBattle>.instance.IsAlly(objData.userNo)) {
					_isAlliesCampAttackPossible = true;
				} else {
					_isEnemiesCampAttackPossible = true;
				}
				break;
			case UnitSummonType.Unit:
				if (objData.isConsume) {
					float mana = GSingleton<StorageBattle>.instance.GetUserData (objData.userNo).inGameUserData.mana;
					mana += objData.returnMana;
					GSingleton<StorageBattle>.instance.GetUserData (objData.userNo).inGameUserData.SetManaValue (mana);
				}
				break;
			}

			// A camp's destruction ends the replay at once and reports the recorded result, not
			// one derived from which camp fell.
			if(objData.summonType == UnitSummonType.Camp) {
				_playState = PlayState.GAME_RESULT;
				MonoSingleton<FieldSummonObjManager>.instance.DestroyAllSummonObj();
				_replayGameResultCallBack(_replayData.recordData.result, GetStarCount(GSingleton<StorageBattle>.instance.alliesTeamDirection), GetStarCount(GSingleton<StorageBattle>.instance.enemiesTeamDirection), GetPlacementDestroyedCount(GSingleton<StorageBattle>.instance.alliesTeamDirection), GetPlacementDestroyedCount(GSingleton<StorageBattle>.instance.enemiesTeamDirection));
			}
		}


		/// <summary>
		/// The result, each side's star count and each side's destroyed-placement count, as
		/// gathered in both end paths.
		/// </summary>
		public delegate void OnReplayGameResult (GameResult result, int alliesScore, int enemiesScore, int alliesCampCheckCount, int enemiesCampCheckCount);
	}

}
