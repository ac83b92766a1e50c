/*
 * Holds one unit's summon settings. They are set once by either constructor and can only be read
 * afterwards through properties.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 소환 정보 세팅 관리 클래스
    /// </summary>
    public class SummonUnit
    {
        #region 멤버 변수
        private ulong _seqNo;
        private int _tableNo;
        private int _level;
        private UnitSummonType _summonType;

        private float _summonCoolTime;
        private float _returnMana;

        private int _statControlLinkNo;
        #endregion

        #region 프로퍼티
        public ulong seqNo {
            get { return _seqNo; }
        }

        public int tableNo {
            get { return _tableNo; }
        }

        public int level {
            get { return _level; }
        }

        public UnitSummonType summonType {
            get { return _summonType; }
        }

        public float summonCoolTime {
            get { return _summonCoolTime; }
        }

        public float returnMana {
            get { return _returnMana; }
        }

        public int statControlLinkNo {
            get { return _statControlLinkNo; }
        }
        #endregion

        /// <summary>
        /// Takes every value directly, including the stat link number.
        /// </summary>
        public SummonUnit(ulong seqNo_, int tableNo_, int level_,
                          UnitSummonType summonType_, float summonCoolTime_,
                          float returnMana_, int statControlLinkNo_) {
            _seqNo = seqNo_;
            _tableNo = tableNo_;
            _level = level_;
            _summonType = summonType_;
            _summonCoolTime = summonCoolTime_;
            _returnMana = returnMana_;
            _statControlLinkNo = statControlLinkNo_;
        }

        /// <summary>
        /// Copies the sequence, table number, level and stat link from a protocol unit. The summon
        /// type is passed in, and cooldown and mana default to 0 when omitted.
        /// </summary>
        public SummonUnit(Protocol.Unit unit, UnitSummonType summonType_,
                          float summonCoolTime_ = 0f, float returnMana_ = 0f){
            _seqNo = unit.UnitSeq;
            _tableNo = unit.TableNo;
            _level = unit.Level;
            _summonType = summonType_;
            _summonCoolTime = summonCoolTime_;
            _returnMana = returnMana_;
            _statControlLinkNo = unit.UnitLinkStat;
        }
    }
}
