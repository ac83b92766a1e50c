/*
 * Drives a melee unit that periodically grabs the nearest enemy on its lane, pulls that enemy
 * beside itself and deals scaled damage. Each tick, UpdateState handles death, status effects and
 * frame movement, then counts down the grab timer through CheckSpecialMotion. When the timer
 * expires, a target search sets _isSpecialState, and the Summoning, Move and Attack handlers read
 * that flag to switch into SpecialAttack. Table property values 0 to 3 supply the cooldown in
 * seconds, the range in tiles, the grab gap and the damage rate. Ending the special attack, or a
 * cancelling status effect, clears the flag and restarts the cooldown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
	public class InGameUnitVambreWarriorMMData : InGameUnitData
	{
		/// <summary>
		/// Ticks left until grab searching starts, at 10,000,000 ticks per second. After it passes
		/// zero it keeps going negative, so a search runs on every tick until a special attack or a
		/// cancelling status effect resets it.
		/// </summary>
		private long _specialMotionPossibleTimeTicks;
		/// <summary>
		/// Maximum horizontal distance to a grab target, in position units. For example, property 1
		/// = "2.5" with tileSize 100 gives 250, truncated toward zero.
		/// </summary>
		private int _specialMotionRange;
		/// <summary>
		/// Distance from this unit's own x at which the grabbed target is placed. Property 2 is
		/// multiplied by 1000, so "2" gives 2000.
		/// </summary>
		private int _grabPosGap;
		/// <summary>
		/// Multiplier applied to the special attack damage before it is dealt to the grabbed
		/// target.
		/// </summary>
		private float _grabDamageRate;

		/// <summary>
		/// Leaves every field at zero. CloneData uses it, and Clone then copies the real values
		/// across.
		/// </summary>
		public InGameUnitVambreWarriorMMData() {}

		public InGameUnitVambreWarriorMMData(
			SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList,
			ulong objSeqNo,
			UnitSpawnData data,
			int summonUnitIdx,
			int tileSize,
			int offsetPosX
		) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// Parsing with InvariantCulture makes a decimal point read the same on any device
			// locale. The table row needs at least four property values, or indexing throws.
			this._specialMotionRange = (int)(System.Convert.ToSingle(this._tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * tileSize);
			this._grabPosGap = System.Convert.ToInt32(this._tableUnitData.propertyValueList[2]) * 1000;
			this._grabDamageRate = System.Convert.ToSingle(this._tableUnitData.propertyValueList[3], System.Globalization.CultureInfo.InvariantCulture);

			// Starts the cooldown at full length. UpdateSummoning later zeroes it, so a freshly
			// summoned unit can grab at once.
			this.ResetSpecialMotionPossibleTime();
		}

		/// <summary>
		/// Clone casts the result of base.Clone to this class, so this override must keep returning
		/// this type.
		/// </summary>
		protected override object CloneData()
		{
			InGameUnitVambreWarriorMMData cloneData = new InGameUnitVambreWarriorMMData();
			return cloneData;
		}

		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase newSummonDataBase = base.Clone();

			InGameUnitVambreWarriorMMData newUnitData = newSummonDataBase as InGameUnitVambreWarriorMMData;
			// Copies the grab parameters and the current cooldown progress so the clone resumes
			// the same timer. Any field added to this class must also be copied here.
			newUnitData._specialMotionPossibleTimeTicks = this._specialMotionPossibleTimeTicks;
			newUnitData._specialMotionRange = this._specialMotionRange;
			newUnitData._grabPosGap = this._grabPosGap;
			newUnitData._grabDamageRate = this._grabDamageRate;

			return newSummonDataBase;
		}

		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
		{
			// 유닛 HP 처리.
			if (this._curState < UnitState.Dead)
			{
				// A live unit at or below zero HP is clamped to 0 and set to Dead. It returns
				// right away, so it gets no effect or action processing this tick.
				if (this.curHP <= 0.0f)
				{
					this._curHP = 0.0f;
					this.ChangeState(UnitState.Dead);
					return this._curState;
				}
			}

			// 상태 효과 처리.
			this.UpdateWatingStatusEffectList(playTimeTicks);

			// Damage packs and status effects are processed before any action, so a stun or death
			// applied this tick is seen by the state handlers below.
			this.UpdateDamagePack(deltaTimeTicks, playTimeTicks);

			this.FrameMove(deltaTimeTicks, playTimeTicks);
			this.UpdateStatusEffectCoolTimeList(playTimeTicks);
			this.UpdateStatusEffect(playTimeTicks);

			// 유닛 Action 처리.
			if (this._speedRate > 0.0f)
			{
				// Runs only while speed rate is positive, so the grab cooldown pauses whenever
				// speed rate is zero. It runs before the switch so the handlers see a freshly set
				// _isSpecialState in the same tick.
				this.CheckSpecialMotion(deltaTimeTicks);

				switch (this._curState)
				{
					case UnitState.PreSummoning:
					{
						this.UpdatePreSummoning(deltaTimeTicks, playTimeTicks);
					} break;
					
					case UnitState.Summoning:
					{
						this.UpdateSummoning(deltaTimeTicks, playTimeTicks);
					} break;

					case UnitState.Move:
					{
						this.UpdateMove(deltaTimeTicks, playTimeTicks);
					} break;

					case UnitState.Attack:
					{
						this.UpdateAttack(deltaTimeTicks, playTimeTicks);
					} break;

					case UnitState.SpecialIdle:
					{
						this.UpdateSpecialIdle(deltaTimeTicks, playTimeTicks);
					} break;

					case UnitState.SpecialAttack:
					{
						this.UpdateSpecialAttack(deltaTimeTicks, playTimeTicks);
					} break;

					case UnitState.SpecialMove:
					{
						this.UpdateSpecialMove(deltaTimeTicks, playTimeTicks);
					} break;
				}
			}

			return this._curState;
		}

		/// <summary>
		/// Returns the objSeqNo of the closest eligible enemy unit within _specialMotionRange, or 0
		/// if there is none. Fear or Charmed on this unit blocks the search entirely.
		/// </summary>
		private ulong SearchingSpecialMotionTarget()
		{
			if (this.HasStatusEffectByEffectType(QUADABEX.UnitStatusEffectType.Fear) ||
				this.HasStatusEffectByEffectType(QUADABEX.UnitStatusEffectType.Charmed))
			{
				return 0;
			}

			int minDist = int.MaxValue;

			// The SortedDictionary enumerates in ascending key order. Because the distance test
			// below is strict, a tie keeps the unit with the lower key.
			IDictionaryEnumerator e = this._fieldUnitList.GetEnumerator();

            InGameObjDataBase nearTargetUnit = null;
            while (e.MoveNext())
            {
				InGameSummonDataBase summonObj = e.Value as InGameSummonDataBase;
				// Only entries of summon type Unit are eligible as grab targets.
				if (summonObj.summonType != QUADABEX.UnitSummonType.Unit)
				{
					continue;
				}

				var checkUnit = e.Value as InGameObjDataBase;
				if (checkUnit == null)
				{
					continue;
				}

				if (checkUnit == this)
				{
					continue;
				}

				// Uses GetAfterHP, so a unit whose pending damage already brings it to zero or
				// below is skipped.
				if (checkUnit.GetAfterHP() <= 0.0f)
				{
					continue;
				}

				if (checkUnit.teamDirection == this._teamDirection)
				{
					continue;
				}

				if (checkUnit.curLine != this._curLine)
				{
					continue;
				}

				if ((checkUnit.state >= UnitState.Dead) ||
					(checkUnit.state == UnitState.PreSummoning))
				{
					continue;
				}

				// A table value of All allows any flying type. Any other value must match the
				// target's flyingType exactly.
				if ((this._tableUnitData.attackPossibleFlyingType != QUADABEX.UnitExistAreaType.All) &&
					(this._tableUnitData.attackPossibleFlyingType != checkUnit.tableUnitData.flyingType))
				{
					continue;
				}

				// The range check is inclusive: a unit exactly _specialMotionRange away still
				// qualifies.
				int curDist = Mathf.Abs(checkUnit.curPositionX - this._curPositionX);
				if (this._specialMotionRange < curDist)
				{
					continue;
				}

				if (minDist > curDist)
				{
					minDist = curDist;
					nearTargetUnit = checkUnit;
				}
			}

			if (nearTargetUnit == null)
			{
				return 0;
			}
			else
			{
				return nearTargetUnit.objSeqNo;
			}
		}

		/// <summary>
		/// Decrements the cooldown and, once it reaches zero, searches again on every call. The
		/// target seq is overwritten each time, even while already special. This method only ever
		/// sets _isSpecialState; clearing it happens elsewhere.
		/// </summary>
		private void CheckSpecialMotion(long deltaTimeTicks)
		{
			this._specialMotionPossibleTimeTicks -= deltaTimeTicks;
			if (this._specialMotionPossibleTimeTicks <= 0)
			{
				this._specialFirstTargetUnitSeq = this.SearchingSpecialMotionTarget();
				if (this.specialFirstTargetUnit != null)
				{
					this._isSpecialState = true;
				}
			}
		}

		private void ResetSpecialMotionPossibleTime()
		{
			// Converts seconds to ticks. For example, "3" gives 30,000,000 ticks.
			this._specialMotionPossibleTimeTicks = (long)(System.Convert.ToSingle(this._tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * 10000000.0f);
		}

		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// A positive value means the creation time has not yet been reached. Once it is zero
			// or less, its negation is how far this tick overshot the creation time.
			long offsetTimeTicks = (this._creationTimeTicks - playTimeTicks);
			if (offsetTimeTicks > 0)
			{
				return;
			}

			if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				string debugLog = Util.StringFormat(
					"PlayTime : ", playTimeTicks.ToString(), "\t",
					"UnitSeq : ", this._objSeqNo.ToString(), "\t",
					"UpdateSummoning Off Set : ", offsetTimeTicks.ToString()
				);
				QUADABEX.Debug.LogSave(debugLog);
			}

			this._isSpecialState = false;
			// Zeroing the timer makes CheckSpecialMotion search immediately, so a grab target
			// found at spawn takes priority over a normal attack.
			this._specialMotionPossibleTimeTicks = 0;
			this.CheckSpecialMotion(deltaTimeTicks);

			UnitState changeState = UnitState.Move;

			this._attackFirstTargetUnitSeq = this.SearchingAttackPossibleTargetSeq();
			if (this.attackFirstTargetUnit != null)
			{
				changeState = UnitState.Attack;
			}

			// A grab target overrides both Move and Attack as the starting state.
			if (this._isSpecialState && this.specialFirstTargetUnit != null)
			{
				changeState = UnitState.SpecialAttack;
			}

			switch (changeState)
			{
				case UnitState.Move:
				{
					// Turns the overshoot into distance already walked. For example, speed 200
					// with a 5,000,000-tick overshoot (0.5 s) moves the unit 100.
					offsetTimeTicks = (int)(this._speed * ((float)-offsetTimeTicks / 10000000.0f));
					this.UpdateObjPosition((int)offsetTimeTicks);

					if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string debugLog = Util.StringFormat(
							"PlayTime : ", playTimeTicks.ToString(), "\t",
							"UnitSeq : ", this._objSeqNo.ToString(), "\t",
							"Move"
						);
						QUADABEX.Debug.LogSave(debugLog);
					}
				} break;

				case UnitState.Attack:
				{
					// Passes the non-positive overshoot so the attack starts from the creation
					// moment rather than from this tick.
					this.ResetAttackData(offsetTimeTicks);

					if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string debugLog = Util.StringFormat(
							"PlayTime : ", playTimeTicks.ToString(), "\t",
							"UnitSeq : ", this._objSeqNo.ToString(), "\t",
							"Attack Target : ", this._attackFirstTargetUnitSeq.ToString()
						);
						QUADABEX.Debug.LogSave(debugLog);
					}
				} break;

				case UnitState.SpecialAttack:
				{
					this.ResetSpecialAttackData(offsetTimeTicks);

					if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string debugLog = Util.StringFormat(
							"PlayTime : ", playTimeTicks.ToString(), "\t",
							"UnitSeq : ", this._objSeqNo.ToString(), "\t",
							"SpecialAttack Target : ", this._specialFirstTargetUnitSeq.ToString()
						);
						QUADABEX.Debug.LogSave(debugLog);
					}
				} break;
			}

			this.ChangeState(changeState);
		}

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			// A pending grab interrupts walking immediately. It passes -deltaTimeTicks as the
			// offset, so the timing counts the current tick.
			if (this._isSpecialState &&
				this.specialFirstTargetUnit != null)
			{
				this.ResetSpecialAttackData(-deltaTimeTicks);
				this.ChangeState(UnitState.SpecialAttack);
				return;
			}

			base.UpdateMove(deltaTimeTicks, playTimeTicks);
		}

		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// 공격 쿨타임 갱신.
			long attackAnimationLeftTimeTicks = this.UpdateAttackCoolTime(deltaTimeTicks);

			// 공격 애니메이션 출력 !
			if (this._isAttackAnimationInvoking == false)
			{
				// 방향 설정.
				if (this.attackFirstTargetUnit != null)
				{
					// When the positions are equal, an ally faces right and an enemy faces left.
					if (this.attackFirstTargetUnit.curPositionX > this._curPositionX)
					{
						this._curDirection = UnitDirection.right;
					}
					else if (this.attackFirstTargetUnit.curPositionX == this._curPositionX)
					{
						if (this.isAlly)
						{
							this._curDirection = UnitDirection.right;
						}
						else
						{
							this._curDirection = UnitDirection.left;
						}
					}
					else
					{
						this._curDirection = UnitDirection.left;
					}
				}

				// Everything in this block runs only once per attack animation, because the flag
				// is set at the end of the block.
				this.SetAttackBulletTriggerTime(this.attackFirstTargetUnit);

				if (this._attackDelegate != null)
				{
					this._attackDelegate();
				}

				// 공격 애니메이션에서 공격 타이밍 설정.
				this._isAttackAnimationInvoking = true;

				this._multiTriggerTickList.Clear();

				if (this._multiAttackTriggerTimeList.Count > 0)
				{
					// 멀티 타입.
					for (int i = 0; i < this._multiAttackTriggerTimeList.Count; i++)
					{
						// Converts trigger times from seconds to ticks.
						this._multiTriggerTickList.Add((long)(this._multiAttackTriggerTimeList[i] * 10000000.0f));
					}
				}
				else
				{
					// 싱글 타입.
					this._multiTriggerTickList.Add(this._attackTriggerTimeTicks);
				}
			}

			// 공격 타이밍 갱신.
			for (int i = 0; i < this._multiTriggerTickList.Count; i++)
			{
				this._multiTriggerTickList[i] -= deltaTimeTicks;
			}

			long triggerTimeTicks = attackAnimationLeftTimeTicks;		// 최상단 공격 타이머.

			if (this._multiTriggerTickList.Count > 0)
			{
				// At most one trigger fires per tick. If two trigger times expire in the same
				// tick, the second fires on the next tick.
				triggerTimeTicks = this._multiTriggerTickList[0];
				if (triggerTimeTicks <= 0)
				{
					this._multiTriggerTickList.RemoveAt(0);

					// 공격! 공격! 공격!
					this.PullTheAttackTrigger(playTimeTicks, triggerTimeTicks);
					this._isAttackTriggerInvoking = true;
				}
			}

			// Starts out true and becomes false only when the target is kept or a new one is
			// found. While a trigger is active and the animation is still before its finish time,
			// no retarget happens.
			bool isFindNewTarget = true;

			// 칩 토끼 같은 경우는 공격 쿨타임동안 목표 변경.
			if (this.ChangeAttackTarget(this.attackFirstTargetUnit) == true)
			{
				// 트리거가 발동중이면 새로운 타겟을 갱신하면 안됨.
				if ((this._isAttackTriggerInvoking == false) ||
					(attackAnimationLeftTimeTicks <= this._attackAnimationFinishTimeTicks))
				{
					// 공격 대상 유닛 물색.
					this._attackFirstTargetUnitSeq = this.SearchingAttackPossibleTargetSeq();

					// 공격 가능 유닛이 길목에 있는지 확인.
					if (this.attackFirstTargetUnit != null)
					{
						isFindNewTarget = false;
					}
				}
			}
			else
			{
				isFindNewTarget = false;
			}

			// 원거리 공격 유닛인 경우.
			// 우선은 미사일 형태지만 원거리 공격이면서 레이저 타입이면
			// 중간에 다른 곳에서 공격을 안 당할 수도 있으니 예외 처리가 필요.
			// (범위 안에 다시 들어올 수도 있음)
			if (this.attackFirstTargetUnit != null)
			{
				bool isCheckDist = true;

                // A far-range unit skips the reach check until the animation passes its finish
                // time, so a shot already under way is not abandoned.
                if ((this._attackRangeType == AttackRangeType.Far) &&
                    (attackAnimationLeftTimeTicks > this._attackAnimationFinishTimeTicks))
                {
                    isCheckDist = false;
                }

				if (isCheckDist)
				{
					int distToTarget = Mathf.Abs(this.attackFirstTargetUnit.curPositionX - this._curPositionX);
					// A target outside the [_attackMinReach, _attackMaxReach] range is kept as the
					// tracking target, and the unit returns to Move.
					if ((this._attackMinReach > distToTarget) ||
						(distToTarget > this._attackMaxReach))
					{
						this._trackingTargetUnitSeq = this._attackFirstTargetUnitSeq;
						isFindNewTarget = true;
					}
				}
			}

			if (isFindNewTarget == true)
			{
				if ((this._isAttackTriggerInvoking == false) ||
					(attackAnimationLeftTimeTicks <= this._attackAnimationFinishTimeTicks))
				{
					// 새로운 대상을 못 찾은 경우에는 다시 이동.
					this._attackFirstTargetUnitSeq = 0;
					this.ChangeState(UnitState.Move);
				}
			}

			// A pending grab waits until the current attack animation reaches its finish time.
			// This check runs after the Move change, so when both apply, SpecialAttack is the
			// later state change.
			if (this._isSpecialState &&
				this.specialFirstTargetUnit != null &&
				attackAnimationLeftTimeTicks <= this._attackAnimationFinishTimeTicks)
			{
				this.ResetSpecialAttackData(-deltaTimeTicks);
				this.ChangeState(UnitState.SpecialAttack);
			}

			// 공격 애니메이션 종료 체크.
			if (attackAnimationLeftTimeTicks <= 0)
			{
				// Once the animation ends, the next attack cycle begins, carrying the overshoot
				// forward.
				this.ResetAttackData(attackAnimationLeftTimeTicks);
			}
		}

		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// 공격 쿨타임 갱신.
			long attackAnimationLeftTimeTicks = this.UpdateSpecialAttackCoolTime(deltaTimeTicks);

			// 스페셜 공격 애니메이션 출력 !
			if (this._isSpecialAttackAnimationInvoking == false)
			{
				// 방향 설정.
				if (this.specialFirstTargetUnit != null)
				{
					if (this.specialFirstTargetUnit.curPositionX > this._curPositionX)
					{
						this._curDirection = UnitDirection.right;
					}
					else if (this.specialFirstTargetUnit.curPositionX == this._curPositionX)
					{
						if (this.isAlly)
						{
							this._curDirection = UnitDirection.right;
						}
						else
						{
							this._curDirection = UnitDirection.left;
						}
					}
					else
					{
						this._curDirection = UnitDirection.left;
					}
				}

				this.SetSpecialAttackBulletTriggerTime(this.specialFirstTargetUnit);

				if (this._specialAttackDelegate != null)
				{
					this._specialAttackDelegate(true);
				}

				// 공격 애니메이션에서 공격 타이밍 설정.
				this._isSpecialAttackAnimationInvoking = true;

				this._multiTriggerTickList.Clear();

				// Mirrors the attack setup but uses the special trigger times.
				// _multiTriggerTickList is shared with UpdateAttack and is cleared here before
				// reuse.
				if (this._multiSpecialAttackTriggerTimeList.Count > 0)
				{
					// 멀티 타입.
					for (int i = 0; i < this._multiSpecialAttackTriggerTimeList.Count; i++)
					{
						this._multiTriggerTickList.Add((long)(this._multiSpecialAttackTriggerTimeList[i] * 10000000.0f));
					}
				}
				else
				{
					// 싱글 타입.
					this._multiTriggerTickList.Add(this._specialAttackTriggerTimeTicks);
				}
			}

			// 공격 타이밍 갱신.
			for (int i = 0; i < this._multiTriggerTickList.Count; i++)
			{
				this._multiTriggerTickList[i] -= deltaTimeTicks;
			}

			long triggerTimeTicks = attackAnimationLeftTimeTicks;		// 최상단 공격 타이머.

			if (this._multiTriggerTickList.Count > 0)
			{
				triggerTimeTicks = this._multiTriggerTickList[0];
				if (triggerTimeTicks <= 0)
				{
					this._multiTriggerTickList.RemoveAt(0);

					// 공격! 공격! 공격!
					this.PullTheSpecialAttackTrigger(playTimeTicks, triggerTimeTicks);
					this._isSpecialAttackTriggerInvoking = true;
				}
			}

			bool stopSpecialAttack = true;

			// 만약 스테이지효과 몹이 죽은 상태라면 오류 방지.
			if (this.ChangeAttackTarget(this.specialFirstTargetUnit) == true)
			{
				// 공격 대상 유닛 물색.
				this._specialFirstTargetUnitSeq = this.SearchingSpecialMotionTarget();

				// 스페셜 액션 유지중 계속 있는지 확인.
				if (this.specialFirstTargetUnit != null)
				{
					stopSpecialAttack = false;
				}
			}
			else
			{
				stopSpecialAttack = false;
			}

			bool isStateChange = false;

			if (stopSpecialAttack == true)
			{
				// Stopping early is allowed only before the grab has fired. After it fires, the
				// state holds until the animation runs out.
				if (this._isSpecialAttackTriggerInvoking == false)
				{
					isStateChange = true;
				}
			}

			// 끝 타이밍에는 강제로 변경.
			if (attackAnimationLeftTimeTicks <= 0)
			{
				isStateChange = true;
			}

			// 스페셜 액션 후에 다른 상태로 변경.
			if (isStateChange == true)
			{
				this._isSpecialState = false;
				// The cooldown restarts only when the special attack ends, so the next grab is
				// measured from that moment.
				this.ResetSpecialMotionPossibleTime();

				this._specialFirstTargetUnitSeq = 0;

				// After the grab, the unit picks a normal attack target if one is in reach.
				// Otherwise it walks.
				this._attackFirstTargetUnitSeq = this.SearchingAttackPossibleTargetSeq();
				if (this.attackFirstTargetUnit != null)
				{
					this.ResetAttackData(-deltaTimeTicks);
					this.ChangeState(UnitState.Attack);
				}
				else
				{
					this._attackFirstTargetUnitSeq = 0;
					this.ChangeState(UnitState.Move);
				}
			}
		}

		protected override void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			if (this.specialFirstTargetUnit == null)
			{
				return;
			}

			int grabPositionX = 0;
			// Compares resource positions to decide the side. A target to the right is placed at
			// own x + gap; otherwise, including equal positions, at own x - gap. For example, x
			// 1000 with gap 2000 gives 3000 or -1000.
			if (this.curResourcePositionX - this.specialFirstTargetUnit.curResourcePositionX < 0)
			{
				grabPositionX = this._curPositionX + this._grabPosGap;
			}
			else
			{
				grabPositionX = this._curPositionX - this._grabPosGap;
			}

			// The special attack damage is scaled by the table rate. For example, 100 × 1.5 gives
			// 150.
			float damageValue = this.GetAttackDamage(this.specialFirstTargetUnit.summonType, true) * this._grabDamageRate;

			if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
			{
				QUADABEX.Debug.LogWarning("=== Attacker : " + _tableUnitData.no
					+ " / SpAttackDmg : " + damageValue + " ===");
			}

			// The target is moved before the damage is applied, so the hit lands at its new
			// position.
			this.specialFirstTargetUnit.SetPositionX(grabPositionX);
			this.specialFirstTargetUnit.UpdateHp(playTimeTicks, offsetTimeTicks, damageValue, this._userNo, this._objSeqNo, this._specialAttackDamageTriggerTimeTicks, null);

			// A target killed by the grab clears both target seqs, so later checks this tick see
			// no target.
			if (this.specialFirstTargetUnit.GetAfterHP() <= 0.0f)
			{
				this._specialFirstTargetUnitSeq = 0;
				this._attackFirstTargetUnitSeq = 0;
			}
		}

		// 유닛의 State 변경후 상태 효과 처리.
		protected override void SetStatusAfterUnitStateChangeAction(QUADABEX.UnitStatusEffectType statusEffectType)
		{
			// Stun and Knockback cancel only the special states, and Stun also drops the attack
			// target. Fear and Charmed always clear the grab flag, restart the cooldown and force
			// the unit into Move, even mid-attack.
			bool isStateChange = false;

			switch (statusEffectType)
			{
				case QUADABEX.UnitStatusEffectType.Stun:
				{
					if ((this._curState == UnitState.SpecialIdle)	||
						(this._curState == UnitState.SpecialMove)	||
						(this._curState == UnitState.SpecialAttack))
					{
						isStateChange = true;
					}

					this._attackFirstTargetUnitSeq = 0;

				} break;
				case QUADABEX.UnitStatusEffectType.Knockback:
				{
					if ((this._curState == UnitState.SpecialIdle)	||
						(this._curState == UnitState.SpecialMove)	||
						(this._curState == UnitState.SpecialAttack))
					{
						isStateChange = true;
					}
				} break;
				case QUADABEX.UnitStatusEffectType.Fear:
				case QUADABEX.UnitStatusEffectType.Charmed:
				{
					isStateChange = true;
				} break;
			}

			if (isStateChange == true)
			{
				this._isSpecialState = false;
				this.ResetSpecialMotionPossibleTime();

				this.ChangeState(UnitState.Move);
			}
		}
	}
}
