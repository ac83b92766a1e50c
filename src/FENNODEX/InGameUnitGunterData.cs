/*
 * Gives a unit a delayed respawn as a clone. When a hit leaves its HP at zero or below, it records
 * a respawn time equal to the hit time plus a delay from the unit table. On death, it queues the
 * linked card's units to spawn at that time on its own line and tile. _deadTime is only set in
 * UpdateHp, so OnDead uses the value that call last stored, or zero if it never ran.
 */
using System;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// _deadTime is an absolute play time in ticks, and _cloneSummonTimeTicks is a delay in ticks.
    /// </summary>
    public class InGameUnitGunterData : InGameUnitData
    {
        // unitSkill
        // 죽은 시각 -> 유닛 스킬로 부활까지의 딜레이
        private long _deadTime;
        
        // 소환 가능으로 변화 하기까지의 딜레이
        private long _cloneSummonTimeTicks;
        
        public InGameUnitGunterData() : base()
        {
            // unitSkill
            // [Convert.ToSingle(_tableUnitData.propertyValueList[0])] 는 부활 지연 시간입니다.
            // 군터는 자신의 사후 지연시간 뒤 자신을 복제한 유닛이 부활합니다.
        }
        
        /// <summary>
        /// The delay in seconds from propertyValueList[0] is converted to ticks, so 2.5 s becomes
        /// 2.5 × TICKS_IN_SECONDS.
        /// </summary>
        public InGameUnitGunterData(SortedDictionary<UInt64, InGameSummonDataBase> fieldUnitList, UInt64 objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            // unitSkill, 0.1 초단위 동작 대응을 위함
            _cloneSummonTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * BATTLE_DEFINED.TICKS_IN_SECONDS);
        }

        protected override object CloneData()
        {
            InGameUnitGunterData cloneData = new InGameUnitGunterData();
            return cloneData;
        }

        /// <summary>
        /// Copies the delay and any recorded respawn time onto the clone.
        /// </summary>
        public override InGameSummonDataBase Clone()
        {
            InGameSummonDataBase cloneData = base.Clone();
            InGameUnitGunterData unit = cloneData as InGameUnitGunterData;
            // unitSkill
            unit._deadTime = _deadTime;
            unit._cloneSummonTimeTicks = _cloneSummonTimeTicks;

            return cloneData;
        }

        public override float UpdateHp(long playTimeTicks, long offsetTimeTicks, float deltaHp, ulong lastAttackerUserNo, UInt64 lastAttackerSeq = 0UL, long bulletTriggerTimeTicks = 0L, List<StatusEffectPack> statusEffectList = null)
        {
            // BaseTakeDamage Pocess
            base.UpdateHp(playTimeTicks, offsetTimeTicks, deltaHp, lastAttackerUserNo, lastAttackerSeq, bulletTriggerTimeTicks, statusEffectList);

            // Every hit that leaves HP at or below zero recomputes the respawn time from that
            // hit's time, which is play time plus offset.
            if (curHP <= 0)
            {
                // unitSkill
                _deadTime = playTimeTicks + offsetTimeTicks + _cloneSummonTimeTicks;
            }

            return curHP;
        }

        /// <summary>
        /// After the base death handling, it removes the special presentation and queues the linked
        /// card's units as Clone spawns at _deadTime, at the current line, tile and position.
        /// </summary>
        protected override void OnDead()
        {
            base.OnDead();

            // 스페셜공격 삭제
            if (_specialAttackDelegate != null)
            {
                _specialAttackDelegate(false);
            }

            // The clone comes from the card named by minionNo; if there is no such card, nothing
            // respawns.
            TableCardData cardData = TableCard.GetData(_tableUnitData.minionNo);
            if (cardData != null)
            {
                List<SummonUnit> cloneList = new List<SummonUnit>();
                // One SummonUnit for each linked unit, using the minion level and the card's
                // per-unit mana return and stats.
                for (int i = 0; i < cardData.unitLinkList.Count; i++)
                {
                    cloneList.Add(new SummonUnit(GSingleton<StorageBattle>.instance.GetCloneSeqNo(objSeqNo, _userNo, cardData.unitLinkList[i], 0L), cardData.unitLinkList[i], _tableUnitStatData.minionLV, cardData.unitSummonType, cardData.summonCoolTime, cardData.returnManaList[i], cardData.unitLinkStatList[i]));
                }

                int tileNo = _curTileNo;
                // Tile numbers for a unit not on the allied team direction are mirrored through
                // ReverseTileNo.
                if (_teamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection)
                {
                    tileNo = GSingleton<StageManager>.instance.ReverseTileNo(_curLine, _curTileNo);
                }

                string cardSummonSE = string.Empty;
                float summonAnimationTime = 0f;
                // Spell cards use the start effect sound, and every other type uses the start unit
                // sound.
                switch (cardData.unitSummonType)
                {
                    case UnitSummonType.Spell:
                        cardSummonSE = cardData.startEffectSound;
                        break;
                    default:
                        cardSummonSE = cardData.startUnitSound;
                        break;
                }

                // spawn(respawn) unit cloned from base
                MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(
                    _userNo, _unitNo, cardData.no, _deadTime, cloneList, _tableUnitStatData.minionLV,
                    _curLine, 0, cardSummonSE, summonAnimationTime, tileNo, UnitSpawnType.Clone, _curPositionX
                    );
            }
        }
    }
}
