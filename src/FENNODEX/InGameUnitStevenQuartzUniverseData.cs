/*
 * Runs a unit that alternates normal attacks with a periodic area special attack. A countdown
 * loaded from the first table property is decremented on the first trigger of each normal attack;
 * at zero _isSpecialState is set, and UpdateMove or UpdateAttack then switch to SpecialAttack on
 * the same target. UpdateSpecialAttack plays the special motion, PullTheSpecialAttackTrigger
 * damages the main target plus units within _specialAttackRange of it and applies status effects,
 * and the unit then returns to Attack or Move. Stun, Knockback, Fear and Charmed can cancel an
 * armed or running special through SetStatusAfterUnitStateChangeAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class InGameUnitStevenQuartzUniverseData : InGameUnitData
	{
		/// <summary>
		/// Normal attacks still needed before the special is armed; reloaded from
		/// propertyValueList[0].
		/// </summary>
		private int _specialAttackPossibleCount = 0;
		/// <summary>
		/// Splash range handed to IsRangeAttackableTargetCheck, computed in the constructor.
		/// </summary>
		private int _specialAttackRange = 0;
		/// <summary>
		/// Multiplier applied to GetAttackDamage for each special hit.
		/// </summary>
		private float _specialAttackDamage = 0;
		/// <summary>
		/// Status effects the special applies; when null, no effects are added.
		/// </summary>
		private QUADABEX.TableUnitStatusEffectAddData _specialAttackStatusEffectDataList;

		public InGameUnitStevenQuartzUniverseData()
		{
		}

		public InGameUnitStevenQuartzUniverseData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// Half the table value times tileSize, truncated: 3 with tileSize 100 gives 150.
			// Indices 1 and 2 are parsed with the invariant culture, so a value such as 1.5 reads
			// the same on any locale.
			_specialAttackRange = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * 0.5f * tileSize);

			_specialAttackDamage = Convert.ToSingle(_tableUnitData.propertyValueList[2], System.Globalization.CultureInfo.InvariantCulture);

			// Index 3 is the key looked up in TableUnitStatusEffectAdd.
			_specialAttackStatusEffectDataList = QUADABEX.TableUnitStatusEffectAdd.GetData(Convert.ToInt32(_tableUnitData.propertyValueList[3]));
		}

		protected override object CloneData()
		{
			InGameUnitStevenQuartzUniverseData data = new InGameUnitStevenQuartzUniverseData();
			return data;
		}

		/// <summary>
		/// Copies the special-attack fields onto base.Clone's result, which must be this type: the
		/// as-cast otherwise yields null and the first assignment throws.
		/// </summary>
		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase data = base.Clone();

			(data as InGameUnitStevenQuartzUniverseData)._specialAttackPossibleCount = _specialAttackPossibleCount;
			(data as InGameUnitStevenQuartzUniverseData)._specialAttackRange = _specialAttackRange;
			(data as InGameUnitStevenQuartzUniverseData)._specialAttackDamage = _specialAttackDamage;
			(data as InGameUnitStevenQuartzUniverseData)._specialAttackStatusEffectDataList = _specialAttackStatusEffectDataList;

			return data;
		}

		/// <summary>
		/// Called once per normal attack. With propertyValueList[0] = 3 the count goes 3, 2, 1, 0,
		/// and at zero it reloads to 3 and arms the special, so every third attack is followed by a
		/// special.
		/// </summary>
		private void CheckSpecialMotion()
		{
			--_specialAttackPossibleCount;
			if (_specialAttackPossibleCount <= 0)
			{
				ResetSpecialAttackPossibleCount();

				_isSpecialState = true;
			}
		}

		private void ResetSpecialAttackPossibleCount()
		{
			_specialAttackPossibleCount = Convert.ToInt32(_tableUnitData.propertyValueList[0]);
		}

		/// <summary>
		/// Waits until playTimeTicks reaches _creationTimeTicks; diffTime is then zero or negative,
		/// the lateness. A move covers the missed time, for example 500,000 ticks late at speed 200
		/// moves 10, and an attack takes diffTime as its offset.
		/// </summary>
		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			long diffTime = _creationTimeTicks - playTimeTicks;
			if (diffTime > 0)
			{
				return;
			}

			if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				string log = Util.StringFormat(new string[] { "PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", diffTime.ToString() });
				QUADABEX.Debug.LogSave(log);
			}

			// The special is cleared here and the count reloaded below, so the first special
			// follows a full set of normal attacks.
			_isSpecialState = false;

			UnitState state = UnitState.Move;
			_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

			if (attackFirstTargetUnit != null)
			{
				state = UnitState.Attack;
			}

			switch (state)
			{
				case UnitState.Move:
					UpdateObjPosition((int)(_speed * (-diffTime / 10000000f)));

					if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string log = Util.StringFormat(new string[] { "PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove" });
						QUADABEX.Debug.LogSave(log);
					}
					break;

				case UnitState.Attack:
					ResetAttackData(diffTime);

					if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string log = Util.StringFormat(new string[] { "PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnitSeq.ToString() });
						QUADABEX.Debug.LogSave(log);
					}
					break;
			}

			ResetSpecialAttackPossibleCount();

			ChangeState(state);
		}

		/// <summary>
		/// A tracked target is kept while IsTrackingPossible holds, even if it cannot be attacked
		/// yet, and blocks any new search. When tracking is no longer possible it is dropped, and
		/// the search waits for the next frame.
		/// </summary>
		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			bool isAttack = false;

			if (_tableUnitData.attackSpeed > 0)
			{
				if (trackingTargetUnit != null)
				{
					if (IsTrackingPossible())
					{
						if (IsTrackingTargetAttackPossible())
						{
							_attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
							isAttack = true;
						}
					}
					else
					{
						_trackingTargetUnitSeq = 0;
					}
				}
				else
				{
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (attackFirstTargetUnit != null)
					{
						_trackingTargetUnitSeq = 0;
						isAttack = true;
					}
				}
			}

			if (isAttack)
			{
				// An armed special takes the attack target as its special target and skips the
				// normal attack.
				if (_isSpecialState)
				{
					_specialFirstTargetUnitSeq = _attackFirstTargetUnitSeq;
					ResetSpecialAttackData(-deltaTimeTicks);

					ChangeState(UnitState.SpecialAttack);
				}
				else
				{
					ResetAttackData(-deltaTimeTicks);

					ChangeState(UnitState.Attack);
				}

				return;
			}

			if (_tableUnitData.moveSpeed > 0)
			{
				UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));

				if (CheckConsumeState(_teamDirection, _curLine, _curPositionX))
				{
					ChangeState(UnitState.Consume);
				}
			}
		}

		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			long offsetTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

			if (_isAttackAnimationInvoking == false)
			{
				if (attackFirstTargetUnit != null)
				{
					if (attackFirstTargetUnit.curPositionX > _curPositionX)
					{
						_curDirection = UnitDirection.right;
					}
					else if (attackFirstTargetUnit.curPositionX == _curPositionX)
					{
						if (isAlly == true)
						{
							_curDirection = UnitDirection.right;
						}
						else
						{
							_curDirection = UnitDirection.left;
						}
					}
					else
					{
						_curDirection = UnitDirection.left;
					}
				}

				SetAttackBulletTriggerTime(attackFirstTargetUnit);

				if (_attackDelegate != null)
				{
					_attackDelegate();
				}

				_isAttackAnimationInvoking = true;

				_multiTriggerTickList.Clear();

				if (_multiAttackTriggerTimeList.Count > 0)
				{
					for (int i = 0; i < _multiAttackTriggerTimeList.Count; i++)
					{
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000f));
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

			long curTriggerTick = offsetTimeTicks;

			if (_multiTriggerTickList.Count > 0)
			{
				curTriggerTick = _multiTriggerTickList[0];

				if (curTriggerTick <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);

					PullTheAttackTrigger(playTimeTicks, curTriggerTick);

					// Only a trigger pulled while _isAttackTriggerInvoking is still false counts,
					// so the several hits of one multi-hit attack decrement the countdown once.
					if (_isAttackTriggerInvoking == false)
					{
						CheckSpecialMotion();
					}

					_isAttackTriggerInvoking = true;
				}
			}

			bool isChangeTarget = true;

			if (ChangeAttackTarget(attackFirstTargetUnit))
			{
				if (_isAttackTriggerInvoking == false || offsetTimeTicks <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (attackFirstTargetUnit != null)
					{
						isChangeTarget = false;
					}
				}
			}
			else
			{
				// Without a target change the current target is kept and no new search runs,
				// unlike the re-search above.
				isChangeTarget = false;
			}

			if (attackFirstTargetUnit != null)
			{
				bool isAttackRangeCheck = true;
				if (_attackRangeType == AttackRangeType.Far && offsetTimeTicks > _attackAnimationFinishTimeTicks)
				{
					isAttackRangeCheck = false;
				}

				if (isAttackRangeCheck == true)
				{
					int attackRange = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
					if (_attackMinReach > attackRange || attackRange > _attackMaxReach)
					{
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						isChangeTarget = true;
					}
				}
			}

			if (isChangeTarget)
			{
				if (_isAttackTriggerInvoking == false || offsetTimeTicks <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = 0;
					ChangeState(UnitState.Move);
				}
			}

			if (_isSpecialState != false)
			{
				// The special starts only after the normal attack reaches its animation finish
				// point with the target still held; otherwise _isSpecialState stays set for a
				// later frame.
				if (isChangeTarget == false && offsetTimeTicks <= _attackAnimationFinishTimeTicks)
				{
					_specialFirstTargetUnitSeq = _attackFirstTargetUnitSeq;
					ResetSpecialAttackData(-deltaTimeTicks);

					ChangeState(UnitState.SpecialAttack);
				}
			}

			// An exhausted cooldown passes its overshoot to ResetAttackData even if the state was
			// changed above.
			if (offsetTimeTicks <= 0)
			{
				ResetAttackData(offsetTimeTicks);
			}
		}

		/// <summary>
		/// The first frame faces the target, starts the motion with _specialAttackDelegate(true)
		/// and builds the trigger ticks. Later frames count them down and fire
		/// PullTheSpecialAttackTrigger at most once per frame.
		/// </summary>
		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{
			long offsetTimeTicks = UpdateSpecialAttackCoolTime(deltaTimeTicks);

			if (_isSpecialAttackAnimationInvoking == false)
			{
				if (specialFirstTargetUnit != null)
				{
					if (specialFirstTargetUnit.curPositionX > _curPositionX)
					{
						_curDirection = UnitDirection.right;
					}
					else if (specialFirstTargetUnit.curPositionX == _curPositionX)
					{
						if (isAlly == true)
						{
							_curDirection = UnitDirection.right;
						}
						else
						{
							_curDirection = UnitDirection.left;
						}
					}
					else
					{
						_curDirection = UnitDirection.left;
					}
				}

				SetSpecialAttackBulletTriggerTime(specialFirstTargetUnit);

				if (_specialAttackDelegate != null)
				{
					_specialAttackDelegate(true);
				}

				_isSpecialAttackAnimationInvoking = true;

				_multiTriggerTickList.Clear();

				if (_multiSpecialAttackTriggerTimeList.Count > 0)
				{
					for (int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; i++)
					{
						_multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * 10000000f));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_specialAttackTriggerTimeTicks);
				}
			}

			for (int i = 0; i < _multiTriggerTickList.Count; i++)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}

			long curTriggerTick = offsetTimeTicks;

			if (_multiTriggerTickList.Count > 0)
			{
				curTriggerTick = _multiTriggerTickList[0];

				if (curTriggerTick <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);

					PullTheSpecialAttackTrigger(playTimeTicks, curTriggerTick);
					_isSpecialAttackTriggerInvoking = true;
				}
			}

			bool isChangeTarget = true;
			if (specialFirstTargetUnit != null)
			{
				// Non-Far units drop a special target that leaves reach; Far units keep it
				// regardless.
				if (_attackRangeType != AttackRangeType.Far)
				{
					int attackRange = Mathf.Abs(specialFirstTargetUnit.curPositionX - _curPositionX);
					if (_attackMinReach > attackRange || attackRange > _attackMaxReach)
					{
						_specialFirstTargetUnitSeq = 0;
					}
				}
			}

			if (ChangeAttackTarget(specialFirstTargetUnit))
			{
				// A replacement is searched only before the first special hit; after that the
				// motion continues without a target until its cooldown ends.
				if (_isSpecialAttackTriggerInvoking == false)
				{
					_specialFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

					if (specialFirstTargetUnit != null)
					{
						isChangeTarget = false;
					}
				}
			}
			else
			{
				isChangeTarget = false;
			}

			bool isFinishSpecialMotion = false;
			if (isChangeTarget)
			{
				if (_isSpecialAttackTriggerInvoking == false)
				{
					isFinishSpecialMotion = true;
				}
			}

			if (offsetTimeTicks <= 0)
			{
				isFinishSpecialMotion = true;
			}

			// Finishing clears the special and re-searches, going straight to Attack when a target
			// is in reach and to Move otherwise.
			if (isFinishSpecialMotion)
			{
				_isSpecialState = false;
				_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

				if (attackFirstTargetUnit != null)
				{
					ResetAttackData(-deltaTimeTicks);

					ChangeState(UnitState.Attack);
				}
				else
				{
					ChangeState(UnitState.Move);
				}
			}
		}

		/// <summary>
		/// Hits the main target and every non-spell unit that IsRangeAttackableTargetCheck places
		/// within _specialAttackRange of it. Does nothing when the special target is gone.
		/// </summary>
		protected override void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			if (specialFirstTargetUnit == null)
			{
				return;
			}

			_targetList.Clear();

			// The main target is added first; the range scan skips it so it is hit only once.
			_targetList.Add(_specialFirstTargetUnitSeq);

			IDictionaryEnumerator e = _fieldUnitList.GetEnumerator();

			while (e.MoveNext())
			{
				InGameSummonDataBase data = e.Value as InGameSummonDataBase;

				if (data.summonType == QUADABEX.UnitSummonType.Spell)
				{
					continue;
				}

				InGameObjDataBase targetDataBase = e.Value as InGameObjDataBase;
				if (IsRangeAttackableTargetCheck(this, specialFirstTargetUnit, targetDataBase, _specialAttackRange))
				{
					_targetList.Add(targetDataBase.objSeqNo);
				}
			}

			InGameSummonDataBase summonDataBase = null;

			for (int i = 0; i < _targetList.Count; i++)
			{
				summonDataBase = GetUnit(_targetList[i]);

				if (summonDataBase.summonType == QUADABEX.UnitSummonType.Spell)
				{
					continue;
				}

				InGameObjDataBase targetDataBase = summonDataBase as InGameObjDataBase;

				List<StatusEffectPack> list = new List<StatusEffectPack>();

				if (_specialAttackStatusEffectDataList != null)
				{
					QUADABEX.UnitStatusEffectType setType = QUADABEX.UnitStatusEffectType.NONE;
					StatusEffectPack pack = null;
					int value = 0;
					for (int j = 0; j < _specialAttackStatusEffectDataList.statusEffectStatList.Count; j++)
					{
						setType = _specialAttackStatusEffectDataList.statusEffectTypeList[j];
						bool isPossible = IsStatusEffectPossible(targetDataBase, setType);
						if (isPossible)
						{
							// Each effect whose type the target accepts grows by 1 per card level
							// above 1: a base of 10 at level 4 gives 13. Types and values are read
							// at the same index j.
							value = _specialAttackStatusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1) * 1;
							pack = new StatusEffectPack(_userNo, setType, value, _curPositionX);
							list.Add(pack);
						}
					}
				}

				// Damage is the base attack damage times the special multiplier, for example 40 ×
				// 2.5 = 100.
				float damage = GetAttackDamage(targetDataBase.summonType, true) * _specialAttackDamage;

				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / AttackDmg : " + damage + " ===");
				}

				targetDataBase.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, list);

				// A kill of the unit held as the normal attack target clears that target, so later
				// state code does not keep a dead unit.
				if (targetDataBase.GetAfterHP() <= 0 && _targetList[i] == _attackFirstTargetUnitSeq)
				{
					_attackFirstTargetUnitSeq = 0;
				}
			}
		}
		/// <summary>
		/// Stun and Knockback cancel only a special already in a special state; Fear and Charmed
		/// also disarm a special that is only armed. Cancelling reloads the countdown and forces
		/// Move. Stun also drops the attack target in any state, and other effect types change
		/// nothing.
		/// </summary>
		protected override void SetStatusAfterUnitStateChangeAction(QUADABEX.UnitStatusEffectType statusEffectType)
		{
			bool isSpecialStatReset = false;

			switch (statusEffectType)
			{
				case QUADABEX.UnitStatusEffectType.Stun:
					if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
					{
						isSpecialStatReset = true;
					}

					_attackFirstTargetUnitSeq = 0;

					break;

				case QUADABEX.UnitStatusEffectType.Knockback:
					if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
					{
						isSpecialStatReset = true;
					}
					break;

				case QUADABEX.UnitStatusEffectType.Fear:
				case QUADABEX.UnitStatusEffectType.Charmed:
					isSpecialStatReset = true;
					break;
			}

			if (isSpecialStatReset)
			{
				_isSpecialState = false;
				ResetSpecialAttackPossibleCount();

				ChangeState(UnitState.Move);
			}
		}
	}
}
