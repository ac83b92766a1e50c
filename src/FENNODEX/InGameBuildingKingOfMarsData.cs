/*
 * Runs a summoning building's timed cycle: it waits out its creation time, then in each attack
 * cycle fires the attack delegate, counts one trigger down frame by frame, and on the trigger
 * queues the minion card's units with the battle manager. The remainder left when a countdown
 * crosses zero is carried forward, into the next cycle or into the spawn's start time, so timing
 * does not drift with frame length.
 */
namespace FENNODEX
{
    using QUADABEX;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Building that calls its minion card onto its own line once every attack cycle, as the
    /// barracks do. Unit table properties: 0 spawn offset ahead of the building (field units),
    /// 1 delay from the attack trigger to the spawn (seconds).
    /// </summary>
    public class InGameBuildingKingOfMarsData : InGameBuildingData
    {
        private int _summonPosAddValue;
        private long _cloneSummonTimeTicks;

        public InGameBuildingKingOfMarsData() : base()
        {
        }

        public InGameBuildingKingOfMarsData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            // The invariant culture makes a '.' decimal parse on any device locale; a value of 1.5
            // becomes 1500, with any finer fraction cut off.
            _summonPosAddValue = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * 1000.0f);
            // Converts seconds to ticks at 10,000,000 per second, so 0.5 becomes 5,000,000.
            _cloneSummonTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * (float)TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Gives base.Clone an instance of this type to fill, which the cast in Clone relies on.
        /// </summary>
        protected override object CloneData()
        {
            return new InGameBuildingKingOfMarsData();
        }

        public override InGameSummonDataBase Clone()
        {
            InGameSummonDataBase data = base.Clone();
            InGameBuildingKingOfMarsData clone = data as InGameBuildingKingOfMarsData;
            clone._summonPosAddValue = _summonPosAddValue;
            clone._cloneSummonTimeTicks = _cloneSummonTimeTicks;
            return data;
        }

        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // Once play time reaches the creation time this is zero or negative; for example,
            // created at 1000 and played at 1030 gives -30, which is handed on with the switch to
            // attack.
            long summoningOffsetTimeTicks = _creationTimeTicks - playTimeTicks;
            if (summoningOffsetTimeTicks > 0)
            {
                return;
            }

            ResetAttackData(summoningOffsetTimeTicks);
            ChangeState(UnitState.Attack);
        }

        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            long timeTicks = UpdateAttackCoolTime(deltaTimeTicks);

            // Only the first frame of a cycle fires the delegate and arms the single trigger.
            if (_isAttackAnimationInvoking == false)
            {
                if (_attackDelegate != null)
                {
                    _attackDelegate();
                }

                _isAttackAnimationInvoking = true;
                _multiTriggerTickList.Clear();
                _multiTriggerTickList.Add(_attackTriggerTimeTicks);
            }

            for (int i = 0; i < _multiTriggerTickList.Count; ++i)
            {
                _multiTriggerTickList[i] -= deltaTimeTicks;
            }

            // The trigger's negative remainder becomes the spawn offset: with 300 ticks left and a
            // 450-tick frame, it is -150.
            if (_multiTriggerTickList.Count > 0 && _multiTriggerTickList[0] <= 0)
            {
                long offsetTimeTicks = _multiTriggerTickList[0];
                _multiTriggerTickList.RemoveAt(0);
                PullTheAttackTrigger(playTimeTicks, offsetTimeTicks);
            }

            if (timeTicks <= 0)
            {
                ResetAttackData(timeTicks);
            }
        }

        protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
        {
            TableCardData tableData = TableCard.GetData(_tableUnitData.minionNo);
            if (tableData == null)
            {
                return;
            }

            int posX = _curPositionX;
            int tileNo = _curTileNo;
            // For the team not facing the allies' way, "ahead" is mirrored: the offset is
            // subtracted and the tile number is reversed for the line.
            if (_teamDirection != StorageBattle.instance.alliesTeamDirection)
            {
                posX -= _summonPosAddValue;
                tileNo = StageManager.instance.ReverseTileNo(_curLine, tileNo);
            }
            else
            {
                posX += _summonPosAddValue;
            }

            List<SummonUnit> summonUnitList = new List<SummonUnit>();
            // Makes one unit per linked unit. returnManaList and unitLinkStatList are read at the
            // same index, so they must be at least as long as unitLinkList.
            for (int i = 0; i < tableData.unitLinkList.Count; ++i)
            {
                summonUnitList.Add(new SummonUnit(StorageBattle.instance.GetCloneSeqNo(objSeqNo, _userNo, tableData.unitLinkList[i], playTimeTicks), tableData.unitLinkList[i], _tableUnitStatData.minionLV, tableData.unitSummonType, tableData.summonCoolTime, tableData.returnManaList[i], tableData.unitLinkStatList[i]));
            }

            string soundName = tableData.unitSummonType == UnitSummonType.Spell ? tableData.startEffectSound : tableData.startUnitSound;
            // Pulls the spawn back to when the trigger really fell, then adds the table delay:
            // play 10,000, offset -150 and delay 5,000,000 give 5,009,850.
            long startTicks = playTimeTicks + offsetTimeTicks + _cloneSummonTimeTicks;
            BattleController.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, tableData.no, startTicks, summonUnitList, _tableUnitStatData.minionLV, _curLine, _objSeqNo, soundName, 0f, tileNo, UnitSpawnType.Clone, posX);
        }
    }
}
