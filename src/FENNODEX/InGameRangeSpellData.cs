/*
 * Drives an area spell on the battlefield: it is summoned, waits out its timers, then strikes
 * every enemy unit within its horizontal range and lane, once or at several timed moments, and
 * removes itself. The base constructor and InitData set up the common fields; this constructor
 * then reads the trigger timings from the spell controller table and works out the strike
 * half-width. UpdateState runs each tick and moves the unit from PreSummoning through Summoning to
 * Attack, and each move goes through ChangeState. In Attack, UpdateAttack counts down the trigger
 * ticks and calls PullTheAttackTrigger, which finds targets with IsAttackableTargetCheck and
 * applies damage and status effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
	public class InGameRangeSpellData : InGameSummonDataBase
	{
		/// <summary>
		/// Countdown to the single strike, in 100-nanosecond ticks; UpdateAttackCoolTime lowers it
		/// by each delta passed in.
		/// </summary>
		protected long _attackTriggerTimeTicks;

		/// <summary>
		/// Set once UpdateAttack has built the per-hit tick list, so the list is built only on the
		/// first Attack tick; UpdateSummoning clears it.
		/// </summary>
		protected bool _isInvoking;

		public long attackTriggerTimeTicks
		{
			get
			{
				return this._attackTriggerTimeTicks;
			}
			set
			{
				this._attackTriggerTimeTicks = value;
			}
		}

		public InGameRangeSpellData()
		{
		}

		public InGameRangeSpellData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// If the controller table has no entry for this unit, both timings keep their default
			// values.
			SpellControllerData spellControllerData = GSingleton<StorageUnit>.instance.GetSpellControllerData(this._tableUnitData.no);
			if (spellControllerData != null)
			{
				// Seconds become ticks at 10,000,000 per second; for example, 0.5 s gives
				// 5,000,000 ticks.
				this._attackTriggerTimeTicks = (long)(spellControllerData.attackTriggerTime * 1E+07f);
				this._multiAttackTriggerTimeList = spellControllerData.attackMultiTriggerTimeList;
			}
			// The table range in tiles becomes a half-width in position units: a strikeRange of 2
			// with a tileSize of 100 gives (2+1)*0.5*100 = 150, so targets within ±150 of the
			// spell's x qualify.
			this._strikeRange = (int)((this.tableUnitData.strikeRange + 1f) * 0.5f * (float)tileSize);
			this._multiTriggerTickList = new List<long>();
			this._isInvoking = false;
			// A spell linked to a unit on the field takes that unit's statusDamage, which
			// GetAttackDamage then uses in place of the table attack; otherwise it stays at -1.
			if (data.linkUnitSeqNo > 0UL && this._fieldUnitList.ContainsKey(data.linkUnitSeqNo))
			{
				this._statusDamage = this._fieldUnitList[data.linkUnitSeqNo].statusDamage;
			}
		}

		/// <summary>
		/// Returns a bare instance so that Clone can copy the fields without repeating any table
		/// lookups.
		/// </summary>
		protected override object CloneData()
		{
			InGameRangeSpellData inGameRangeSpellData = new InGameRangeSpellData();
			return inGameRangeSpellData;
		}

		public override InGameSummonDataBase Clone()
		{
			// The base copy comes from CloneData, so it is always an InGameRangeSpellData; this
			// method adds the fields the subclass owns. Copying _isInvoking stops a clone taken
			// mid-attack from rebuilding its already copied tick list.
			InGameSummonDataBase inGameSummonDataBase = base.Clone();
			InGameRangeSpellData inGameRangeSpellData = inGameSummonDataBase as InGameRangeSpellData;
			inGameRangeSpellData._attackTriggerTimeTicks = this._attackTriggerTimeTicks;
			inGameRangeSpellData._isInvoking = this._isInvoking;
			return inGameSummonDataBase;
		}

		protected override void SetStateFunctionList()
		{
			// Dictionary.Add throws on a key it already holds, so this must run only once per
			// instance; ChangeState calls these handlers when a state is entered.
			this._stateFunctionList.Add(UnitState.PreSummoning, new Action(this.OnPreSummoning));
			this._stateFunctionList.Add(UnitState.Summoning, new Action(this.OnSummoning));
			this._stateFunctionList.Add(UnitState.Attack, new Action(this.OnAttack));
			this._stateFunctionList.Add(UnitState.Remove, new Action(this.OnRemove));
		}

		protected virtual void OnPreSummoning()
		{
			if (this._preSummoningDelegate != null)
			{
				this._preSummoningDelegate.Invoke();
			}
		}

		protected virtual void OnSummoning()
		{
			if (this._summoningDelegate != null)
			{
				this._summoningDelegate.Invoke();
			}
		}

		protected virtual void OnAttack()
		{
			if (this._attackDelegate != null)
			{
				this._attackDelegate.Invoke();
			}
		}

		protected virtual void OnRemove()
		{
			if (this._removeDelegate != null)
			{
				this._removeDelegate.Invoke();
			}
		}

		/// <summary>
		/// A spell does not lock onto one target; PullTheAttackTrigger scans the whole field
		/// instead.
		/// </summary>
		protected override ulong SearchingAttackPossibleTargetSeq()
		{
			return 0UL;
		}

		protected bool IsAttackableTargetCheck(InGameRangeSpellData attacker, InGameObjDataBase target, float strikeRange)
		{
			if (attacker == null || target == null)
			{
				return false;
			}
			if (attacker.teamDirection == target.teamDirection)
			{
				return false;
			}
			// States numbered 10 or above are excluded, as are units that are still PreSummoning.
			if ((int)target.state >= 10 || target.state == UnitState.PreSummoning)
			{
				return false;
			}
			if (target.GetAfterHP() <= 0f)
			{
				return false;
			}
			if (attacker.tableUnitData.attackPossibleFlyingType != FlyingType.NONE && this._tableUnitData.attackPossibleFlyingType != target.tableUnitData.flyingType)
			{
				return false;
			}
			bool flag = false;
			// A None entry is skipped; the target passes if any entry is All or equals its summon
			// type, and an empty list rejects every target.
			for (int i = 0; i < attacker.tableUnitData.attackPossibleSummonTypeList.Count; i++)
			{
				if (attacker.tableUnitData.attackPossibleSummonTypeList[i] != UnitSummonType.None)
				{
					if (attacker.tableUnitData.attackPossibleSummonTypeList[i] == UnitSummonType.All || attacker.tableUnitData.attackPossibleSummonTypeList[i] == target.summonType)
					{
						flag = true;
					}
				}
			}
			if (!flag)
			{
				return false;
			}
			// The bounds are inclusive: with x = 1000 and a range of 150, targets from 850 to 1150
			// pass.
			int curPositionX = target.curPositionX;
			int num = attacker.curPositionX - this._strikeRange;
			int num2 = attacker.curPositionX + this._strikeRange;
			if (num <= curPositionX && curPositionX <= num2)
			{
				if (target.summonType == UnitSummonType.Building)
				{
					// A building passes when the attacker's line minus its line is 0 or 1; any
					// other unit must be on the same line.
					int num3 = (int)(attacker.curLine - target.curLine);
					if (-1 < num3 && num3 < 2)
					{
						return true;
					}
				}
				else if (attacker.curLine == target.curLine)
				{
					return true;
				}
			}
			return false;
		}

		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			// Targets are first collected into _targetList, and damage is applied in a second
			// pass; other spells are never collected.
			IDictionaryEnumerator enumerator = this._fieldUnitList.GetEnumerator();
			this._targetList.Clear();
			while (enumerator.MoveNext())
			{
				InGameSummonDataBase inGameSummonDataBase = (InGameSummonDataBase)enumerator.Value;
				if (inGameSummonDataBase.summonType != UnitSummonType.Spell)
				{
					InGameObjDataBase inGameObjDataBase = enumerator.Value as InGameObjDataBase;
					if (this.IsAttackableTargetCheck(this, inGameObjDataBase, (float)this._strikeRange))
					{
						this._targetList.Add(inGameObjDataBase.objSeqNo);
					}
				}
			}
			for (int i = 0; i < this._targetList.Count; i++)
			{
				InGameSummonDataBase unit = this.GetUnit(this._targetList[i]);
				if (unit.summonType != UnitSummonType.Spell)
				{
					InGameObjDataBase inGameObjDataBase2 = unit as InGameObjDataBase;
					List<StatusEffectPack> list = new List<StatusEffectPack>();
					if (this._statusEffectDataList != null)
					{
						for (int j = 0; j < this._statusEffectDataList.statusEffectStatList.Count; j++)
						{
							UnitStatusEffectType type = this._statusEffectDataList.statusEffectTypeList[j];
							bool flag = base.IsStatusEffectPossible(inGameObjDataBase2, type);
							if (flag)
							{
								// The effect strength grows with card level: a stat of 3 at level
								// 4 gives 3 + 3 = 6.
								int num = this._statusEffectDataList.statusEffectStatList[j] + (this._cardLevel - 1);
								StatusEffectPack item = new StatusEffectPack(this._userNo, type, num, this._curPositionX);
								list.Add(item);
							}
						}
					}
					// The damage is split evenly across the trigger times, so the hits together
					// add up to the full attack.
					float attackDamage = base.GetAttackDamage(inGameObjDataBase2.summonType, false);
					if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
					{
						Debug.LogWarning(Util.StringFormat(new string[]
						{
							"=== Attacker : ",
							this._tableUnitData.no.ToString(),
							" / AttackDmg : ",
							attackDamage.ToString(),
							" ==="
						}));
					}
					// offsetTimeTicks is the zero or negative countdown value at the moment of
					// firing, passed on unchanged.
					inGameObjDataBase2.UpdateHp(playTimeTicks, offsetTimeTicks, attackDamage, this._userNo, this._objSeqNo, 0L, list);
				}
			}
		}

		/// <summary>
		/// Only the first three states do any work; in Remove and any other state the current state
		/// is returned without change.
		/// </summary>
		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
		{
			switch (this._curState)
			{
			case UnitState.PreSummoning:
				this.UpdatePreSummoning(deltaTimeTicks, playTimeTicks);
				break;
			case UnitState.Summoning:
				this.UpdateSummoning(deltaTimeTicks, playTimeTicks);
				break;
			case UnitState.Attack:
				this.UpdateAttack(deltaTimeTicks, playTimeTicks);
				break;
			}
			return this._curState;
		}

		protected override void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// Waits until play time reaches the spawn time, then enters Summoning.
			long num = this._spawnTimeTicks - playTimeTicks;
			if (num > 0L)
			{
				return;
			}
			base.ChangeState(UnitState.Summoning);
		}

		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// Waits for the creation time. Once it is reached, num is zero or negative and is
			// passed to UpdateAttackCoolTime, which subtracts it: an overshoot of 300,000 ticks
			// gives num = -300,000 and raises the countdown by 300,000.
			long num = this._creationTimeTicks - playTimeTicks;
			if (num > 0L)
			{
				return;
			}
			if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				int num2 = this.curPositionX;
				if (GSingleton<StorageBattle>.instance.alliesTeamDirection == TeamDirection.TEAM_LEFT)
				{
					num2 = GSingleton<StageManager>.instance.ConvertToEnemyPosition(this.curLine, num2);
				}
				string text = Util.StringFormat(new string[]
				{
					"PlayTime : ",
					playTimeTicks.ToString(),
					"\tSpellSeq : ",
					this._objSeqNo.ToString(),
					"\t, Spawn PosX : ",
					num2.ToString()
				});
				Debug.LogSave(text);
			}
			this._isInvoking = false;
			this.UpdateAttackCoolTime(num);
			base.ChangeState(UnitState.Attack);
		}

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
		}

		/// <summary>
		/// Each trigger time is counted from the start of Attack, not from the previous hit. With
		/// times [0.2, 0.5], the list becomes [2,000,000, 5,000,000] ticks; both entries drop each
		/// tick, the first fires at 0.2 s and is removed, and the second fires at 0.5 s, which
		/// empties the list and leads to Remove.
		/// </summary>
		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			if (!this._isInvoking)
			{
				this._multiTriggerTickList.Clear();
				for (int i = 0; i < this._multiAttackTriggerTimeList.Count; i++)
				{
					this._multiTriggerTickList.Add((long)(this._multiAttackTriggerTimeList[i] * 1E+07f));
				}
				this._isInvoking = true;
			}
			for (int j = 0; j < this._multiTriggerTickList.Count; j++)
			{
				this._multiTriggerTickList[j] -= deltaTimeTicks;
			}
			// The single countdown is always lowered, but while trigger entries remain, the first
			// entry decides when to fire.
			long num2 = this.UpdateAttackCoolTime(deltaTimeTicks);
			if (this._multiTriggerTickList.Count > 0)
			{
				num2 = this._multiTriggerTickList[0];
			}
			if (num2 <= 0L)
			{
				if (this._multiTriggerTickList.Count > 0)
				{
					this._multiTriggerTickList.RemoveAt(0);
				}
				// With no trigger entries at all, the single countdown fires one strike and the
				// spell then moves to Remove.
				this.PullTheAttackTrigger(playTimeTicks, num2);
				if (this._multiTriggerTickList.Count <= 0)
				{
					base.ChangeState(UnitState.Remove);
				}
			}
		}

		protected override void UpdateSpecialIdle(long deltaTimeTicks, long playTimeTicks)
		{
		}

		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{
		}

		protected override void UpdateSpecialMove(long deltaTimeTicks, long playTimeTicks)
		{
		}

		/// <summary>
		/// Lowers the stored countdown by the delta and returns the new remaining ticks, which may
		/// be negative.
		/// </summary>
		protected override long UpdateAttackCoolTime(long deltaTimeTicks)
		{
			long num = this._attackTriggerTimeTicks - deltaTimeTicks;
			this._attackTriggerTimeTicks = num;
			return num;
		}
	}
}
