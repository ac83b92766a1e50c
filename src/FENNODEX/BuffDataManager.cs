using System;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The user's buffs, one per buff item (by item number), in the order the items came.
    /// </summary>
    public class BuffDataManager : GSingleton<BuffDataManager>
    {
        private List<BuffData> _buffDataList = new List<BuffData>();

        public void ClearData()
        {
            _buffDataList.Clear();
        }

        /// <summary>
        /// Items that link no buff row are not buffs and are left out; an item already held is
        /// replaced in place.
        /// </summary>
        public void AddBuffDataFromItemData(ItemData itemData)
        {
            BuffData buffData = BuffData.ConvertToData(itemData);
            if (buffData == null || buffData.buffTableData == null)
            {
                return;
            }

            for (int i = 0; i < _buffDataList.Count; ++i)
            {
                if (_buffDataList[i].itemNo == buffData.itemNo)
                {
                    _buffDataList[i] = buffData;
                    return;
                }
            }

            _buffDataList.Add(buffData);
        }

        /// <summary>
        /// The buffs whose expiry has not passed by the lobby server's clock.
        /// </summary>
        public List<BuffData> GetAppliedBuffDataList()
        {
            List<BuffData> appliedBuffDataList = new List<BuffData>();
            DateTime expireTime;
            for (int i = 0; i < _buffDataList.Count; ++i)
            {
                expireTime = Util.ConvertUnixTimeToDateTime(_buffDataList[i].expireTime);
                if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, expireTime) == false)
                {
                    appliedBuffDataList.Add(_buffDataList[i]);
                }
            }

            return appliedBuffDataList;
        }
    }
}
