/*
 * Runs a computer opponent for one battle: each frame it decides whether to summon a card and
 * where, and it returns the summon as a spawn record shaped like one received over the network.
 * The constructor reads the AI table row and its AI-function row, then seeds a simulated mana pool
 * and the first spawn time. SetInGameBattleInfoData must run after that, once the team sides are
 * known, because UpdateAIData returns null until both steps are done. Each UpdateAIData call
 * refreshes mana, placement flags and per-team unit lists from the battle manager, then sends
 * scheduled or situational emoticons. It then retries a kept spell or summons the next card in the
 * table's fixed order, using the unit, building or spell position search. DestroyUnit feeds deaths
 * back as consumed counts and returned mana, and the nested InGameBattleInfoData keeps one side's
 * per-line snapshot plus the spell-target estimates built from it.
 */
using QUADABEX;
using Protocol;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// One instance drives one AI player. Every time field here uses the same tick scale as the
    /// playTimeTicks passed to UpdateAIData.
    /// </summary>
    public class BattleAIProcess
    {
		/// <summary>
		/// A new summon needs playTimeTicks past the previous summon time plus this gap. Even when
		/// the table schedule is overdue, two summons are at least this far apart. At this scale
		/// 10,000,000 ticks make one second, which is the factor used on the table's second values
		/// below.
		/// </summary>
		private long MINIMUM_SPAWN_COOL_TIME = 5000000L; // 정상 :  0.5초 간격
        /// <summary>
        /// Attack reach at or above this value makes GetUnitSummonPosition treat a unit as ranged
        /// and move its first summon tile behind the units already on the line. For example, reach
        /// 1.5 stays on the plain reach rule and reach 2.0 is shifted back.
        /// </summary>
        private float UNIT_CLASSIFICATION_CONDITION = 2f;
        /// <summary>
        /// Added to the decision frame's play time when the spawn record is built, so every AI
        /// summon takes effect this many ticks after it was chosen (0.1 s at the scale given by the
        /// cooldown above).
        /// </summary>
        private long BASE_SUMMON_DELAY = 1000000L;

        private TableTutorialAIData _aiTableData = null;
        private TableAIFunctionData _aiFunctionTableData = null;
        /// <summary>
        /// Built from the AI-function row. IsAIFunctionActivate reads it, and a null dictionary or
        /// a missing key reads as switched off.
        /// </summary>
        private Dictionary<AIFunctionType, bool> _aiFunctionActivateFlagDictionary = null;
        private TableStageData _currentStageTableData = null;
        /// <summary>
        /// Burning mana gain divided by normal mana gain, truncated to an int. It divides spawn
        /// gaps during the increased-mana period. For example, rates 1 and 3 give 3, so a 6 s gap
        /// becomes 2 s, while rates 1.5 and 2 truncate to 1 and leave gaps unchanged.
        /// </summary>
        private int _increaseManaGapPercent = 1;

        /// <summary>
        /// Play time of the last real summon. It is compared only against MINIMUM_SPAWN_COOL_TIME.
        /// </summary>
        private long _previousSpawnTimeTicks = 0L;
        /// <summary>
        /// Absolute play time after which the scheduled summon may happen. Per-order gaps push it
        /// forward, returned mana pulls it back, and the give-up and spell-keeping branches adjust
        /// it.
        /// </summary>
        private long _nextSpawnTimeTicks = 0L;
        /// <summary>
        /// Position in the table's summon lists, always taken modulo the length of unitNoLinkList,
        /// so the card order repeats. It only increases.
        /// </summary>
        private int _spawnOrder = 0;
        private ulong _aiUserNo = 0UL;
        private InGameDeckData _aiDeck = null;
        /// <summary>
        /// One snapshot per side, created for TEAM_LEFT through TEAM_RIGHT in the constructor.
        /// SetInGameBattleInfoData picks the AI and user snapshots out of it.
        /// </summary>
        private Dictionary<TeamDirection, InGameBattleInfoData> _inGameBattleInfoDataDictionary = new Dictionary<TeamDirection, InGameBattleInfoData>();
        /// <summary>
        /// Tile owner list per line, held as the caller's own dictionary and read live. The index
        /// is the tile number and the value is the owning side or TEAM_NONE.
        /// </summary>
        private Dictionary<LineType, List<TeamDirection>> _tileListReference = null;
        private InGameBattleInfoData _aiInGameBattleInfoData = null;
        private InGameBattleInfoData _userInGameBattleInfoData = null;
        private TeamDirection _aiTeamDirection = TeamDirection.TEAM_NONE;
        private TeamDirection _userTeamDirection = TeamDirection.TEAM_NONE;

        /// <summary>
        /// Cards that could not be placed, each mapped to the spawn gap that was skipped for it.
        /// The spell section retries them and, on success, adds that gap back to
        /// _nextSpawnTimeTicks. A card that fails twice only updates its stored gap.
        /// </summary>
        private Dictionary<CardData, long> _spellKeepingDictionary = new Dictionary<CardData, long>();
        /// <summary>
        /// Next play time at which kept cards are retried. The gap after it starts at ten seconds
        /// and the constructor replaces it with the table value.
        /// </summary>
        private long _nextSpellCheckTime = 0L;
        private long _nextSpellCheckGapTicks = ConstBattle.PersecToClientTicks * 10L;

        /// <summary>
        /// Pairs of (play time, emoticon). Each one is sent on the first frame whose play time
        /// passes its key and is then removed.
        /// </summary>
        private List<KeyValuePair<long, EmoticonType>> _emoticonReservationList = new List<KeyValuePair<long, EmoticonType>>();

        /// <summary>
        /// Next play time of the unit-decrease check. Each run of the check also resets the
        /// consumed counts and saves current counts as the next baseline.
        /// </summary>
        private long _nextUnitCountUpdateTime = 0L;
        private long _nextUnitCountUpdateGapTicks = ConstBattle.PersecToClientTicks * 10L;

        /// <summary>
        /// Emoticons that the random rule may send. An empty list sets the next send time to
        /// long.MaxValue, so no random emoticon ever fires.
        /// </summary>
        private List<EmoticonType> _randomEmoticonTypeList = new List<EmoticonType>();
        /// <summary>
        /// Any emoticon sent through SendEmoticon, random or situational, moves this time one gap
        /// past the send frame.
        /// </summary>
        private long _randomEmoticonSendTimeTicks = 0L;
        private long _randomEmoticonSendGapTicks = ConstBattle.PersecToClientTicks * 10L;

        /// <summary>
        /// Weighted draw pool for the unit line choice, with one entry per percentage point per
        /// line. It is cleared and rebuilt on every weighted search.
        /// </summary>
        private List<LineType> _unitSummonAdditionalWeightingLineList = new List<LineType>();
        /// <summary>
        /// Line of the last summon that was not forced to Middle. It replaces a table line of
        /// LineType.Count for units and buildings, and it stays NONE until the first such summon.
        /// </summary>
        private LineType _previousSummonLine = LineType.NONE;

        /// <summary>
        /// Sequence numbers for locally built summon units. They start at 10000, go up by one per
        /// unit created, and are never reset.
        /// </summary>
        private ulong _localUnitSeqOnlySingle = 10000UL;

        /// <summary>
        /// Ticks needed to gain 5 mana at the normal rate. This is added to the gap whenever the
        /// order wraps back to index 0, which matches the 5 mana the pool starts with.
        /// </summary>
        private long _aiAdjustingStartManaTimeTicks = 0L;
        /// <summary>
        /// Mana gained per tick of deltaTimeTicks, at the normal rate and at the burning rate. Both
        /// come from the stage's per-second values divided by SEC_MANA_PER_TICK.
        /// </summary>
        protected float _increaseManaRatePerTick = 0;
        protected float _increaseManaUnderOneMinRatePerTick = 0f;
        /// <summary>
        /// Simulated AI mana, starting at 5 and capped at 10 on each update. It never blocks a
        /// summon; it only feeds the overflow and shortfall totals exposed below.
        /// </summary>
        private float _dummyCurrentMana = 0f; // AI용 임시 변수
        /// <summary>
        /// Running total of mana discarded by the cap of 10.
        /// </summary>
        private float _overMana = 0f;
        /// <summary>
        /// Running total of shortfall kept as a negative sum. Each summon that takes the pool below
        /// zero adds the negative remainder.
        /// </summary>
        private float _insufficientMana = 0f;

        /// <summary>
        /// _isInitialize is set only at the end of a constructor run that found both table rows.
        /// _isAISetting is set by SetInGameBattleInfoData. UpdateAIData needs both.
        /// </summary>
        private bool _isInitialize = false;
        private bool _isAISetting = false;

        public float dummyCurrentMana { get { return _dummyCurrentMana; } }
        public float overMana { get { return _overMana; } }
        public float insufficientMana { get { return _insufficientMana; } }
        public bool isAISetting { get { return _isAISetting; } }

        /// <summary>
        /// Reads the AI row and its function row, then sets schedules, emoticon reservations and
        /// mana rates. If either row is missing it logs and returns early with _isInitialize left
        /// false, so UpdateAIData always returns null. It needs StageManager.instance.curStageData
        /// to be set and the AI row's summonTimeList to hold at least one entry.
        /// </summary>
        public BattleAIProcess(ulong aiUserNo, int enemyAITableNo, InGameDeckData aiDeck, ref Dictionary<LineType, List<TeamDirection>> tileListReference)
        {
            _aiUserNo = aiUserNo;
            _aiTableData = TableTutorialAI.GetData(enemyAITableNo);
            if (_aiTableData == null)
            {
                Debug.LogErrorWithAdditionalData("[BattleAIProcess] BattleAIProcess, _aiTableData is null. TableNo= ", enemyAITableNo);
                return;
            }

            _aiFunctionTableData = TableAIFunction.GetData(_aiTableData.aIFunctionData);
            if (_aiFunctionTableData == null)
            {
                Debug.LogErrorWithAdditionalData("[BattleAIProcess] BattleAIProcess, _aiFunctionTableData is null. TableNo= ", _aiTableData.aIFunctionData);
                return;
            }

            _aiFunctionActivateFlagDictionary = FENNODEXUtil.GetAIFunctionActivateFlagDictionary(_aiFunctionTableData);

            _currentStageTableData = StageManager.instance.curStageData;
            // Example: increaseMana 1 and burningIncreaseMana 3 give 3, and 1.5 and 2 give 1
            // because of truncation.
            _increaseManaGapPercent = (int)(_currentStageTableData.burningIncreaseMana / _currentStageTableData.increaseMana);
            _previousSpawnTimeTicks = 0L;
            // The first summon waits the table's first summon time in seconds, scaled by
            // 10,000,000, plus 3 ticks. For example, a first time of 2 gives 20,000,003.
            _nextSpawnTimeTicks = 3L + _aiTableData.summonTimeList[0] * 10000000L;

            _aiDeck = aiDeck;
            // Kept as the caller's dictionary, so tile ownership changes made elsewhere show up in
            // later position searches.
            _tileListReference = tileListReference;

            // 임시 InGameBattleInfoData 셋팅
            InGameBattleInfoData inGameBattleInfoData_ = null;
            // Relies on TEAM_LEFT to TEAM_RIGHT being consecutive enum values. Every side in that
            // range gets an empty snapshot, and sides outside it have none.
            for (TeamDirection teamDirection_ = TeamDirection.TEAM_LEFT ; teamDirection_ <= TeamDirection.TEAM_RIGHT ; teamDirection_++)
            {
                inGameBattleInfoData_ = new InGameBattleInfoData(teamDirection_);
                _inGameBattleInfoDataDictionary.Add(teamDirection_, inGameBattleInfoData_);
            }

            // Table times in seconds are converted to ticks for the spell retry interval, the
            // unit-decrease check interval and the random emoticon interval.
            _nextSpellCheckGapTicks = (long)(_aiFunctionTableData.spellAttackSearchTime * ConstBattle.PersecToClientTicks);
            _nextUnitCountUpdateGapTicks = (long)(_aiFunctionTableData.situationUnitDestroyUpdateTime * ConstBattle.PersecToClientTicks);
            _randomEmoticonSendGapTicks = _aiFunctionTableData.randomEmojiActivateTime * 10000000L;
            #region AI Function Data Init

            if (IsAIFunctionActivate(AIFunctionType.ReservationStartEmoji))
            {
                // The start emoticon is sent on the first frame whose play time exceeds
                // reservationStartTime seconds.
                long reservationTime_Start_Ticks = (long)(_aiFunctionTableData.reservationStartTime * ConstBattle.PersecToClientTicks);
                _emoticonReservationList.Add(new KeyValuePair<long, EmoticonType>(reservationTime_Start_Ticks, _aiFunctionTableData.reservationStartEmojiData));
            }

            if (IsAIFunctionActivate(AIFunctionType.ReservationEndEmoji))
            {
                // The end emoticon is scheduled reservationEndTime seconds before the AI row's
                // limit time. For example, a limit of 180 and an end of 10 fire after 170 s of
                // play time.
                long reservationTime_End_Ticks = (long)((_aiTableData.limitTime - _aiFunctionTableData.reservationEndTime) * ConstBattle.PersecToClientTicks);
                _emoticonReservationList.Add(new KeyValuePair<long, EmoticonType>(reservationTime_End_Ticks, _aiFunctionTableData.reservationEndEmojiData));
            }

            if (IsAIFunctionActivate(AIFunctionType.RandomEmoji))
            {
                EmoticonType emoticonNo = EmoticonType.Count;
                for (int i = 0, count = _aiFunctionTableData.randomEmojiDataList.Count; i < count; i++)
                {
                    emoticonNo = _aiFunctionTableData.randomEmojiDataList[i];
                    // EmoticonType.Count entries are treated as empty slots and skipped, so only
                    // real emoticons reach the random pool.
                    if (emoticonNo == EmoticonType.Count)
                    {
                        continue;
                    }

                    _randomEmoticonTypeList.Add(emoticonNo);
                }
            }
            // Using base 0 makes the first random emoticon due one gap after battle start, or
            // never if the pool is empty.
            UpdateRandomEmoticonSendTime(0L);
            #endregion

            _increaseManaRatePerTick = _currentStageTableData.increaseMana / (float)ConstBattle.SEC_MANA_PER_TICK;
            _increaseManaUnderOneMinRatePerTick = _currentStageTableData.burningIncreaseMana / (float)ConstBattle.SEC_MANA_PER_TICK;

            // The pool starts at 5 with no overflow or shortfall recorded. The adjusting time is 5
            // divided by the per-tick rate, i.e. the ticks needed to earn those 5 mana at the
            // normal rate.
            _dummyCurrentMana = 5f;
            _overMana = 0f;
            _insufficientMana = 0f;
            _aiAdjustingStartManaTimeTicks = (long)(5f / _increaseManaRatePerTick);
            _isInitialize = true;
        }

        /// <summary>
        /// Looks up one function flag. Functions absent from the table's dictionary count as off.
        /// </summary>
        private bool IsAIFunctionActivate(AIFunctionType aiFunctionType)
        {
            if (_aiFunctionActivateFlagDictionary == null)
            {
                return false;
            }

            if (!_aiFunctionActivateFlagDictionary.ContainsKey(aiFunctionType))
            {
                return false;
            }

            return _aiFunctionActivateFlagDictionary[aiFunctionType];
        }

        /// <summary>
        /// Returns the snapshot for a side, or logs and returns null for any side the constructor
        /// did not create, such as TEAM_NONE.
        /// </summary>
        private InGameBattleInfoData GetInGameBattleInfoData(TeamDirection teamDirection)
        {
            if (!_inGameBattleInfoDataDictionary.ContainsKey(teamDirection))
            {
                Debug.LogErrorWithAdditionalData("[BattleAIProcess] GetInGameBattleInfoData, _inGameBattleInfoDataDictionary not contain key. key= ", teamDirection);
                return null;
            }

            return _inGameBattleInfoDataDictionary[teamDirection];
        }

        /// <summary>
        /// Resolves the AI and user sides from StorageBattle the first time it is called, fetches
        /// their snapshots and records each side's camp or guardian per line. Each part runs only
        /// while its field is still unset, so later calls change nothing but the flag that lets
        /// UpdateAIData run.
        /// </summary>
        public void SetInGameBattleInfoData()
        {
			if (_aiTeamDirection == TeamDirection.TEAM_NONE)
			{
				_aiTeamDirection = StorageBattle.instance.enemiesTeamDirection;
			}

            if (_aiInGameBattleInfoData == null)
            {
                _aiInGameBattleInfoData = GetInGameBattleInfoData(_aiTeamDirection);
                // Placement objects are captured from the field only at this moment. A camp or
                // guardian that appears later is not recorded, because the null check above skips
                // this step once the snapshot is set.
                _aiInGameBattleInfoData.SetPlacementInGameObjData();
            }

			if (_userTeamDirection == TeamDirection.TEAM_NONE)
			{
				_userTeamDirection = StorageBattle.instance.alliesTeamDirection;
			}

            if (_userInGameBattleInfoData == null)
            {
                _userInGameBattleInfoData = GetInGameBattleInfoData(_userTeamDirection);
                _userInGameBattleInfoData.SetPlacementInGameObjData();
            }

            _isAISetting = true;
        }

        /// <summary>
        /// Builds the spawn record for a card at a line and tile. It returns null when the line is
        /// NONE, the tile is negative or the card is null. It creates one SummonUnit per linked
        /// unit id, reading returnManaList and unitLinkStatList at the same index, so those lists
        /// need at least as many entries as unitLinkList.
        /// </summary>
        private UnitSpawnData? CreateUnitSpawnData(LineType summonLine, int summonTileNo, CardData cardData, long playTimeTicks)
        {
            if (summonLine == LineType.NONE || summonTileNo < 0)
            {
                return null;
            }

            if (cardData == null)
            {
                return null;
            }

            TableCardData cardTableData = cardData.cardTableData;

            // 카드 데이터와 유닛 데이터를 만듭니다.
            int reverseTileNo = StageManager.instance.ReverseTileNo(summonLine, summonTileNo);

            List<SummonUnit> summonUnitList = new List<SummonUnit>();

            for (int i = 0; i < cardTableData.unitLinkList.Count; i++)
            {
                summonUnitList.Add(new SummonUnit(_localUnitSeqOnlySingle, cardTableData.unitLinkList[i], cardData.level, cardTableData.unitSummonType, cardTableData.summonCoolTime, cardTableData.returnManaList[i], cardTableData.unitLinkStatList[i]));
                // Each unit consumes the next local sequence number, so a card with three linked
                // units advances the counter by three.
                _localUnitSeqOnlySingle++;
            }

            string spawnEffectSound = string.Empty;
            float spawnDelayTime = 0f;
            // Spells take the start-effect sound and delay. Every other summon type takes the unit
            // sound and delay.
            switch (cardTableData.unitSummonType)
            {
                case UnitSummonType.Spell:
                    spawnEffectSound = cardTableData.startEffectSound;
                    spawnDelayTime = cardTableData.startEffectDelayTime;
                    break;
                default:
                    spawnEffectSound = cardTableData.startUnitSound;
                    spawnDelayTime = cardTableData.startUnitDelayTime;
                    break;
            }


            // 네트워크를 통해서 넘어왔다는 가정하에 소환합니다.
            UnitSpawnData unitSpawnData = new UnitSpawnData(_aiUserNo, cardData.cardNo
                , cardData.tableNo, summonUnitList, playTimeTicks + BASE_SUMMON_DELAY
                , cardData.level, summonLine, 0, spawnEffectSound, spawnDelayTime, reverseTileNo, UnitSpawnType.None, 0);
            
            return unitSpawnData;
        }

        /// <summary>
        /// Per-frame step that returns at most one spawn record. It returns null until construction
        /// and SetInGameBattleInfoData have both finished. The order is: mana, placement flags,
        /// unit lists, emoticons, then either a kept spell or the scheduled card.
        /// isIncreaseManaTime selects the burning mana rate and divides the spawn gaps by
        /// _increaseManaGapPercent.
        /// </summary>
        public UnitSpawnData? UpdateAIData(long deltaTimeTicks, long playTimeTicks, bool isIncreaseManaTime)
        {
            if (!_isInitialize)
            {
                return null;
            }

            if (!_isAISetting)
            {
                return null;
            }

            #region Update Mana, Update Field Situation

            // Mana is added as elapsed ticks times the per-tick rate. The burning rate applies
            // while isIncreaseManaTime is true.
            if (isIncreaseManaTime)
            {
                _dummyCurrentMana += deltaTimeTicks * _increaseManaUnderOneMinRatePerTick;
            }
            else
            {
                _dummyCurrentMana += deltaTimeTicks * _increaseManaRatePerTick;
            }

            // Example: a pool at 9.6 gaining 0.8 reaches 10.4. It is cut back to 10 and 0.4 goes
            // into _overMana.
            if (_dummyCurrentMana > 10f)
            {
                _overMana += _dummyCurrentMana - 10f;
                _dummyCurrentMana = 10f;
            }

            bool isDestroyed = false;
            // For each line, IsConsumePossible gives each side's placement state. The stored flag
            // is compared before it is overwritten, so the destroy emoticon fires only on the
            // frame a flag turns from false to true, not on every frame after.
            for (LineType lineType = LineType.Top ; lineType < LineType.Count ; lineType++)
            {
                isDestroyed = BattleController.instance.battleManager.IsConsumePossible(_aiTeamDirection, lineType);
                if (_aiInGameBattleInfoData.IsPlacementDestoryed(lineType) != isDestroyed)
                {
                    if (isDestroyed && IsAIFunctionActivate(AIFunctionType.SituationAIDestroyEmoji))
                    {
                        SendEmoticon((int)_aiFunctionTableData.situationAIDestroyEmojiData, playTimeTicks);
                    }
                }
                _aiInGameBattleInfoData.SetPlacementDestroyed(lineType, isDestroyed);

                isDestroyed = BattleController.instance.battleManager.IsConsumePossible(_userTeamDirection, lineType);
                if (_userInGameBattleInfoData.IsPlacementDestoryed(lineType) != isDestroyed)
                {
                    if (isDestroyed && IsAIFunctionActivate(AIFunctionType.SituationUserDestroyEmoji))
                    {
                        SendEmoticon((int)_aiFunctionTableData.situationUserDestroyEmojiData, playTimeTicks);
                    }
                }
                _userInGameBattleInfoData.SetPlacementDestroyed(lineType, isDestroyed);
            }

            // Both unit lists are rebuilt from scratch every frame from fieldUnitList. Any object
            // not on the AI side, including neutral ones, goes into the user snapshot.
            _aiInGameBattleInfoData.ClearUnitList();
            _userInGameBattleInfoData.ClearUnitList();
            
            System.Collections.IDictionaryEnumerator enumerator_ = BattleController.instance.battleManager.fieldUnitList.GetEnumerator();
            InGameObjDataBase inGameObjDataBase_ = null;
            while (enumerator_.MoveNext())
            {
                inGameObjDataBase_ = enumerator_.Value as InGameObjDataBase;
                if (inGameObjDataBase_ == null)
                {
                    continue;
                }

                if (inGameObjDataBase_.teamDirection == _aiTeamDirection)
                {
                    _aiInGameBattleInfoData.AddUnitData(inGameObjDataBase_);
                }
                else
                {
                    _userInGameBattleInfoData.AddUnitData(inGameObjDataBase_);
                }
            }

            KeyValuePair<long, EmoticonType> reservationData;
            // When an entry fires, it is removed and i and count step back, so the element that
            // shifts into slot i is still checked. The comparison is strict, so an entry at tick 0
            // fires on the first frame with play time above 0.
            for (int i = 0, count = _emoticonReservationList.Count; i < count; i++)
            {
                reservationData = _emoticonReservationList[i];

                if (reservationData.Key < playTimeTicks)
                {
                    SendEmoticon((int)reservationData.Value, playTimeTicks);

                    _emoticonReservationList.RemoveAt(i);
                    count--;
                    i--;
                    continue;
                }
            }

            // Every check interval, each line compares its current units plus its consumed units
            // against the baseline saved at the previous check. The check needs the
            // SituationUnitDiminishEmoji function.
            if (_nextUnitCountUpdateTime < playTimeTicks)
            {
                _nextUnitCountUpdateTime = playTimeTicks + _nextUnitCountUpdateGapTicks;

                if (IsAIFunctionActivate(AIFunctionType.SituationUnitDiminishEmoji))
                {
                    float percentage = _aiFunctionTableData.situationUnitDestroyPercentage;

                    // At most one emoticon per check: once any line triggers, later tests are
                    // skipped. On each line the AI-side test comes before the user-side test.
                    bool isAlreadySpawned = false;
                    for (LineType line = LineType.Top ; line < LineType.Count ; line++)
                    {
                        if (!isAlreadySpawned && _aiInGameBattleInfoData.IsReduceUnitPercentOver(line, percentage))
                        {
                            SendEmoticon((int)_aiFunctionTableData.aIUnitDiminishEmojiData, playTimeTicks);
                            Debug.Log("[BattleAIProcess] UpdateAIData, _aiUnit reduce 30% :(");
                            isAlreadySpawned = true;
                        }

                        if (!isAlreadySpawned && _userInGameBattleInfoData.IsReduceUnitPercentOver(line, percentage))
                        {
                            SendEmoticon((int)_aiFunctionTableData.userUnitDiminishEmojiData, playTimeTicks);
                            Debug.Log("[BattleAIProcess] UpdateAIData, _userUnit reduce 30% :)");
                            isAlreadySpawned = true;
                        }
                    }
                }

                // Consumed counts are cleared and baselines are set to the current counts, so the
                // next check measures only the coming interval.
                _aiInGameBattleInfoData.ClearConsumeUnitCount();
                _aiInGameBattleInfoData.SetPreviousUnitCount();
                _userInGameBattleInfoData.ClearConsumeUnitCount();
                _userInGameBattleInfoData.SetPreviousUnitCount();
            }

            // Picks uniformly from the pool. SendEmoticon then moves _randomEmoticonSendTimeTicks
            // one gap ahead, which is what reschedules the next random send.
            if (_randomEmoticonSendTimeTicks < playTimeTicks && _randomEmoticonTypeList.Count > 0)
            {
                int randomEmoticonIndex = Random.Range(0, _randomEmoticonTypeList.Count);
                EmoticonType emoticonType = _randomEmoticonTypeList[randomEmoticonIndex];
                SendEmoticon((int)emoticonType, playTimeTicks);
                Debug.Log("[BattleAIProcess] UpdateAIData, Send random emoticon. Type= " + emoticonType);
            }

            #endregion

            #region Spell
            // Kept-card retry, run only with SpellWait on, at least one card kept and the retry
            // interval passed. Only spell cards are tried. The first one whose search finds a
            // target is summoned without a mana deduction, and its stored gap is added to the
            // schedule, divided by the ratio during burning time.
            if (IsAIFunctionActivate(AIFunctionType.SpellWait) 
                && _spellKeepingDictionary.Count > 0 && _nextSpellCheckTime < playTimeTicks)
            {
                _nextSpellCheckTime = playTimeTicks + _nextSpellCheckGapTicks;
                
                // The method returns right after Remove, so the enumeration does not go on over
                // the changed dictionary.
                enumerator_ = _spellKeepingDictionary.GetEnumerator();
                CardData cardData_ = null;
                long startTimeTicks_ = 0L;
                while (enumerator_.MoveNext())
                {
                    cardData_ = enumerator_.Key as CardData;
                    startTimeTicks_ = (long)enumerator_.Value;

                    TableCardData cardTableData = cardData_.cardTableData;
                    if (cardTableData.unitSummonType != UnitSummonType.Spell)
                    { 
                        continue;
                    }

                    LineType line = LineType.NONE;
                    int position = 0;
                    GetSpellSummonPosition(cardData_, LineType.NONE, isIncreaseManaTime, out line, out position);

                    // Every position search reports failure as line NONE with tile 0.
                    if (line == LineType.NONE && position == 0)
                    {
                        continue;
                    }
                    
                    UnitSpawnData? spawnData = CreateUnitSpawnData(line, position, cardData_, playTimeTicks);

                    _spellKeepingDictionary.Remove(cardData_);

                    if (isIncreaseManaTime)
                    {
                        // Example: a stored gap of 40,000,000 with a ratio of 2 adds 20,000,000 to
                        // the schedule.
                        startTimeTicks_ /= _increaseManaGapPercent;
                    }
                    _nextSpawnTimeTicks += startTimeTicks_;

                    return spawnData;
                }
            }
            #endregion

            #region Normal Unit, Building Summon
            // The scheduled summon needs both the due time and the cooldown to have passed. Tile
            // counts are refreshed only here, so GetTileCount returns values taken at the latest
            // scheduled attempt.
            if (_nextSpawnTimeTicks < playTimeTicks && _previousSpawnTimeTicks + MINIMUM_SPAWN_COOL_TIME < playTimeTicks)
            {
                _aiInGameBattleInfoData.UpdateTileCount();
                _userInGameBattleInfoData.UpdateTileCount();

                // The card and its line come from the same index of unitNoLinkList and
                // summonLineList. For example, order 7 with 5 entries gives index 2. The deck must
                // hold a card with that table number, because the lookup result is used directly.
                int randomTableListIndex = _spawnOrder % _aiTableData.unitNoLinkList.Count;
                int cardTableNo = _aiTableData.unitNoLinkList[randomTableListIndex];
                CardData cardData = _aiDeck.cardListInDeck.Find(card => card.tableNo == cardTableNo);

                LineType summonLineType = _aiTableData.summonLineList[randomTableListIndex];

                TableCardData cardTableData = cardData.cardTableData;
                bool isSummonByMiddleCondition = false;
                LineType line = LineType.NONE;
                int position = 0;
                // Summon types other than Unit, Building and Spell leave line NONE and tile 0,
                // which takes the failure branch.
                switch (cardTableData.unitSummonType)
                {
                    case UnitSummonType.Unit:
                        GetUnitSummonPosition(cardData, summonLineType, isIncreaseManaTime, out isSummonByMiddleCondition, out line, out position);
                        break;
                    case UnitSummonType.Building:
                        GetBuildingSummonPosition(cardData, summonLineType, isIncreaseManaTime, out line, out position);
                        break;
                    case UnitSummonType.Spell:
                        GetSpellSummonPosition(cardData, summonLineType, isIncreaseManaTime, out line, out position);
                        break;
                }

                // Failure branch. With SummonGiveUp, the order advances, the schedule shifts by
                // the next gap minus the skipped gap, and the card is kept for the spell retry
                // with the skipped gap. Without SummonGiveUp, the schedule advances exactly as if
                // the card had been summoned.
                if (line == LineType.NONE && position == 0)
                {
                    if (IsAIFunctionActivate(AIFunctionType.SummonGiveUp))
                    {
                        // 소환 못 할 경우, 이전 스폰 시간 만큼으로 설정
                        long previousSpawnTime = 0L;
                        // A gap is the difference between consecutive table summon times, and
                        // index 0 uses its raw time. With times [2, 6, 9], index 1 has a 4 s gap
                        // and index 2 a 3 s gap.
                        if (randomTableListIndex > 0)
                        {
                            previousSpawnTime = (_aiTableData.summonTimeList[randomTableListIndex] - _aiTableData.summonTimeList[randomTableListIndex - 1]) * 10000000L;
                        }
                        else
                        {
                            previousSpawnTime = _aiTableData.summonTimeList[randomTableListIndex] * 10000000L;
                        }

                        _spawnOrder++;

                        randomTableListIndex = _spawnOrder % _aiTableData.unitNoLinkList.Count;

                        // 그 다음 스폰 시간
                        long nextSpawnTime = 0L;
                        if (randomTableListIndex > 0)
                        {
                            nextSpawnTime = (_aiTableData.summonTimeList[randomTableListIndex] - _aiTableData.summonTimeList[randomTableListIndex - 1]) * 10000000L;
                        }
                        else
                        {
                            nextSpawnTime = _aiTableData.summonTimeList[randomTableListIndex] * 10000000L;
                            nextSpawnTime += _aiAdjustingStartManaTimeTicks;
                        }

                        // Example with times [2, 6, 9] and a failure at index 1: previous gap 4 s,
                        // next gap 3 s, so the due time moves back 1 s and the index 2 card can
                        // come as soon as the cooldown allows. A wrap to index 0 also adds
                        // _aiAdjustingStartManaTimeTicks on the next side.
                        long reduceTime = nextSpawnTime - previousSpawnTime;
                        if (isIncreaseManaTime)
                        {
                            reduceTime /= _increaseManaGapPercent;
                        }
                        _nextSpawnTimeTicks += reduceTime;

                        // The log shows whole seconds only, because of integer division.
                        Debug.Log("[BattleAIProcess] UpdateAIData, Can't find summon able place. Reduce next summon time tick. deltaTime(Sec)= " + reduceTime / 10000000L);

                        // Cards of any type are stored here, but the retry section only acts on
                        // spell cards.
                        if (!_spellKeepingDictionary.ContainsKey(cardData))
                        {
                            _spellKeepingDictionary.Add(cardData, previousSpawnTime);
                        }
                        else
                        {
                            _spellKeepingDictionary[cardData] = previousSpawnTime;
                        }

                        return null;
                    }
                    else
                    {
                        SetNextSpawnTimeWithNormally(isIncreaseManaTime);
                        return null;
                    }
                }

                // A failed CreateUnitSpawnData still counts as a summon for cooldown, line memory,
                // mana and schedule below.
                UnitSpawnData? spawnData = CreateUnitSpawnData(line, position, cardData, playTimeTicks);

                // 다른 렌덤소환 이벤트 체크
                _previousSpawnTimeTicks = playTimeTicks;

                // Middle-condition summons leave _previousSummonLine unchanged, so a table line of
                // Count follows the last summon that went to its planned line.
                if (isSummonByMiddleCondition == false)
                {
                    _previousSummonLine = line;
                }

                // The cost is deducted after the decision. Example: a pool of 2 and a cost of 4
                // leave -2, which is added to _insufficientMana, and the pool resets to 0.
                _dummyCurrentMana -= cardData.cardTableData.summonCost;
                if (_dummyCurrentMana < 0f)
                {
                    _insufficientMana += _dummyCurrentMana;
                    _dummyCurrentMana = 0f;
                }

                SetNextSpawnTimeWithNormally(isIncreaseManaTime);

                return spawnData;
            }
            #endregion

            return null;
        }

        /// <summary>
        /// Advances the order and adds that index's gap to the due time. With times [2, 6, 9],
        /// moving to order 3 wraps to index 0 and adds 2 s plus _aiAdjustingStartManaTimeTicks.
        /// During burning time the gap is divided by the ratio.
        /// </summary>
        private void SetNextSpawnTimeWithNormally(bool isIncreaseManaTime)
        {
            _spawnOrder++;

            int randomTableListIndex = _spawnOrder % _aiTableData.unitNoLinkList.Count;

            long nextSpawnTime = 0L;
            if (randomTableListIndex > 0)
            {
                nextSpawnTime = (_aiTableData.summonTimeList[randomTableListIndex] - _aiTableData.summonTimeList[randomTableListIndex - 1]) * 10000000L;
            }
            else
            {
                nextSpawnTime = _aiTableData.summonTimeList[randomTableListIndex] * 10000000L;
                nextSpawnTime += _aiAdjustingStartManaTimeTicks;
            }

            if (isIncreaseManaTime)
            {
                nextSpawnTime /= _increaseManaGapPercent;
            }

            _nextSpawnTimeTicks += nextSpawnTime;
        }

        /// <summary>
        /// Returns Middle when one of two function rules about the user's middle line asks for it,
        /// otherwise NONE. The first rule looks at how many user units are in the middle. The
        /// second looks at user units that outrange the AI middle placement.
        /// </summary>
        private LineType GetSummonLineByCheckMiddleCondition(TableCardData cardTableData, TableUnitData unitTableData)
        {
            #region Middle Unit Conditional Summon
            if (IsAIFunctionActivate(AIFunctionType.UnitMiddleSummonNormal))
            {
                // The first rule needs non-clone Unit-type user units in the middle at or above
                // middleUnitCount, or their doubled return mana total at or above
                // middleUnitManaTotal.
                if (_userInGameBattleInfoData.GetUnitCount(LineType.Middle, UnitSummonType.Unit) >= _aiFunctionTableData.middleUnitCount //숫자 이상
                    || _userInGameBattleInfoData.GetLineUnitTotalMana(LineType.Middle) >= _aiFunctionTableData.middleUnitManaTotal) // 숫자 이상
                {
                    // If any AI placement is destroyed, the unit goes to Middle at once. With all
                    // AI placements standing, it goes only when enough user middle units are
                    // hittable by the card's unit.
                    bool isAliveAllPlacement = true;
                    for (LineType lineType = LineType.Top ; lineType < LineType.Count ; lineType++)
                    {
                        if (_aiInGameBattleInfoData.IsPlacementDestoryed(lineType))
                        {
                            isAliveAllPlacement = false;
                            break;
                        }
                    }

                    if (isAliveAllPlacement) // AI 성이 모두 살아 있는 중
                    {
                        if (_userInGameBattleInfoData.HasTargetableUnitOverPercent(LineType.Middle, cardTableData, unitTableData, _aiFunctionTableData.unitMiddleSummonPercentage)) // 중앙 유닛 중 중앙 라인으로 가던 유닛의 숫자 이상
                        {
                            Debug.Log("[BattleAIProcess] GetSummonLineByCheckMiddleCondition, Summon unit can target. Go to middle.");
                            return LineType.Middle;
                        }
                    }
                    else
                    {
                        Debug.Log("[BattleAIProcess] GetSummonLineByCheckMiddleCondition, Placement destroyed, User unit coming. Go to middle.");
                        return LineType.Middle;
                    }
                }
            }
            #endregion

            #region Long Ranged Unit Conditional Summon
            if (IsAIFunctionActivate(AIFunctionType.UnitMiddleSummonRange))
            {
                // The second rule starts when some user middle unit sits past the AI middle
                // placement's reach but within its own reach. With no AI middle placement
                // recorded, the count is 0 and this rule stays off.
                if (_userInGameBattleInfoData.GetInputUnitCanNotTargetUnit(LineType.Middle, _aiInGameBattleInfoData.GetPlacementInGameObjDataBase(LineType.Middle)) > 0)
                {
                    Debug.Log("[BattleAIProcess] GetSummonLineByCheckMiddleCondition, Long ranged unit on the middle.");

                    // 중앙 유닛을 바로 소환하기 전, AI 유닛만 중앙 라인으로 갈 경우 모두 잡고 소환 딜레이 동안 유닛들이 살아남는지 확인 하고 진입
                    LinkedListNode<InGameObjDataBase> lineUnitLinkedListNodeOfAI = _aiInGameBattleInfoData.GetLineUnitLinkedListNode(LineType.Middle);
                    // Both sides are predicted over the card's summon cool time. Only the case
                    // where the AI's middle units kill all their same-line targets while the
                    // user's do not keeps the unit out of the middle. Every other combination,
                    // including no units on either side, returns Middle.
                    bool isLineUnitsAllTargetWillDie_AI = IsLineUnitsAllTargetWillDie(ref lineUnitLinkedListNodeOfAI, cardTableData.summonCoolTime);

                    LinkedListNode<InGameObjDataBase> lineUnitLinkedListNodeOfUser = _userInGameBattleInfoData.GetLineUnitLinkedListNode(LineType.Middle);
                    bool isLineUnitsAllTargetWillDie_User = IsLineUnitsAllTargetWillDie(ref lineUnitLinkedListNodeOfUser, cardTableData.summonCoolTime);
                    
                    if (isLineUnitsAllTargetWillDie_AI && !isLineUnitsAllTargetWillDie_User)
                    {
                        Debug.LogErrorOnLocal("[BattleAIProcess] GetSummonLineByCheckMiddleCondition, AI unit can kill all unit on line. Do not spawn on middle", null);

                    }
                    else
                    {
                        return LineType.Middle;
                    }
                }
            }
            #endregion

            return LineType.NONE;
        }

        /// <summary>
        /// Reports whether every live unit in the list whose first target is on its own line kills
        /// that target within delayTime. It returns false for a null start node or when no unit has
        /// a same-line target. It walks a local copy of the node, so the caller's reference is
        /// unchanged.
        /// </summary>
        private bool IsLineUnitsAllTargetWillDie(ref LinkedListNode<InGameObjDataBase> linkedListNode, float delayTime)
        {
            if (linkedListNode == null)
            {
                return false;
            }

            LinkedListNode<InGameObjDataBase> node = linkedListNode;
            int lineUnitCount = 0;
            int targetUnitDiedCount = 0;
            InGameObjDataBase inGameObjDataBase = null;
            InGameObjDataBase targetUnit = null;
            while (node != null)
            {
                inGameObjDataBase = node.Value;

                // 이미 죽은 유닛이면 다음 유닛으로 스킵
                if (inGameObjDataBase.GetAfterHP() <= 0f)
                {
                    node = node.Next;
                    continue;
                }

                targetUnit = inGameObjDataBase.attackFirstTargetUnit as InGameObjDataBase;

                // Example: delay 2.5 and attack speed 1 give 2 attacks. A target with 30 HP
                // against attack 20 ends at -10, so it counts as killed.
                if (targetUnit != null && inGameObjDataBase.curLine == targetUnit.curLine)
                {
                    lineUnitCount++;

                    // delayTime 동안 이 유닛이 타격 가능 숫자(delayTime이 소환 딜레이 시간으로 보면 됨)
                    int attackCount = (int)(delayTime / inGameObjDataBase.tableUnitData.attackSpeed);

                    if (targetUnit.GetAfterHP() - (attackCount * inGameObjDataBase.tableUnitStatData.attack) <= 0f)
                    {
                        targetUnitDiedCount++;
                    }
                }
                node = node.Next;
            }

            // True when the number of predicted kills is at least the number of units checked,
            // i.e. every checked unit kills its target.
            if (lineUnitCount == 0)
            {
                return false;
            }
            else
            {
                return lineUnitCount <= targetUnitDiedCount;
            }
        }

        /// <summary>
        /// Chooses a line and tile for a Unit card. The line comes from the first step that sets
        /// one: the middle condition, the table line if the user placement there stands,
        /// late-battle tile scramble, then a weighted random draw. The tile is then drawn from
        /// qualifying tiles at or beyond a start tile derived from attack reach. A result of NONE
        /// with tile 0 means failure.
        /// </summary>
        private void GetUnitSummonPosition(CardData cardData, LineType summonLineType, bool isIncreaseManaTime, out bool isSummonByMiddleCondition, out LineType outLine, out int outTileNo)
        {
            ///////////////////////////
            // Line 정보를 세팅합니다. //
            ///////////////////////////
            isSummonByMiddleCondition = false;
            outLine = LineType.NONE;
            outTileNo = 0;

            TableCardData cardTableData = cardData.cardTableData;
            // Only the first linked unit's table data drives the whole card's placement.
            TableUnitData unitTableData = TableUnit.GetData(cardTableData.unitLinkList[0]);
            LineType line = LineType.NONE;

            // A unit counts as building-only when every attack type it lists is Building, Guardian
            // or Camp. An empty list also counts as building-only, so such units skip the middle
            // check.
            bool isAttackBuildingOnly = true;
            UnitSummonType type = UnitSummonType.NONE;
            for (int i = 0, count = unitTableData.attackPossibleSummonTypeList.Count; i < count; i++)
            {
                type = unitTableData.attackPossibleSummonTypeList[i];
                if (type != UnitSummonType.Building && type != UnitSummonType.Guardian && type != UnitSummonType.Camp)
                {
                    isAttackBuildingOnly = false;
                    break;
                }
            }

            if (!isAttackBuildingOnly) // 유닛은 중앙 상황 체크
            {
                line = GetSummonLineByCheckMiddleCondition(cardTableData, unitTableData);
                if (line == LineType.Middle)
                {
                    isSummonByMiddleCondition = true;
                }
            }

            // The table line is used only when the user's placement on it stands. Otherwise the
            // line stays NONE and the later steps choose it.
            if (line == LineType.NONE)
            {
                if (summonLineType == LineType.Count)
                {
                    // 대기 선택이 추가되면서 LineType.Count 값 셋팅되면 이전 라인으로 설정
                    summonLineType = _previousSummonLine;
                    Debug.Log("[BattleAIProcess] GetUnitSummonPosition, summonLineType set to previous line");
                }

                // When the previous line is still NONE, the flag lookup reads false and line
                // becomes NONE, so the choice passes on to the later steps.
                bool isDestroyedPlacement = _userInGameBattleInfoData.IsPlacementDestoryed(summonLineType);
                if (!isDestroyedPlacement)
                {
                    line = summonLineType;
                }
            }

            // Tile scramble applies only once the battle timer's remaining time is below
            // tileScrambleActivateTime. Both sides must also show the same destroyed-or-standing
            // pattern on every line, and a roll must fall under tileScrambleActivatePercentage.
            if (line == LineType.NONE && IsAIFunctionActivate(AIFunctionType.UnitTileScramble))
            {
                long tileScrambleActivateTimeTicks = (long)(_aiFunctionTableData.tileScrambleActivateTime * ConstBattle.PersecToClientTicks);
                if (BattleController.instance.battleManager.battleTimer.leftTimeTicks < tileScrambleActivateTimeTicks)
                {
                    bool isPlacementAliveCountSame = true;
                    for (LineType lineType = LineType.Top ; lineType < LineType.Count ; lineType++)
                    {
                        if (_aiInGameBattleInfoData.IsPlacementDestoryed(lineType) !=
                            _userInGameBattleInfoData.IsPlacementDestoryed(lineType))
                        {
                            isPlacementAliveCountSame = false;
                            break;
                        }
                    }

                    if (isPlacementAliveCountSame && Random.Range(0f, 1f) < _aiFunctionTableData.tileScrambleActivatePercentage)
                    {
                        Debug.Log("[BattleAIProcess] GetUnitSummonPosition, [UnitTileScramble] placement alive count is same. Searching tileScrambleLine.");

                        Dictionary<LineType, int> lineTileCountDic = new Dictionary<LineType, int>();

                        bool isLineTileCountSame = true;
                        int previousCount = 0;
                        int cur = 0;

                        // Only lines where the AI's tile count is at most activateTileCount become
                        // candidates. Each candidate is compared with the previous one, and a
                        // previous count of 0 never breaks sameness. Example: counts 3, 3, 5 with
                        // a limit of 4 keep Top and Middle, which are the same.
                        for (LineType lineType = LineType.Top ; lineType < LineType.Count ; lineType++)
                        {
                            cur = _aiInGameBattleInfoData.GetTileCount(lineType);
                            if (cur > _aiFunctionTableData.activateTileCount)
                            {
                                continue;
                            }

                            if (previousCount > 0 && previousCount != cur)
                            {
                                isLineTileCountSame = false;
                            }

                            lineTileCountDic.Add(lineType, cur);
                            previousCount = cur;
                        }

                        // With equal counts the candidate with the fewest user units wins.
                        // Otherwise the one with the fewest AI tiles wins. Ties keep the candidate
                        // met earlier in the enumeration.
                        if (lineTileCountDic.Count > 0)
                        {
                            if (isLineTileCountSame)
                            {
                                System.Collections.IDictionaryEnumerator enumerator = lineTileCountDic.GetEnumerator();

                                LineType selectedLineType = LineType.NONE;
                                int minimumUnitCount = int.MaxValue;

                                LineType checkedLineType = LineType.NONE;
                                int checkedLineUnitCount = 0;

                                while (enumerator.MoveNext())
                                {
                                    checkedLineType = (LineType)enumerator.Key;
                                    checkedLineUnitCount = _userInGameBattleInfoData.GetUnitCount(checkedLineType);

                                    if (selectedLineType == LineType.NONE)
                                    {
                                        selectedLineType = checkedLineType;
                                        minimumUnitCount = checkedLineUnitCount;
                                        continue;
                                    }

                                    if (minimumUnitCount > checkedLineUnitCount)
                                    {
                                        selectedLineType = checkedLineType;
                                        minimumUnitCount = checkedLineUnitCount;
                                        continue;
                                    }

                                    continue;
                                }

                                if (selectedLineType != LineType.NONE)
                                {
                                    line = selectedLineType;
                                    Debug.Log("[BattleAIProcess] GetUnitSummonPosition, [UnitTileScramble] All line tile count is same. So select by user unit count.");
                                }
                            }
                            else
                            {
                                System.Collections.IDictionaryEnumerator enumerator = lineTileCountDic.GetEnumerator();

                                LineType selectedLineType = LineType.NONE;
                                int minimumTileCount = int.MaxValue;

                                LineType checkedLineType = LineType.NONE;
                                int checkedLineTileCount = 0;

                                while (enumerator.MoveNext())
                                {
                                    checkedLineType = (LineType)enumerator.Key;
                                    checkedLineTileCount = (int)enumerator.Value;

                                    if (selectedLineType == LineType.NONE)
                                    {
                                        selectedLineType = checkedLineType;
                                        minimumTileCount = checkedLineTileCount;
                                        continue;
                                    }

                                    if (minimumTileCount > checkedLineTileCount)
                                    {
                                        selectedLineType = checkedLineType;
                                        minimumTileCount = checkedLineTileCount;
                                        continue;
                                    }
                                }

                                if (selectedLineType != LineType.NONE)
                                {
                                    line = selectedLineType;
                                    Debug.Log("[BattleAIProcess] GetUnitSummonPosition, [UnitTileScramble] Select by tile count.");
                                }
                            }
                        }
                    }
                }
            }

            // 유닛의 라인 숫자가 다르면 조건 계산으로 들어감(ex, 적 유닛들이 중앙라인에 3, 상단라인에 1있으면 중앙라인이 4라인컨트롤로 계산로 들어감)
            if (line == LineType.NONE)
            {
                // The pool is cleared on each search so weights from an earlier card never carry
                // over.
                _unitSummonAdditionalWeightingLineList.Clear();

                if (IsAIFunctionActivate(AIFunctionType.UnitLineWeight))
                {
                    // Each line's weight is its user units, plus castleGuardianWeightMagnification
                    // while the user placement there stands, plus magnification for each user unit
                    // that outranges the AI placement on that line.
                    int magnification = _aiFunctionTableData.unitLineWeightMagnification;

                    int topLineCount = _userInGameBattleInfoData.GetUnitCount(LineType.Top);
                    topLineCount += (_userInGameBattleInfoData.IsPlacementDestoryed(LineType.Top) ? 0 : _aiFunctionTableData.castleGuardianWeightMagnification);
                    topLineCount += _userInGameBattleInfoData.GetInputUnitCanNotTargetUnit(LineType.Top, _aiInGameBattleInfoData.GetPlacementInGameObjDataBase(LineType.Top)) * magnification;

                    int middleLineCount = _userInGameBattleInfoData.GetUnitCount(LineType.Middle);
                    middleLineCount += (_userInGameBattleInfoData.IsPlacementDestoryed(LineType.Middle) ? 0 : _aiFunctionTableData.castleGuardianWeightMagnification);
                    middleLineCount += _userInGameBattleInfoData.GetInputUnitCanNotTargetUnit(LineType.Middle, _aiInGameBattleInfoData.GetPlacementInGameObjDataBase(LineType.Middle)) * magnification;

                    int bottomLineCount = _userInGameBattleInfoData.GetUnitCount(LineType.Bottom);
                    bottomLineCount += (_userInGameBattleInfoData.IsPlacementDestoryed(LineType.Bottom) ? 0 : _aiFunctionTableData.castleGuardianWeightMagnification);
                    bottomLineCount += _userInGameBattleInfoData.GetInputUnitCanNotTargetUnit(LineType.Bottom, _aiInGameBattleInfoData.GetPlacementInGameObjDataBase(LineType.Bottom)) * magnification;

                    int totalCount = topLineCount + middleLineCount + bottomLineCount;

                    // Each percentage is truncated. Example: weights 2, 5 and 3 give 20, 50 and 30
                    // entries.
                    int topPercentage = (int)(((float)topLineCount / (float)totalCount) * 100f);
                    int middlePercentage = (int)(((float)middleLineCount / (float)totalCount) * 100f);
                    int bottomPercentage = (int)(((float)bottomLineCount / (float)totalCount) * 100f);

                    // For UnitLocationType.All, each percentage is replaced by 100 minus itself,
                    // favouring quieter lines: 20, 50 and 30 become 80, 50 and 70. Other location
                    // types keep the direct shares, favouring lines with more user presence.
                    switch (cardTableData.unitLocationType)
                    {
                        case UnitLocationType.All:
                            topPercentage = 100 - topPercentage;
                            middlePercentage = 100 - middlePercentage;
                            bottomPercentage = 100 - bottomPercentage;
                            break;
                    }

                    for (int i = 0; i < topPercentage; i++)
                    {
                        _unitSummonAdditionalWeightingLineList.Add(LineType.Top);
                    }

                    for (int i = 0; i < middlePercentage; i++)
                    {
                        _unitSummonAdditionalWeightingLineList.Add(LineType.Middle);
                    }

                    for (int i = 0; i < bottomPercentage; i++)
                    {
                        _unitSummonAdditionalWeightingLineList.Add(LineType.Bottom);
                    }
                }

                bool isEndCondition = false;
                int weightingLineListIndex = 0;
                // The loop redraws until no exception rule rejects the line. A building-only
                // attacker is redrawn only while a line the draw can give keeps its user placement
                // (with no weighted entries every line can come, and the castle stands while the
                // battle runs).
                while (!isEndCondition)
                {
                    // Draws from the weighted pool when it has entries, otherwise uniformly from
                    // Top up to the line before Count.
                    if (_unitSummonAdditionalWeightingLineList.Count > 0)
                    {
                        weightingLineListIndex = Random.Range(0, _unitSummonAdditionalWeightingLineList.Count);
                        line = _unitSummonAdditionalWeightingLineList[weightingLineListIndex];
                    }
                    else
                    {
                        // 하나도 없기에 일단 랜덤으로 라인을 결정
                        line = (LineType)Random.Range((int)LineType.Top, (int)LineType.Count);
                        Debug.Log("[BattleAIProcess] GetUnitSummonPosition, _unitSummonAdditionalWeightingLineList.Count is zero");
                    }

                    // Line 컨트롤로 소환할 라인이 결정 된 상태에서 예외 조건 처리
                    if (IsAIFunctionActivate(AIFunctionType.UnitPlacementBuilding)
                        && isAttackBuildingOnly
                        && _userInGameBattleInfoData.IsPlacementDestoryed(line)
                        && (_unitSummonAdditionalWeightingLineList.Count == 0
                            || _unitSummonAdditionalWeightingLineList.Exists(weightingLine => !_userInGameBattleInfoData.IsPlacementDestoryed(weightingLine))))
                    {
                        Debug.Log("[BattleAIProcess] GetUnitSummonPosition, This unit attackable only Building. " +
                            "But selected line already destroyed placement. So, select again");
                        // 건물만 싸우는 유닛이었는데 선택된 곳이 성이 파괴되어 있으면 다시 선택하게 함
                        continue;
                    }
                    else if (IsAIFunctionActivate(AIFunctionType.UnitMiddleSummonSpecial))
                    {
                        bool isAliveAllPlacement = true;
                        for (LineType checkedLine = LineType.Top ; checkedLine < LineType.Count ; checkedLine++)
                        {
                            if (_userInGameBattleInfoData.IsPlacementDestoryed(checkedLine))
                            {
                                isAliveAllPlacement = false;
                                break;
                            }
                        }

                        if (isAliveAllPlacement && line == LineType.Middle 
                            && Random.Range(0f, 1f) < _aiFunctionTableData.unitMiddleSummonSpecialActivatePercentage)
                        {
                            Debug.Log("[BattleAIProcess] GetUnitSummonPosition, [Avoid castle line by RAND] line= " + line);
                            continue;  // 살아 있는 Target 성이 유닛이 가지 않은 3개라인이라 중앙으로 가는걸 회피함
                        }
                    }

                    isEndCondition = true;
                }
            }

            outLine = line;
            
            // _tileListReference needs an entry for the chosen line. Tiles 0 and maxTileNo are
            // never offered, because both scans below run from 1 to maxTileNo minus 1.
            List<TeamDirection> tileList = _tileListReference[outLine];
            int maxTileNo = tileList.Count - 1;

            // 소환 가능 타일 범위 추가, 공격 사거리에 따라 소환을 시작하는 타일 라인을 정합니다.
            List<int> summonAbleTileNoList = new List<int>();

            float attackReach = unitTableData.attackReach;
            bool isUnitClassification = attackReach >= UNIT_CLASSIFICATION_CONDITION;
            // The base start tile is the reach rounded up. For example, reach 1.5 starts at tile
            // 2.
            int startTileNo = Mathf.CeilToInt(attackReach);

            // 유닛의 공격 사거리가 일정 이상이면 소환 타일 위치가 진형 선택에 따라 뒤로 빠짐
            if (isUnitClassification)
            {
                // For ranged units, the scan finds the furthest tile holding a user unit and the
                // nearest tile holding an AI unit on this line. The start then moves back by the
                // larger of the two. With no AI unit, aiDistanceMin stays int.MaxValue, so the
                // start clamps to maxTileNo minus 1.
                int userDistanceMax = 0;
                int aiDistanceMin = int.MaxValue;
                for (int tileNo = 1; tileNo < maxTileNo; tileNo++)
                {
                    // 유저 유닛이 어떤 타일에 있으면 최대값(가장 왼쪽에 있어야함)
                    if (_userInGameBattleInfoData.GetUnitCountInTile(outLine, tileNo) > 0 && userDistanceMax < tileNo)
                    {
                        userDistanceMax = tileNo;
                    }

                    // AI 유닛이 어떤 타일에 있으면 최소값(가장 오른쪽에 있어야함)
                    if (_aiInGameBattleInfoData.GetUnitCountInTile(outLine, tileNo) > 0  && aiDistanceMin > tileNo)
                    {
                        aiDistanceMin = tileNo;
                    }
                }

                // The long cast keeps startTileNo plus int.MaxValue from overflowing. Example:
                // reach 2.5 gives 3, user max 4 and AI min 6 give 3 + 6 = 9, and with maxTileNo 12
                // the start stays 9.
                startTileNo = (int)System.Math.Min((long)startTileNo + System.Math.Max(userDistanceMax, aiDistanceMin), maxTileNo);

                if (startTileNo >= maxTileNo)
                {
                    startTileNo = maxTileNo - 1;
                }
            }

            int enemyTileCount = 0;
            for (int tileNo = 1; tileNo < maxTileNo ; tileNo++)
            {
                // 타일 소유자 체크, 타일 TeamDirection이 TEAM_NONE이 아니면서 적군 타일인지 체크
                if (tileList[tileNo] != TeamDirection.TEAM_NONE && tileList[tileNo] != _aiTeamDirection)
                {
                    // Counted before the location and start filters, so it covers every inner tile
                    // the opponent owns on this line.
                    enemyTileCount++;
                }
                
                // 타일 소유자 체크, 카드의 LocationType에 따라 체크
                switch (cardTableData.unitLocationType)
                {
                    // Location type NONE accepts only AI-owned tiles. Every other location type
                    // accepts tiles of any owner.
                    case UnitLocationType.NONE:
                        if (tileList[tileNo] != _aiTeamDirection) { continue; } // 아군 타일이 아닐 경우 스킵
                        break;
                }

                // 소환 타일 가능 조건, 공격 사거리로 구한 startTileNo 이전 타일은 제외
                if (tileNo < startTileNo) { continue; } // 전진 배치 unable

                // Candidates are added in rising tile order, so list position follows tile number.
                summonAbleTileNoList.Add(tileNo);
                Debug.Log("[BattleAIProcess] GetUnitSummonPosition, Line=" + outLine + "\tsummonAbleTileNo= " + tileNo);
            }

            int aiTileCount = _aiInGameBattleInfoData.GetTileCount(outLine);
            // Half the candidate count, truncated. For example, 7 candidates give 3.
            int halfOfSummonableTileNoIndex = (int)(summonAbleTileNoList.Count * 0.5f);

            // The choice leans forward when the opponent owns more tiles on this line than the
            // AI's last refreshed count, and always for a middle-condition summon.
            bool isLeadToForward = enemyTileCount > aiTileCount;
            if (isSummonByMiddleCondition)
            {
                isLeadToForward = true;
            }

            // No candidate tile means failure: the line is reset to NONE and the tile stays 0.
            if (summonAbleTileNoList.Count == 0)
            {
                outLine = LineType.NONE;
                return;
            }

            // 적 타일이 더 많으면 앞쪽으로, 아니면 뒤쪽으로 설정
            // 유닛 위치값
            if (isLeadToForward)
            {
                // Forward draws come from index half up to the last candidate, i.e. the higher
                // tile numbers.
                int leadToForwardIndex = Random.Range(halfOfSummonableTileNoIndex, summonAbleTileNoList.Count);
                outTileNo = summonAbleTileNoList[leadToForwardIndex];
            }
            else
            {
                // A uniform index is averaged with the mean of three draws below half, so results
                // skew toward the low tile numbers. Example with 7 candidates: draw 6 and draws 2,
                // 1, 0 give an add of 1, and (6 + 1) / 2 = 3. Both parts stay below the count, so
                // the index stays in range.
                int leadToBackIndex = Random.Range(0, summonAbleTileNoList.Count);
                int addIndex = 0;
                int leadToBackSpecialRand = 3;
                for (int i = 0; i < leadToBackSpecialRand; i++)
                {
                    addIndex += Random.Range(0, halfOfSummonableTileNoIndex);
                }
                addIndex /= leadToBackSpecialRand;
                leadToBackIndex = (int)((leadToBackIndex + addIndex)*0.5f);
                outTileNo = summonAbleTileNoList[leadToBackIndex];
            }

            Debug.Log("[BattleAIProcess] GetUnitSummonPosition, Final summon position: leadToForward=" + isLeadToForward + 
                "\tline =" + outLine + "\tsummonAbleTileNo= " + outTileNo);
        }

        /// <summary>
        /// Chooses a base line and tile for a Building card, or NONE with tile 0 when the Building
        /// function is off or nothing fits. A building covers two tiles on its base line and on the
        /// next line, so only Top and Middle are tried as base lines. A table line restricts the
        /// search to that base line, so a direct Bottom matches nothing.
        /// </summary>
        private void GetBuildingSummonPosition(CardData cardData, LineType summonLineType, bool isIncreaseManaTime, out LineType outLine, out int outTileNo)
        {
            outLine = LineType.NONE;
            outTileNo = 0;

            if (!IsAIFunctionActivate(AIFunctionType.Building))
            {
                return;
            }

            // 건물은 2x2 타일을 차지하므로 기준 라인과 그 아래 라인을 함께 검사
            TableCardData cardTableData = cardData.cardTableData;
            TableUnitData unitTableData = TableUnit.GetData(cardTableData.unitLinkList[0]);

            Dictionary<LineType, List<int>> summbableTileNoListDictionary = new Dictionary<LineType, List<int>>();

            // A table line of Count takes the previous summon line, with Bottom moved to Middle so
            // it stays a valid base line. A previous line of NONE leaves both base lines open.
            LineType lineType = summonLineType;
            if (lineType == LineType.Count)
            {
                // 대기 선택이 추가되면서 LineType.Count 값 셋팅되면 이전 라인으로 설정
                lineType = _previousSummonLine;
                Debug.Log("[BattleAIProcess] GetBuildingSummonPosition, lineType set to previous line");

                // align BOTTOM to MIDDLE
                if (lineType == LineType.Bottom)
                {
                    lineType = LineType.Middle;
                }
            }

            for (LineType checkedLineType = LineType.Top ; checkedLineType <= LineType.Middle ; checkedLineType++)
            {
                if (lineType != LineType.NONE)
                {
                    if (lineType != checkedLineType)
                    {
                        continue;
                    }
                }

                List<TeamDirection> tileList = _tileListReference[checkedLineType];

                // Unlike the unit search, the reach is truncated here. For example, reach 2.7
                // starts at tile 2.
                int startTileNo = (int)unitTableData.attackReach;
                // The last tile is excluded because the footprint also uses tileNo + 1.
                for (int tileNo = 1; tileNo < tileList.Count - 1; tileNo++)
                {
                    // 소환 불가능 타일
                    if (CheckBuildingSummonUnable(checkedLineType, tileNo))
                    {
                        continue;
                    }

                    // 적 임팩트 사거리 밖
                    if (tileNo < startTileNo) { continue; }

                    if (!summbableTileNoListDictionary.ContainsKey(checkedLineType))
                    {
                        summbableTileNoListDictionary.Add(checkedLineType, new List<int>());
                    }

                    summbableTileNoListDictionary[checkedLineType].Add(tileNo);
                    Debug.Log("[BattleAIProcess] GetBuildingSummonPosition, summonAbleLine=" + checkedLineType + "\tsummonAbleTileNo= " + tileNo);
                }
            }

            if (summbableTileNoListDictionary.Count <= 0)
            {
                Debug.Log("[BattleAIProcess] GetBuildingSummonPosition, Can't find summonAblePosition");
                return;
            }

            // A building counts as attacking when its truncated reach is at least 1.
            bool isAttackBuilding = (int)unitTableData.attackReach > 0;

            System.Collections.IDictionaryEnumerator enumerator = summbableTileNoListDictionary.GetEnumerator();
            List<int> tileNoList = null;

            // With candidates on only one base line, that line is taken. With both, a preferred
            // line is chosen below and it is always present.
            if (summbableTileNoListDictionary.Count == 1)
            {
                enumerator.MoveNext();
                outLine = (LineType)enumerator.Key;
                tileNoList = enumerator.Value as List<int>;
                outTileNo = GetBuildingSummonTileNo(tileNoList, isAttackBuilding);
            }
            else
            {
                LineType oppositeLine = LineType.NONE;
                if (IsAIFunctionActivate(AIFunctionType.BuildingPriorityLine))
                {
                    // 라인 타일 숫자의 합으로 가중치를 두어 라인을 선택
                    int topAndMiddleLineTileCountSum = _aiInGameBattleInfoData.GetTileCount(LineType.Top) + _aiInGameBattleInfoData.GetTileCount(LineType.Middle);
                    int bottomAndMiddleLineTileCountSum = _aiInGameBattleInfoData.GetTileCount(LineType.Bottom) + _aiInGameBattleInfoData.GetTileCount(LineType.Middle);

                    int totalPercentage = topAndMiddleLineTileCountSum + bottomAndMiddleLineTileCountSum;
                    // The mean of three uniform draws below the total is compared with the
                    // Top-plus-Middle sum. Example: sums 10 and 6 give a total of 16, and means
                    // under 10 pick Top. Averaging pulls draws toward the middle of the range, so
                    // the larger sum wins more often than its plain share.
                    int checkWeightedRandomCount = 3;
                    int weightedRand = 0;
                    for (int i = 0; i < checkWeightedRandomCount; i++)
                    {
                        weightedRand += Random.Range(0, totalPercentage);
                    }

                    oppositeLine = (weightedRand / checkWeightedRandomCount)
                        < topAndMiddleLineTileCountSum ? LineType.Top : LineType.Middle;
                }
                else
                {
                    // Without BuildingPriorityLine, Top and Middle are picked with equal odds.
                    oppositeLine = Random.Range(0, 2) == 0 ? LineType.Top : LineType.Middle;
                }

                if (summbableTileNoListDictionary.ContainsKey(oppositeLine))
                {
                    outLine = oppositeLine;
                    tileNoList = summbableTileNoListDictionary[oppositeLine];
                    outTileNo = GetBuildingSummonTileNo(tileNoList, isAttackBuilding);
                }
                else
                {
                    LineType lineType_ = LineType.NONE;
                    while (enumerator.MoveNext())
                    {
                        lineType_ = (LineType)enumerator.Key;

                        if (lineType_ == oppositeLine)
                        {
                            continue;
                        }

                        outLine = lineType_;
                        tileNoList = enumerator.Value as List<int>;
                        outTileNo = GetBuildingSummonTileNo(tileNoList, isAttackBuilding);
                        break;
                    }
                }
            }

            Debug.Log("[BattleAIProcess] GetBuildingSummonPosition, Final summon position: line=" + outLine + 
                "\tsummonAbleTileNo= " + outTileNo);
        }

        /// <summary>
        /// True when the building cannot stand at this base tile. That is the case when any of the
        /// four footprint tiles is not AI-owned, or when an existing building on the same base line
        /// overlaps. An AI building at tile t blocks t-1 to t+1, and an opposing one blocks t to
        /// t+2; for example, an AI building at 5 blocks 4 to 6.
        /// </summary>
        private bool CheckBuildingSummonUnable(LineType line, int tileNo)
        {
            if (tileNo <= 0)
            {
                return true;
            }

            List<TeamDirection> tileList = _tileListReference[line];
            // The footprint's second row is the next line by enum value, so Top pairs with Middle
            // and Middle with Bottom.
            TeamDirection upperTile = _tileListReference[(LineType)((int)line + 1)][tileNo];
            if (tileList[tileNo] != _aiTeamDirection
                || upperTile != _aiTeamDirection
                || tileList[tileNo + 1] != _aiTeamDirection
                || _tileListReference[(LineType)((int)line + 1)][tileNo + 1] != _aiTeamDirection)
            {
                return true;
            }

            System.Collections.IDictionaryEnumerator enumerator = BattleController.instance.battleManager.fieldUnitList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // A direct cast, so every field entry must be an InGameSummonDataBase.
                InGameSummonDataBase inGameObj = (InGameSummonDataBase)enumerator.Value;

                if (inGameObj.summonType != UnitSummonType.Building)
                {
                    continue;
                }

                if (inGameObj.curLine != line)
                {
                    continue;
                }

                int startTileNo = inGameObj.curTileNo;
                int endTileNo = inGameObj.curTileNo;
                if (inGameObj.teamDirection == _aiTeamDirection)
                {
                    startTileNo -= 1;
                    endTileNo += 1;
                }
                else
                {
                    endTileNo += 2;
                }

                // A blocking range that starts below tile 0 and reaches the AI's tile count on
                // this line is ignored. For example, an AI building at tile 0 with an AI tile
                // count of 1 spans -1 to 1 and is skipped.
                if (startTileNo < 0 && _aiInGameBattleInfoData.GetTileCount(line) <= endTileNo)
                {
                    continue;
                }

                if (startTileNo <= tileNo && tileNo <= endTileNo)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Picks a random tile from the list. With BuildingPriorityTile and more than one entry,
        /// attacking buildings draw from the first half and others from the second half. Example
        /// with 5 entries: half is 2, attacking buildings get index 0 or 1 and others get 2 to 4.
        /// </summary>
        private int GetBuildingSummonTileNo(List<int> summonAbleTileNoList, bool isAttackBuilding)
        {
            int minimumTileNoArrayPosition = 0;
            int maximumTileNoArrayPosition = summonAbleTileNoList.Count;
            if (IsAIFunctionActivate(AIFunctionType.BuildingPriorityTile))
            {
                if (summonAbleTileNoList.Count > 1)
                {
                    int halfOfTheArrayIndex = (int)(summonAbleTileNoList.Count * 0.5f);

                    minimumTileNoArrayPosition = (isAttackBuilding) ? 0 : halfOfTheArrayIndex;
                    maximumTileNoArrayPosition = (isAttackBuilding) ? halfOfTheArrayIndex : summonAbleTileNoList.Count;
                }
            }

            int randomTileNoListIndex = Random.Range(minimumTileNoArrayPosition, maximumTileNoArrayPosition);
            return summonAbleTileNoList[randomTileNoListIndex];
        }

        /// <summary>
        /// Chooses a spell's line and tile, or NONE with tile 0 when nothing qualifies. Stats come
        /// from the card's level, which must be at least 1 and within statTableLinkList. A building
        /// hit is tried first, but only in burning time. A target found by the mana or unit-count
        /// search later replaces it, and an empty later search returns early with the building
        /// kept.
        /// </summary>
        private void GetSpellSummonPosition(CardData cardData, LineType summonLine, bool isIncreaseManaTime, out LineType outLine, out int outTileNo)
        {
            outLine = LineType.NONE;
            outTileNo = 0;
            TableCardData cardTableData = cardData.cardTableData;

            TableUnitData spellUnitData = TableUnit.GetData(cardTableData.unitLinkList[0]);
            TableCardInfoControlData cardInfoControlTableData = TableCardInfoControl.GetData(cardTableData.unitInfo);
            TableUnitData baseUnitData = TableUnit.GetData(cardInfoControlTableData.baseDataUnit);
            TableUnitStatControlData unitStatControlTableData = TableUnitStatControl.GetData(cardInfoControlTableData.baseStat);
            TableUnitStatData statData = TableUnitStat.GetData(unitStatControlTableData.statTableLinkList[cardData.level - 1]);

            #region 스펠 공격 우선 순위 1 : 건물 타격
            if (IsAIFunctionActivate(AIFunctionType.SpellCampGuardianAttack) && isIncreaseManaTime)
            {
                // 건물 피해(스펠)가 상대 건물 내구도 이상일 경우 해당 지점에 스펠을 씁니다. 라인마다 하나만 타격 가능하니 건물을 2개를 저장하지는 않습니다.
                InGameObjDataBase targetBuilding = null;

                // Built fresh from this frame's unit lists, holding the first camp or guardian
                // found per line.
                Dictionary<LineType, InGameObjDataBase> userPlacementInGameObjDataDictionary = _userInGameBattleInfoData.GetPlacementDataDictionary();
                System.Collections.IDictionaryEnumerator enumerator_ = userPlacementInGameObjDataDictionary.GetEnumerator();
                InGameObjDataBase userInGameObjDataBase_ = null;
                float currentHP = 0f;

                while (enumerator_.MoveNext())
                {
                    userInGameObjDataBase_ = enumerator_.Value as InGameObjDataBase;
                    if (userInGameObjDataBase_ == null)
                    {
                        continue;
                    }

                    currentHP = userInGameObjDataBase_.GetAfterHP();
                    if (currentHP <= 0f)
                    {
                        continue;
                    }

                    // A placement qualifies when its predicted HP is at or below the spell's
                    // building damage. A later qualifying placement replaces an earlier one, but a
                    // Camp stops the search, so a Camp wins whenever it is reached.
                    if (currentHP <= statData.buildingAttack)
                    {
                        // 캠프 우선 타겟팅, Placement는 마지막으로 타겟팅
                        targetBuilding = userInGameObjDataBase_;
                        if (targetBuilding.summonType == UnitSummonType.Camp)
                        {
                            break;
                        }
                    }
                }

                if (targetBuilding != null)
                {
                    outLine = targetBuilding.curLine;
                    outTileNo = targetBuilding.curTileNo;
                    Debug.Log("[BattleAIProcess] GetSpellSummonPosition, Spell can destroy User placement!!!!! Let's GO!!!!! :)");
                }
            }
            #endregion

            #region 스펠 공격 우선 순위 2 : 마나 기반 타격, 우선 순위 3 : 유닛 갯수 기반 타격
            InGameBattleInfoData.SpellTargetData maximumManaSpellTargetData = null;
            float maximumMana = 0f;
            InGameBattleInfoData.SpellTargetData maximumUnitCountSpellTargetData = null;
            int maximumUnitCount = 0;

            // One entry per tile of every line, holding the user units the spell is predicted to
            // kill there.
            List<InGameBattleInfoData.SpellTargetData> spellTargetDataList = _userInGameBattleInfoData.GetSpellTargetDataList(spellUnitData, statData);
            InGameBattleInfoData.SpellTargetData spellTargetData = null;
            for (int i = 0 ; i < spellTargetDataList.Count ; i++)
            {
                spellTargetData = spellTargetDataList[i];

                // 아군 성이 파괴되고 아군 유닛도 없는 라인은 스킵
                if (_aiInGameBattleInfoData.IsPlacementDestoryed(spellTargetData.lineType)
                    && _aiInGameBattleInfoData.GetUnitCount(spellTargetData.lineType) <= 0)
                {
                    // Tiles on lines where the AI placement is destroyed and the AI has no units
                    // are never chosen.
                    continue;
                }

                // 마나 기반으로 타겟팅
                if (IsAIFunctionActivate(AIFunctionType.SpellMana))
                {
                    // The mana rule uses the killed units' doubled return mana. A tile whose total
                    // reaches the card cost becomes a mana candidate and, through the continue
                    // below, is not also weighed by unit count.
                    float unitTotalMana = spellTargetData.GetTargetUnitTotalMana();
                    if (unitTotalMana >= cardTableData.summonCost)
                    {
                        // 최대 마나값 찾기
                        bool isBestTargetingWithManaSituation = unitTotalMana > maximumMana;
                        // Strictly greater keeps the first of equal totals.
                        if (isBestTargetingWithManaSituation)
                        {
                            maximumManaSpellTargetData = spellTargetData;
                            maximumMana = unitTotalMana;
                        }
                        continue;
                    }
                }

                // 유닛 숫자 기반으로 타겟팅
                if (IsAIFunctionActivate(AIFunctionType.SpellUnitAttackCount)
                    && spellTargetData.unitCount >= _aiFunctionTableData.spellUnitAttackCount)
                {
                    // The count rule needs at least spellUnitAttackCount killable units. Strictly
                    // greater keeps the first of equal counts.
                    bool isBestTargetingWithUnitCountSituation = spellTargetData.unitCount > maximumUnitCount;
                    if (isBestTargetingWithUnitCountSituation)
                    {
                        maximumUnitCountSpellTargetData = spellTargetData;
                        maximumUnitCount = spellTargetData.unitCount;
                    }
                }
            }

            // A mana candidate is preferred over a count candidate.
            InGameBattleInfoData.SpellTargetData selectedSpellTargetData = maximumManaSpellTargetData;
            if (selectedSpellTargetData == null)
            {
                selectedSpellTargetData = maximumUnitCountSpellTargetData;
            }

            if (selectedSpellTargetData == null)
            {
                return;
            }

            outLine = selectedSpellTargetData.lineType;
            outTileNo = selectedSpellTargetData.tileNo;
            Debug.Log("[BattleAIProcess] GetSpellSummonPosition, Final summon position: line=" + outLine +
                "\tsummonAbleTileNo= " + outTileNo);
            #endregion
        }

        /// <summary>
        /// Sends through SingleBattleManager using the AI row's emoticon set. Outside a
        /// SingleBattleManager nothing is sent, and the random timer is not reset.
        /// </summary>
        private void SendEmoticon(int emoticonIndex, long playTimeTicks)
        {
            SingleBattleManager singleBattleManager = BattleController.instance.battleManager as SingleBattleManager;
            if (singleBattleManager == null)
            {
                return;
            }

            singleBattleManager.ReceiveEmoticon(_aiUserNo, _aiTableData.aIEmoticon, emoticonIndex);
            // Every emoticon sent delays the next random one by a full gap.
            UpdateRandomEmoticonSendTime(playTimeTicks);
        }

        private void UpdateRandomEmoticonSendTime(long time)
        {
            if (_randomEmoticonTypeList.Count > 0)
            {
                _randomEmoticonSendTimeTicks = time + _randomEmoticonSendGapTicks;
            }
            else
            {
                // A long.MaxValue send time keeps the random rule permanently due-never.
                _randomEmoticonSendTimeTicks = long.MaxValue;
            }
        }

        /// <summary>
        /// Called when a unit dies, and acts only when isManaReturn is true. The death is counted
        /// as consumed on its side's line, which the unit-decrease check then adds back. For AI
        /// units with ManaReturn, the mana is added and the schedule moves earlier. Example: return
        /// mana 2 at 0.5 mana per second moves it 4 s earlier.
        /// </summary>
        public void DestroyUnit(InGameObjDataBase objData, bool isManaReturn, bool isIncreaseManaTime)
        {
            LineType line = objData.curLine;
            // 유닛이 사망할 경우 Frame과 별개로 바로 판별
            if (isManaReturn)
            {
                if (objData.teamDirection == _aiTeamDirection)
                {
                    if (_aiInGameBattleInfoData != null)
                    {
                        _aiInGameBattleInfoData.AddConsumedUnitCount(line);
                    }

                    if (IsAIFunctionActivate(AIFunctionType.ManaReturn))
                    {
                        // 돌려받은 마나를 회복하는 데 걸리는 시간만큼 다음 소환 시간을 앞당김
                        _nextSpawnTimeTicks -= (long)(objData.returnMana / (isIncreaseManaTime ? _currentStageTableData.burningIncreaseMana : _currentStageTableData.increaseMana) * ConstBattle.PersecToClientTicks);
                        // The pool is not capped here, so it can exceed 10 until the next
                        // UpdateAIData caps it and counts the excess as overflow.
                        _dummyCurrentMana += objData.returnMana;
                    }
                }
                else
                {
                    if (_userInGameBattleInfoData != null)
                    {
                        _userInGameBattleInfoData.AddConsumedUnitCount(line);
                    }
                }
            }
        }

        /// <summary>
        /// One side's per-line snapshot. Every per-line dictionary gets a key for Top through the
        /// line before Count in the constructor. Unit lists are rebuilt each frame, tile counts
        /// only on UpdateTileCount, and placement objects only on SetPlacementInGameObjData.
        /// </summary>
        private class InGameBattleInfoData
        {
            private TeamDirection _teamDirection = TeamDirection.TEAM_NONE;
            
            /// <summary>
            /// Tile counts as of the last UpdateTileCount, 0 before that.
            /// </summary>
            private Dictionary<LineType, int> _currentTileCount = new Dictionary<LineType, int>();
            /// <summary>
            /// First camp or guardian per line recorded by SetPlacementInGameObjData. A line with
            /// none has no key.
            /// </summary>
            private Dictionary<LineType, InGameObjDataBase> _placementInGameObjDataDictionary = new Dictionary<LineType, InGameObjDataBase>();
            /// <summary>
            /// Destroyed flags written every frame from the battle manager's per-line check.
            /// </summary>
            private Dictionary<LineType, bool> _placementDestroyFlagDictionary = new Dictionary<LineType, bool>();
            /// <summary>
            /// This frame's objects of this side per line, in field enumeration order.
            /// </summary>
            private Dictionary<LineType, LinkedList<InGameObjDataBase>> _unitDataListDictionary = new Dictionary<LineType, LinkedList<InGameObjDataBase>>();
            /// <summary>
            /// Unit counts saved at the last decrease check, the baseline for
            /// IsReduceUnitPercentOver.
            /// </summary>
            private Dictionary<LineType, int> _previousUnitCountDictionary = new Dictionary<LineType, int>();
            /// <summary>
            /// Deaths with mana return counted since the last decrease check.
            /// </summary>
            private Dictionary<LineType, int> _consumeUnitCountDictionary = new Dictionary<LineType, int>();

            /// <summary>
            /// Reusable SpellTargetData objects, one per tile across all lines. It grows when tile
            /// totals need more entries and never shrinks.
            /// </summary>
            private List<SpellTargetData> _spellTargetUnitDataList = new List<SpellTargetData>();

            public InGameBattleInfoData(TeamDirection teamDirection_)
            {
                _teamDirection = teamDirection_;

                for (LineType line = LineType.Top ; line < LineType.Count ; line++)
                {
                    _currentTileCount.Add(line, 0);
                    _placementDestroyFlagDictionary.Add(line, false);
                    _unitDataListDictionary.Add(line, new LinkedList<InGameObjDataBase>());
                    _previousUnitCountDictionary.Add(line, 0);
                    _consumeUnitCountDictionary.Add(line, 0);
                }
            }

            public void UpdateTileCount()
            {
                if (_currentTileCount == null)
                {
                    return;
                }

                for (LineType lineType = LineType.Top ; lineType < LineType.Count ; lineType++)
                {
                    if (!_currentTileCount.ContainsKey(lineType))
                    {
                        continue;
                    }
                    
                    // Reads the battle manager's count for this side and line, replacing the
                    // stored value.
                    _currentTileCount[lineType] = BattleController.instance.battleManager.GetTileCount(_teamDirection, lineType);
                }
            }

            public int GetTileCount(LineType lineType)
            {
                if (_currentTileCount == null)
                {
                    return 0;
                }

                if (!_currentTileCount.ContainsKey(lineType))
                {
                    return 0;
                }

                return _currentTileCount[lineType];
            }

            /// <summary>
            /// Records the first camp or guardian of this side per line. Later ones on the same
            /// line are ignored.
            /// </summary>
            public void SetPlacementInGameObjData()
            {
                System.Collections.IDictionaryEnumerator enumerator = BattleController.instance.battleManager.fieldUnitList.GetEnumerator();
                InGameObjDataBase inGameObjDataBase = null;

                while (enumerator.MoveNext())
                {
                    inGameObjDataBase = enumerator.Value as InGameObjDataBase;
                    if (inGameObjDataBase == null)
                    {
                        continue;
                    }

                    if (inGameObjDataBase.teamDirection != _teamDirection)
                    {
                        continue;
                    }

                    if (inGameObjDataBase.summonType != UnitSummonType.Camp && inGameObjDataBase.summonType != UnitSummonType.Guardian)
                    {
                        continue;
                    }

                    if (_placementInGameObjDataDictionary.ContainsKey(inGameObjDataBase.curLine))
                    {
                        continue;
                    }

                    _placementInGameObjDataDictionary.Add(inGameObjDataBase.curLine, inGameObjDataBase);
                }
            }

            public void SetPlacementDestroyed(LineType lineType, bool isDestroyed)
            {
                if (_placementDestroyFlagDictionary == null)
                {
                    return;
                }

                // The indexer adds the key if it is missing, so any line value can be written.
                _placementDestroyFlagDictionary[lineType] = isDestroyed;
            }

            public bool IsPlacementDestoryed(LineType lineType)
            {
                if (_placementDestroyFlagDictionary == null)
                {
                    return false;
                }

                if (!_placementDestroyFlagDictionary.ContainsKey(lineType))
                {
                    return false;
                }

                return _placementDestroyFlagDictionary[lineType];
            }

            public InGameObjDataBase GetPlacementInGameObjDataBase(LineType lineType)
            {
                if (_placementInGameObjDataDictionary == null)
                {
                    return null;
                }

                if (!_placementInGameObjDataDictionary.ContainsKey(lineType))
                {
                    return null;
                }

                return _placementInGameObjDataDictionary[lineType];
            }

            /// <summary>
            /// Emptied before the per-frame refill so units gone from the field drop out.
            /// </summary>
            public void ClearUnitList()
            {
                if (_unitDataListDictionary == null)
                {
                    return;
                }

                for (LineType lineType = LineType.Top ; lineType < LineType.Count ; lineType++)
                {
                    if (!_unitDataListDictionary.ContainsKey(lineType))
                    {
                        continue;
                    }

                    // 프레임마다 소멸을 하지가 않고 수집하고 프레임이 끝났을 때 날림
                    _unitDataListDictionary[lineType].Clear();
                }
            }

            /// <summary>
            /// Appends to the unit's current line. Objects on a line with no key, such as NONE, are
            /// dropped.
            /// </summary>
            public void AddUnitData(InGameObjDataBase inGameObjDataBase)
            {
                if (_unitDataListDictionary == null)
                {
                    return;
                }

                if (inGameObjDataBase == null)
                {
                    return;
                }

                LineType lineType = inGameObjDataBase.curLine;

                if (!_unitDataListDictionary.ContainsKey(lineType))
                {
                    return;
                }

                if (_unitDataListDictionary[lineType] == null)
                {
                    return;
                }

                _unitDataListDictionary[lineType].AddLast(inGameObjDataBase);
            }

            /// <summary>
            /// With no types given, returns the whole line's count, clones included. With types,
            /// each unit counts once per listed type it matches, and clones are skipped for the
            /// Unit type. For example, GetUnitCount(Middle, Unit) counts only non-clone units.
            /// </summary>
            public int GetUnitCount(LineType lineType, params UnitSummonType[] unitSummonTypes)
            {
                if (_unitDataListDictionary == null)
                {
                    return 0;
                }

                if (!_unitDataListDictionary.ContainsKey(lineType))
                {
                    return 0;
                }

                if (_unitDataListDictionary[lineType] == null)
                {
                    return 0;
                }

                if (unitSummonTypes.Length == 0)
                {
                    return _unitDataListDictionary[lineType].Count;
                }

                int count = 0;
                LinkedListNode<InGameObjDataBase> node = _unitDataListDictionary[lineType].First;
                InGameObjDataBase inGameObjDataBase = null;
                UnitSummonType summonType = UnitSummonType.NONE;
                while (node != null)
                {
                    inGameObjDataBase = node.Value;
                    
                    for (int i = 0; i < unitSummonTypes.Length; i++)
                    {
                        summonType = unitSummonTypes[i];
                        if (inGameObjDataBase.summonType == summonType)
                        {
                            if (summonType == UnitSummonType.Unit)
                            {
                                if (inGameObjDataBase.isClone == false)
                                {
                                    count++;
                                }
                            }
                            else
                            {
                                count++;
                            }
                        }
                    }

                    node = node.Next;
                }
                return count;
            }

            /// <summary>
            /// Counts units whose current tile equals tileNo exactly.
            /// </summary>
            public int GetUnitCountInTile(LineType lineType, int tileNo)
            {
                if (_unitDataListDictionary == null)
                {
                    return 0;
                }

                if (!_unitDataListDictionary.ContainsKey(lineType))
                {
                    return 0;
                }

                if (_unitDataListDictionary[lineType] == null)
                {
                    return 0;
                }

                int count = 0;

                LinkedListNode<InGameObjDataBase> node = _unitDataListDictionary[lineType].First;
                InGameObjDataBase inGameObjDataBase = null;
                while (node != null)
                {
                    inGameObjDataBase = node.Value;
                    if (inGameObjDataBase.curTileNo == tileNo)
                    {
                        count++;
                    }
                    
                    node = node.Next;
                }

                return count;
            }

            /// <summary>
            /// Sums return mana and doubles it. For example, three units returning 1.5 each give 9.
            /// </summary>
            public float GetLineUnitTotalMana(LineType lineType)
            {
                if (_unitDataListDictionary == null)
                {
                    return 0f;
                }

                if (!_unitDataListDictionary.ContainsKey(lineType))
                {
                    return 0f;
                }

                if (_unitDataListDictionary[lineType] == null)
                {
                    return 0f;
                }

                float totalMana = 0f;
                LinkedListNode<InGameObjDataBase> node = _unitDataListDictionary[lineType].First;
                InGameObjDataBase inGameObjDataBase = null;
                while (node != null)
                {
                    inGameObjDataBase = node.Value;
                    totalMana += inGameObjDataBase.returnMana;
                    node = node.Next;
                }
                return totalMana * 2f;
            }

            /// <summary>
            /// Returns the head node; callers walk the list through Next.
            /// </summary>
            public LinkedListNode<InGameObjDataBase> GetLineUnitLinkedListNode(LineType lineType)
            {
                if (_unitDataListDictionary == null)
                {
                    return null;
                }

                if (!_unitDataListDictionary.ContainsKey(lineType))
                {
                    return null;
                }

                if (_unitDataListDictionary[lineType] == null)
                {
                    return null;
                }

                return _unitDataListDictionary[lineType].First;
            }

            public void SetPreviousUnitCount()
            {
                if (_previousUnitCountDictionary == null)
                {
                    return;
                }

                for (LineType lineType = LineType.Top ; lineType < LineType.Count ; lineType++)
                {
                    if (!_previousUnitCountDictionary.ContainsKey(lineType))
                    {
                        continue;
                    }

                    // The baseline uses the whole count, clones included.
                    _previousUnitCountDictionary[lineType] = GetUnitCount(lineType);
                }
            }
            public int GetPreviousUnitCount(LineType lineType)
            {
                if (_previousUnitCountDictionary == null)
                {
                    return 0;
                }

                if (!_previousUnitCountDictionary.ContainsKey(lineType))
                {
                    return 0;
                }

                return _previousUnitCountDictionary[lineType];
            }

            public void ClearConsumeUnitCount()
            {
                for (LineType lineType = LineType.Top ; lineType < LineType.Count ; lineType++)
                {
                    _consumeUnitCountDictionary[lineType] = 0;
                }
            }

            public void AddConsumedUnitCount(LineType lineType)
            {
                if (_consumeUnitCountDictionary == null)
                {
                    return;
                }

                if (!_consumeUnitCountDictionary.ContainsKey(lineType))
                {
                    return;
                }

                _consumeUnitCountDictionary[lineType]++;
            }
            
            public int GetConsumeUnitCount(LineType lineType)
            {
                if (_consumeUnitCountDictionary == null)
                {
                    return 0;
                }

                if (!_consumeUnitCountDictionary.ContainsKey(lineType))
                {
                    return 0;
                }

                return _consumeUnitCountDictionary[lineType];
            }

            /// <summary>
            /// True when the baseline minus its rounded-up percent share exceeds current plus
            /// consumed units. Example: baseline 10 and 0.3 give 10 - 3 = 7, and current 4 plus
            /// consumed 2 give 6, so it is true. Consumed deaths are added back, so they never
            /// count as a decrease. A baseline of 0 is always false.
            /// </summary>
            public bool IsReduceUnitPercentOver(LineType lineType, float percent)
            {
                int currentUnit = GetUnitCount(lineType);
                int previousUnit = GetPreviousUnitCount(lineType);
                int reducedUnit = GetConsumeUnitCount(lineType);

                return previousUnit - (int)Mathf.CeilToInt(previousUnit * percent) > currentUnit + reducedUnit;
            }

            /// <summary>
            /// Counts units on the line that the summoned unit can hit. A flying filter applies
            /// unless the attack flying type is NONE, and the type list matches All or the unit's
            /// exact summon type, skipping NONE entries. The threshold is the truncated percent of
            /// all units; 5 units at 0.5 need 2, and an empty line passes with 0.
            /// </summary>
            public bool HasTargetableUnitOverPercent(LineType lineType, TableCardData cardTableData, TableUnitData unitTableData, float percent)
            {
                if (_unitDataListDictionary == null)
                {
                    return false;
                }

                if (!_unitDataListDictionary.ContainsKey(lineType))
                {
                    return false;
                }

                if (_unitDataListDictionary[lineType] == null)
                {
                    return false;
                }

                int targetableUnitCount = 0;

                LinkedListNode<InGameObjDataBase> node = _unitDataListDictionary[lineType].First;
                InGameObjDataBase targetableUnitData = null;

                while (node != null)
                {
                    targetableUnitData = node.Value;
                    node = node.Next;

                    if (unitTableData.attackPossibleFlyingType != FlyingType.NONE)
                    {
                        if (unitTableData.attackPossibleFlyingType != targetableUnitData.tableUnitData.flyingType)
                        {
                            continue;
                        }
                    }
                    
                    // 소환 대상의 타겟인지 검사
                    bool isTargetableUnit = false;

                    // 소환 대상이 공격 가능한 유닛 타입인지 검사
                    for (int i = 0, count = unitTableData.attackPossibleSummonTypeList.Count; i < count; i++)
                    {
                        if (unitTableData.attackPossibleSummonTypeList[i] == UnitSummonType.NONE)
                        {
                            continue;
                        }

                        if (unitTableData.attackPossibleSummonTypeList[i] == UnitSummonType.All
                            || unitTableData.attackPossibleSummonTypeList[i] == targetableUnitData.summonType)
                        {
                            isTargetableUnit = true;
                        }
                    }

                    if (!isTargetableUnit)
                    {
                        continue;
                    }
                    
                    targetableUnitCount++;
                }

                return targetableUnitCount >= (int)(GetUnitCount(lineType) * percent);
            }

            /// <summary>
            /// Counts units whose horizontal offset from inputUnit exceeds inputUnit's reach yet
            /// stays within their own reach, both in position units. Only positive offsets count.
            /// Example: input reach 2 at tile size 100 gives 200, and a unit at offset 250 with
            /// reach 3 (300) is counted.
            /// </summary>
            public int GetInputUnitCanNotTargetUnit(LineType lineType, InGameObjDataBase inputUnit)
            {
                if (_unitDataListDictionary == null)
                {
                    return 0;
                }

                if (!_unitDataListDictionary.ContainsKey(lineType))
                {
                    return 0;
                }

                if (_unitDataListDictionary[lineType] == null)
                {
                    return 0;
                }

                if (inputUnit == null)
                {
                    return 0;
                }
                
                int count = 0;

                float range = inputUnit.tableUnitData.attackReach * StageManager.instance.convertTileSize;
                LinkedListNode<InGameObjDataBase> node = _unitDataListDictionary[lineType].First;
                InGameObjDataBase inGameObjDataBase = null;
                int distance = 0;
                while (node != null)
                {
                    inGameObjDataBase = node.Value;

                    distance = inputUnit.curPositionX - inGameObjDataBase.curPositionX;
                    if (distance > range && distance < inGameObjDataBase.tableUnitData.attackReach * StageManager.instance.convertTileSize)
                    {
                        count++;
                    }

                    node = node.Next;
                }

                return count;
            }

            /// <summary>
            /// Fills one SpellTargetData per tile of every line from this side's units. Each live
            /// unit's position after the spell's trigger delay is predicted first. Each tile then
            /// collects units predicted inside its strike window that the spell would kill. It
            /// returns null when either table row is null, and otherwise the shared pool, which is
            /// refilled on every call.
            /// </summary>
            public List<SpellTargetData> GetSpellTargetDataList(TableUnitData spellUnitTableData, TableUnitStatData unitStatTableData)
            {
                if (spellUnitTableData == null || unitStatTableData == null)
                {
                    return null;
                }

                // Entries are marked unusable first. Only the entries refilled below are marked
                // usable again.
                for (int i = 0; i < _spellTargetUnitDataList.Count; i++)
                {
                    _spellTargetUnitDataList[i].isUsableData = false;
                }

                // Half-width of the strike window in position units, truncated. For example,
                // strikeRange 1 with tile size 100 gives (1 + 1) × 0.45 × 100 = 90.
                int strikeRange = (int)((spellUnitTableData.strikeRange + 1f) * 0.45f * StageManager.instance.convertTileSize);
                int unitStartPosition = 0;
                int startPosition = 0;
                int endPosition = 0;

                float delayAttackTime = 0f;
                SpellControllerData spellControllerData = StorageUnit.instance.GetSpellControllerData(spellUnitTableData.no);
                if (spellControllerData != null)
                {
                    delayAttackTime = spellControllerData.attackTriggerTime;
                }

                // Keyed by objSeqNo, so sequence numbers must be unique across all lines.
                Dictionary<ulong, int> unitEstimatedPlaceDictionary = new Dictionary<ulong, int>();

                LinkedListNode<InGameObjDataBase> node = null;
                InGameObjDataBase inGameObjDataBase_ = null;
                InGameObjDataBase targetInGameObjDataBase_ = null;
                int directionFactor = 0;
                int count = 0;

                for (LineType lineType_ = LineType.Top ; lineType_ < LineType.Count ; lineType_++)
                {
                    node = _unitDataListDictionary[lineType_].First;
                    while (node != null)
                    {
                        inGameObjDataBase_ = node.Value;
                        if (inGameObjDataBase_.GetAfterHP() <= 0f)
                        {
                            node = node.Next;
                            continue;
                        }

                        // Units facing right (direction 0, compared as TEAM_NONE before) are projected with +1 and all others
                        // with -1. This sign decides which way the predicted position moves during
                        // the spell's trigger delay.
                        directionFactor = inGameObjDataBase_.curDirection == UnitDirection.right ? 1 : -1;
                        targetInGameObjDataBase_ = inGameObjDataBase_.attackFirstTargetUnit as InGameObjDataBase;
                        if (targetInGameObjDataBase_ == null)
                        {
                            // Units with no target are assumed to keep moving for the whole
                            // trigger delay.
                            count = inGameObjDataBase_.curPositionX + (int)(directionFactor * inGameObjDataBase_.speed * delayAttackTime);
                            unitEstimatedPlaceDictionary.Add(inGameObjDataBase_.objSeqNo, count);
                            node = node.Next;
                            continue;
                        }

                        // Counts how many attacks fit the delay, then how many are needed to kill
                        // the target. Example: delay 2, attack speed 0.5, target 25 HP and attack
                        // 10: at i = 3 the HP reaches -5, so the loop stops and the unit moves for
                        // 2 - 1.5 = 0.5 s.
                        int attackCount = (int)(delayAttackTime / inGameObjDataBase_.tableUnitData.attackSpeed);

                        // 실제 공격까지 걸릴 시간 체크
                        int i = 0;
                        for (i = 0 ; i < attackCount ; i++)
                        {
                            if (targetInGameObjDataBase_.GetAfterHP() - (i * inGameObjDataBase_.tableUnitStatData.attack) <= 0f)
                            {
                                break;
                            }
                        }
                        
                        // When the target survives every attack, i equals attackCount and only the
                        // leftover fraction of the delay is used as movement time.
                        float realDelayAttackTime = delayAttackTime - (i * inGameObjDataBase_.tableUnitData.attackSpeed);
                        count = inGameObjDataBase_.curPositionX + (int)(directionFactor * inGameObjDataBase_.speed * realDelayAttackTime);
                        unitEstimatedPlaceDictionary.Add(inGameObjDataBase_.objSeqNo, count);
                        node = node.Next;
                    }
                }

                int index = 0;
                for (LineType lineType_ = LineType.Top ; lineType_ < LineType.Count ; lineType_++)
                {
                    SpellTargetData spellTargetData = null;

                    // index keeps counting across lines, so pool entry k always maps to the k-th
                    // tile overall.
                    for (int tileNo = 0; tileNo < StageManager.instance.GetTileCount(lineType_) ; tileNo++)
                    {
                        if (index >= _spellTargetUnitDataList.Count)
                        {
                            spellTargetData = new SpellTargetData();
                            _spellTargetUnitDataList.Add(spellTargetData);
                        }
                        else
                        {
                            spellTargetData = _spellTargetUnitDataList[index];
                        }

                        // The window centres on the tile position StageManager returns and spans
                        // strikeRange either side.
                        unitStartPosition = StageManager.instance.ConvertUnitPositionFromTileNo(false, lineType_, tileNo, 0);
                        startPosition = unitStartPosition - strikeRange;
                        endPosition = unitStartPosition + strikeRange;
                        GetSpellTargetData(lineType_, tileNo, startPosition, endPosition, unitStatTableData.attack, unitStatTableData.buildingAttack, ref unitEstimatedPlaceDictionary, ref spellTargetData);
                        index++;
                    }
                }

                return _spellTargetUnitDataList;
            }

            /// <summary>
            /// Refills one tile's entry. It keeps units with a predicted position below the line
            /// limit and inside the window whose predicted HP the spell brings to zero or below.
            /// Camps, guardians and buildings use building damage, and other types use unit damage.
            /// Units without a prediction are skipped.
            /// </summary>
            private void GetSpellTargetData(LineType lineType, int tileNo, int spellStartPosition, int spellEndPosition, float spellAttackDamage, float spellBuildingDamage, ref Dictionary<ulong, int> unitPositionDictionary, ref SpellTargetData spellTargetData)
            {
                if (!_unitDataListDictionary.ContainsKey(lineType))
                {
                    return;
                }

                // 예측 위치가 스펠 범위 안에 있고 스펠 피해로 죽는 유닛만 수집
                spellTargetData.inGameObjDataBaseList.Clear();

                int lineLimitPosition = StageManager.instance.GetLineLimitPosition(lineType, true);
                LinkedListNode<InGameObjDataBase> node = _unitDataListDictionary[lineType].First;
                InGameObjDataBase inGameObjDataBase = null;

                int unitPosition = 0;
                while (node != null)
                {
                    inGameObjDataBase = node.Value;
                    if (!unitPositionDictionary.ContainsKey(inGameObjDataBase.objSeqNo))
                    {
                        node = node.Next;
                        continue;
                    }

                    unitPosition = unitPositionDictionary[inGameObjDataBase.objSeqNo];
                    // Positions at or past lineLimitPosition are excluded even inside the window.
                    if (unitPosition < lineLimitPosition && spellStartPosition <= unitPosition && unitPosition <= spellEndPosition)
                    {
                        bool isKill = false;

                        switch (inGameObjDataBase.summonType)
                        {
                            case UnitSummonType.Camp:
                            case UnitSummonType.Guardian:
                            case UnitSummonType.Building:
                                isKill = inGameObjDataBase.GetAfterHP() - spellBuildingDamage <= 0f;
                                break;
                            default:
                                isKill = inGameObjDataBase.GetAfterHP() - spellAttackDamage <= 0f;
                                break;
                        }

                        if (isKill)
                        {
                            spellTargetData.inGameObjDataBaseList.AddLast(inGameObjDataBase);
                        }
                    }

                    node = node.Next;
                }
                spellTargetData.SetLineTile(lineType, tileNo);
                spellTargetData.isUsableData = true;
            }

            /// <summary>
            /// Returns a new dictionary on each call, holding the first camp or guardian in each
            /// line's unit list. The LineType.Count step of the loop finds no key and is skipped.
            /// </summary>
            public Dictionary<LineType, InGameObjDataBase> GetPlacementDataDictionary()
            {
                Dictionary<LineType, InGameObjDataBase> placementDataDictionary = new Dictionary<LineType, InGameObjDataBase>();

                for (LineType lineType = LineType.Top ; lineType <= LineType.Count ; lineType++)
                {
                    if (!_unitDataListDictionary.ContainsKey(lineType))
                    {
                        continue;
                    }

                    LinkedListNode<InGameObjDataBase> node = _unitDataListDictionary[lineType].First;
                    InGameObjDataBase inGameObjDataBase = null;
                    while (node != null)
                    {
                        inGameObjDataBase = node.Value;
                        if (inGameObjDataBase.summonType == UnitSummonType.Camp
                            || inGameObjDataBase.summonType == UnitSummonType.Guardian)
                        {
                            placementDataDictionary.Add(lineType, inGameObjDataBase);
                            break;
                        }

                        node = node.Next;
                    }
                }

                return placementDataDictionary;
            }

            /// <summary>
            /// Reusable per-tile result: the tile it describes and the units a spell there is
            /// predicted to kill.
            /// </summary>
            public class SpellTargetData
            {
                /// <summary>
                /// Set by the refill and cleared at the start of each GetSpellTargetDataList call.
                /// </summary>
                private bool _isUsableData = false;
                private LineType _lineType = LineType.NONE;
                private int _tileNo = 0;
                private LinkedList<InGameObjDataBase> _inGameObjDataBaseList = new LinkedList<InGameObjDataBase>();

                public SpellTargetData()
                {
                }

                public bool isUsableData
                {
                    get { return _isUsableData; }
                    set { _isUsableData = value; }
                }

                public LineType lineType
                {
                    get { return _lineType; }
                }

                public int tileNo
                {
                    get { return _tileNo; }
                }

                public LinkedList<InGameObjDataBase> inGameObjDataBaseList
                {
                    get { return _inGameObjDataBaseList; }
                }

                /// <summary>
                /// Number of units the spell is predicted to kill on this tile.
                /// </summary>
                public int unitCount
                {
                    get { return _inGameObjDataBaseList.Count; }
                }

                public void SetLineTile(LineType lineType_, int tileNo_)
                {
                    _lineType = lineType_;
                    _tileNo = tileNo_;
                }

                /// <summary>
                /// Sums the return mana of the predicted kills and doubles it, the same scale as
                /// GetLineUnitTotalMana.
                /// </summary>
                public float GetTargetUnitTotalMana()
                {
                    float totalMana = 0f;

                    LinkedListNode<InGameObjDataBase> node = _inGameObjDataBaseList.First;
                    InGameObjDataBase inGameObjDataBase = null;
                    while (node != null)
                    {
                        inGameObjDataBase = node.Value;
                        totalMana += inGameObjDataBase.returnMana;
                        node = node.Next;
                    }
                    return totalMana * 2f;
                }
            }
        }
    }
}
