/*
 * Controls a unit that searches for the nearest target on every move update and uses a tracked
 * target only as a fallback. Its target choice holds on to a Unit-type main target over nearer
 * non-Unit objects. Its attack update plays multi-hit timings and may switch to a new target
 * before any hit lands. It falls back to tracking when the target leaves reach and restarts the
 * cooldown when it expires. Clone adds no fields of its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    using QUADABEX;

    public class InGameUnitDukeOfNutsData : InGameUnitData
    {
        public InGameUnitDukeOfNutsData() { }

        public InGameUnitDukeOfNutsData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
        : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {

        }

        protected override object CloneData()
        {
            InGameUnitDukeOfNutsData clone = new InGameUnitDukeOfNutsData();
            return clone;
        }

        public override InGameSummonDataBase Clone()
        {
            InGameSummonDataBase clone = base.Clone();
            
            return clone;
        }

        /// <summary>
        /// Returns the nearest valid target's seq, or 0. It returns 0 under fear or charm, with no
        /// reach, or when nothing qualifies. The setter delegate is told the result in every case
        /// except the first two early returns.
        /// </summary>
        protected override ulong SearchingAttackPossibleTargetSeq()
        {
            if (HasStatusEffectByEffectType(UnitStatusEffectType.Fear) == true ||
                HasStatusEffectByEffectType(UnitStatusEffectType.Charmed) == true)
            {
                return 0;
            }
            _targetList.Clear();

            // The target list is already cleared at this point, even when this line returns early.
            if (_attackMaxReach <= 0) return 0;

            int resultRange = int.MaxValue;
            ulong resultSeq = 0;

            IDictionaryEnumerator fieldEnumertor = _fieldUnitList.GetEnumerator();
            InGameObjDataBase mainTargetUnit = null;

            while (fieldEnumertor.MoveNext())
            {
                InGameSummonDataBase targetSummonData = (InGameSummonDataBase)fieldEnumertor.Value;
                if (targetSummonData.summonType == UnitSummonType.Spell) continue;

                InGameObjDataBase targetUnit = fieldEnumertor.Value as InGameObjDataBase;

                if (IsAttackableMainTargetCheck(this, targetUnit))
                {
                    // The distance is measured to the target's expected position, not its current
                    // one.
                    int targetPosX = GetTargetExpectedPosX(this, targetUnit);
                    int curRange = Mathf.Abs(targetPosX - _curPositionX);
                    // Only targets between minimum and maximum reach, inclusive, are considered.
                    if (_attackMinReach > curRange || curRange > _attackMaxReach)
                    {
                        continue;
                    }

                    // 빌딩 분류는 어그로를 끌지 않지만, 중앙 몬스터(Unit)만 어그로 순위권에 있고 서로 공격 사거리에 들어갔을 경우는 빌딩을 타겟으로 잡는다
                    if (mainTargetUnit != null && (targetUnit.summonType != UnitSummonType.Unit && mainTargetUnit.summonType == UnitSummonType.Unit))
                    {
                        continue;
                    }

                    // A strict comparison means that on equal distances, the earlier key in the
                    // sorted field wins.
                    if (resultRange > curRange)
                    {
                        resultRange = curRange;
                        resultSeq = targetUnit.objSeqNo;
                        mainTargetUnit = targetUnit;
                    }
                }
            }

            ulong curTargetSeq = 0;
            if (mainTargetUnit != null)
            {
                curTargetSeq = mainTargetUnit.objSeqNo;
            }

            if (_setAttackTargetDelegate != null)
                _setAttackTargetDelegate(curTargetSeq);

            return curTargetSeq;
        }

        /// <summary>
        /// Unlike the base pattern, it searches first on every update and uses the tracked target
        /// only when the search finds nothing. Any target found leads to a normal Attack.
        /// </summary>
        protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
        {

            bool isAttackableTarget = false;

            if (_tableUnitData.attackSpeed > 0.0f)
            {
                _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

                if (attackFirstTargetUnit != null)
                {
                    _trackingTargetUnitSeq = 0;
                    isAttackableTarget = true;
                }
                else if (trackingTargetUnit != null && IsTrackingTargetAttackPossible())
                {
                    _attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
                    isAttackableTarget = true;
                }
            }

            if (isAttackableTarget)
            {
                ResetAttackData(-deltaTimeTicks);
                ChangeState(UnitState.Attack);
            }
            else
            {
                if (_tableUnitData.moveSpeed > 0.0f)
                {
                    UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));


                    // Consume is checked only after an actual move. Units with moveSpeed 0 never
                    // reach it here.
                    if (CheckConsumeState(_teamDirection, _curLine, _curPositionX) == true)
                    {
                        ChangeState(UnitState.Consume);
                    }
                }
            }
        }

        /// <summary>
        /// The first update of an animation faces the target, starts the animation and builds the
        /// hit timings. Each update fires at most one expired timing. It then re-picks or validates
        /// the target and decides on Move. The cooldown restarts whenever it expires.
        /// </summary>
        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            long deltaTime = UpdateAttackCoolTime(deltaTimeTicks);

            if (!_isAttackAnimationInvoking)
            {
                if (attackFirstTargetUnit != null)
                {
                    // When positions are equal, allies face right and others face left.
                    if (attackFirstTargetUnit.curPositionX > _curPositionX) _curDirection = UnitDirection.right;
                    else if (attackFirstTargetUnit.curPositionX == _curPositionX)
                    {
                        if (isAlly) _curDirection = UnitDirection.right;
                        else _curDirection = UnitDirection.left;
                    }
                    else _curDirection = UnitDirection.left;
                }

                SetAttackBulletTriggerTime(attackFirstTargetUnit);

                if (_attackDelegate != null)
                    _attackDelegate();

                _isAttackAnimationInvoking = true;

                _multiTriggerTickList.Clear();

                // Multi-hit timings are stored in seconds and converted to ticks. Otherwise the
                // single attack trigger time is used.
                if (_multiAttackTriggerTimeList.Count > 0)
                {
                    for (int loop = 0; loop < _multiAttackTriggerTimeList.Count; loop++)
                    {
                        _multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[loop] * 10000000f));
                    }
                }
                else
                {
                    _multiTriggerTickList.Add(_attackTriggerTimeTicks);
                }
            }

            // Timings added this update are also reduced, so a zero timing fires immediately.
            for (int loop = 0; loop < _multiTriggerTickList.Count; loop++)
            {
                _multiTriggerTickList[loop] -= deltaTimeTicks;
            }


            long triggerTime = deltaTime;
            if (_multiTriggerTickList.Count > 0)
            {
                triggerTime = _multiTriggerTickList[0];
                // Only the earliest expired timing fires per update. Its zero-or-negative value
                // tells PullTheAttackTrigger how late the hit is.
                if (triggerTime <= 0)
                {
                    _multiTriggerTickList.RemoveAt(0);

                    PullTheAttackTrigger(playTimeTicks, triggerTime);
                    _isAttackTriggerInvoking = true;
                }
            }

            bool changeMove = true;
            if (ChangeAttackTarget(attackFirstTargetUnit))
            {

                // Switching is allowed before any hit, or once the remaining cooldown is within
                // the animation finish time.
                if (_isAttackTriggerInvoking == false || deltaTime <= _attackAnimationFinishTimeTicks)
                {
                    // 원거리 적일 때는 타겟이 변경되더라도 공격 애니메이션을 끝까지 재생함
                    _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
                    if (attackFirstTargetUnit != null)
                    {
                        changeMove = false;
                    }
                }
            }
            else
            {
                // The current target is still valid. A newly found target replaces it only before
                // a hit has fired this animation.
                ulong nextSeq = SearchingAttackPossibleTargetSeq();

                if (nextSeq > 0 && !_isAttackTriggerInvoking)
                {
                    _attackFirstTargetUnitSeq = nextSeq;
                }

                if (attackFirstTargetUnit != null)
                {
                    changeMove = false;
                }
            }

            if(attackFirstTargetUnit != null)
            {
                bool isValidTrackingTarget = true;
                // For Far units still inside the animation, the reach check is skipped, so a
                // moving target does not cut the animation short.
                if (_attackRangeType == AttackRangeType.Far && deltaTime > _attackAnimationFinishTimeTicks)
                {
                    isValidTrackingTarget = false;
                }

                if (isValidTrackingTarget)
                {
                    int curRange = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
                    if (_attackMinReach > curRange || curRange > _attackMaxReach)
                    {
                        // A target that left reach is kept as the tracking target, so UpdateMove
                        // can fall back to it.
                        _trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
                        changeMove = true;
                    }
                }
            }


            if (changeMove)
            {
                // Leaving is deferred while a fired hit's animation is still running.
                if (_isAttackTriggerInvoking == false || deltaTime <= _attackAnimationFinishTimeTicks)
                {
                    _attackFirstTargetUnitSeq = 0;
                    ChangeState(UnitState.Move);
                }
            }

            // 현재 공격 계산 대기 시간이 끝났으면 쿨타임 재계산 실행
            if (deltaTime <= 0)
            {
                // Passing the negative overshoot keeps the attack interval steady across frames.
                ResetAttackData(deltaTime);
            }
        }
    }
}
