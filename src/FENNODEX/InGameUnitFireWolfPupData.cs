using UnityEngine;
using System.Collections;

namespace FENNODEX
{
	/// <summary>
	/// InGame unit fire wolf pup data.
	/// </summary>
	public class InGameUnitFireWolfPupData : InGameUnitData
	{
		// 클론의 최대 생존 시간
		private long _deadTimeTicks = 0;

		// 기본 생성자 - 관리 때문에 꼭 필요
		public InGameUnitFireWolfPupData() : base() {}
		
		// 생성자
		public InGameUnitFireWolfPupData(System.Collections.Generic.SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, 
										ulong objSeqNo, 
										UnitSpawnData data,
										int summonUnitIdx,
										int tileSize,
										int offsetPosX)
										: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX) {}
		
		/// <summary>
		/// Unit 데이터 복사
		/// </summary>
		protected override object CloneData()
		{
			// 데이터는 같다, 내부적으로 쓰이는 변수는 다를 수 있다.
			InGameUnitFireWolfPupData data = new InGameUnitFireWolfPupData();
			
			return data;
		}
		
		/// <summary>
		/// 유닛객체를 복사하여 반환한다.
		/// </summary>
		public override InGameSummonDataBase Clone()
		{
			// CloneData returns an empty instance, so the dead time is copied by hand.
			InGameSummonDataBase clon = base.Clone();
			
			InGameUnitFireWolfPupData data = clon as InGameUnitFireWolfPupData;
			data._deadTimeTicks = _deadTimeTicks;
			return clon;
		}
		#region Update functions
		/// <summary>
		/// 공격중 대한 Update 처리
		/// </summary>
		protected override void UpdateAttack(long deltaTimeTicks, 
											long playTimeTicks)
		{
			// 공격 쿨타임을 최신화한다.
			long attackAnimationFinishTime = UpdateAttackCoolTime(deltaTimeTicks);
			
			// 공격 모션처리
			// 공격 처리별로 다른 정보가 넘어 갈 수 있다. 아니면 AttackPacket객체를 만든다.
			// 애니메이션 재생 중이라는 신호로 때문에 2번 죄회해야 한다.
			if (_isAttackAnimationInvoking == false)
			{
				// 공격대상이 있으면(우리쪽은 타워 또는 유닛만 있는 상황)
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
							// 우리쪽 캐릭
							_curDirection = UnitDirection.right;
						}
						else
						{
							// 적
							_curDirection = UnitDirection.left;
						}
					}
					else
					{
						_curDirection = UnitDirection.left;
					}
				}
				
				// 총알 발사 타이밍 처리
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
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_attackTriggerTimeTicks);
				}
			}
			
			// 공격 타이밍 처리(언제쯤 쏠 것인가?)
			// _attackTriggerTime < 0.0f : 애니메이션 즉시 실행식의 공격
			// _attackTriggerTime >= 0.0f : 기다렸다가 실행식의 공격
			for (int i = 0; i < _multiTriggerTickList.Count; i++)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}
			
			// 최소 트리거 시간(공격이 여러번 나가는 경우에 사용)
			long minTriggerTimeTicks = attackAnimationFinishTime;
			if (_multiTriggerTickList.Count > 0)
			{
				minTriggerTimeTicks = _multiTriggerTickList[0];
				
				if (minTriggerTimeTicks <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);
					
					// 공격 실행
					PullTheAttackTrigger(playTimeTicks, minTriggerTimeTicks);

					// After the single strike the unit stops retargeting and moving. The trigger
					// below switches it to self-destruction.
					_isAttackTriggerInvoking = true;
				}
			}
			
			// 한번 공격 후 더 이상 다가 가지 않는다.
			if (_isAttackTriggerInvoking == true)
			{
				// Once the strike has fired, the rest of the retarget and movement logic is
				// skipped.
				return;
			}
			
			bool needToFindNewTarget = true;
			
			// 타겟 변경이 되어야 되는지 체크 - 거리 또는 스텔스 상태가 되거나 안보이거나 등등
			if (ChangeAttackTarget(attackFirstTargetUnit) == true)
			{
				// 타겟이 풀림
				if ((_isAttackTriggerInvoking == false) || (attackAnimationFinishTime <= _attackAnimationFinishTimeTicks))
				{
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					
					// 같은 타겟을 유지하는 경우도 있다.
					if (attackFirstTargetUnit != null)
					{
						needToFindNewTarget = false;
					}
				}
			}
			else
			{
				needToFindNewTarget = false;
			}
			
			// 현재 타겟의 거리 체크
			if (attackFirstTargetUnit != null)
			{
				// true : 가까운 적을 찾을 것인가? false : 공격이 끝날 때 까지 거리 상관 없이 공격 애니메이션 중인가?
				bool isFarRangeNextTarget = true;
				if ((_attackRangeType == AttackRangeType.Far) &&
				    (attackAnimationFinishTime > _attackAnimationFinishTimeTicks))
				{
					isFarRangeNextTarget = false;
				}
				
				if (isFarRangeNextTarget == true)
				{
					int dist = System.Math.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
					if ((_attackMinReach > dist) || (dist > _attackMaxReach))
					{
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						needToFindNewTarget = true;
					}
				}
			}
			
			if (needToFindNewTarget == true)
			{
				// 공격이 끝나는 시점에서 변경해야 된다.(close to far 공격)
				if ((_isAttackTriggerInvoking == false) || (attackAnimationFinishTime <= _attackAnimationFinishTimeTicks))
				{
					// 공격 한 후 새로운 타겟을 찾자.
					_attackFirstTargetUnitSeq = 0;
					
					ChangeState(UnitState.Move);
				}
			}
		}

		/// <summary>
		/// 공격 트리거 처리
		/// </summary>
		protected override void PullTheAttackTrigger(long playTimeTicks, 
													long offsetTimeTicks)
		{
			// 일단 나한테서 Max Range 안에 드는 적을 찾는다.
			_targetList.Clear();
			
			// 공격 당시 까지는 리스트에 포함시킨다.
			_targetList.Add(_attackFirstTargetUnitSeq);
			
			// 추가 공격
			// 스플래시 몹, 타겟 숫자 제한이 같이 있으면 제한 숫자를 넘지 않도록 한다
			if ((_tableUnitData.targetCount == 0) || (_tableUnitData.targetCount > _targetList.Count))
			{
				// 타겟 리스트를 얻는다.
				System.Collections.IDictionaryEnumerator unitEnumerator = _fieldUnitList.GetEnumerator();
				while (unitEnumerator.MoveNext() == true)
				{
					InGameSummonDataBase unitBase = (InGameSummonDataBase)unitEnumerator.Value;
					if (unitBase.summonType == QUADABEX.UnitSummonType.Spell)
					{
						continue;
					}
					
					InGameObjDataBase unit = unitEnumerator.Value as InGameObjDataBase;
					
					// 타겟으로 부터 Strick Range 이내 '적'을 검색
					if (IsRangeAttackableTargetCheck(this, attackFirstTargetUnit, unit, _strikeRange) == true)
					{
						_targetList.Add(unit.objSeqNo);
					}
					
					if (_tableUnitData.targetCount > 0)
					{
						// The cap is checked after each add, so the list never exceeds
						// targetCount.
						if (_targetList.Count >= _tableUnitData.targetCount)
						{
							break;
						}
					}
				}
			}
			
			// 단일 이벤트만 해도 내부적으로는 리스트 처리
			System.Collections.Generic.List<int> coolTimeStatusEffectList = new System.Collections.Generic.List<int>();
			
			// 스탯먼트 하나로 된 처리(발사빔)
			InGameSummonDataBase unitSummon = null;
			for (int i = 0; i < _targetList.Count; i++)
			{
				unitSummon = GetUnit(_targetList[i]);
				// A listed seq that no longer resolves gives null and is skipped.
				if ((unitSummon == null) || (unitSummon.summonType == QUADABEX.UnitSummonType.Spell))
				{
					continue;
				}
				
				InGameObjDataBase unit = unitSummon as InGameObjDataBase;
				
				// 몇 개(=몇 회)를 때릴지, 진행됨에 따라서 상태이상 걸리게 하는지
				// 단일 이벤트만 해도 내부적으로는 리스트 처리
				System.Collections.Generic.List<StatusEffectPack> statusEffectPackList
					= new System.Collections.Generic.List<StatusEffectPack>();
				
				if (_statusEffectDataList != null)
				{
					QUADABEX.UnitStatusEffectType statusEffectType = QUADABEX.UnitStatusEffectType.NONE;
					StatusEffectPack statusEffectPack = null;
					int statusEffectStat = 0;
					for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; j++)
					{
						statusEffectType = _statusEffectDataList.statusEffectTypeList[j];
						
						// 상태이상이 가능한지 체크
						bool statusEffectPossible = IsStatusEffectPossible(unit, statusEffectType);
						
						// 상태이상이 가능하면
						if (statusEffectPossible == true)
						{
							// 상태 이상 추가
							// 스텟 이상 수치에 레벨을 반영한다.
							statusEffectStat = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel-1);
							
							statusEffectPack = new StatusEffectPack(_userNo,
							                                        statusEffectType,
							                                        statusEffectStat,
							                                        _curPositionX);
							
							statusEffectPackList.Add(statusEffectPack);
							
							// 상태이상 인덱스는 flurry 하나라서 처음 1번만 처리한다.
							if (coolTimeStatusEffectList.Contains(j) == false)
							{
								coolTimeStatusEffectList.Add(j);
							}
						}
					}
				}
				
				// 스킬 발동시 Ally 속성으로 공격하면 안되고 시전한 주체의 속성에 의존적이어야 한다.
				float damage = GetAttackDamage(unit.summonType, false);  // (재)소생 상황역시 적일때와 마찬가지로 false 인수

				// 당시 테스트 모드에서 데미지 로그
				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning(Util.StringFormat
						(
							"=== Attacker : ", _tableUnitData.no.ToString(), 
							" / AttackDmg : ", damage.ToString(),
							" ==="
						));
				}
				
				unit.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusEffectPackList);
				
				if ((unit.GetAfterHP() <= 0) && (_targetList[i] == _attackFirstTargetUnitSeq))
				{
					// 타겟 된 유닛이 죽으면 초기화
					_attackFirstTargetUnitSeq = 0;
				}
			}
			
			// 상태이상 재사용 시간 체크
			for (int i = 0; i < coolTimeStatusEffectList.Count; i++)
			{
				int index = coolTimeStatusEffectList[i];
				
				// The stat value is passed as the status effect table key, so a table lookup miss
				// would make the result null here.
				QUADABEX.TableUnitStatusEffectData tableStatusEffectData = QUADABEX.TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[index]);

				// ReStartTime 이 설정된 경우에만 대미지 발생 후 쿨타임에 들어간다.
				if (tableStatusEffectData.reStartTime > 0.0f)
				{
					long startTimeTicks = (long)(tableStatusEffectData.reStartTime * 10000000);

					// Dictionary Add throws if this effect type already has a cooldown entry. It
					// relies on the unit striking only once.
					_statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[index], new StatusEffectCoolTime(playTimeTicks, startTimeTicks));
				}
			}
			
			// 공격이 끝나면
			_deadTimeTicks = playTimeTicks + _attackDamageTriggerTimeTicks + 1000000;  // 사라지고도 0.1초는 히트이펙트가 발생

			// 자폭 하기
			ChangeState(UnitState.SpecialAttack);
		}

		/// <summary>
		/// 특수공격 Update 처리 - 자폭해가는 Animation 이 Unit manager 에서 뚝 끊겨서 바로 dead 해버리므로 이부분을 보충
		/// </summary>
		protected override void UpdateSpecialAttack(long deltaTimeTicks, 
													long playTimeTicks)
		{
			// 업데이트를 하지 찍어 처리한다.
			if (_deadTimeTicks <= playTimeTicks)
			{
				// 다시 돌아 오지 않도록 Dead 처리
				ChangeState(UnitState.Dead);
			}
		}
		#endregion
	}
}
