using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One status effect of 117_UnitStatusEffect: its damage, timing, speed changes, pull and push
    /// distances (in field units of a thousand) and its effect prefab. Needs columns 0 to 12; a
    /// shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableUnitStatusEffectData
    {
        protected int _no;
        protected float _specialDamage;
        protected float _specialBuildingDamage;
        protected float _cardInfoDurationValue;
        protected float _statusEffectDuration;
        protected float _statusEffectApplyTime;
        protected float _reStartTime;
        protected float _damageValue;
        protected float _moveSpeedRate;
        protected float _attackSpeedRate;
        protected float _magnetMovePos;
        protected float _knockbackPow;
        protected string _prefabName;

        public TableUnitStatusEffectData(string[] splitData)
        {
            // The number must be integer text; "1.0" or an empty cell throws FormatException.
            _no = Convert.ToInt32(splitData[0]);
            // Convert.ToSingle parses with the current culture, so the sheet's decimal separator
            // must match it; where ',' is the decimal mark, '.' may be read as a group separator
            // and change the value.
            _specialDamage = Convert.ToSingle(splitData[1]);
            _specialBuildingDamage = Convert.ToSingle(splitData[2]);
            _cardInfoDurationValue = Convert.ToSingle(splitData[3]);
            _statusEffectDuration = Convert.ToSingle(splitData[4]);
            _statusEffectApplyTime = Convert.ToSingle(splitData[5]);
            _reStartTime = Convert.ToSingle(splitData[6]);
            _damageValue = Convert.ToSingle(splitData[7]);
            _moveSpeedRate = Convert.ToSingle(splitData[8]);
            _attackSpeedRate = Convert.ToSingle(splitData[9]);
            _magnetMovePos = Convert.ToSingle(splitData[10]);
            _knockbackPow = Convert.ToSingle(splitData[11]);
            _prefabName = splitData[12];
        }

        public int no { get { return _no; } }
        public float specialDamage { get { return _specialDamage; } }
        public float specialBuildingDamage { get { return _specialBuildingDamage; } }
        public float cardInfoDurationValue { get { return _cardInfoDurationValue; } }
        public float statusEffectDuration { get { return _statusEffectDuration; } }
        public float statusEffectApplyTime { get { return _statusEffectApplyTime; } }
        public float reStartTime { get { return _reStartTime; } }
        public float damageValue { get { return _damageValue; } }
        public float moveSpeedRate { get { return _moveSpeedRate; } }
        public float attackSpeedRate { get { return _attackSpeedRate; } }
        public float magnetMovePos { get { return _magnetMovePos; } }
        public float knockbackPow { get { return _knockbackPow; } }
        public string prefabName { get { return _prefabName; } }
    }
}
