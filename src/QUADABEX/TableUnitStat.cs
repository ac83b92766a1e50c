using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Unit stat steps by table number; a stat-control row lists the steps of one unit by level.
    /// </summary>
    internal class TableUnitStat : TableSingleton<TableUnitStat>
    {
        private Dictionary<int, TableUnitStatData> _sheet = new Dictionary<int, TableUnitStatData>();

        public TableUnitStat()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/103_UnitStat", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableUnitStatData data = new TableUnitStatData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableUnitStatData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
    }
}
