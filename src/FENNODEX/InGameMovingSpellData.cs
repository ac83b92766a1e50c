/*
 * Drives a spell that travels along x from its spawn point and hits each non-spell unit at most
 * once during its flight. Duration and distance come from the table's first two property values,
 * and the direction comes from the spawn type. After its creation time, Summoning fixes the start
 * and end positions and times and enters Attack. Attack runs a private cooldown: each time it
 * expires, the spell jumps to an eased position between start and end and strikes every unit in
 * range that it has not hit yet. When the end time passes, Dead fires the die delegate and moves
 * the spell to Remove.
 */
using System;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class InGameMovingSpellData : InGameRangeSpellData
    {
        /// <summary>
        /// Selects the easing curve used to place the spell between its start and end positions.
        /// </summary>
        MovingValueType _movingType;

        /// <summary>
        /// Sequence numbers of units already hit. It is never cleared, so each unit is damaged at
        /// most once per spell.
        /// </summary>
        List<ulong> _attackedTargetList;

        /// <summary>
        /// Start and end x, fixed when Summoning ends.
        /// </summary>
        int _movingStartPosX;
        int _movingEndPosX;

        long _movingStartTimeTicks;
        long _movingEndTimeTicks;
        /// <summary>
        /// Flight time in ticks, taken from property value 0 given in seconds.
        /// </summary>
        long _durationTimeTicks;

        /// <summary>
        /// Flight distance, taken from property value 1 in tiles times the stage tile size.
        /// </summary>
        int _movingRange;

        /// <summary>
        /// The spell's own cooldown counter, which replaces the base cooldown through the
        /// UpdateAttackCoolTime override.
        /// </summary>
        long _attackCoolTimeTicks;

        public InGameMovingSpellData() : base() { }
        public InGameMovingSpellData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX, MovingValueType movingType)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            _attackedTargetList = new List<ulong>();
            // Registers this class's OnDead as the Dead state handler.
            _stateFunctionList.Add(UnitState.Dead, OnDead);

            // The first strike interval equals the attack trigger time.
            _attackCoolTimeTicks = _attackTriggerTimeTicks;

            // Values are converted with the invariant culture. For example, 1.5 seconds becomes
            // 15,000,000 ticks, and 4 tiles at a tile size of 100 becomes 400.
            _durationTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * (10 * 1000 * 1000));
            _movingRange = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * _stageTileSize);

            _movingType = movingType;

            // MoveToRight moves right; every other spawn type moves left.
            if (data.spawnType == UnitSpawnType.MoveToRight)
            {
                _curDirection = UnitDirection.right;
            }
            else
            {
                _curDirection = UnitDirection.left;
            }

            // Half the table strike range in tiles, scaled by tile size: 2 tiles at size 100 gives
            // 100.
            _strikeRange = (int)(tableUnitData.strikeRange * 0.5f * tileSize);
        }

        protected override object CloneData()
        {
            InGameMovingSpellData clone = new InGameMovingSpellData();
            return clone;
        }

        public override InGameSummonDataBase Clone()
        {
           

            var obj = base.Clone();

            var clone = obj as InGameMovingSpellData;
            clone._movingType = _movingType;
            // Copies the hit list into a new list so the clone and the original track hits
            // separately.
            clone._attackedTargetList = new List<ulong>(_attackedTargetList);
            clone._movingStartPosX = _movingStartPosX;
            clone._movingEndPosX = _movingEndPosX;
            clone._movingStartTimeTicks = _movingStartTimeTicks;
            clone._movingEndTimeTicks = _movingEndTimeTicks;
            clone._durationTimeTicks = _durationTimeTicks;
            clone._movingRange = _movingRange;
            clone._attackCoolTimeTicks = _attackCoolTimeTicks;

            return obj;
        }

        /// <summary>
        /// Works in two passes. The first collects in-range units that are not spells and were not
        /// hit before, and marks them as hit. The second applies status effects and damage to each
        /// collected unit.
        /// </summary>
        protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
        {
            var dictEnumerator = _fieldUnitList.GetEnumerator();

            _targetList.Clear();

            while (dictEnumerator.MoveNext())
            {
                var objData = dictEnumerator.Current.Value as InGameSummonDataBase;
                // Other spells are never targets.
                if (objData.summonType == UnitSummonType.Spell)
                {
                    continue;
                }

                if (_attackedTargetList.Contains(objData.objSeqNo))
                {
                    continue;
                }

                InGameObjDataBase targetObjData = dictEnumerator.Current.Value as InGameObjDataBase;
                if (IsAttackableTargetCheck(this, targetObjData, _strikeRange))
                {
                    _targetList.Add(targetObjData.objSeqNo);
                    _attackedTargetList.Add(targetObjData.objSeqNo);
                }
            }

            InGameSummonDataBase targetDataBase = null;
            InGameObjDataBase targetObjDataBase = null;

            for (int i = 0; i < _targetList.Count; ++i)
            {
                targetDataBase = GetUnit(_targetList[i]);

                if (targetDataBase.summonType == UnitSummonType.Spell)
                {
                    continue;
                }

                targetObjDataBase = targetDataBase as InGameObjDataBase;

                List<StatusEffectPack> statusEffectPackList = new List<StatusEffectPack>();

                if (_statusEffectDataList != null)
                {
                    UnitStatusEffectType statusEffectType = UnitStatusEffectType.NONE;
                    StatusEffectPack pack = null;
                    int percentageValue = 0;

                    // For each status effect the target can receive, the table value rises by one
                    // per card level above 1: a value of 20 at level 3 becomes 22.
                    for (int i2 = 0; i2 < _statusEffectDataList.statusEffectStatList.Count; i2++)
                    {
                        statusEffectType = _statusEffectDataList.statusEffectTypeList[i2];

                        bool result = IsStatusEffectPossible(targetObjDataBase, statusEffectType);
                        if (result)
                        {
                            percentageValue = _statusEffectDataList.statusEffectStatList[i2] + (_cardLevel - 1);

                            pack = new StatusEffectPack(_userNo, statusEffectType, percentageValue, _curPositionX);
                            statusEffectPackList.Add(pack);
                        }
                    }
                }

                float attackDmg = GetAttackDamage(targetObjDataBase.summonType, false);

                // The damage log is written only in single play mode.
                if (StorageBattle.instance.playMode == PlayMode.SINGLE)
                {
                    Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / AttackDmg : " + attackDmg + " ===");
                }
                // A damage trigger time of 0 is passed, so a camp hit by this spell turns on its
                // attack mode.
                targetObjDataBase.UpdateHp(playTimeTicks, offsetTimeTicks, attackDmg, _userNo, _objSeqNo, 0, statusEffectPackList);

            }

        }

        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // The spell waits until its creation time is reached.
            long deltaTimeCreationTime = (_creationTimeTicks - playTimeTicks);
            if (deltaTimeCreationTime > 0)
            {
                return;
            }

            _movingStartPosX = _curPositionX;

            switch (_curDirection)
            {
                case UnitDirection.right:
                    // Any direction other than right or left leaves the end position unchanged.
                    _movingEndPosX = _curPositionX + _movingRange;
                    break;
                case UnitDirection.left:
                    _movingEndPosX = _curPositionX - _movingRange;
                    break;
                default:
                    break;
            }

            _movingStartTimeTicks = playTimeTicks;
            _movingEndTimeTicks = playTimeTicks + _durationTimeTicks;

            // Resets the invoking flag before the first strike.
            _isInvoking = false;

            // The late amount, zero or negative, shortens the first interval: a trigger time of
            // 2,000,000 reached 50,000 late gives 1,950,000.
            ResetAttackCoolTime(deltaTimeCreationTime);
            ChangeState(UnitState.Attack);
        }

        /// <summary>
        /// Eases as 1 - sqrt(1 - t²), starting slowly and speeding up: t = 0 gives 0, t = 0.6 gives
        /// 0.2 and t = 1 gives 1.
        /// </summary>
        float GetMovingIncreaseValue(float t)
        {
            float x = t;
            return -1 * (UnityEngine.Mathf.Sqrt(1 - x * x) - 1);

        }

        /// <summary>
        /// Eases as sqrt(1 - (t - 1)²), starting fast and slowing down: t = 0 gives 0, t = 0.4
        /// gives 0.8 and t = 1 gives 1.
        /// </summary>
        float GetMovingDecreaseValue(float t)
        {
            float a = 1;
            float b = 1;
            float x = t - 1;
            return a * UnityEngine.Mathf.Sqrt(b - x * x);
        }

        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            long attackCoolTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);
            // Position changes only when the cooldown expires, so the spell moves in steps of one
            // trigger interval rather than every frame.
            if (attackCoolTimeTicks <= 0)
            {
                //UpdatePosition
                float movingP = UnityEngine.Mathf.Clamp01((float)(playTimeTicks - _movingStartTimeTicks) / (float)(_movingEndTimeTicks - _movingStartTimeTicks));
                // A moving type other than Increase or Decrease leaves this at 0, so the spell
                // stays at its start position.
                float movingPofE = 0f;
                switch (_movingType)
                {
                    case MovingValueType.Increase:
                        movingPofE = GetMovingIncreaseValue(movingP);
                        break;
                    case MovingValueType.Decrease:
                        movingPofE = GetMovingDecreaseValue(movingP);
                        break;
                }

                // Progress is clamped to 0 to 1, eased and then interpolated, and the result is
                // truncated to int. With a start of 1000, an end of 1400 and progress 0.6 under
                // Increase, the position is 1000 + 0.2 × 400 = 1080.
                _curPositionX = (int)UnityEngine.Mathf.Lerp(_movingStartPosX, _movingEndPosX, movingPofE);

                PullTheAttackTrigger(playTimeTicks, attackCoolTimeTicks);

                // Adding the overshoot keeps strike timing from drifting: a trigger time of
                // 2,000,000 with an overshoot of -30,000 sets the next interval to 1,970,000.
                ResetAttackCoolTime(attackCoolTimeTicks);
            }

            // The end check comes after the strike, so a strike due in the final frame still lands
            // before the spell dies.
            if (_movingEndTimeTicks <= playTimeTicks)
            {
                ChangeState(UnitState.Dead);
            }
        }

        /// <summary>
        /// A negative offset shortens the next interval by the amount the last one overran.
        /// </summary>
        private void ResetAttackCoolTime(long offsetTimeTicks)
        {
            _attackCoolTimeTicks = _attackTriggerTimeTicks + offsetTimeTicks;
        }

        protected override long UpdateAttackCoolTime(long deltaTimeTicks)
        {
            // Only this class's counter is decremented; the speed rate is not applied.
            long attackCoolTimeTicks = _attackCoolTimeTicks - deltaTimeTicks;
            _attackCoolTimeTicks = attackCoolTimeTicks;

            return attackCoolTimeTicks;
        }

        private void OnDead()
        {
            // The die delegate is notified first, and the spell then moves straight to Remove.
            if (_dieDelegate != null)
            {
                _dieDelegate();
            }
            ChangeState(UnitState.Remove);
        }
    } // end of class InGameMovingSpellData
}
