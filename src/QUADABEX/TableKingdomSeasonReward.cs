using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Kingdom season reward bands by table number.
    /// </summary>
    internal class TableKingdomSeasonReward : TableSingleton<TableKingdomSeasonReward>
    {
        private Dictionary<int, TableKingdomSeasonRewardData> _sheet = new Dictionary<int, TableKingdomSeasonRewardData>();

        public TableKingdomSeasonReward()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/506_KingdomSeasonReward", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableKingdomSeasonRewardData data = new TableKingdomSeasonRewardData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static Dictionary<int, TableKingdomSeasonRewardData> GetSheet()
        {
            return instance._sheet;
        }
    }
}
