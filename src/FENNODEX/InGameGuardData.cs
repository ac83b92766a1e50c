/*
 * Runs the per-frame update of a guard unit that attacks without any attack-mode gate. Each frame
 * it checks death, then processes waiting status effects, damage packs, movement, effect cool
 * times and active effects, then runs the handler for its state if the speed rate is above zero.
 * It overrides the entry handlers for PreSummoning, Move and Dead and the Attack update. The other
 * handlers, including Summoning and Move updates, come from InGameObjDataBase. Attack fires timed
 * triggers at most once per frame and leaves for Move when the target is lost or out of reach.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class InGameGuardData : InGameObjDataBase
    {
        public InGameGuardData() : base() { }
        public InGameGuardData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX) { }

        /// <summary>
        /// Returns an empty guard; the guard adds no fields of its own, so nothing more needs
        /// copying.
        /// </summary>
        protected override object CloneData()
        {
            InGameGuardData clone = new InGameGuardData();
            return clone;
        }

        /// <summary>
        /// Returns the base clone unchanged, because the guard holds no extra state.
        /// </summary>
        public override InGameSummonDataBase Clone()
        {
            var obj = base.Clone();

            return obj;
        }

        /// <summary>
        /// Takes the owner's user number and the table number of the destroyed guard.
        /// </summary>
        public delegate void GuardDestroyDelegate(ulong userNo, int tableNo);

        public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
        {
            // HP is clamped to exactly zero before Dead, so anything reading it later sees 0
            // rather than a small leftover such as 0.05. The early return skips all other
            // processing this frame.
            if (_curState < UnitState.Dead && _curHP <= 0.1f)
            {
                _curHP = 0.0f;
                ChangeState(UnitState.Dead);
                return _curState;
            }

            // Effects and damage are applied before the state handler, so the handler sees this
            // frame's HP and status changes.
            UpdateWatingStatusEffectList(playTimeTicks);

            UpdateDamagePack(deltaTimeTicks, playTimeTicks);

            FrameMove(deltaTimeTicks, playTimeTicks);

            UpdateStatusEffectCoolTimeList(playTimeTicks);

            UpdateStatusEffect(playTimeTicks);

            // At a speed rate of zero or below the state stays frozen, though effects and damage
            // still update.
            if (_speedRate > 0)
            {
                switch (_curState)
                {
                    case UnitState.PreSummoning:
                        UpdatePreSummoning(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.Summoning:
                        UpdateSummoning(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.Move:
                        UpdateMove(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.Attack:
                        UpdateAttack(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.SpecialIdle:
                        UpdateSpecialIdle(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.SpecialAttack:
                        UpdateSpecialAttack(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.SpecialMove:
                        UpdateSpecialMove(deltaTimeTicks, playTimeTicks);
                        break;
                }
            }
            return _curState;
        }

        protected override void OnPreSummoning()
        {
            // A guard has no speed before it is summoned.
            _speed = 0f;

            base.OnPreSummoning();
        }

        protected override void OnMove()
        {
            // Speed is restored before the base Move entry logic runs.
            ResetSpeed();

            base.OnMove();
        }

        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            long attackCoolTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

            // Builds the trigger schedule once per attack cycle; the animation flag keeps it from
            // being rebuilt while the cycle runs.
            if (_isAttackAnimationInvoking == false)
            {
                SetAttackBulletTriggerTime(attackFirstTargetUnit);

                if (_attackDelegate != null)
                {
                    _attackDelegate();
                }

                _isAttackAnimationInvoking = true;

                _multiTriggerTickList.Clear();

                // Seconds become ticks: a single multi-trigger time of 0.3 gives 3,000,000.
                if (_multiAttackTriggerTimeList.Count > 0)
                {
                    for (int i = 0; i < _multiAttackTriggerTimeList.Count; i++)
                    {
                        _multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * (10 * 1000 * 1000)));
                    }
                }
                else
                {
                    _multiTriggerTickList.Add(_attackTriggerTimeTicks);
                }
            }

            for (int i = 0; i < _multiTriggerTickList.Count; i++)
            {
                _multiTriggerTickList[i] -= deltaTimeTicks;
            }

            long nearestTriggerOffsetTicks = attackCoolTimeTicks;

            // At most one trigger fires per frame, and the late amount, zero or negative, is
            // passed on as the offset.
            if (_multiTriggerTickList.Count > 0)
            {
                nearestTriggerOffsetTicks = _multiTriggerTickList[0];
                if (nearestTriggerOffsetTicks <= 0)
                {
                    _multiTriggerTickList.RemoveAt(0);

                    PullTheAttackTrigger(playTimeTicks, nearestTriggerOffsetTicks);

                    _isAttackTriggerInvoking = true;
                }
            }

            // Retargeting and the switch to Move wait until no trigger has fired or the cooldown
            // has reached the animation finish time, so an attack already under way finishes its
            // animation.
            bool isStopped = true;
            if (ChangeAttackTarget(attackFirstTargetUnit))
            {
                if (_isAttackTriggerInvoking == false || attackCoolTimeTicks <= _attackAnimationFinishTimeTicks)
                {
                    _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

                    if (attackFirstTargetUnit != null)
                    {
                        isStopped = false;
                    }
                }
            }
            else
            {
                isStopped = false;
            }

            if (attackFirstTargetUnit != null)
            {
                // Far attackers are not range-checked while the cooldown is above the animation
                // finish time.
                bool isRangeCheck = true;
                if (_attackRangeType == AttackRangeType.Far)
                {
                    if (attackCoolTimeTicks > _attackAnimationFinishTimeTicks)
                    {
                        isRangeCheck = false;
                    }
                }

                if (isRangeCheck)
                {
                    int distance = UnityEngine.Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
                    // A target closer than the minimum reach or farther than the maximum is handed
                    // to tracking, and the attack stops.
                    if (_attackMinReach > distance || distance > _attackMaxReach)
                    {
                        _trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
                        isStopped = true;
                    }
                }
            }

            if (isStopped)
            {
                if (_isAttackTriggerInvoking == false || attackCoolTimeTicks <= _attackAnimationFinishTimeTicks)
                {
                    _attackFirstTargetUnitSeq = 0;
                    // After the target is cleared, the base Move handler takes over.
                    ChangeState(UnitState.Move);
                }
            }

            // A cooldown at or below zero resets the attack data, with the overshoot passed as the
            // offset.
            if (attackCoolTimeTicks <= 0)
            {
                ResetAttackData(attackCoolTimeTicks);
            }
        }
      

        protected override void OnDead()
        {
            // Speed is zeroed so a dead guard does not move.
            _speed = 0f;

            base.OnDead();
        }
    } // end of class InGameGuardData
}
