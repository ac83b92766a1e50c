/*
 * Drives a unit that, besides moving and attacking, repeatedly queues a clone spawn of its minion
 * card at an offset from itself. The constructor reads a position offset (table property 1) and a
 * spawn delay (property 2); the cooldown length (property 0) is read on each reset. When summoning
 * ends, UpdateSummoning spawns the first clone and starts the cooldown. While the unit is in Move
 * or Attack, UpdateSpecialAttack counts the cooldown down and spawns again whenever it runs out.
 * The overshoot past zero goes into both the next cooldown and the spawn time, so spawn spacing
 * does not depend on frame size.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class InGameUnitMarcelinData : InGameUnitData
	{
		/// <summary>
		/// Countdown in ticks to the next clone spawn; it can go below zero, and that overshoot is
		/// carried into the reset.
		/// </summary>
		private long _specialSummonCoolTimeTicks = 0;
		/// <summary>
		/// Horizontal offset from the unit's X at which clones appear: table property 1 times 1000,
		/// truncated, so "0.5" gives 500.
		/// </summary>
		private int _summonPosAddValue = 0;
		/// <summary>
		/// Extra delay in ticks added to the spawn time of every queued clone (table property 2
		/// scaled by MDEF.NumFloatTicks).
		/// </summary>
		private long _cloneSummonTimeTicks = 0;

		public InGameUnitMarcelinData() : base()
		{
		}

		public InGameUnitMarcelinData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// Parsed with the invariant culture so a decimal point in the table text reads the
			// same under any device locale.
			_summonPosAddValue = (int)(System.Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * 1000f);
			_cloneSummonTimeTicks = (long)(System.Convert.ToSingle(_tableUnitData.propertyValueList[2], System.Globalization.CultureInfo.InvariantCulture) * MDEF.NumFloatTicks);
		}

		protected override object CloneData()
		{
			InGameUnitMarcelinData clone = new InGameUnitMarcelinData();
			return clone as object;
		}

		public override InGameSummonDataBase Clone()
		{
			// The field copies below depend on base.Clone returning an instance of this class;
			// CloneData only creates a bare one, so these three values are copied here.
			InGameSummonDataBase clone = base.Clone();
			InGameUnitMarcelinData gameUnitData = clone as InGameUnitMarcelinData;

			gameUnitData._specialSummonCoolTimeTicks = _specialSummonCoolTimeTicks;
			gameUnitData._summonPosAddValue = _summonPosAddValue;
			gameUnitData._cloneSummonTimeTicks = _cloneSummonTimeTicks;

			return clone;
		}

		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
        {
            // For states ordered before Dead, the HP check comes first, so a unit at zero HP
            // switches to Dead and returns without processing effects or damage this frame.
            if (_curState < UnitState.Dead)
            {
                float curHP = this.curHP;
                if (curHP <= 0f)
                {
                    _curHP = 0;
                    ChangeState(UnitState.Dead);
                    return _curState;
                }
            }

            UpdateWatingStatusEffectList(playTimeTicks);
            UpdateDamagePack(deltaTimeTicks, playTimeTicks);
            FrameMove(deltaTimeTicks, playTimeTicks);
            UpdateStatusEffectCoolTimeList(playTimeTicks);
            UpdateStatusEffect(playTimeTicks);
            
            // A zero speed rate freezes all state logic while the effect and damage updates above
            // still run; the clone cooldown only advances in Move and Attack.
            if (_speedRate > 0f)
            {
                switch (_curState)
                {
                    case UnitState.PreSummoning: { UpdatePreSummoning(deltaTimeTicks, playTimeTicks); } break;
                    case UnitState.Summoning: { UpdateSummoning(deltaTimeTicks, playTimeTicks); } break;
                    case UnitState.Move:
                        {
                            UpdateMove(deltaTimeTicks, playTimeTicks);
                            UpdateSpecialAttack(deltaTimeTicks, playTimeTicks);
                        }
                        break;
                    case UnitState.Attack:
                        {
                            UpdateAttack(deltaTimeTicks, playTimeTicks);
                            UpdateSpecialAttack(deltaTimeTicks, playTimeTicks);
                        }
                        break;
                }
            }

            return _curState;
        }

		private long UpdateSpecialSummonCoolTime(long deltaTimeTicks)
        {
			long currentTime = this._specialSummonCoolTimeTicks;
			// Scaled by attack speed: with a 100-tick frame and _attackSpeedRate 1.5 the countdown
			// drops by 150.
			long newTime = (long)(currentTime - deltaTimeTicks * this._attackSpeedRate);
			this._specialSummonCoolTimeTicks = newTime;
			return newTime;
		}

		private void ResetSpecialSummonCoolTime(long deltaTimeTicks)
        {
			// deltaTimeTicks is the non-positive overshoot, so a base cooldown of 3000 ticks reset
			// at -20 becomes 2980 and spawns keep their spacing.
			this._specialSummonCoolTimeTicks = (long)((System.Convert.ToSingle(_tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * MDEF.NumFloatTicks) + deltaTimeTicks);
		}

		void OnSpecitalState(long playTimeTicks, long offsetTimeTicks)
		{
			// offsetTimeTicks is zero or negative, which backdates the spawn to the tick the
			// countdown or summon finished before the fixed clone delay is added.
			long cloneTime = playTimeTicks + offsetTimeTicks + _cloneSummonTimeTicks;
			int addPos = _curPositionX;
			int tileNo = _curTileNo;
			// A team not facing the allies' direction subtracts the offset and mirrors the tile
			// number through ReverseTileNo; the allied side adds the offset and keeps its tile.
			if (_teamDirection != StorageBattle.instance.alliesTeamDirection)
            {
				addPos -= _summonPosAddValue;
				tileNo = StageManager.instance.ReverseTileNo(_curLine, _curTileNo);
			}
			else
            {
				addPos = _curPositionX + _summonPosAddValue;
            }

			TableCardData cardData = TableCard.GetData(_tableUnitData.minionNo);

			// Without card data for the minion number nothing is queued, yet both callers still
			// reset the cooldown.
			if (cardData != null)
			{
				List<SummonUnit> list = new List<SummonUnit>();
				// Index i reads unitLinkList, returnManaList and unitLinkStatList in step, so the
				// latter two need at least as many entries as the first.
				for (int i=0; i<cardData.unitLinkList.Count; i++)
				{
					list.Add(new SummonUnit(StorageBattle.instance.GetCloneSeqNo(objSeqNo, _userNo, cardData.unitLinkList[i], playTimeTicks), cardData.unitLinkList[i], _tableUnitStatData.minionLV, cardData.unitSummonType, cardData.summonCoolTime, cardData.returnManaList[i], cardData.unitLinkStatList[i]));
				}
				string soundPath = string.Empty;
				float soundVolume = 0;
				// Spell cards use their effect sound, all others their unit sound; volume is
				// passed as 0.
				switch (cardData.unitSummonType)
				{
					case UnitSummonType.Spell:
					{
						soundPath = cardData.startEffectSound;
					}
					break;
					default:
					{
						soundPath = cardData.startUnitSound;
					}
					break;
				}
				
				// The clone is queued through the battle manager rather than created here, tagged
				// UnitSpawnType.Clone and carrying the X offset.
				BattleController.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, cardData.no, cloneTime,
				                                                          list, _tableUnitStatData.minionLV, _curLine, 0ul, soundPath,
																  soundVolume, tileNo, UnitSpawnType.Clone, addPos);
			}
			
		}

		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // A positive timeOff means the creation time is still ahead; once reached, timeOff is
            // the non-positive lateness used to correct the steps below.
            long timeOff = _creationTimeTicks - playTimeTicks;
            if (timeOff > 0)
                return;
			
            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
                string strlog = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", timeOff.ToString());
                Debug.LogSave(strlog);
            }

			// The first clone spawns as soon as summoning ends, and the cooldown starts from that
			// moment.
			OnSpecitalState(playTimeTicks, timeOff);
			ResetSpecialSummonCoolTime(timeOff);

			UnitState state = UnitState.Move;

            _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
            if (attackFirstTargetUnit != null)
                state = UnitState.Attack;

            switch (state)
            {
                case UnitState.Move:
                    {
                        // Catch-up movement: speed times the lateness (-timeOff) divided by
                        // MDEF.NumFloatTicks.
                        UpdateObjPosition((int)(_speed * (-timeOff / MDEF.NumFloatTicks)));

                        if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                        {
                            string strlog = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
                            Debug.LogSave(strlog);
                        }
                    }
                    break;
                case UnitState.Attack:
                    {
                        ResetAttackData(timeOff);

                        if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                        {
                            string strlog = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnitSeq.ToString());
                            Debug.LogSave(strlog);
                        }
                    }
                    break;
            }

            ChangeState(state);
        }

		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// While charmed, feared or knocked back the countdown does not advance, so these
			// effects push back the next clone.
			if (HasStatusEffectByEffectType(UnitStatusEffectType.Charmed) || HasStatusEffectByEffectType(UnitStatusEffectType.Fear) || HasStatusEffectByEffectType(UnitStatusEffectType.Knockback))
				return;
			
			long newTime = UpdateSpecialSummonCoolTime(deltaTimeTicks);
			if (newTime <= 0)
			{
				// Reset and spawn use the same overshoot, keeping the spawn time and the next
				// cooldown aligned.
				ResetSpecialSummonCoolTime(newTime);
				OnSpecitalState(playTimeTicks, newTime);
			}
		}


	}
}
