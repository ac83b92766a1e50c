using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Starting tiles by table number (a stage's tile-init list gives one per line).
    /// </summary>
    internal class TableStageTileInit : TableSingleton<TableStageTileInit>
    {
        private Dictionary<int, TableStageTileInitData> _sheet = new Dictionary<int, TableStageTileInitData>();

        public TableStageTileInit()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/211_StageTileInit", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableStageTileInitData data = new TableStageTileInitData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static List<int> GetTeam1TileNoList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].team1TileNoList;
        }

        public static List<int> GetTeam2TileNoList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].team2TileNoList;
        }
    }
}
