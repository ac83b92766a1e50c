/*
 * Runs a unit that counts its normal attacks and, after a number set in the unit table, replaces
 * its next attack with a special strike. The special damages and applies status effects to every
 * enemy unit in a band in front of it. Each frame the base class calls the update method for the
 * current state: UpdateSummoning, UpdateMove, UpdateAttack or UpdateSpecialAttack. These methods
 * share _isSpecialState, the attack countdown and _multiTriggerTickList, and hand control to each
 * other through ChangeState. The countdown is filled on each summon and decremented once per
 * attack cycle. It is refilled whenever a crowd-control effect cancels the special.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using Debug = QUADABEX.Debug;
using UnityEngine;

namespace FENNODEX
{
    public class InGameUnitGrizzlyBearData : InGameUnitData
    {
        /// <summary>
        /// Attacks left before the special is armed. It counts down in CheckSpecialMotion and is
        /// refilled from propertyValueList[0]. The constructor does not set it, so it stays at zero
        /// until UpdateSummoning fills it.
        /// </summary>
        private int _specialAttackPossibleCount;
        /// <summary>
        /// Depth of the strike band in position units: the table value in tiles times tileSize,
        /// truncated. For example, 1.5 tiles at tileSize 100 gives 150.
        /// </summary>
        private int _specialAttackStrikeRange;
        /// <summary>
        /// Multiplier applied to GetAttackDamage for each target of the special.
        /// </summary>
        private float _specialAttackDamage;
        /// <summary>
        /// Status effect table row applied by the special; when it is null, special hits carry no
        /// effects.
        /// </summary>
        private TableUnitStatusEffectAddData _specialAttackStatusEffectDataList;

        /// <summary>
        /// Used by CloneData; it reads no table data, so the skill fields keep their defaults until
        /// Clone copies them in.
        /// </summary>
        public InGameUnitGrizzlyBearData() : base()
        {
            // unitSkill
            // [Convert.ToInt32(_tableUnitData.propertyValueList[0])] 는 특수 공격 빈도입니다.
            // 빈곰은 _tableUnitData.propertyValueList[0] 번째의 공격마다 특수공격을 하며 다음번 공격을 시도합니다.
            // [Convert.ToSingle(_tableUnitData.propertyValueList[1])] 는 특수 공격 타격 범위입니다.
            // [Convert.ToSingle(_tableUnitData.propertyValueList[2])] 는 특수 공격 데미지 계수입니다.
            // [Convert.ToInt32(_tableUnitData.propertyValueList[3])] 는 상태 이상, 테이블연동 값입니다.
        }

        /// <summary>
        /// Table strings are parsed with the invariant culture so decimal points read the same on
        /// every locale. The attack frequency in propertyValueList[0] is not read here;
        /// ResetSpecialAttackPossibleCount reads it.
        /// </summary>
        public InGameUnitGrizzlyBearData(SortedDictionary<UInt64, InGameSummonDataBase> fieldUnitList, UInt64 objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            // unitSkill
            _specialAttackStrikeRange = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * tileSize);
            _specialAttackDamage = Convert.ToSingle(_tableUnitData.propertyValueList[2], System.Globalization.CultureInfo.InvariantCulture);
            _specialAttackStatusEffectDataList = TableUnitStatusEffectAdd.GetData(Convert.ToInt32(_tableUnitData.propertyValueList[3]));
        }

        /// <summary>
        /// Returns a blank instance of this type; Clone fills in the skill fields.
        /// </summary>
        protected override object CloneData()
        {
            InGameUnitGrizzlyBearData cloneData = new InGameUnitGrizzlyBearData();
            return cloneData;
        }

        /// <summary>
        /// Copies the skill fields onto the base clone, including the remaining attack count, so a
        /// cloned unit carries on the same countdown toward its special.
        /// </summary>
        public override InGameSummonDataBase Clone()
        {
            InGameSummonDataBase cloneData = base.Clone();
            InGameUnitGrizzlyBearData unit = cloneData as InGameUnitGrizzlyBearData;
            // unitSkill
            unit._specialAttackPossibleCount = _specialAttackPossibleCount;
            unit._specialAttackStrikeRange = _specialAttackStrikeRange;
            unit._specialAttackDamage = _specialAttackDamage;
            unit._specialAttackStatusEffectDataList = _specialAttackStatusEffectDataList;

            return cloneData;
        }

        /// <summary>
        /// Called on the first hit of each attack cycle. With a frequency of 3 the count goes 3, 2,
        /// 1, 0, so the third attack sets _isSpecialState and refills the count to 3. A frequency
        /// of zero or less sets the special state on every attack.
        /// </summary>
        private void CheckSpecialMotion()
        {
            _specialAttackPossibleCount--;

            if (_specialAttackPossibleCount <= 0)
            {
                ResetSpecialAttackPossibleCount();

                _isSpecialState = true;
            }
        }

        /// <summary>
        /// Refills the countdown by parsing propertyValueList[0] as an integer each time it is
        /// called.
        /// </summary>
        private void ResetSpecialAttackPossibleCount()
        {
            // [Convert.ToInt32(_tableUnitData.propertyValueList[0])] 는 특수 공격 빈도입니다.
            _specialAttackPossibleCount = Convert.ToInt32(_tableUnitData.propertyValueList[0]);
        }

        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // during creation, ignore the update-processing
            // 생성중, 생성 대기중에는 업데이트 처리에서 제외
            long offsetTimeTicks = (_creationTimeTicks - playTimeTicks);
            // A non-positive offset is how far play time has already passed the creation time. For
            // example, -2,000,000 ticks means the unit was due 0.2 s ago.
            if (offsetTimeTicks > 0L)
            {
                return;
            }

            // The reporter lines in this class only log to the save log and do not change state.
            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
                string infoMessage = Util.StringFormat(new[] { "PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offsetTimeTicks.ToString() });
                Debug.LogSave(infoMessage);
            }

            // Clears any special state carried over, so a fresh unit opens with a normal attack.
            _isSpecialState = false;

            // Picks Attack if a target is already in reach at spawn time, otherwise Move.
            UnitState nextState = UnitState.Move;
            _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
            if (attackFirstTargetUnit != null)
            {
                nextState = UnitState.Attack;
            }

            switch (nextState)
            {
                case UnitState.Move:
                    {
                        // Catches up on the movement missed since the creation time, at 10,000,000
                        // ticks per second. At speed 200, an offset of -5,000,000 ticks moves 100
                        // units.
                        UpdateObjPosition((int)(_speed * (-offsetTimeTicks / 10000000f)));

                        if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                        {
                            string infoMessage = Util.StringFormat(new[] { "PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove" });
                            Debug.LogSave(infoMessage);
                        }
                    }
                    break;
                case UnitState.Attack:
                    {
                        // Post-Offset operation of the summon Tick.
                        // 소환시 Tick의 Post-Offset 동작
                        ResetAttackData(offsetTimeTicks);

                        if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                        {
                            string infoMessage = Util.StringFormat(new[] { "PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnitSeq.ToString() });
                            Debug.LogSave(infoMessage);
                        }
                    }
                    break;
            }

            // Arms the countdown on every summon, so the first special always comes after the full
            // table number of attacks.
            ResetSpecialAttackPossibleCount();

            ChangeState(nextState);
        }

        /// <summary>
        /// Each move frame first looks for something to attack and moves only if nothing was found.
        /// A unit whose attackSpeed is 0 never attacks from this state.
        /// </summary>
        protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
        {
            // = attack
            bool changeAttack = false;
            if (_tableUnitData.attackSpeed > 0)
            {
                // find target and attack
                if (trackingTargetUnit != null)
                {
                    // A tracked target that can still be followed but is not yet attackable keeps
                    // being followed. One that can no longer be tracked is dropped, so the next
                    // frame searches afresh.
                    if (IsTrackingPossible() == true)
                    {
                        if (IsTrackingTargetAttackPossible() == true)
                        {
                            _attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
                            changeAttack = true;
                        }
                    }
                    else
                    {
                        _trackingTargetUnitSeq = 0L;
                    }
                }
                else
                {
                    // Without a tracked target, any attackable unit found is taken as the target,
                    // and tracking is cleared.
                    _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
                    if (attackFirstTargetUnit != null)
                    {
                        _trackingTargetUnitSeq = 0L;
                        changeAttack = true;
                    }
                }
            }

            if (changeAttack == true)
            {
                // unitSkill
                if (_isSpecialState == true)
                {
                    // When the countdown has already armed the special, the unit opens with the
                    // special on the same target instead of a normal attack.
                    _specialFirstTargetUnitSeq = _attackFirstTargetUnitSeq;
                    // Post-Offset operation of the summon Tick.
                    // 소환시 Tick의 Post-Offset 동작
                    ResetSpecialAttackData(-deltaTimeTicks);

                    ChangeState(UnitState.SpecialAttack);
                }
                else
                {
                    // Post-Offset operation of the summon Tick.
                    // 소환시 Tick의 Post-Offset 동작
                    ResetAttackData(-deltaTimeTicks);

                    ChangeState(UnitState.Attack);
                }

                // Returning here skips movement on the frame the unit starts attacking.
                return;
            }

            // A unit whose moveSpeed is 0 stays put. Otherwise it advances by speed times elapsed
            // seconds, then checks for a clash at its new position.
            if (_tableUnitData.moveSpeed > 0)
            {
                // move
                UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));

                // battle clash test
                if (CheckConsumeState(_teamDirection, _curLine, _curPositionX))
                {
                    // The clash check runs after this frame's movement, so Consume is entered at
                    // the updated position.
                    ChangeState(UnitState.Consume);
                }
            }
        }

        /// <summary>
        /// One frame of a normal attack cycle. On the cycle's first frame it faces the target,
        /// starts the animation and loads the trigger times. Every frame it counts the triggers
        /// down and fires at most one hit. It then decides whether to retarget, move, switch to the
        /// special, or restart the cycle when the cooldown runs out.
        /// </summary>
        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            long attackCoolTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

            // attack for animation
            if (_isAttackAnimationInvoking == false)
            {
                if (attackFirstTargetUnit != null)
                {
                    // Faces toward the target. At equal positions, allies face right and others
                    // face left.
                    if (attackFirstTargetUnit.curPositionX > _curPositionX)
                    {
                        _curDirection = UnitDirection.right;
                    }
                    else if (attackFirstTargetUnit.curPositionX == _curPositionX)
                    {
                        if (isAlly == true)
                        {
                            _curDirection = UnitDirection.right;
                        }
                        else
                        {
                            _curDirection = UnitDirection.left;
                        }
                    }
                    else
                    {
                        _curDirection = UnitDirection.left;
                    }
                }

                SetAttackBulletTriggerTime(attackFirstTargetUnit);

                if (_attackDelegate != null)
                {
                    _attackDelegate();
                }

                _isAttackAnimationInvoking = true;

                // The trigger list is rebuilt for each cycle. Multi-hit times in seconds are
                // converted to ticks via TICKS_IN_SECONDS; with no multi-hit times, the single
                // trigger time is used.
                _multiTriggerTickList.Clear();

                if (_multiAttackTriggerTimeList.Count > 0)
                {
                    for (int i = 0; i < _multiAttackTriggerTimeList.Count; i++)
                    {
                        _multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * BATTLE_DEFINED.TICKS_IN_SECONDS));
                    }
                }
                else
                {
                    _multiTriggerTickList.Add(_attackTriggerTimeTicks);
                }
            }

            // Every pending trigger counts down by the frame time, but only the head entry is
            // tested below, so at most one hit fires per frame even if several are overdue.
            for (int i = 0; i < _multiTriggerTickList.Count; i++)
            {
                _multiTriggerTickList[i] -= deltaTimeTicks;
            }

            long remainTriggerTime = attackCoolTimeTicks;
            if (_multiTriggerTickList.Count > 0)
            {
                // The list holds trigger times in order of use, so only the head can fire.
                remainTriggerTime = _multiTriggerTickList[0];

                if (remainTriggerTime <= 0)
                {
                    // remove first ele
                    _multiTriggerTickList.RemoveAt(0);

                    // The non-positive remainder is how far the frame overshot the trigger moment;
                    // it is passed on as the hit's time offset.
                    PullTheAttackTrigger(playTimeTicks, remainTriggerTime);

                    // unitSkill
                    if (_isAttackTriggerInvoking == false)
                    {
                        // Only the first hit of a cycle advances the countdown, so a multi-hit
                        // attack counts as one attack.
                        CheckSpecialMotion();
                    }

                    _isAttackTriggerInvoking = true;
                }
            }

            bool needMove = true;
            // When ChangeAttackTarget reports that the target should be replaced, a new one is
            // searched for only before the first hit or once the animation has finished. A swing
            // in progress is not redirected.
            if (ChangeAttackTarget(attackFirstTargetUnit))
            {
                if (_isAttackTriggerInvoking == false || attackCoolTimeTicks <= _attackAnimationFinishTimeTicks)
                {
                    _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
                    if (attackFirstTargetUnit != null)
                    {
                        needMove = false;
                    }
                }
            }
            else
            {
                needMove = false;
            }

            // additional check of the target distance for the moving judgement
            if (attackFirstTargetUnit != null)
            {
                bool signal = true;

                // Far-range units skip the distance check while the animation is still playing,
                // that is, while the cooldown is above the animation finish time. This keeps them
                // from breaking off mid-shot.
                if (_attackRangeType == InGameObjDataBase.AttackRangeType.Far)
                {
                    if (attackCoolTimeTicks > _attackAnimationFinishTimeTicks)
                    {
                        signal = false;
                    }
                }

                if (signal == true)
                {
                    int attackDistance = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);

                    // A target outside the range from _attackMinReach to _attackMaxReach becomes
                    // the tracking target, and the unit moves toward it. For example, with a reach
                    // of 0 to 150 and the target 200 away, the unit moves.
                    if (_attackMinReach > attackDistance || attackDistance > _attackMaxReach)
                    {
                        _trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
                        needMove = true;
                    }
                }
            }

            if (needMove)
            {
                // The switch to Move waits until no hit has fired yet in this cycle or the
                // animation has finished.
                if (_isAttackTriggerInvoking == false || attackCoolTimeTicks <= _attackAnimationFinishTimeTicks)
                {
                    _attackFirstTargetUnitSeq = 0L;

                    // move
                    ChangeState(UnitState.Move);
                }
            }

            // An armed special replaces the next attack only when the unit is not moving and the
            // current animation has finished.
            if (_isSpecialState == true)
            {
                if (needMove == false)
                {
                    if (attackCoolTimeTicks <= _attackAnimationFinishTimeTicks)
                    {
                        // Post-Offset operation of the summon Tick.
                        // 소환시 Tick의 Post-Offset 동작
                        ResetSpecialAttackData(-deltaTimeTicks);

                        ChangeState(UnitState.SpecialAttack);
                    }
                }
            }

            // When the cooldown runs out, the next cycle starts, carrying the non-positive
            // overshoot as its offset.
            if (attackCoolTimeTicks <= 0)
            {
                // Post-Offset operation of the summon Tick.
                // 소환시 Tick의 Post-Offset 동작
                ResetAttackData(attackCoolTimeTicks);
            }
        }

        /// <summary>
        /// Runs a special strike with the same trigger countdown as a normal attack and shares
        /// _multiTriggerTickList with it. It leaves the special state when the special's cooldown
        /// ends. It does not touch the countdown, which was already refilled when the special was
        /// armed.
        /// </summary>
        protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
        {
            long specialAttackCoolTimeTicks = UpdateSpecialAttackCoolTime(deltaTimeTicks);

            // attack for animation
            if (_isSpecialAttackAnimationInvoking == false)
            {
                if (_specialAttackDelegate != null)
                {
                    _specialAttackDelegate(true);
                }

                _isSpecialAttackAnimationInvoking = true;

                _multiTriggerTickList.Clear();

                if (_multiSpecialAttackTriggerTimeList.Count > 0)
                {
                    for (int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; i++)
                    {
                        _multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * BATTLE_DEFINED.TICKS_IN_SECONDS));
                    }
                }
                else
                {
                    _multiTriggerTickList.Add(_specialAttackTriggerTimeTicks);
                }
            }

            for (int i = 0; i < _multiTriggerTickList.Count; i++)
            {
                _multiTriggerTickList[i] -= deltaTimeTicks;
            }

            long remainTriggerTime = specialAttackCoolTimeTicks;
            if (_multiTriggerTickList.Count > 0)
            {
                remainTriggerTime = _multiTriggerTickList[0];

                // Each overdue head trigger deals one area hit through
                // PullTheSpecialAttackTrigger.
                if (remainTriggerTime <= 0)
                {
                    // remove first ele
                    _multiTriggerTickList.RemoveAt(0);

                    PullTheSpecialAttackTrigger(playTimeTicks, remainTriggerTime);

                    _isSpecialAttackTriggerInvoking = true;
                }
            }

            // Once the special's cooldown ends, the flag is cleared. The unit goes back to Attack
            // if a target is in reach, otherwise to Move.
            if (specialAttackCoolTimeTicks <= 0)
            {
                _isSpecialState = false;

                _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
                if (attackFirstTargetUnit != null)
                {
                    // Post-Offset operation of the summon Tick.
                    // 소환시 Tick의 Post-Offset 동작
                    ResetAttackData(-deltaTimeTicks);

                    ChangeState(UnitState.Attack);
                }
                else
                {
                    ChangeState(UnitState.Move);
                }
            }
        }

        /// <summary>
        /// Collects every field entry whose summonType is Unit and that passes
        /// IsSpecialAttackableTargetCheck, then hits each one with damage and status effects. The
        /// target list is gathered before any damage, so a target killed here does not change who
        /// else is hit.
        /// </summary>
        protected override void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
        {
            _targetList.Clear();

            // Making Base AttackTargetList
            // 공격 타겟 리스트 생성
            IDictionaryEnumerator Enumerator = (IDictionaryEnumerator)_fieldUnitList.GetEnumerator();
            while (Enumerator.MoveNext())
            {
                InGameSummonDataBase unit = (InGameSummonDataBase)Enumerator.Value;

                if (unit.summonType != UnitSummonType.Unit)
                {
                    continue;
                }

                InGameObjDataBase targetUnit = Enumerator.Value as InGameObjDataBase;

                if (IsSpecialAttackableTargetCheck(this, targetUnit, _specialAttackStrikeRange) == true)
                {
                    _targetList.Add(targetUnit.objSeqNo);
                }
            }

            InGameSummonDataBase unitTarget = null;
            for (int i = 0; i < _targetList.Count; i++)
            {
                // unitSkill
                unitTarget = GetUnit(_targetList[i]) as InGameSummonDataBase;
                InGameObjDataBase target = unitTarget as InGameObjDataBase;

                // A fresh pack list for each target, so an effect blocked on one target does not
                // affect another.
                List<StatusEffectPack> packList = new List<StatusEffectPack>();

                if (_specialAttackStatusEffectDataList != null)
                {
                    UnitStatusEffectType type = UnitStatusEffectType.NONE;
                    StatusEffectPack pack = null;
                    int statusEffectValue = 0;

                    // Loops over statusEffectStatList and reads statusEffectTypeList at the same
                    // index, so the two lists must line up entry for entry.
                    for (int j = 0; j < _specialAttackStatusEffectDataList.statusEffectStatList.Count; ++j)
                    {
                        type = _specialAttackStatusEffectDataList.statusEffectTypeList[j];

                        bool isStatusEffectPossible = IsStatusEffectPossible(target, type);
                        if (isStatusEffectPossible == true)
                        {
                            // Effect strength grows with card level: a table value of 2 at card
                            // level 3 gives 2 + (3 - 1) = 4.
                            statusEffectValue = _specialAttackStatusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);

                            pack = new StatusEffectPack(_userNo, type, statusEffectValue, _curPositionX);

                            packList.Add(pack);
                        }
                    }
                }

                // Base attack damage for the target's summon type, computed with the special flag,
                // times the special coefficient. For example, 100 × 1.5 = 150.
                float damage = GetAttackDamage(target.summonType, true) * _specialAttackDamage;

                // In single play, each special hit's damage is written as a warning log.
                if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
                {
                    Debug.LogWarning("=== Attacker : " + _tableUnitData.no.ToString() + " / SpAttackDmg : " + damage.ToString() + " ===");
                }

                target.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, _objSeqNo,
                    _specialAttackDamageTriggerTimeTicks, packList);

                // A target whose projected HP reaches zero is dropped as the attack target, so the
                // next state searches for a new one.
                if (target.GetAfterHP() <= 0f)
                {
                    if (_targetList[i] == _attackFirstTargetUnitSeq)
                    {
                        _attackFirstTargetUnitSeq = 0L;
                    }
                }
            }
        }

        /// <summary>
        /// Filters targets for the special. A target passes only if it is on the opposite team,
        /// alive and not pre-summoning, of a reachable flying type and summon type, inside the
        /// strike band in front, and on a valid line. The line check is the only place that returns
        /// true; every failed rule returns false. The dead check relies on enum order: every state
        /// from Die onward counts as dead.
        /// </summary>
        private bool IsSpecialAttackableTargetCheck(InGameObjDataBase attacker, InGameObjDataBase target, float strikeRange)
        {
            if (attacker == null || target == null)
            {
                return false;
            }

            // attacker and target must be different sides.
            // 둘의 팀 방향이 같으면 안됨
            if (attacker.teamDirection == target.teamDirection)
            {
                return false;
            }

            // dead check
            // die 상태, 혹은 생성 대기중이면 공격 불가
            if (target.state >= UnitState.Die || target.state == UnitState.PreSummoning)
            {
                return false;
            }

            // already dead.
            if (target.GetAfterHP() <= 0f)
            {
                return false;
            }

            // attack-flagging check
            // FlyingType 비교하여 유효한지 체크
            if (attacker.tableUnitData.attackPossibleFlyingType != FlyingType.All)
            {
                // A restricted attacker only hits targets whose flyingType equals its
                // attackPossibleFlyingType. The value is read from this unit's own table, which is
                // the attacker passed by PullTheSpecialAttackTrigger.
                if (_tableUnitData.attackPossibleFlyingType != target.tableUnitData.flyingType)
                {
                    return false;
                }
            }

            // Check whether the unit which has summon-id can attack its type.
            // SummonType에 대한 공격 타입 테이블 체크
            bool signalSummonType = false;
            // At least one entry must be All or equal to the target's summon type. None entries
            // are ignored, so an empty or all-None list rejects every target.
            for (int i = 0; i < attacker.tableUnitData.attackPossibleSummonTypeList.Count; i++)
            {
                if (attacker.tableUnitData.attackPossibleSummonTypeList[i] == UnitSummonType.None)
                {
                    continue;
                }

                if (attacker.tableUnitData.attackPossibleSummonTypeList[i] == UnitSummonType.All ||
                    attacker.tableUnitData.attackPossibleSummonTypeList[i] == target.summonType)
                {
                    signalSummonType = true;
                }
            }

            if (signalSummonType == false)
            {
                return false;
            }

            float targetPosX = target.curPositionX;
            float aPosX = attacker.curPositionX;
            float minFireRange = attacker.curPositionX;

            // check is target located in front of the unit.
            // 유닛의 전면에 타겟이 있는것으로 체크
            switch (_curDirection)
            {
                // The band runs from the unit's position to strikeRange ahead, with both ends
                // included, in this unit's facing. Facing right at 500 with range 150 accepts 500
                // to 650; facing left accepts 350 to 500. Any other direction value skips this
                // check.
                case UnitDirection.right:
                    minFireRange += strikeRange;

                    if (targetPosX < aPosX || minFireRange < targetPosX)
                    {
                        return false;
                    }
                    break;
                case UnitDirection.left:
                    minFireRange -= strikeRange;

                    if (targetPosX < minFireRange || aPosX < targetPosX)
                    {
                        return false;
                    }
                    break;
            }

            // check whether line is matched, or building attack validation
            // Line 체크
            if (target.summonType == UnitSummonType.Building)
            {
                int smallLine = (int)attacker.curLine - (int)target.curLine;

                if (smallLine > -1 && smallLine < 2)
                {
                    return true;
                }
            }
            else if (attacker.curLine == target.curLine)
            {
                // Non-building targets must share the attacker's line.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancels the special when a crowd-control effect lands. Stun and knockback cancel it only
        /// while the unit is in a special state; fear and charm always cancel and force Move.
        /// Cancelling clears the flag, refills the countdown and changes to Move.
        /// </summary>
        protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType)
        {
            bool changeAction = false;
            switch (statusEffectType)
            {
                case UnitStatusEffectType.Stun:
                    if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
                    {
                        changeAction = true;
                    }
                    // A stun always drops the attack target, whether or not the special was
                    // cancelled.
                    _attackFirstTargetUnitSeq = 0L;
                    break;
                case UnitStatusEffectType.Knockback:
                    if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
                    {
                        changeAction = true;
                    }
                    break;
                case UnitStatusEffectType.Fear:
                case UnitStatusEffectType.Charmed:
                    changeAction = true;
                    break;
            }

            if (changeAction == true)
            {
                _isSpecialState = false;
                ResetSpecialAttackPossibleCount();
                ChangeState(UnitState.Move);
            }
        }
    }
}
