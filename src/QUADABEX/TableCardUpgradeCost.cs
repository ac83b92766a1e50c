using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Card upgrade costs keyed by rarity number.
    /// </summary>
    internal class TableCardUpgradeCost : TableSingleton<TableCardUpgradeCost>
    {
        private Dictionary<int, TableCardUpgradeCostData> _sheet = new Dictionary<int, TableCardUpgradeCostData>();

        public TableCardUpgradeCost()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/108_CardUpgradeCost", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableCardUpgradeCostData data = new TableCardUpgradeCostData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableCardUpgradeCostData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableCardUpgradeCostData> GetSheet()
        {
            return instance._sheet;
        }
    }
}
