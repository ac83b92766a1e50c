using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One stat step of a unit: its level, hit points, shield, attack, attack on buildings and the
    /// level of the minions it makes. Needs columns 0 to 6; a shorter row throws
    /// IndexOutOfRangeException.
    /// </summary>
    public class TableUnitStatData
    {
        protected int _no;
        protected int _unitLv;
        protected int _baseHp;
        protected float _shieldHP;
        protected int _attack;
        protected float _buildingAttack;
        protected int _minionLV;

        public TableUnitStatData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _unitLv = Convert.ToInt32(splitData[1]);
            _baseHp = Convert.ToInt32(splitData[2]);
            _shieldHP = Convert.ToSingle(splitData[3]);
            _attack = Convert.ToInt32(splitData[4]);
            _buildingAttack = Convert.ToSingle(splitData[5]);
            _minionLV = Convert.ToInt32(splitData[6]);
        }

        public int no { get { return _no; } }
        public int unitLv { get { return _unitLv; } }
        public int baseHp { get { return _baseHp; } }
        public float shieldHP { get { return _shieldHP; } }
        public int attack { get { return _attack; } }
        public float buildingAttack { get { return _buildingAttack; } }
        public int minionLV { get { return _minionLV; } }
    }
}
