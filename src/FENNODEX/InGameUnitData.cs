/*
 * Adds tile tracking and speed handling to a walking unit. Speed is zeroed while pre-summoning and
 * when dead, and reset on entering Move. After every position update, the tile number is
 * recomputed from the x position. When it differs, the old tile is kept in _prevTileNo and
 * _tileChanged is raised for that update only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    using QUADABEX;

    public class InGameUnitData : InGameObjDataBase
    {

        /// <summary>
        /// Stays -2 until the first tile change is recorded.
        /// </summary>
        protected int _prevTileNo = -2;
        public int prevTileNo { get { return _prevTileNo; } }

        #region Init
        public InGameUnitData()
        {

        }

        public InGameUnitData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
        : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {

        }

        /// <summary>
        /// Gives base.Clone an instance of this type, so the cast in Clone can copy _prevTileNo.
        /// </summary>
        protected override object CloneData()
        {
            InGameUnitData clone = new InGameUnitData();
            return clone;
        }

        public override InGameSummonDataBase Clone()
        {
            InGameSummonDataBase clone = base.Clone();

            InGameUnitData tagClone = clone as InGameUnitData;
            tagClone._prevTileNo = _prevTileNo;



            return clone;
        }

        protected override void OnPreSummoning()
        {
            _speed = 0f;
            base.OnPreSummoning();
        }

        protected override void OnMove()
        {
            ResetSpeed();
            base.OnMove();
        }

        protected override void UpdateObjPosition(int deltaPos)
        {
            base.UpdateObjPosition(deltaPos);

            int curTileNo = ConvertTileNoFromPositionX();

            // The flag is reset on every call, so it reflects only the latest move. For example,
            // moving from tile 3 to tile 4 sets the previous tile to 3, the current tile to 4 and
            // the flag to true.
            _tileChanged = false;
            if (_curTileNo != curTileNo)
            {
                _prevTileNo = _curTileNo;
                _curTileNo = curTileNo;
                _tileChanged = true;


            }
        }


        protected override void OnDead()
        {
            _speed = 0f;
            base.OnDead();
        }
        #endregion Init


    }
}
