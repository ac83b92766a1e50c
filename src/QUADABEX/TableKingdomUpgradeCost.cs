using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Kingdom upgrade costs by table number; the custom data keys them by rarity or kind.
    /// </summary>
    internal class TableKingdomUpgradeCost : TableSingleton<TableKingdomUpgradeCost>
    {
        private Dictionary<int, TableKingdomUpgradeCostData> _sheet = new Dictionary<int, TableKingdomUpgradeCostData>();

        public TableKingdomUpgradeCost()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/503_KingdomUpgradeCost", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableKingdomUpgradeCostData data = new TableKingdomUpgradeCostData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static Dictionary<int, TableKingdomUpgradeCostData> GetSheet()
        {
            return instance._sheet;
        }
    }
}
