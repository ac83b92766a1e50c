/*
 * Drives a unit that builds up a special action while it walks. A countdown, refilled from table
 * property 0, drains during Move. When it reaches zero and the unit is neither feared nor charmed,
 * the unit enters SpecialMove, where its movement distance is multiplied until a target comes into
 * reach. It then runs a special attack that hits the primary target plus nearby units inside a
 * strike radius, up to a target count, each for base attack damage times a factor. Afterwards the
 * special flag is cleared and the unit goes to Attack or back to Move. Stun, knockback, fear and
 * charm can cancel the special phase by forcing Move.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{

    public class InGameUnitButterCup : InGameUnitData
    {
        /// <summary>
        /// Remaining ticks before the special action fires. UpdateMove drains it, scaled by
        /// _attackSpeedRate, and ResetSpecialActionTriggerTime refills it on every return to Move.
        /// </summary>
        private long _specialActionTriggerTimeTicks;
        /// <summary>
        /// Multiplier on movement distance during SpecialMove. For example, 1.5 makes the unit
        /// cover one and a half times its normal distance per update.
        /// </summary>
        private float _specialActionIncreaseValue;
        /// <summary>
        /// Factor applied to GetAttackDamage for each special attack hit.
        /// </summary>
        private float _specialAttackDamage;
        /// <summary>
        /// Maximum number of units hit per special attack, counting the primary target. Zero means
        /// no cap.
        /// </summary>
        private int _specialAttackTargetCount;
        /// <summary>
        /// Strike radius around the primary target in position units. It is the table value in
        /// tiles times the StageManager tile size.
        /// </summary>
        private int _specialAttackStrikeRange;

        /// <summary>
        /// Empty instance for CloneData. Clone fills in its fields afterwards.
        /// </summary>
        public InGameUnitButterCup() { }

        public InGameUnitButterCup(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            // Properties 1 to 4 are read once here. Property 0 is read again on each countdown
            // reset. InvariantCulture makes "1.5" parse the same on every device locale.
            _specialAttackDamage = Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture);
            _specialActionIncreaseValue = Convert.ToSingle(_tableUnitData.propertyValueList[2], System.Globalization.CultureInfo.InvariantCulture);
            _specialAttackTargetCount = Convert.ToInt32(_tableUnitData.propertyValueList[3]);
            // Example: a property of 1.5 with a tile size of 100 gives a radius of 150. The cast
            // truncates toward zero, so 1.25 with tile size 30 gives 37.
            _specialAttackStrikeRange = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[4], System.Globalization.CultureInfo.InvariantCulture) * GSingleton<StageManager>.instance.tileSize);

        }

        /// <summary>
        /// Gives base.Clone an instance of this type, so the cast in Clone below succeeds.
        /// </summary>
        protected override object CloneData()
        {
            InGameUnitButterCup clone = new InGameUnitButterCup();
            return clone;
        }

        /// <summary>
        /// base.Clone builds its object through CloneData, so tagClone is of this type. Only the
        /// fields the base class does not know are copied here, so a clone keeps its charge
        /// progress and special stats.
        /// </summary>
        public override InGameSummonDataBase Clone()
        {
            InGameSummonDataBase clone = base.Clone();

            InGameUnitButterCup tagClone = clone as InGameUnitButterCup;
            tagClone._specialActionTriggerTimeTicks = _specialActionTriggerTimeTicks;
            tagClone._specialActionIncreaseValue = _specialActionIncreaseValue;
            tagClone._specialAttackDamage = _specialAttackDamage;
            tagClone._specialAttackTargetCount = _specialAttackTargetCount;
            tagClone._specialAttackStrikeRange = _specialAttackStrikeRange;


            return clone;
        }

        private void ResetSpecialActionTriggerTime()
        {
            // Converts the table value in seconds to ticks at 10,000,000 per second. For example,
            // "2.5" gives 25,000,000 ticks.
            _specialActionTriggerTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * 10000000f);
        }

        /// <summary>
        /// Activates the unit once play time reaches its creation time. From the first active
        /// update, it picks Move or Attack.
        /// </summary>
        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // A negative offset is how far play time has already passed the creation time.
            long offset = _creationTimeTicks - playTimeTicks;
            // The creation time is still in the future, so the unit stays in Summoning.
            if (offset > 0) return;

            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
                string strSave = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offset.ToString());
                QUADABEX.Debug.LogSave(strSave);
            }

            // A freshly activated unit always starts outside the special phase.
            _isSpecialState = false;

            UnitState changeState = UnitState.Move;

            _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
            if (attackFirstTargetUnit != null)
            {
                changeState = UnitState.Attack;
            }

            switch (changeState)
            {
                case UnitState.Move:
                    // The countdown starts full in both branches, so charging begins at
                    // activation.
                    ResetSpecialActionTriggerTime();

                    // -offset is the overshoot past creation, so the unit is moved as far as it
                    // would have walked in that time. For example, speed 200 with an offset of
                    // -5,000,000 ticks (0.5 s) moves it 100.
                    UpdateObjPosition((int) (_speed * (-offset / 10000000f)));

                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        string strSave = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
                        QUADABEX.Debug.LogSave(strSave);
                    }
                    break;

                case UnitState.Attack:
                    ResetSpecialActionTriggerTime();
                    // Passing offset lets the attack timing account for the time already elapsed
                    // since creation.
                    ResetAttackData(offset);

                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        string strSave = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnitSeq.ToString());
                        QUADABEX.Debug.LogSave(strSave);
                    }
                    break;

            }

            ChangeState(changeState);
        }

        /// <summary>
        /// Each update, it looks for a target and switches to Attack or SpecialAttack if one is in
        /// reach. Otherwise it moves, checks for Consume, and drains the special countdown. Units
        /// with attackSpeed 0 never look for targets.
        /// </summary>
        protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
        {
            bool isAttackableTarget = false;

            if (_tableUnitData.attackSpeed > 0.0f)
            {
                // A tracked target takes priority over a fresh search.
                if (trackingTargetUnit != null)
                {
                    if (IsTrackingPossible())
                    {
                        if (IsTrackingTargetAttackPossible())
                        {
                            _attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
                            isAttackableTarget = true;
                        }
                    }
                    else
                    {
                        // The tracked target can no longer be followed, so it is dropped. No
                        // search happens in this update; the next update searches instead.
                        _trackingTargetUnitSeq = 0;
                    }

                }
                else
                {
                    _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
                    if (attackFirstTargetUnit != null)
                    {
                        // A newly found target replaces any tracking.
                        _trackingTargetUnitSeq = 0;
                        isAttackableTarget = true;
                    }
                }
            }

            if (isAttackableTarget)
            {
                // If the special flag is still set, reaching a target starts the special attack
                // instead of a normal one.
                if (_isSpecialState)
                {
                    _specialFirstTargetUnitSeq = _trackingTargetUnitSeq;

                    ResetSpecialAttackData(-deltaTimeTicks);
                    ChangeState(UnitState.SpecialAttack);
                }
                else
                {
                    ResetAttackData(-deltaTimeTicks);
                    ChangeState(UnitState.Attack);
                }
            }
            else
            {
                if (_tableUnitData.moveSpeed > 0.0f)
                {
                    // Distance is speed times elapsed seconds, truncated. For example, speed 300
                    // and 333,333 ticks gives 9.99999, so it moves 9.
                    UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));

                    // Reaching the consume position ends the update before the countdown is
                    // touched.
                    if (CheckConsumeState(_teamDirection, _curLine, _curPositionX))
                    {
                        ChangeState(UnitState.Consume);
                        return;
                    }
                }

                // The countdown drains only on updates with no attackable target. For example, a
                // rate of 2 with a 100,000-tick frame removes 200,000 ticks.
                _specialActionTriggerTimeTicks -= (long)(deltaTimeTicks * _attackSpeedRate);

                if (_specialActionTriggerTimeTicks > 0) return;

                // Fear or charm blocks the special action. The countdown stays at zero or below,
                // so this check repeats every update until the effect ends.
                if (HasStatusEffectByEffectType(UnitStatusEffectType.Fear) == true ||
                    HasStatusEffectByEffectType(UnitStatusEffectType.Charmed) == true)
                {
                    return;
                }
                // The flag is set before the state change, so UpdateSpecialMove does not
                // immediately bounce back to Move.
                _isSpecialState = true;
                ChangeState(UnitState.SpecialMove);
            }

        }

        /// <summary>
        /// Uses the same target checks as UpdateMove, but any attackable target leads to
        /// SpecialAttack. Movement is scaled by the increase value, and there is no countdown here.
        /// </summary>
        protected override void UpdateSpecialMove(long deltaTimeTicks, long playTimeTicks)
        {
            // The flag can be cleared elsewhere, for example by
            // SetStatusAfterUnitStateChangeAction. The unit then returns to Move with a full
            // countdown.
            if (!_isSpecialState)
            {
                ResetSpecialActionTriggerTime();
                ChangeState(UnitState.Move);
                return;
            }

            bool isAttackableTarget = false;

            if (_tableUnitData.attackSpeed > 0.0f)
            {
                if (trackingTargetUnit != null)
                {
                    if (IsTrackingPossible())
                    {
                        if (IsTrackingTargetAttackPossible())
                        {
                            _attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
                            isAttackableTarget = true;
                        }
                    }
                    else
                    {
                        _trackingTargetUnitSeq = 0;
                    }

                }
                else
                {
                    _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
                    if (attackFirstTargetUnit != null)
                    {
                        _trackingTargetUnitSeq = 0;
                        isAttackableTarget = true;
                    }
                }
            }

            if (isAttackableTarget)
            {
                _specialFirstTargetUnitSeq = _trackingTargetUnitSeq;

                ResetSpecialAttackData(-deltaTimeTicks);
                ChangeState(UnitState.SpecialAttack);
            }
            else
            {
                if (_tableUnitData.moveSpeed > 0.0f)
                {
                    // Example: speed 200, a 1,000,000-tick (0.1 s) frame and a multiplier of 1.5
                    // move the unit 30.
                    UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f) * _specialActionIncreaseValue));

                    if (CheckConsumeState(_teamDirection, _curLine, _curPositionX) == true)
                    {
                        // The flag is cleared so the special phase does not carry over after
                        // Consume.
                        _isSpecialState = false;
                        ChangeState(UnitState.Consume);
                    }
                }
            }
        }

        /// <summary>
        /// The first update of an animation faces the target, starts the animation and builds the
        /// list of hit timings. Every update counts those timings down and fires the earliest
        /// expired one. It then rechecks the target and decides whether to leave the special
        /// attack.
        /// </summary>
        protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
        {
            // deltaTime is the value UpdateSpecialAttackCoolTime returns. At zero or below, the
            // special attack ends this update.
            long deltaTime = UpdateSpecialAttackCoolTime(deltaTimeTicks);

            if (!_isSpecialAttackAnimationInvoking)
            {
                if (specialFirstTargetUnit != null)
                {
                    // When positions are equal, allies face right and others face left.
                    if (specialFirstTargetUnit.curPositionX > _curPositionX) _curDirection = UnitDirection.right;
                    else if (specialFirstTargetUnit.curPositionX == _curPositionX)
                    {
                        if (isAlly) _curDirection = UnitDirection.right;
                        else _curDirection = UnitDirection.left;
                    }
                    else _curDirection = UnitDirection.left;
                }

                SetSpecialAttackBulletTriggerTime(specialFirstTargetUnit);

                if (_specialAttackDelegate != null)
                    _specialAttackDelegate(true);

                _isSpecialAttackAnimationInvoking = true;

                // The timings are rebuilt for each animation. Multi-hit timings are stored in
                // seconds and converted to ticks. Without them, the single special trigger time is
                // used.
                _multiTriggerTickList.Clear();

                if (_multiSpecialAttackTriggerTimeList.Count > 0)
                {
                    for (int loop = 0; loop < _multiSpecialAttackTriggerTimeList.Count; loop++)
                    {
                        _multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[loop] * 10000000f));
                    }
                }
                else
                {
                    _multiTriggerTickList.Add(_specialAttackTriggerTimeTicks);
                }
            }

            // Every pending timing drops by the frame delta, including ones just added. A timing
            // of zero therefore fires in this same update.
            for (int loop = 0; loop < _multiTriggerTickList.Count; loop++)
            {
                _multiTriggerTickList[loop] -= deltaTimeTicks;
            }



            long triggerTime = deltaTime;
            if (_multiTriggerTickList.Count > 0)
            {
                triggerTime = _multiTriggerTickList[0];
                // At most one hit fires per update, even if several timings have expired. The rest
                // fire on later updates. The zero-or-negative value is passed on as how late the
                // hit is.
                if (triggerTime <= 0)
                {
                    _multiTriggerTickList.RemoveAt(0);

                    PullTheSpecialAttackTrigger(playTimeTicks, triggerTime);
                    _isSpecialAttackTriggerInvoking = true;
                }
            }

            if (specialFirstTargetUnit != null)
            {
                // Melee-range units lose their special target once it leaves the range between
                // minimum and maximum reach. Far units keep it.
                if (_attackRangeType != AttackRangeType.Far)
                {
                    int curRange = Mathf.Abs(specialFirstTargetUnit.curPositionX - _curPositionX);
                    if (_attackMinReach > curRange || curRange > _attackMaxReach)
                    {
                        _specialFirstTargetUnitSeq = 0;
                    }
                }
            }

            bool changeMove = true;
            // If ChangeAttackTarget reports the target should change, a new target is searched
            // only before any hit has landed. Finding one keeps the unit in this state.
            if (ChangeAttackTarget(specialFirstTargetUnit))
            {
                if (_isSpecialAttackTriggerInvoking == false)
                {
                    _specialFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
                    if (specialFirstTargetUnit != null)
                    {
                        changeMove = false;
                    }
                }
            }
            else
            {
                changeMove = false;
            }


            bool changeMove2 = false;
            // Leave if the target was lost before any hit fired.
            if (changeMove == true && _isSpecialAttackTriggerInvoking == false)
            {
                changeMove2 = true;
            }

            // An expired cooldown always ends the special attack.
            if (deltaTime <= 0)
            {
                changeMove2 = true;
            }

            
            // Leaving clears the special flag. Only the Move branch refills the countdown here.
            if(changeMove2)
            {
                _isSpecialState = false;
                _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
                if (attackFirstTargetUnit != null)
                {
                    ResetAttackData(-deltaTimeTicks);
                    ChangeState(UnitState.Attack);
                }
                else
                {
                    ResetSpecialActionTriggerTime();
                    ChangeState(UnitState.Move);
                }
            }
        }

        /// <summary>
        /// Builds the hit list: the primary target first, then field units inside the strike radius
        /// of it, until the target count is reached. Each listed unit that is not a spell takes
        /// scaled damage.
        /// </summary>
        protected override void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
        {
            // Without a primary target, nothing is hit.
            if (specialFirstTargetUnit == null) return;

            _targetList.Clear();
            _targetList.Add(_specialFirstTargetUnitSeq);

            // With a count of 1, the primary target alone fills the list and the scan is skipped.
            // A count of 0 scans the whole field.
            if (_specialAttackTargetCount == 0 || _specialAttackTargetCount > _targetList.Count)
            {
                // A SortedDictionary enumerates in ascending key order, so under a cap the lower
                // sequence numbers are hit first.
                IDictionaryEnumerator fieldEnumertor = _fieldUnitList.GetEnumerator();
                while (fieldEnumertor.MoveNext())
                {
                    InGameSummonDataBase targetSummonData = (InGameSummonDataBase)fieldEnumertor.Value;
                    if (targetSummonData.summonType == UnitSummonType.Spell) continue;

                    InGameObjDataBase targetUnit = fieldEnumertor.Value as InGameObjDataBase;
                    if (IsRangeAttackableTargetCheck(this, specialFirstTargetUnit, targetUnit, _specialAttackStrikeRange))
                    {
                        _targetList.Add(targetUnit.objSeqNo);
                    }

                    // The cap is checked after each candidate. For example, a count of 3 gives the
                    // primary target plus the first two in-range units.
                    if (_specialAttackTargetCount > 0)
                    {
                        if (_targetList.Count >= _specialAttackTargetCount)
                            break;
                    }
                }
            }


            InGameSummonDataBase targetData = null;
            for (int loop = 0; loop < _targetList.Count; loop++)
            {
                targetData = GetUnit(_targetList[loop]);

                if (targetData.summonType == UnitSummonType.Spell) continue;

                InGameObjDataBase targetUnit = targetData as InGameObjDataBase;
                // Example: base damage 100 and a factor of 1.5 deal 150 to each target.
                float damageValue = GetAttackDamage(targetUnit.summonType, true) * _specialAttackDamage;
                if(GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
                {
                    QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / SpAttackDmg : ", damageValue.ToString(), " ==="));
                }
                targetUnit.UpdateHp(playTimeTicks, 0, damageValue, _userNo, _objSeqNo, _specialAttackDamageTriggerTimeTicks);

                // If the primary target's HP drops to zero or below, its seq is cleared.
                // UpdateSpecialAttack then treats the target as gone.
                if (targetUnit.GetAfterHP() <= 0 && _targetList[loop] == _specialFirstTargetUnitSeq)
                {
                    _specialFirstTargetUnitSeq = 0;
                }
            }
        }

        /// <summary>
        /// Stun and knockback cancel the special phase only when the unit is in SpecialIdle,
        /// SpecialMove or SpecialAttack. Stun also drops the attack target in any state. Fear and
        /// charm always force Move with a full countdown, even outside the special states. Any
        /// other effect changes nothing here.
        /// </summary>
        protected override void SetStatusAfterUnitStateChangeAction(QUADABEX.UnitStatusEffectType statusEffectType)
        {
            bool isToMove = false; // 버터컵 특수 구조로 인해 강제 조정

            switch (statusEffectType)
            {
                case UnitStatusEffectType.Stun:
                    if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
                        isToMove = true;
                    _attackFirstTargetUnitSeq = 0;
                    break;

                case UnitStatusEffectType.Knockback:
                    if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
                        isToMove = true;
                    break;

                case UnitStatusEffectType.Fear:
                case UnitStatusEffectType.Charmed:
                    isToMove = true;
                    break;
            }

            if (isToMove)
            {
                _isSpecialState = false;

                ResetSpecialActionTriggerTime();
                ChangeState(UnitState.Move);
            }


        }
    }
}
