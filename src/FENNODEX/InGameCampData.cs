/*
 * Runs the per-frame behaviour of a camp unit that stays passive until its attack mode is switched
 * on. Attack mode is turned on either by a hit reported to UpdateHp with no damage trigger time,
 * or by the battle manager allowing camps on the camp's side to attack. Once it is on, the camp
 * enters SpecialIdle and counts down the awake time read from the unit controller data at a rate
 * scaled by the speed rate. When that countdown runs out, SpecialMove searches for a target and
 * enters Attack. Attack fires its triggers on a schedule, and when the target is lost or out of
 * reach the camp falls back to Move, which sends it straight back to SpecialIdle.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class InGameCampData : InGameObjDataBase
    {
        /// <summary>
        /// Set only to true after construction in this class, so once a camp is in attack mode it
        /// stays there; Clone copies the flag.
        /// </summary>
        protected bool _isAttackMode;

        /// <summary>
        /// Remaining ticks of SpecialIdle before the camp moves to SpecialMove; it is decremented
        /// each SpecialIdle update and may go below zero.
        /// </summary>
        protected long _awakePlayTimeTicks;

        public InGameCampData() : base() { }
        public InGameCampData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            _isAttackMode = false;

            // If the controller data or its addCampData is missing, the error is logged and the
            // awake time keeps its default of zero, so SpecialIdle ends on its first update.
            var controllerData = StorageUnit.instance.GetUnitControllerData(_tableUnitData.no);
            if (controllerData == null)
            {
                Debug.LogError("[InGameCampData] InGameCampData() controllerData is null...");
                return;
            }
            if (controllerData.addCampData == null)
            {
                Debug.LogError("[InGameCampData] InGameCampData() addCampData is null...");
                return;
            }

            // Converts seconds to ticks at 10,000,000 ticks per second: an awakePlayTime of 2.5
            // gives 25,000,000 ticks.
            _awakePlayTimeTicks = (long)(controllerData.addCampData.awakePlayTime * (10 * 1000 * 1000));
        }

        /// <summary>
        /// Returns an empty camp; the two camp fields are copied onto the cloned object in Clone.
        /// </summary>
        protected override object CloneData()
        {
            InGameCampData clone = new InGameCampData();
            return clone;
        }

        public override InGameSummonDataBase Clone()
        {
            var obj = base.Clone();

            // Relies on base.Clone returning an InGameCampData so that the camp fields can be
            // copied onto it.
            var clone = obj as InGameCampData;
            clone._isAttackMode = _isAttackMode;
            clone._awakePlayTimeTicks = _awakePlayTimeTicks;

            return obj;
        }

        public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
        {
            // The death check comes first and returns early, so a camp at 0.1 HP or less processes
            // no effects, damage or state handler in that frame; it applies only while the state
            // is ordered before Dead.
            if (_curState < UnitState.Dead && curHP <= 0.1f)
            {
                ChangeState(UnitState.Dead);
                return _curState;
            }
            
            UpdateWatingStatusEffectList(playTimeTicks);

            UpdateDamagePack(deltaTimeTicks, playTimeTicks);

            FrameMove(deltaTimeTicks, playTimeTicks);

            UpdateStatusEffectCoolTimeList(playTimeTicks);

            UpdateStatusEffect(playTimeTicks);

            // The battle manager is polled only until attack mode is on, after which this check is
            // skipped for good.
            if (_isAttackMode == false)
            {
                CheckAttackMode();
            }

            // At a speed rate of zero or below no state handler runs, though damage and status
            // effects above are still processed.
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

        /// <summary>
        /// The base return value is ignored and curHP is read after the base update. A hit with a
        /// damage trigger time of zero or less, which is the default, turns attack mode on. The
        /// switch to SpecialIdle happens later, in UpdateMove.
        /// </summary>
        public override float UpdateHp(long playTimeTicks, long offsetTimeTicks, float deltaHp, ulong lastAttackerUserNo, ulong lastAttackerSeq = 0, long damageTriggerTime = 0, List<StatusEffectPack> statusEffectList = null)
        {
            base.UpdateHp(playTimeTicks, offsetTimeTicks, deltaHp, lastAttackerUserNo, lastAttackerSeq, damageTriggerTime, statusEffectList);

            if (damageTriggerTime <= 0 && _isAttackMode == false)
            {
                _isAttackMode = true;
            }

            return curHP;
        }

        /// <summary>
        /// Changes to SpecialIdle directly from whatever state the camp is in when permission is
        /// first granted.
        /// </summary>
        private void CheckAttackMode()
        {
            // With no battle manager, attack mode stays off and the check runs again next frame.
            if (MonoSingleton<BattleController>.instance.battleManager == null)
            {
                return;
            }

            // Allied camps read the allies flag and all other camps read the enemies flag.
            if (StorageBattle.instance.IsAlly(_userNo))
            {
                if (MonoSingleton<BattleController>.instance.battleManager.IsAlliesCampAttackPossible == true)
                {
                    _isAttackMode = true;
                    ChangeState(UnitState.SpecialIdle);
                }
            }
            else
            {
                if (MonoSingleton<BattleController>.instance.battleManager.IsEnemiesCampAttackPossible == true)
                {
                    _isAttackMode = true;
                    ChangeState(UnitState.SpecialIdle);
                }
            }
        }

        /// <summary>
        /// The frame delta is scaled by the speed rate before it is subtracted: 10,000,000
        /// remaining with a delta of 200,000 at rate 0.5 leaves 9,900,000.
        /// </summary>
        private long UpdateSpecialIdleAwakePlayTime(long deltaTimeTicks)
        {
            long awakePlayTimeTicks = (long)(_awakePlayTimeTicks - deltaTimeTicks * _speedRate);
            _awakePlayTimeTicks = awakePlayTimeTicks;
            return awakePlayTimeTicks;
        }

        protected override void UpdateSpecialIdle(long deltaTimeTicks, long playTimeTicks)
        {
            long awakePlayTimeTicks = UpdateSpecialIdleAwakePlayTime(deltaTimeTicks);

            // Any overshoot below zero is not carried into SpecialMove.
            if (_awakePlayTimeTicks <= 0)
            {
                ChangeState(UnitState.SpecialMove);
            }
        }

        protected override void OnPreSummoning()
        {
            // Speed is zeroed before the base handler runs.
            _speed = 0f;

            base.OnPreSummoning();
        }

        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // A positive difference means the creation time is still ahead, so the camp keeps
            // waiting.
            long deltaTimeCreationTime = (_creationTimeTicks - playTimeTicks);
            if (deltaTimeCreationTime > 0)
            {
                return;
            }

            // When the reporter is on, logs how far past its creation time the camp left
            // Summoning; the value is zero or negative.
            if (PJConfigHandler.instance.IsReporterOn() == true)
            {
                string message = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", deltaTimeCreationTime.ToString());
                Debug.LogSave(message);
            }

            // Clears the special flag before Move so the camp starts its passive phase in a normal
            // state.
            _isSpecialState = false;
            ChangeState(UnitState.Move);
            if (PJConfigHandler.instance.IsReporterOn() == true)
            {
                string message = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
                Debug.LogSave(message);
            }
        }

        protected override void OnMove()
        {
            ResetSpeed();
        }

        /// <summary>
        /// Move is a waiting state here, because no position is changed; the camp leaves it only
        /// once attack mode is on.
        /// </summary>
        protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
        {
            if (_isAttackMode == true)
            {
                ChangeState(UnitState.SpecialIdle);
            }
        }

        protected override void UpdateSpecialMove(long deltaTimeTicks, long playTimeTicks)
        {
            bool isFindTargetSuccess = false;
            // A camp whose table attack speed is zero or less never searches and stays in
            // SpecialMove.
            if (_tableUnitData.attackSpeed > 0)
            {
                _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

                if (attackFirstTargetUnit != null)
                {
                    isFindTargetSuccess = true;
                }
            }             

            if (isFindTargetSuccess)
            {
                // The negated frame delta is passed as the offset when the attack data is reset
                // before entering Attack.
                ResetAttackData(-deltaTimeTicks);
                ChangeState(UnitState.Attack);
            }
        }

        protected override void OnAttack()
        {
            if (_attackDelegate != null)
            {
                _attackDelegate();
            }
        }

        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            long attackCoolTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

            // Starts an attack cycle. The bullet trigger time is set for the current target, the
            // delegate is notified and the trigger countdowns are built. The animation flag then
            // blocks this block for the rest of the cycle.
            if (_isAttackAnimationInvoking == false)
            {
                SetAttackBulletTriggerTime(attackFirstTargetUnit);

                if (_attackDelegate != null)
                {
                    _attackDelegate();
                }

                _isAttackAnimationInvoking = true;
                
                _multiTriggerTickList.Clear();

                // Multi-trigger times are seconds and are converted to ticks: [0.2, 0.5] becomes
                // [2,000,000, 5,000,000]. Without them, one countdown uses the regular trigger
                // time.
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

            // Every pending countdown shrinks by this frame's delta, including ones built in this
            // same frame.
            for (int i = 0; i < _multiTriggerTickList.Count; i++)
            {
                _multiTriggerTickList[i] -= deltaTimeTicks;
            }
            
            long nearestTriggerOffsetTicks = attackCoolTimeTicks;

            // Only the first countdown is tested, so at most one trigger fires per frame. Its
            // value, zero or negative, tells how late it fired: -30,000 means 30,000 ticks late.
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

            // When ChangeAttackTarget returns true, a new target is searched only before any
            // trigger has fired or once the cooldown reaches the animation finish time. Otherwise
            // isStopped stays true, but the guard at the stop step also fails, so the camp stays
            // in Attack.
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
                // Far-range attackers skip the reach test while the cooldown is still above the
                // animation finish time, so a target can leave reach mid-animation without
                // stopping the attack.
                bool isRangeCheck = true;
                if(_attackRangeType ==  AttackRangeType.Far)
                {
                    if(attackCoolTimeTicks > _attackAnimationFinishTimeTicks)
                    {
                        isRangeCheck = false;
                    }
                }   

                if(isRangeCheck)
                {
                    int distance = UnityEngine.Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
                    // Reach is measured only along x: with reach 0 to 300, a camp at 1000 and a
                    // target at 1400 are 400 apart, so the target is kept for tracking and the
                    // attack stops.
                    if (_attackMinReach > distance || distance > _attackMaxReach)
                    {
                        _trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
                        isStopped = true;
                    }
                }
            }

            if (isStopped)
            {
                // The stop is deferred until no trigger has fired or the animation window is over;
                // the target is cleared and Move then returns the camp to SpecialIdle.
                if (_isAttackTriggerInvoking == false || attackCoolTimeTicks <= _attackAnimationFinishTimeTicks)
                {
                    _attackFirstTargetUnitSeq = 0;
                    ChangeState(UnitState.Move);
                }
            }

            // A cooldown at or below zero resets the attack data with the overshoot as the offset,
            // which keeps the next cycle in step.
            if (attackCoolTimeTicks <= 0)
            {
                ResetAttackData(attackCoolTimeTicks);
            }
        }

        protected override void OnDead()
        {
            // Speed is zeroed before the base death handler runs.
            _speed = 0f;
            base.OnDead();
        }

        public delegate void CampDestroyDelegate(ulong userNo);

        /// <summary>
        /// Forces Dead regardless of HP, unlike the HP check in UpdateState.
        /// </summary>
        public void ExcuteCampDestroy()
        {
            ChangeState(UnitState.Dead);
        }

        protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType)
        {
            switch (statusEffectType)
            {
                // A stun in SpecialAttack drops the camp back to SpecialMove. A stun in any state
                // also clears the first target, so a later search picks a new one.
                case UnitStatusEffectType.Stun:
                    if (_curState == UnitState.SpecialAttack)
                    {
                        _isSpecialState = false;
                        ChangeState(UnitState.SpecialMove);
                    }
                    _attackFirstTargetUnitSeq = 0;
                    break;
                // These effects make the same drop out of SpecialAttack but keep the current
                // target.
                case UnitStatusEffectType.Knockback:
                case UnitStatusEffectType.Fear:
                case UnitStatusEffectType.Charmed:
                    if (_curState == UnitState.SpecialAttack)
                    {
                        _isSpecialState = false;
                        ChangeState(UnitState.SpecialMove);
                    }
                    break;
                default: break;
            }
        }
    } // end of class InGameCampData
}
