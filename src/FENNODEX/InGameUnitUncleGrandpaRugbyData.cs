using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// Walking unit whose card has its own creation type; it moves, tracks and attacks as the
    /// common unit does, with the stats its unit table row gives.
    /// </summary>
    public class InGameUnitUncleGrandpaRugbyData : InGameUnitData
    {
        public InGameUnitUncleGrandpaRugbyData()
        {
        }

        public InGameUnitUncleGrandpaRugbyData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
        }

        protected override object CloneData()
        {
            return new InGameUnitUncleGrandpaRugbyData();
        }
    }
}
