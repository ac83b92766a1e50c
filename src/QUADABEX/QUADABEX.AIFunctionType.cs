using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// AI behaviour kinds. The numeric values are the positions in this list, so new entries go at
    /// the end, or stored ids will point to other behaviours.
    /// </summary>
    public enum AIFunctionType
    {
        /// <summary>
        /// 0 means no behaviour, which is also the default for an unset field.
        /// </summary>
        NONE,                           // 0
        UnitMiddleSummonNormal,         // 유닛 중앙 일반 소환
        UnitLineWeight,                 // 유닛 라인 띄우기
        UnitTileScramble,               // 유닛 타일 스크램블
        UnitMiddleSummonSpecial,        // 유닛 중앙 특별 소환
        Building,                       // 건물
        SpellCampGuardianAttack,        // 스펠 진지 도발
        SpellWait,                      // 스펠 대기시간
        /// <summary>
        /// The reservation pair marks emoji sent at the start and at the end of a reserved action.
        /// </summary>
        ReservationStartEmoji,          // 예약 시작 이모지
        ReservationEndEmoji,            // 예약 끝 이모지
        /// <summary>
        /// The situation emoji are triggered by events in the battle, not by a timer.
        /// </summary>
        SituationUserDestroyEmoji,      // 상황 유저 파괴 이모지
        SituationAIDestroyEmoji,        // 상황 AI 파괴 이모지
        SituationUnitDiminishEmoji,     // 상황 유닛 감소 이모지
        /// <summary>
        /// Emoji with no trigger condition.
        /// </summary>
        RandomEmoji,                    // 랜덤 이모지
        SummonGiveUp,                   // 소환 포기
        BuildingPriorityTile,           // 건물 타일 우선 순위
        BuildingPriorityLine,           // 건물 라인 우선 순위
        /// <summary>
        /// Entries from here on were appended after the first set, which keeps the earlier numbers
        /// fixed.
        /// </summary>
        ManaReturn,                     // 마나 반환
        SpellUnitAttackCount,           // 스펠 유닛 공격 카운트
        UnitMiddleSummonRange,          // 유닛 중앙 소환 사거리
        UnitPlacementBuilding,          // 유닛 배치 건물
        SpellMana,                      // 스펠 마나
    }
}
