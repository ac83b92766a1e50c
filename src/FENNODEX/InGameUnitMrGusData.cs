/*
 * Drives a unit that counts its normal attack animations. After a table-set number of them it
 * performs a special attack that damages its target and every non-spell unit within range of that
 * target. CheckSpecialMotion counts down once per animation, and at zero it refills the counter
 * and raises _isSpecialState. UpdateMove and UpdateAttack read that flag and enter SpecialAttack
 * at a safe point. UpdateSpecialAttack plays the special, PullTheSpecialAttackTrigger applies the
 * area damage, and the unit returns to Attack or Move. Summoning and some status effects clear the
 * flag and refill the counter, so an interrupted special is lost rather than deferred.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class InGameUnitMrGusData : InGameUnitData
	{
		/// <summary>
		/// Normal attack animations left before the special is armed; refilled from table property
		/// 0.
		/// </summary>
		private int _specialAttackPossibleCount;
		/// <summary>
		/// Radius around the special target: property 1 is halved and truncated before multiplying
		/// by tileSize, so "3" with tileSize 100 gives 1 * 100 = 100, not 150.
		/// </summary>
		private int _specialAttackRange;
		/// <summary>
		/// Multiplier applied to GetAttackDamage for every unit hit by the special (table property
		/// 2).
		/// </summary>
		private float _specialAttackDamage;

		public InGameUnitMrGusData() : base()
		{
		}

		public InGameUnitMrGusData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			_specialAttackRange = (int)(System.Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * 0.5f) * tileSize;
			_specialAttackDamage = System.Convert.ToSingle(_tableUnitData.propertyValueList[2], System.Globalization.CultureInfo.InvariantCulture);
		}

		protected override object CloneData()
		{
			InGameUnitMrGusData clone = new InGameUnitMrGusData();
			return clone as object;
		}

		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase clone = base.Clone();
			InGameUnitMrGusData gameUnitData = clone as InGameUnitMrGusData;

			gameUnitData._specialAttackPossibleCount = _specialAttackPossibleCount;
			gameUnitData._specialAttackRange = _specialAttackRange;
			gameUnitData._specialAttackDamage = _specialAttackDamage;

			return clone;
		}

		void CheckSpecialMotion()
		{
			// Called once per attack animation; reaching zero refills the counter at once and arms
			// the special, which starts at the next decision point instead of cutting into the
			// current attack.
			_specialAttackPossibleCount--;
			if (_specialAttackPossibleCount <= 0)
			{
				ResetSpecialAttackPossibleCount();
				_isSpecialState = true;
			}
		}

		void ResetSpecialAttackPossibleCount()
        {
			// A value of 3 arms the special on the third normal attack animation.
			_specialAttackPossibleCount = System.Convert.ToInt32(_tableUnitData.propertyValueList[0]);
		}

		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            long timeOff = _creationTimeTicks - playTimeTicks;
            if (timeOff > 0)
                return;

            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
                string strlog = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", timeOff.ToString());
                Debug.LogSave(strlog);
            }

			// A fresh summon starts with the special disarmed; the counter is refilled just before
			// the state change.
			_isSpecialState = false;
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

			ResetSpecialAttackPossibleCount();
            ChangeState(state);
        }

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			bool attackCheck = false;
			// Units with zero table attack speed never look for targets and only walk.
			if (_tableUnitData.attackSpeed > 0f)
			{
				// A trackable target that is not yet attackable leaves attackCheck false, so the
				// unit keeps walking toward it. An untrackable one is dropped, and the new search
				// waits until the next frame.
				if (trackingTargetUnit != null)
				{
					//추적 공격 상대가 있다면
					if (IsTrackingPossible() == true)
					{
						if (IsTrackingTargetAttackPossible() == true)
						{
							//추적 상대가 공격 가능 하다면
							_attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
							attackCheck = true;
						}
					}
					else
					{
						//추적 상대가 공격 불가능하다면
						_trackingTargetUnitSeq = 0;
					}
				}
				else
				{
					//공격 타겟을 찾는다.
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (attackFirstTargetUnit != null)
					{
						_trackingTargetUnitSeq = 0;
						attackCheck = true;
					}
				}
			}
			
			if (attackCheck == true)
			{
				// An armed special takes priority over a normal attack once a target is found.
				if (_isSpecialState == true)
				{
					_specialFirstTargetUnitSeq = _attackFirstTargetUnitSeq;
					// The frame length is passed as a negative offset, the same sign convention as
					// the overshoot given to the reset calls.
					ResetSpecialAttackData(-deltaTimeTicks);
					ChangeState(UnitState.SpecialAttack);
				}
				else
				{
					ResetAttackData(-deltaTimeTicks);
					ChangeState(UnitState.Attack);
				}
			}
			else
			{
				if (_tableUnitData.moveSpeed > 0f)
				{
					UpdateObjPosition((int)(_speed * (deltaTimeTicks / MDEF.NumFloatTicks)));
					
					// Consume is only checked after a move step, so a unit with zero move speed
					// never reaches it from here.
					if (CheckConsumeState(_teamDirection, _curLine, _curPositionX) == true)
					{
						ChangeState(UnitState.Consume);
					}
				}
			}
		}
		
		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			//공격로직
			long attackAnimationCoolTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);
			// Runs once per animation: face the target (ties face right for allies, left
			// otherwise), set trigger times, notify the delegate, and build the trigger list from
			// the multi-hit times or the single trigger time.
			if (_isAttackAnimationInvoking == false)
			{
				if (attackFirstTargetUnit != null)
				{
					if (attackFirstTargetUnit.curPositionX > _curPositionX)
						_curDirection = UnitDirection.right;
					else if (attackFirstTargetUnit.curPositionX == _curPositionX)
					{
						if (this.isAlly == true)
							_curDirection = UnitDirection.right;
						else
							_curDirection = UnitDirection.left;
					}
					else
						_curDirection = UnitDirection.left;
				}

				SetAttackBulletTriggerTime(attackFirstTargetUnit);

				if (_attackDelegate != null)
					_attackDelegate();

				_isAttackAnimationInvoking = true;

				_multiTriggerTickList.Clear();
				if (_multiAttackTriggerTimeList.Count > 0)
				{
					for (int i = 0; i < _multiAttackTriggerTimeList.Count; i++)
					{
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * MDEF.NumFloatTicks));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_attackTriggerTimeTicks);
				}
			}

			// Every pending trigger countdown drops each frame, but at most the first fires per
			// frame, passing its overshoot as the offset.
			for (int i = 0; i < _multiTriggerTickList.Count; i++)
			{
				_multiTriggerTickList[i] = _multiTriggerTickList[i] - deltaTimeTicks;
			}

			long triggerTimeTicks = attackAnimationCoolTimeTicks;
			if (_multiTriggerTickList.Count > 0)
			{
				triggerTimeTicks = _multiTriggerTickList[0];
				if (triggerTimeTicks <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);

					PullTheAttackTrigger(playTimeTicks, triggerTimeTicks);
					// Only the first trigger of an animation counts toward the special, so a
					// multi-hit attack counts once.
					if (_isAttackTriggerInvoking == false)
					{
						CheckSpecialMotion();
					}
					_isAttackTriggerInvoking = true;
				}
			}

			bool change = true;
			// 공격 타겟 체크
			if (ChangeAttackTarget(attackFirstTargetUnit) == true)
			{
				// Retargeting is only allowed before the first hit or once the cooldown has passed
				// the animation finish point, so an attack in progress keeps its target.
				if ((_isAttackTriggerInvoking == false) || (attackAnimationCoolTimeTicks <= _attackAnimationFinishTimeTicks))
				{
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (attackFirstTargetUnit != null)
						change = false;
				}
			}
			else
			{
				change = false;
			}

			//공격 타겟 사정거리 체크
			if (attackFirstTargetUnit != null)
			{
				bool check = true;
				// Far-range attackers skip the reach check until the animation finish point, so a
				// target leaving reach does not cancel the attack before then.
				if (_attackRangeType == AttackRangeType.Far && attackAnimationCoolTimeTicks > _attackAnimationFinishTimeTicks)
				{
					check = false;
				}
				if (check == true)
				{
					int dgap = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
					if (_attackMinReach > dgap || dgap > _attackMaxReach)
					{
						// The out-of-reach target becomes the tracking target so UpdateMove can
						// follow it.
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						change = true;
					}
				}
			}
			
			if (change == true)
			{
				if ((_isAttackTriggerInvoking == false) || (attackAnimationCoolTimeTicks <= _attackAnimationFinishTimeTicks))
				{
					//공격 타겟이 없다면
					//공격가능한 유닛이 없다.
					_attackFirstTargetUnitSeq = 0;
					ChangeState(UnitState.Move);
				}
            }

			// The special starts only while the current target is kept and the animation has
			// passed its finish point; after a switch to Move, change is true and this is skipped.
			if (_isSpecialState == true && change == false && attackAnimationCoolTimeTicks <= _attackAnimationFinishTimeTicks)
			{
				_specialFirstTargetUnitSeq = _attackFirstTargetUnitSeq;
				ResetSpecialAttackData(-deltaTimeTicks);
				ChangeState(UnitState.SpecialAttack);
			}

			// The cooldown overshoot is carried into the next attack cycle.
			if (attackAnimationCoolTimeTicks <= 0)
			{
				ResetAttackData(attackAnimationCoolTimeTicks);
			}
		}

		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{
			//노트) 스킬 공격
			
			//공격로직
			long attackAnimationCoolTimeTicks = UpdateSpecialAttackCoolTime(deltaTimeTicks);
			// Same one-time setup as the normal attack, using the special trigger times and
			// calling the delegate with true.
			if (_isSpecialAttackAnimationInvoking == false)
			{
				//공격시에는 타겟강제고정
				if (specialFirstTargetUnit != null)
				{
					if (specialFirstTargetUnit.curPositionX > _curPositionX)
						_curDirection = UnitDirection.right;
					else if (specialFirstTargetUnit.curPositionX == _curPositionX) 
					{
						if (this.isAlly == true)
							_curDirection = UnitDirection.right;
						else
							_curDirection = UnitDirection.left;
					}
					else
						_curDirection = UnitDirection.left;
				}

				SetSpecialAttackBulletTriggerTime(specialFirstTargetUnit);

				if (_specialAttackDelegate != null)
					_specialAttackDelegate(true);

				_isSpecialAttackAnimationInvoking = true;

				_multiTriggerTickList.Clear();
				if (_multiSpecialAttackTriggerTimeList.Count > 0)
				{
					for (int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; i++)
					{
						_multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * MDEF.NumFloatTicks));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_specialAttackTriggerTimeTicks);
				}
			}

			for (int i = 0; i < _multiTriggerTickList.Count; i++)
			{
				_multiTriggerTickList[i] = _multiTriggerTickList[i] - deltaTimeTicks;
			}

			long triggerTimeTicks = attackAnimationCoolTimeTicks;
			if (_multiTriggerTickList.Count > 0)
			{
				triggerTimeTicks = _multiTriggerTickList[0];
				if (triggerTimeTicks <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);

					PullTheSpecialAttackTrigger(playTimeTicks, triggerTimeTicks);
					// Unlike the normal attack, no counting happens here; the counter was already
					// refilled when the special was armed.
					_isSpecialAttackTriggerInvoking = true;
				}
			}

			if (specialFirstTargetUnit != null)
			{
				// Specials of non-Far attackers drop the target once it leaves reach; Far
				// attackers keep it.
				if (_attackRangeType != AttackRangeType.Far)
				{
					int dgap = Mathf.Abs(specialFirstTargetUnit.curPositionX - _curPositionX);
					if (_attackMinReach > dgap || dgap > _attackMaxReach)
					{
						_specialFirstTargetUnitSeq = 0;
					}
				}
			}
			
			bool change = true;
			// 공격 타겟 체크
			if (ChangeAttackTarget(specialFirstTargetUnit) == true)
			{
				// A lost target can only be replaced before the special's first hit; after that
				// the special plays out.
				if (_isSpecialAttackTriggerInvoking == false)
				{
					_specialFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (specialFirstTargetUnit != null)
						change = false;
				}
			}
			else
			{
				change = false;
			}

			bool stateChange = false;
			if (change == true && _isSpecialAttackTriggerInvoking == false)
			{
				stateChange = true;
			}
			
			// The special ends when its cooldown expires or when its target is lost before any
			// hit. The unit then disarms and chooses Attack or Move from a fresh search.
			if (attackAnimationCoolTimeTicks <= 0)
			{
				stateChange = true;
			}

			if (stateChange == true)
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
		/// Without a special target nothing is hit, though UpdateSpecialAttack still marks the
		/// trigger as fired.
		/// </summary>
		protected override void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
        {
			//노트) 스킬 공격 대미지 처리

			if (specialFirstTargetUnit == null)
				return;

			_targetList.Clear();

			// The primary target is added before the area scan, which skips it
			// (IsRangeAttackableTargetCheck), so it is in the list once.
			_targetList.Add(_specialFirstTargetUnitSeq);

			System.Collections.IDictionaryEnumerator paEnumerator = (System.Collections.IDictionaryEnumerator)( _fieldUnitList.GetEnumerator() );
			
			while( paEnumerator.MoveNext() )
            {
				InGameSummonDataBase curUnit = (InGameSummonDataBase)paEnumerator.Value;
				// Spell summons are skipped both in the area scan and in the damage loop below.
				if( curUnit.summonType == UnitSummonType.Spell )
				{
					continue;
				}

				InGameObjDataBase cur = paEnumerator.Value as InGameObjDataBase;
				if (IsRangeAttackableTargetCheck(this, specialFirstTargetUnit, cur, _specialAttackRange) == true)
				{
					_targetList.Add(cur.objSeqNo);
				}
			}

			InGameSummonDataBase srcData = null;
			for (int i = 0; i < _targetList.Count; i++)
			{
				srcData = GetUnit(_targetList[i]);

				if( srcData.summonType == UnitSummonType.Spell )
				{
					continue;
				}

				InGameObjDataBase target = srcData as InGameObjDataBase;
				// For example, a base damage of 200 with a multiplier of 1.5 deals 300 to each
				// listed unit.
				float damage = GetAttackDamage(target.summonType, true) * _specialAttackDamage;

				if (StorageBattle.instance.playMode == PlayMode.SINGLE)
				{
					Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / AttackDmg : ", damage.ToString(), " ==="));
				}

				target.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks);
				// A normal attack target killed by the special is cleared so the next attack
				// searches again.
				if (target.GetAfterHP() <= 0)
				{
					if (_targetList[i] == _attackFirstTargetUnitSeq)
					{
						_attackFirstTargetUnitSeq = 0;
					}
				}
			}
		}

		protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType)
		{
			bool stateChange = false;
			switch (statusEffectType)
			{
				case UnitStatusEffectType.Stun:
					{
						// Stun and knockback interrupt only while the unit is in a special state;
						// stun also clears the normal attack target in any state.
						if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
							stateChange = true;
						
						_attackFirstTargetUnitSeq = 0;
					}
					break;
				case UnitStatusEffectType.Knockback:
					{
						if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
							stateChange = true;
						
					}
					break;
				case UnitStatusEffectType.Fear:
				// Fear and charm always interrupt, whatever the current state.
				case UnitStatusEffectType.Charmed:
					{
						stateChange = true;
					}
					break;
			}

			if (stateChange == true)
			{
				// An interruption disarms the special and refills the counter, so the pending
				// special is lost and counting starts over.
				_isSpecialState = false;
				ResetSpecialAttackPossibleCount();
				ChangeState(UnitState.Move);
			}
		}
	}
}
