/*
 * Runs a stationary object that periodically spawns a minion card into its own lane and the lane
 * after it. Once play time reaches its creation time, it spawns immediately, starts a cooldown
 * from table property 0 and enters SpecialAttack. In that state, the cooldown drains at the
 * attack-speed rate. Each time it reaches zero, the object spawns again and restarts the cooldown,
 * carrying over the overshoot. Spawns are queued with the battle manager as clones at the object's
 * current x position.
 */
using System;
using System.Collections.Generic;

namespace FENNODEX
{
    using QUADABEX;

    public class InGameUnitDeathData : InGameBuildingData
    {
        /// <summary>
        /// Remaining cooldown ticks before the next spawn. It is stored as a double but always
        /// written through long values.
        /// </summary>
        private double _specialSummonCoolTimeTicks;

        public InGameUnitDeathData() { }
        public InGameUnitDeathData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
        : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {

        }

        protected override object CloneData()
        {
            InGameUnitDeathData clone = new InGameUnitDeathData();
            return clone;
        }

        public override InGameSummonDataBase Clone()
        {
            InGameSummonDataBase clone = base.Clone();

            InGameUnitDeathData tagClone = clone as InGameUnitDeathData;
            tagClone._specialSummonCoolTimeTicks = _specialSummonCoolTimeTicks;


            return clone;
        }

        /// <summary>
        /// Queues one spawn per lane for the minion card linked in the table, stamped at play time
        /// plus offset.
        /// </summary>
        private void OnSpecialState(long playTimeTicks, long offsetTimeTicks)
        {
            // offsetTimeTicks is zero or negative, so spawns are stamped at the moment they were
            // due, not at the late update time.
            long updateTime = playTimeTicks + offsetTimeTicks;

            // Two lanes: the current one and the next LineType value.
            for (int loop = 0; loop < 2; loop++)
            {
                LineType lineType = (LineType)((int)_curLine + loop);
                int tileNo = _curTileNo;
                // For the team that is not the allied direction, the tile is mirrored for each
                // lane through ReverseTileNo.
                if (_teamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection)
                {
                    tileNo = GSingleton<StageManager>.instance.ReverseTileNo(lineType, _curTileNo);
                }

                TableCardData tableSummonObjData = TableCard.GetData(_tableUnitData.minionNo);
                // If the minion card is missing, that lane is skipped.
                if (tableSummonObjData != null)
                {
                    List<SummonUnit> summonUnitList = new List<SummonUnit>();
                    // One SummonUnit per linked unit. Each gets a sequence number from
                    // GetCloneSeqNo, and all use the object's minion level.
                    for (int summonLoop = 0; summonLoop < (int)tableSummonObjData.unitLinkList.Count; summonLoop++)
                    {
                        summonUnitList.Add(new SummonUnit(
                            GSingleton<StorageBattle>.instance.GetCloneSeqNo(_objSeqNo, _userNo, tableSummonObjData.unitLinkList[summonLoop], playTimeTicks),
                            tableSummonObjData.unitLinkList[summonLoop],
                            _tableUnitStatData.minionLV,
                            tableSummonObjData.unitSummonType,
                            tableSummonObjData.summonCoolTime,
                            tableSummonObjData.returnManaList[summonLoop],
                            tableSummonObjData.unitLinkStatList[summonLoop]));
                    }

                    string soundPath = string.Empty;
                    float yPos = 0;
                    // Spell cards play their effect sound. All other card types play their unit
                    // sound.
                    switch (tableSummonObjData.unitSummonType)
                    {
                        case UnitSummonType.Spell:
                            soundPath = tableSummonObjData.startEffectSound;
                            break;
                        default:
                            soundPath = tableSummonObjData.startUnitSound;
                            break;
                    }

                    QUADABEX.MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, tableSummonObjData.no, updateTime, summonUnitList, _tableUnitStatData.minionLV, lineType, 0, soundPath, yPos, tileNo, UnitSpawnType.Clone, _curPositionX);
                }
            }
        }

        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            long offset = _creationTimeTicks - playTimeTicks;
            if (offset > 0) return;

            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
                string strSave = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offset.ToString());
                QUADABEX.Debug.LogSave(strSave);
            }
            // The first spawn happens on activation, not after one full cooldown.
            OnSpecialState(playTimeTicks, offset);
            // The overshoot is carried into the first cooldown, so later spawns stay on the
            // intended schedule.
            ResetSpecialSummonCoolTime(offset);
            ChangeState(UnitState.SpecialAttack);
        }

        protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
        {
            long deltaTime = UpdateSpecialSummonCoolTime(deltaTimeTicks);
            if (deltaTime <= 0)
            {
                // Example: with a 3-second cooldown and -200,000 ticks remaining, the reset gives
                // 29,800,000. The average period stays 3 seconds.
                ResetSpecialSummonCoolTime(deltaTime);
                OnSpecialState(playTimeTicks, deltaTime);
            }
        }

        private long UpdateSpecialSummonCoolTime(long deltaTimeTicks)
        {
            // The drain is scaled by _attackSpeedRate. For example, a rate of 1.5 over a
            // 100,000-tick frame removes 150,000 ticks.
            long currentTime = (long)(_specialSummonCoolTimeTicks - deltaTimeTicks * _attackSpeedRate);
            _specialSummonCoolTimeTicks = currentTime;

            return currentTime;
        }

        private void ResetSpecialSummonCoolTime(long  deltaTimeTicks)
        {
            // The table value in seconds times 10,000,000 ticks, plus the zero-or-negative
            // overshoot passed in.
            _specialSummonCoolTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * 10000000f + deltaTimeTicks);
        }
    }
}
