/*
 * Drives a unit that, besides its normal attack, periodically finds the nearest ally hero on its
 * own line within a table-set range and gives it a shield worth its attack stat times a table
 * factor. UpdateState runs each frame. It ticks the cooldown through CheckSpecialMotion, which
 * raises _isSpecialState once a target exists, and then dispatches to the update for the current
 * state. UpdateSummoning, UpdateMove and UpdateAttack each switch to SpecialAttack when that flag
 * and target are present. UpdateSpecialAttack fires the shield through PullTheSpecialAttackTrigger
 * and, when it finishes, restarts the cooldown and returns to Attack or Move. Disabling status
 * effects cancel the motion and restart the cooldown.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
	public class InGameUnitGwenTennysonData : InGameUnitData
	{
		// 특수 모션 사용 가능 시간
		private long _specialMotionPossibleTimeTicks;
		// 특수 모션 사용 가능 거리
		private int _specialMotionRange;
		// 특수 모션 타겟에게 부여할 쉴드
		private float _addShieldHP;

		//--------------------------------------------------------------------------------
		// 생성자
		public InGameUnitGwenTennysonData() : base()
		{

		}

		public InGameUnitGwenTennysonData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// Property 1 is a range in tiles, scaled to position units. For example, "1.5" with
			// tileSize 100 gives 150. The invariant culture makes a decimal point parse the same
			// under any locale.
			_specialMotionRange = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * tileSize);
			// The shield amount is fixed at construction as the attack stat times property 2. For
			// example, attack 200 and "0.5" give a shield of 100.
			_addShieldHP = _tableUnitStatData.attack * Convert.ToSingle(_tableUnitData.propertyValueList[2], System.Globalization.CultureInfo.InvariantCulture);
			// Sets the initial countdown. UpdateSummoning later overwrites it with zero, so a
			// target search runs at summon time.
			ResetSpecialMotionPossibleTime();
		}

		/// <summary>
		/// Only creates a blank instance. The fields specific to this class are left unset here and
		/// are copied in Clone.
		/// </summary>
		protected override object CloneData()
		{
			InGameUnitGwenTennysonData newData = new InGameUnitGwenTennysonData();
			return newData;
		}

		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase newData = base.Clone();
			// The cast result is used without a null check, so base.Clone must return an instance
			// of this class. Copying the countdown keeps the copy's special motion on the same
			// schedule as the source.
			InGameUnitGwenTennysonData castingData = newData as InGameUnitGwenTennysonData;
			castingData._specialMotionPossibleTimeTicks = _specialMotionPossibleTimeTicks;
			castingData._specialMotionRange = _specialMotionRange;
			castingData._addShieldHP = _addShieldHP;
			return newData;
		}
		//--------------------------------------------------------------------------------


		// 상태 변경 체크
		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
		{
			// 죽었는지 체크
			if (_curState < UnitState.Dead && curHP <= 0f)
			{
				// On the transition into Dead, HP is clamped to zero and the frame ends here,
				// skipping status effects, damage packs and state updates.
				_curHP = 0f;
				ChangeState(UnitState.Dead);
				return _curState;
			}

			UpdateWatingStatusEffectList(playTimeTicks);
			UpdateDamagePack(deltaTimeTicks, playTimeTicks);
			FrameMove(deltaTimeTicks, playTimeTicks);
		
			UpdateStatusEffectCoolTimeList(playTimeTicks);
			UpdateStatusEffect(playTimeTicks);
		
			// 상태효과 중 멈춤, 기절이 있다면 return
			// 속도가 느려서 이동 못할 정도라면 체크 안한다.
			if (_speedRate > 0.0f)
			{
				// 특정 상황를 체크하여 특수 모션을 취할 것인지 판단
				CheckSpecialMotion(deltaTimeTicks);

				// CheckSpecialMotion sits inside the speed check, so the special-motion countdown
				// is frozen while _speedRate is zero or below. States without a case here get no
				// per-state update.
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

		// 특수 타겟을 탐색한다.
		private ulong SearchingSpecialMotionTarget()
		{
			// 공포, 매혹 상태면 리턴
			if (HasStatusEffectByEffectType(QUADABEX.UnitStatusEffectType.Fear)
					|| HasStatusEffectByEffectType(QUADABEX.UnitStatusEffectType.Charmed))
				return 0;

			// Tracks the smallest distance seen. The strict comparison below keeps the first
			// candidate on a tie, and a SortedDictionary enumerates by ascending sequence number,
			// so the lowest number wins a tie.
			int minX = int.MaxValue;
			InGameObjDataBase targetUnit = null;
			
			// 타겟 탐색
			foreach (DictionaryEntry pair in (IDictionary)_fieldUnitList)
			{
				InGameSummonDataBase summonData = pair.Value as InGameSummonDataBase;

				// 영웅만 찾는다.
				if (summonData.summonType != QUADABEX.UnitSummonType.Unit)
					continue;

				InGameObjDataBase objData = pair.Value as InGameObjDataBase;
				if (objData == null)
					continue;

				// 자신이면 패스
				if (objData == this)
					continue;

				// 같은 팀인지 체크
				if (objData.teamDirection != _teamDirection)
					continue;

				// 같은 라인인지 체크
				if (objData.curLine != _curLine)
					continue;

				// 이미 특수 모션을 실행중이면 패스한다.
				if (objData.state >= UnitState.SpecialIdle || objData.state == UnitState.PreSummoning)
					continue;

				// The filter above relies on UnitState ordering, treating SpecialIdle and every
				// later value as busy. Distance is measured along the lane only: with range 150,
				// an ally 150 away qualifies and one 151 away is skipped.
				int distanceInt = Mathf.Abs(objData.curPositionX - _curPositionX);
				if (_specialMotionRange < distanceInt)
					continue;

				if (minX > distanceInt)
				{
					minX = distanceInt;
					targetUnit = objData;
				}
			}

			// 타겟이 없다면 리턴
			if (targetUnit == null)
				return 0;
			
			// Returns the ally's sequence number. A return of 0 means no target, which callers see
			// as specialFirstTargetUnit being null.
			return targetUnit.objSeqNo;
		}


		// 특수 모션을 체크한다.
		private void CheckSpecialMotion(long deltaTimeTicks)
		{
			// After expiring, the countdown keeps falling below zero until
			// ResetSpecialMotionPossibleTime restores it. While no ally qualifies, a search
			// therefore runs every frame.
			_specialMotionPossibleTimeTicks -= deltaTimeTicks;
			if (_specialMotionPossibleTimeTicks <= 0L)
			{
				// The sequence is overwritten on every expired frame, with 0 when the search
				// fails. This method only ever sets _isSpecialState to true, so callers also test
				// specialFirstTargetUnit.
				_specialFirstTargetUnitSeq = SearchingSpecialMotionTarget();
				if (specialFirstTargetUnit != null)
				{
					_isSpecialState = true;
				}
			}

		}


		// 특수 모션을 사용 제한 시간을 재설정
		private void ResetSpecialMotionPossibleTime()
		{
			// Property 0 holds the cooldown in seconds, converted to ticks with the shared factor.
			// For example, "8" gives eight seconds' worth of ticks.
			_specialMotionPossibleTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * GameUtil.TIME_SECONDS_TO_TICKS_FACTOR);
		}

		//--------------------------------------------------------------------------------
		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// Once play time passes the creation time, diffTimeTick is zero or negative and
			// measures the overshoot. The unit waits while the value is positive. The overshoot is
			// later spent as movement or handed to the attack timers.
			long diffTimeTick = _creationTimeTicks - playTimeTicks;
			if (diffTimeTick > 0L)		return;

			if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(),
				                               "\tUnitSeq : ", _objSeqNo.ToString(),
				                               "\tUpdateSummoning Off Set : ", diffTimeTick.ToString());
				QUADABEX.Debug.LogSave(log);
			}

			// 특수 모션 체크 관련 변수 초기화
			_isSpecialState = false;
			// Zeroing the countdown makes CheckSpecialMotion search immediately, so the special
			// motion is available the moment the unit appears.
			_specialMotionPossibleTimeTicks = 0L;
			CheckSpecialMotion(deltaTimeTicks);

			//! 탐지 거리 내 일반 공격할 대상이 없다.
			//! 탐지 거리 내 특수 스킬에 사용할 대상이 없다.
			//! 이동 한다.
			UnitState state = UnitState.Move;

			// 탐지 거리 내 공격할 대상이 있는지 체크한다.
			_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
			// Each later check overrides the earlier one, so the priority is SpecialAttack, then
			// Attack, then Move.
			if (attackFirstTargetUnit != null)
				state = UnitState.Attack;

			// 탐지 거리 내 특수 스킬에 사용할 대상이 있는지 체크한다.
			if (_isSpecialState && specialFirstTargetUnit != null)
				state = UnitState.SpecialAttack;

			switch (state)
			{
			case UnitState.Move:
				// Moves by the distance covered during the overshoot: speed per second times the
				// overshoot in seconds. For example, speed 300 and an overshoot worth 0.1 s give
				// 30.
				UpdateObjPosition((int)(_speed * ((-diffTimeTick) / (float)GameUtil.TIME_SECONDS_TO_TICKS_FACTOR)));
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(),
					                               "\tUnitSeq : ", _objSeqNo.ToString(),
					                               "\tMove");
					QUADABEX.Debug.LogSave(log);
				}
				break;
			case UnitState.Attack:
				// The negative overshoot is handed over as the timing offset, the same way other
				// callers pass -deltaTimeTicks.
				ResetAttackData(diffTimeTick);
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(),
					                               "\tUnitSeq : ", _objSeqNo.ToString(),
					                               "\tAttack Target : ", _attackFirstTargetUnitSeq.ToString());
					QUADABEX.Debug.LogSave(log);
				}
				break;
			case UnitState.SpecialAttack:
				ResetSpecialAttackData(diffTimeTick);
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(),
					                               "\tUnitSeq : ", _objSeqNo.ToString(),
					                               "\tSpecialAttack Target : ", _specialFirstTargetUnitSeq.ToString());
					QUADABEX.Debug.LogSave(log);
				}
				break;
			}

			ChangeState(state);
		}


		// 이동
		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			// A pending shield takes priority over walking, so the switch happens before any base
			// movement in this frame.
			if (_isSpecialState && specialFirstTargetUnit != null)
			{
				// 틱 타임이랑 공격 타이밍만 갱신시켜 주기 위해
				ResetSpecialAttackData(-deltaTimeTicks);
				ChangeState(UnitState.SpecialAttack);
				return;
			}

			// 이동
			base.UpdateMove(deltaTimeTicks, playTimeTicks);
		}


		// 일반 공격
		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// attackCoolTime reaches 0 when the animation ends. Comparing it with
			// _attackAnimationFinishTimeTicks below decides when a target change or the special
			// switch may interrupt the attack.
			long attackCoolTime = UpdateAttackCoolTime(deltaTimeTicks);

			// [이펙트 이벤트 체킹] 타격 타입의 경우 공격 순간의 타겟 유닛의 멈춰 있는 위치로 이펙트를 생성하고, 투사체 타입의 경우 타격 대상을 고정시킨다.
			if (!_isAttackAnimationInvoking)
			{
				// 유닛 방향 결정
				if (attackFirstTargetUnit != null)
				{
					if (attackFirstTargetUnit.curPositionX > _curPositionX)
						_curDirection = UnitDirection.right;
					else if (attackFirstTargetUnit.curPositionX == _curPositionX)
					{
						if (isAlly == true)
							_curDirection = UnitDirection.right;
						else
							_curDirection = UnitDirection.left;
					}
					else
						_curDirection = UnitDirection.left;
				}

				// 투사체 발사 시간 체크를 위해 계산
				SetAttackBulletTriggerTime(attackFirstTargetUnit);

				// 애니메이션 실행
				if (_attackDelegate != null)
				{
					_attackDelegate();
				}
				_isAttackAnimationInvoking = true;


				// The trigger list is rebuilt once per attack. Each configured multi-hit time in
				// seconds becomes ticks; when none are configured, the single trigger time is
				// used.
				_multiTriggerTickList.Clear();
				if (_multiAttackTriggerTimeList.Count > 0)
				{
					for (int ii=0; ii<_multiAttackTriggerTimeList.Count; ii++)
					{
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[ii] * (float)GameUtil.TIME_SECONDS_TO_TICKS_FACTOR));
					}
				}
				else
					_multiTriggerTickList.Add(_attackTriggerTimeTicks);
			}

			for (int ii=0; ii<_multiTriggerTickList.Count; ii++)
			{
				_multiTriggerTickList[ii] -= deltaTimeTicks;
			}

			long triggerTicks = attackCoolTime;

			// Only the head of the list can fire in a frame, so if two triggers reach zero
			// together, the second fires on the next frame. The negative remainder is passed on as
			// how late the trigger is.
			if (_multiTriggerTickList.Count > 0)
			{
				triggerTicks = _multiTriggerTickList[0];

				if (triggerTicks <= 0L)
				{
					_multiTriggerTickList.RemoveAt(0);

					PullTheAttackTrigger(playTimeTicks, triggerTicks);
					_isAttackTriggerInvoking = true;
				}
			}

			bool isChangeTargetUnit = true;
			// A target change is only honoured before the hit has fired, or once the animation has
			// passed its finish point.
			if (ChangeAttackTarget(attackFirstTargetUnit))
			{
				if (_isAttackTriggerInvoking == false || attackCoolTime <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (attackFirstTargetUnit != null)
						isChangeTargetUnit = false;
				}
			}
			else
			{
				isChangeTargetUnit = false;
			}

			if(attackFirstTargetUnit != null)
			{
				bool enableAttack = true;
				// A Far unit skips the reach check until its animation passes the finish point, so
				// it keeps its target during that time even if the target leaves reach.
				if (_attackRangeType == InGameObjDataBase.AttackRangeType.Far && attackCoolTime > _attackAnimationFinishTimeTicks)
					enableAttack = false;
				
				if(enableAttack)
				{
					int distanceInt = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
					if(_attackMinReach > distanceInt || distanceInt > _attackMaxReach)
					{
						// An out-of-reach target is remembered for tracking before the unit falls
						// back to Move.
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						isChangeTargetUnit = true;
					}
				}
			}

			if (isChangeTargetUnit)
			{
				if (_isAttackTriggerInvoking == false || attackCoolTime <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = 0L;
					ChangeState(UnitState.Move);
				}
			}

			//d. 특수 스킬
			if (_isSpecialState && specialFirstTargetUnit != null && (attackCoolTime <= _attackAnimationFinishTimeTicks))
			{
				// The shield motion waits until the normal attack passes its animation finish
				// point. It can replace the Move change made just above in the same frame.
				ResetSpecialAttackData(-deltaTimeTicks);		// 틱 타임이랑 공격 타이밍만 갱신시켜 주기 위해
				ChangeState(UnitState.SpecialAttack);
			}

			// 애니메이션 종료
			if (attackCoolTime <= 0L)		// => 카메라 쉐이크 같은 경우, RangeAttack일 경우 Bullet이 발사될 때까지 데이터가 유지되야 하기 때문에 '_attackCoolTimeTicks <= 0L' 체크로 변경
			{
				ResetAttackData(attackCoolTime);
			}

		}


		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{
			long attackCoolTime = UpdateSpecialAttackCoolTime(deltaTimeTicks);

			// [이펙트 이벤트 체킹] 타격 타입의 경우 공격 순간의 타겟 유닛의 멈춰 있는 위치로 이펙트를 생성하고, 투사체 타입의 경우 타격 대상을 고정시킨다.
			if (!_isSpecialAttackAnimationInvoking)
			{
				// 유닛 방향 결정
				if (specialFirstTargetUnit != null)
				{
					if (specialFirstTargetUnit.curPositionX > _curPositionX)
						_curDirection = UnitDirection.right;
					else if (specialFirstTargetUnit.curPositionX == _curPositionX)
					{
						if (isAlly == true)
							_curDirection = UnitDirection.right;
						else
							_curDirection = UnitDirection.left;
					}
					else
						_curDirection = UnitDirection.left;
				}

				// 투사체 발사 시간 체크를 위해 계산
				SetSpecialAttackBulletTriggerTime(specialFirstTargetUnit);

				// 애니메이션 실행
				if (_specialAttackDelegate != null)
				{
					_specialAttackDelegate(true);
				}
				_isSpecialAttackAnimationInvoking = true;

				// This is the same tick list the normal attack uses, so any unfired normal-attack
				// triggers are dropped on entering this state.
				_multiTriggerTickList.Clear();
				if (_multiSpecialAttackTriggerTimeList.Count > 0)
				{
					for (int ii=0; ii<_multiSpecialAttackTriggerTimeList.Count; ii++)
					{
						_multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[ii] * (float)GameUtil.TIME_SECONDS_TO_TICKS_FACTOR));
					}
				}
				else
					_multiTriggerTickList.Add(_specialAttackTriggerTimeTicks);
			}

			for (int ii=0; ii<_multiTriggerTickList.Count; ii++)
			{
				_multiTriggerTickList[ii] -= deltaTimeTicks;
			}

			long triggerTicks = attackCoolTime;

			if (_multiTriggerTickList.Count > 0)
			{
				triggerTicks = _multiTriggerTickList[0];

				if (triggerTicks <= 0L)
				{
					_multiTriggerTickList.RemoveAt(0);

					PullTheSpecialAttackTrigger(playTimeTicks, triggerTicks);
					_isSpecialAttackTriggerInvoking = true;
				}
			}

			// 애니메이션 종료
			if (attackCoolTime <= 0L)
			{
				// Ending the motion clears the flag and target and restarts the full cooldown. The
				// unit then goes straight to Attack if an enemy is in reach, otherwise to Move.
				_isSpecialState = false;
				ResetSpecialMotionPossibleTime();
				_specialFirstTargetUnitSeq = 0L;

				_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
				if (attackFirstTargetUnit != null)
				{
					ResetAttackData(-deltaTimeTicks);		// 틱 타임이랑 공격 타이밍만 갱신시켜 주기 위해
					ChangeState(UnitState.Attack);
				}
				else
					ChangeState(UnitState.Move);
			}
		}

		// 특수 공격 트리거 당기기
		protected override void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			// Does nothing if the ally is gone. The shield amount is the fixed value computed in
			// the constructor.
			if (specialFirstTargetUnit == null)
				return;
			if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " AddShield : ", _addShieldHP.ToString(), " ==="));
			specialFirstTargetUnit.AddShieldHP(_addShieldHP);
		}
		//--------------------------------------------------------------------------------


		// 행동 불능 상황일 경우를 위한 체크
		protected override void SetStatusAfterUnitStateChangeAction(QUADABEX.UnitStatusEffectType statusEffectType)
		{
			// Stun and Knockback cancel only an ongoing special state, while Fear and Charmed
			// always force Move. Any cancel restarts the full cooldown instead of resuming the old
			// one.
			bool isUnitStateChange = false;
			switch (statusEffectType)
			{
			case QUADABEX.UnitStatusEffectType.Stun:				// 기절
				if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove
						|| _curState == UnitState.SpecialAttack)
				{
					isUnitStateChange = true;
				}
				// Stun drops the attack target whatever the current state.
				_attackFirstTargetUnitSeq = 0L;
				break;
			case QUADABEX.UnitStatusEffectType.Knockback:			// 넉백
				if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove 
						|| _curState == UnitState.SpecialAttack)
				{
					isUnitStateChange = true;
				}
				break;
			case QUADABEX.UnitStatusEffectType.Fear:				// 공포
			case QUADABEX.UnitStatusEffectType.Charmed:			// 매혹
				isUnitStateChange = true;
				break;	
			}

			if (isUnitStateChange)
			{
				_isSpecialState = false;
				ResetSpecialMotionPossibleTime();
				ChangeState(UnitState.Move);
			}
		}
	}
}
