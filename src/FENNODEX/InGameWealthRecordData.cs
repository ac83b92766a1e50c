/*
 * Keeps the latest gold and tile values along with the values they replaced, so the gain from the
 * last update can be read back.
 */
namespace FENNODEX
{
    using UnityEngine;

    public class InGameWealthRecordData
    {
        public InGameWealthRecordData(ulong goldValue_, int tileValue_)
        {
            _goldValue = goldValue_;
            _tileValue = tileValue_;
        }

        /// <summary>
        /// Always shifts the current values into the previous slots, even when nothing changed, and
        /// returns false only when both values are the same. After an unchanged update both deltas
        /// are therefore 0.
        /// </summary>
        public bool UpdateData(ulong goldValue_, int tileValue_)
        {
            bool isUpdate = true;
            if (_goldValue == goldValue_
                && _tileValue == tileValue_)
            {
                isUpdate = false;
            }

            _previousGoldValue = _goldValue;
            _previousTileValue = _tileValue;

            _goldValue = goldValue_;
            _tileValue = tileValue_;

            return isUpdate;
        }

        /// <summary>
        /// Returns the gold gained since the previous update, or 0 if it fell. Example: 150 after
        /// 100 gives 50, and 80 after 100 gives 0. The check also keeps the ulong subtraction from
        /// wrapping.
        /// </summary>
        public ulong GetGoldGainDeltaValue()
        {
            if (_previousGoldValue > _goldValue)
            {
                return 0;
            }
            
            return (_goldValue - _previousGoldValue);
        }

        /// <summary>
        /// Same rule for tiles: 12 after 9 gives 3, and a drop gives 0.
        /// </summary>
        public int GetTileGainDeltaValue()
        {
            if (_previousTileValue > _tileValue)
            {
                return 0;
            }
            
            return (_tileValue - _previousTileValue);
        }

        private ulong _previousGoldValue = 0;
        private int _previousTileValue = 0;

        private ulong _goldValue = 0;
        private int _tileValue = 0;
    }
}
