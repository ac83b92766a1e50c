/*
 * Defines a unit whose normal hit splashes onto other enemies. Besides its main target, it strikes
 * enemies within _strikeRange on the same line, or on a neighbouring line for buildings, up to the
 * table's target count. PullTheAttackTrigger builds the target list with IsAttackableTargetCheck
 * and applies damage and level-scaled status effects to each target. It then registers
 * status-effect cool times. All other behaviour comes from InGameUnitData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
	public class InGameUnitIceBearData : InGameUnitData
	{
		// 생성자
		public InGameUnitIceBearData() : base()
		{

		}

		public InGameUnitIceBearData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{

		}

		protected override object CloneData()
		{
			InGameUnitIceBearData newData = new InGameUnitIceBearData();
			return newData;
		}
		
		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase newData = base.Clone();
			return newData;
		}

		// 트리거 당기기
		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			if (attackFirstTargetUnit == null)
				return;

			_targetList.Clear();
			_targetList.Add(_attackFirstTargetUnitSeq);

			// A targetCount of 0 means no limit. With targetCount 3, the main target plus at most
			// two nearby enemies are hit, and the loop breaks once the list holds three.
			if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count)
			{
				foreach (DictionaryEntry targetPair in (IDictionary)_fieldUnitList)
				{
					InGameSummonDataBase summonData = (InGameSummonDataBase)targetPair.Value;
					if (summonData.summonType == QUADABEX.UnitSummonType.Spell)
						continue;

					InGameObjDataBase targetUnit = targetPair.Value as InGameObjDataBase;

					// Skips the main target because it is already first in the list.
					if (_attackFirstTargetUnitSeq == targetUnit.objSeqNo)
						continue;

					if (IsAttackableTargetCheck(this, targetUnit, _strikeRange))
					{
						_targetList.Add(targetUnit.objSeqNo);
					}

					if (_tableUnitData.targetCount <= 0)
						continue;

					if(_targetList.Count >= _tableUnitData.targetCount)
						break;
				}
			}
			
			// 상태효과 인덱스
			List<int> statusEffectIndexList = new List<int>();

			// 찾은 대상에게 스킬 적용
			InGameSummonDataBase foundSummonData = null;
			for (int ii=0; ii<_targetList.Count; ii++)
			{
				foundSummonData = GetUnit(_targetList[ii]);
				if (foundSummonData.summonType == QUADABEX.UnitSummonType.Spell)
					continue;

				InGameObjDataBase targetUnit = foundSummonData as InGameObjDataBase;

				// 상태효과 데이터
				List<StatusEffectPack> dataList = new List<StatusEffectPack>();

				// 상태효과 체크
				if (_statusEffectDataList != null)
				{
					QUADABEX.UnitStatusEffectType statusEffectType = QUADABEX.UnitStatusEffectType.NONE;
					StatusEffectPack statusEffectPack = null;
					int statusEffectStat = 0;
					for (int jj=0; jj<_statusEffectDataList.statusEffectStatList.Count; jj++)
					{
						statusEffectType = _statusEffectDataList.statusEffectTypeList[jj];

						// 상태효과 적용 여부
						bool isStatusEffectPossible = IsStatusEffectPossible(targetUnit, statusEffectType);
						// Each effect's strength grows by one per card level above 1; for example,
						// base 3 at level 4 gives 6. An effect index is recorded only once,
						// however many targets receive it.
						if (isStatusEffectPossible == true)
						{
							// 수치 계산
							statusEffectStat = _statusEffectDataList.statusEffectStatList[jj] + (_cardLevel - 1);

							// 데이터 생성
							statusEffectPack = new StatusEffectPack(_userNo, statusEffectType, statusEffectStat, _curPositionX);
							dataList.Add(statusEffectPack);
							
							if (statusEffectIndexList.Contains(jj) == false)
								statusEffectIndexList.Add(jj);
						}
					}
				}

				// 데미지 수치
				float attackDamage = GetAttackDamage(targetUnit.summonType, false);
				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
					QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / AttackDmg : ", attackDamage.ToString(), " ==="));

				// HP 업데이트
				targetUnit.UpdateHp(playTimeTicks, offsetTimeTicks, attackDamage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks,  dataList);

				// If the main target's projected HP reaches zero, its sequence is cleared so the
				// next search picks a new main target.
				if (targetUnit.GetAfterHP() <= 0f && _targetList[ii] == _attackFirstTargetUnitSeq)
					_attackFirstTargetUnitSeq = 0;
			}

			// 상태효과 쿨타임 설정
			for (int ii=0; ii<statusEffectIndexList.Count; ii++)
			{
				int statusEffectIndex = statusEffectIndexList[ii];

				QUADABEX.TableUnitStatusEffectData data = QUADABEX.TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[statusEffectIndex]);
				// Cool times are registered once per effect index, after all targets have been
				// hit, starting at this play time.
				if (data.reStartTime > 0f)
				{
					long reStartTimeTicks = (long)(data.reStartTime * (float)GameUtil.TIME_SECONDS_TO_TICKS_FACTOR);
					_statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[statusEffectIndex], 
							new StatusEffectCoolTime(playTimeTicks, reStartTimeTicks));
				}
			}
		}


		// 주변 타겟 판별
		private bool IsAttackableTargetCheck(InGameObjDataBase attacker, InGameObjDataBase target, int strikeRange)
		{
			if (attacker == null || target == null)
				return false;

			// 같은 팀이면 패스
			if (attacker.teamDirection == target.teamDirection)
				return false;

			// 더 이상 공격 가능한 대상이 아닌지 체크
			if (target.state >= UnitState.Dead || target.state == UnitState.PreSummoning)
				return false;

			// 체력이 없으면 패스
			if (target.GetAfterHP() <= 0f)
				return false;

			// 공격 타입(날거나 / 땅에 있는) 체크
			if (attacker.tableUnitData.attackPossibleFlyingType != QUADABEX.AttackPossibleFlyingType.ALL)
			{
				if (_tableUnitData.attackPossibleFlyingType != target.tableUnitData.flyingType)
					return false;
			}
			
			// 타겟 가능 유닛 타입 체크
			bool targetCheck = false;
			// A target passes if any allowed entry is All or equals its summon type. NONE entries
			// are ignored, so a list holding only NONE rejects every target.
			for (int ii=0; ii<attacker.tableUnitData.attackPossibleSummonTypeList.Count; ii++)
			{
				if (attacker.tableUnitData.attackPossibleSummonTypeList[ii] == QUADABEX.UnitSummonType.NONE)
					continue;

				if (attacker.tableUnitData.attackPossibleSummonTypeList[ii] == QUADABEX.UnitSummonType.All 
						|| attacker.tableUnitData.attackPossibleSummonTypeList[ii] == target.summonType)
				{
					targetCheck = true;
				}
			}
			if (targetCheck == false)
				return false;


			// Attack Reach Range 체크
			int targetX = target.curPositionX;
			// Reach is a closed interval around the attacker. For example, x 500 with strikeRange
			// 120 accepts positions 380 through 620.
			int minX = attacker.curPositionX - (int)strikeRange;
			int maxX = attacker.curPositionX + (int)strikeRange;

			if (minX <= targetX && targetX <= maxX)
			{
				//건물이 타입인 경우, 세 줄(라인 위, 같은 줄, 아래 줄)에 대해서 길이 비교를 한다. => 옆 라인 건물 대상으로 공격을 하더라도 현재 라인으로 맞는 경우가 발생할 수 있기 때문
				if (target.summonType == QUADABEX.UnitSummonType.Building)
				{
					// lineDiff is the attacker's line minus the target's line. The test accepts 0
					// or 1, so a building on the attacker's line or on the line numbered one lower
					// qualifies.
					int lineDiff = (int)attacker.curLine - (int)target.curLine;
					if (-1 < lineDiff && lineDiff < 2)
					{
						return true;
					}
				}
				else
				{
					if (attacker.curLine == target.curLine)
					{
						return true;
					}
				}
			}
			
			return false;
		}
	}
}
