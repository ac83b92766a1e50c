using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// AI base levels keyed by the player's level.
    /// </summary>
    internal class TableAIBaseInfo : TableSingleton<TableAIBaseInfo>
    {
        private Dictionary<int, TableAIBaseInfoData> _sheet = new Dictionary<int, TableAIBaseInfoData>();

        public TableAIBaseInfo()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/704_AIBaseInfo", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableAIBaseInfoData data = new TableAIBaseInfoData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableAIBaseInfoData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
    }
}
