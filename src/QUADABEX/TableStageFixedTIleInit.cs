using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Fixed tiles by table number, read with the same numbers as the starting tiles.
    /// </summary>
    internal class TableStageFixedTIleInit : TableSingleton<TableStageFixedTIleInit>
    {
        private Dictionary<int, TableStageFixedTIleInitData> _sheet = new Dictionary<int, TableStageFixedTIleInitData>();

        public TableStageFixedTIleInit()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/212_StageFixedTIleInit", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableStageFixedTIleInitData data = new TableStageFixedTIleInitData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static List<int> GetTeam1FixedTileNoList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].team1FixedTileNoList;
        }

        public static List<int> GetTeam2FixedTileNoList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].team2FixedTileNoList;
        }
    }
}
