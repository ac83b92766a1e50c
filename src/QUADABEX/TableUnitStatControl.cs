using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Stat-control rows by table number (a card's unit link stat or a card info control's base
    /// stat).
    /// </summary>
    internal class TableUnitStatControl : TableSingleton<TableUnitStatControl>
    {
        private Dictionary<int, TableUnitStatControlData> _sheet = new Dictionary<int, TableUnitStatControlData>();

        public TableUnitStatControl()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/104_UnitStatControl", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableUnitStatControlData data = new TableUnitStatControlData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableUnitStatControlData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
    }
}
