using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Kingdom round reward bands by table number.
    /// </summary>
    internal class TableKingdomRoundReward : TableSingleton<TableKingdomRoundReward>
    {
        private Dictionary<int, TableKingdomRoundRewardData> _sheet = new Dictionary<int, TableKingdomRoundRewardData>();

        public TableKingdomRoundReward()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/507_KingdomRoundReward", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableKingdomRoundRewardData data = new TableKingdomRoundRewardData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static Dictionary<int, TableKingdomRoundRewardData> GetSheet()
        {
            return instance._sheet;
        }
    }
}
